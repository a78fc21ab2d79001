using UnityEngine;
using Xunit;

public class SceneFlowTests : SceneTest
{
	[Fact]
	public void Default_fades_out_then_loads_main_after_two_seconds()
	{
		var fade = Make("Fade", "Loading").AddComponent<FadeInOut>();
		fade.guiTexture.color = Color.clear;
		Make("Start").AddComponent<Default>();
		Host.Run(1.0f);
		Assert.Null(Host.LevelAsked);
		Assert.InRange(fade.guiTexture.color.a, 0.4f, 0.6f);
		Host.Run(1.1f);
		Assert.Equal("Butcher Of Hell_Main", Host.LevelAsked);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void Graphics_level_removes_objects_by_tag()
	{
		Make("Dungeon", "Dungeon").AddComponent<CombineChildren>();
		foreach (string tag in new[] { "Lightsource", "OuterCore", "InnerCore" }) Make(tag, tag);
		var option = Make("Option").AddComponent<Option>();
		option.graphic_level = 1;
		Host.Frame();
		Assert.Null(GameObject.FindWithTag("Lightsource"));
		Assert.Null(GameObject.FindWithTag("OuterCore"));
		Assert.NotNull(GameObject.FindWithTag("InnerCore"));
	}
}
