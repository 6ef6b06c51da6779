using UnityEngine;

/// <summary>
/// Holds the object that is tracked (the tutorial robot).
/// </summary>
public static class TrackObjects
{
	public static GameObject objToTrack;

	public static void SetObjToTrack(GameObject obj)
	{
		objToTrack = obj;
	}
}
