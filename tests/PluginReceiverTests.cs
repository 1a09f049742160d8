using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The plugin receivers. The platform plugin's SendMessage(object, method, string) arrives as
/// EngineHost.Send. AmazonUnityReceiver is compiled only with UNITY_STORE_AMAZON, which the build doesn't
/// define, so GoogleUnityReceiver is the receiver there is.</summary>
public class PluginReceiverTests : GameTestBase
{
	[Fact]
	public void GoogleReceiverHandsThePluginsCallbacksToPluginResource()
	{
		GameObject receiver = null;
		EngineHost.Build(() => receiver = new GameObject("GoogleUnityReceiver").AddComponent<GoogleUnityReceiver>().gameObject);
		EngineHost.Frame();

		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			EngineHost.Send(receiver, "InitFinished", "ok");
			EngineHost.Send(receiver, "shareFinished", "shared:1");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal(new[] {
			"GoogleUnityReceiver InitFinished(), ok",
			"PluginResource InitFinished(), ok",
			"GoogleUnityReceiver shareFinished(), shared:1",
			"PluginResource shareFinished(), shared:1" },
			log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
	}
}
