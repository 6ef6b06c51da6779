/*
 * Plays the door-opening sound through SoundManager when PlaySound is invoked.
 */
using UnityEngine;

public class PlayDoorOpeningSound : MonoBehaviour {
	
	public void PlaySound () {
        SoundManager.PlaySound(GameSounds.DoorOpening);
	}
}
