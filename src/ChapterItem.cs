using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One chapter of the floor list: a header that opens to show one FloorMenuItem per floor of the
/// chapter. The intro chapter (floors 0 to 0) has no floor and leads to the intro cinematic.
/// </summary>
public class ChapterItem : MonoBehaviour
{
	public static float moveDuration = 0.3f;

	public GameObject floorMenuItemPrefab;
	public GameObject floorsPanel;
	public UILabel nameLabel;
	public GameObject lockSprite;
	public float headerHeight = 80.0f;
	public float floorHeight = 60.0f;

	public FloorMenuItem firstItem;
	public bool isOpen;
	public bool isMoving;
	public bool isSpecialEmpty;

	private int floorCount;
	private bool opening;
	private float moveEndTime;

	/// <summary>
	/// Builds the floors, each taking the previous floor's result as its status (the first one the
	/// chapter's), and returns the last floor's result for the next chapter. A just unlocked chapter
	/// keeps its lock shown until Unlock plays.
	/// </summary>
	public PlayerParameters.EStatusLocked Init(Dictionary<string, object> chapter, PlayerParameters.EStatusLocked previousStatus, bool justUnlocked)
	{
		int chBeginning = (int)(long)chapter["chBeginning"];
		int chEnd = (int)(long)chapter["chEnd"];
		isSpecialEmpty = chBeginning == 0 && chEnd == 0;
		nameLabel.text = Localization.instance.Get("chapter_name_" + (string)chapter["name"]);
		NGUITools.SetActive(lockSprite, previousStatus != PlayerParameters.EStatusLocked.Unlocked || justUnlocked);

		PlayerParameters.EStatusLocked status = previousStatus;
		for (int floor = chBeginning; !isSpecialEmpty && floor <= chEnd; floor++)
		{
			GameObject go = NGUITools.AddChild(floorsPanel, floorMenuItemPrefab);
			go.name = "Floor" + floor;
			go.transform.localPosition = new Vector3(0.0f, -floorCount * floorHeight, 0.0f);
			FloorMenuItem item = go.GetComponent<FloorMenuItem>();
			status = item.Init(floor, GameParameters.GetInstance().roundLists[floor - 1], status);
			if (firstItem == null)
			{
				firstItem = item;
			}
			floorCount++;
		}
		NGUITools.SetActive(floorsPanel, false);
		return status;
	}

	/// <summary>
	/// The height as drawn now.
	/// </summary>
	public float GetHeight()
	{
		return floorsPanel.activeSelf ? headerHeight + floorCount * floorHeight : headerHeight;
	}

	/// <summary>
	/// The height once the current opening or closing is over.
	/// </summary>
	public float GetFinalHeight()
	{
		return isOpen || opening ? headerHeight + floorCount * floorHeight : headerHeight;
	}

	/// <summary>
	/// Opens without moving; gives the row of the player's current floor, else the first row.
	/// </summary>
	public FloorMenuItem OpenImmediately()
	{
		isOpen = true;
		NGUITools.SetActive(floorsPanel, true);
		foreach (FloorMenuItem item in floorsPanel.GetComponentsInChildren<FloorMenuItem>(true))
		{
			if (item.floor == PlayerParameters.getInstance().GetCurrentKOTTLevel())
			{
				return item;
			}
		}
		return firstItem;
	}

	public void Close()
	{
		isOpen = false;
		StartMove();
	}

	private void Open()
	{
		isOpen = true;
		NGUITools.SetActive(floorsPanel, true);
		StartMove();
	}

	private void StartMove()
	{
		isMoving = true;
		moveEndTime = Time.realtimeSinceStartup + moveDuration;
	}

	void Update()
	{
		if (isMoving && Time.realtimeSinceStartup >= moveEndTime)
		{
			isMoving = false;
			if (!isOpen)
			{
				NGUITools.SetActive(floorsPanel, false);
			}
			KingOfTheTowerScene kotScene = (KingOfTheTowerScene)FindObjectOfType(typeof(KingOfTheTowerScene));
			if (kotScene != null)
			{
				kotScene.OnChapterClosedOrOpened();
			}
		}
	}

	/// <summary>
	/// The header's click: the intro goes to its cinematic; an unlocked closed chapter opens and the
	/// scene closes the one open before and restacks the chapters.
	/// </summary>
	public void OnClick()
	{
		KingOfTheTowerScene kotScene = (KingOfTheTowerScene)FindObjectOfType(typeof(KingOfTheTowerScene));
		if (isSpecialEmpty)
		{
			kotScene.OnChapterItemClicked(this);
			return;
		}
		if (lockSprite.activeSelf || isOpen)
		{
			return;
		}
		opening = true;
		kotScene.OnChapterItemClicked(this);
		opening = false;
		Open();
	}

	public void CheckCrowns()
	{
		foreach (FloorMenuItem item in floorsPanel.GetComponentsInChildren<FloorMenuItem>(true))
		{
			item.CheckCrown();
		}
	}

	/// <summary>
	/// Shows only the floor rows whose distance below the chapter's top lies between top and bottom,
	/// the part of the chapter inside the scroll window.
	/// </summary>
	public void HideTopAndBottom(float top, float bottom)
	{
		foreach (FloorMenuItem item in floorsPanel.GetComponentsInChildren<FloorMenuItem>(true))
		{
			float distance = -(floorsPanel.transform.localPosition.y + item.transform.localPosition.y);
			NGUITools.SetActive(item.gameObject, distance >= top && distance <= bottom);
		}
	}

	/// <summary>
	/// Plays the lock vanishing, then tells the scene the chapter is unlocked.
	/// </summary>
	public void Unlock()
	{
		UITweener tween = TweenScale.Begin(lockSprite, moveDuration, Vector3.one * 0.01f);
		tween.onFinished += OnUnlockPlayed;
	}

	private void OnUnlockPlayed(UITweener tween)
	{
		tween.onFinished -= OnUnlockPlayed;
		NGUITools.SetActive(lockSprite, false);
		KingOfTheTowerScene kotScene = (KingOfTheTowerScene)FindObjectOfType(typeof(KingOfTheTowerScene));
		kotScene.OnChapterUnlocked();
	}
}
