using Func = System.Func<bool>;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Summoned allies (jobs 34-38): pick the first living enemy in reach, walk to it, attack it; die and go.</summary>
public class AllyTests : SceneTest
{
	class Foe : MonoBehaviour { public float hurt; void ApplyDamage(float d) => hurt += d; }

	GameObject foe, ally;
	string[] attacks;
	float Hurt => foe.GetComponent<Foe>().hurt;

	/// <summary>The hero (the fallback target), an enemy out of reach, a dead one (no controller) and the
	/// live one 1.3 to the right; the ally at the origin facing ahead with the parts a scene wires.</summary>
	T Ally<T>(params string[] attackClips) where T : MonoBehaviour
	{
		Make("Hero", "Armature", 0, 0, -3);
		Make("Far", "enemy", 0, 0, 20).AddComponent<CharacterController>();
		Make("Dead", "enemy", 0, 0, 0.5f);
		foe = Make("Foe", "enemy", 1.3f);
		foe.AddComponent<CharacterController>();
		foe.AddComponent<Foe>();
		Make("Bip01", "Untagged", 1.3f, 1, 0, foe.transform);
		ally = Make("Ally", "Monster_Recall");
		ally.AddComponent<CharacterController>();
		ally.AddComponent<AudioSource>();
		attacks = attackClips;
		Clips(ally, attackClips.Concat(Enumerable.Range(1, 6).Select(i => "death" + i)).ToArray());
		var skin = Make("Skin", parent: ally.transform);
		skin.AddComponent<MeshRenderer>();
		skin.AddComponent<Skeleton_Change_Texture>();
		var a = ally.AddComponent<T>();
		SetField(a, "texture_object", skin);
		SetField(a, "body_center", Make("Center", "Untagged", 0, 1, 0, ally.transform).transform);
		SetField(a, "particle_blow", Host.Prefab("Blow").AddComponent<ParticleEmitter>());
		return a;
	}

	/// <summary>A projectile prefab as the archer and caster shoot it.</summary>
	static GameObject Shot()
	{
		var p = Host.Prefab("Shot");
		p.tag = "Shot";
		p.AddComponent<Rigidbody>();
		p.AddComponent<Arrow_Recall>();
		return p;
	}

	/// <summary>Runs until the attack lands, within 5 s, then checks the ally turned and walked to the live
	/// enemy, never away, and swung at it.</summary>
	void Attacks(MonoBehaviour a, Func landed)
	{
		float farthest = 0;
		for (int i = 0; i < 250 && !landed(); i++) { Host.Frame(); farthest = System.Math.Max(farthest, Vector3.Distance(ally.transform.position, foe.transform.position)); }
		Assert.True(landed());
		Assert.InRange(farthest, 1.3f, 1.301f);
		Assert.Equal(foe.transform, Field<Transform>(a, "target"));
		Assert.InRange(Vector3.Distance(ally.transform.position, foe.transform.position), 0, 0.8f);
		Assert.Contains(attacks, ally.animation.IsPlaying);
	}

	/// <summary>The enemy dies: the ally turns to the hero. It comes back: as the ally swings at it again the
	/// hero's death kills the ally (as the hero sends it): its controller goes at once, a death clip plays,
	/// the swing lands nothing, it lies, sinks and is removed.</summary>
	void DiesAndGoes(MonoBehaviour a, float lies, float sinks)
	{
		Object.Destroy(foe.GetComponent<CharacterController>());
		Host.Run(5);
		Assert.Equal("Hero", Field<Transform>(a, "target").name);
		foe.AddComponent<CharacterController>();
		for (int i = 0; i < 500 && !attacks.Any(ally.animation.IsPlaying); i++) Host.Frame();
		var (hurt, shots) = (Hurt, GameObject.FindGameObjectsWithTag("Shot").Length);
		ally.SendMessage("ApplyDamage", 1000000);
		Host.Frame();
		Assert.Null(ally.GetComponent<CharacterController>());
		Assert.Contains(ally.animation.Cast<AnimationState>(), s => s.enabled && s.name.StartsWith("death"));
		float y = ally.transform.position.y;
		Host.Run(lies - 0.1f);
		Assert.Equal(y, ally.transform.position.y, 3);
		Host.Run(sinks - 0.1f);
		Assert.True(ally && ally.transform.position.y < y - 0.1f * sinks + 0.05f);
		Host.Run(0.3f);
		Assert.False(ally);
		Assert.Equal((hurt, shots), (Hurt, GameObject.FindGameObjectsWithTag("Shot").Length));
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void Axeman_walks_to_the_first_living_enemy_in_reach_hits_it_then_dies_and_goes()
	{
		var a = Ally<Skeleton_Axeman_Recall>("axes_atack1", "axes_atack2");
		a.level = 1;
		a.texture_level = 2;
		Attacks(a, () => Hurt > 0);
		Assert.Equal(40, Hurt);
		Assert.Equal("skele-03", ally.transform.Find("Skin").renderer.material.mainTexture.name);
		DiesAndGoes(a, 8, 5);
	}

	[Fact]
	public void Archer_walks_to_the_first_living_enemy_in_reach_shoots_an_arrow_that_hurts_only_enemies_then_dies_and_goes()
	{
		var a = Ally<Seleton_Archer_Recall>("atack-archer1");
		a.arrow = Shot();
		a.arrow_position = Make("Bow", "Untagged", 0, 1, 0.2f, ally.transform).transform;
		Attacks(a, () => GameObject.FindWithTag("Shot"));
		var arrow = GameObject.FindWithTag("Shot");
		Assert.True(arrow.rigidbody.velocity.x > 3);
		arrow.SendMessage("OnTriggerEnter", ally.collider);
		Host.Frame();
		Assert.True(arrow);
		arrow.SendMessage("OnTriggerEnter", foe.collider);
		Host.Frame();
		Assert.False(arrow);
		Assert.Equal(10, Hurt);
		DiesAndGoes(a, 8, 5);
	}

	[Fact]
	public void Caster_walks_to_the_first_living_enemy_in_reach_casts_at_it_then_dies_and_goes()
	{
		var a = Ally<Skeleton_Caster_Recall>("spellcast-3");
		a.level = 2;
		a.magic = Shot();
		a.magic_position = Make("Hand", "Untagged", 0, 1, 0.2f, ally.transform).transform;
		Attacks(a, () => GameObject.FindWithTag("Shot"));
		var magic = GameObject.FindWithTag("Shot");
		Assert.True(magic.rigidbody.velocity.x > 3);
		magic.SendMessage("OnTriggerEnter", foe.collider);
		Assert.Equal(70, Hurt);
		DiesAndGoes(a, 2, 20);
	}

	[Fact]
	public void Zombie_walks_to_the_first_living_enemy_in_reach_hits_it_then_dies_and_goes()
	{
		var a = Ally<Skeleton_Zombie_Recall>("spellcast-3", "spellcast-4");
		Attacks(a, () => Hurt > 0);
		Assert.Equal(10, Hurt);
		DiesAndGoes(a, 8, 5);
	}

	[Fact]
	public void Swordman_waits_3_s_then_walks_to_the_first_living_enemy_in_reach_hits_it_then_dies_and_goes()
	{
		var a = Ally<Skelleton_swordman_Recall>("attack1", "attack2", "attack3");
		Host.Run(2.9f);
		Assert.Null(a.target);
		Attacks(a, () => Hurt > 0);
		Assert.Equal(10, Hurt);
		DiesAndGoes(a, 8, 5);
	}
}
