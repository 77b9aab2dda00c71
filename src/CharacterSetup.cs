/*
 * Reparents the facial animation object under the face locator at the locator's origin with zero
 * local rotation; logs an error only when a locator is set but no face object is.
 */
using UnityEngine;

public class CharacterSetup : MonoBehaviour
{
	public GameObject locFace;	
	public GameObject goFace;

	void Start ()
	{		
		if(locFace != null)
		{
			if(goFace != null)
			{
				goFace.transform.parent = locFace.transform;
				goFace.transform.localPosition = Vector3.zero;
				goFace.transform.localEulerAngles = Vector3.zero;
			}			
			else
			{
				Debug.LogError("Not able to find any Facial Animation mesh for the " + gameObject.name + " character;");
			}
		}
	}

	// Update is called once per frame
	void Update () { }
}
