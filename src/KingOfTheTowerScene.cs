/*
 * Drives the tower level-select menu: a scrolling list of chapters, each holding floor items,
 * beside a preview card and a leaderboard for the selected floor. Most work is put off to Update
 * through flags: shouldReloadFloorsSection rebuilds and lays out every chapter, needsPreviewUpdate
 * refreshes the card, and shouldRestrictScrollPanelToBounds clamps the scroll panel. Floor and
 * chapter items call back into OnItemClicked, OnChapterItemClicked and OnChapterUnlocked. The
 * selected floor is saved as the current level, so the list reopens on it. A just-unlocked chapter
 * is selected first and unlocked after a short real-time delay, and until then the unlock collider
 * blocks going back.
 */
using UnityEngine;
using System.Collections.Generic;

public class KingOfTheTowerScene : MenuScene 
{
    public GameObject chapterItemPrefab;
    public GameObject FloorList;
    /// <summary>
    /// Drives the preview card, the saved current level and the floor passed to a new game. It
    /// stays null if no chapter has a reachable floor item.
    /// </summary>
    private FloorMenuItem selectedFloorMenuItem = null;
    private ChapterItem selectedChapterItem = null;
    private bool shouldRestrictScrollPanelToBounds = false;
    private bool shouldPlayLostCrownSound = false;

    public override ETransitionDirection GetTransitionDirection(MenuManager.EMenuState destScreen)
    {
        return ETransitionDirection.Up;
    }

    public UILabel floorLabel;
    public UILabel bronzeScore;
    public UILabel silverScore;
    public UILabel goldScore;
    public UISprite previewSprite;
	public UISprite bgCardSprite;
	public UISprite iconPerfect;	
	public UILabel leaderboardsLabel;
	public GameObject leaderboardPanel;
	public GameObject scoreElementPrefab;
	public GameObject scoreSection;

    public BoxCollider unlockCollider;
    /// <summary>
    /// Real time at which the just-unlocked chapter was selected, or -1 when no unlock is pending.
    /// Update unlocks the chapter once preChapterUnlockDuration seconds have passed.
    /// </summary>
    private float preChapterUnlockCounter = 0.0f;
    private float preChapterUnlockDuration = 0.5f;
    
    public UIDraggablePanel scrollPanel;
    private bool needsPreviewUpdate = true;
    private bool shouldReloadFloorsSection = true;

	void Start ()
	{
	}
    
	protected override void OnEnable()
	{
        base.OnEnable();

        // Each time the menu is shown, the next Update rebuilds the list, so saved progress is
        // read again.
        shouldReloadFloorsSection = true;
        scrollPanel.onDragFinished += OnDragFinished;

        // Cancels any unlock timer left over from an earlier visit.
        preChapterUnlockCounter = -1.0f;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();

        scrollPanel.onDragFinished -= OnDragFinished;
	}
    
    protected void Update()
    {
        if (shouldReloadFloorsSection)
        {
            // Clean existing
            ChapterItem[] chapterItems = FloorList.GetComponentsInChildren<ChapterItem>();
            foreach (ChapterItem chapterItem in chapterItems)
            {
                // Removes the previous chapter objects before all of them are created again below.
                NGUITools.Destroy(chapterItem.gameObject);
            }
            
            float yTotal = 0.0f;
            ChapterItem firstMenuItemToOpen = null;
            PlayerParameters.EStatusLocked previousChapterStatus = PlayerParameters.EStatusLocked.Unlocked;

            int currentKOTLevel = PlayerParameters.getInstance().GetCurrentKOTTLevel();
            // check if last selected level is unlocked
            if (!PlayerParameters.getInstance().IsFloorUnlocked(currentKOTLevel))
            {
                // if not go back to first KOT level
                currentKOTLevel = 1;
                // save current setting before level change so on resume game the level is ok
                PlayerParameters.getInstance().SetCurrentKOTTLevel(1);
            }

            // chapter 0 is intro
            GameObject go = NGUITools.AddChild(FloorList, chapterItemPrefab);
            go.name = "Chapter0";
            ChapterItem chapter0Script = go.GetComponent<ChapterItem>();
            Dictionary<string, object> introChapter = new Dictionary<string, object>();
            introChapter.Add("name", "intro");
            introChapter.Add("chBeginning", (long)0);
            introChapter.Add("chEnd", (long)0);
            // The intro entry has a zero floor range and is built Unlocked, without the
            // just-unlocked flag.
            chapter0Script.Init(introChapter, PlayerParameters.EStatusLocked.Unlocked, false);
            // Get updated height
            float yNew = chapter0Script.GetHeight();
            // Replace state at initial height and then offset it
            go.transform.localPosition = new Vector3(0.0f, yTotal, 0.0f);
            // Chapters stack downward: each one is placed at the running yTotal, which then drops
            // by that chapter's height. Example: an intro 80 high sits at 0, so the next chapter
            // sits at -80.
            yTotal -= yNew;

            int justUnlockedChapter = PlayerParameters.getInstance().GetJustUnlockedChapter();
            // A just-unlocked index beyond the number of configured chapters is marked as seen and
            // ignored.
            if (GameParameters.GetInstance().chaptersSettings.Count < justUnlockedChapter)
            {
                PlayerParameters.getInstance().PlayerJustSawUnlockedChapter();
                justUnlockedChapter = -1;
            }

            if (justUnlockedChapter <= 0)
            {
                // No chapter just unlocked, then hide lock button.
                NGUITools.SetActive(unlockCollider.gameObject, false);
            }

            int index = 1;
            foreach (Dictionary<string, object> chapterInfo in GameParameters.GetInstance().chaptersSettings)
            {
                GameObject chapterGO = NGUITools.AddChild(FloorList, chapterItemPrefab);
                chapterGO.name = "Chapter" + index;
                ChapterItem newChapter = chapterGO.GetComponent<ChapterItem>();
                // Each chapter's Init gets the status returned by the one before it, so lock state
                // is chained down the list starting from Unlocked. The third argument flags the
                // just-unlocked chapter, and indexes count from 1.
                previousChapterStatus = newChapter.Init(chapterInfo, previousChapterStatus, justUnlockedChapter == index);

                if (justUnlockedChapter <= 0)
                {
                    if (firstMenuItemToOpen == null)
                    {
                        int chapterIndexBeginning = (int)(long)chapterInfo["chBeginning"];
                        int chapterIndexEnding = (int)(long)chapterInfo["chEnd"];

                        // Only the first chapter whose inclusive floor range holds the current
                        // level is opened, e.g. level 12 with a range of 11 to 20.
                        if (currentKOTLevel <= chapterIndexEnding && currentKOTLevel >= chapterIndexBeginning)
                        {
                            FloorMenuItem firstItem = newChapter.OpenImmediately();
                            selectedChapterItem = newChapter;
                            if (firstItem != null)
                            {
                                OnItemClicked(firstItem);
                            }

                            newChapter.CheckCrowns();
                        }
                    }
                }
                else
                {
                    if (justUnlockedChapter == index)
                    {
                        // With an unlock pending, the new chapter is selected, its first floor is
                        // highlighted and the timer starts; the chapter is not opened here.
                        FloorMenuItem chapterFirstItem = newChapter.firstItem;
                        preChapterUnlockCounter = Time.realtimeSinceStartup;
                        selectedChapterItem = newChapter;
                        if (chapterFirstItem != null)
                        {
                            OnItemClicked(chapterFirstItem);
                        }
                    }
                }

                float chapterH = newChapter.GetHeight();
                chapterGO.transform.localPosition = new Vector3(0.0f, yTotal, 0.0f);
                yTotal -= chapterH;

                index++;
            }

            // Scrolls the panel at high spring strength so the selected chapter's top lines up
            // with the panel origin.
            SpringPanel.Begin(scrollPanel.gameObject, new Vector3(0, -selectedChapterItem.transform.localPosition.y, 0), 10000.0f);

            shouldReloadFloorsSection = false;

            // With nothing selected yet, the code first tries the selected chapter's first item,
            // or any floor item under its floors panel. Failing that, it takes the first non-empty
            // chapter in the list that has one and opens it through OnChapterItemClicked.
            if (selectedFloorMenuItem == null)
            {
                if (selectedChapterItem != null && !selectedChapterItem.isSpecialEmpty)
                {
                    FloorMenuItem firstMenuItem = selectedChapterItem.firstItem;
                    if (firstMenuItem != null)
                    {
                        selectedFloorMenuItem = firstMenuItem;
                        OnItemClicked(selectedFloorMenuItem);
                    }
                    else
                    {
                        firstMenuItem = selectedChapterItem.floorsPanel.GetComponentInChildren<FloorMenuItem>();
                        if (firstMenuItem != null)
                        {
                            selectedFloorMenuItem = firstMenuItem;
                            OnItemClicked(selectedFloorMenuItem);
                        }
                    }
                }
                else
                {
                    // Find the first chapter with floors
                    ChapterItem[] chaptersWithFloor = FloorList.GetComponentsInChildren<ChapterItem>();
                    foreach (ChapterItem chapter in chaptersWithFloor)
                    {
                        if (!chapter.isSpecialEmpty)
                        {
                            FloorMenuItem firstMenuItem = chapter.firstItem;
                            if (firstMenuItem != null)
                            {
                                selectedChapterItem = chapter;
                                OnChapterItemClicked(selectedChapterItem);

                                selectedFloorMenuItem = firstMenuItem;
                                OnItemClicked(selectedFloorMenuItem);
                                break;
                            }
                            else
                            {
                                firstMenuItem = chapter.floorsPanel.GetComponentInChildren<FloorMenuItem>();
                                if (firstMenuItem != null)
                                {
                                    selectedChapterItem = chapter;
                                    OnChapterItemClicked(selectedChapterItem);

                                    selectedFloorMenuItem = firstMenuItem;
                                    OnItemClicked(selectedFloorMenuItem);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

		    if (selectedFloorMenuItem == null)
		    {
			    Debug.Log("WARNING: selected floor menu item is null.");
                Debug.Log("Current KoT level is " + currentKOTLevel);
            }
        }

        // Runs after any rebuild, so the preview shows a selection made in that rebuild.
        if (needsPreviewUpdate)
        {
            UpdatePreview();
            needsPreviewUpdate = false;
        }
        if (shouldRestrictScrollPanelToBounds)
        {
            scrollPanel.RestrictWithinBounds(false);
            shouldRestrictScrollPanelToBounds = false;
        }
        
        // Check for the clip plane on grids
        ChapterItem[] chapterItemsWithFloors = FloorList.GetComponentsInChildren<ChapterItem>();
        // Every frame, each open or moving chapter gets two y values: the panel's y plus the
        // chapter's y, and that same sum plus the w component of the clip range.
        foreach (ChapterItem chapterItemWithFloor in chapterItemsWithFloors)
        {
            if (chapterItemWithFloor.isMoving || chapterItemWithFloor.isOpen)
            {
                Vector4 clipRange = scrollPanel.GetComponent<UIPanel>().clipRange;
                chapterItemWithFloor.HideTopAndBottom(
                    scrollPanel.transform.localPosition.y + chapterItemWithFloor.gameObject.transform.localPosition.y,
                    clipRange.w + scrollPanel.transform.localPosition.y + chapterItemWithFloor.gameObject.transform.localPosition.y);
            }
        }

        if (preChapterUnlockCounter > 0.0f)
        {
            // Real time is used, so the delay passes even when the game's time scale is zero. The
            // unlock fires once after more than preChapterUnlockDuration seconds, and then the
            // timer is cleared.
            if ((Time.realtimeSinceStartup - preChapterUnlockCounter) > preChapterUnlockDuration)
            {
                UnlockSelectedChapter();
                preChapterUnlockCounter = -1.0f;
            }
        }

        if (shouldPlayLostCrownSound)
        {
            SoundManager.TriggerMenuSound(SoundManager.MenuSoundEvent.LostCrown);
            shouldPlayLostCrownSound = false;
        }
    }

    private void UnlockSelectedChapter()
    {
        selectedChapterItem.Unlock();
    }

    public void OnChapterUnlocked()
    {
        // Hiding the unlock collider lets OnBack work again. The just-unlocked flag is cleared
        // only if it is still set.
        NGUITools.SetActive(unlockCollider.gameObject, false);

        int justUnlockedChapter = PlayerParameters.getInstance().GetJustUnlockedChapter();
        if (justUnlockedChapter > 0)
        {
            PlayerParameters.getInstance().PlayerJustSawUnlockedChapter();
        }
    }

    public void OnDragFinished()
    {
    }
    
    private void UpdatePreview()
    {
        // Refreshes the card, the score thresholds and the leaderboard from selectedFloorMenuItem.
        RoundInfo roundInfo = selectedFloorMenuItem.roundInfo;

		// texture
        previewSprite.spriteName = "bgFloorThumb_" + roundInfo.backgroundPrefabName;
	    
		floorLabel.text = string.Format(Localization.instance.Get("kot_level_name"), string.Format("{0:000}", selectedFloorMenuItem.floor));
        bronzeScore.text = Helper.GetSpacedScore(roundInfo.bronzeScore);
		silverScore.text = Helper.GetSpacedScore(roundInfo.silverScore);
		goldScore.text = Helper.GetSpacedScore(roundInfo.goldScore);
	
		// A perfect-flow floor gets the gold card background and a visible perfect icon.
		if (PlayerParameters.getInstance().DidPlayerMakePerfectFlow(selectedFloorMenuItem.floor))
		{
			bgCardSprite.spriteName = "bgFloorCardGold";
			iconPerfect.alpha = 1.0f;
		}
		else
		{
			bgCardSprite.spriteName = "bgFloorCard";
			iconPerfect.alpha = 0.0f;
		}
		
		previewSprite.color = new Color(0.6f, 0.6f, 0.6f, 1);
		
		// destroy leaderboards
		ScoreElement[] scoreElements = scoreSection.GetComponentsInChildren<ScoreElement>();
		foreach (ScoreElement scoreElement in scoreElements)
		{
			NGUITools.Destroy(scoreElement.gameObject);
		}
		
		List<object> bestScores = OnlineScoreManager.instance.GetSortedScores(selectedFloorMenuItem.floor.ToString());
		// A null or empty list shows the no-score message and adds no rows.
		if (bestScores == null || bestScores.Count == 0)
		{
			leaderboardsLabel.text = Localization.instance.Get("kot_no_score_yet");
		}
        else
        {
		    // display new leaderboards
            SpringPanel.Begin(leaderboardPanel, Vector3.zero, 1000.0f);
		    
		    leaderboardsLabel.text = string.Empty;

            int rank = 1;
            float yTotalScoreElements = 0.0f;

            foreach (object score in bestScores)
            {
                Dictionary<string, object> scoreElement = (Dictionary<string, object>)score;
                // Scores arrive as strings and are parsed to long. The name comes from
                // displayname, else from pseudo, and otherwise stays ???.
                long scoreValue = long.Parse((string)scoreElement["score"]);
                string pseudo = "???";
                if (scoreElement.ContainsKey("displayname"))
                {
                    pseudo = (string)scoreElement["displayname"];
                }
                else if (scoreElement.ContainsKey("pseudo"))
                {
                    pseudo = (string)scoreElement["pseudo"];
                }
                else
                {
                    Debug.Log("Error: no name for user in leaderboards.");
                }
                // A row is marked as the player's own when its name exactly equals the localized
                // text for "me".
                bool isMyText = pseudo.CompareTo(Localization.instance.Get("main_menu_game_item_me")) == 0;

                GameObject go = NGUITools.AddChild(scoreSection, scoreElementPrefab);
		        ScoreElement newScore = go.GetComponent<ScoreElement>();
		        newScore.Init(rank, pseudo, scoreValue, isMyText);
		        
                // Rows stack downward like chapters: each one moves the running y down by its own
                // measured height. Rank starts at 1 and follows the list order.
                go.transform.localPosition = new Vector3(0.0f, yTotalScoreElements, 0.0f);
		        yTotalScoreElements -= NGUIMath.CalculateRelativeWidgetBounds(go.transform).size.y;

                rank++;
		    }
		}
    }

	public void OnItemClicked(FloorMenuItem item)
	{
		// Only the highlight changes at once. The preview refreshes on the next Update, and the
		// floor becomes the saved current level.
		if (selectedFloorMenuItem != null)
		{
			selectedFloorMenuItem.Unselect();
		}
		item.Select();
		selectedFloorMenuItem = item;
		needsPreviewUpdate = true;

        PlayerParameters.getInstance().SetCurrentKOTTLevel(selectedFloorMenuItem.floor);
	}

    public void OnChapterItemClicked(ChapterItem chapter)
    {
        if (!chapter.isSpecialEmpty)
        {
            // Closes the chapter that is open, then tweens every chapter to its new stacked
            // position. The positions use GetFinalHeight rather than the current height, and the
            // positive running total is negated into a downward y.
            if (selectedChapterItem != null && selectedChapterItem.isOpen)
                selectedChapterItem.Close();
            selectedChapterItem = chapter;

            float yTotal = 0.0f;
            ChapterItem[] chapterItems = FloorList.GetComponentsInChildren<ChapterItem>();
            foreach (ChapterItem chapterItem in chapterItems)
            {
                TweenPosition.Begin(chapterItem.gameObject, ChapterItem.moveDuration, new Vector3(0.0f, -yTotal, 0.0f));
                yTotal += chapterItem.GetFinalHeight();
            }
        }
        else
        {
            // A special empty chapter instead plays the intro cinematic, with introFromSplash
            // cleared.
            MenuManager.getInstance().introFromSplash = false;
            MenuManager.getInstance().GoToScene(MenuManager.EMenuState.IntroCinematic);
        }
    }

    public void OnChapterClosedOrOpened()
    {
        // The clamp is applied on the next Update.
        shouldRestrictScrollPanelToBounds = true;
    }
    
    public override void OnBack()
    {
        // Going back is ignored while the unlock collider is active, meaning a just-unlocked
        // chapter has not finished unlocking.
        if (!unlockCollider.gameObject.activeSelf)
        {
            MenuManager.getInstance().GoToScene(MenuManager.EMenuState.MainMenuScene);
        }
    }
    
    public void OnFight()
    {
        MenuManager.getInstance().OpenPopUp(PopUpMainPanel.EPopUpType.CharacterSelection);
        // Subscribes after opening the popup. OnCharacterChosen unsubscribes itself first, so each
        // OnFight is handled once.
        PopUpMainPanel.OnCharacterChosen += OnCharacterChosen;
    }
    
    public void OnCharacterChosen(string chosenCharacter)
    {
        PopUpMainPanel.OnCharacterChosen -= OnCharacterChosen;
        // A null or empty name launches nothing; otherwise a solo game starts on the selected
        // floor.
        if (!string.IsNullOrEmpty(chosenCharacter))
        {
            MenuGamesManager.getInstance().LaunchNewGameSolo(selectedFloorMenuItem.floor, chosenCharacter);
        }
    }
}
