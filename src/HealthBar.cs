/*
 * Wraps a UI Slider as a health display. SetMaxHealth sets the top of the range and fills the bar;
 * SetHealth then moves the fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Slider slider;

    public void SetMaxHealth(int health)
    {   
        slider.maxValue = health;
        // Setting the value after maxValue fills the bar to the new maximum.
        slider.value = health;
    }

    public void SetHealth(int health)
    {
        slider.value = health;
    }
}
