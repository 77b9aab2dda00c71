/*
 * Shows a timed sequence of localized subtitle keys on an NGUI label and fades each one in and
 * out. Start looks up the list for screen and category in GameParameters' animation texts; each
 * entry holds a key and start and end times in seconds. Update measures real time since Start,
 * moves to the next entry once the current end has passed, and stops when the list runs out. With
 * doNotShowIfEnglish set, the object is destroyed on English systems.
 */
using UnityEngine;
using System.Collections.Generic;

public class CinematicLabel : MonoBehaviour
{
	private const string CL_KEY_KEY		= "key";
	private const string CL_START_KEY	= "start";
	private const string CL_END_KEY		= "end";
	
	public string screen;
	public string category;
	public float fadeTime = 0.2f;
	public bool doNotShowIfEnglish = true;	
	
	private UILabel linkedLabel;
	private int currentItem;
	
	private List<object> texts;
	
	private float startDate = -1f;
	private float currentBeginning = -1f;
	private float currentEnd = -1f;

	// Use this for initialization
	void Start ()
	{
		//check disative language
		if(doNotShowIfEnglish && Application.systemLanguage == SystemLanguage.English)
		{
			NGUITools.Destroy(gameObject);
			return;
		}
		
		// The lookups and casts throw if screen or category is missing from the animation texts.
		texts = (List<object>) ((Dictionary<string, object>)GameParameters.GetInstance().animationsTexts[screen])[category];
		
		linkedLabel = GetComponent< UILabel >();	
		linkedLabel.alpha = 0f;
		
		startDate = Time.realtimeSinceStartup;
		
		// With an empty list, currentEnd stays -1, so the first Update clears startDate and
		// nothing is shown.
		if(texts.Count > 0)
		{
			currentBeginning = GetBeginning(0);
			currentEnd = GetEnd(0); 
			
			linkedLabel.text = Localization.instance.Get(GetText(0));
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(startDate >= 0f)
		{
			float currentDate =  Time.realtimeSinceStartup - startDate;
			
			// Entries are expected in time order, and at most one entry is advanced per frame.
			if(currentEnd < currentDate)
			{
				linkedLabel.alpha = 0f;
				
				if(texts.Count > currentItem + 1)
				{
					currentItem++;
					currentBeginning = GetBeginning(currentItem);
					currentEnd = GetEnd(currentItem); 
					
					linkedLabel.text = Localization.instance.Get(GetText(currentItem));
				}
				else
				{
					startDate = -1;
					return;
				}
			}
			
			// Example with fadeTime 0.2 and start 1.0: at 1.1 the fade-in alpha is 1 - (1.2 - 1.1)
			// / 0.2 = 0.5.
			if(currentDate > currentBeginning && currentDate < currentBeginning + fadeTime)
			{
				// Fade in
				float newAlpha = 1f - (((currentBeginning + fadeTime) - currentDate) / fadeTime);
				
				linkedLabel.alpha = newAlpha;
			}
			else if(currentDate > currentBeginning + fadeTime && currentDate < currentEnd - fadeTime && linkedLabel.alpha < 1f)
			{
				// Normal
				linkedLabel.alpha = 1f;
			}
			else if(currentDate > currentEnd - fadeTime && currentDate < currentEnd)
			{
				// Fade out
				float newAlpha = (currentEnd - currentDate) / fadeTime;
				
				// Example with end 3.0: at 2.9 the fade-out alpha is (3.0 - 2.9) / 0.2 = 0.5.
				linkedLabel.alpha = newAlpha;
			}
		}
	}
	
	private string GetText(int index)
	{
		if(texts.Count > index)
		{
			return (string) ((Dictionary<string, object>)texts[index])[CL_KEY_KEY];
		}
		
		return null;
	}
	
	private float GetBeginning(int index)
	{
		if(texts.Count > index)
		{
			// Times come from the JSON as double and are unboxed as double before narrowing to
			// float; a time written without a decimal point would be a long and fail this cast.
			return (float) (double) ((Dictionary<string, object>)texts[index])[CL_START_KEY];
		}
		
		return 0f;
	}
	
	private float GetEnd(int index)
	{
		if(texts.Count > index)
		{
			return (float) (double) ((Dictionary<string, object>)texts[index])[CL_END_KEY];
		}
		
		return 0f;
	}
}
