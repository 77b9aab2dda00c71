/*
 * Shows one tower floor in the level list: its three-digit name, the medals earned by the player's
 * best solo score, a crown, a perfect-flow mark and a challenge check. Init fills these from saved
 * and online data and returns whether the floor counts as cleared. On a locked floor it hides
 * every icon and disables the button components. A click goes to the scene's KingOfTheTowerScene.
 * CheckCrown plays a scale-up, then shrink-and-fade tween on the crown's parent, and OnDestroy
 * detaches that tween's callback if it is still pending.
 */
using UnityEngine;

public class FloorMenuItem : MonoBehaviour 
{
    public UILabel floorName;
    public GameObject bronzeMedalSprite;
    public GameObject silverMedalSprite;
    public GameObject goldMedalSprite;
    public GameObject CrownSprite;
    public GameObject perfectFlowSprite;
	public GameObject checkBg;
	public GameObject checkIcon;
    public int floor;
    public RoundInfo roundInfo;

    /// <summary>
    /// True from the start of the crown scale-up until its finished callback runs. It stops a
    /// second start and tells OnDestroy that a callback is still attached.
    /// </summary>
    private bool middleCrownAnim;
    private float crownScaleUpDuration = 0.1f;
    private float crownScaleDownDuration = 0.2f;

	void Start ()
	{
	}

    /// <summary>
    /// Returns Unlocked only when the given status is Unlocked and the best score reaches at least
    /// the bronze threshold; otherwise returns Locked.
    /// </summary>
    public PlayerParameters.EStatusLocked Init(int _floor, RoundInfo _roundInfo, PlayerParameters.EStatusLocked statusLocked)
    {
		floor = _floor;
		roundInfo = _roundInfo;

		PlayerParameters.EStatusLocked retStatus = PlayerParameters.EStatusLocked.Locked;

		// The floor number is zero-padded to three digits (7 becomes 007) and inserted into the
		// localized name format.
		floorName.text = string.Format(Localization.instance.Get("kot_level_name"), string.Format("{0:000}", floor));
		
		if (statusLocked == PlayerParameters.EStatusLocked.Unlocked)
		{		
			long bestFloorScore = PlayerParameters.getInstance().getBestScoreSoloForFloor(floor);
			
			// Thresholds are tested from the highest down, so each tier also shows the lower
			// medals. Example: with bronze 200, silver 500, gold 1000 and a best score of 600,
			// silver and bronze show and gold is hidden.
			if (bestFloorScore >= roundInfo.goldScore)
			{
				retStatus = PlayerParameters.EStatusLocked.Unlocked;
				goldMedalSprite.GetComponent<UISprite>().alpha = 1.0f;
				silverMedalSprite.GetComponent<UISprite>().alpha = 1.0f;
				bronzeMedalSprite.GetComponent<UISprite>().alpha = 1.0f;
			}
			else if (bestFloorScore >= roundInfo.silverScore)
			{
				retStatus = PlayerParameters.EStatusLocked.Unlocked;
				goldMedalSprite.GetComponent<UISprite>().alpha = 0.0f;
				silverMedalSprite.GetComponent<UISprite>().alpha = 1.0f;
				bronzeMedalSprite.GetComponent<UISprite>().alpha = 1.0f;
			}
			else if (bestFloorScore >= roundInfo.bronzeScore)
			{
				retStatus = PlayerParameters.EStatusLocked.Unlocked;
				goldMedalSprite.GetComponent<UISprite>().alpha = 0.0f;
				silverMedalSprite.GetComponent<UISprite>().alpha = 0.0f;
				bronzeMedalSprite.GetComponent<UISprite>().alpha = 1.0f;
			}
			else
			{
				goldMedalSprite.GetComponent<UISprite>().alpha = 0.0f;
				silverMedalSprite.GetComponent<UISprite>().alpha = 0.0f;
				bronzeMedalSprite.GetComponent<UISprite>().alpha = 0.0f;
			}
			
			// Being first on the floor records the crown and raises the first-on-floor event each
			// time Init runs. Otherwise the crown stays visible only if one was already held. In
			// both visible cases the parent scale is reset to one.
			if (!OnlineScoreManager.instance.AmIFirstOnFloor(floor))
			{
				if (!OnlineScoreManager.instance.DoIHaveCrownOnFloor(floor))
				{
					CrownSprite.GetComponent<UISprite>().alpha = 0.0f;
				}
				else
				{
					CrownSprite.transform.parent.localScale = Vector3.one;	
				}	
			}
			else
			{
                OnlineScoreManager.instance.ObtainedCrownOnFloor(floor);
				GameEventManager.FirstOnFloor(floor);
                CrownSprite.transform.parent.localScale = Vector3.one;
			}
			
			if (!PlayerParameters.getInstance().DidPlayerMakePerfectFlow(floor))
			{
				perfectFlowSprite.GetComponent<UISprite>().alpha = 0.0f;
			}

			Challenge chal = ChallengesManager.instance.GetChallengeForKOTLevel(floor);
			if (chal != null)
			{
				checkBg.GetComponent<UISprite>().alpha = 1.0f;
				checkBg.GetComponent<UISprite>().spriteName = "iconCheckPrint_up";
				// The check icon keeps its state when the challenge is Unlocked and is hidden
				// otherwise.
				if (chal.statusLocked != PlayerParameters.EStatusLocked.Unlocked)
				{
					checkIcon.GetComponent<UISprite>().alpha = 0.0f;
				}
			}
			else
			{
				checkBg.GetComponent<UISprite>().alpha = 0.0f;
				checkIcon.GetComponent<UISprite>().alpha = 0.0f;
			}
		}
		else
		{
			CrownSprite.GetComponent<UISprite>().alpha = 0.0f;
			goldMedalSprite.GetComponent<UISprite>().alpha = 0.0f;
			silverMedalSprite.GetComponent<UISprite>().alpha = 0.0f;
			bronzeMedalSprite.GetComponent<UISprite>().alpha = 0.0f;
			perfectFlowSprite.GetComponent<UISprite>().alpha = 0.0f;
			checkBg.GetComponent<UISprite>().alpha = 0.0f;
			checkIcon.GetComponent<UISprite>().alpha = 0.0f;

			floorName.text += " " + Localization.instance.Get("kot_level_name_ending_more_medal");
			
			UIButtonMessage buttonMessage = GetComponentInChildren<UIButtonMessage>();
			buttonMessage.enabled = false;
			UIImageButtonDisabled imageButton = GetComponentInChildren<UIImageButtonDisabled>();
			imageButton.enabled = false;
			// The sound component may be absent, so it is tested before being disabled.
			ButtonSoundArena buttonSound = GetComponentInChildren<ButtonSoundArena>();
			if (buttonSound)
			{
				buttonSound.enabled = false;
			}
		}
		return retStatus;
	}
	
	public void Select()
	{
		floorName.color = new Color(1, 0.8f, 0, 1);
	}
	
	public void Unselect()
	{
		floorName.color = new Color(1, 1, 1, 1);	
	}
	
	void Update ()
	{
	}
	
	public void OnClick()
	{
		KingOfTheTowerScene kotScene = (KingOfTheTowerScene)FindObjectOfType(typeof(KingOfTheTowerScene));
		kotScene.OnItemClicked(this);
	}

    public void CheckCrown(string mode)
    {
        // Matches when the string is the floor number in plain decimal form, e.g. "12" for floor
        // 12.
        if (mode.Equals(floor.ToString()))
        {
            CheckCrown();
        }
    }

    public void CheckCrown()
    {
        UISprite crownIcon = CrownSprite.GetComponent<UISprite>();
        // The alpha test limits the animation to a crown that is shown right now, and
        // middleCrownAnim stops it from restarting while it runs.
        if (!OnlineScoreManager.instance.AmIFirstOnFloor(floor) &&
            crownIcon.alpha == 1.0f &&
            !middleCrownAnim)
        {
            UITweener upScaleTween = TweenScale.Begin(CrownSprite.transform.parent.gameObject, crownScaleUpDuration, new Vector3(1.4f, 1.4f, 1.0f));
            upScaleTween.onFinished += OnCrownScaleUpFinished;
            middleCrownAnim = true;
        }
        else if (OnlineScoreManager.instance.AmIFirstOnFloor(floor))
        {
            crownIcon.alpha = 1.0f;
            CrownSprite.transform.parent.localScale = Vector3.one;
        }
    }

    private void OnCrownScaleUpFinished(UITweener tweener)
    {
        tweener.onFinished -= OnCrownScaleUpFinished;
        middleCrownAnim = false;
        // Shrinks the parent to 0.01 scale and fades its alpha to zero, both over
        // crownScaleDownDuration.
        TweenScale.Begin(CrownSprite.transform.parent.gameObject, crownScaleDownDuration, Vector3.one * 0.01f);
        TweenColor.Begin(CrownSprite.transform.parent.gameObject, crownScaleDownDuration, new Color(1.0f, 1.0f, 1.0f, 0.0f));
    }

    private void OnDestroy()
    {
        if (middleCrownAnim)
        {
            TweenScale tween = CrownSprite.transform.parent.gameObject.GetComponent<TweenScale>();
            tween.onFinished -= OnCrownScaleUpFinished;
            tween.enabled = false;
            middleCrownAnim = false;
        }
    }
}
