/*
 * Copies trigger contacts into TubeAndGyro.rayStartTrigger. Entering or staying in a collider not
 * tagged item or NullObj sets the flag, and leaving one clears it. Enter also ignores
 * tutoTriggers, and Stay acts only while EventGame.isPlayable. The static accessors use the
 * instance captured in Start.
 */
using UnityEngine;

public class RaycastTrigger : MonoBehaviour
{
    private TubeAndGyro tubeAndGyroInst;

    static RaycastTrigger instance;

    bool needFadeNearWallSound;

    private void Start()
    {
        tubeAndGyroInst = GameObject.Find("Controller").GetComponent<TubeAndGyro>();
        instance = this;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "item" && other.tag != "NullObj" && other.tag != "tutoTriggers")
        {
            tubeAndGyroInst.rayStartTrigger = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag != "item" && other.tag != "NullObj")
        {
            tubeAndGyroInst.rayStartTrigger = false;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag != "item" && other.tag != "NullObj" && EventGame.isPlayable)
        {
            tubeAndGyroInst.rayStartTrigger = true;
        }
    }

    public static bool GetRayStartTrigger()
    {
        return instance.tubeAndGyroInst.rayStartTrigger;
    }

    public static void SetRayStartTrigger(bool active)
    {
        instance.tubeAndGyroInst.rayStartTrigger = active;
    }
}
