using UnityEngine;

public class LockController : MonoBehaviour
{

	// Locking system
	public GameObject twinLock;
	public ParticleSystem arrivedParticles;

	// Audio
	private AudioManager m_audioManager;
	
	// Lock orientation
	public bool moveLeft;
	
	// Movement control
	public Transform endTransform;
	public float deltaEnd = 0.003f;
	
	// Movement vars
	private Vector3 startPosition;
	private Vector3 touchOffset;
	private LockController twinLockController;
	private Collider lockCollider;
	
	// Touch input vars
	private int touchId;
	private bool touched;
	private bool arrived;

	public AudioClip m_lockArrived;
	
	void Start()
	{
		// retrieve components
		m_audioManager = AudioManager.GetInstance();
		lockCollider = GetComponent<Collider>();
		twinLockController = twinLock.GetComponent<LockController>();
		
		// The start position is one clamp bound, so the lock must not be moved before Start.
		startPosition = transform.position;
		arrived = false;
		touchId = -1;
	}
	
	void Update()
	{
		if(!arrived)
		{
			if (touchId == -1)
			{
				// A lock can be grabbed only while at least two fingers are down, so both locks
				// are taken together.
				if(Input.touchCount > 1)
				{
					// Yeah there's multiple fingers fuck your mind
					Touch[] touches = Input.touches;
					foreach(Touch touch in touches)
					{
						Ray ray = Camera.main.ScreenPointToRay(touch.position);
						RaycastHit hit;
						if(Physics.Raycast(ray, out hit))
						{
							// If the finger touched us
							if(hit.collider == lockCollider)
							{
								// We are soooo touched
								touched = true;
								// If several touches hit this lock, the last one in the list wins.
								touchId = touch.fingerId;
								Vector3 screenSpace = Camera.main.WorldToScreenPoint(transform.position);
								touchOffset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, screenSpace.y, screenSpace.z));
							}
						}
					}
				}
			}
			else
			{
				// find the finger controlling us
				Touch[] touches = Input.touches;
				for(int i = 0; i < Input.touchCount; i++)
				{
					if(touches[i].fingerId == touchId)
					{
						Touch currentTouch = touches[i];
						switch(currentTouch.phase)
						{
						case TouchPhase.Moved:
							// It's moving so damn sexy
							if (twinLockController.IsTouched())
							{
								Vector3 screenSpace = Camera.main.WorldToScreenPoint(transform.position);
								Vector3 curPosition = Camera.main.ScreenToWorldPoint(new Vector3(currentTouch.position.x, screenSpace.y, screenSpace.z));
								// Restrict X between boundaries, deny Y or Z axis movement.
								// We could've used OPP to handle this, but we are cheap sons of bitches.
								float clampedXPos;
								
								if(moveLeft)
								{
									// X stays between start and end; the bound order depends on
									// the side because Clamp needs the smaller bound first.
									clampedXPos = Mathf.Clamp(curPosition.x + touchOffset.x, endTransform.position.x, startPosition.x);
								}
								else
								{
									clampedXPos = Mathf.Clamp(curPosition.x + touchOffset.x, startPosition.x, endTransform.position.x);
								}
								transform.position = new Vector3(clampedXPos, transform.position.y, transform.position.z);
							}
							break;
						case TouchPhase.Ended:
						case TouchPhase.Canceled:
							// No more touch. Affected by the uncontrollable Ninja effect
							touched = false;
							touchOffset = Vector3.zero;
							// Releasing clears the finger id, so a new two-finger grab is
							// required.
							touchId = -1;
							break;
						default:
							break;
						}
						
						// We found the finger that keeps us on, so we break the loop
						break;
					}
				}
			}


			// Arrival triggers once the lock is within deltaEnd world units of the end on X.
			float deltaPos = Mathf.Abs(transform.position.x - endTransform.position.x);
			if (deltaPos < deltaEnd || deltaPos < 0)
			{
				Arrived();
			}
		}
		else
		{
			// Lock is arrived
		}

		// The down-arrow key marks this lock arrived at any time, even again after arrival,
		// replaying the particles and sound.
		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			Arrived();
		}
	}

	private void Arrived()
	{
		// Snapping exactly to the end leaves each lock at its final position however close it got.
		transform.position = endTransform.position;
		arrivedParticles.Play();
		m_audioManager.PlaySfx(m_lockArrived, false);
		arrived = true;
	}

	public bool IsTouched()
	{
		return touched;
	}

	public bool IsArrived()
	{
		return arrived;
	}
}
