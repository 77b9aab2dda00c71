/*
 * Hosts every pop-up. Start reads the pop-up type from MenuManager, loads the matching prefab from
 * Resources/PopUpPanels under anchor and runs the setup for cross promotion and leaderboards.
 * Button presses arrive here through PopUpPanel: each raises OnPopUpClosed with the pressed
 * button, then runs a type-specific action, mostly closing through MenuManager. The FromSubPopUp
 * methods only raise the event and close nothing. Callers set informationKey and informationParam
 * before opening; the information and loading panels clear them after reading.
 */
using UnityEngine;

public class PopUpMainPanel : MonoBehaviour {
	
	public delegate void PopUpEvents(EPopUpButtonType button);
    public delegate void PopUpEventsWithArgument(string argument);
	
	public enum EPopUpType
	{
		DeleteGameConfirmation,
		Appirater,
		NewAppVersion,
		CrossPromo,
		Leaderboards,
		DisplayNameChoice,
		BetaTest,
		NoSynchAppVersion,
		CharacterSelection,
		Information,
		ResetGameConfirmation,
		Loading,
		QuitGameConfirmation,
		CancelRescue,
		GPGSNotConnected,
		Language,
		NoPopUp
	}
	
	public enum EPopUpButtonType
	{
		Validate,
		Cancel,
		ThirdButton,
		FourthButton,
		Max
	}
	
	/// <summary>
	/// These events are static, so listeners stay attached across pop-ups until they remove
	/// themselves.
	/// </summary>
	public static event PopUpEvents OnPopUpClosed;
    public static event PopUpEventsWithArgument OnFriendChosen;
    public static event PopUpEventsWithArgument OnFriendNotChosen;
	public static event PopUpEventsWithArgument OnCharacterChosen;
    public static event PopUpEventsWithArgument OnNewDisplayName;
	
	public GameObject anchor;
	public GameObject panelObject;
	
	public static string informationKey = string.Empty;
	public static string informationParam = string.Empty;
	
	// Use this for initialization
	void Start () {
		// Instanciate the panel
		string prefabName = GetPrefabName(MenuManager.getInstance().popUpType);
		if (string.IsNullOrEmpty(prefabName))
		{
			Debug.Log("WARNING: pop up panel " + MenuManager.getInstance().popUpType.ToString() + " was not found!!!");
		}
		
		GameObject prefabObject = Resources.Load("PopUpPanels/" + prefabName) as GameObject;
		if(prefabObject == null)
		{
			Debug.Log("WARNING: prefab object for pop up " + MenuManager.getInstance().popUpType.ToString() + " was not found!!!");

		}
		
		// AddChild parents the instance under anchor; PopUpPanel relies on that placement to find
		// this component three levels up.
		panelObject = NGUITools.AddChild(anchor, prefabObject);

		
		
		if(panelObject == null)
		{
			Debug.Log("WARNING: panel object for pop up " + MenuManager.getInstance().popUpType.ToString() + " could not be created!!!");
		}
		
		panelObject.transform.localPosition = new Vector3(0.0f, 0.0f, -101.0f);
		
		// Specifics
		switch(MenuManager.getInstance().popUpType)
		{
			case EPopUpType.CrossPromo:
			{
				CrossPromoPanel crossPromoPanel = panelObject.GetComponent<CrossPromoPanel>();
				crossPromoPanel.Init();
			}
			break;
			case EPopUpType.Leaderboards:
			{
				// On the main menu the multiplayer board opens without victory items. In game, the
				// current game's mode chooses between the solo round board and the multiplayer
				// board, both as victory screens. The game-over scene always shows the multiplayer
				// victory screen.
				if(MenuManager.getInstance().menuState == MenuManager.EMenuState.MainMenuScene)
				{
					LeaderboardsPanel leaderboardsPanel = panelObject.GetComponent<LeaderboardsPanel>();
					leaderboardsPanel.Launch("SCORE_MULTI", false, false);
				}
				else if(MenuManager.getInstance().menuState == MenuManager.EMenuState.IngameScene)
				{
					MenuGame currentGame = MenuManager.getInstance().currentMenuGame;
					if(currentGame != null)
					{
						if(currentGame.mode == MenuGame.EMenuGameMode.Solo)
						{
							LeaderboardsPanel leaderboardsPanel = panelObject.GetComponent<LeaderboardsPanel>();
							leaderboardsPanel.Launch(currentGame.round.ToString(), true, true);
						}
						else if(currentGame.mode == MenuGame.EMenuGameMode.Multi)
						{
							LeaderboardsPanel leaderboardsPanel = panelObject.GetComponent<LeaderboardsPanel>();
							leaderboardsPanel.Launch("SCORE_MULTI", false, true);
						}
					}
				}
				else if(MenuManager.getInstance().menuState == MenuManager.EMenuState.GameOverScene)
				{
					//display the multiplayer leaderboard
					LeaderboardsPanel leaderboardsPanel = panelObject.GetComponent<LeaderboardsPanel>();
					leaderboardsPanel.Launch("SCORE_MULTI", false, true);
				}
			}
			break;
			default:
			{
				
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns the prefab name for the pop-up type; only NoPopUp falls to the empty string, which
	/// Start merely logs.
	/// </summary>
	private string GetPrefabName(EPopUpType type)
	{
		switch(MenuManager.getInstance().popUpType)
		{
			case EPopUpType.DeleteGameConfirmation:
			{
				return "RemoveGameConfirmationPanel";
			}
			break;
			
			case EPopUpType.CrossPromo:
			{
				return "CrossPromoPanel";
			}
			break;
			
			case EPopUpType.NewAppVersion:
			{
				return "NewAppVersionPanel";
			}
			break;
			
			case EPopUpType.Appirater:
			{
				return "AppiraterPanel";
			}
			break;
			
			case EPopUpType.Leaderboards:
			{
				return "LeaderboardsPanel";
			}
			break;
			
			case EPopUpType.DisplayNameChoice:
			{
				return "DisplayNameChoicePanel";
			}
			break;
			
			case EPopUpType.BetaTest:
			{
				return "BetaTestPopUpPanel";
			}
			break;
			
			case EPopUpType.NoSynchAppVersion:
			{
				return "NoSynchAppVersionPanel";
			}
			break;
			
			case EPopUpType.CharacterSelection:
			{
				return "CharacterSelectionPanel";
			}
			break;
			
			case EPopUpType.Information:
			{
				return "InformationPanel";
			}
			break;
			
			case EPopUpType.ResetGameConfirmation:
			{
				return "ResetPPConfirmationPanel";
			}
			break;
			
			case EPopUpType.Loading:
			{
				return "LoadingPanel";
			}
			break;
			
			case EPopUpType.QuitGameConfirmation:
			{
				return "QuitGameConfirmation";
			}
			break;
			
			case EPopUpType.CancelRescue:
			{
				return "CancelRelayConfirmationPanel";
			}
			break;
			
			case EPopUpType.GPGSNotConnected:
			{
				return "GPGSNotConnectedPanel";
			}
			break;

			case EPopUpType.Language:
			{
				return "LanguagePanel";
			}
			break;

			default:
			{
				return string.Empty;
			}
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Raises the validate event without closing anything; closing is left to the listeners or the
	/// caller.
	/// </summary>
	public static void OnValidateFromSubPopUp()
	{
		if(OnPopUpClosed != null)
		{
			OnPopUpClosed(EPopUpButtonType.Validate);
		}
	}
	
	/// <summary>
	/// Listeners hear the validation before the type-specific action below, so they run while the
	/// pop-up is still open.
	/// </summary>
	public void OnValidateButtonPressed()
	{
		if(OnPopUpClosed != null)
		{
			OnPopUpClosed(EPopUpButtonType.Validate);
		}
		
		switch(MenuManager.getInstance().popUpType)
		{
			case EPopUpType.Appirater:
			{
				MenuManager.getInstance().ClosePopUp();
			
				Appirater.RateApp();
			}
			break;
			
			// Both version pop-ups close first and then send the player to the same download link.
			case EPopUpType.NewAppVersion:
			{
				MenuManager.getInstance().ClosePopUp();
			
				Application.OpenURL(Tweakables.appDownloadLink);
			}
			break;
			
			case EPopUpType.CrossPromo:
			{
				MenuManager.getInstance().ClosePopUp();
			
				Application.OpenURL((string)JsonDownloader.instance.crossPromoDict["validateLink"]);
			}
			break;
			
			case EPopUpType.DisplayNameChoice:
			{
				// Only a non-empty username is announced; the pop-up closes either way.
				DisplayNameChoicePanel displayChoicePanel = panelObject.GetComponent<DisplayNameChoicePanel>();
				if(!displayChoicePanel.username.Equals(string.Empty)) {
					if(OnNewDisplayName != null)
	                {
	                    OnNewDisplayName(displayChoicePanel.username);
	                }
				}
				
				MenuManager.getInstance().ClosePopUp();
			}
			break;
			
			case EPopUpType.BetaTest:
			{
				Debug.Log("Open beta test survey!");
				
				// Builds the survey link by appending the escaped cloud email, when there is one,
				// and a label for the current game's mode as query parameters.
				string surveyUrl = Tweakables.betaTestFormLink;
				string email = PlayerParameters.getInstance().getCloudBuilderEmail();
				if(!string.IsNullOrEmpty(email)) {
					surveyUrl += "&entry_27=" + System.Uri.EscapeDataString(email);
				}
				MenuGame currentGame = MenuManager.getInstance().currentMenuGame;
				if(currentGame != null) {
					if(currentGame.mode == MenuGame.EMenuGameMode.Multi) {
						surveyUrl += "&entry_23=Combo+Crew+Mode";
					}
					else if(currentGame.mode == MenuGame.EMenuGameMode.Solo) {
						surveyUrl += "&entry_23=King+of+the+Tower";
					}
				}

				Application.OpenURL(surveyUrl);
				MenuManager.getInstance().ClosePopUp();
			}
			break;
			
			case EPopUpType.NoSynchAppVersion:
			{
				MenuManager.getInstance().ClosePopUp();
			
				Application.OpenURL(Tweakables.appDownloadLink);
			}
			break;
			
			// Quitting does not close the pop-up first.
			case EPopUpType.QuitGameConfirmation:
			{
				Debug.Log("Quit application.");
				Application.Quit();
			}
			break;
			
			default:
			{
				// Every other type, including Language and Information, just closes.
				MenuManager.getInstance().ClosePopUp();
			}
			break;
		}
	}
	
	public static void OnCancelFromSubPopUp()
	{
		if(OnPopUpClosed != null)
		{
			OnPopUpClosed(EPopUpButtonType.Cancel);
		}
	}
	
	/// <summary>
	/// Same order as validation: listeners first, then the type's action. Character selection
	/// cancels by reporting an empty character.
	/// </summary>
	public void OnCancelButtonPressed()
	{
		if(OnPopUpClosed != null)
		{
			OnPopUpClosed(EPopUpButtonType.Cancel);
		}
		
		switch(MenuManager.getInstance().popUpType)
		{
			case EPopUpType.Appirater:
			{
				MenuManager.getInstance().ClosePopUp();
			}
			break;
			
			case EPopUpType.CharacterSelection:
			{
				CharacterChosen(string.Empty);
			}
			break;

			default:
			{
				MenuManager.getInstance().ClosePopUp();
			}
			break;
		}
	}
	
	/// <summary>
	/// The third and fourth relays mirror the validate one, each with its own button type.
	/// </summary>
	public static void OnThirdButtonFromSubPopUp()
	{
		if(OnPopUpClosed != null)
		{
			OnPopUpClosed(EPopUpButtonType.ThirdButton);
		}
	}
	
	public void OnThirdButtonPressed()
	{
		if(OnPopUpClosed != null)
		{
			OnPopUpClosed(EPopUpButtonType.ThirdButton);
		}
		
		switch(MenuManager.getInstance().popUpType)
		{
			case EPopUpType.Appirater:
			{
				Appirater.DontAskAgain();
				MenuManager.getInstance().ClosePopUp();
			}
			break;

			default:
			{
				MenuManager.getInstance().ClosePopUp();
			}
			break;
		}
	}

	public static void OnFourthButtonFromSubPopUp()
	{
		if(OnPopUpClosed != null)
		{
			OnPopUpClosed(EPopUpButtonType.FourthButton);
		}
	}
	
	public void OnFourthButtonPressed()
	{
		if(OnPopUpClosed != null)
		{
			OnPopUpClosed(EPopUpButtonType.FourthButton);
		}
		
		// On the fourth button every type simply closes.
		switch(MenuManager.getInstance().popUpType)
		{
			default:
			{
				MenuManager.getInstance().ClosePopUp();
			}
			break;
		}
	}
	
    /// <summary>
    /// Relays a chosen friend to the OnFriendChosen listeners; nothing happens when there are none.
    /// </summary>
    public static void FriendChosen(string friendName)
    {
        if (OnFriendChosen != null)
        {
            OnFriendChosen(friendName);
        }
    }

    /// <summary>
    /// Reports that no friend was chosen as an empty string.
    /// </summary>
    public static void FriendNotChosen()
    {
		if (OnFriendNotChosen != null)
        {
            OnFriendNotChosen(string.Empty);
        }
    }

	public static void CharacterChosen(string character)
	{
		// The pop-up closes before listeners are told, and only when at least one listener is
		// subscribed.
		if (OnCharacterChosen != null)
		{
            MenuManager.getInstance().ClosePopUp();
			OnCharacterChosen(character);
		}
	}
}
