/*
 * Fills one leaderboard row with a spaced score and a player name, highlights it when it is the
 * player's own, and shortens the name until it fits before the score. When the name label measures
 * as empty and no special font is in use, Init sets a flag, and the first Update then swaps in a
 * replacement font once.
 */
using UnityEngine;

public class ScoreElement : MonoBehaviour
{
    public GameObject namePart;
    public GameObject scorePart;
    private bool shouldWriteNameInLucida = false;
    private bool hasCheckedForLucida = false;

    float blankSpaceBetweenNameAndScore = 20.0f;

    public void Init(int rank, string name, long score, bool isMe)
    {
        // score
        string scoreText = Helper.GetSpacedScore(score);
        scorePart.GetComponentInChildren<UILabel>().text = scoreText;
        
        // name
        UILabel namePartElement = namePart.GetComponentInChildren<UILabel>();
        string nameToDisplay = name;
        namePartElement.text = name;
        if (isMe)
        {
            scorePart.GetComponentInChildren<UILabel>().color = new Color(1, 0.8f, 0, 1);
            namePartElement.color = new Color(1, 0.8f, 0, 1);
        }

		Vector3 sizeNamePart = NGUIMath.CalculateRelativeWidgetBounds(namePart.transform).size;
		Vector3 namePartLocalScale = namePartElement.transform.localScale;
		// A zero width, or bounds equal to the label's own scale, are taken to mean that nothing
		// was rendered.
		if (sizeNamePart.x <= 0 ||
		    (sizeNamePart.x == namePartLocalScale.x && sizeNamePart.y == namePartLocalScale.y))
		{
			// it means name part is not found or not initialized
			if (!ForeignFontManager.instance.UseSpecialFont())
			{
				shouldWriteNameInLucida = true;
			}
		}

        // Each pass keeps all but the last five characters and appends three dots, so the name
        // shrinks by two characters. Example: Alexandra becomes Alex..., then Al..., where the
        // length-5 test stops the loop.
        while (nameToDisplay.Length > 5 &&
               (NGUIMath.CalculateRelativeWidgetBounds(namePart.transform).size.x + blankSpaceBetweenNameAndScore +
                NGUIMath.CalculateRelativeWidgetBounds(scorePart.transform).size.x) >
               (scorePart.transform.localPosition.x - namePart.transform.localPosition.x))
        {
            nameToDisplay = nameToDisplay.Substring(0, nameToDisplay.Length - 5) + "...";
            namePartElement.text = nameToDisplay;
        }
    }

    public void InitSeparator()
    {
        scorePart.GetComponentInChildren<UILabel>().text = "...";   
        namePart.GetComponentInChildren<UILabel>().text = "...";   
    }
    
	void Start ()
    {
	}
	
	void Update ()
    {
		if (!hasCheckedForLucida)
		{
			if (shouldWriteNameInLucida)
			{
                UILabel namePartElement = namePart.GetComponentInChildren<UILabel>();
				namePartElement.font = ForeignFontManager.instance.GetRealMoneyPriceFont();
				Vector2 mult = ForeignFontManager.instance.GetFontSizeMultiplier();
				float localScaleX = namePartElement.transform.localScale.x;
				// Both new axes multiply the current x scale by the font multiplier.
				namePartElement.transform.localScale = new Vector3(localScaleX * mult.x, localScaleX * mult.y, 1.0f);
			}
			hasCheckedForLucida = true;
		}
	}
}
