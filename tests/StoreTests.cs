using System;
using System.Reflection;
using TelleVia.PromptUser;
using TelleVia.Store;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The store (TelleVia.Store.Logic over the billing stand-in), its buy buttons and the
/// components that read the items bought.</summary>
public class StoreTests : GameTestBase
{
	public StoreTests()
	{
		// A new start of the program for the store: one initializer, a store not yet initialized.
		RunTypeInitializer(typeof(Logic));
		SetStatic(typeof(Logic), "initializeSuccess", false);
		SetStatic(typeof(StoreInitializerUnityIAP), "instanceCount", 0);
	}

	static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
	}

	static void Tap(float x)
	{
		EngineHost.SetTouches(TouchScene.At(x, 0f, TouchPhase.Began));
		EngineHost.Frame();
		EngineHost.SetTouches();
		EngineHost.Frames(2);
	}

	/// <summary>The buy box of a product, shown at start, with its buy button at world (0,0).</summary>
	[Fact]
	public void TheBuyButtonGrantsTheProductOnlyWhenPaidAndSavesItForThisDevice()
	{
		MsgBoxBuyProduct box = null;
		ButtonBuy buy = null;
		EngineHost.Build(() =>
		{
			new GameObject("NewVersionDetector").AddComponent<StoreInitializerUnityIAP>();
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
		Assert.Single(UnityEngine.Object.FindObjectsOfType<StoreInitializerUnityIAP>());
		Assert.True(Logic.IsInitialized);
		Assert.True(box.gameObject.activeSelf);

		Tap(0f);
		Assert.False(box.gameObject.activeSelf);
		Assert.False(LocalItems.HasItem("fullversion"));

		box.ShowMsgBox();
		StoreStandIn.MarkPaidForTest("fullversion");
		Tap(0f);
		Assert.False(box.gameObject.activeSelf);
		Assert.Equal(1, LocalItems.GetItemBalance("fullversion"));

		// Read back from the store file, which belongs to this device.
		RunTypeInitializer(typeof(GameData));
		Assert.Equal(1, LocalItems.GetItemBalance("fullversion"));
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, GameData.playerItems.DeviceID);

		// A destroyed buy button leaves the touch registry.
		GameObject button = buy.gameObject;
		UnityEngine.Object.Destroy(box.gameObject);
		EngineHost.Frame();
		Assert.Null((object)TouchableObject.Get(button));
	}

	/// <summary>The store test screen (BuyItemTest run by a touch), an item condition and the
	/// two-player module button that opens its scene once the item is held; with or without the
	/// transaction step, a paid purchase gives the item.</summary>
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ItemConditionAndModuleButtonSeeAnItemBoughtOnTheTestScreen(bool useTransaction)
	{
		BuyItemTest test = null;
		ConditionHasItem hasItem = null;
		EngineHost.RegisterScene("Module2P", () => new GameObject("Module2P"));
		EngineHost.Build(() =>
		{
			new GameObject("NewVersionDetector").AddComponent<StoreInitializerUnityIAP>();
			TouchScene.Camera();
			TouchScene.Monitor(TouchableGroup.Menu);
			OnTouchAction buyTouch = TouchScene.Button<OnTouchAction>(-3f, 0f, TouchableGroup.Menu);
			test = buyTouch.gameObject.AddComponent<BuyItemTest>();
			test.whenReady = new GameObject("Ready");
			test.whenProcessing = new GameObject("Processing");
			test.whenWaitingInternal = new GameObject("Waiting");
			test.whenSuccess = new GameObject("Success");
			test.productID = "test";
			test.useTransaction = useTransaction;
			buyTouch.action = test;
			hasItem = new GameObject("HasItem").AddComponent<ConditionHasItem>();
			hasItem.itemID = "test";
			Access2PlayersButton module = TouchScene.Button<Access2PlayersButton>(3f, 0f, TouchableGroup.Menu);
			module.itemID = "test";
			module.levelName = "Module2P";
		});
		EngineHost.Frames(2);
		Assert.True(test.whenReady.activeSelf);

		// Not bought: the module button opens nothing, the purchase fails and the screen is ready again.
		Tap(3f);
		Tap(-3f);
		Assert.True(test.whenReady.activeSelf && !test.whenProcessing.activeSelf && !test.whenSuccess.activeSelf);
		Assert.False(hasItem.Check());
		Assert.NotEqual("Module2P", Application.loadedLevelName);

		StoreStandIn.MarkPaidForTest("test");
		Tap(-3f);
		Assert.True(test.whenSuccess.activeSelf);
		Assert.Equal(1, LocalItems.GetItemBalance("test"));
		Assert.True(hasItem.Check());
		Tap(3f);
		Assert.Equal("Module2P", Application.loadedLevelName);
	}
}
