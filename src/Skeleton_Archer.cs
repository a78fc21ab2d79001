/*
 * Drives one skeleton archer enemy through a loop of idle, approach and shoot phases aimed at a
 * target transform, and handles its damage, death and removal. Start prepares audio, level stats
 * and texture, then launches the action coroutine, which runs Idle, Move and Attack in turn until
 * death clears state_loop. The integer state field is shared by every coroutine and by
 * ApplyDamage: each phase checks it and exits early once it reads 5 (dead). Arrows are spawned as
 * separate objects that receive their damage by message, and after death FixedUpdate sinks the
 * body before it is destroyed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Skeleton_Archer : MonoBehaviour
{
	private CharacterController characterController;
	
    public Transform target;
    public int level = 0;
    public float speed = 50.0f;
    public int texture_level = 0;
    public bool move_flag = true;

    private float hp = 100.0f;
    private float hp_total = 100.0f;
    private float damage = 1.0f;
	
	public float watchDistance = 5.0f;
	public float attackDistance = 0.8f;	
	public float rotateSpeed = 120f; 
	public float idleTime = 1.6f;
	/// <summary>
	/// Phase code shared by the coroutines: -1 before the first phase, 0 idle, 1 moving, 2
	/// attacking, 4 defending (ApplyDamage ignores hits), 5 dead (every loop exits).
	/// </summary>
	private int state = -1;
		
	public ParticleEmitter particle_blow;
	public Transform body_center;
	
	private bool state_loop = true;
	
	private Vector3 first_position;
	
	public GameObject texture_object;
		
	//arrow	
	public GameObject arrow;
	public Transform arrow_position;
	
	/// <summary>
	/// Set only during the sinking window after death; FixedUpdate moves the body down while it is
	/// true.
	/// </summary>
	private bool dead_flag = false;
	
	//ui
    private GameObject ui_hp;
    
    //Sound    
    public AudioClip sound_attack;
    public AudioClip sound_death;
    public AudioClip sound_damage;
    
    //fxs
    private float Particle_blow_time = 0.0f;
    /// <summary>
    /// Minimum gap in seconds between hit particle effects; ApplyDamage compares it against
    /// Particle_blow_time.
    /// </summary>
    private float Particle_blow_time_next = 3.0f;
    
    //item//
    public GameObject item;
    public Transform item_position;

	public void Start ()
	{
	   // A nonzero SOUNDEFFECT preference mutes this enemy; zero or a missing key gives full
	   // volume.
	   if(PlayerPrefs.GetInt("SOUNDEFFECT")!=0) audio.volume=0.0f;
	   else audio.volume=1.0f;
	
		
	    if(!target) target=GameObject.Find ("Armature").transform;
	    	
		first_position=transform.position;
		
		SetLevelToData();
		texture_object.SendMessage("ChangeTexture",texture_level);
		StartCoroutine(action());	
		
		ui_hp = GameObject.FindWithTag("UI_ENEMY_HP");
		
		// On iPhone the walk speed is cut to a tenth, for example 50 becomes 5.
		if (Application.platform == RuntimePlatform.IPhonePlayer){
			speed	*=	0.1f;
		}
	}
	
	public IEnumerator action() 
	{
		while(state_loop)
		{
			yield return StartCoroutine(Idle());
			yield return StartCoroutine(Move());
			yield return StartCoroutine(Attack());
		}			
	}
	
    public void SetLevelToData()
    {
        // Stats grow linearly with level; at level 2 hp is 100+2*100*0.8 = 260 and damage is
        // 10+2*30 = 70.
        hp = 100+level*100*0.8f;
        hp_total = hp;
        damage = 10+level*30;
    }	
	
	public IEnumerator Idle ()
	{
	    if(state == 5) yield break;
	    	    
		state = 0;
		
		Vector3 offset = transform.position - target.position;			
		
		
	    if(offset.magnitude >= attackDistance)
	    {
	        animation.CrossFade("idle-archer1");
	    }
	    else
	    {
			// Random.Range with ints excludes the upper bound, so 11 to 14 gives enraged, 6 to 10
			// defence1 and 0 to 5 defence2.
			int random_value=Random.Range(0,15);
			
			if(random_value>10)
			{
				animation.CrossFade("enraged");		
				yield return new WaitForSeconds(3.0f);	
			}
			else if(random_value>5)
			{
				animation.CrossFade("defence1");
				state=4;
				yield return new WaitForSeconds(1);
			}
			else
			{
				animation.CrossFade("defence2");
				state=4;
				yield return new WaitForSeconds(1);
			}
	    }
	    		
		// Keeps idling, checking at random intervals under one second, until the target comes
		// within watchDistance or attackDistance.
		while (true)
	    {
	        yield return new WaitForSeconds(Random.value);
	        
			offset = transform.position - target.position;			
				
	        if (!(offset.magnitude>=attackDistance && offset.magnitude >= watchDistance))
	        	break;
	        
	        if(state==5)
	        {
	            break;
	        }
	   	}
	}	

	public IEnumerator Move ()
	{
	    if(state == 5 || !move_flag) yield break;
	    
		state = 1;
		
		animation.CrossFade("walk-archer1");

		float angle = 180.0f;	
		float time = 0;
		Vector3 direction;
		

		while (true)
		{
			time+=Time.deltaTime;
			angle = Mathf.Abs(RotateTowardsPosition(target.position, rotateSpeed));			
			// Forward speed scales with how well the archer faces the target: 0 degrees gives 1,
			// 45 gives 0.5 and 90 or more gives 0, so it turns in place first.
			float move = Mathf.Clamp01((90 - angle) / 90);
			
			direction = transform.TransformDirection(Vector3.forward * move);
			
			float verticalSpeed = 0.0f;
			verticalSpeed -= 10.0f * Time.deltaTime;
				
			Vector3 forward = transform.TransformDirection(Vector3.forward) + new Vector3(0,verticalSpeed,0);
						
			// Nothing moves unless characterController was filled in by Main.
			if(characterController) characterController.SimpleMove(direction*speed);
			
			Vector3 offset = transform.position - target.position;			
				
	        // Walking stops either in shooting range or when the target escapes past
	        // watchDistance.
	        if (offset.magnitude < attackDistance || offset.magnitude > watchDistance)
	        	break;
	        
			yield return null;

	        if(state==5)
	        {
	            break;
	        }
         }
	}

	public IEnumerator Attack ()
	{			
	    if(state == 5) yield break;
	    
		Vector3 offset = transform.position - target.position;			

	    if(offset.magnitude > attackDistance)
	    	yield break;

	    
		state = 2;
		
		

		if(animation.IsPlaying("atack-archer1")) 
			yield break;

		// Delay before release lets the shot animation reach its firing point; the state check
		// afterwards drops the shot if the archer died meanwhile.
		animation.PlayQueued("atack-archer1", QueueMode.PlayNow);
		

		
	    if (sound_attack) audio.PlayOneShot(sound_attack);
	    
		yield return new WaitForSeconds(0.8f);	
		if(state == 5) yield break;
		
		Vector3 relative = transform.InverseTransformPoint(target.position);
		float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;

		// Snaps fully toward the target rather than turning gradually, so the arrow leaves facing
		// the target.
		transform.Rotate(0, angle, 0);
		
		//arrow create
		
		GameObject arrow_object = (GameObject)Instantiate(arrow, arrow_position.transform.position,transform.rotation);
		Vector3 direction = (target.position - arrow_position.transform.position).normalized;
		
		arrow_object.rigidbody.AddForce(direction*300);
		arrow_object.transform.LookAt(target);
		// The arrow carries this archer's level-based damage value to whatever it hits.
		arrow_object.SendMessage("SetDamage",damage);
		
		// Stays in the attack phase until the animation ends, the target leaves attackDistance or
		// the archer dies.
		while (true)
		{
			//for case that player moved outside
		    offset = transform.position - target.position;

		    if (offset.magnitude > attackDistance)
		    {
		        break;
		    }
			
		    yield return null;
		        	
			if(!animation.IsPlaying("atack-archer1")) 
				break;	
			
	        if(state==5)
	        {
	            break;
	        }
		}
	}
	
	/// <summary>
	/// Returns the full signed yaw to the target but turns by at most rotateSpeed*deltaTime; at 120
	/// and a 0.02 frame that is 2.4 degrees.
	/// </summary>
	public float RotateTowardsPosition (Vector3 targetPos, float rotateSpeed)
	{
	
		Vector3 relative = transform.InverseTransformPoint(targetPos);
		float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
		

		float maxRotation = rotateSpeed * Time.deltaTime;
		
		float clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);
		
		transform.Rotate (0, clampedAngle, 0);

		return angle;
	}
	
	public IEnumerator ApplyDamage (float damage) 
	{
	    if(state == 5) yield break;
	    // Hits during a defence pose are ignored entirely.
	    if(state == 4) yield break;
	    
	    
	    //sounds
	    if (sound_damage) audio.PlayOneShot(sound_damage);	    

	    //fxs
	    if(Time.time> Particle_blow_time + Particle_blow_time_next) 
	    {	    
	    	Instantiate(particle_blow, body_center.transform.position, body_center.transform.rotation);
	    	Particle_blow_time=Time.time;
	    }
	    

		hp -= damage;
		
		
		
		if(hp > 0)
		{
			yield break;
		}
		else
		{
			if (sound_death) audio.PlayOneShot(sound_death);	
			state = 5;
			hp=0;
			state_loop=false;
			
			// Picks one of death1 to death6.
			string death_name="death"+Random.Range(1,7);
			animation.CrossFade(death_name);	
			
			// Removing the controller stops Move from driving the body while it lies dead.
			Destroy(GetComponent<CharacterController>());
			Instantiate(item, item_position.transform.position, item_position.transform.rotation);
			
			// Body lies still for 8 seconds, sinks for 5 through FixedUpdate, then the object is
			// destroyed.
			yield return new WaitForSeconds(8.0f);
			
			dead_flag=true;

			yield return new WaitForSeconds(5.0f);
			
			dead_flag=false;
			
			Destroy(gameObject);			
		}			
	}
	
	public void FixedUpdate()
	{
    	if(dead_flag)
    		transform.Translate(0,-0.1f*Time.deltaTime,0);
    		
	}
	
	/// <summary>
	/// Needs characterController to have been assigned by Main beforehand.
	/// </summary>
	public void InitCharacterController()
	{
		characterController.height=0.02f;
		characterController.radius=0.005f;
		
		Vector3 center=characterController.center;
		center.y=0.013f;
		characterController.center=center;
	}	
	
	public void SetLevel(int _level)
	{
	    level=_level;
		SetLevelToData();
	}	

	public void SetwatchDistance (float watchDistance_)
	{
		watchDistance=	watchDistance_;
	}	

	public void Main ()
	{
		
		characterController=GetComponent<CharacterController>();
	}	
}
