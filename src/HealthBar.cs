/*
 * Sets a child slider to the ratio of the current value to the maximum value.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
	void Start ()
    {
	}
	
	void Update ()
    {
	}
    
    public void Init(int maxValue, int currentValue)
    {        
        UISlider slider = gameObject.GetComponentInChildren<UISlider>();
        // Example: 30 of 120 gives 0.25.
        slider.sliderValue = (float)currentValue / (float)maxValue;
    }
}
