// The start: this program does the engine host's part and no more. It builds stage 1 of the hero game
// in code from the real scripts (what a scene file would hold), then runs it on the engine stand-in:
// it holds the move stick toward a skeleton, picks up a sword on the way, presses attack, sends the
// trigger messages the engine would, and prints a line each game second.
using System;
using System.Reflection;
using UnityEngine;

static class HeroStage
{
	static GameObject Make(string name, string tag = "Untagged", Vector3 position = default, Transform parent = null)
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		g.transform.position = position;
		return g;
	}

	static GUITexture Gui(string name, float x, float y)
	{
		var t = Make(name).AddComponent<GUITexture>();
		t.pixelInset = new Rect(x, y, 60, 60);
		return t;
	}

	static GameObject Prefab(string name, Type component)
	{
		GameObject p = Host.Prefab(name);
		if (component != null) p.AddComponent(component);
		return p;
	}

	static void Main()
	{
		Host.Reset();
		Screen.orientation = ScreenOrientation.LandscapeLeft;

		Make("Fade", "FadeInOut").AddComponent<FadeInOut>().guiTexture.color = Color.clear;
		GameObject pivot = Make("CameraPivot");
		pivot.AddComponent<FollowTransform>();
		Transform camera = Make("Main Camera", "MainCamera", new Vector3(0, 3, -5), pivot.transform).transform;
		camera.gameObject.AddComponent<Camera>();

		// The hero: controller, scripts, clips and sound, and the parts its fields point at.
		GameObject hero = Make("FatHero", "Player");
		hero.AddComponent<CharacterController>();
		hero.AddComponent<AudioSource>();
		var animation = hero.AddComponent<Animation>();
		foreach (string clip in new[] { "idle", "alert", "walk", "run", "atack", "attack2", "attack3", "down" }) Host.AddClip(animation, clip, 0.6f);
		Make("Armature", "Armature", Vector3.zero, hero.transform);
		Make("FatBastard_Sword", "Untagged", Vector3.zero, hero.transform).AddComponent<Renderer>();
		GameObject hand = Make("Hand", "Hand_Sword", new Vector3(0.4f, 1, 0), hero.transform);
		var sword = hand.AddComponent<Sword>();
		sword.sword_position = new[] { hand.transform, hand.transform };
		sword.sword = new[] { Prefab("wood sword", typeof(Renderer)), Prefab("long wood sword", typeof(Renderer)) };
		var controller = hero.AddComponent<FatHeroController>();
		hero.AddComponent<FatHeroAnimation>();
		pivot.GetComponent<FollowTransform>().targetTransform = hero.transform;

		controller.game_number = 1;
		controller.moveJoystick = Gui("Move", 20, 20).gameObject.AddComponent<Joystick>();
		controller.rotateJoystick = Gui("Look", 400, 20).gameObject.AddComponent<Joystick>();
		controller.cameraPivot = pivot.transform;
		controller.cameraTransform = camera;
		controller.body_center = Make("Body", "Untagged", new Vector3(0, 1, 0), hero.transform).transform;
		controller.particle_spark_point = controller.red_rune_point = controller.body_center;
		controller.particle_blow = Prefab("blow", typeof(ParticleEmitter)).particleEmitter;
		controller.particle_spark = controller.particle_blow;
		controller.particle_drink = Make("Drink", "Untagged", Vector3.zero, hero.transform).AddComponent<ParticleEmitter>();
		controller.particle_stomp = controller.particle_stomp2 = controller.particle_drink;
		controller.particle_sword_effect = Make("Sword effect", "Untagged", Vector3.zero, hero.transform);
		controller.particle_sword_effect.AddComponent<Renderer>();
		controller.particle_red_rune = Prefab("red rune", null);
		controller.button_attack = Gui("Attack", 400, 100);
		controller.button_jump = Gui("Jump", 330, 20);
		controller.button_guard = Gui("Guard", 330, 100);
		controller.button_attack2 = Gui("Attack2", 400, 180);
		controller.button_stomp = Gui("Stomp", 330, 180);
		controller.gui_image_master_hp = Gui("HP", 10, 280);
		controller.sound_damage = Host.Clip("damage");

		// A sword pickup on the way.
		GameObject pickup = Make("Sword pickup", "Untagged", new Vector3(0, 0, 2));
		pickup.AddComponent<AudioSource>();
		pickup.AddComponent<Sword_Drop>().sword_number = 1;

		// A skeleton ahead, with its texture object and what it drops.
		GameObject skeleton = Make("Skeleton", "enemy", new Vector3(0, 0, 6));
		skeleton.AddComponent<CharacterController>();
		skeleton.AddComponent<AudioSource>();
		var bones = skeleton.AddComponent<Animation>();
		foreach (string clip in new[] { "Idle1", "idle2", "enraged", "defence1", "defence2", "walk4-axes", "axes_atack1", "axes_atack2", "death1", "death2", "death3", "death4", "death5", "death6" }) Host.AddClip(bones, clip);
		GameObject texture = Make("Skeleton body", "Untagged", Vector3.zero, skeleton.transform);
		texture.AddComponent<Renderer>();
		texture.AddComponent<Skeleton_Axe_Change_Texture>();
		var axeman = skeleton.AddComponent<Skeleton_Axeman>();
		axeman.texture_object = texture;
		axeman.body_center = axeman.item_position = skeleton.transform;
		axeman.particle_blow = controller.particle_blow;
		axeman.item = Prefab("Eye item", null);
		axeman.level = 1;
		FieldInfo skeletonHp = typeof(Skeleton_Axeman).GetField("hp", BindingFlags.Instance | BindingFlags.NonPublic);

		// Hold the move stick up (toward the skeleton) with the mouse.
		Host.Mouse(50, 70);
		Host.Press(0);
		bool attacking = false;
		for (int frame = 1; frame <= 18 * 50 && Host.LevelAsked == null; frame++)
		{
			if (pickup && Vector3.Distance(hero.transform.position, pickup.transform.position) < 0.8f)
				pickup.SendMessage("OnTriggerEnter", hero.collider);
			if (!attacking && skeleton && Vector3.Distance(hero.transform.position, skeleton.transform.position) < 0.7f)
			{
				attacking = true;
				Host.Release(0);
				Host.Press("Fire1");
			}
			Host.Frame();
			if (frame % 50 != 0) continue;
			float hp = (float) skeletonHp.GetValue(axeman);
			Console.WriteLine($"{Time.time,3:F0} s  hero at {hero.transform.position} hp {controller.hp,4:F0}  sword {(GameObject.FindWithTag("Sword") ? "in hand" : "none")}" +
				$"  skeleton {(!skeleton ? "gone" : hp > 0 ? $"hp {hp:F0}" : "dead")}  scene asked {Host.LevelAsked ?? "-"}");
		}
	}
}
