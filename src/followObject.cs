/*
 * Stores a single GameObject through a static setter, shared by every instance.
 */
using UnityEngine;

public class followObject : MonoBehaviour {
    private static GameObject objectToFollow;

	public static void RecupObjectToFollow(GameObject objectRecup)
    {
        objectToFollow = objectRecup;
    }

    // Use this for initialization
    void Start () {
		
	}
}
