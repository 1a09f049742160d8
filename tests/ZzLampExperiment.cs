using UnityEngine;
using Xunit;
public class ZzLampExperiment : GameTestBase
{
	[Fact]
	public void Lamp()
	{
		LevelScene.Register();
		VehicleParts.Register();
		EngineHost.Prefab(VehicleParts.Path + "JeepChassi1", go => { });
		VehicleParts.Register();
		Sprite night = new Sprite();
		((GameObject)Resources.Load(VehicleParts.Path + "JeepChassi1", typeof(GameObject))).GetComponent<Chassi>().frontLight.spriteForNight = night;
		EngineHost.LoadScene(LevelScene.Name);
		GameFlags.LevelController.levelDetails.period = DayPeriod.Night;
		EngineHost.Frames(3);
		Vehicle v = LevelScene.Pilot.vehicle;
		System.Console.WriteLine("ZZ vehicle " + v + " lamp sprite " + (v == null ? "-" : "" + v.chassi.frontLight.GetComponent<SpriteRenderer>().sprite + " same " + (v.chassi.frontLight.GetComponent<SpriteRenderer>().sprite == night)));
	}
}
