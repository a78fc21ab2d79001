/*
 * Drives a player-controlled dragon. Start reads saved progress from PlayerPrefs, derives stats
 * and refills the bars, and each frame Update handles the info-pause tap, iPhone touch buttons
 * tracked by finger id, MP drain and joystick movement. A shared set of boolean flags (key_flag,
 * fly_*, attack_*, sleep_flag, death_flag) carries state between Update, the getters and the
 * Setfly_start/Setfly_end/SetKey_flag resetters. Experience goes from GetExMessage through GetEx
 * into the SetEx coroutine, which levels up, recomputes stats and saves. ApplyDamage lowers hp and
 * on death locks input and starts a scene change, while SetEvent/ExeEvent open gates or climb
 * stairs when event_count reaches stage-specific values.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterController))]
[System.Serializable]
public class DragonController : MonoBehaviour
{    
	/// <summary>
	/// Game_State selects mode. 0 skips every HUD bar update and returns to the intro on death. 1
	/// saves SAVESTAGE at Start and reloads the same stair on death. 2 returns to the main scene on
	/// death. Any value above 0 enables the info tap and the level text.
	/// </summary>
	public int Game_State;	
	/// <summary>
	/// When true, ApplyDamage returns before hp is touched and SetMasterAttck forces damage to
	/// 1000000.
	/// </summary>
	public bool test_game;
		
	private bool unbeatable_flag;
	/// <summary>
	/// Set in the inspector as a duration. Start turns it into an absolute Time.time deadline (e.g.
	/// 3 set at Time.time 10 gives 13), and Update clears unbeatable_flag once that deadline
	/// passes.
	/// </summary>
	public float unbeatable_time;
		
	/// <summary>
	/// Stage index. It is saved as SAVESTAGE, picks the gate table in ExeEvent, and builds the
	/// scene index or name in UpStair, DownStair and MoveRestart.
	/// </summary>
	public int play_stair;
	
	/// <summary>
	/// True while the dragon is on the ground. It halves joystick speed, adds gravity to movement,
	/// picks the low controller center and stops the fly sound.
	/// </summary>
	public bool dragon_ground_flag = true;
	/// <summary>
	/// Ground-only hides both fly buttons, and fly-only keeps the fly-down button from starting a
	/// landing.
	/// </summary>
	public bool dragon_ground_only_flag;
	public bool dragon_fly_only_flag;
	
	public float hp = 1000;	
	public float hp_total = 1000;
	public float mp = 500;	
	public float mp_total = 500;
	public float damage = 30;
	
	public float speed = 1.0f;
	public float back_speed = 0.5f;
	
	public float smoothSpeed = 10.0f;
	public float smoothDirection = 500.0f;	
	/// <summary>
	/// Joystick x times turn_speed gives degrees turned per second.
	/// </summary>
	public float turn_speed = 1.0f;
	public float gravity = 10.0f;
	
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 moveDirection2 = Vector3.zero;
	private float verticalSpeed ;
	private float moveSpeed  ;
	
	private   bool move_flag = false; 

	private  object targetDirection ;
	private  object forward         ;
	private  object right           ;
	
	private float clickRate=0.3f;
	private float nextClick;
	private bool double_click_flag = false; 
	
	/// <summary>
	/// Set by pressing fly-up while grounded and kept until Setfly_start is called. While set, it
	/// blocks joystick movement and fly-up climbing.
	/// </summary>
	private bool fly_start_flag;
	private bool fly_end_flag;
	private bool attack_1_flag;
	private bool attack_2_flag;
	private bool attack_ground_1_flag;
	private bool attack_ground_2_flag;
	
	public ParticleEmitter particle_fire;
	/// <summary>
	/// While true, Update stops after the death-sinking step, so no touches or movement are
	/// processed. After death, SetKey_flag, Setfly_start and Setfly_end all leave it true.
	/// </summary>
	private bool key_flag;
	
	/// <summary>
	/// True while a vertical fly button is held, and it blocks joystick movement for that time.
	/// </summary>
	private bool fly_up_down_flag;
	private bool fly_up_flag;
	private bool fly_down_flag;
	
	private CharacterController controller;
	private float tiltNegativeYAxis = 0.4f;
	private float tiltNegativeXAxis = 0.7f;
	private float tiltNegativeXAxis_Walk = 0.8f;
	/// <summary>
	/// Holding fly-up stops climbing once transform.position.y reaches this height.
	/// </summary>
	public float top_limit=3;
	/// <summary>
	/// Vertical is +1 after forward joystick input and -1 otherwise while the stick is active, and
	/// GetMoveDirection returns it.
	/// </summary>
	private int Horizontal = 0;
    private int Vertical = 0;
	
	
	public ParticleEmitter particle_blow;
	
	public Transform body_center;
	
	/// <summary>
	/// Holds the last enemy trigger collider that SetTrigger will send damage to. enemy_hit_flag
	/// arms a single hit.
	/// </summary>
	private Collider enemy_collider;
	
	private bool enemy_hit_flag;
	
	private bool sleep_flag;
	
	private bool death_flag;
	
	/// <summary>
	/// Accumulated by SetEvent. ExeEvent compares it for exact equality against per-stage values.
	/// </summary>
	private int event_count;
	private DragonAnimation dragonAnimation;
	
	
	public GUITexture gui_image_master_hp;
	public GUITexture gui_image_master_mp;
	public GUITexture gui_image_master_ex;
	
	/// <summary>
	/// Each timer pair applies its amount at most once per delay, with the _time field holding
	/// Time.time of the last application. MP drain is 8 every 0.3 s (about 26.7/s), and MP and HP
	/// regen are 5 and 8 per second.
	/// </summary>
	private float decrease_mp_time=0;
	private float decrease_mp_time_delay = 0.3f;
	private float decrease_mp_amount = 8;
	
	private float increase_mp_time = 0;
	private float increase_mp_time_delay = 1.0f;
	private float increase_mp_amount = 5;
	
	private float increase_hp_time  = 0 ;
	private float increase_hp_time_delay = 1.0f;
	private float increase_hp_amount = 8;
	
	public ParticleEmitter  particle_sleep;
	
	private int level_point;
	/// <summary>
	/// level is zero-based, shown as level+1. level_ex_next is the experience needed to leave the
	/// current level.
	/// </summary>
	public int level ;
	public float level_ex ;
	private float level_ex_next;
	
	private int attack_level;
	private int fire_level;
	private int hp_level;
	private int mp_level;
	private int move_level;
	
	public GUIText gui_text_master_level;
	public GUITexture gui_ui_master;
	
	public bool info_flag;
	
	public GUIText gui_text_stair;

	
	//touchControl
	public Joystick moveJoystick;
	public Transform cameraTransform;

	public GUITexture button_attack;
	/// <summary>
	/// Each button remembers the fingerId that pressed it, so only the release of that same finger
	/// clears it.
	/// </summary>
	private int button_attack_fingerID;
	
	public GUITexture button_fire_attack;
	private int button_fire_attack_fingerID;
	
	
	public GUITexture button_sleep;
	private int button_sleep_fingerID;
	
	
	public GUITexture button_fly_up;
	private int button_fly_up_fingerID;
	
	public GUITexture button_fly_down;
	private int button_fly_down_fingerID;
	
	
	/// <summary>
	/// trackers lists the live TouchTracker objects, and trackerLookup maps fingerId to a tracker.
	/// Ending a tracker stores null in the lookup rather than removing the key.
	/// </summary>
	public ArrayList trackers = new ArrayList();
	public Hashtable  trackerLookup = new Hashtable();

	public ParticleEmitter particle_Levelup_Effect  ;

	//SOUND 
	public AudioClip sound_dragon_fire;
	public AudioClip sound_hit_body;
	public AudioClip sound_open_door;
	
	public AudioClip sound_dragon_death;
	//

	//----------------------------
	
	// Use this for initialization
	public virtual void Start () 
	{
		// A nonzero SOUNDEFFECT setting mutes this audio source, and zero or a missing key plays
		// at full volume.
		if(PlayerPrefs.GetInt("SOUNDEFFECT")!=0)
			this.audio.volume = 0 ;
		else
			this.audio.volume = 1 ;
		
		// Passes the saved dragon choice to the object tagged Dragon_Texture. FindWithTag returns
		// null when none exists, which would throw here.
		GameObject.FindWithTag("Dragon_Texture").SendMessage("ChangeTexture", PlayerPrefs.GetInt("SELLECT_DRAGON")) ;
		
		//StageSave
		if(Game_State == 1)
			PlayerPrefs.SetInt("SAVESTAGE",play_stair+1) ;
		
		//LOAD
		level 	 	  = PlayerPrefs.GetInt("LEVEL") ;
		hp_level 	  = PlayerPrefs.GetInt("HP_LEVEL") ;
		mp_level 	  = PlayerPrefs.GetInt("MP_LEVEL") ;
		attack_level  = PlayerPrefs.GetInt("ATTACK_LEVEL") ;
		level_point   = PlayerPrefs.GetInt("LEVEL_POINT") ;
		fire_level 	  = PlayerPrefs.GetInt("FIRE_LEVEL") ;
		
		move_level 	  = PlayerPrefs.GetInt("MOVE_LEVEL") ;
		level_ex 	  = PlayerPrefs.GetInt("LEVEL_EX") ;
		
		event_count   = 0 ;
		
		// Turns the inspector duration into a deadline only when positive. Zero leaves the dragon
		// vulnerable from the start.
		if( unbeatable_time > 0 )
		{
			unbeatable_flag = true ;
			unbeatable_time = unbeatable_time+Time.time ;
		}
			
			
		key_flag = false ;
		
		//--
		level_ex 	  = Getlevel_ex() ;
		level 	 	  = Getlevel() ;
	
		//particle
		if(particle_fire)
			particle_fire.gameObject.particleEmitter.emit=false ;
		
			
		// controller must be assigned before SetCharacterControllerCenter, which writes
		// controller.center.
		controller = GetComponent(typeof(CharacterController)) as CharacterController;
		
		//默认 是在地面飞行 中心点做偏移 
		SetCharacterControllerCenter(dragon_ground_flag) ;
		
		moveDirection = transform.TransformDirection(Vector3.forward);
		
		// Tells every StairsCube object whether the dragon starts grounded.
		SetStairCube(dragon_ground_flag) ;

		//最大血量
		SetMasterTotHP();
		// hp and mp are refilled to their derived totals on every scene start, not restored from a
		// save.
		hp = hp_total ;
		
		//血条
		Setgui_master_hp() ;
		
		//最大魔法
		SetMasterTotMP();
		mp = mp_total ;
		
		Setgui_master_mp() ;
		
		
		//最大攻击
		SetMasterAttck() ; 
		
		//最大攻击
		SetMasterAttck_fire() ;
		
		// SetMasterSpeed adds to the current speed value instead of setting it.
		SetMasterSpeed();
		
		if(Game_State>0)
		{
				//等级
				gui_text_master_level.text= "" + (level+1) ;
				
		}
				
		//经验槽
		level_ex_next = GetNeedEx(level+1) ;
		Setgui_image_master_ex() ;
		
		//事件 
		ExeEvent() ;

		// Re-reads the stat levels from the same PlayerPrefs keys loaded above.
		attack_level  = Getattack_level() ;
		fire_level  = Getfire_level() ;
		hp_level  = Gethp_level() ;
		mp_level  = Getmp_level() ;
		move_level  = Getmove_level() ;
		
		if(dragon_ground_only_flag)
		{
			button_fly_up.enabled = false ;
			button_fly_down.enabled = false ;
		}
		
	}
	
	
	//--level_ex
	public virtual IEnumerator SetEx(int ex)
	{
		level_ex = level_ex + ex ;
		
		while( level_ex > level_ex_next)
		{
			level_ex = level_ex - level_ex_next ;
		
			level = level+1 ;	
			
			level_point = level_point+5 ;
			Savelevel_point() ;
			
			level_ex_next = GetNeedEx(level+1) ;  
			
			gui_text_master_level.text= "" + (level+1) ;
		
			Savelevel() ;
			
			SetMasterTotHP();
			hp = hp_total ;
		
			Setgui_master_hp() ;
		

			SetMasterTotMP();
			mp = mp_total ;
		
			Setgui_master_mp() ;
		
			SetMasterAttck() ; 
		
			SetMasterAttck_fire() ;
		
			ParticleEmitter levelup_effect = (ParticleEmitter) Instantiate(particle_Levelup_Effect , body_center.transform.position, body_center.transform.rotation) ;			
			yield return null;
		}
		
		
		Setgui_image_master_ex() ;	
		
		Savelevel_ex() ;

	}
	
	/// <summary>
	/// Needed experience is 100 + 2·level³, so level 5 needs 350.
	/// </summary>
	public virtual int GetNeedEx(int level){
		 int ma_ex = 100 + (level*level*level*2) ;
		return ma_ex ;
	}
	
	/// <summary>
	/// Scores experience from this dragon's level against mo_level and runs SetEx as a coroutine so
	/// level-ups spread over frames.
	/// </summary>
	public virtual void GetExMessage(int mo_level)
	{
		StartCoroutine(SetEx(GetEx(level , mo_level))) ;
	}
	
	/// <summary>
	/// Integer experience for a kill. Equal levels give (mo+1)·10, e.g. 4 gives 50. A stronger
	/// monster adds (mo·10/15)·gap with gap capped at 20, e.g. own 2 vs 5 gives 50+3·3=59. A weaker
	/// one subtracts (mo·10/20)·gap and gives 0 past 20 levels, e.g. own 10 vs 4 gives 40-2·6=28.
	/// That subtraction can never make the result negative.
	/// </summary>
	public virtual int GetEx(int ma_level, int mo_level)
	{
		int ex = 0 ;
		int gap = 0 ;
		if(ma_level == mo_level)
		{
			ex = (mo_level+1)*10 ;

		}
		else if(ma_level < mo_level)
		{
			gap = mo_level-ma_level ;
			if(gap > 20 )
				gap = 20 ;
			ex = mo_level*10 + (mo_level*10/15)*gap ;

		}
		else if(ma_level > mo_level)
		{
			gap = ma_level-mo_level ;
			
			if(gap <= 20 )
					ex = mo_level*10 - (mo_level*10/20)*gap ;						
			else
				ex = 0 ;

		}
		else 
			ex = 0 ;
		
		return ex ;

	}
	
	//CharacterController 中心点偏移
	public virtual void SetCharacterControllerCenter(bool flag)
	{
		if(flag)
			controller.center = new Vector3(0,0.53f,0.232918f) ;			
		else
			controller.center = new Vector3(0,1.3f,0.3f);
	}
	
	// Update is called once per frame
	
	public virtual void Update () 
	{
		if(unbeatable_flag)
			if(Time.time > unbeatable_time)
				unbeatable_flag      = false ;
		
		if(info_flag)
			return ;
		// Releasing the mouse or touch over the HUD master graphic freezes time and shows the info
		// texture. Update then does nothing beyond the invulnerability check until
		// Setinfo_flag(false).
		if(Input.GetMouseButtonUp(0) && Game_State>0 && Time.timeScale>0 && gui_ui_master.HitTest(Input.mousePosition))
		{
				  Time.timeScale = 0 ;
				  
				  GameObject info = GameObject.FindWithTag("Info") ;
				  info.gameObject.SendMessage("SetInfoTexture", true ) ;
				  
				  info_flag = true ;
		}
		else
		{
			
			// After death the dragon sinks by -100·deltaTime² per frame, about 0.028 units at 60
			// fps, and this runs even while key_flag blocks input.
			if(death_flag )
			{
				Vector3 moveDirection = new Vector3(0,-100 * Time.deltaTime,0);
				controller.Move(moveDirection * Time.deltaTime);
			}
			
			if(key_flag)
				return ;			
			
			// Touch buttons are processed only on the iPhone player.
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				
				// Every tracker is cleaned first, and only those matched to a current touch are
				// updated. The isDirty check after the loop decides which ones have ended.
				foreach (TouchTracker tracker in trackers)
				{				
					tracker.Clean();
				}
				
				int i = 0;
				Touch[] touches = Input.touches;
				while (i < touches.Length) 
				{	
		
						// The Hashtable indexer returns null for an unknown key, and EndTracking
						// stores null, so both cases fall through to treating this as a new touch.
						TouchTracker existingTracker = trackerLookup[touches[i].fingerId] as TouchTracker;	
				
						
						if(existingTracker != null) 
						{
			                existingTracker.Update(touches[i]);						
			         
							// While the fly-up finger is held, the dragon climbs 2 units/s up to
							// top_limit, but not during takeoff.
							if(fly_up_flag && button_fly_up_fingerID == existingTracker.fingerId)
							{					
									if(transform.position.y >= top_limit)
									{
										fly_up_down_flag = false ;
										fly_up_flag = false ;
									}
									else
									{
										//fly flag
										if(!fly_start_flag)
										{
											controller.Move(new Vector3(0 , 2*Time.deltaTime , 0) ) ;	
											fly_up_down_flag = true ;
										}
									}
							}
							else if(fly_down_flag && button_fly_down_fingerID == existingTracker.fingerId)
							{
									if (controller.isGrounded)
									{
										if(!dragon_fly_only_flag)
											Startfly_end() ;
									}
									else 
									{
										controller.Move(new Vector3(0 , -2*Time.deltaTime , 0) ) ;
									}
									
									//中心点偏移
									SetCharacterControllerCenter(true) ;	
									
									SetStairCube(true) ;
									
							}
							
							// Holding the sleep finger regenerates HP and MP at their timer rates.
							if(sleep_flag)
							{	
								if(button_sleep_fingerID == existingTracker.fingerId)
								{
									IncreaseMP() ;
									
									IncreaseHP() ;
								}
							}
							
						}
						else
						{
							
							// A new touch starts a tracker and is tested against every button.
							// Overlapping buttons can all fire, except fly-up and fly-down, which
							// exclude each other.
							TouchTracker tracker = BeginTracking(touches[i]);
														
							if(button_attack.HitTest(touches[i].position))
							{
								attack_1_flag = true ;
								button_attack_fingerID = touches[i].fingerId ;
								//取消移动
								move_flag = false ; 			
							}
							
							
							if(button_fire_attack.HitTest(touches[i].position))
							{
								attack_2_flag = true ;
								button_fire_attack_fingerID = touches[i].fingerId ;

								particle_fire.gameObject.particleEmitter.emit=true ;

								move_flag = false ; 
								
								
								if(sound_dragon_fire)
								this.audio.PlayOneShot(sound_dragon_fire);
								
								
							}
							
							if(button_sleep.HitTest(touches[i].position))
							{
								sleep_flag = true ;
								button_sleep_fingerID = touches[i].fingerId ;

								//取消移动
								move_flag = false ; 
									
								//particle
								particle_sleep.gameObject.particleEmitter.emit=true ;
							}
							
							
							// On the ground, fly-up starts takeoff and locks input until
							// Setfly_start. In the air it only starts vertical flight.
							if(button_fly_up.enabled && button_fly_up.HitTest(touches[i].position))
							{
									button_fly_up_fingerID = touches[i].fingerId ;
									fly_up_flag = true ;
									
									//fly
									if(dragon_ground_flag)
									{
										fly_start_flag = true ;
										key_flag = true ;
										//中心点偏移
										SetCharacterControllerCenter(false) ;
										
										SetStairCube(false) ;
										
									}
									else
										fly_up_down_flag = true ;
												
									//取消移动
									move_flag = false ; 
							}
							else if(button_fly_down.enabled && button_fly_down.HitTest(touches[i].position))
							{
									fly_up_down_flag = true ;
									fly_down_flag = true ;
									
									button_fly_down_fingerID = touches[i].fingerId ;
									
									//中心点偏移 , dragon_ground_flag 飞行骑士 地面骑士
									SetCharacterControllerCenter(dragon_ground_flag) ;
																		
									//取消移动
									move_flag = false ; 
							}
						
						}
						i++;
		
				}
			
				// Ended trackers are collected first because EndTracking removes from trackers,
				// and an ArrayList cannot be changed while it is being enumerated.
				ArrayList activeTrackers = new ArrayList();
				
				foreach (TouchTracker tracker in trackers) 
				{
						if (!tracker.isDirty) 
						{
							activeTrackers.Add(tracker);
						}
				}
			
				
				foreach (TouchTracker tracker in activeTrackers) 
				{
					EndTracking(tracker);
					
					
					//touch ended
					if(attack_1_flag)
						if(button_attack_fingerID == tracker.fingerId) 
							attack_1_flag = false ;
					
					if(attack_2_flag)
						if(button_fire_attack_fingerID == tracker.fingerId)
						{
							attack_2_flag = false ;
						
							//particle
							particle_fire.gameObject.particleEmitter.emit=false ;
						}
					
					if(sleep_flag)
						if(button_sleep_fingerID == tracker.fingerId)
						{
							sleep_flag = false ;
							//particle
							particle_sleep.gameObject.particleEmitter.emit=false ;
						}
						
					if(fly_up_flag)
						if(button_fly_up_fingerID == tracker.fingerId)
						{
							
							fly_up_down_flag = false ;
							fly_up_flag = false ;
						}
					if(fly_down_flag)
						if(button_fly_down_fingerID == tracker.fingerId)
						{
							
							fly_up_down_flag = false ;
							fly_down_flag = false ;															
						}
					
				}
			
							
			}
			
			
			
		
			//공격중
			if(attack_ground_2_flag || attack_2_flag)
			{
				//감소
				DecreaseMP() ;
			}
			
			// Joystick movement is skipped during vertical flight, takeoff, landing and the melee
			// attack.
			if(fly_up_down_flag || fly_start_flag || fly_end_flag|| attack_1_flag)
				return ;
			  
			Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);
			forward.y = 0 ;
			forward = forward.normalized;
			
			right = new Vector3(forward.z, 0  , -forward.x );
			
			// In the macOS editor, the keyboard axes are written into the joystick so movement can
			// be tested.
			if (Application.platform == RuntimePlatform.OSXEditor )
			{
				moveJoystick.position.x = Input.GetAxisRaw("Horizontal");
				moveJoystick.position.y = Input.GetAxisRaw("Vertical");
			}
			
			// Joystick y maps to local forward and x to local sideways. The vector is flattened
			// and normalized so the speed factors alone set its length.
			Vector3 targetMove = transform.TransformDirection( new Vector3(moveJoystick.position.x , 0  , moveJoystick.position.y ) );	
			
			targetMove.y = 0 ;
			targetMove.Normalize() ;
			
			Vector3 movement =  Vector3.zero ;
			
			Vector2 absJoyPos = new Vector2 (Mathf.Abs(moveJoystick.position.x) , Mathf.Abs(moveJoystick.position.y) ) ;
			// Example: y=0.5, speed 1, grounded gives 1·0.5·0.5 = 0.25 units/s forward. Pulling
			// back also multiplies by back_speed. With y at 0 and x nonzero, the else branch
			// yields no translation but still sets Vertical to -1 and turns.
			if(absJoyPos.y > 0 || absJoyPos.x > 0 )
			{
				float ma_speed = 1.0f ;
				
				if(dragon_ground_flag)
					ma_speed = 0.5f ;
				
				if(moveJoystick.position.y > 0)
				{
				
					targetMove              = targetMove * speed * absJoyPos.y * ma_speed;
					Vertical = 1 ;
				}
				else
				{
					targetMove              = targetMove * speed *back_speed* absJoyPos.y * ma_speed ;
					Vertical = -1 ;
				}
							
				
				// Physics.gravity is added before the deltaTime scaling, so the grounded dragon is
				// pulled down only while the stick is moved.
				if(dragon_ground_flag && !fly_start_flag)
					targetMove = targetMove + Physics.gravity ;
				
				
				targetMove = targetMove  * Time.deltaTime;
				controller.Move( targetMove ) ;
				
				

				
				move_flag = true ; 
				
				transform.Rotate( Vector3.up *Time.deltaTime * turn_speed * moveJoystick.position.x );
				
			}
			else
				move_flag = false ;
			
			
			SoundFly() ;
		}
	}
	
	
	
	/// <summary>
	/// Adds increase_hp_amount at most once per delay and clamps to hp_total, e.g. 995 of 1000
	/// becomes 1000.
	/// </summary>
	public virtual void IncreaseHP()
	{
		if (Time.time > (increase_hp_time_delay + increase_hp_time )){
				 hp += increase_hp_amount;

			    if (hp > hp_total)
		         	hp = hp_total;
			    
			    increase_hp_time = Time.time ;
			    
			    //血条
				Setgui_master_hp() ;
		}
	}
	
	public virtual void IncreaseMP()
	{
		if (Time.time > (increase_mp_time_delay + increase_mp_time )){
				 mp += increase_mp_amount;

			    if (mp > mp_total)
		         	mp = mp_total;
			    
			    increase_mp_time = Time.time ;
			    
				Setgui_master_mp() ;
		}
	}
	
	//魔法减少
	public virtual void DecreaseMP()
	{
		if(Time.time > (decrease_mp_time_delay + decrease_mp_time ))
		{
			mp -= decrease_mp_amount;
			
		    if (mp < 0)
		    {
		        mp = 0;
		        attack_ground_2_flag = false ;
		        attack_2_flag = false ;
				//particle
				particle_fire.gameObject.particleEmitter.emit=false ;
		        
		    }
		
		    decrease_mp_time = Time.time ;
			 
			Setgui_master_mp() ;
		}
	}

	
	//死亡处理
	public virtual bool Getdeath_flag()
	{
		return death_flag ;
	}
	
	public virtual bool Getfly_up_down()
	{
		return fly_up_down_flag ;
	}
	
	
	public virtual bool Getattack_ground_1()
	{
		return attack_ground_1_flag ;
	}
	
	public virtual bool Getattack_ground_2()
	{
		return attack_ground_2_flag ;
	}
	
	public virtual bool Getattack_1()
	{
		return attack_1_flag ;
	}
	
	public virtual bool Getattack_2()
	{
		return attack_2_flag ;
	}
	
	/// <summary>
	/// Returns whether the joystick moved the dragon this frame, not a speed value.
	/// </summary>
	public virtual bool GetSpeed()
	{
		return move_flag ;
	}
	
	public virtual bool Getdouble_click()
	{
		return double_click_flag ;
	}
	
	public virtual bool Getfly_start()
	{
		return fly_start_flag ;
	}
	
	public virtual bool Getfly_end()
	{
		return fly_end_flag ;
	}
	
	/// <summary>
	/// Starts a landing: the ground flag is set immediately and input stays locked until
	/// Setfly_end.
	/// </summary>
	public virtual void Startfly_end()
	{
		
		dragon_ground_flag = true ;
		fly_up_down_flag= false ;
		key_flag = true ;
		fly_end_flag = true;
		
	}
	
	/// <summary>
	/// Completes a takeoff and unlocks input, but death keeps key_flag set.
	/// </summary>
	public virtual void Setfly_start()
	{
		fly_start_flag = false ;
		dragon_ground_flag = false ;
		key_flag = false ;
		
		if(death_flag)
			key_flag = true ;
	}
	
	/// <summary>
	/// Completes a landing, clears the vertical-flight flags and unlocks input unless dead.
	/// </summary>
	public virtual void Setfly_end()
	{
		fly_end_flag = false ;
		dragon_ground_flag= true ;
		
		key_flag = false ;
		
		fly_down_flag = false ;			
		fly_up_down_flag = false ;
		
		if(death_flag)
			key_flag = true ;
		
		
	}
	
	public virtual bool Getdragon_ground()
	{
		return dragon_ground_flag ;
	}
	
	
	//키 누름 정지 
	public virtual void SetKey_flag(bool flag)
	{
		key_flag = flag ;
		
		if(death_flag)
			key_flag = true ;
	}
	
		
	//Animation Blending
	public virtual int GetMoveDirection()
	{
		return Vertical ;
	}

	
	//Trigger
	public virtual void OnTriggerEnter(Collider other)
	{		
		if(other.gameObject.tag == "enemy")
			OnTriggerEnter_(other) ;
	}
	
	public virtual void OnTriggerStay(Collider other)
	{
		if(other.gameObject.tag == "enemy")
			OnTriggerStay_(other) ;
	}
	
	public virtual void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "enemy")
			OnTriggerExit_(other) ;
	}
	
	
	
	public virtual void OnTriggerEnter_(Collider other)
	{
		OnTriggerStay_(other) ;
	}
	
	/// <summary>
	/// Records the latest enemy and arms one hit. With several overlapping enemies, the last one
	/// reported wins, and any exit disarms.
	/// </summary>
	public virtual void OnTriggerStay_(Collider other)
	{
		enemy_collider = other ;
		enemy_hit_flag = true ;
	}
	
	public virtual void OnTriggerExit_(Collider other)
	{	
		enemy_hit_flag = false ;
	}
	
	/// <summary>
	/// Sends damage to the recorded enemy once and disarms. OnTriggerStay re-arms it while the
	/// contact lasts.
	/// </summary>
	public virtual void SetTrigger()
	{
		if(enemy_hit_flag)
		{
			enemy_collider.gameObject.SendMessage("ApplyDamage", damage ) ;
		
			enemy_hit_flag = false ;
		}
	}
	
	/// <summary>
	/// A dead dragon ignores hits. The sound, particles and vibration play even in test or
	/// invulnerable mode, which then return before hp changes. At hp 0 or less it clamps, locks
	/// input, clears every action flag and emitter, stops animation and starts a scene change
	/// picked by Game_State.
	/// </summary>
	public virtual void ApplyDamage(float damage){
		if(death_flag)
			return ;
	      
		if(sound_hit_body)
			this.audio.PlayOneShot(sound_hit_body);
		Instantiate(particle_blow, body_center.transform.position, body_center.transform.rotation);		
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			iPhoneUtils.Vibrate() ;
		
		if(test_game)
			return ;
		
		if(unbeatable_flag)
			return ;
		
		//체력상실
		hp -= damage ;
		if(hp<=0)
		{
			//Dead flag
			if(sound_dragon_death)
			this.audio.PlayOneShot(sound_dragon_death);
			
			hp = 0 ;
			
			key_flag = true ;
			death_flag = true ;
			double_click_flag = false ;
			attack_ground_2_flag = false ;
		    attack_2_flag = false ;
			
			SetCharacterControllerCenter(true) ;
			
			fly_start_flag = false;
			fly_end_flag = false;
			attack_1_flag = false;
			attack_2_flag = false;
			attack_ground_1_flag = false;
			attack_ground_2_flag = false;
			
			fly_up_down_flag = false ;
			
			sleep_flag = false ;
			if(particle_fire) particle_fire.gameObject.particleEmitter.emit=false ;
			if(particle_sleep) particle_sleep.gameObject.particleEmitter.emit=false ;
			
			fly_up_flag = false ;
			fly_down_flag = false ;
			
			
			animation.Stop() ;
			
			
			if(Game_State == 0)
				StartCoroutine(MoveNextIntro()) ;
			else if(Game_State == 2)
				StartCoroutine(MoveMain()) ;
			else if(Game_State == 1)
				StartCoroutine(MoveRestart()) ;
			
			
		}
		Setgui_master_hp() ;
	}
	
	//地面飞行模拟
	public virtual void SetStairCube(bool flag)
	{
		// Broadcasts ground or air mode to every object tagged StairsCube.
		GameObject[] roads = GameObject.FindGameObjectsWithTag("StairsCube") ;
		for(int i=0 ; i<roads.Length ; i++)
			roads[i].SendMessage("SetStairsCube" , flag) ;
	}
	
	/// <summary>
	/// Particles from an object named InnerCore deal a fixed 100 through ApplyDamage.
	/// </summary>
	public virtual void OnParticleCollision(GameObject other)
	{
		if(other.gameObject.name == "InnerCore")
		{
			ApplyDamage(100) ;
		}
	}
	
	/// <summary>
	/// Gates open only on exact values, so a count that jumps past a trigger value opens nothing
	/// for it.
	/// </summary>
	public virtual void SetEvent(int count)
	{
		event_count = event_count+ count ;
	
		ExeEvent() ;
	}
	
	/// <summary>
	/// Per-stage table of event_count values that open gate pairs. Gate 1, 2 or 3 opens at these
	/// counts: stair 0 at 2 and 3, stair 1 at 1 and 3, stair 2 at 2 and 3, stair 3 at 4, 7 and 11,
	/// stair 4 at 1, stair 5 at 1 and 4, stair 6 at 5, 8 and 10. Stair 7 at 1 climbs via UpStair.
	/// </summary>
	public virtual void ExeEvent()
	{
		GameObject left_gate ; 
		GameObject right_gate ; 
		
		//play_stair
		if(play_stair == 0)
		{	
			if(event_count == 2)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left") ;				
				// Left gates receive +90 and right gates -90 through SetOpenDoor. A missing tag
				// makes FindWithTag return null, which would throw.
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
				
				
				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);

			
			}
			
			if(event_count == 3)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left2") ;				
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right2") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
				
				
				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);

			}
		
		}
		else if(play_stair == 1)
		{	
			if(event_count == 1)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left") ;				
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
				
				
				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);

			
			}
			
			if(event_count == 3)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left2") ;				
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right2") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
				
				
				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);

			}
		
		}
		
		else if(play_stair == 2)
		{	
			if(event_count == 2)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left") ;				
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
				
				
				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);

			}
			
			if(event_count == 3)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left2") ;				
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right2") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
				
				
				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);


			}
		
		}
		
		
		else if(play_stair == 3)
		{	
			if(event_count == 4)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left") ;				
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
				

				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);

			}
			
			if(event_count == 7)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left2") ;				
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right2") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
				
				
				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);


			}
			
			if(event_count == 11)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left3") ;				
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right3") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
						
				
				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);

			}
		
		}
		else if(play_stair == 4)
		{	
			if(event_count == 1)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left") ;				
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
				
				
				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);

			}
		
		}
		else if(play_stair == 5)
		{	
			if(event_count == 1)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left") ;				
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
				
				
				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);


			}
			
			if(event_count == 4)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left2") ;				
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right2") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
				
				
				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);


			}
		
		}
		else if(play_stair == 6)
		{	
			if(event_count == 5)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left") ;				
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
				
				
				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);

			}
			
			if(event_count == 8)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left2") ;				
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right2") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
				
				
				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);

			}
			
			if(event_count == 10)
			{
				left_gate = GameObject.FindWithTag("Event_Gate_Left3") ;				
				left_gate.SendMessage("SetOpenDoor" , 90f) ;				
				right_gate = GameObject.FindWithTag("Event_Gate_Right3") ;				
				right_gate.SendMessage("SetOpenDoor" , -90f) ;
				

				if(sound_open_door)
					this.audio.PlayOneShot(sound_open_door);
			

			}
		
		}
		else if(play_stair == 7)
		{
			if(event_count == 1)
				StartCoroutine(UpStair()) ;
		}
	}
	
	public virtual void Setgui_master_hp()
	{
		Setgui_image_master_hp() ;
	}
	
	//체력상태
	public virtual void Setgui_image_master_hp()
	{
		if(Game_State == 0)
			return ;
		
		// The bar width scales the 165-pixel full width by the hp ratio, e.g. 500/1000 gives 82.5
		// px.
		float count = (hp / hp_total)*165 ;
		
		
		Rect pixel_inset = gui_image_master_hp.pixelInset ;
		
		pixel_inset.width = count ;
		
		gui_image_master_hp.pixelInset = pixel_inset ;
	}
	
	public virtual void Setgui_master_mp()
	{
		Setgui_image_master_mp() ;
	}
	
	//마나상태 
	public virtual void Setgui_image_master_mp()
	{
		if(Game_State == 0)
			return ;
		
		float count = (mp / mp_total)*165 ;
		
		
		Rect pixel_inset = gui_image_master_mp.pixelInset ;
		
		pixel_inset.width = count ;
		
		gui_image_master_mp.pixelInset = pixel_inset ;
	}
	
	//경험치 상황 
	public virtual void Setgui_image_master_ex()
	{	
		if(Game_State == 0)
			return ;
		
		// The experience bar is 169 pixels wide at full, e.g. 51/102 ex gives 84.5 px.
		float count = (level_ex / level_ex_next)*169;
		
		
		Rect pixel_inset = gui_image_master_ex.pixelInset ;
		
		pixel_inset.width = count ;
		
		gui_image_master_ex.pixelInset = pixel_inset ;
	}
	
	public virtual int Getlevel_point()
	{
		return level_point ;
	}
	
	/// <summary>
	/// Adds count (negative to spend) and saves at once.
	/// </summary>
	public virtual void Setlevel_point(int count)
	{
		level_point = level_point + count ;
		Savelevel_point() ;
		
	}
	
	/// <summary>
	/// The Get*_level methods read PlayerPrefs, not the fields, so unsaved field changes are not
	/// seen.
	/// </summary>
	public virtual int Getattack_level()
	{
		return PlayerPrefs.GetInt("ATTACK_LEVEL") ;
		
	}
	
	/// <summary>
	/// The Set*_level methods add count, recompute the derived stat and save. Sethp_level and
	/// Setmp_level raise the totals without refilling hp or mp.
	/// </summary>
	public virtual void Setattack_level(int count)
	{
		attack_level = attack_level + count ;
		SetMasterAttck();
		Saveattack_level() ;
		
	}
	

	public virtual int Getfire_level()
	{	
		return PlayerPrefs.GetInt("FIRE_LEVEL") ;
	}
	
	public virtual void Setfire_level(int count)
	{
		fire_level = fire_level + count ;
		SetMasterAttck_fire();
		Savefire_level() ;
		
	}
	
	public virtual int Gethp_level()
	{	
		return PlayerPrefs.GetInt("HP_LEVEL") ;
	}
	
	public virtual void Sethp_level(int count)
	{
		hp_level = hp_level + count ;
		SetMasterTotHP();
		Savehp_level() ;
		
	}

	public virtual int Getmp_level()
	{	
		return PlayerPrefs.GetInt("MP_LEVEL") ;
	}
	
	public virtual void Setmp_level(int count)
	{
		mp_level = mp_level + count ;
		SetMasterTotMP();
		
		Savemp_level() ;
		
	}
	
	public virtual int Getmove_level()
	{	
		return PlayerPrefs.GetInt("MOVE_LEVEL") ;
	}
	
	public virtual void Setmove_level(int count)
	{
		move_level = move_level + count ;
		SetMasterSpeed();
		Savemove_level() ;
		
	}
	
	//---Master Attribute---
	public virtual void SetMasterTotHP()
	{
		//최대체력
		hp_total   = (level+1)*10 + 400 + hp_level*100 ;
	}
	
	public virtual void SetMasterTotMP()
	{
		//최대마력
		mp_total   = level * 30 + 300 + mp_level*30 ;
	}
	
	public virtual void SetMasterAttck()
	{
		//최대공격
		damage 	 = attack_level*10 + level * 10  + 30 ;
		
		if(test_game)
			damage 	 = 1000000 ;
	}
	
	public virtual void SetMasterAttck_fire()
	{
		//최대공격 
		Particle_Collider.damage  = fire_level*30 + level * 3  + 30 ;
	}
	
	public virtual void SetMasterSpeed()
	{
		// Adds to the current speed, e.g. 1 with move_level 5 becomes 1.05.
		speed = speed + move_level*0.01f ;
	}
	
	
	//---save system
	public virtual int Getlevel()
	{
		return PlayerPrefs.GetInt("LEVEL") ;
	}
	
	public virtual void Savelevel()
	{
		PlayerPrefs.SetInt("LEVEL", level) ;
	}
	
	public virtual void Savehp_level()
	{
		PlayerPrefs.SetInt("HP_LEVEL", hp_level) ;
	}
	
	public virtual void Savemp_level()
	{
		PlayerPrefs.SetInt("MP_LEVEL", mp_level) ;
	}
	
	public virtual void Saveattack_level()
	{
		PlayerPrefs.SetInt("ATTACK_LEVEL", attack_level) ;
	}
	
	public virtual void Savelevel_point()
	{
		PlayerPrefs.SetInt("LEVEL_POINT", level_point) ;
	}
	
	public virtual void Savefire_level()
	{
		PlayerPrefs.SetInt("FIRE_LEVEL", fire_level) ;
	}
	
	public virtual void Savemove_level()
	{
		PlayerPrefs.SetInt("MOVE_LEVEL", move_level) ;
	}
	
		
	public virtual void Setinfo_flag(bool flag)
	{
		info_flag = flag ;
	}
	
	public virtual bool Getinfo_flag()
	{
		return info_flag  ;
	}
	
	//적이 맞는 상황 
	public virtual void Setenemy_hit_flag(bool flag)
	{
		enemy_hit_flag = flag ;
	}
	
	
	//경험치 저장 
	public virtual int Getlevel_ex()
	{
		return PlayerPrefs.GetInt("LEVEL_EX") ;
	}
	
	
	public virtual void Savelevel_ex()
	{
		
		// Fractional experience is truncated when saved.
		PlayerPrefs.SetInt("LEVEL_EX", (int)level_ex) ;
	}
	
	/// <summary>
	/// Keeps the fly buttons' visibility in step with the ground-only mode.
	/// </summary>
	public virtual void Setdragon_ground_only_flag(bool flag)
	{
		dragon_ground_only_flag = flag ;
		button_fly_up.enabled = !flag ;
		button_fly_down.enabled = !flag ;
	}
	
	/// <summary>
	/// Locks input, marks the move as upward, fades out and after 2 s loads build index
	/// play_stair+3 (the next stage, e.g. stair 7 gives 10). It saves PLAYSTAIR before loading.
	/// </summary>
	public virtual IEnumerator UpStair()
	{
		key_flag = true ;
		
		DownStairFlag(0) ;
		
		
		GameObject fadeInOut = GameObject.FindWithTag("FadeInOut") ;
		fadeInOut.SendMessage("fadeOut") ;
		
		yield return new WaitForSeconds(2);
		int play = play_stair+1 ;
		play = play + 2 ;		
		
		PlayerPrefs.SetInt("PLAYSTAIR",play) ;
		
		 Application.LoadLevel (play );	
		
	}
	
	public virtual void DownStair()
	{	
		// Locks input and marks the move as downward before the immediate load.
		key_flag = true ;
		
		DownStairFlag(1) ;
		
		 // Loads the stage below, index play_stair+1 (stage n is index n+2), at once, with no fade.
		 Application.LoadLevel (play_stair+1 );	
	}
	
	//낮은 계단으로 내려오는 용 에니메이션 
	public virtual void DownStairFlag(int flag)
	{
		PlayerPrefs.SetInt("DOWNSTAIR",flag) ;
	}
	
	public virtual int GetDownStairFlag()
	{
		return PlayerPrefs.GetInt("DOWNSTAIR") ;
	}
	
	
	//-----------------
	
	public virtual TouchTracker BeginTracking(Touch touch) 
	{
	    TouchTracker tracker = new TouchTracker(touch);
		
	    trackers.Add(tracker);
		
		trackerLookup[touch.fingerId] = tracker;
	    	    
	    return tracker;
	}
	
	/// <summary>
	/// Stores null in the lookup so that finger id is later treated as a new touch.
	/// </summary>
	public virtual void EndTracking(TouchTracker tracker) 
	{
		tracker.End() ;
		
	    trackers.Remove(tracker);
		
	    trackerLookup[tracker.fingerId] = null ;
		
	}
	
	/// <summary>
	/// The death transitions wait 5 s, fade and wait 2 s more. WaitForSeconds uses scaled time, so
	/// a timeScale of 0 from the info tap holds them.
	/// </summary>
	public virtual IEnumerator MoveNextIntro()
	{
		yield return new WaitForSeconds(5);
		
		GameObject fadeInOut = GameObject.FindWithTag("FadeInOut") ;
		fadeInOut.SendMessage("fadeOut") ;
		
		yield return new WaitForSeconds(2);
		
		 Application.LoadLevel ("Dragon_Intro_1" );	
		
	}
	
	public virtual IEnumerator MoveMain()
	{
		yield return new WaitForSeconds(5);
		
		GameObject fadeInOut = GameObject.FindWithTag("FadeInOut") ;
		fadeInOut.SendMessage("fadeOut") ;
		
		yield return new WaitForSeconds(2);
		
		 Application.LoadLevel ("Dragon_Main" );	
		
	}
	
	public virtual IEnumerator MoveRestart()
	{
		
		yield return new WaitForSeconds(5);
		
		GameObject fadeInOut = GameObject.FindWithTag("FadeInOut") ;
		fadeInOut.SendMessage("fadeOut") ;
		
		yield return new WaitForSeconds(2);
		
		 // Reloads the current stair by name, e.g. play_stair 3 gives Dragon_3.
		 Application.LoadLevel ("Dragon_"+play_stair) ;	
		
	}
	
	/// <summary>
	/// Plays the source's own clip while airborne and stops it when grounded.
	/// </summary>
	public virtual void SoundFly()
	{
		if(!dragon_ground_flag)
			if(!this.audio.isPlaying)
				this.audio.Play() ;
		
		if(dragon_ground_flag)
			if(this.audio.isPlaying)
				this.audio.Stop() ;
	}

	// Use this for initialization
	public virtual void Main () {
	dragonAnimation = GetComponent(typeof(DragonAnimation)) as DragonAnimation;}
}
