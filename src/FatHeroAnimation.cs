using UnityEngine;
using System.Collections;

[System.Serializable]
public class FatHeroAnimation : MonoBehaviour {
	private FatHeroController fatHeroController;
	
	/// <summary>
	/// Index of the next clip in the three-step normal attack combo; Update plays "atack",
	/// "attack2" or "attack3" for 0, 1 or 2, then advances it and wraps it back to 0.
	/// </summary>
	private int attack = 0;
	/// <summary>
	/// Becomes true once the "down" clip has been cross-faded, so the death branch in Update starts
	/// it only once instead of restarting it every frame.
	/// </summary>
	private bool death_flag = false;
	
	public AudioClip sound_attack;
	public AudioClip sound_attack2;
	public AudioClip sound_stomp;
	
	/// <summary>
	/// States are checked in a fixed priority order (death, crouch, stomp, drink, guard, spin
	/// attack, attack, jump, move, idle), and each matched branch returns, so a higher state masks
	/// every lower one.
	/// </summary>
	public virtual void Update ()
	{
		// 死亡時
		if (fatHeroController.GetdeathFlag()) {
			if (death_flag == false) {
				animation.wrapMode = WrapMode.Once;
				animation.CrossFade("down");
				death_flag = true;
			}
			return;
		}
		
		// しゃがみ
		if (fatHeroController.GetcrouchFlag()) {
			animation.wrapMode = WrapMode.Once;
			animation.CrossFade("crouch");
			return;
		}
		
		// 踏みつけ攻撃
		if (fatHeroController.GetstompFlag()){
			// This runs on every frame that the stomp flag is set; Attack_Stomp exits at once
			// while "stomp" is playing, which keeps repeated starts from replaying it.
			StartCoroutine(Attack_Stomp());
			return;
		}
		
		// ポーション
		if (fatHeroController.GetdrinkFlag()) {
			animation.wrapMode = WrapMode.Once;
			animation.CrossFade("drink");
			return;
		}
		
		// ガード
		if (fatHeroController.GetguardFlag()) {
			// While any impact clip is playing the branch returns early, so an impact reaction is
			// not cut off by another impact or by the plain guard loop.
			if (animation.IsPlaying("guard_impact") || animation.IsPlaying("guard_impact2") || animation.IsPlaying("guard_impact3")) {
				return;
			}
			if (fatHeroController.Getguard_impacktFlag()) { // 被ダメージモーション
				animation.wrapMode = WrapMode.Once;
				// The impact flag is cleared as soon as it is consumed, so one hit triggers one
				// reaction; Random.Range with integer bounds returns 0, 1 or 2 here.
				fatHeroController.Setguard_impacktFlag(false);
				int rotaion = Random.Range(0, 3);
				if (rotaion == 0) {
					animation.CrossFade("guard_impact");
				} else if (rotaion == 1) {
					animation.CrossFade("guard_impact2");
				} else if (rotaion == 2) {
					animation.CrossFade("guard_impact3");
				}
			} else {	// 通常
				animation.CrossFade("guard");
			}
			return;
		}
		
		// ぐるぐる
		if (fatHeroController.Getattack2Flag()){
			StartCoroutine(Attack_Circle());
			return;
		}
		
		// 攻撃
		if (fatHeroController.GetattackFlag()) {
	 		animation.wrapMode = WrapMode.Once;
			
			// The combo step advances only when none of the three attack clips is playing, so
			// holding the attack flag moves through one step per finished clip.
			if (animation.IsPlaying("atack") || animation.IsPlaying("attack2") || animation.IsPlaying("attack3")) {
				return;
			}
			
			if (attack == 0) {
				animation.CrossFade("atack");
			} else if (attack == 1) {
				animation.CrossFade("attack2");
			} else if (attack == 2) {
				animation.CrossFade("attack3");
			}
            if (sound_attack) audio.PlayOneShot(sound_attack);
			StartCoroutine(Attack_Normal());
			attack++;
			if (attack > 2) {
				attack = 0;
			}
		} else if (fatHeroController.GetcanJump()) {
			animation.wrapMode = WrapMode.Once;
			animation.CrossFade("jump");
		} else if (fatHeroController.GetMove()) {
			animation.wrapMode = WrapMode.Loop;
			// A move_mode above 0.5 picks "run"; 0.5 or below picks "walk".
			if (fatHeroController.Getmove_mode() > 0.5) {
				animation.CrossFade("run");
			} else {
				animation.CrossFade("walk");
			}
		} else {
			animation.wrapMode = WrapMode.Loop;
			if (fatHeroController.CheckNearEnemy()) {
				animation.CrossFade("alert");
			} else {
				animation.CrossFade("idle");
			}
		}
	}
	
	/// <summary>
	/// The attack flag is checked once before the 0.3 s delay, so the hit lands 0.3 s after the
	/// swing starts.
	/// </summary>
	public virtual IEnumerator  Attack_Normal (){
		if (fatHeroController.GetattackFlag()) {
	        yield return new WaitForSeconds(0.3f);
	        fatHeroController.SearchNearEnemyAttack();
	   	}
	}
	
	public virtual IEnumerator  Attack_Circle (){
	    if (animation.IsPlaying("attack_circle") || animation.IsPlaying("provocation")) {
	    	yield break;
	    }
	    // A false result from Check_item_eye_count(3) ends the spin before any animation or sound
	    // starts.
	    if (fatHeroController.Check_item_eye_count(3) == false) {
	    	yield break;
	    }
	    animation.wrapMode = WrapMode.Once;
		animation.CrossFade("attack_circle");
        yield return new WaitForSeconds(0.3f);
        if (sound_attack2) audio.PlayOneShot(sound_attack2);
        // The sound plays at 0.3 s, then three range checks of 2.3 follow at 0.6, 0.9 and 1.2 s,
        // each made only while the spin flag is still set.
        for (var i = 0; i < 3; i++) {
	    	yield return new WaitForSeconds(0.3f);
	        if (fatHeroController.Getattack2Flag()) {
	        	fatHeroController.SearchNearEnemyAttack_Range(2.3f);
	        }
	    }
		animation.CrossFade("provocation");
	}
	
	public virtual IEnumerator  Attack_Stomp (){
	    if (animation.IsPlaying("stomp")) {
	    	yield break;
	    }
	    // Clearing the stomp flag on failure stops Update from calling this coroutine again on the
	    // next frame.
	    if (fatHeroController.Check_item_eye_count(1) == false) {
	    	fatHeroController.SetStomp(false);
	    	yield break;
	    }
	    animation.wrapMode = WrapMode.Once;
		animation.CrossFade("stomp");
        if (sound_stomp) audio.PlayOneShot(sound_stomp);
        // Three checks at range 1.8 run at 0.1, 0.2 and 0.3 s, each only while the stomp flag is
        // still set.
        for (var i = 0; i < 3; i++) {
	    	yield return new WaitForSeconds(0.1f);
	        if (fatHeroController.GetstompFlag()) {
	        	fatHeroController.SearchNearEnemyAttack_Range(1.8f);
	        }
	    }
	}
	
	/// <summary>
	/// Update and every coroutine dereference fatHeroController, so this lookup on the same
	/// GameObject must run before them.
	/// </summary>
	public virtual void Main (){
		fatHeroController = (FatHeroController)GetComponent(typeof(FatHeroController));
	}
}
