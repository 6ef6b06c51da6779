using UnityEngine;
using System.Collections;

/// <summary>
/// Scrip principal gérant le "speed effect" lorsque le joueur prend la boule de vitesse 
/// </summary>
public class SpeedEnhancerManager : MonoBehaviour
{
    /// <summary>
    /// Static, so the flag is shared by every pickup; overlapping pickups each end the boost after
    /// their own 3 seconds.
    /// </summary>
    public static bool isAccelerated = false;
    public static float speedFactor = 1.5f;

    float speedDuration = 3f; // dure en seconde
    float descelerationTime = 1f;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isAccelerated = true;
            StartCoroutine(StopSpeedEffect()); 
        }
    }

    /// <summary>
    /// Clears the flag after speedDuration seconds; descelerationTime isn't read in this class.
    /// </summary>
    IEnumerator StopSpeedEffect()
    {
        yield return new WaitForSeconds(speedDuration);
        isAccelerated = false;
    }
}
