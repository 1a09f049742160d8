using System.IO;
using TelleVia.PromptUser;
using TelleVia.Store;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTestBase
{
	public StoreTests()
	{
		RunTypeInitializer(typeof(Logic));
		RunTypeInitializer(typeof(StoreInitializerUnityIAP));
	}

	[Fact]
	public void Probe()
	{
		System.Console.WriteLine("init before: " + Logic.IsInitialized);
		MsgBoxBuyProduct box = null;
		ButtonBuy buy = null;
		EngineHost.Build(() =>
		{
			new GameObject("NewVersionDetector").AddComponent<StoreInitializerUnityIAP>();
			TouchScene.Camera();
			TouchScene.Monitor(TouchableGroup.MessageBox);
			box = new GameObject("BuyBox").AddComponent<MsgBoxBuyProduct>();
			box.productID = "fullversion";
			buy = TouchScene.Button<ButtonBuy>(0f, 0f, TouchableGroup.MessageBox, box.transform);
			buy.rootMsgBox = box;
			buy.productID = "fullversion";
			buy.showPriceHere = new GameObject("Price").AddComponent<TextMesh>();
		});
		EngineHost.Frames(2);
		System.Console.WriteLine("init after: " + Logic.IsInitialized + " price=" + buy.showPriceHere.text + " box " + box.gameObject.activeSelf);
		Tap();
		System.Console.WriteLine("after unpaid: box " + box.gameObject.activeSelf + " has " + LocalItems.HasItem("fullversion"));
		box.ShowMsgBox();
		StoreStandIn.MarkPaidForTest("fullversion");
		Tap();
		System.Console.WriteLine("after paid: box " + box.gameObject.activeSelf + " bal " + LocalItems.GetItemBalance("fullversion") + " file " + File.Exists(DataFile("wof_playerstore.dat")));
	}

	static void Tap()
	{
		EngineHost.SetTouches(TouchScene.At(0f, 0f, TouchPhase.Began));
		EngineHost.Frame();
		EngineHost.SetTouches();
		EngineHost.Frames(2);
	}
}
