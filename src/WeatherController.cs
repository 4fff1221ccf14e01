using UnityEngine;

/// <summary>
/// Keeps the hour of the day and turns the sun to it; daySpeed is in game hours per second.
/// </summary>
public class WeatherController : MonoBehaviour
{
    public float daySpeed = 0.1f;
    public float hour = 8;
    public float morningHour = 6;
    public Light sun;

    void Update()
    {
        hour += daySpeed * Time.deltaTime;
        if (hour >= 24)
        {
            hour -= 24;
        }
        UpdateSun();
    }

    /// <summary>
    /// The sun rises at 6 and stands highest at 12: 15 degrees of pitch per hour.
    /// </summary>
    void UpdateSun()
    {
        if (sun != null)
        {
            sun.transform.rotation = Quaternion.Euler((hour - 6) * 15, 170, 0);
        }
    }

    /// <summary>
    /// Sleeping moves the hour on to the next morning.
    /// </summary>
    public void SkipTime()
    {
        hour = morningHour;
        UpdateSun();
    }
}
