using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Typed input played through the stand-in's loop on the start's own scenes.
public class JobTests
{
	static StringWriter m_output;

	static void Load(int level)
	{
		Console.SetOut(m_output = new StringWriter());
		Engine.Load(Program.Scenes, level);
	}

	static string Play(string input)
	{
		Engine.Play(new StringReader(input));
		return m_output.ToString();
	}

	static string Run(int level, string input)
	{
		Load(level);
		return Play(input);
	}

	// The capture scene as the options left it.
	static void Capture(bool tutorial)
	{
		Load(GameManager.SEAL);
		GameManager.GetInstance().Tutorial = tutorial;
	}

	static string[] Children(string name)
	{
		// Skip(1) drops the named object's own Transform, which comes first because an object's
		// components are listed before its children's; descendants then follow depth first.
		return Find(name).GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject.name).ToArray();
	}

	static Transform Find(string name)
	{
		// GameObject.Find matches active objects only, so an inactive or unknown name gives null
		// and this line throws.
		return GameObject.Find(name).transform;
	}

	const string Friendly = "wait 1.1\nclick Options\nclick Friendly\nclick OK\n";
	/// <summary>
	/// Waits 5 s into the capture, puts fingers 0 and 1 down at x 200 and 600 on one row, and lets
	/// 0.1 s pass with both held.
	/// </summary>
	const string Grab = "wait 5\ntouch 0 began 200 140\ntouch 1 began 600 140\nwait 0.1\n";

	[Fact]
	public void MainMenuFadesInWithRisingMusic()
	{
		// (?s) lets .* span the steps between the opening lines (volume 0, alpha 0.75) and the
		// closing ones (alpha 0, volume 1), and $ requires those to be last.
		Assert.Matches("^Level 0 loaded\nMusic plays MainMusic, looped\nMusic volume 0\nFadeImage alpha 0.75\n(?s).*FadeImage alpha 0\nMusic volume 1\n$", Run(0, "wait 1.1"));
	}

	[Fact]
	public void MenuButtonSoundPlaysOverTheMusic()
	{
		Assert.EndsWith("Sfx plays ButtonClick over what is playing\nTaleMenu shown\n", Run(0, "wait 1.1\nclick Story"));
	}

	[Fact]
	public void LoadingFadesOutThenShowsProgressUntilTheLevelLoads()
	{
		string output = Run(0, "wait 1.1\nclick Hunt\nwait 2.2");
		Assert.Matches("(?s)FadeImage alpha 1\nMusic volume 0\nFadeImage Image disabled\nLoadingScreen shown\nLoadingText reads \"0 %\".*\"25 %\".*\"50 %\".*\"75 %\".*Level 1 loaded", output);
		Assert.Equal(GameManager.HUNT, Application.loadedLevel);
	}

	[Fact]
	public void OptionsAreShownStoredAndKeptByTheFirstGameManager()
	{
		string output = Run(0, "wait 1.1\nclick Options\nclick Tutorial\nclick OK\nclick Hunt\nwait 2.2");
		Assert.Contains("OptionsPanel shown\nTutorial toggle on\nTutorial toggle off\nOptionsPanel hidden", output);
		// After level 1 loads, that scene's GameManager and AudioManager report being gone, while
		// GetInstance still returns the manager holding the Tutorial choice made in the menu.
		Assert.EndsWith("Level 1 loaded\nGameManager is gone\nAudioManager is gone\n", output);
		Assert.False(GameManager.GetInstance().Tutorial);

		Run(GameManager.WASH, "");
		Assert.Null(GameManager.GetInstance());
		Assert.Contains("Error: There needs to be one active GameManager", Play(""));
	}

	[Fact]
	public void EmptyChestMessageShowsOnlyWithoutAFriendlyHuldu()
	{
		string output = Run(0, "wait 1.1\nclick Chest\nwait 2.1");
		Assert.Matches("(?s)MessageText reads \"Désolé, tu n'as pas encore attrapé de Huldu.\"\nMessagePanel shown\n.*MessageText alpha 1\n.*MessageText alpha 0\n.*MessagePanel hidden", output);
		Assert.DoesNotContain("MessagePanel", Run(0, Friendly + "click Chest\nwait 2.1"));
	}

	[Fact]
	public void ChestPageHoldsTheFriendlyCardInOneOfItsSlots()
	{
		Run(0, "wait 1.1\nclick Chest\nwait 0.1");
		Assert.Equal(Enumerable.Repeat("Card(Clone)", 6), Children("CardsPanel"));

		string output = Run(0, Friendly + "click Chest\nwait 0.1\nclick FriendlyCard(Clone)");
		Assert.Equal(new[] { "FriendlyCard(Clone)" }.Concat(Enumerable.Repeat("Card(Clone)", 5)), Children("CardsPanel"));
		Assert.EndsWith("ChoiceDarkImage shown\nChoicePanel shown\nSfx plays ChoiceOpen over what is playing\n", output);
		// The returned buffer holds everything since the load, so Contains finds the closing lines
		// after the opening ones.
		Assert.Contains("ChoiceDarkImage hidden\nChoicePanel hidden\nSfx plays ChoiceClose", Play("click Close"));
	}

	[Fact]
	public void FriendlyTaleTakesASlotAndLoadsTheTaleThroughTheLoadingScreen()
	{
		Run(0, Friendly + "click Story\nwait 0.1");
		Assert.Equal(new[] { "FriendlyTale(Clone)", "Tale(Clone)", "Tale(Clone)", "Tale(Clone)" }, Children("TalesPanel"));
		Assert.Matches("(?s)plays TaleOpen.*LoadingScreen shown.*Level 4 loaded\n$", Play("click FriendlyTale(Clone)\nwait 2.2"));
	}

	[Fact]
	public void CaptureRunsInOrderAndEndsOnTheExactVortexAngle()
	{
		Capture(true);
		Play("wait 1.5\nclick IntroOK\nwait 4");
		// Taken while the capture scene is loaded, so the angle can still be read after level 3
		// loads.
		VortexEffect vortex = Camera.main.GetComponent<VortexEffect>();
		string output = Play("click LockOK\nwait 0.1\nkey DownArrow\nwait 3");
		// The intro steps come from the earlier Play call; the buffer is not cleared between
		// calls.
		Assert.Matches(@"(?s)IntroPanel shown\nIntroPanel hidden\nChest\(Clone\) appears.*Smokes\(Clone\) appears.*FloorRays\(Clone\) appears.*"
			+ @"Chest\(Clone\) animation Open\nMajorRays particles play\nMinorRays particles play\nSfx plays ChestOpening\nCamera animation Normal\n.*"
			+ @"Sfx plays LightBeam\nLandingPixie\(Clone\) appears.*PixieDust sorting layer Particles UI.*PixieBody animation Land\n.*"
			+ @"Chest\(Clone\) animation Close\n.*Camera animation ZoomIn\nLandingPixie\(Clone\) is gone\nSfx plays ChestShaking\nLockPanel shown\nLockPanel hidden\n"
			+ @"Chest\(Clone\) Animator disabled\nLeftLock LockController enabled\nRightLock LockController enabled\n.*"
			+ @"Success!\nSfx plays Success\nSuccessParticles particles play\n.*Camera animation VortexIn\n.*FadeImage alpha 0.25\n.*Level 3 loaded", output);
		// Exact equality checks that the vortex ends on 360 itself, not merely near it.
		Assert.Equal(360f, vortex.angle);
	}

	[Fact]
	public void TutorialWaitsBlockUntilOkAndAreSkippedWhenOff()
	{
		Capture(true);
		string output = Play("wait 8");
		Assert.Contains("IntroPanel shown", output);
		Assert.DoesNotContain("Chest(Clone)", output);

		Capture(false);
		output = Play("wait 5");
		Assert.DoesNotContain("Panel shown", output);
		Assert.Contains("RightLock LockController enabled", output);
	}

	[Fact]
	public void ALockMovesOnlyWhileBothAreHeld()
	{
		Capture(false);
		Play("wait 5\ntouch 0 began 200 140\nwait 0.1\ntouch 0 moved 300 140\nwait 0.1\ntouch 0 ended 300 140\nwait 0.1");
		Assert.Equal(-2f, Find("LeftLock").position.x);

		Play(Grab + "touch 0 ended 200 140\nwait 0.1\ntouch 1 moved 500 140\nwait 0.1");
		Assert.Equal(2f, Find("RightLock").position.x);
	}

	[Fact]
	public void TwoFingersSlideTheLocksAlongXWithinTheirBoundsUntilTheyArriveWithinDeltaEnd()
	{
		Capture(false);
		// With both fingers held, finger 0 moves 100 px along x and 50 px along y: LeftLock goes
		// from -2 to -1 on x and keeps its y of -1, while RightLock stays at 2.
		Play(Grab + "touch 0 moved 300 190\ntouch 1 moved 700 140\nwait 0.1");
		Assert.Equal(new Vector3(-1f, -1f, 0f), Find("LeftLock").position);
		Assert.Equal(2f, Find("RightLock").position.x);
		Play("touch 0 moved 100 140\nwait 0.1");
		Assert.Equal(-2f, Find("LeftLock").position.x);
		// Cancelling releases finger 0. Finger 2 then grabs again and drags from 200 to 368, which
		// does not yet count as arrived.
		Play("touch 0 canceled 0 0\nwait 0.1\ntouch 2 began 200 140\nwait 0.1\ntouch 2 moved 368 140\nwait 0.1");
		Assert.False(Find("LeftLock").GetComponent<LockController>().IsArrived());

		// Two more pixels, with finger 1 dragged to 0, bring the locks to -0.30 and 0.30. Each
		// then plays its particles and sound before Success.
		string output = Play("touch 2 moved 370 140\ntouch 1 moved 0 140\nwait 0.1");
		Assert.Contains("LeftLock moves to (-0.30, -1.00, 0.00)\nLeftLockParticles particles play\nSfx plays LockArrived\nRightLock moves to (0.30, -1.00, 0.00)\nRightLockParticles particles play\nSfx plays LockArrived\nSuccess!", output);
	}

	[Fact]
	public void RestartReloadsTheCaptureAndQuitEndsTheRun()
	{
		string output = Run(GameManager.SEAL, "wait 0.1\nclick Restart\nwait 0.1\nclick Quit\nclick Restart");
		// Run's own load prints the first line and the Restart before Quit prints the second. The
		// Restart after Quit adds nothing, since the output ends with Quit.
		Assert.Equal(2, Regex.Matches(output, "Level 2 loaded").Count);
		Assert.EndsWith("Quit\n", output);
	}

	[Fact]
	public void DraggedBoxTurnsGreenAndFollowsThePointerAlongX()
	{
		Run(GameManager.HUNT, "mouse 425 150\nwait 0.1\nmouse 425 150 down\nwait 0.1\nmouse 525 250\nwait 0.1");
		Transform box = Find("Box");
		Assert.Equal(Color.green, box.renderer.material.color);
		Assert.Equal(new Vector3(1f, -1f, 0f), box.position);
	}

	[Fact]
	public void TiltTurnsTheWindowSmoothlyFromItsStartRotation()
	{
		Run(0, "tilt 0.5 0 -0.25\nwait 0.02");
		Transform window = Find("Window");
		Quaternion target = Quaternion.Euler(0f, 0f, 5f) * Quaternion.Euler(-3f, 12f, 0f);
		Assert.InRange(window.localRotation.y, 0.001f, target.y / 2f);
		Play("wait 4");
		// Compared through ToString, so differences below the printed precision pass.
		Assert.Equal(target.ToString(), window.localRotation.ToString());
	}

	[Fact]
	public void LostTriesHideTheLastShownStarUntilReset()
	{
		Func<bool[]> stars = () => new[] { "Star1", "Star2", "Star3" }.Select(s => GameObject.Find(s).GetComponent<Image>().enabled).ToArray();
		Run(GameManager.HUNT, "wait 0.1\nclick LoseTry\nclick LoseTry");
		// Two lost tries hide Star3, then Star2. Two more hide Star1 as well. After ResetTries,
		// one loss hides only Star3.
		Assert.Equal(new[] { true, false, false }, stars());
		Play("click LoseTry\nclick LoseTry");
		Assert.Equal(new[] { false, false, false }, stars());
		Play("click ResetTries\nclick LoseTry");
		Assert.Equal(new[] { true, true, false }, stars());
	}

	[Fact]
	public void SmokeSpeedEasesAfterTheStartDelayToExactlyTheFinalSpeed()
	{
		Capture(false);
		Play("wait 1.4");
		ParticleSystem smokes = GameObject.Find("Smokes(Clone)").GetComponent<ParticleSystem>();
		// Counting from the load, the speed is still 2 at 1.4 s, between 0.6 and 1.9 at 2 s, and
		// exactly 0.5 at 2.7 s.
		Assert.Equal(2f, smokes.startSpeed);
		Play("wait 0.6");
		Assert.InRange(smokes.startSpeed, 0.6f, 1.9f);
		Play("wait 0.7");
		Assert.Equal(0.5f, smokes.startSpeed);
	}

	[Fact]
	public void TrailTimeIsZeroForAFrameAndItsAbsenceIsLogged()
	{
		Capture(false);
		Assert.Contains("PixieTrail trail time 0\nPixieBody animation Land\nPixieTrail trail time 0.5\n", Play("wait 2.1"));
		// AddComponent awakens the script at once, so the error is already in the buffer when the
		// next line checks it.
		new GameObject("Plain").AddComponent<TrailRendererReset>();
		Assert.EndsWith("Error: [TrailRendererReset.Awake] Invalid TrailRenderer.\n", m_output.ToString());
	}

	[Fact]
	public void DelayedSoundPlaysOnceAfterItsDelay()
	{
		Assert.DoesNotContain("plays HulduCall", Run(GameManager.HUNT, "active Symbol true\nwait 0.4"));
		Assert.Single(Regex.Matches(Play("wait 2"), "SymbolSfx\\(Clone\\) plays HulduCall"));
	}

	[Fact]
	public void EachSightOfTheSymbolSpawnsASoundAtItsPlaceInArMode()
	{
		string output = Run(GameManager.HUNT, "active Symbol true\nwait 0.1\nactive Symbol false\nwait 0.1\nactive Symbol true\nwait 0.1");
		Assert.Equal(2, Regex.Matches(output, @"SymbolSfx\(Clone\) appears at \(1.00, 1.00, 0.00\)").Count);
		Assert.True(SymbolManager.GetInstance().ARMode);
	}
}
