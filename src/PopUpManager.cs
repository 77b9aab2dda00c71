/*
 * Keeps one persistent PopUpManager: the instance getter finds or creates it, and Awake removes
 * duplicates. OpenPopUp instantiates the PopUpRoot prefab, ClosePopUp destroys that copy, and
 * OnEscape hands escape to the open pop-up's panel.
 */
using UnityEngine;

public class PopUpManager : MonoBehaviour {
	
	static PopUpManager mInst;
	public GameObject PopUpRoot;
	private GameObject mPopUpRoot;
	public PopUpMainPanel.EPopUpType previousType;

	public static PopUpManager instance {
		get {
			if (mInst == null) {
				mInst = FindObjectOfType(typeof(PopUpManager)) as PopUpManager;
				if (mInst == null) {
					GameObject obj = new GameObject("_PopUpManager");
					DontDestroyOnLoad(obj);
					mInst = obj.AddComponent<PopUpManager>();
				}
			}
			return mInst;
		}
	}
	
	/// <summary>
	/// The first instance to wake is kept across scene loads; any later one destroys its own
	/// GameObject.
	/// </summary>
	void Awake() {
		if (mInst == null) {
			mInst = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	internal void OpenPopUp() {		
		if (PopUpRoot) {
			mPopUpRoot = Instantiate(PopUpRoot) as GameObject;
		}
	}
	
	internal void ClosePopUp() {
		Destroy(mPopUpRoot);
		mPopUpRoot = null;
	}
	
	internal void ChangePopUpState(PopUpMainPanel.EPopUpType formerPopUpType) {
	}
	
	/// <summary>
	/// Expects a pop-up to be open, since ClosePopUp sets mPopUpRoot to null.
	/// </summary>
	public void OnEscape() 
	{
		mPopUpRoot.GetComponent<PopUpMainPanel>().panelObject.GetComponent<PopUpPanel>().OnEscape();
	}
}
