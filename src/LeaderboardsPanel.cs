/*
 * Shows a leaderboard pop-up, optionally as an end-of-game screen. Launch takes a mode, which is
 * either a solo round number as text or the multiplayer board key. It removes the button groups
 * that do not apply, greys out solo buttons depending on unlock and score state, then fills the
 * score rows. Update clears the loading label on its first frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderboardsPanel : PopUpPanel {
	
	public GameObject popupLeaderboardScoreItemPrefab;

	public GameObject scoresSection;
	
	//for victory screen
	public GameObject victoryScreenSoloItems;
	public GameObject victoryScreenMultiItems;
	public GameObject menuItems;
	public GameObject multiNextButton;
	public GameObject multiGameOverButton;
	public UILabel titleLabel;
	public UILabel loadingLabel;
	public UILabel yourScoreLabel;
	public GameObject soloRestartButton;
	public GameObject soloMenuButton;
	public GameObject soloContinueButton;
	
	private string currentMode;
	private bool soloVictory;
	private bool initialized = false;
	
	// Use this for initialization
	void Start () {
		initialized = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!initialized && loadingLabel != null) {
			loadingLabel.text = string.Empty;
			initialized = true;
		}
	}
	
	public void Launch(string mode, bool solo, bool victoryScreen) {
		currentMode = mode;
		if(victoryScreen) {
			if(solo) {
				NGUITools.Destroy(victoryScreenMultiItems);
				NGUITools.Destroy(menuItems);
				
				// One-time check, remembered in PlayerPrefsX: on round 2, if no character has a
				// single unlocked attack, restart and continue are both disabled.
				if(MenuManager.getInstance().currentMenuGame.round == 2 && !PlayerPrefsX.GetBool("specialTutoCase", false)) {
					PlayerPrefsX.SetBool("specialTutoCase", true);
					bool oneOfThemIsUnlocked = false;
					foreach(KeyValuePair<string, PlayerCharacter> kvp in PlayerParameters.getInstance().charactersDict) {
						foreach(PlayerAttack attack in kvp.Value.attackList) {
							if(attack.statusLocked == PlayerParameters.EStatusLocked.Unlocked) {
								oneOfThemIsUnlocked = true;
								break;
							}
						}
						if(oneOfThemIsUnlocked) {
							break;
						}
					}
					
					if(!oneOfThemIsUnlocked) {
						DisableButton(soloContinueButton);
						DisableButton(soloRestartButton);
					}
				}
				
				// Solo mode must be a round number as text; round 3 reads roundLists[2], and
				// int.Parse throws on anything else.
				int round = int.Parse(mode);
				int bronzeScore = GameParameters.GetInstance().roundLists[round - 1].bronzeScore;
				long bestScore = PlayerParameters.getInstance().getBestScoreSoloForFloor(mode);
				// A just-unlocked chapter takes priority and disables menu and restart; otherwise
				// continue is disabled while the best score is below this round's bronze score.
				if(PlayerParameters.getInstance().GetJustUnlockedChapter() > 0) {
					DisableButton(soloMenuButton);
					DisableButton(soloRestartButton);
				}
				else if(bestScore < bronzeScore) {
					DisableButton(soloContinueButton);
				}
			}
			else {
				NGUITools.Destroy(victoryScreenSoloItems);
				NGUITools.Destroy(menuItems);
				
				// On the game-over scene the next button is removed; anywhere else the game-over
				// button is removed.
				if(MenuManager.getInstance().menuState == MenuManager.EMenuState.GameOverScene) {
					NGUITools.Destroy(multiNextButton);
				}
				else {
					NGUITools.Destroy(multiGameOverButton);
				}
			}
		}
		else {
			NGUITools.Destroy(victoryScreenSoloItems);
			NGUITools.Destroy(victoryScreenMultiItems);
		}
		
		FillScores();
	}
	
	/// <summary>
	/// One row per entry of the board of currentMode, stacked downward from the best score.
	/// </summary>
	private void FillScores() {
		float yTotal = 0.0f;
		foreach(object score in OnlineScoreManager.instance.GetSortedScores(currentMode)) {
			Dictionary<string, object> scoreElement = (Dictionary<string, object>)score;
			// Entries without a display name show "???"; a row counts as the player's own when its
			// name equals the localized "me" label.
			string pseudo = scoreElement.ContainsKey("displayname") ? (string)scoreElement["displayname"] : "???";
			bool isMe = pseudo.CompareTo(Localization.instance.Get("main_menu_game_item_me")) == 0;
			GameObject go = NGUITools.AddChild(scoresSection, popupLeaderboardScoreItemPrefab);
			// Score must be a numeric string and the "character" key must exist, otherwise the
			// cast, the lookup or long.Parse throws.
			go.GetComponent<PopupLeaderboardScoreItem>().Init(pseudo, long.Parse((string)scoreElement["score"]), (string)scoreElement["character"], isMe);
			go.transform.localPosition = new Vector3(0.0f, yTotal, 0.0f);
			// Each row starts where the previous one ended, so rows 30 high land at 0, -30 and
			// -60.
			yTotal -= NGUIMath.CalculateRelativeWidgetBounds(go.transform).size.y;
		}
	}
	
	private void DisableButton(GameObject button) {
		button.GetComponentInChildren<UISprite>().spriteName = "btLarge_Disabled";
		
		button.GetComponent<UIImageButton>().normalSprite = "btLarge_Disabled";
		button.GetComponent<UIImageButton>().hoverSprite = "btLarge_Disabled";
		
		button.GetComponent<BoxCollider>().enabled = false;
	}
}
