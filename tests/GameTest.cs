using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
	/// A scene object with T, woken after its fields are set: every empty reference to an object, transform, text mesh,
	/// sprite, button, collider or particle system (and each text-mesh list, four long) gets a blank part of its own.
	/// </summary>
	protected static T Wired<T>(string name, Component parent = null, bool active = true) where T : MonoBehaviour
	{
		GameObject holder = Blank(name, parent == null ? null : parent.gameObject);
		holder.SetActive(false);
		T script = holder.AddComponent<T>();
		Type[] parts = { typeof(tk2dTextMesh), typeof(tk2dSprite), typeof(tk2dUIUpDownButton), typeof(ParticleSystem), typeof(BoxCollider) };
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.GetValue(script) == null))
		{
			Type part = parts.FirstOrDefault(p => field.FieldType.IsAssignableFrom(p));
			if (field.FieldType == typeof(List<tk2dTextMesh>))
			{
				field.SetValue(script, Enumerable.Range(0, 4).Select(i => Blank(field.Name + i, holder).AddComponent<tk2dTextMesh>()).ToList());
			}
			else if (field.FieldType == typeof(GameObject) || field.FieldType == typeof(Transform))
			{
				GameObject blank = Blank(field.Name, holder);
				field.SetValue(script, field.FieldType == typeof(Transform) ? blank.transform : blank);
			}
			else if (part != null)
			{
				field.SetValue(script, Blank(field.Name, holder).AddComponent(part));
			}
		}
		holder.SetActive(active);
		return script;
	}

	protected static GameObject Blank(string name, GameObject parent)
	{
		GameObject blank = new GameObject(name);
		blank.AddComponent<Renderer>();
		blank.transform.parent = parent == null ? null : parent.transform;
		return blank;
	}

	/// <summary>
	/// Calls a handler the way a button's message reaches it.
	/// </summary>
	protected static void Press(MonoBehaviour target, string handler)
	{
		target.gameObject.SendMessage(handler);
	}
}
