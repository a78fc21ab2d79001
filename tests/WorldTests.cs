/*
 * Exercises the trap, moving platform, scenery, particle and relay scripts, a first-person walker
 * and two GUI demos, each test building its own objects on the empty scene SceneTest provides.
 * Probe sits on test bodies and records what scripts send them: ApplyDamage values summed into
 * hurt, and relayed trigger calls as text. Motion is checked by running Host for set times and
 * reading transforms; Track samples a value every frame for its range and longest pause, and Near
 * compares vectors within a tolerance. The GUI demos set an 800 by 600 screen so clicks at fixed
 * pixels hit their buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
	/// <summary>Stands in for whatever receives a trap's or relay's message: sums damage, keeps relays.</summary>
	public class Probe : MonoBehaviour
	{
		/// <summary>
		/// Sum of every ApplyDamage value received, compared with whole multiples of a trap's
		/// damage.
		/// </summary>
		public float hurt;
		/// <summary>
		/// Relayed calls in arrival order, as enter, stay or exit plus the collider's name.
		/// </summary>
		public List<string> got = new List<string>();
		void ApplyDamage(float d) => hurt += d;
		void OnTriggerEnter_(Collider c) => got.Add("enter " + c.name);
		void OnTriggerStay_(Collider c) => got.Add("stay " + c.name);
		void OnTriggerExit_(Collider c) => got.Add("exit " + c.name);
	}

	/// <summary>
	/// A tagged object whose collider is what trap messages are given and whose Probe is what they
	/// hurt.
	/// </summary>
	static Collider Body(string name, string tag = "Player", float x = 0, float y = 0, float z = 0)
	{
		var g = Make(name, tag, x, y, z);
		g.AddComponent<Probe>();
		return g.AddComponent<BoxCollider>();
	}
	static float Hurt(Component c) => c.GetComponent<Probe>().hurt;
	/// <summary>
	/// The tolerance applies to the distance between the vectors, not to each component; the
	/// message prints both.
	/// </summary>
	static void Near(Vector3 want, Vector3 got, float tol = 0.01f) => Assert.True((want - got).magnitude < tol, $"{want.x},{want.y},{want.z} vs {got.x},{got.y},{got.z}");
	/// <summary>
	/// The up vector after an Euler rotation, which lets spun objects be compared without angle
	/// wrapping.
	/// </summary>
	static Vector3 Up(float x, float y, float z) => Quaternion.Euler(x, y, z) * Vector3.up;

	/// <summary>Frames for that long: lowest and highest value seen, and the longest still spell in frames.</summary>
	static (float lo, float hi, int still) Track(Func<float> v, float seconds)
	{
		float a = v(), lo = a, hi = a; int run = 0, best = 0;
		// Frames are counted as 0.02 s each: 14 s is 700 frames.
		for (int i = 0; i < seconds / 0.02f; i++)
		{
			Host.Frame();
			float b = v();
			// run counts frames equal to the one before, so still of 49 or more means at least 50
			// equal samples in a row, about a second.
			run = b == a ? run + 1 : 0; best = Math.Max(best, run);
			lo = Math.Min(lo, b); hi = Math.Max(hi, b); a = b;
		}
		return (lo, hi, best);
	}

	[Fact]
	public void Spinning_blades_turn_by_type_and_hurt_the_player_each_step()
	{
		Collider player = Body("Hero"), enemy = Body("Skel", "enemy");
		// Type 1 and the default spin opposite ways: after 0.5 s d1 is at +50° about z and d1r at
		// -50°, d3 and d7 reach 250°, and d6 turns -50° about x.
		var d1 = Make("B1").AddComponent<Deathtrap_01>(); d1.type = 1;
		var d1r = Make("B1r").AddComponent<Deathtrap_01>();
		var d3 = Make("B3").AddComponent<Deathtrap_03>(); d3.type = 1;
		var d6 = Make("B6").AddComponent<Deathtrap_06>();
		var d7 = Make("B7").AddComponent<Deathtrap_07>();
		Host.Run(0.5f);
		Near(Up(0, 0, 50), d1.transform.up);
		Near(Up(0, 0, -50), d1r.transform.up);
		Near(Up(0, 0, 250), d3.transform.up);
		Near(Up(-50, 0, 0), d6.transform.up);
		Near(Up(0, 0, 250), d7.transform.up);
		// Three stays on each of five blades make 15 hits on the player, 1500 in all, so 100 per
		// stay; the enemy-tagged body takes none.
		foreach (Component blade in new Component[] { d1, d1r, d3, d6, d7 })
			for (int i = 0; i < 3; i++) { blade.SendMessage("OnTriggerStay", player); blade.SendMessage("OnTriggerStay", enemy); }
		Assert.Equal(1500, Hurt(player));
		Assert.Equal(0, Hurt(enemy));
	}

	[Fact]
	public void Crushing_walls_start_on_entry_kill_three_seconds_later_and_swing()
	{
		Collider player = Body("Hero");
		var left = Make("L", x: -5).AddComponent<Deathtrap_04>();
		var right = Make("R", x: 5).AddComponent<Deathtrap_04>(); right.direction = true;
		var cube = Make("Cube").AddComponent<Deathtrap_04_cube>();
		cube.leftWall = left.gameObject; cube.rightWall = right.gameObject;
		// Until the cube is entered, the walls stay where they are.
		Host.Run(1);
		Assert.Equal(-5, left.transform.position.x);
		cube.SendMessage("OnTriggerEnter", player);
		// Damage comes 3 s after entry: none at 2.9 s and 10000 at 3.0 s, while the walls are
		// already closing.
		Host.Run(2.9f);
		Assert.Equal(0, Hurt(player));
		Assert.True(left.transform.position.x > -5 && right.transform.position.x < 5);
		Host.Run(0.1f);
		Assert.Equal(10000, Hurt(player));
		// About 1.9 s later the walls have turned back, left.direction true and right false, with
		// the left wall near -4.4; 4.8 s on it is back at -5.
		Host.Run(1.9f);
		Assert.True(left.direction && !right.direction);
		Assert.InRange(left.transform.position.x, -4.45f, -4.4f);
		Host.Run(4.8f);
		Assert.InRange(left.transform.position.x, -5.02f, -4.98f);
		// A stay on a wall also deals 10000, taking the total to 20000.
		right.SendMessage("OnTriggerStay", player);
		Assert.Equal(20000, Hurt(player));
	}

	[Fact]
	public void Spikes_rise_fall_pause_and_hurt_once_on_entry()
	{
		Collider player = Body("Hero");
		var spikes = Make("Spikes", y: 2).AddComponent<Deathtrap_05>();
		// From y 2 the spikes reach 2.75 at 1.5 s and 3.5 at 3 s, then are back at 2 by 6.1 s.
		Host.Run(1.5f);
		Assert.InRange(spikes.transform.position.y, 2.73f, 2.77f);
		Host.Run(1.5f);
		Assert.InRange(spikes.transform.position.y, 3.48f, 3.51f);
		Host.Run(3.1f);
		Assert.InRange(spikes.transform.position.y, 1.99f, 2.01f);
		// Over 14 s the height stays between 2 and 3.5 and holds still for at least 50 frames
		// between moves.
		var (lo, hi, still) = Track(() => spikes.transform.position.y, 14);
		Assert.True(lo > 1.98f && hi > 3.4f && hi < 3.52f && still >= 49, "pause " + still);
		// One entry hurts 1000.
		spikes.SendMessage("OnTriggerEnter", player);
		Assert.Equal(1000, Hurt(player));
	}

	[Fact]
	public void Drill_stone_moves_between_zero_and_minus_one_and_hurts_on_entry()
	{
		Collider player = Body("Hero");
		var drill = Make("Drill").AddComponent<DrillStone>();
		// Under this rotation the drill's travel shows on world y, between -1 and 0.
		drill.transform.rotation = Quaternion.Euler(-90, 0, 0);
		var (lo, hi, _) = Track(() => drill.transform.position.y, 10);
		Assert.InRange(lo, -1.03f, -0.99f);
		Assert.InRange(hi, -0.01f, 0.05f);
		drill.SendMessage("OnTriggerEnter", player);
		Assert.Equal(100, Hurt(player));
	}

	[Fact]
	public void Platforms_travel_between_ends_pause_and_carry_the_player()
	{
		Collider player = Body("Hero", x: 3);
		var stones = new List<Func<float>>();
		foreach (int dir in new[] { 0, 1, 2 })
		{
			// Each platform starts at -0.5, halfway between its ends; move_direction 0, 1 and 2
			// move along x, z and y at speed 2.
			var s = Make("Stone" + dir, x: -0.5f, y: -0.5f, z: -0.5f).AddComponent<MoveStone_01>();
			s.move_direction = dir; s.speed = 2;
			// Direction 0 goes from 0 to -1 and the others from -1 to 0, so both orders of ends
			// are run; the checked range is the same.
			s.start_position = dir == 0 ? 0 : -1; s.end_position = dir == 0 ? -1 : 0;
			stones.Add(dir == 0 ? () => s.transform.position.x : dir == 1 ? () => s.transform.position.z : () => s.transform.position.y);
		}
		foreach (bool alongZ in new[] { false, true })
		{
			var b = Make("Barrel", x: -0.5f, z: -0.5f).AddComponent<MoveBarrel>();
			b.move_direction = alongZ; b.speed = 2;
			// move_direction false moves the barrel along x and true along z, again with the ends
			// in both orders.
			b.start_position = alongZ ? -1 : 0; b.end_position = alongZ ? 0 : -1;
			stones.Add(alongZ ? () => b.transform.position.z : () => b.transform.position.x);
		}
		foreach (Func<float> axis in stones)
		{
			// Within 10 s each axis must reach both -1 and 0 and pause for at least 50 frames.
			var (lo, hi, still) = Track(axis, 10);
			Assert.InRange(lo, -1.05f, -1f);
			Assert.InRange(hi, 0f, 0.05f);
			Assert.True(still >= 49, "pause " + still);
		}
		Transform barrel = GameObject.Find("Barrel").transform;
		var carry = Make("Deck").AddComponent<MoveBarrel_Trigger>();
		carry.platform = barrel; carry.player = player.transform;
		// After entry the player keeps its offset from the barrel while the barrel moves.
		carry.SendMessage("OnTriggerEnter", player);
		Vector3 offset = player.transform.position - barrel.position;
		Host.Run(2);
		Near(barrel.position + offset, player.transform.position, 1e-4f);
		// On exit the player is unparented and no longer moves with the barrel.
		carry.SendMessage("OnTriggerExit", player);
		Vector3 left = player.transform.position;
		Host.Run(2);
		Assert.Null(player.transform.parent);
		Assert.Equal(left, player.transform.position);

		var wheel = Make("Wheel").AddComponent<mrt>();
		var ride = Make("Ride").AddComponent<mrt_Trigger>();
		ride.platform = wheel.transform; ride.player = player.transform;
		player.transform.position = new Vector3(2, 0, 0);
		ride.SendMessage("OnTriggerEnter", player);
		Host.Run(9);
		// Starting at (2, 0, 0), after 9 s the player is at (0, 0, -2), the same distance from the
		// wheel's origin.
		Near(new Vector3(0, 0, -2), player.transform.position);
		ride.SendMessage("OnTriggerExit", player);
		Assert.Null(player.transform.parent);
	}

	[Fact]
	public void Scenery_drops_places_offsets_fades_and_opens()
	{
		Collider player = Body("Hero", x: 20);
		var rock = Make("Rock", y: 10).AddComponent<DropObject>();
		// With gravity off, the rock moves only if DropObject moves it.
		var body = rock.gameObject.AddComponent<Rigidbody>(); body.useGravity = false;
		rock.target_ = player.transform; rock.target_distance = 5;
		// At 20 units away nothing drops; with the player at (3, 9, 0), about 3.2 from the rock,
		// the rock falls to around y 5 within a second.
		Host.Run(1);
		Assert.Equal(10, rock.transform.position.y);
		player.transform.position = new Vector3(3, 9, 0);
		Host.Run(1);
		Assert.InRange(rock.transform.position.y, 4.9f, 5.3f);

		var pillar = Make("Pillar").AddComponent<Big_Pillar_01>();
		pillar.SendMessage("SetPosition");
		Near(new Vector3(-3.890352f, -1.21748f, 28.22171f), pillar.transform.position);
		Near(Up(-255, -180, 10), pillar.transform.up);

		var noise = Make("Noise", x: 1, y: 1, z: 1).AddComponent<NoiseMove>();
		// moveSize (2, 4, 0) keeps x within 1 to 3 and y within 1 to 5 around the start (1, 1, 1),
		// z unchanged, and changes on each frame.
		noise.moveSize = new Vector3(2, 4, 0);
		Host.Frame();
		Vector3 jitter = noise.transform.localPosition;
		Host.Frame();
		Assert.NotEqual(jitter, noise.transform.localPosition);
		Assert.True(jitter.x >= 1 && jitter.x <= 3 && jitter.y >= 1 && jitter.y <= 5 && jitter.z == 1);

		var wall = Make("Wall").AddComponent<Change_Material>();
		wall.gameObject.AddComponent<MeshRenderer>();
		// SetMaterial switches to the Transparent/Diffuse shader and brings alpha to about 0.67
		// within a second.
		wall.SendMessage("SetMaterial");
		Host.Run(1);
		Assert.Equal("Transparent/Diffuse", wall.renderer.material.shader.name);
		Assert.InRange(wall.renderer.material.color.a, 0.66f, 0.68f);

		var door = Make("Door").AddComponent<b>();
		Animation anim = Clips(door.gameObject, "Open", "Close");
		door.SendMessage("OnTriggerEnter", player);
		Assert.True(anim.IsPlaying("Open"));
		door.SendMessage("OnTriggerExit", player);
		Assert.True(anim.IsPlaying("Close") && !anim.IsPlaying("Open"));

		var gate = Make("Gate").AddComponent<OpenDoor>();
		// Two 90° calls add up to 180° about z.
		gate.SendMessage("SetOpenDoor", 90f);
		gate.SendMessage("SetOpenDoor", 90f);
		Near(Up(0, 0, 180), gate.transform.up);
	}

	[Fact]
	public void Particles_hurt_enemies_or_the_dragon_count_hits_and_triggers_are_relayed()
	{
		Collider hero = Body("Hero"), enemy = Body("Skel", "enemy"), dragon = Body("Dragon", "Untagged"), wall = Body("Wall", "Untagged");
		// Between the two sources the enemy and the dragon each take 30, and the wall takes
		// nothing; the dragon and the wall are both untagged and differ only in name.
		var fire = Make("Fire").AddComponent<Particle_Collider>(); fire.Player_flag = true;
		var breath = Make("Breath").AddComponent<Particle_Collider>();
		foreach (Component p in new Component[] { fire, breath })
			foreach (Collider c in new[] { enemy, dragon, wall }) p.SendMessage("OnParticleCollision", c.gameObject);
		Assert.Equal(30, Hurt(enemy));
		Assert.Equal(30, Hurt(dragon));
		Assert.Equal(0, Hurt(wall));

		var counter = Make("Target").AddComponent<Damage>();
		counter.SendMessage("OnParticleCollision", enemy.gameObject);
		counter.SendMessage("OnParticleCollision", enemy.gameObject);
		// Damage logs the collider's name and a running count; two hits give 2.
		Assert.Equal("OnParticleCollision:Skeldamage_count: 2", Host.Log.Last());

		var sensor = Make("Sensor").AddComponent<CheckEnemy>();
		Host.Frame();
		foreach (string m in new[] { "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit" })
		{
			sensor.SendMessage(m, enemy);
			sensor.SendMessage(m, wall);
		}
		// Only the enemy's calls reach the Player-tagged hero's Probe, under the underscored names
		// and in send order.
		Assert.Equal(new[] { "enter Skel", "stay Skel", "exit Skel" }, hero.GetComponent<Probe>().got);

		var sword = Make("Sword").AddComponent<Sword_Damage>();
		// Sword_Damage logs the name of the Enemy-tagged collider it stays in.
		sword.SendMessage("OnTriggerStay", Body("Boss", "Enemy"));
		Assert.Equal("other: Boss", Host.Log.Last());
	}

	[Fact]
	public void Walker_walks_by_axes_jumps_falls_and_lands()
	{
		var walker = Make("Walker").AddComponent<FPSWalker>();
		walker.transform.rotation = Quaternion.Euler(0, 90, 0);
		Host.Axis("Vertical", 1);
		Host.Run(1);
		// Turned to face +x, full forward input moves the walker about 5.88 along x in a second.
		Near(new Vector3(5.88f, 0, 0), walker.transform.position);
		Host.Press("Jump");
		Host.Frame();
		Host.Release("Jump");
		Host.Axis("Vertical", 0);
		// 0.38 s after a one-frame jump the walker is about 1.52 up and has kept drifting forward
		// to x 8.2–8.3 with the axis at 0.
		Host.Run(0.38f);
		Assert.InRange(walker.transform.position.y, 1.51f, 1.53f);
		Assert.InRange(walker.transform.position.x, 8.2f, 8.3f);
		Host.Run(1);
		Vector3 landed = walker.transform.position;
		// After landing, y is 0 and the walker stays put with no input.
		Assert.Equal(0, landed.y);
		Host.Run(0.5f);
		Assert.Equal(landed, walker.transform.position);
	}

	static MonoBehaviour Demo<T>() where T : MonoBehaviour
	{
		// Fixes the screen so the pixel clicks in the demo tests hit the demos' buttons.
		Host.SetScreen(800, 600);
		var g = Make("Demo", "MainCamera");
		g.AddComponent<Camera>(); g.AddComponent<AudioSource>();
		return g.AddComponent<T>();
	}

	[Fact]
	public void Ragdoll_launches_after_a_second_then_offers_reset()
	{
		var demo = (Ragdoll_Script) Demo<Ragdoll_Script>();
		AudioClip launch = Host.Clip("launch"), click = Host.Clip("click");
		demo.LaunchSound = launch; demo.ButtonSound = click;
		demo.POV1 = Make("Pov1", x: 1).transform; demo.POV2 = Make("Pov2", x: 2).transform;
		var biped = Make("biped").AddComponent<Rigidbody>(); biped.useGravity = false;
		Host.Frame();
		// Before launch, a click at (400, 180) makes the label read "Force: -".
		Host.Click(400, 180);
		Host.Frame();
		Assert.Equal("Force: -", Host.Labels.Single());
		// The click at (280, 580) moves the demo to POV2's x of 2 within a second.
		Host.Click(280, 580);
		Host.Run(1);
		Assert.Equal(2, demo.transform.position.x);
		Host.Click(400, 180);
		Host.Frame();
		Host.Frame();
		// After launch the label shows the force as a vector, and the biped moves at about -250
		// along z; the click sound plays before the launch sound.
		Assert.Matches(@"^Force: \( 0, (7|8)\d{3}, -1[1-3]\d{3} \)$", Host.Labels.Single());
		Assert.InRange(biped.velocity.z, -280, -220);
		Assert.Equal(new[] { click, launch }, Host.Played(demo.audio));
		Host.Run(3.1f);
		// 3.1 s later a click at (170, 580) leaves the view at x 2, and (400, 180) then asks for
		// level 5.
		Host.Click(170, 580);
		Host.Run(0.2f);
		Assert.Equal(2, demo.transform.position.x);
		Host.Click(400, 180);
		Host.Frame();
		Assert.Equal(5, Host.LevelAsked);
	}

	/// <summary>
	/// Depth-first search by name; FirstOrDefault with x =&gt; x relies on UnityEngine.Object's
	/// bool, so only a found transform counts.
	/// </summary>
	static Transform Prop(Transform t, string n) => t.name == n ? t : t.Cast<Transform>().Select(c => Prop(c, n)).FirstOrDefault(x => x);

	static GameObject Character(string name)
	{
		GameObject c = Make(name);
		Clips(c, "dance", "walk", "up_idle", "up_sword");
		foreach (string prop in new[] { "R UpperArm/R Forearm/R Hand/gun1", "L UpperArm/L Forearm/L Hand/gun2", "R UpperArm/R Forearm/R Hand/rifle",
			"R UpperArm/R Forearm/R Hand/wand", "R UpperArm/R Forearm/R Hand/sword", "L UpperArm/L Forearm/shield" })
		{
			Transform t = c.transform;
			// Builds each prop's bone path under biped/Spine/Spine1/Spine2, reusing parts already
			// made, and puts a renderer on the leaf so its enabled flag can be checked.
			foreach (string part in ("biped/Spine/Spine1/Spine2/" + prop).Split('/')) t = t.Find(part) ?? Make(part, parent: t).transform;
			t.gameObject.AddComponent<MeshRenderer>();
		}
		return c;
	}

	[Fact]
	public void Animation_demo_sets_base_and_upper_clips_shows_props_and_moves_camera()
	{
		var demo = (CharacterAnimations_Script) Demo<CharacterAnimations_Script>();
		demo.ButtonSound = Host.Clip("click");
		AudioSource audio = demo.audio;
		var chars = new[] { Character("Character1"), Character("Character2"), Character("Character3") };
		demo.Character1 = chars[0]; demo.Character2 = chars[1]; demo.Character3 = chars[2];
		// All three camera fields share one object at z 4, so any camera button moves the demo to
		// z 4.
		demo.Cam1 = demo.Cam2 = demo.Cam3 = Make("Cam", z: 4);
		void Tap(float x, float y) { Host.Click(x, y); Host.Frame(); Host.Frame(); }
		bool All(string clip, string prop = null, bool shown = true) =>
			chars.All(c => c.animation.IsPlaying(clip) && (prop == null || Prop(c.transform, prop).renderer.enabled == shown));
		Host.Frame();
		Assert.True(All("dance", "sword", false) && All("dance", "gun2", false));
		// At (740, 90) the base clip becomes walk with up_idle on top and the shield hidden.
		Tap(740, 90);
		Assert.True(All("walk") && All("up_idle", "shield", false));
		// At (520, 40) up_sword plays with the sword and the shield shown and gun1 hidden.
		Tap(520, 40);
		Assert.True(All("up_sword", "sword") && All("up_sword", "shield") && All("walk", "gun1", false));
		Tap(170, 580);
		Assert.Equal(4, demo.transform.position.z);
		// (190, 115) returns to dance with props hidden and up_sword stopped, and (520, 40) during
		// the dance then leaves up_sword off.
		Tap(190, 115);
		Assert.True(All("dance", "sword", false) && !chars[0].animation.IsPlaying("up_sword"));
		Tap(520, 40);
		Assert.False(chars[0].animation.IsPlaying("up_sword"));
		// At (765, 580) the demo asks for level 0; the six taps each played the button sound.
		Tap(765, 580);
		Assert.Equal(0, Host.LevelAsked);
		Assert.Equal(6, Host.Played(audio).Count);
	}
}
