/*
 * Keeps one GameManager alive across scene loads to hold the tutorial flag, the friendly flag and
 * the name, and defines the scene indexes passed to level loads.
 */
using UnityEngine;

/// <summary>
/// Global Script for keeping track of selected Huldu
/// </summary>
public class GameManager : MonoBehaviour
{
	public const int MAINMENU = 0;
	public const int HUNT = 1;
	public const int SEAL = 2;
	public const int WASH = 3;
	public const int TALE = 4;
	public const int INCHEST = 5;
	public const int ARCHEST = 6;


	// Private vars
	private static GameManager m_instance;

	
	// Public vars
	public bool m_friendlyHuldu;
	
	// Access to ui options
	public bool m_tutorial = true;
	public string m_hulduName = "Pix";
	
	// Private control vars
	private int m_currentLevel;

	/// <summary>
	/// If no instance has registered yet, it searches the scene for one; if none exists it logs an
	/// error and returns null.
	/// </summary>
	public static GameManager GetInstance()
	{
		if(!m_instance)
		{
			m_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			
			if (!m_instance)
			{
				Debug.LogError ("There needs to be one active GameManager attached to a Gameobject in your scene.");
			}
		}

		return m_instance;
	}

	/// <summary>
	/// The first instance registers itself, and any later copy, such as one in a reloaded scene,
	/// destroys its GameObject, so only the first survives.
	/// </summary>
	void Awake()
	{
		if (m_instance == null)
		{
			m_instance = this;
		}
		else if (m_instance != this)
		{
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);
	}

	public bool Tutorial
	{
		get { return m_tutorial; }
		set
		{
			m_tutorial = value;
		}
	}

	public string HulduName
	{
		get { return m_hulduName; }
		set
		{
			m_hulduName = value;
		}
	}

	public bool Friendly
	{
		get{ return m_friendlyHuldu; }
		set
		{
			m_friendlyHuldu = value;
		}
	}
	
}
