/*
 * Builds the hero's scene for a stage number and drives FatHeroController with simulated touches,
 * key presses, messages and PlayerPrefs. The tests check movement, camera turning, damage dealt to
 * Hit stubs, saved progress, which buttons are shown, pickups, the chest, stage events and
 * summons. Hero wires every public field the controller reads and runs one frame so that Start has
 * read the prefs. Any Prefs call must therefore come before it. Host.Reset clears the scene
 * between the stages tested within one test, while the PlayerPrefs written by one stage stay
 * readable to the assertions that follow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroTests : SceneTest
{
	/// <summary>
	/// Adds up every ApplyDamage it is sent, so each total is the sum of all blows.
	/// </summary>
	class Hit : MonoBehaviour { public float taken; void ApplyDamage(float d) => taken += d; }

	/// <summary>
	/// prefab picks Host.Prefab over a scene object; a prefab effect stays out of the scene
	/// searches.
	/// </summary>
	static ParticleEmitter Fx(string name, bool prefab = false) => (prefab ? Host.Prefab(name) : Make(name)).AddComponent<ParticleEmitter>();
	static void Prefs(params (string key, int value)[] prefs) { foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value); }

	/// <summary>The hero's scene at a stage: sticks, camera pivot, buttons, HP bar, hands, effects; its Start runs in one frame.</summary>
	static FatHeroController Hero(int stage)
	{
		// The touch coordinates in the tests fall inside these rects: (50, 99.9) is at the top
		// edge of Move and (475, 50) is in Look.
		var move = Button("Move", 0, 0, 100, 100).gameObject.AddComponent<Joystick>();
		var look = Button("Look", 380, 0, 100, 100).gameObject.AddComponent<Joystick>();
		// A separate sword renderer that stage start shows or hides.
		Make("FatBastard_Sword").AddComponent<Renderer>();
		var g = Make("FatHero", "Player");
		var h = g.AddComponent<FatHeroController>();
		g.AddComponent<AudioSource>();
		Clips(g, "idle", "alert", "walk", "run", "jump", "atack", "attack2", "attack3", "attack_circle", "provocation", "stomp",
			"guard", "guard_impact", "guard_impact2", "guard_impact3", "drink", "crouch", "down");
		g.AddComponent<FatHeroAnimation>();
		h.game_number = stage;
		h.moveJoystick = move;
		h.rotateJoystick = look;
		h.cameraPivot = Make("Pivot").transform;
		// The camera hangs off the pivot at (0, 2, -5), so turning the pivot turns the view.
		h.cameraTransform = Make("Camera", "MainCamera", 0, 2, -5, h.cameraPivot).transform;
		h.button_attack = Button("Attack", 400, 200);
		h.button_jump = Button("JumpButton", 350, 200);
		h.button_guard = Button("Guard", 300, 200);
		h.button_attack2 = Button("Spin", 250, 200);
		h.button_stomp = Button("StompButton", 200, 200);
		h.gui_image_master_hp = Button("HP", 0, 300, 97, 10);
		h.gui_text_item_eye = Make("Eyes").AddComponent<GUIText>();
		// The spark, rune and body effects all use one Center point on the hero.
		h.body_center = h.particle_spark_point = h.red_rune_point = Make("Center", parent: g.transform).transform;
		h.particle_blow = h.particle_spark = Fx("Blow", true);
		h.particle_drink = Fx("Drink");
		h.particle_stomp = Fx("Stomp");
		h.particle_stomp2 = Fx("Stomp2");
		h.particle_sword_effect = Make("SwordFx");
		h.particle_sword_effect.AddComponent<Renderer>();
		h.particle_red_rune = Host.Prefab("Rune");
		var sword = Make("Hand", "Hand_Sword", parent: g.transform).AddComponent<Sword>();
		// Ten slots, all at the hand, with prefabs Sword0 to Sword9 in index order.
		sword.sword_position = Enumerable.Repeat(sword.transform, 10).ToArray();
		sword.sword = Enumerable.Range(0, 10).Select(i => Host.Prefab("Sword" + i)).ToArray();
		var shield = Make("Arm", "Hand_Shield", parent: g.transform).AddComponent<Shield>();
		// Low sits at the shield's origin and High one unit up; the pickup test expects shield 9
		// at y = 1.
		shield.shield_position = new[] { Make("Low", parent: shield.transform).transform, Make("High", "Untagged", 0, 1, 0, shield.transform).transform };
		shield.shield = Enumerable.Range(0, 10).Select(i => Host.Prefab("Shield" + i)).ToArray();
		// One frame runs Start, which reads the prefs and shows or hides the buttons.
		Host.Frame();
		return h;
	}

	/// <summary>
	/// Tagged enemy and placed on z, so a positive z is in front of the hero and a negative z
	/// behind.
	/// </summary>
	static Hit Enemy(float z) => Make("Enemy", "enemy", 0, 0, z).AddComponent<Hit>();

	[Fact]
	public void Sticks_walk_the_hero_turn_the_camera_and_jump_lifts_after_a_delay()
	{
		// On the iPhone platform, movement and buttons come from Host.Touches.
		Host.platform = RuntimePlatform.IPhonePlayer;
		var h = Hero(2);
		h.jumpSpeed = 12;
		// Pressing the top edge of the move stick for 1 s covers 4.8 to 5.1 along z and plays
		// "run".
		Host.Touches(Host.Touch(0, 50, 99.9f));
		Host.Run(1);
		Vector3 p = h.transform.position;
		Assert.InRange(p.z, 4.8f, 5.1f);
		Assert.Equal(0, p.x, 3);
		Assert.True(h.animation.IsPlaying("run"));
		Assert.Equal(0, ((TouchTracker) h.trackers[0]).fingerId);
		// A smaller push, to y = 70, moves the hero about one unit a second and plays "walk".
		Host.Touches(Host.Touch(0, 50, 70, TouchPhase.Moved));
		Host.Run(1);
		Assert.InRange(h.transform.position.z - p.z, 0.95f, 1.05f);
		Assert.True(h.animation.IsPlaying("walk"));
		// Replacing the touches drops finger 0, leaving only finger 1's tracker; holding the right
		// of the look stick for 2 s turns the pivot to 90 degrees.
		Host.Touches(Host.Touch(1, 475, 50));
		Host.Run(2);
		Assert.Equal(1, h.trackers.Cast<TouchTracker>().Single().fingerId);
		Assert.Equal(90, h.cameraPivot.eulerAngles.y, 0);
		p = h.transform.position;
		Host.Touches(Host.Touch(2, 50, 99.9f));
		Host.Run(0.5f);
		// Forward now follows the turned pivot: 2.3 to 2.6 along +x in 0.5 s, with the hero facing
		// +x.
		Assert.InRange(h.transform.position.x - p.x, 2.3f, 2.6f);
		Assert.Equal(1, h.transform.forward.x, 3);
		// The jump button does nothing until SetJump_ON.
		Host.Touches(Host.Touch(3, 360, 210));
		Host.Run(0.4f);
		Assert.Equal(0, h.transform.position.y);
		h.SendMessage("SetJump_ON");
		Host.Touches(Host.Touch(4, 360, 210));
		Host.Run(0.3f);
		Assert.Equal(0, h.transform.position.y);
		// The lift starts between 0.3 s and 0.36 s after the press.
		Host.Run(0.06f);
		Assert.True(h.transform.position.y > 0);
	}

	[Fact]
	public void Keys_and_touch_buttons_attack_spin_stomp_guard_drink_and_crouch()
	{
		Prefs(("PLAYER_SWORD", 1), ("ITEM_EYE_COUNT", 4), ("PLAYER_SHIELD_ON", 1));
		var h = Hero(2);
		// front is 1.5 ahead, back 1.5 behind and far 3 ahead.
		Hit front = Enemy(1.5f), back = Enemy(-1.5f), far = Enemy(3);
		Host.Press("Fire1");
		Host.Run(1.1f);
		Assert.True(h.animation.IsPlaying("attack2"));
		Host.Release("Fire1");
		Host.Run(0.4f);
		// Holding Fire1 chains up to attack2; the strikes landed 100 in front and nothing behind.
		Assert.Equal((100f, 0f), (front.taken, back.taken));
		Host.Press("Fire2");
		Host.Run(1.3f);
		Assert.True(h.animation.IsPlaying("provocation"));
		Host.Release("Fire2");
		// The spin adds 300 to both sides and takes the eye count from 4 to 1.
		Assert.Equal((400f, 300f), (front.taken, back.taken));
		Assert.Equal(1, Pref("ITEM_EYE_COUNT"));
		Host.Press(KeyCode.Alpha3);
		Host.Run(0.4f);
		Assert.True(h.animation.IsPlaying("stomp") && h.particle_stomp.emit);
		Host.Release(KeyCode.Alpha3);
		Host.Frame();
		// The stomp adds another 300 to each near enemy but misses the one at 3. Its last eye
		// leaves the counter at "0", and its effect stops after release.
		Assert.Equal((700f, 600f, 0f), (front.taken, back.taken, far.taken));
		Assert.Equal("0", h.gui_text_item_eye.text);
		Assert.False(h.particle_stomp.emit);
		// Each press starts its clip in the same frame.
		foreach (var (input, clip) in new (object, string)[] { (KeyCode.Alpha1, "guard"), (KeyCode.Alpha2, "drink"), ("Fire3", "crouch") })
		{
			Host.Press(input);
			Host.Frame();
			Assert.True(h.animation.IsPlaying(clip));
			Host.Release(input);
			Host.Frame();
		}
		Assert.False(h.particle_drink.emit);
		Assert.NotNull(GameObject.Find("Rune"));
		Host.platform = RuntimePlatform.IPhonePlayer;
		Host.Touches(Host.Touch(0, 410, 210));
		Host.Frame();
		// A touch on the Attack rect at (410, 210) sets the attack flag and plays attack3; an
		// empty touch list clears the flag the next frame.
		Assert.True(h.GetattackFlag() && h.animation.IsPlaying("attack3"));
		Host.Touches();
		Host.Frame();
		Assert.False(h.GetattackFlag());
	}

	[Fact]
	public void Hurt_by_guard_and_actions_then_death_kills_allies_fades_and_loads_game_over()
	{
		Prefs(("PLAYER_SWORD", 1), ("ITEM_EYE_COUNT", 5), ("PLAYER_SHIELD_ON", 1), ("MASTER_HP", 1000));
		var h = Hero(2);
		var ally = Make("Ally", "Monster_Recall").AddComponent<Hit>();
		var fade = Make("Fade", "FadeInOut").AddComponent<FadeInOut>();
		fade.guiTexture.color = Color.clear;
		h.SendMessage("ApplyDamage", 100);
		// One unguarded hit plus one during each held action: 600 sent, 130 taken, leaving 870.
		foreach (object input in new object[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, "Fire2", "Fire3" })
		{
			Host.Press(input);
			Host.Frame();
			h.SendMessage("ApplyDamage", 100);
			Host.Release(input);
			Host.Frame();
		}
		Assert.Equal(870, h.hp, 3);
		// The bar width scales 97 by hp / 1000: 97 × 0.87 = 84.39.
		Assert.Equal(84.39f, h.gui_image_master_hp.pixelInset.width, 3);
		h.SendMessage("ApplyDamage", 5000);
		// A hit past zero hp clamps the bar to 0.
		Assert.Equal(0, h.gui_image_master_hp.pixelInset.width);
		// On death each Monster_Recall ally is sent 1000000 damage.
		Assert.Equal(1000000, ally.taken);
		Host.Frame();
		Assert.True(h.animation.IsPlaying("down"));
		Host.Run(4.88f);
		Assert.Equal(1, fade.guiTexture.color.a);
		// The fade is full by 4.88 s, but the game-over scene is only asked for by 5.08 s.
		Assert.Null(Host.LevelAsked);
		Host.Run(0.2f);
		Assert.Equal("Butcher Of Hell_GameOver", Host.LevelAsked);

		Host.Reset();
		h = Hero(-3);
		Make("Fade", "FadeInOut").AddComponent<FadeInOut>();
		h.SendMessage("ApplyDamage", 2000);
		// At stage -3 death instead loads Intro_1, between 6.9 s and 7.1 s.
		Host.Run(6.9f);
		Assert.Null(Host.LevelAsked);
		Host.Run(0.2f);
		Assert.Equal("Butcher Of Hell_Intro_1", Host.LevelAsked);
	}

	[Fact]
	public void Stage_start_resets_sets_or_restores_progress_and_shows_buttons()
	{
		Prefs(("ITEM_EYE_COUNT", 9), ("PLAYER_SWORD_ON", 1), ("PLAYER_SWORD", 4), ("PLAYER_JUMP_ON", 1));
		var h = Hero(1);
		// Stage 1 resets all five prefs, starts at 1000 hp and hides the attack and jump buttons
		// and the separate sword.
		Assert.Equal(new[] { 1, 0, 0, 0, 0 }, new[] { "PLAY_STAGE", "ITEM_EYE_COUNT", "PLAYER_SWORD_ON", "PLAYER_SWORD", "PLAYER_JUMP_ON" }.Select(Pref));
		Assert.Equal(1000, h.hp);
		Assert.False(h.button_attack.enabled || h.button_jump.enabled || GameObject.Find("FatBastard_Sword").renderer.enabled);

		Host.Reset();
		Prefs(("PLAYER_SWORD_ON", 1), ("PLAYER_SWORD", 4), ("PLAYER_SHIELD_ON", 1), ("PLAYER_SHIELD", 2), ("MASTER_HP", 640), ("PLAYER_JUMP_ON", 1), ("ITEM_EYE_COUNT", 2));
		h = Hero(2);
		// Stage 2 restores hp from MASTER_HP, and sword 4 gives an attack range of 2.3.
		Assert.Equal(640, h.hp);
		Assert.Equal(2.3f, Field<float>(h, "attack_range"));
		Assert.Equal("Hand", GameObject.FindWithTag("Sword").transform.parent.name);
		Assert.NotNull(GameObject.FindWithTag("Shield"));
		Assert.True(h.button_attack.enabled && h.button_guard.enabled && h.button_stomp.enabled);
		Assert.False(h.button_attack2.enabled || h.button_jump.enabled);
		// PLAYER_JUMP_ON is cleared at stage 2 even though it was saved as 1.
		Assert.Equal(0, Pref("PLAYER_JUMP_ON"));
		h.SendMessage("SetJump_ON");
		h.SendMessage("Setitem_eye_count");
		h.SendMessage("ApplyDamage", 0.5f);
		h.SendMessage("SaveMasterHP");
		Assert.True(h.button_jump.enabled && h.button_attack2.enabled);
		// SetJump_ON shows jump and spin; the eye message adds one (2 to 3); 0.5 damage leaves
		// 639.5, which is saved as 639.
		Assert.Equal((3, 639, 1), (Pref("ITEM_EYE_COUNT"), Pref("MASTER_HP"), Pref("PLAYER_JUMP_ON")));
		Assert.Equal("3", h.gui_text_item_eye.text);

		Host.Reset();
		h = Hero(-3);
		// Stage -3 sets sword 1, 100 eyes and the shield on, with full hp and every button shown.
		Assert.Equal((1, 100, 1), (Pref("PLAYER_SWORD"), Pref("ITEM_EYE_COUNT"), Pref("PLAYER_SHIELD_ON")));
		Assert.Equal(1000, h.hp);
		Assert.True(h.button_attack.enabled && h.button_attack2.enabled && h.button_guard.enabled && h.button_jump.enabled);
		Assert.True(GameObject.Find("FatBastard_Sword").renderer.enabled);
	}

	[Fact]
	public void Sword_and_shield_pickups_equip_save_and_go()
	{
		var h = Hero(2);
		var sword = Make("SwordDrop").AddComponent<Sword_Drop>();
		sword.sword_number = 4;
		// A collider that is not the hero's equips nothing.
		sword.SendMessage("OnTriggerEnter", Make("Rat").AddComponent<BoxCollider>());
		Host.Frame();
		Assert.Equal(0, Pref("PLAYER_SWORD_ON"));
		sword.SendMessage("OnTriggerEnter", h.collider);
		Host.Frame();
		// Sword 4 is saved and sets range 2.3, shows attack and hides the separate sword; the drop
		// is gone within 0.5 s.
		Assert.Equal((4, 1), (Pref("PLAYER_SWORD"), Pref("PLAYER_SWORD_ON")));
		Assert.Equal(2.3f, Field<float>(h, "attack_range"));
		Assert.True(h.button_attack.enabled);
		Assert.False(GameObject.Find("FatBastard_Sword").renderer.enabled);
		Host.Run(0.5f);
		Assert.False(sword);
		var next = Make("SwordDrop").AddComponent<Sword_Drop>();
		next.sword_number = 1;
		next.SendMessage("OnTriggerEnter", h.collider);
		Host.Frame();
		// A second pickup leaves exactly one held sword, Sword1 at the hand, with range 2.1; guard
		// stays hidden with no shield.
		var held = Assert.Single(GameObject.FindGameObjectsWithTag("Sword"));
		Assert.StartsWith("Sword1", held.name);
		Assert.Equal("Hand", held.transform.parent.name);
		Assert.Equal(2.1f, Field<float>(h, "attack_range"));
		Assert.False(h.button_guard.enabled);
		var shield = Make("ShieldDrop").AddComponent<Shield_Drop>();
		shield.shield_number = 9;
		shield.SendMessage("OnTriggerEnter", h.collider);
		Host.Run(0.5f);
		Assert.Equal((9, 1), (Pref("PLAYER_SHIELD"), Pref("PLAYER_SHIELD_ON")));
		// Shield 9 sits at High, y = 1, and turns guard on.
		Assert.Equal(1, GameObject.FindWithTag("Shield").transform.position.y);
		Assert.True(h.button_guard.enabled);
		Assert.False(shield);
	}

	[Fact]
	public void Chest_opens_shows_item_and_refills_hp_once()
	{
		Prefs(("MASTER_HP", 400));
		var h = Hero(2);
		var g = Make("Chest", x: 2);
		Clips(g, "Open", "Close");
		var chest = g.AddComponent<ItemChest>();
		chest.item = Host.Prefab("Potion");
		chest.item_position = g.transform;
		g.SendMessage("OnTriggerEnter", h.collider);
		// Entering opens the chest, shows the potion and sets the hero drinking.
		Assert.True(g.animation.IsPlaying("Open") && h.GetdrinkFlag());
		Assert.NotNull(GameObject.Find("Potion"));
		Host.Run(2.4f);
		Assert.Equal(400, h.hp);
		Host.Run(0.2f);
		// hp rises from 400 to 1000 between 2.4 s and 2.6 s, after which the flag, the effect and
		// the potion are all gone.
		Assert.Equal(1000, h.hp);
		Assert.False(h.GetdrinkFlag() || h.particle_drink.emit);
		Assert.Null(GameObject.Find("Potion"));
		g.SendMessage("OnTriggerExit", h.collider);
		Assert.True(g.animation.IsPlaying("Close"));
		h.SendMessage("ApplyDamage", 100);
		g.SendMessage("OnTriggerEnter", h.collider);
		Assert.True(g.animation.IsPlaying("Open"));
		Host.Run(3);
		// Reopening the chest gives no second refill: after 3 s hp is still 900.
		Assert.Equal(900, h.hp);
	}

	[Fact]
	public void Stage_events_open_gates_switch_music_remove_spikes_and_run_the_ending()
	{
		var h = Hero(1);
		var gates = new[] { "Event_Gate_Left", "Event_Gate_Right", "Event_Gate_Left2", "Event_Gate_Right2" }.Select(t => Make(t, t).AddComponent<OpenDoor>()).ToArray();
		var bgm = Make("BGM", "BGM");
		bgm.AddComponent<AudioSource>();
		var music = bgm.AddComponent<Sound_BGM>();
		music.sound_bgm = Enumerable.Range(0, 4).Select(i => Host.Clip("bgm" + i)).ToArray();
		var box = Make("Crate", "enemy", 0, 0, 1).AddComponent<Event_Object>();
		box.hp = 100;
		box.@object = Host.Prefab("Eye");
		box.particle_blow = Fx("Blow", true);
		box.body_center = box.transform;
		h.SendMessage("SetEvent", 1);
		box.SendMessage("ApplyDamage", 60);
		Host.Frame();
		Assert.NotNull(GameObject.Find("Crate"));
		box.SendMessage("ApplyDamage", 60);
		Host.Frame();
		// 60 + 60 = 120 passes the crate's 100 hp; it is destroyed and drops an Eye.
		Assert.Null(GameObject.Find("Crate"));
		Assert.NotNull(GameObject.Find("Eye"));
		// After the first SetEvent and the crate's death, only the first pair of gates has turned,
		// left to 120 and right to 240.
		Assert.Equal(new[] { 120f, 240f, 0f, 0f }, gates.Select(d => System.MathF.Round(d.transform.eulerAngles.z)));
		h.SendMessage("SetEvent", 1);
		// The next SetEvent turns the second pair and switches the music to bgm3, not looping.
		Assert.Equal(new[] { 120f, 240f, 120f, 240f }, gates.Select(d => System.MathF.Round(d.transform.eulerAngles.z)));
		Assert.Equal("bgm3", bgm.audio.clip.name);
		Assert.False(bgm.audio.loop);

		Host.Reset();
		h = Hero(3);
		Make("Spikes", "Deathtrap_05_Spikes");
		// On stage 3, event 2 removes the spikes.
		h.SendMessage("SetEvent", 2);
		Host.Frame();
		Assert.Null(GameObject.FindWithTag("Deathtrap_05_Spikes"));

		Host.Reset();
		h = Hero(12);
		var fade = Make("Fade", "FadeInOut").AddComponent<FadeInOut>();
		fade.guiTexture.color = Color.clear;
		h.SendMessage("SetEvent", 1);
		// On stage 12, event 1 fades nearly to full by 4.9 s and asks for the ending between 4.9 s
		// and 5.1 s.
		Host.Run(4.9f);
		Assert.InRange(fade.guiTexture.color.a, 0.9f, 1);
		Assert.Null(Host.LevelAsked);
		Host.Run(0.2f);
		Assert.Equal("Butcher Of Hell_Ending", Host.LevelAsked);
	}

	[Fact]
	public void Summon_puts_the_ally_where_the_ring_stood_after_a_second_then_stops_the_rings()
	{
		Hero(2);
		var dx = Make("Summon", x: 3, z: 2).AddComponent<dxCreate>();
		dx.enemy_recall = new[] { Host.Prefab("Ally0"), Host.Prefab("Ally1") };
		dx.particle_ring = new[] { Fx("Ring") };
		Host.Frame();
		// Moving the summoner after its first frame shows the ally appears where it stood at
		// Start.
		dx.transform.position = new Vector3(9, 0, 9);
		Host.Run(0.9f);
		// No ally after 0.9 s; Ally0 appears at (3, 0, 2) by 1.1 s.
		Assert.Null(GameObject.Find("Ally0"));
		Host.Run(0.2f);
		Assert.Equal(new Vector3(3, 0, 2), GameObject.Find("Ally0").transform.position);
		Assert.True(dx.particle_ring[0].emit);
		Host.Run(1);
		// A second later the ring has stopped, and Ally1 was never spawned.
		Assert.False(dx.particle_ring[0].emit);
		Assert.Null(GameObject.Find("Ally1"));
	}
}
