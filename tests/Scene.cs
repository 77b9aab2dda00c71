using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Lays out a fresh engine and game state for each test, as the program would start.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected SceneTest()
	{
		Host.Reset();
		LeaderboardServer.Clear();
		Prime31.IAP.Clear();
		foreach (Type type in new[] { typeof(PopUpMainPanel), typeof(GameEventManager), typeof(BuildVersion), typeof(MenuGamesManager) })
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) || field.FieldType == type) field.SetValue(null, null);
			}
		}
		Tweakables.activeBetaTestPopUp = false;
		PopUpMainPanel.informationKey = string.Empty;
		PopUpMainPanel.informationParam = string.Empty;
	}

	public void Dispose()
	{
		Host.Reset();
	}

	protected static GameObject Spawn(string path)
	{
		return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path));
	}

	protected static GameObject StartManagers()
	{
		GameObject managers = Spawn("Managers/Managers");
		Host.Frame();
		return managers;
	}

	/// <summary>The panel of the open pop-up, as PopUpMainPanel put it under its anchor.</summary>
	protected static GameObject OpenPanel()
	{
		PopUpMainPanel main = (PopUpMainPanel)UnityEngine.Object.FindObjectOfType(typeof(PopUpMainPanel));
		return main == null ? null : main.panelObject;
	}

	/// <summary>A click as NGUI sends it: OnClick to the object under the pointer.</summary>
	protected static void Click(GameObject root, string path)
	{
		Transform at = root.transform;
		foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
		{
			Transform next = null;
			foreach (Transform child in at) if (child.gameObject.name == part) next = child;
			at = next ?? throw new ArgumentException("no " + path);
		}
		at.gameObject.SendMessage("OnClick");
	}
}
