/*
 * Runs the end-of-round screen as a state machine that shows the score, medal, challenges,
 * message, lost and leaderboard steps in turn, then loads the next scene. Start records the
 * round's result: currencies, best scores, chapter and secret-attack unlocks for solo, the round
 * count and saves for multi. It then calls OnNext once to leave the init state. Each later OnNext
 * call, from panel buttons or popup-closed callbacks, hides the current panel and picks the next
 * state from the game's mode, state and health. Finish and Finished close the flow by reporting
 * the game to the games manager, saving, and changing scene according to nextChoice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VictoryScreen : MonoBehaviour
{
	/// <summary>
	/// Panels shown one at a time by OnNext; Start hides all of them before the first step.
	/// </summary>
	public GameObject                           scorePanel;
	public GameObject                           medalPanel;
	public GameObject                           challengesPanel;
	public GameObject                           messagePanel;
	public GameObject                           lostPanel;
	public GameObject                           soloContinuePanel;
	/// <summary>
	/// Backdrop hidden while the leaderboards popup is open and shown again when it closes.
	/// </summary>
	public GameObject                           darkBg;
	
	/// <summary>
	/// Where Finished sends a solo player: the next floor, a reload, the tower menu, the main menu
	/// or the ToBeContinued scene.
	/// </summary>
	public enum EVictoryScreenNext
	{
		next = 0,
		restart,
		quit,
        quitToMain,
        toBeContinued
	}
	
	/// <summary>
	/// Guards the one-time preparation in Update so MedalPanel.Prepare runs at most once per
	/// screen.
	/// </summary>
	private bool                                preparedPawns                       					= false;
	/// <summary>
	/// Text from OnMessageWritten, copied into the game's message field by Finished.
	/// </summary>
	private string                              message                           						= string.Empty;
	/// <summary>
	/// Friend from OnFriendChosen; when not empty, Finished uses it as the relay player for a multi
	/// game.
	/// </summary>
	private string                              chosenFriend                        					= string.Empty;
	/// <summary>
	/// Best score held before this round's result is recorded, so a later check can tell whether
	/// this round crossed the goal for the first time.
	/// </summary>
	public long                                 currentBestScore                    					= 0;
	/// <summary>
	/// Current step of the flow; OnNext reads it to decide which panel to close and which to open.
	/// </summary>
	private EVictoryScreenState  				state;
	/// <summary>
	/// Set by the button handlers and by Start or the leaderboards step; read only by Finished for
	/// solo games and by the multi continue case.
	/// </summary>
	public EVictoryScreenNext 					nextChoice;
	
	/// <summary>
	/// When ticked, Update reruns Start with isTesting set and then clears the flag.
	/// </summary>
	public bool									test;
	private bool								_isTesting;
	
	/// <summary>
	/// Steps of the flow; refill, rescue and soloContinue have no transition into them in OnNext.
	/// </summary>
	private enum EVictoryScreenState
    {
        init			= 0,
        score			= 1,
        medal			= 2,
        refill			= 3,
        challenges		= 4,
        leaderboards	= 5,
        rescue			= 6,
        message			= 7,
        lost			= 8,
        soloContinue	= 9,
        newChapter		= 10
    };
	
	/// <summary>
	/// GUIManager serves as the marker that the shared managers exist; without it, the Managers
	/// prefab is loaded from Resources and instantiated before Start uses the singletons.
	/// </summary>
	void Awake()
	{
		if(GameObject.FindObjectOfType(typeof(GUIManager)) as GUIManager == null)
		{
			UnityEngine.Object preloadManagers = Resources.Load("Managers/Managers");
			Instantiate(preloadManagers);
		}
	}
	
	void Start()
	{
		// With no current game, a solo game in the Continue state is built and registered (the
		// multi branch is off because its flag is false), and isTesting is set so no rewards or
		// saves happen below.
		MenuGame menuGame = MenuManager.getInstance().currentMenuGame;
		
		if(menuGame == null)
		{
			bool buildVictoryMulti = false;
			bool buildVictorySolo = true;
			if(buildVictoryMulti)
			{
				menuGame = new MenuGame("dolph", MenuGame.EMenuGameMode.Multi);
				menuGame.state = MenuGame.EMenuGameState.Relay;
				menuGame.currentHealth = 35;
				menuGame.currentHealthMax = 45;
				menuGame.otherCharacter = "parker";
				menuGame.otherHealth = 5;
				menuGame.otherHealthMax = 45;
				menuGame.score = 364894;
				menuGame.relayPlayer = "Tartenpion";
				menuGame.round = 1;
				menuGame.owner = "Gerard";
				MenuManager.getInstance().currentMenuGame = menuGame;
			}
			else if(buildVictorySolo)
			{
				menuGame = new MenuGame("dolph", MenuGame.EMenuGameMode.Solo);
				menuGame.state = MenuGame.EMenuGameState.Continue;
				menuGame.currentHealth = 35;
				menuGame.currentHealthMax = 45;
				menuGame.otherCharacter = "parker";
				menuGame.otherHealth = 5;
				menuGame.otherHealthMax = 45;
				menuGame.score = 364894;
				menuGame.relayPlayer = "Tartenpion";
				menuGame.round = 1;
				menuGame.owner = "Gerard";
				MenuManager.getInstance().currentMenuGame = menuGame;
			}
			isTesting = true;
		}
		
		menuGame.message = string.Empty;
		
		// Relay data is cleared for every state other than Relay, and the skin is stored as the
		// owner's; in a relay it is stored as the relay player's skin instead.
		if(menuGame.state != MenuGame.EMenuGameState.Relay)
		{
			menuGame.relayPlayer = string.Empty;
			menuGame.otherCharacter = string.Empty;
			menuGame.newOtherCharacter = string.Empty;
			menuGame.refilledLife = 0;
			menuGame.refillScore = 0;
			menuGame.relayPlayerSkin = string.Empty;
			menuGame.ownerSkin = PlayerParameters.getInstance().GetCurrentSkinForCharacter(menuGame.GetEffectivelyPlayedCurrentCharacter());
		}
		else
		{
			menuGame.relayPlayerSkin = PlayerParameters.getInstance().GetCurrentSkinForCharacter(menuGame.GetEffectivelyPlayedCurrentCharacter());
		}
		
		menuGame.message = string.Empty;
		
		// All panels start hidden so that OnNext's init step shows exactly one.
		NGUITools.SetActive(scorePanel, false);
		NGUITools.SetActive(medalPanel, false);
		NGUITools.SetActive(challengesPanel, false);
		NGUITools.SetActive(messagePanel, false);
		NGUITools.SetActive(lostPanel, false);
		NGUITools.SetActive(soloContinuePanel, false);
		
		state = EVictoryScreenState.init;
		
		// A loss forces health to zero; otherwise the player pawn's remaining hp is used, and this
		// health value decides every later branch.
		if(GUIManager.GetInstance().menuState == GUIManager.MenuState.GameLose)
		{
			menuGame.currentHealth = 0;
		}
		else
		{
			menuGame.currentHealth = PawnManager.GetInstance().GetPlayerPawn().hp;
		}
		
		if(!isTesting)
		{
			// A surviving player gets the earned coins and fists whatever the mode.
			if(menuGame.currentHealth > 0)
			{
				long gameScore = ScoreManager.GetInstance().scoreTotal;
				int coins = ScoreManager.GetInstance().earnedCoins;
				PlayerParameters.getInstance().addMoneyCoin(coins);
				int fists = ScoreManager.GetInstance().earnedPaddos;
				PlayerParameters.getInstance().addMoneyFist(fists);
				if(menuGame.mode == MenuGame.EMenuGameMode.Solo)
				{
					// Solo keeps a running score on the game, while the best-score check below
					// compares only this round's gameScore with the stored best for the floor.
					menuGame.score += gameScore;
					GameEventManager.SetScoreVictorySolo(menuGame.score,menuGame.round);
					currentBestScore = PlayerParameters.getInstance().getBestScoreSoloForFloor(menuGame.round);
					if(gameScore > currentBestScore)
					{
						PlayerParameters.getInstance().setBestScoreForFloor(gameScore, menuGame.round,menuGame.GetEffectivelyPlayedCurrentCharacter(), true);
					}
					if(ScoreManager.GetInstance().perfectFlow)
					{
						PlayerParameters.getInstance().PerfectFlow(menuGame.round);
					}
					
					int floor = menuGame.round;
					// The floor is one-based and roundLists is zero-based, so floor 3 reads
					// roundLists[2]; its bronze score is the goal for unlocking.
					long goal  = (long)GameParameters.GetInstance().roundLists[floor-1].bronzeScore;
					// Read after the possible best-score update above, so a record set this round
					// already counts here.
					long record  = PlayerParameters.getInstance().getBestScoreSoloForFloor(floor);
					
					int chapterCount = 0;
					// chapterCount ends as the one-based position of the chapter whose chEnd
					// equals this floor; the loop breaks there, and floors that end no chapter
					// change nothing.
					foreach(Dictionary<string, object> chapter in GameParameters.GetInstance().chaptersSettings)
					{
						chapterCount++;
						int chEnd		= (int)((long)(chapter["chEnd"]));
						
						if(chEnd == floor)
						{
							if(record >= goal)
							{
								// Once the floor's record meets the goal, every secret attack
								// whose reveal chapter is this chapter becomes Locked, which makes
								// it visible but not owned, and is saved at once.
								foreach(KeyValuePair<string, PlayerCharacter> character in PlayerParameters.getInstance().charactersDict)
								{
									foreach(PlayerAttack attack in character.Value.attackList)
									{
										if( attack.statusLocked == PlayerParameters.EStatusLocked.Secret && attack.revealConditionChapter == chapterCount )
										{
											HiddenRewardsManager.instance.UnlockedAttack(attack.attackName, character.Key);
											attack.statusLocked = PlayerParameters.EStatusLocked.Locked;
											PlayerParameters.getInstance().Save();                                        
										}
									}
								}

								// True when the chapter is the last entry in chaptersSettings.
								bool isLastLevel = chapterCount == GameParameters.GetInstance().chaptersSettings.Count;

								// A chapter unlocks only when this round reaches the goal and the
								// earlier best did not. Example: goal 4000, earlier best 3000,
								// gameScore 4500 in chapter 1 unlocks chapter 2 and CC mode; a
								// replay that scores 5000 unlocks nothing new.
								if(gameScore >= goal && currentBestScore < goal)
	                            {
									if(!isLastLevel)
									{
	                                	PlayerParameters.getInstance().PlayerJustUnlockedChapter(chapterCount + 1);
	                                
		                                if(chapterCount == 1)
		                                {
		                                    PlayerParameters.getInstance().PlayerJustUnlockedCCMode();
		                                }
									}
	                            }

								// Finishing the last chapter with a record at or above the goal
								// sets toBeContinued, which OnContinue keeps and Finished turns
								// into the ToBeContinued scene.
								if(isLastLevel)
								{
									nextChoice = EVictoryScreenNext.toBeContinued;
								}
							}

							break;
						}
					}

					// A first gold medal on a floor listed in the Tweakables trigger levels flags
					// the rating prompt; a floor already won in gold does not.
					int goldGoal  = (int)GameParameters.GetInstance().roundLists[floor-1].goldScore;
					if(gameScore >= goldGoal)
					{
						if(!HiddenRewardsManager.instance.HasPlayerWonGoldMedal(menuGame.round) && Tweakables.appiraterGoldMedalTriggerLevels.Contains(menuGame.round))
						{
							PlayerParameters.getInstance().AppiraterShouldBeShown();
						}
					}
                }
                else
                {
                    // Multi and duo games move to the next round here, before scores are posted,
                    // so the best floor recorded is the round about to be played.
                    menuGame.round++;

                    if (menuGame.mode == MenuGame.EMenuGameMode.Multi)
                    {
                        menuGame.score += gameScore;
						// Multi compares the game's cumulative score, not this round's, with the
						// best multi score.
						currentBestScore = PlayerParameters.getInstance().getBestScoreForMulti();
						GameEventManager.SetScoreVictoryMulti(menuGame.score,menuGame.round);
                        if (menuGame.score > currentBestScore)
                        {
                            PlayerParameters.getInstance().setBestScoreForMulti(menuGame.score, menuGame.GetEffectivelyPlayedCurrentCharacter());
                        }
                        
                        PlayerParameters.getInstance().SetBestFloorMulti(menuGame.round);

                        BoostersManager.GetInstance().ConsumeUsedItems();
                    }
                    
                    PlayerParameters.getInstance().saveGame(menuGame);
                }
				
				PlayerParameters.getInstance().Save();
	        }
	        else if(menuGame.mode == MenuGame.EMenuGameMode.Multi)
	        {
		        if (menuGame.state == MenuGame.EMenuGameState.Relay)
		        {
			         menuGame.state = MenuGame.EMenuGameState.Lost;
		        }

		        PlayerParameters.getInstance().saveGame(menuGame);
	            PlayerParameters.getInstance().Save();
	
	        }
		}
		else
		{
			// While isTesting, the score manager gets fixed values so the panels have something to
			// display.
			ScoreManager.GetInstance().score = 240589;
			ScoreManager.GetInstance().earnedCoins = 140;
			ScoreManager.GetInstance().earnedPaddos = 3;
			ScoreManager.GetInstance().scoreTotal = 249589;
		}
		
        // Leaves the init state: the first panel opens right away instead of waiting for a button.
        OnNext();
	}

	public bool isTesting
	{
		get
		{
			return _isTesting;
		}
		set
		{
			_isTesting = value;
		}
	}

	void Update()
	{
		if(test)
		{
			isTesting = true;
			Start();
			test = false;
		}
		
		// Runs once on the first frame; the empty first branch leaves relay, won and duo games
		// with another character unprepared, and only a solo game with health left gets its medal
		// panel prepared.
		if(!preparedPawns)
		{
			MenuGame menuGame = MenuManager.getInstance().currentMenuGame;
			
			if(menuGame != null && (menuGame.state == MenuGame.EMenuGameState.Relay || menuGame.state == MenuGame.EMenuGameState.Won || menuGame.mode == MenuGame.EMenuGameMode.Duo) && menuGame.GetEffectivelyPlayedOtherCharacter() != null && menuGame.GetEffectivelyPlayedOtherCharacter().CompareTo(string.Empty) != 0)
			{
			}
			else if(menuGame != null && menuGame.mode == MenuGame.EMenuGameMode.Solo && menuGame.currentHealth > 0)
			{
				medalPanel.GetComponent<MedalPanel>().Prepare();
			}
			
			preparedPawns = true;
		}
	}

    public void OnNext()
    {
		// Advances the flow by one step: it hides the panel of the current state, sets the next
		// state and shows its panel, or calls Finish when nothing is left to show.
		MenuGame menuGame = MenuManager.getInstance().currentMenuGame;
		
		switch(state)
		{
		case EVictoryScreenState.init:
			// Without a current game the screen stays in init and shows nothing.
			if(menuGame == null)
			{
				return;
			}
			else
			{
				if(menuGame.currentHealth > 0)
				{
					state = EVictoryScreenState.score;
					NGUITools.SetActive(scorePanel, true);
					scorePanel.GetComponent<ScorePanel>().Begin();
				}
				else if(menuGame.mode == MenuGame.EMenuGameMode.Multi)
				{
					state = EVictoryScreenState.challenges;
					NGUITools.SetActive(challengesPanel, true);
					challengesPanel.GetComponent<ChallengesPanel>().Begin();
				}
				else if(menuGame.mode == MenuGame.EMenuGameMode.Duo && menuGame.currentHealth <= 0 && menuGame.otherHealth > 0)
				{
					state = EVictoryScreenState.message;
					NGUITools.SetActive(messagePanel, true);
				}
				else
				{
					state = EVictoryScreenState.lost;
					NGUITools.SetActive(lostPanel, true);
				}
			}
		break;
			
		case EVictoryScreenState.score:
			NGUITools.SetActive(scorePanel, false);
			
			if(menuGame.mode == MenuGame.EMenuGameMode.Solo)
			{
				state = EVictoryScreenState.medal;
				NGUITools.SetActive(medalPanel, true);
				medalPanel.GetComponent<MedalPanel>().Begin();
			}
			else if (menuGame.mode == MenuGame.EMenuGameMode.Multi && menuGame.owner.CompareTo(PlayerParameters.getInstance().getCloudBuilderLogin()) == 0)
			{
				state = EVictoryScreenState.challenges;
                if (isTesting)
                {
                    OnNext();
                }
                else
                {
                    NGUITools.SetActive(challengesPanel, true);
                    challengesPanel.GetComponent<ChallengesPanel>().Begin();
                }
			}
			else if(menuGame.mode == MenuGame.EMenuGameMode.Multi && (menuGame.state == MenuGame.EMenuGameState.Relay || menuGame.state == MenuGame.EMenuGameState.Won) && menuGame.GetEffectivelyPlayedOtherCharacter() != null && menuGame.GetEffectivelyPlayedOtherCharacter().CompareTo(string.Empty) != 0)
			{
				state = EVictoryScreenState.message;
				NGUITools.SetActive(messagePanel, true);
			}
			else
			{
				state = EVictoryScreenState.challenges;
                if (isTesting)
                {
                    OnNext();
                }
                else
                {
                    NGUITools.SetActive(challengesPanel, true);
                    challengesPanel.GetComponent<ChallengesPanel>().Begin();
                }
			}
		break;

        case EVictoryScreenState.medal:
            NGUITools.SetActive(medalPanel, false);
            state = EVictoryScreenState.challenges;
            NGUITools.SetActive(challengesPanel, true);
            challengesPanel.GetComponent<ChallengesPanel>().Begin();
            break;
			
		case EVictoryScreenState.challenges:
			if(!isTesting)
			{
				NGUITools.SetActive(challengesPanel, false);
			}
			// Relay, lost, won or duo games with any health left end on the message step, a multi
			// player with no health gets the lost panel, and everyone else sees leaderboards.
			if(menuGame.state == MenuGame.EMenuGameState.Relay || menuGame.state == MenuGame.EMenuGameState.Lost || menuGame.state == MenuGame.EMenuGameState.Won || (menuGame.mode == MenuGame.EMenuGameMode.Duo && (menuGame.currentHealth > 0 || menuGame.otherHealth > 0)))
			{
				state = EVictoryScreenState.message;
				NGUITools.SetActive(messagePanel, true);
			}
			else if(menuGame.mode == MenuGame.EMenuGameMode.Multi && menuGame.currentHealth <= 0)
			{
				state = EVictoryScreenState.lost;
				NGUITools.SetActive(lostPanel, true);
			}
			else
			{
				state = EVictoryScreenState.leaderboards;
				// Subscribed before the popup opens, so its close is always caught; the handler
				// removes itself.
				PopUpMainPanel.OnPopUpClosed += OnLeaderboardsPopUpClosed;
				MenuManager.getInstance().OpenPopUp(PopUpMainPanel.EPopUpType.Leaderboards);
				darkBg.SetActive(false);
			}
		break;

		case EVictoryScreenState.leaderboards:
			if(menuGame.mode == MenuGame.EMenuGameMode.Solo)
			{
				// A chapter recorded as just unlocked gets an information popup naming it and then
				// the newChapter step; chapter 2 sends the player to the main menu and later
				// chapters to the tower menu.
				int chapter = PlayerParameters.getInstance().GetJustUnlockedChapter();
				if(chapter > 0)
				{
					state = EVictoryScreenState.newChapter;

					if(chapter == 2)
					{
						nextChoice = EVictoryScreenNext.quitToMain;
					}
					else
					{
						nextChoice = EVictoryScreenNext.quit;
					}

					PopUpMainPanel.informationKey = "chapter_unlocked";
					// chaptersSettings is zero-based, so chapter 2 reads entry 1, and its name
					// builds the localization key chapter_name_ followed by that name.
					string chapterName = (string)((Dictionary<string, object>)GameParameters.GetInstance().chaptersSettings[chapter - 1])["name"];
					PopUpMainPanel.informationParam = Localization.instance.Get("chapter_name_" + chapterName);
					MenuManager.getInstance().OpenPopUp(PopUpMainPanel.EPopUpType.Information);
					PopUpMainPanel.OnPopUpClosed += OnNewChapterSeen;
				}
				else
				{
					Finish();
				}
			}
			else
			{
				Finish();
			}
		break;
			
		case EVictoryScreenState.message:
			NGUITools.SetActive(messagePanel, false);
			Finish();
		break;

		case EVictoryScreenState.lost:
			NGUITools.SetActive(lostPanel, false);
			if(menuGame.mode == MenuGame.EMenuGameMode.Multi)
			{
				Finish();
			}
			else
			{
				// A lost solo or duo game still shows challenges after the lost panel and then
				// goes on to leaderboards.
				state = EVictoryScreenState.challenges;
				NGUITools.SetActive(challengesPanel, true);
				challengesPanel.GetComponent<ChallengesPanel>().Begin();
			}
		break;
			
		case EVictoryScreenState.soloContinue:
			NGUITools.SetActive(soloContinuePanel, false);
			Finish();
        break;

		case EVictoryScreenState.newChapter:
			Finish();
		break;
			
		}
	}
	
	public void OnFriendChosen(string friendName)
	{
		chosenFriend = friendName;
	}
	
	public void OnMessageWritten(string messageContent)
	{
		message = messageContent;
	}
	
	/// <summary>
	/// Maps the leaderboards popup buttons to continue, quit and restart; it unsubscribes first so
	/// the next popup's close does not run it again.
	/// </summary>
	public void OnLeaderboardsPopUpClosed(PopUpMainPanel.EPopUpButtonType buttonType)
	{
		darkBg.SetActive(true);
		PopUpMainPanel.OnPopUpClosed -= OnLeaderboardsPopUpClosed;
        switch(buttonType)
        {
            case PopUpMainPanel.EPopUpButtonType.Validate:
            OnContinue();
            break;

            case PopUpMainPanel.EPopUpButtonType.Cancel:
            OnQuit();
            break;
			
			case PopUpMainPanel.EPopUpButtonType.ThirdButton:
            OnRestart();
            break;
        }
	}
	
	/// <summary>
	/// Keeps toBeContinued set by Start so finishing the last chapter does not turn into next
	/// floor.
	/// </summary>
	public void OnContinue()
	{
		if (nextChoice != EVictoryScreenNext.toBeContinued)
        {
			nextChoice = EVictoryScreenNext.next;
        }
		
		OnNext();
	}
	
	public void OnRestart()
	{
		nextChoice = EVictoryScreenNext.restart;
		OnNext();
	}
	
	public void OnQuit()
	{
		nextChoice = EVictoryScreenNext.quit;
		OnNext();
	}

	
	/// <summary>
	/// Same effect as OnQuit.
	/// </summary>
	public void OnSaveAndQuitMulti()
	{
		nextChoice = EVictoryScreenNext.quit;
		OnNext();
	}

	/// <summary>
	/// Called when the chapter popup closes; with the state at newChapter, OnNext then calls
	/// Finish.
	/// </summary>
	public void OnNewChapterSeen(PopUpMainPanel.EPopUpButtonType type)
	{
		PopUpMainPanel.OnPopUpClosed -= OnNewChapterSeen;
		OnNext();
	}
	
	/// <summary>
	/// When the beta-test popup is enabled, Finished waits until that popup closes; otherwise it
	/// runs at once.
	/// </summary>
	private void Finish()
	{
		if (Tweakables.activeBetaTestPopUp)
		{
			MenuManager.getInstance().OpenPopUp(PopUpMainPanel.EPopUpType.BetaTest);
			PopUpMainPanel.OnPopUpClosed += OnBetaTestPopUpClosed;
		}
		else
		{
			Finished();
		}
	}

	private void OnBetaTestPopUpClosed(PopUpMainPanel.EPopUpButtonType buttonType)
	{
		PopUpMainPanel.OnPopUpClosed -= OnBetaTestPopUpClosed;
		Finished();
	}

	private void Finished()
	{
		// Without a current game the flow returns to the main menu without saving.
		MenuGame menuGame = MenuManager.getInstance().currentMenuGame;
		Debug.Log("Finished!");
		if(menuGame == null)
		{
			Debug.Log("Current menu game is null.");
			MenuManager.getInstance().GoToScene(MenuManager.EMenuState.MainMenuScene);
			return;
		}
		
		ChallengesManager.instance.RoundEnded();
		
		menuGame.message = message;
		
		if(menuGame.mode == MenuGame.EMenuGameMode.Solo)
		{
			// A solo game is restored to full health and its running score is cleared before
			// moving on; only next advances the round and the stored tower level, while restart
			// reloads the same round.
			menuGame.currentHealth = menuGame.currentHealthMax;
			menuGame.score = 0;
			switch(nextChoice)
			{
			case EVictoryScreenNext.next:
				menuGame.round ++;
				PlayerParameters.getInstance().SetCurrentKOTTLevel(menuGame.round);
				GameEventManager.ChangeScene("loadingScene");
			break;
				
			case EVictoryScreenNext.quit:
				MenuManager.getInstance().GoToScene(MenuManager.EMenuState.KingOfTheTowerScene);
			break;
				
			case EVictoryScreenNext.restart:
				GameEventManager.ChangeScene("loadingScene");
			break;
			case EVictoryScreenNext.quitToMain:
				MenuManager.getInstance().GoToScene(MenuManager.EMenuState.MainMenuScene);
			break;
            case EVictoryScreenNext.toBeContinued:
                MenuManager.getInstance().GoToScene(MenuManager.EMenuState.ToBeContinued);
            break;
			}
			return;
		}

		// Cleared in each branch where the game is reported lost, so only games still in progress
		// are written by saveGame.
		bool saveMultiGame = true;

        if (menuGame.currentHealth > 0)
        {
            // A surviving relay or won game is marked Won and reported as completed; a duo game or
            // a multi game with a chosen friend is sent on as a relay.
            if (menuGame.state == MenuGame.EMenuGameState.Relay || menuGame.state == MenuGame.EMenuGameState.Won)
            {
                menuGame.state = MenuGame.EMenuGameState.Won;
                MenuGamesManager.getInstance().OnGameRelayCompleted(menuGame);
            }
            else if (menuGame.mode == MenuGame.EMenuGameMode.Duo)
            {
                MenuGamesManager.getInstance().OnGameRelaySent(menuGame);
            }
            else if (menuGame.mode == MenuGame.EMenuGameMode.Multi && chosenFriend.CompareTo(string.Empty) != 0)
            {
                menuGame.relayPlayer = chosenFriend;
                MenuGamesManager.getInstance().OnGameRelaySent(menuGame);
            }
            else if (menuGame.mode == MenuGame.EMenuGameMode.Multi)
            {
                Debug.Log("Multi with next " + nextChoice);
                // A multi game with no friend chosen continues directly only when nextChoice is
                // next; any other choice saves and returns to the main menu.
                switch (nextChoice)
                {
                    case EVictoryScreenNext.next:
                        MenuGamesManager.getInstance().OnGameContinued(menuGame);
                        GameEventManager.ChangeScene("loadingScene");
                        return;
                }
            }
        }
        else if (menuGame.mode == MenuGame.EMenuGameMode.Duo)
        {
            // A lost duo game is always sent on as a relay, and is reported lost as well only when
            // the partner's health is also zero.
            MenuGamesManager.getInstance().OnGameRelaySent(menuGame);
            if (menuGame.otherHealth == 0)
            {
                MenuGamesManager.getInstance().OnGameLost(menuGame);
				saveMultiGame = false;
            }
        }
		else if(menuGame.mode == MenuGame.EMenuGameMode.Multi)
		{
			// A lost relay or already lost game ends the game; with a chosen friend a lost multi
			// game is handed to that friend, and otherwise it is lost.
			if (menuGame.state == MenuGame.EMenuGameState.Relay || menuGame.state == MenuGame.EMenuGameState.Lost)
            {
				menuGame.state = MenuGame.EMenuGameState.Lost;
                MenuGamesManager.getInstance().OnGameRelayCompleted(menuGame);
                MenuGamesManager.getInstance().OnGameLost(menuGame);
				saveMultiGame = false;
            }
			else if (chosenFriend.CompareTo(string.Empty) != 0)
			{
				menuGame.relayPlayer = chosenFriend;
				MenuGamesManager.getInstance().OnGameRelaySent(menuGame);
			}
			else
			{
				MenuGamesManager.getInstance().OnGameLost(menuGame);
				saveMultiGame = false;
			}
		}

		if (saveMultiGame)
		{
			PlayerParameters.getInstance().saveGame(menuGame);
		}
		
        // Player data is saved in every non-solo path that reaches here, whether or not the game
        // itself was saved.
        PlayerParameters.getInstance().Save();

		MenuManager.getInstance().GoToScene(MenuManager.EMenuState.MainMenuScene);
	}
}
