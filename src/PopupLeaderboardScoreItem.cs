/*
 * One leaderboard row: Init writes the spaced score and the name, colours both gold for the
 * player's own row, shortens the name until it fits before the score, and sets the avatar for
 * known characters.
 */
using UnityEngine;

public class PopupLeaderboardScoreItem : MonoBehaviour {
	
	public GameObject namePart;
	public GameObject scorePart;
	public UISprite characterAvatar;
	private float blankSpaceBetweenNameAndScore = 20.0f;
	
	public void Init(string name, long score, string characterName, bool isMe)
	{
		string formattedScore = Helper.GetSpacedScore(score);
		
		scorePart.GetComponentInChildren<UILabel>().text = formattedScore;
		
		string formattedName = name;
		namePart.GetComponentInChildren<UILabel>().text = name;
		
		if(isMe) {
			scorePart.GetComponentInChildren<UILabel>().color = new Color(1.0f, 0.8f, 0.0f, 1.0f);
			namePart.GetComponentInChildren<UILabel>().color = new Color(1.0f, 0.8f, 0.0f, 1.0f);
		}
		
		// Each pass keeps all but the last five characters, adds "..." and measures the label
		// again; an 11-character name goes to 9, then 7, then 5 characters, where the loop stops.
		while(formattedName.Length > 5 && (NGUIMath.CalculateRelativeWidgetBounds(namePart.transform).size.x + blankSpaceBetweenNameAndScore + NGUIMath.CalculateRelativeWidgetBounds(scorePart.transform).size.x > scorePart.transform.localPosition.x - namePart.transform.localPosition.x)) {
			formattedName = formattedName.Substring(0, formattedName.Length - 5) + "...";
			namePart.GetComponentInChildren<UILabel>().text = formattedName;
		}		
		
		// Characters not in charactersDict keep the prefab's avatar.
		if(PlayerParameters.getInstance().charactersDict.ContainsKey(characterName)) {
			characterAvatar.spriteName = "challengeAvatar_" + characterName;
			characterAvatar.MakePixelPerfect();
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
