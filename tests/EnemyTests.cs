/*
 * Drives each enemy type through a simulated scene and checks what it does: hp, where it moves,
 * the hits and event counts that reach the Hero stub, and the shots it leaves behind. Enemy builds
 * the hero root with its Armature child and an enemy carrying the components and public fields it
 * reads. It also sets the shared hero field, so Enemy must run before Dies or any hit assertion.
 * The skeleton tests call Fight and then Dies in that order. Fight ends with the enemy killed just
 * as a swing begins, and Dies checks that this swing delivers nothing before the body sinks and is
 * destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
	/// <summary>The hero's root as enemies reach it: the parent of the Armature takes damage and events.</summary>
	public class Hero : MonoBehaviour
	{
		/// <summary>
		/// Each ApplyDamage appends its amount, so tests can check both the size of the first blow
		/// and that no later blow arrived.
		/// </summary>
		public List<float> hits = new List<float>();
		/// <summary>
		/// Sum of every SetEvent argument received.
		/// </summary>
		public int events;
		/// <summary>
		/// Private, yet reached: SendMessage finds methods by name whatever their access.
		/// </summary>
		void ApplyDamage(float d) => hits.Add(d);
		void SetEvent(int n) => events += n;
	}

	/// <summary>
	/// Assigned only by Enemy; Dies and the hit and event assertions read it, so they need Enemy to
	/// have run first.
	/// </summary>
	Hero hero;

	/// <summary>A level 1 enemy (speed 5 a second, event flag on) at the origin facing the hero's Armature 2 ahead.</summary>
	T Enemy<T>(GameObject g = null) where T : MonoBehaviour
	{
		// The BoxCollider gives the projectile tests a hero.collider to pass to OnTriggerEnter.
		hero = Make("FatHero", "Player").AddComponent<Hero>();
		hero.gameObject.AddComponent<BoxCollider>();
		// Fight later moves this child to (2,0,0), so the chase is measured along x, not along
		// this starting z.
		Make("Armature", "Armature", 0, 0, 2, hero.transform);
		// A caller-supplied object, such as the prefab in the spawner test, gets the same
		// components and fields, so copies made from it are set up too.
		g ??= Make(typeof(T).Name, "enemy");
		foreach (var t in new[] { typeof(CharacterController), typeof(Animation), typeof(AudioSource), typeof(Renderer), typeof(Skeleton_Change_Texture) }) g.AddComponent(t);
		var e = (T) g.AddComponent(typeof(T));
		// The Rigidbody lets the zombie test read the velocity of the tossed item.
		var item = Host.Prefab("Item");
		item.AddComponent<Rigidbody>();
		// GetField sees only public fields and returns null for one the type lacks; ?. then skips
		// it, so one list serves every enemy type. A field of another type would make SetValue
		// throw.
		foreach (var (n, v) in new (string, object)[] { ("level", 1), ("speed", 5f), ("event_flag", true), ("particle_blow", Host.Prefab("Blow").AddComponent<ParticleEmitter>()),
			("body_center", g.transform), ("item_position", g.transform), ("texture_object", g), ("item", item) })
			typeof(T).GetField(n)?.SetValue(e, v);
		return e;
	}

	/// <summary>A projectile prefab as the archer and caster shoot it, tagged so Dies can count the shots.</summary>
	static GameObject Shot(string name)
	{
		var p = Host.Prefab(name);
		p.tag = "Shot";
		p.AddComponent<Rigidbody>().useGravity = false;
		// The Arrow sits on p itself, so this returns the prefab.
		return p.AddComponent<Arrow>().gameObject;
	}

	/// <summary>Start sets HP by level, a hit takes it down, the enemy turns to the hero beside it and walks
	/// into reach, never away; then hits until dead as its next swing starts.</summary>
	static void Fight(MonoBehaviour e, float hp)
	{
		// One frame runs Start, which sets hp and gives the level's texture through the
		// Skeleton_Change_Texture that Enemy added.
		Host.Frame();
		Assert.Equal(hp, Field<float>(e, "hp"));
		Assert.Equal("skele-01", e.renderer.material.mainTexture.name);
		e.SendMessage("ApplyDamage", 30f);
		Assert.Equal(hp - 30, Field<float>(e, "hp"));
		Transform target = GameObject.Find("Armature").transform;
		// The target sits 2 to the side of the enemy, so the enemy must turn toward +x before it
		// can close in.
		target.position = new Vector3(2, 0, 0);
		float farthest = 0;
		// Over 250 frames farthest keeps the largest distance seen; a bound of 2.001 against a
		// start of 2 shows the enemy never stepped away.
		for (int i = 0; i < 250; i++) { Host.Frame(); farthest = System.Math.Max(farthest, Vector3.Distance(e.transform.position, target.position)); }
		Assert.InRange(farthest, 2, 2.001f);
		// The enemy ends in reach, between 0.5 and 0.8 from the target, not on top of it.
		Assert.InRange(Vector3.Distance(e.transform.position, target.position), 0.5f, 0.8f);
		// Its next swing starts when the clip it asks for (missing here) is logged.
		int logged = Host.Log.Count;
		// Polls for up to 200 frames for a new log line holding "tack" or "spellcast".
		// Contains("tack") matches both "atack" and "attack".
		for (int i = 0; i < 200 && !Host.Log.Skip(logged).Any(l => l.Contains("tack") || l.Contains("spellcast")); i++) Host.Frame();
		// Deals 500 a frame, for at most 99 frames, until hp is 0 or below, so the kill lands
		// while the swing that just began is still running.
		for (int i = 0; i < 99 && Field<float>(e, "hp") > 0; i++) { e.SendMessage("ApplyDamage", 500f); Host.Frame(); }
	}

	/// <summary>Killed in its swing: the swing lands no hit and looses no shot.</summary>
	void Dies(MonoBehaviour e, float lie, float sink)
	{
		// Death removes the CharacterController.
		Assert.Null(e.GetComponent<CharacterController>());
		Assert.NotNull(GameObject.Find("Item"));
		// Counts hits and Shot-tagged objects before lie + 1 seconds pass; equal counts afterwards
		// show the interrupted swing added neither.
		int hits = hero.hits.Count, shots = GameObject.FindGameObjectsWithTag("Shot").Length;
		Host.Run(lie + 1);
		Assert.Equal((hits, shots), (hero.hits.Count, GameObject.FindGameObjectsWithTag("Shot").Length));
		// By then the body has dropped below y = -0.05.
		Assert.True(e.transform.position.y < -0.05f);
		Host.Run(sink);
		// After sink more seconds the enemy is destroyed, and Unity's bool conversion on a
		// destroyed object gives false.
		Assert.False(e);
	}

	[Fact]
	public void Axeman_walks_up_strikes_by_level_dies_and_sinks()
	{
		var e = Enemy<Skeleton_Axeman>();
		// With watch distance 1, the Armature 2 away is out of range, so two seconds pass without
		// any move along z.
		e.watchDistance = 1;
		Host.Run(2);
		Assert.Equal(0, e.transform.position.z);
		// Widening the watch distance by message starts the chase that Fight measures.
		e.SendMessage("SetwatchDistance", 5f);
		Fight(e, 180);
		// At level 1 the first strike deals 40, the same as for the other level-1 skeletons below.
		Assert.Equal(40f, hero.hits[0]);
		Assert.Equal(1, hero.events);
		Dies(e, 8, 4.1f);
	}

	[Fact]
	public void Archer_shoots_arrows_that_carry_its_damage_to_the_player()
	{
		var e = Enemy<Skeleton_Archer>();
		e.arrow = Shot("Arrow");
		// Arrows are loosed from the archer's own transform.
		e.arrow_position = e.transform;
		Fight(e, 180);
		var shot = GameObject.Find("Arrow");
		// Fired toward the Armature at (2,0,0), so the arrow travels along +x.
		Assert.True(shot.rigidbody.velocity.x > 3);
		// A collider that is not the hero's deals nothing; only the hero's collider adds the
		// single 40.
		shot.SendMessage("OnTriggerEnter", Make("Wall").AddComponent<BoxCollider>());
		shot.SendMessage("OnTriggerEnter", hero.collider);
		Assert.Equal(new[] { 40f }, hero.hits);
		Host.Frame();
		// One frame after it hits the hero, the arrow has been destroyed.
		Assert.False(shot);
		Dies(e, 8, 4.1f);
	}

	[Fact]
	public void Caster_casts_spells_that_carry_its_damage_dies_and_sinks_for_its_respawn_time()
	{
		var e = Enemy<Skeleton_Caster>();
		e.magic = Shot("Spell");
		e.magic_position = e.transform;
		Fight(e, 180);
		var shot = GameObject.Find("Spell");
		Assert.True(shot.rigidbody.velocity.x > 3);
		shot.SendMessage("OnTriggerEnter", hero.collider);
		Assert.Equal(new[] { 40f }, hero.hits);
		Assert.Equal(1, hero.events);
		Host.Frame();
		// The caster lies 2 s and needs 19.1 s more to be gone, against 8 and 4.1 for the
		// skeletons.
		Dies(e, 2, 19.1f);
	}

	[Fact]
	public void Zombie_strikes_by_level_dies_tossing_its_item_and_sinks()
	{
		var e = Enemy<Skeleton_Zombie>();
		Fight(e, 180);
		Assert.Equal(40f, hero.hits[0]);
		Assert.Equal(1, hero.events);
		// Dying throws the item upward at more than 5 units a second.
		Assert.True(GameObject.Find("Item").rigidbody.velocity.y > 5);
		Dies(e, 8, 4.1f);
	}

	[Fact]
	public void Swordman_strikes_by_level_dies_and_sinks()
	{
		var e = Enemy<skeleton_swordman>();
		Fight(e, 180);
		Assert.Equal(40f, hero.hits[0]);
		Assert.Equal(1, hero.events);
		Dies(e, 8, 4.1f);
	}

	[Fact]
	public void Zombie_dog_bites_by_level_dies_sinks_then_respawns_at_its_start_with_full_hp()
	{
		var e = Enemy<Monster_ZombieDog>();
		Fight(e, 140);
		Assert.Equal(40f, hero.hits[0]);
		Assert.Equal(1, hero.events);
		int bitten = hero.hits.Count;
		// Dies is not used here because the dog comes back. Three seconds after the kill it has
		// landed no more bites, has lost its controller and is below y = -0.2.
		Host.Run(3);
		Assert.Equal(bitten, hero.hits.Count);
		Assert.Null(e.GetComponent<CharacterController>());
		Assert.NotNull(GameObject.Find("Item"));
		Assert.True(e.transform.position.y < -0.2f);
		// Twenty seconds later it is back at y = 0 with the full 140 hp and a new
		// CharacterController.
		Host.Run(20);
		Assert.Equal(140f, Field<float>(e, "hp"));
		Assert.Equal(0, e.transform.position.y);
		Assert.NotNull(e.GetComponent<CharacterController>());
	}

	[Fact]
	public void Boss_dragon_wakes_hands_over_the_camera_chases_bites_breathes_fire_dies_and_falls()
	{
		var e = Enemy<Dragon_Enemy>();
		Clips(e.gameObject, "sleep", "idle-ground", "death-ground-1");
		Make("Fade", "FadeInOut").AddComponent<FadeInOut>();
		e.main_camera = Make("Main").AddComponent<Camera>().gameObject;
		e.sub_camera = Make("Sub").AddComponent<Camera>().gameObject;
		// The main camera starts off; once the dragon wakes it is expected on, with the sub camera
		// off.
		e.main_camera.camera.enabled = false;
		e.sound_dragon_fire = Host.Clip("fire");
		var flame = e.particle_fire = Make("Flame").AddComponent<ParticleEmitter>();
		e.speed = 5;
		e.damage = 25;
		Transform target = GameObject.Find("Armature").transform;
		target.position = new Vector3(2, 0, 0);
		// The static flag is set true first so that seeing it cleared after the wake-up means
		// something.
		FatHeroController.key_flag = true;
		Host.Frame();
		// The message puts the dragon into its sleep clip, which lasts past 12 s before it stands
		// idle on the ground.
		e.SendMessage("SetDragon_Fly");
		Assert.True(e.animation.IsPlaying("sleep"));
		Host.Run(12);
		Assert.True(e.animation.IsPlaying("idle-ground"));
		Host.Run(2);
		Assert.True(e.main_camera.camera.enabled && !e.sub_camera.camera.enabled && !FatHeroController.key_flag);
		Assert.Equal(25f, hero.hits[0]);
		Assert.InRange(Vector3.Distance(e.transform.position, target.position), 0.5f, 0.8f);
		int Fires() => Host.Played(e.audio).Count(c => c.name == "fire");
		Assert.Equal(1, Fires());
		// Samples flame.emit every 0.1 s for 4 s. Both values must show up, so the fire breath
		// switches on and off, and one more "fire" sound plays in that span.
		bool[] shown = Enumerable.Range(0, 40).Select(i => { Host.Run(0.1f); return flame.emit; }).ToArray();
		Assert.Equal(2, Fires());
		Assert.True(shown.Contains(true) && shown.Contains(false));
		// Killed in the air 0.4 s into a bite, its fire on (its reach widened so the fall keeps the hero in it):
		// the bite deals nothing and the fire goes out.
		e.sound_dragon_attack = Host.Clip("bite");
		e.attackDistance = 3;
		// Steps frames, at most 1000, until the latest sound is the bite, the flame is lit and
		// less than 0.5 s has passed since fire_time.
		for (int i = 0; i < 1000 && !(Host.Played(e.audio).Last().name == "bite" && flame.emit && Time.time < Field<float>(e, "fire_time") + 0.5f); i++) Host.Frame();
		int bitten = hero.hits.Count;
		Host.Run(0.4f);
		// Lifting the dragon one unit makes its death start in the air.
		e.GetComponent<CharacterController>().Move(Vector3.up);
		e.SendMessage("ApplyDamage", 100f);
		Assert.True(e.animation.IsPlaying("death-ground-1"));
		Assert.Equal(1, hero.events);
		Host.Run(0.2f);
		// After 0.2 s it is partway down, and after another second it rests at y = 0.
		Assert.InRange(e.transform.position.y, 0.1f, 0.7f);
		Host.Run(1);
		Assert.Equal(0, e.transform.position.y);
		Assert.Null(e.GetComponent<CharacterController>());
		// The bite it started before dying added no hit, and the fire is out.
		Assert.Equal(bitten, hero.hits.Count);
		Assert.False(flame.emit);
	}

	[Fact]
	public void Killed_spawner_bursts_into_enemies_at_their_marks_and_the_zone_spawns_a_level_up_every_30_s()
	{
		var spawner = Make("Spawner");
		var au = spawner.AddComponent<AudioSource>();
		var cm = spawner.AddComponent<Create_Monster>();
		cm.particle_blow = Host.Prefab("Burst").AddComponent<ParticleEmitter>();
		cm.body_center = spawner.transform;
		cm.sound_explode = Host.Clip("explode");
		var rt = Make("Spawns", "Realtime_Enemy_Create").AddComponent<Realtime_Enemy_Create>();
		var imp = Host.Prefab("Imp");
		imp.tag = "Imp";
		rt.enemy = new[] { imp, imp };
		rt.enemy_position = new[] { Make("Mark", x: 3).transform, Make("Mark", x: -3).transform };
		// A single point of damage kills the spawner; one frame later it is gone, leaving the
		// Burst effect and one "explode" sound.
		cm.SendMessage("ApplyDamage", 1f);
		Host.Frame();
		Assert.False(spawner);
		Assert.NotNull(GameObject.Find("Burst"));
		Assert.Equal("explode", Host.Played(au).Single().name);
		// One imp appears at each mark's x.
		Assert.Equal(new[] { 3f, -3f }, GameObject.FindGameObjectsWithTag("Imp").Select(g => g.transform.position.x));
		rt.enemy_position = rt.enemy_position.Take(1).ToArray();
		rt.SendMessage("Create");
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Imp").Length);

		var zombie = Enemy<Skeleton_Zombie>(Host.Prefab("Zombie"));
		zombie.tag = "enemy";
		// The level-up zone reads LEVEL from PlayerPrefs; at 2 its zombie spawns at the zone's x =
		// 5 with watch distance 30 and 340 hp.
		PlayerPrefs.SetInt("LEVEL", 2);
		Make("Zone", x: 5).AddComponent<Create_Monster_LevelUp_Zone>().enemy = new[] { zombie.gameObject, zombie.gameObject };
		Host.Run(0.1f);
		var z = GameObject.FindWithTag("enemy").GetComponent<Skeleton_Zombie>();
		Assert.Equal(5, z.transform.position.x);
		Assert.Equal(30, z.watchDistance);
		Assert.Equal(340f, Field<float>(z, "hp"));
		// The clock now reads 29.9 s, so there is still one enemy; at 30.1 s the second spawn is
		// in.
		Host.Run(29.8f);
		Assert.Single(GameObject.FindGameObjectsWithTag("enemy"));
		Host.Run(0.2f);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("enemy").Length);
	}

	[Fact]
	public void Looks_follow_the_texture_number_and_the_hp_bar_shows_its_width_for_five_seconds()
	{
		// Builds a fresh object, sends ChangeTexture, and returns the texture name, or null if no
		// texture was set.
		static string Look(System.Type t, int n)
		{
			var g = Make("Skin");
			g.AddComponent<Renderer>();
			g.AddComponent(t);
			g.SendMessage("ChangeTexture", n);
			return g.renderer.material.mainTexture?.name;
		}
		Assert.Equal("skele-04", Look(typeof(Skeleton_Change_Texture), 3));
		// Numbers outside each type's range, such as 8 here and -1 below, leave the material
		// without a texture.
		Assert.Null(Look(typeof(Skeleton_Change_Texture), 8));
		Assert.Equal("skele-08", Look(typeof(Skeleton_Axe_Change_Texture), 7));
		Assert.Null(Look(typeof(Skeleton_Axe_Change_Texture), -1));
		Assert.Equal("monster_2", Look(typeof(Monster_ZombieDog_Change_Texture), 2));

		var ui = Make("EnemyHP", "UI_ENEMY_HP").AddComponent<GUITexture>().gameObject.AddComponent<UI_Enemy_HP>();
		ui.hp_bar = Button("Bar", 0, 0, 100, 8);
		Host.Frame();
		// After its first frame the bar and its frame are hidden.
		Assert.False(ui.hp_bar.enabled || ui.guiTexture.enabled);
		// A negative hp is clamped to a width of 0.
		ui.SendMessage("SetHP", -5f);
		Assert.Equal(0, ui.hp_bar.pixelInset.width);
		Host.Run(3);
		ui.SendMessage("SetHP", 60f);
		Assert.Equal(60, ui.hp_bar.pixelInset.width);
		// The bar is still shown 4.9 s after the second SetHP, which is 7.9 s after the first, and
		// hidden by 5.1 s. So each SetHP restarts the five-second timer.
		Host.Run(4.9f);
		Assert.True(ui.hp_bar.enabled && ui.guiTexture.enabled);
		Host.Run(0.2f);
		Assert.False(ui.hp_bar.enabled || ui.guiTexture.enabled);
	}
}
