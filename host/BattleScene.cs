// 10_BattleScreen: the battle's root objects as its scene file would hold them. The towers are prefab
// views (Resources/Battle/Tower/P_Tower_Left|Right); C_Battle loads the rest (UI, tower controls, units).
using UnityEngine;

public static partial class Scenes
{
	static void BuildBattle()
	{
		var camera = Root("Main Camera", "MainCamera");
		camera.transform.position = new Vector3(0f, 0f, -10f);
		Add<Camera>(camera);
		Add<C_Camera>(camera, ("res4To3", 5f), ("res16To10", 5f), ("res16To9", 5f),
			("thresholdRatio4To3", 0f), ("thresholdRatio16To10", 1.5f), ("thresholdRatio16To9", 1.7f));

		var towers = new[] { View("Battle/Tower/P_Tower_Left").GetComponent<C_Tower>(), View("Battle/Tower/P_Tower_Right").GetComponent<C_Tower>() };

		var screen = Root("ScreenManager", "ScreenManager");
		var battleObject = BattleChild(screen, "Battle");
		var coreCanvas = BattleChild(battleObject, "BatteryCoreCanvas");
		Add<Canvas>(coreCanvas);
		Add<UnityEngine.UI.Image>(BattleChild(coreCanvas, "LeftCore"));
		Add<UnityEngine.UI.Image>(BattleChild(coreCanvas, "RightCore"));
		var overtimeIcons = BattleChild(battleObject, "OvertimeIcons");
		overtimeIcons.SetActive(false);
		var battle = Add<C_Battle>(battleObject, ("controllerTowerPlayers", towers),
			("_areaBackground", Add<SpriteRenderer>(BattleChild(battleObject, "Background"))), ("overtimeIcons", overtimeIcons),
			("ooglyLoseAnim", Resources.Load<GameObject>("Battle/UI/P_OoglyLose")),
			("enemyOoglyLoseAnim", Resources.Load<GameObject>("Battle/UI/P_EnemyOoglyLose")));

		var gridObject = BattleChild(screen, "Grid");
		BattleChild(gridObject, "P_Movable");
		var gridUI = BattleChild(gridObject, "GridUI");
		Add<RectTransform>(gridUI).sizeDelta = new Vector2(2048f, 1536f);
		Add<Canvas>(gridUI);
		var clearEffects = BattleChild(gridObject, "TileClearEffects");
		var clearEffect = Add<C_TileClearEffect>(BattleChild(gridObject, "TileClearEffect"),
			("tileClearEffectColorShiftPrefab", Resources.Load<GameObject>("Battle/FX/P_TileClearEffect_ColorShift")),
			("colorData", new[] { ClearColors(0.2f, 0.5f, 1f), ClearColors(1f, 0.25f, 0.25f), ClearColors(1f, 0.9f, 0.2f),
				ClearColors(0.7f, 0.3f, 0.9f), ClearColors(0.3f, 0.9f, 0.3f), ClearColors(1f, 1f, 1f) }));
		Add<AudioSource>(gridObject);
		Add<AudioSource>(gridObject);
		var grid = Add<C_Grid>(gridObject,
			("tilePrefabs", new[] { Tile(TileType.EMPTY, "Empty"), Tile(TileType.NORMAL, "Normal"), Tile(TileType.CLEAR_COLOR, "ClearColor"),
				Tile(TileType.CLEAR_LINE_HORIZONTAL, "LineH"), Tile(TileType.CLEAR_LINE_VERTICAL, "LineV"), Tile(TileType.CLEAR_LINE_CROSS, "LineCross"),
				Tile(TileType.OBSTACLE_BREAKABLE, "ObstacleBreakable"), Tile(TileType.OBSTACLE_UNBREAKABLE, "ObstacleUnbreakable") }),
			("ColorForEachTowerPos", new[] { new Color(0.2f, 0.5f, 1f), new Color(1f, 0.25f, 0.25f), new Color(0.3f, 0.9f, 0.3f), new Color(0.7f, 0.3f, 0.9f) }),
			("powerupTileColor", new[] { Code(0.2f, 0.5f, 1f), Code(1f, 0.25f, 0.25f), Code(1f, 0.9f, 0.2f), Code(0.7f, 0.3f, 0.9f), Code(0.3f, 0.9f, 0.3f) }),
			("comboCounterPrefab", Resources.Load<GameObject>("Battle/UI/P_ComboTxt")),
			("controllerGridUITransform", gridUI.transform), ("tileClearEffectTransform", clearEffects.transform),
			("controllerTileClearEffect", clearEffect));

		Add<C_BattleScreenManager>(screen, ("gameControllers", new C_GameController[] { battle, grid }));

		// The network objects: offline (an AI battle) the synchronizers remove themselves.
		var network = Root("NetworkBattleController");
		Add<PhotonView>(network).viewID = 1;
		Add<NetworkBattleController>(network, ("towerController", towers[1]),
			("myMainBattery", towers[0].battleBatteries[2]), ("otherMainBattery", towers[1].battleBatteries[2]));
		var time = Root("NetworkTimeSynchronizer");
		Add<PhotonView>(time).viewID = 2;
		Add<NetworkTimeSynchronizer>(time, ("battleController", battle));
		for (int lane = 0; lane < 5; lane++)
		{
			NetworkValueSynchronizer master = null;
			foreach (bool isMaster in new[] { true, false })
			{
				var sync = Root("NetworkValueSynchronizer_" + lane + (isMaster ? "_Master" : "_Client"));
				Add<PhotonView>(sync).viewID = 10 + lane * 2 + (isMaster ? 0 : 1);
				var s = Add<NetworkValueSynchronizer>(sync, ("isMaster", isMaster), ("oppoSynchronizer", master),
					("myBattery", towers[0].battleBatteries[lane]), ("oppBattery", towers[1].battleBatteries[lane]),
					("myPlatform", towers[0].battlePlatforms[lane]), ("oppPlatform", towers[1].battlePlatforms[lane]));
				if (master != null) Set(master, "oppoSynchronizer", s);
				master = s;
			}
		}
	}

	static GameObject BattleChild(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static TilePrefab Tile(TileType type, string name)
	{
		return new TilePrefab { type = type, prefab = Resources.Load<GameObject>("Battle/Tiles/P_Tile_" + name) };
	}

	static ColorCodeData Code(float r, float g, float b)
	{
		return new ColorCodeData { color = new Color(r, g, b) };
	}

	static TileClearEffectColorData ClearColors(float r, float g, float b)
	{
		var c = new Color(r, g, b);
		return new TileClearEffectColorData { baseParticleRandomColorSetOne = c, baseParticleRandomColorSetTwo = Color.white, childRayColor = c };
	}
}
