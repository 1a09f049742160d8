/*
 * Tests three edit-mode tools and one play-mode helper by building scenes through EngineHost and
 * then reading the results. EditMode is switched on before each Build so the tools run as they
 * would in the editor. A tool runs again when its enabled flag is set back to true. Turning
 * EditMode off shows that the same call does nothing in the game.
 */
using UnityEngine;
using Xunit;

/// <summary>The editor tools, run as the editor runs [ExecuteInEditMode] components in edit mode
/// (EngineHost.EditMode: Application.isEditor, platform WindowsEditor).</summary>
public class EditorToolsTests : GameTestBase
{
	/// <summary>
	/// Fixes x at 1 and y at 2 so the tree test can check that only z changes.
	/// </summary>
	static GameObject At(string name, float z)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(1f, 2f, z);
		return go;
	}

	[Fact]
	public void RecreatePathRebuildsEveryTerrainOnEnableInTheEditorOnly()
	{
		Ferr2DT_PathTerrain first = null, second = null;
		RecreatePathFerr2D tool = null;
		// This must be set before Build, because by the end of Build each terrain has already been
		// rebuilt once.
		EngineHost.EditMode = true;
		EngineHost.Build(() =>
		{
			first = new GameObject("Terrain1").AddComponent<Ferr2DT_PathTerrain>();
			second = new GameObject("Terrain2").AddComponent<Ferr2DT_PathTerrain>();
			// Starts at 0.01 so the checkFillZOffset pass can be seen raising it to 0.05.
			second.fillZ = 0.01f;
			tool = new GameObject("Tool").AddComponent<RecreatePathFerr2D>();
		});
		Assert.Equal(1, first.BuildCount);
		Assert.Equal(1, second.BuildCount);
		Assert.True(second.LastFullBuild);
		Assert.Equal(0.05f, second.fillZ);
		Assert.Equal("2 terrenos encontrados", tool.qtyFound);
		Assert.StartsWith("Concluido", tool.debugMsg);
		Assert.False(tool.enabled);

		// Enabling it again runs it again; without checkFillZOffset fillZ is left alone.
		tool.checkFillZOffset = false;
		second.fillZ = 0.01f;
		// Re-enabling is what triggers a second run here. A BuildCount of 2 shows the run
		// happened, and fillZ staying at 0.01 shows the offset check was skipped.
		tool.enabled = true;
		Assert.Equal(2, second.BuildCount);
		Assert.Equal(0.01f, second.fillZ);

		// In the game (play mode on the device) it builds nothing.
		EngineHost.EditMode = false;
		tool.enabled = true;
		Assert.Equal(2, second.BuildCount);
		Assert.Equal("Starting execution...", tool.debugMsg);
		Assert.False(tool.enabled);
	}

	[Fact]
	public void TreeAdjusterLiftsMatchingObjectsLyingJustAboveTheTerrain()
	{
		GameObject lower = null, upper = null, onGround = null, rock = null;
		TreeAdjuster tool = null;
		EngineHost.EditMode = true;
		EngineHost.Build(() =>
		{
			// Expected: tree1 (z 0.1) and TREE2 (z 0.05) are lifted to 0.2, tree3 at z 0 stays
			// put, and Rock fails the prefix. A found count of 3 against the prefix "Tree" shows
			// the match ignores case.
			lower = At("tree1", 0.1f);
			upper = At("TREE2", 0.05f);
			onGround = At("tree3", 0f);
			rock = At("Rock", 0.1f);
			tool = new GameObject("Tool").AddComponent<TreeAdjuster>();
			tool.nameStartsWith = "Tree";
		});
		Assert.Equal(new Vector3(1f, 2f, 0.2f), lower.transform.position);
		Assert.Equal(0.2f, upper.transform.position.z);
		Assert.Equal(0f, onGround.transform.position.z);
		Assert.Equal(0.1f, rock.transform.position.z);
		Assert.Equal("3 objects found", tool.qtyFound);
		Assert.Equal("2 objects adjusted", tool.qtyAdjusted);

		// An empty prefix stops the run; in play mode nothing moves.
		lower.transform.position = new Vector3(1f, 2f, 0.1f);
		tool.nameStartsWith = "";
		tool.enabled = true;
		Assert.Equal("Fill the [nameStartsWith] parameter!", tool.debugMsg);
		tool.nameStartsWith = "tree";
		EngineHost.EditMode = false;
		tool.enabled = true;
		Assert.Equal(0.1f, lower.transform.position.z);
		Assert.Equal("0", tool.qtyFound);
	}

	[Fact]
	public void TestRunAtEditSpawnsThePrefabOnceAndTesteParentAdoptsItsChildAtPlay()
	{
		EngineHost.EditMode = true;
		// The Rigidbody2D on the prefab lets the Single check below count how many copies were
		// spawned.
		EngineHost.Prefab("Entities/Vehicles/Parts/Jeep/JeepEscape1", go => go.AddComponent<Rigidbody2D>());
		TestRunAtEdit spawner = null;
		EngineHost.Build(() =>
		{
			spawner = At("Spawner", 0f).AddComponent<TestRunAtEdit>();
			spawner.createNow = true;
		});
		// Three frames give the spawner repeated chances to run, yet only one copy appears because
		// createNow is cleared after the first.
		EngineHost.Frames(3);
		Assert.False(spawner.createNow);
		GameObject made = GameObject.Find("___CriatedInEditMode");
		Assert.Equal(new Vector3(1f, 2f, 0f), made.transform.position);
		Assert.NotNull(made.GetComponent<Rigidbody2D>());
		Assert.Single(Object.FindObjectsOfType<Rigidbody2D>());

		// TesteParent has no [ExecuteInEditMode]: it works at play.
		EngineHost.EditMode = false;
		TesteParent parent = null;
		GameObject child = null;
		EngineHost.Build(() =>
		{
			parent = At("Parent", 0f).AddComponent<TesteParent>();
			child = new GameObject("Child");
			child.transform.position = new Vector3(5f, 5f, 0f);
			parent.makeItChild = child;
		});
		// One frame at play is enough for the reparenting. The child keeping 5,5 shows its world
		// position is preserved.
		EngineHost.Frame();
		Assert.Same(parent.transform, child.transform.parent);
		Assert.Equal(new Vector3(5f, 5f, 0f), child.transform.position);
	}
}
