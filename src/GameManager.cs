/*
 * Static fields shared game-wide: boost counts, sound, effects and gyro toggles, the distance and
 * its PlayerPrefs key, and the player object.
 */
using UnityEngine;

public static class GameManager
{
	public static int timeNb;
	public static int speedNb;
	public static int shieldNb;

	public static bool sonsEnable;
	public static bool fxEnable;
	public static bool gyroEnabled;

	// PlayerPrefs key of the distance travelled.
	public static string distanceName = "distance";
	public static float distanceTravelled;

	public static GameObject player;
}
