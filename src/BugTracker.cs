/*
 * Turns elapsed frame time into a fraction of nextSpawnLimitTime and marks spawning as allowed
 * once that fraction reaches 1; the static entry point reaches the component through the instance
 * stored at Start.
 */
using UnityEngine;

public class BugTracker : MonoBehaviour 
{
    static BugTracker instance;
    float nextSpawnFactor;
    bool newSpawnAllow;
    float nextSpawnLimitTime = 1f;

    void Start () 
    {
        instance = this;
    }

    void Update()
    {
        nextSpawnFactor += Time.deltaTime / nextSpawnLimitTime;

        if (nextSpawnFactor >= 1)
        {
            newSpawnAllow = true;
        }
        else
        {
            newSpawnAllow = false;
        }
    }

    public static void ReceivePortionInstantiation()
    {
        instance.CheckLastSpawnTime();
    }

    void CheckLastSpawnTime()
    {
        if (!newSpawnAllow)
        {
        }
    }
}
