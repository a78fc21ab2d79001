/*
 * Builds a dragon stage through SceneTest and Host, drives it with touches, clicks, frames and
 * sent messages, and checks what the controller gives back: position, yaw, playing clips, hp, mp,
 * experience, saved preferences, bar widths and the level it asks for. Each fact starts from
 * Dragon(), and a test that needs a second stage calls Host.Reset() first so nothing carries over.
 * Timings are checked just before and just after a threshold (2.9 s then 3.9 s, 6.9 s then 7.1 s)
 * to pin when a change happens.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DragonTests : SceneTest
{
	DragonController d;
	Animation anim;
	GUITexture fade, hpBar, up;
	ParticleEmitter flame, rest;

	/// <summary>
	/// Each call replaces the host's touches with this one finger; Host.Touches() with no argument
	/// lifts them all. A press on a new button uses a new id, while id 0 is reused at 626 as the
	/// same finger moving on the stick.
	/// </summary>
	static void Hold(int id, float x, float y) => Host.Touches(Host.Touch(id, x, y));
	bool Playing(string clip) => anim.IsPlaying(clip);

	/// <summary>A dragon stage under IPhonePlayer: stick at (0,0,100,100), buttons attack, fire, rest, fly up, fly down
	/// at x 400, y 0/50/100/150/200, the UI frame at (0,280,200,40), bars, fade, skin. Start runs on the first frame.</summary>
	void Dragon(int state = 1, int stair = 0)
	{
		Host.platform = RuntimePlatform.IPhonePlayer;
		Make("Skin", "Dragon_Texture").AddComponent<MeshRenderer>().gameObject.AddComponent<Dragon_texture>();
		fade = Make("Fade", "FadeInOut").AddComponent<FadeInOut>().guiTexture;
		// Starting the fade fully transparent lets the death test see the alpha rise to between
		// 0.9 and 1 before the level is asked.
		fade.color = Color.clear;
		var stick = Button("Stick", 0, 0, 100, 100).gameObject.AddComponent<Joystick>();
		GUITexture[] b = Enumerable.Range(0, 5).Select(i => Button("B" + i, 400, i * 50)).ToArray();
		var g = Make("Dragon", "Player");
		g.AddComponent<AudioSource>();
		// Looping keeps a clip counted as playing after its length, so IsPlaying checks taken
		// seconds into a state still hold.
		anim = Clips(g, "run|walk backwards|idle-ground|fly start|fly end|Idle|fly_backwards|fly_forward|attack-ground-1|death-ground-1|death-ground-2".Split('|'));
		anim.wrapMode = WrapMode.Loop;
		d = g.AddComponent<DragonController>();
		g.AddComponent<DragonAnimation>();
		// Emitters start off, so emit reads true only once the controller turns it on, as checked
		// for the flame and the rest effect.
		ParticleEmitter Fx(string n) { var e = Make(n).AddComponent<ParticleEmitter>(); e.emit = false; return e; }
		flame = Fx("Fire");
		// The flame is marked as the player's collider, so the particle hit sent to it at 683
		// lands on the enemy: 70 to 40.
		flame.gameObject.AddComponent<Particle_Collider>().Player_flag = true;
		rest = Fx("Rest");
		d.Game_State = state;
		d.play_stair = stair;
		// The test expects a 0.5 sideways deflection held for 1 s at 90 to give the 45° yaw
		// checked at 628.
		d.turn_speed = 90;
		d.moveJoystick = stick;
		d.cameraTransform = Make("Camera").transform;
		(d.button_attack, d.button_fire_attack, d.button_sleep, d.button_fly_up, d.button_fly_down) = (b[0], b[1], b[2], up = b[3], b[4]);
		d.gui_ui_master = Button("UI", 0, 280, 200, 40);
		d.gui_image_master_hp = hpBar = Button("HP", 0, 300, 165, 10);
		d.gui_image_master_mp = Button("MP", 0, 290, 165, 10);
		d.gui_image_master_ex = Button("EX", 0, 280, 169, 10);
		d.gui_text_master_level = Make("Level").AddComponent<GUIText>();
		d.particle_fire = flame;
		d.particle_sleep = rest;
		// One prefab serves as both the hit and the level-up effect, and the enemy built in the
		// bite test borrows it.
		d.particle_blow = d.particle_Levelup_Effect = Host.Prefab("Blow").AddComponent<ParticleEmitter>();
		d.body_center = g.transform;
		// The fire and door sounds share one clip, so Host.Played lists "sfx" for either.
		d.sound_dragon_fire = d.sound_open_door = Host.Clip("sfx");
	}

	[Fact]
	public void Stick_walks_and_turns_fly_up_takes_off_and_climbs_fly_down_lands()
	{
		Dragon();
		Transform t = d.transform;
		// The stick rect (0,0,100,100) is centred at (50,50), so a touch at (50,75) is a (0, 0.5)
		// deflection, half forward. After 1 s the dragon is 0.25 ahead and running.
		Hold(0, 50, 75);
		Host.Run(1);
		Assert.Equal(0.25f, t.position.z, 2);
		Assert.True(Playing("run"));
		Vector3 p = t.position;
		// (75,25) is (0.5, -0.5): half right and half back, so it turns 45° and walks backwards
		// only 0.11 to 0.125.
		Hold(0, 75, 25);
		Host.Run(1);
		Assert.Equal(45, t.eulerAngles.y, 0);
		Assert.InRange(Vector3.Distance(p, t.position), 0.11f, 0.125f);
		Assert.True(Playing("walk backwards"));
		Host.Touches();
		Host.Frame();
		Assert.True(Playing("idle-ground"));
		// A touch at (420,170) is on the fly-up button (row y 150). At 2.9 s the dragon is still
		// grounded in "fly start" at y 0, at 3.9 s it is airborne between 1 and 2.5, and at 5.4 s
		// it hovers at about 3 in "Idle".
		Hold(1, 420, 170);
		Host.Run(2.9f);
		Assert.True(d.Getdragon_ground() && Playing("fly start"));
		Assert.Equal(0, t.position.y);
		Host.Run(1);
		Assert.False(d.Getdragon_ground());
		Assert.InRange(t.position.y, 1, 2.5f);
		Assert.True(Playing("fly_backwards"));
		Host.Run(1.5f);
		Assert.InRange(t.position.y, 3, 3.05f);
		Assert.True(Playing("Idle"));
		p = t.position;
		Hold(2, 50, 75);
		Host.Run(1);
		// The same half-forward stick covers 0.5 in the air against 0.25 on the ground.
		Assert.Equal(0.5f, Vector3.Distance(p, t.position), 2);
		Assert.True(Playing("fly_forward"));
		// The fly-down button (row y 200) brings it to y 0 within 2 s; "idle-ground" follows about
		// 3 s after release.
		Hold(3, 420, 220);
		Host.Run(2);
		Assert.Equal(0, t.position.y);
		Assert.True(d.Getdragon_ground() && Playing("fly end"));
		Host.Touches();
		Host.Run(3.1f);
		Assert.True(Playing("idle-ground"));
	}

	[Fact]
	public void Bite_hits_the_enemy_in_the_trigger_late_fire_drains_mp_to_a_stop_rest_restores()
	{
		Dragon();
		var enemy = Make("Ghoul", "enemy").AddComponent<Event_Object>();
		enemy.hp = 100;
		enemy.particle_blow = d.particle_blow;
		enemy.body_center = enemy.transform;
		Host.Frame();
		// The enemy's collider enters the dragon's trigger, so it counts as in bite range before
		// the attack button (row y 0) is pressed.
		d.SendMessage("OnTriggerEnter", enemy.gameObject.AddComponent<BoxCollider>());
		Hold(0, 420, 20);
		// The clip is already playing at 0.7 s, but the hit lands only by 0.9 s: 100 to 70.
		Host.Run(0.7f);
		Assert.True(Playing("attack-ground-1"));
		Assert.Equal(100, enemy.hp);
		Host.Run(0.2f);
		Assert.Equal(70, enemy.hp);
		Host.Touches();
		Host.Frame();
		// Setting mp to 20 lets one second of fire drain it to 0, which switches the flame and
		// attack_2 off. The sfx clip is played once when the fire starts.
		d.mp = 20;
		d.hp = 100;
		Hold(1, 420, 70);
		Host.Frame();
		Assert.True(flame.emit && d.Getattack_2());
		Assert.Equal("sfx", Host.Played(d.audio).Single().name);
		flame.SendMessage("OnParticleCollision", enemy.gameObject);
		Assert.Equal(40, enemy.hp);
		Host.Run(1);
		Assert.Equal(0, d.mp);
		Assert.False(flame.emit || d.Getattack_2());
		Host.Touches();
		Host.Frame();
		// Holding rest (row y 100) for 1.5 s takes hp from 100 to 116 and mp from 0 to 10; letting
		// go stops the effect.
		Hold(2, 420, 120);
		Host.Run(1.5f);
		Assert.True(rest.emit);
		Assert.Equal((116f, 10f), (d.hp, d.mp));
		Host.Touches();
		Host.Frame();
		Assert.False(rest.emit);
	}

	[Fact]
	public void Damage_lowers_hp_and_bar_unless_protected_death_locks_and_leaves_by_game_state()
	{
		// Each game state pairs with the scene its death loads; Reset clears the previous stage
		// and its preferences.
		foreach (var (state, scene) in new[] { (1, "Dragon_2"), (2, "Dragon_Main"), (0, "Dragon_Intro_1") })
		{
			Host.Reset();
			Dragon(state, 2);
			// A 1 s protection only in state 1, so the second hit must wait 1.1 s to count: 410 to
			// 310, and the hp bar becomes 310/410 of its 165 width.
			d.unbeatable_time = state == 1 ? 1 : 0;
			Host.Frame();
			if (state == 1)
			{
				d.SendMessage("ApplyDamage", 100);
				Assert.Equal(410, d.hp);
				Host.Run(1.1f);
				d.SendMessage("ApplyDamage", 100);
				Assert.Equal(310f / 410 * 165, hpBar.pixelInset.width, 2);
				// A spit particle and an InnerCore particle hit take hp down to 180. With
				// test_game set the next hit is ignored, and five vibrations are counted across
				// these hits.
				Make("Spit").AddComponent<Particle_Collider>().SendMessage("OnParticleCollision", d.gameObject);
				d.SendMessage("OnParticleCollision", Make("InnerCore"));
				Assert.Equal(180, d.hp);
				d.test_game = true;
				d.SendMessage("ApplyDamage", 100);
				d.test_game = false;
				Assert.Equal(180, d.hp);
				Assert.Equal(5, Host.Vibrations);
			}
			// The stick held after a lethal hit must not move the dead dragon. At 6.9 s no level
			// is asked yet and the fade is nearly opaque; by 7.1 s the state's scene is asked.
			d.SendMessage("ApplyDamage", 1000);
			Hold(0, 50, 75);
			Host.Run(6.9f);
			Assert.Equal(0, d.hp);
			Assert.Equal(Vector3.zero, d.transform.position);
			Assert.True(Playing("death-ground-1") || Playing("death-ground-2"));
			Assert.Null(Host.LevelAsked);
			Assert.InRange(fade.color.a, 0.9f, 1);
			Host.Run(0.2f);
			Assert.Equal(scene, Host.LevelAsked);
		}
	}

	[Fact]
	public void Kills_give_experience_by_level_gap_level_ups_raise_and_save_points_buy_levels()
	{
		Dragon();
		Host.Frame();
		// One kill at level 0 gives level 1 with 58 ex, which fills half the 169 ex bar (84.5). hp
		// 420, mp 330 and damage 40, with the particle damage at 33, are written to preferences.
		d.SendMessage("GetExMessage", 10);
		Host.Frame();
		Assert.Equal((1, 58f, 420f, 420f, 330f, 40f, 33f), (d.level, d.level_ex, d.hp, d.hp_total, d.mp_total, d.damage, Particle_Collider.damage));
		Assert.Equal("2", d.gui_text_master_level.text);
		Assert.Equal(84.5f, d.gui_image_master_ex.pixelInset.width, 2);
		Assert.Equal((1, 5, 58), (Pref("LEVEL"), Pref("LEVEL_POINT"), Pref("LEVEL_EX")));
		// A kill worth 1 at level 1 adds 20 ex: 58 to 78.
		d.SendMessage("GetExMessage", 1);
		Assert.Equal(78, Pref("LEVEL_EX"));
		// One point in each of the five stats, paid with -5 points, raises damage to 50, fire to
		// 63, hp_total to 520 and mp_total to 360, adds 0.01 speed and saves each level.
		foreach (string s in new[] { "attack", "fire", "hp", "mp", "move" }) d.SendMessage("Set" + s + "_level", 1);
		d.SendMessage("Setlevel_point", -5);
		Assert.Equal((50f, 63f, 520f, 360f), (d.damage, Particle_Collider.damage, d.hp_total, d.mp_total));
		Assert.Equal(1.01f, d.speed, 4);
		Assert.Equal((0, 1, 1, 1, 1, 1), (Pref("LEVEL_POINT"), Pref("ATTACK_LEVEL"), Pref("FIRE_LEVEL"), Pref("HP_LEVEL"), Pref("MP_LEVEL"), Pref("MOVE_LEVEL")));
		Host.Reset();
		// A saved move level is applied at start: a speed of 2 becomes 2.01, the same +0.01 as 1
		// to 1.01.
		PlayerPrefs.SetInt("MOVE_LEVEL", 1);
		Dragon();
		d.speed = 2;
		Host.Frame();
		Assert.Equal(2.01f, d.speed, 4);
	}

	[Fact]
	public void Tap_on_ui_frame_pauses_and_shows_info_tap_on_panel_resumes()
	{
		// A full-screen info panel, hidden at first; the click at (10,300) falls inside the UI
		// frame (0,280,200,40).
		var info = Button("Info", 0, 0, 480, 320, "Info");
		info.gameObject.AddComponent<InfoTexture>();
		info.enabled = false;
		Dragon();
		Host.Frame();
		Host.Click(10, 300);
		Host.Frame();
		Assert.True(info.enabled && d.info_flag);
		// With timeScale 0 the held stick moves nothing for a second. The second click at the same
		// point lands on the panel, which covers the screen, and resumes play.
		Assert.Equal(0, Time.timeScale);
		Hold(0, 50, 75);
		Host.Run(1);
		Assert.Equal(0, d.transform.position.z);
		Host.Click(10, 300);
		Host.Frame();
		Assert.False(info.enabled || d.info_flag);
		Assert.Equal(1, Time.timeScale);
		Host.Run(1);
		Assert.True(d.transform.position.z > 0.2f);
	}

	[Fact]
	public void Events_open_stair_gates_zone_clears_ground_only_cubes_follow_flight_stairs_load_stages()
	{
		Dragon(stair: 2);
		d.dragon_ground_only_flag = true;
		Transform[] gates = new[] { "Left", "Right", "Left2", "Right2" }.Select(n => Make(n, "Event_Gate_" + n).AddComponent<OpenDoor>().transform).ToArray();
		Host.Frame();
		// While the ground-only flag is set the fly-up button is hidden.
		Assert.False(up.enabled);
		// The first SetEvent 1 opens no gate, the second opens the first pair and the third opens
		// the second pair. Two door sounds play.
		d.SendMessage("SetEvent", 1);
		d.SendMessage("SetEvent", 1);
		Assert.Equal(new[] { 90f, 270, 0, 0 }, gates.Select(g => (float) System.Math.Round(g.eulerAngles.z)));
		d.SendMessage("SetEvent", 1);
		Assert.Equal(new[] { 90f, 270, 90, 270 }, gates.Select(g => (float) System.Math.Round(g.eulerAngles.z)));
		Assert.Equal(2, Host.Played(d.audio).Count);
		// The zone cube clears the ground-only flag, so the fly-up press that follows takes the
		// dragon off the ground.
		Make("Zone").AddComponent<Event_Cube>().SendMessage("OnTriggerEnter", d.collider);
		Assert.False(d.dragon_ground_only_flag);
		Hold(0, 420, 170);
		Host.Run(3.5f);
		Assert.False(d.Getdragon_ground());
		Make("Down").AddComponent<DownStairMove>().SendMessage("OnTriggerEnter", d.collider);
		// Going down asks for level 3 and saves DOWNSTAIR 1.
		Assert.Equal((3, 1), ((int) Host.LevelAsked, Pref("DOWNSTAIR")));

		Host.Reset();
		Dragon(stair: 2);
		var cube = Make("Cube", "StairsCube").AddComponent<BoxCollider>();
		cube.gameObject.AddComponent<StairsCube>();
		Host.Frame();
		// The stairs cube is a trigger on the ground and turns solid in the frame fly-up is
		// pressed.
		Assert.True(cube.isTrigger);
		Hold(0, 420, 170);
		Host.Frame();
		Assert.False(cube.isTrigger);
		Make("Up").AddComponent<UpstairMove>().SendMessage("OnTriggerEnter", d.collider);
		// Going up asks for level 5 only after about 2 s, saving PLAYSTAIR 5 and DOWNSTAIR 0.
		Host.Run(1.9f);
		Assert.Null(Host.LevelAsked);
		Host.Run(0.2f);
		Assert.Equal((5, 5, 0), ((int) Host.LevelAsked, Pref("PLAYSTAIR"), Pref("DOWNSTAIR")));
	}
}
