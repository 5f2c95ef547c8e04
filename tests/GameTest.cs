using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The modules are single instances and the saves one folder, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine, a fresh save folder and modules made anew, in English.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string saveFolder;

	protected GameTest()
	{
		saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", saveFolder);
		Environment.SetEnvironmentVariable("SPIL_APP_SETTINGS_FILE", null);
		PlayerLoop.Reset();
		RestartGame();
		Language.SwitchLanguage(LanguageCode.EN);
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		if (Directory.Exists(saveFolder))
		{
			Directory.Delete(saveFolder, true);
		}
	}

	/// <summary>
	/// Drops the modules' single instances and the current language, as quitting the game does; the next use makes them
	/// again from the saved files.
	/// </summary>
	protected static void RestartGame()
	{
		typeof(Language).GetField("current", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		foreach (Type type in new Type[] { typeof(WorldModule), typeof(PlayerModule), typeof(TutorialModule), typeof(NavModule), typeof(AudioModule), typeof(GameBalancing), typeof(ResolutionHelper) })
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
			{
				if (field.FieldType == type)
				{
					field.SetValue(null, null);
				}
			}
		}
	}

	/// <summary>
	/// The scene's HUD with its money bar and what its coin and diamond streams fly between, woken as a scene wakes it,
	/// so it registers itself as the current HUD.
	/// </summary>
	protected static SharedHUDManager MakeHUD()
	{
		GameObject hudObject = new GameObject("SharedHUD");
		hudObject.SetActive(false);
		SharedHUDManager hud = hudObject.AddComponent<SharedHUDManager>();
		hud.popupBkrdTile = new GameObject("PopupBkrdTile");
		hud.moneyBarMgr = new GameObject("MoneyBar").AddComponent<MoneyBarMgr>();
		hud.moneyBarMgr.coinsLabel = new GameObject("Coins").AddComponent<tk2dTextMesh>();
		hud.moneyBarMgr.diamondsLabel = new GameObject("Diamonds").AddComponent<tk2dTextMesh>();
		hud.moneyBarMgr.coinsSprite = new GameObject("CoinsSprite").AddComponent<tk2dSprite>();
		hud.moneyBarMgr.diamondsSprite = new GameObject("DiamondsSprite").AddComponent<tk2dSprite>();
		hud.hudViewCamera = new GameObject("HudViewCamera").AddComponent<Camera>();
		hud.animatedCoinPrefab = new GameObject("AnimatedCoin");
		hud.animatedDiamondPrefab = new GameObject("AnimatedDiamond");
		hudObject.SetActive(true);
		return hud;
	}

	/// <summary>
	/// Calls a handler the way a button's message reaches it.
	/// </summary>
	protected static void Press(MonoBehaviour target, string handler)
	{
		target.gameObject.SendMessage(handler);
	}
}
