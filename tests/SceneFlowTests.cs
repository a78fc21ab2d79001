/*
 * Drives the menu, option, dragon-choice, scene-change, portal, music and camera scripts through
 * Host on the fresh scene SceneTest gives each test, and asserts on what Host records: the level
 * asked for, the URL opened, clips played and PlayerPrefs values. Input is a mouse release on a
 * GUITexture placed by viewport position, followed by one frame. Timed waits are walked with
 * Host.Run so that each assertion falls just before or just after a script's delay. Tests that
 * need several setups call Host.Reset inside a local builder, so objects and recorded requests
 * from the last round are gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneFlowTests : SceneTest
{
	// A menu item at a viewport point; Tap releases the mouse on it for one frame.
	static GUITexture At(string name, float vx, float vy = 0.5f)
	{
		// The inset starts at the corner with the default 40 by 40 size, so only the viewport
		// position set below decides where the button sits.
		var b = Button(name, 0, 0);
		b.transform.position = new Vector3(vx, vy, 0);
		return b;
	}
	static void Tap(GUITexture b)
	{
		Vector3 p = b.transform.position;
		// Converts the viewport position to pixels and adds the inset plus one pixel so the click
		// lands just inside the button's lower-left corner; on an 800-pixel-wide screen, vx 0.4
		// gives x 321.
		Host.Click(p.x * Screen.width + b.pixelInset.x + 1, p.y * Screen.height + b.pixelInset.y + 1);
		// The asserts after each Tap rely on this frame having run with the release.
		Host.Frame();
	}
	static FadeInOut Fade(string tag = "FadeInOut") => Make("Fade", tag).AddComponent<FadeInOut>();
	/// <summary>
	/// Name of the texture on the dragon's material; the tests compare it with dragon-N names.
	/// </summary>
	static string Tex(GameObject g) => g.renderer.material.mainTexture.name;
	static GameObject Dragon()
	{
		// The Dragon_Texture tag is how the test finds this object again with FindWithTag.
		var d = Make("Dragon", "Dragon_Texture");
		d.AddComponent<MeshRenderer>();
		d.AddComponent<Dragon_texture>();
		return d;
	}

	[Fact]
	public void Main_menu_new_game_continue_and_link()
	{
		// Both menus share one clip so Played can be compared by reference.
		AudioClip click = Host.Clip("click");
		main_menu Menu(int stage)
		{
			// Reset clears the scene and Host's records, so the second menu starts with no level
			// asked and an empty audio history.
			Host.Reset();
			// With PLAY_STAGE 3, Continue later asks for level 9; with 0, New asks for the prolog
			// scene.
			PlayerPrefs.SetInt("PLAY_STAGE", stage);
			Fade("Loading");
			var g = Make("Menu");
			g.AddComponent<AudioSource>();
			var m = g.AddComponent<main_menu>();
			m.menu = new[] { At("New", 0.1f), At("Continue", 0.4f), At("Link", 0.7f) };
			m.info = Host.Prefab("Info");
			m.sound_click = click;
			Host.Frame();
			return m;
		}
		var menu = Menu(3);
		// At stage 3, New spawns the Info prefab instead of loading, and plays the click.
		Tap(menu.menu[0]);
		GameObject info = GameObject.Find("Info");
		Assert.NotNull(info);
		Assert.Equal(new[] { click }, Host.Played(menu.audio));
		// While Info exists, Continue asks for no level even after 2.1 s.
		Tap(menu.menu[1]);
		Host.Run(2.1f);
		Assert.Null(Host.LevelAsked);
		// Once Info is destroyed and a frame has run, Continue asks for a level after a wait
		// between 1.9 and 2.1 s.
		Object.Destroy(info);
		Host.Frame();
		Tap(menu.menu[1]);
		Host.Run(1.9f);
		Assert.Null(Host.LevelAsked);
		Host.Run(0.2f);
		// Stage 3 continues to level index 9, an int rather than a scene name.
		Assert.Equal(9, Host.LevelAsked);

		menu = Menu(0);
		// Host only records the URL and the quit request, so the test carries on after them.
		Tap(menu.menu[2]);
		Assert.Equal("itms://itunes.com/app/ExampleStudio", Host.UrlOpened);
		Assert.True(Host.QuitAsked);
		// At stage 0, New goes straight to the prolog scene with no Info; the link and New taps
		// each played a click, making two.
		Tap(menu.menu[0]);
		Assert.Equal(2, Host.Played(menu.audio).Count);
		Host.Run(2.1f);
		Assert.Equal("Butcher Of Hell_Prolog_Start", Host.LevelAsked);
	}

	[Fact]
	public void Options_save_each_choice_move_its_marker_and_back_loads_main()
	{
		Fade();
		var g = Make("Options");
		g.AddComponent<AudioSource>();
		var o = g.AddComponent<System_Option>();
		// Eight items at x 0 to 0.7: items 0–1 set SOUNDEFFECT, 2–3 SOUNDMUSIC, 4–6 GRAPHIC to 0,
		// 1 or 2, and 7 is back.
		o.menu = Enumerable.Range(0, 8).Select(i => At("Item" + i, i * 0.1f)).ToArray();
		// The markers start at the origin, so any move they make comes from the script.
		o.focus = new[] { At("Effect", 0, 0), At("Music", 0, 0), At("Graphic", 0, 0) };
		o.sound_click = Host.Clip("click");
		Host.Frame();
		// With prefs cleared, the graphic marker starts on item 4, the item for value 0.
		Assert.Equal(o.menu[4].transform.position, o.focus[2].transform.position);
		string[] keys = { "SOUNDEFFECT", "SOUNDMUSIC", "GRAPHIC" };
		// Walking down from 6 checks each tap's key and marker right away, so every item is tested
		// once.
		for (int i = 6; i >= 0; i--)
		{
			// For i = 3: group 1, key SOUNDMUSIC, expected value 3 - 2 = 1.
			int group = i < 2 ? 0 : i < 4 ? 1 : 2;
			Tap(o.menu[i]);
			// The -1 default makes an unsaved key fail instead of matching 0.
			Assert.Equal(i - 2 * group, PlayerPrefs.GetInt(keys[group], -1));
			Assert.Equal(o.menu[i].transform.position, o.focus[group].transform.position);
		}
		Tap(o.menu[7]);
		// Seven choices plus back, each playing the click, give eight.
		Assert.Equal(8, Host.Played(o.audio).Count);
		Host.Run(1.9f);
		Assert.Null(Host.LevelAsked);
		Host.Run(0.2f);
		Assert.Equal("Butcher Of Hell_Main", Host.LevelAsked);
	}

	[Fact]
	public void Graphics_level_removes_objects_by_tag()
	{
		Make("Dungeon", "Dungeon").AddComponent<CombineChildren>();
		string[] tags = { "Lightsource", "OuterCore", "InnerCore" };
		foreach (string tag in tags) Make(tag, tag);
		// Levels go down from 2 so each pass removes more: 2 keeps all three tags, 1 keeps only
		// InnerCore, 0 keeps none.
		foreach (int level in new[] { 2, 1, 0 })
		{
			Make("Option").AddComponent<Option>().graphic_level = level;
			Host.Frame();
			Assert.Equal(tags.Select(t => level == 2 || t == "InnerCore" && level == 1), tags.Select(t => GameObject.FindWithTag(t) != null));
		}
	}

	[Fact]
	public void Dragon_choice_wraps_retextures_ok_saves_and_back_loads_main()
	{
		Sellect_Dragon Chooser()
		{
			Host.Reset();
			Fade();
			Dragon();
			var g = Make("Chooser");
			g.AddComponent<AudioSource>();
			// The chooser's own Animation holds the three clips the ok sequence steps through.
			Clips(g, "wake up", "fly start", "Idle");
			var s = g.AddComponent<Sellect_Dragon>();
			s.dragon_next = At("Next", 0.1f);
			s.dragon_prev = At("Prev", 0.3f);
			s.back = At("Back", 0.5f);
			s.ok = At("Ok", 0.7f);
			s.sound_ok = Host.Clip("ok");
			Host.Frame();
			return s;
		}
		var s = Chooser();
		GameObject dragon = GameObject.FindWithTag("Dragon_Texture");
		// The first frame shows dragon-1; Prev from 1 wraps to 35, and two Nexts from 35 land on
		// 2, so the range is 1 to 35.
		Assert.Equal("dragon-1", Tex(dragon));
		Tap(s.dragon_prev);
		Assert.Equal("dragon-35", Tex(dragon));
		Tap(s.dragon_next);
		Tap(s.dragon_next);
		Assert.Equal("dragon-2", Tex(dragon));
		// Ok starts wake up, and from then on Next no longer changes the texture.
		Tap(s.ok);
		Assert.True(s.animation.IsPlaying("wake up"));
		Tap(s.dragon_next);
		Assert.Equal("dragon-2", Tex(dragon));
		// Steps are about 3 s apart: fly start by 3.1 s, Idle 3 s later, the main scene 3 s after
		// that.
		Host.Run(3.1f);
		Assert.True(s.animation.IsPlaying("fly start"));
		Host.Run(3);
		Assert.True(s.animation.IsPlaying("Idle"));
		// The saved choice is the number shown, 2.
		Assert.Equal(2, Pref("SELLECT_DRAGON"));
		Host.Run(3);
		Assert.Equal("Dragon_Main", Host.LevelAsked);

		// Back on a fresh chooser asks for the same scene after about 2 s without saving, leaving
		// SELLECT_DRAGON at 0.
		Tap(Chooser().back);
		Host.Run(2.1f);
		Assert.Equal("Dragon_Main", Host.LevelAsked);
		Assert.Equal(0, Pref("SELLECT_DRAGON"));
	}

	[Fact]
	public void Saved_choice_textures_the_dragon_within_1_to_35_and_idle_loops()
	{
		// 40 is past the top of the range and shows as dragon-35, so it is capped rather than
		// wrapped.
		PlayerPrefs.SetInt("SELLECT_DRAGON", 40);
		var dragon = Dragon();
		Clips(dragon, "Idle");
		dragon.AddComponent<Dragon_512>();
		Make("Main").AddComponent<Dragon_Main>();
		Host.Run(2.5f);
		Assert.Equal("dragon-35", Tex(dragon));
		Assert.True(dragon.animation.IsPlaying("Idle"));
		// 0 is below the range and shows as dragon-1 after one frame of a new Dragon_Main.
		PlayerPrefs.SetInt("SELLECT_DRAGON", 0);
		Make("Main").AddComponent<Dragon_Main>();
		Host.Frame();
		Assert.Equal("dragon-1", Tex(dragon));
	}

	// Runs a scene-change script on a fresh scene: fading a second before the load, loaded just after.
	static object LoadsAfter<T>(string fadeTag, float seconds, System.Action<T> wire = null) where T : MonoBehaviour
	{
		Host.Reset();
		var fade = Fade(fadeTag);
		// Clearing the color gives alpha 0, so an alpha between 0.2 and 0.6 one second before the
		// load shows the fade is under way.
		fade.guiTexture.color = Color.clear;
		T s = Button("Flow", 0, 0).gameObject.AddComponent<T>();
		wire?.Invoke(s);
		// wire runs before any frame, so fields such as loadLevel are set before the script first
		// updates.
		Host.Run(seconds - 1);
		Assert.Null(Host.LevelAsked);
		Assert.InRange(fade.guiTexture.color.a, 0.2f, 0.6f);
		// The extra 1.1 s passes the given wait by 0.1 s; callers compare the returned LevelAsked.
		Host.Run(1.1f);
		return Host.LevelAsked;
	}

	[Fact]
	public void Scene_changes_fade_then_load_after_their_waits()
	{
		// Waits: 2 s for Default, 12 s for ending, 10 s for Dragon_End_Next, 2 s for
		// Next_LoadLevel.
		Assert.Equal("Butcher Of Hell_Main", LoadsAfter<Default>("Loading", 2));
		Assert.Equal("Butcher Of Hell_Main", LoadsAfter<ending>("Loading", 12));
		Assert.Equal("Dragon_Main", LoadsAfter<Dragon_End_Next>("FadeInOut", 10));
		Assert.Equal("Stage_2", LoadsAfter<Next_LoadLevel>("FadeInOut", 2, s => s.loadLevel = "Stage_2"));
		// The intro's button shows after 3 s; the mouse over it does nothing, a click on it fades and loads.
		Assert.Equal("Intro_2", LoadsAfter<Dragon_Intro_1_Next>("Loading", 2, s => { s.loadLevel = "Intro_2"; Host.Mouse(5, 5); Host.Run(5); Host.Click(5, 5); }));
	}

	[Fact]
	public void Pause_button_sits_in_place_and_makes_the_menu_unless_input_is_blocked()
	{
		var button = Button("Pause", 0, 0);
		button.gameObject.AddComponent<Button_Init>();
		button.gameObject.AddComponent<Button_Paused>().paused_menu = Host.Prefab("PausedMenu");
		Host.Frame();
		// After its first frame the button sits at this fixed position.
		Assert.Equal(new Vector3(0.4967791f, 0.9720563f, -2.305702f), button.transform.position);
		// key_flag is a static on FatHeroController; while it is true, a tap makes no menu.
		FatHeroController.key_flag = true;
		Tap(button);
		Assert.Null(GameObject.Find("PausedMenu"));
		FatHeroController.key_flag = false;
		Tap(button);
		// The paused menu is created at a fixed position of its own.
		Assert.Equal(new Vector3(0.1f, 0.5f, 11f), GameObject.Find("PausedMenu").transform.position);
	}

	[Fact]
	public void Portal_takes_the_player_saving_hp_and_ring_sets_key_flag()
	{
		var fade = Fade();
		var hero = Make("FatHero", "Player").AddComponent<FatHeroController>();
		// A disabled MonoBehaviour gets no Update, so only the hero's hp and collider matter here.
		hero.enabled = false;
		hero.hp = 420.7f;
		// SendMessage calls OnTriggerEnter directly, without a physics step.
		Make("Ring").AddComponent<Portal_Ring1>().SendMessage("OnTriggerEnter", hero.collider);
		Assert.True(FatHeroController.key_flag);
		FatHeroController.key_flag = false;
		var portal = Make("Portal").AddComponent<Portal>();
		var audio = portal.gameObject.AddComponent<AudioSource>();
		portal.loadLevel_name = "Stage_3";
		portal.sound_portal = Host.Clip("portal");
		// A collider not tagged Player neither plays the sound nor starts a load.
		portal.SendMessage("OnTriggerEnter", Make("Rock").AddComponent<BoxCollider>());
		Host.Run(2.1f);
		Assert.Null(Host.LevelAsked);
		Assert.Empty(Host.Played(audio));
		portal.SendMessage("OnTriggerEnter", hero.collider);
		Assert.Equal(new[] { portal.sound_portal }, Host.Played(audio));
		// hp 420.7 is saved as 420 under MASTER_HP.
		Assert.Equal(420, Pref("MASTER_HP"));
		Host.Run(1.9f);
		Assert.Null(Host.LevelAsked);
		// The fade is almost opaque just before the load is asked, about 2 s after entry.
		Assert.True(fade.guiTexture.color.a > 0.9f);
		Host.Run(0.2f);
		Assert.Equal("Stage_3", Host.LevelAsked);
	}

	[Fact]
	public void Music_starts_with_first_clip_and_switches_by_message_or_player_zone()
	{
		var bgm = Make("BGM", "BGM");
		var audio = bgm.AddComponent<AudioSource>();
		AudioClip[] clips = { Host.Clip("bgm0"), Host.Clip("bgm1"), Host.Clip("bgm2"), Host.Clip("bgm3") };
		bgm.AddComponent<Sound_BGM>().sound_bgm = clips;
		var zone = Make("Zone").AddComponent<BGM_Play_0>();
		Host.Frame();
		// After the first frame the BGM loops its first clip.
		Assert.True(audio.loop && audio.clip == clips[0]);
		bgm.SendMessage("SetAudioLoop", true);
		bgm.SendMessage("SetAudioClip", 3);
		// SetAudioClip 3 switches to clip 3 and plays it with loop kept.
		Assert.True(audio.loop && audio.isPlaying && audio.clip == clips[3]);
		bgm.SendMessage("SetAudioLoop", false);
		Assert.False(audio.loop);
		// Only the Player-tagged body makes the zone switch to clip 2; the zone then destroys
		// itself, so UnityEngine.Object's bool test on it gives false.
		zone.SendMessage("OnTriggerEnter", Make("Rock").AddComponent<BoxCollider>());
		zone.SendMessage("OnTriggerEnter", Make("Hero", "Player").AddComponent<BoxCollider>());
		Host.Frame();
		// Played lists each start in order: 0 at start, 3 by message, 2 by zone.
		Assert.Equal(new[] { clips[0], clips[3], clips[2] }, Host.Played(audio));
		Assert.False(zone);
	}

	[Fact]
	public void Cameras_shake_hand_over_wake_the_boss_snap_and_follow_landscape()
	{
		var hero = Make("Hero", x: 1);
		var follow = Make("CameraPivot").AddComponent<FollowTransform>();
		follow.targetTransform = hero.transform;
		var boss = Make("FatBoss").AddComponent<FatHeroController>();
		boss.enabled = false;
		// Setting the stomp flag lets the test see the end of the shake clear it.
		boss.SetstompFlag(true);
		var cam = Make("Camera", y: 5).AddComponent<CameraEffect>();
		Host.Frame();
		// Half a second into the shake the camera is off its start, the follower holds x 1 and
		// key_flag is raised; by 1.1 s the camera is back at (0, 5, 0), the follower reaches x 2
		// and both flags are cleared.
		cam.SendMessage("ShakeCamera");
		hero.transform.position = new Vector3(2, 0, 0);
		Host.Run(0.5f);
		Assert.NotEqual(new Vector3(0, 5, 0), cam.transform.position);
		Assert.Equal(1, follow.transform.position.x);
		Assert.True(FatHeroController.key_flag);
		Host.Run(0.6f);
		Assert.True(cam.transform.position == new Vector3(0, 5, 0));
		Assert.Equal(2, follow.transform.position.x);
		Assert.False(FatHeroController.key_flag || boss.GetstompFlag());

		var main = Make("Main Camera", "MainCamera").AddComponent<Camera>();
		main.enabled = false;
		var sub = Make("Event Camera", "MainCamera");
		sub.AddComponent<Camera>();
		sub.AddComponent<Camera_05>().main_camera = main.gameObject;
		FatHeroController.key_flag = true;
		// SetEvent leaves the main camera as Camera.main, turns the event camera off and clears
		// key_flag.
		sub.SendMessage("SetEvent");
		Assert.Same(main, Camera.main);
		Assert.False(sub.camera.enabled || FatHeroController.key_flag);

		var enemy = Make("Boss", "enemy");
		enemy.AddComponent<CharacterController>();
		Animation clips = Clips(enemy, "sleep", "wake up");
		enemy.AddComponent<Dragon_Enemy>();
		Make("Dragon", "Armature");
		var cue = Make("Cue").AddComponent<AudioSource>();
		cue.gameObject.AddComponent<Camera_11>().sound_dragon = Host.Clip("roar");
		Host.Frame();
		// At first the boss keeps sleeping and nothing plays; about a second later wake up plays
		// and the roar sounds once.
		cue.SendMessage("SetDragonFly");
		Assert.True(clips.IsPlaying("sleep"));
		Assert.Empty(Host.Played(cue));
		Host.Run(1.1f);
		Assert.True(clips.IsPlaying("wake up"));
		Assert.Equal("roar", Host.Played(cue).Single().name);

		var marker = Make("Marker", x: 3, y: 4);
		marker.transform.rotation = Quaternion.Euler(0, 90, 0);
		var snap = Make("DragonCamera").AddComponent<DragonCamera>();
		snap.position_ = new[] { marker.transform };
		// On its first frame DragonCamera takes position and facing from the first transform in
		// position_.
		Host.Frame();
		Assert.True(snap.transform.position == marker.transform.position && snap.transform.forward == marker.transform.forward);

		Make("Rotation").AddComponent<ios_Rotation>();
		// Portrait leaves the screen on its last landscape side; only landscape device
		// orientations change it.
		foreach (var (device, screen) in new[] { (DeviceOrientation.LandscapeRight, ScreenOrientation.LandscapeRight), (DeviceOrientation.Portrait, ScreenOrientation.LandscapeRight), (DeviceOrientation.LandscapeLeft, ScreenOrientation.LandscapeLeft) })
		{
			Host.deviceOrientation = device;
			Host.Frame();
			Assert.Equal(screen, Screen.orientation);
		}
	}
}
