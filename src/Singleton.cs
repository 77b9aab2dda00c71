using UnityEngine;

/// <summary>
/// Finds the live instance of a manager, or makes one on an object kept across levels when the scene
/// holds none, as PopUpManager.instance does.
/// </summary>
public static class Singleton<T> where T : MonoBehaviour
{
	static T mInst;

	public static T Get()
	{
		if (mInst == null)
		{
			mInst = Object.FindObjectOfType(typeof(T)) as T;
			if (mInst == null)
			{
				GameObject obj = new GameObject("_" + typeof(T).Name);
				Object.DontDestroyOnLoad(obj);
				mInst = obj.AddComponent<T>();
			}
		}
		return mInst;
	}
}
