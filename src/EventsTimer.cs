/*
 * Counts a static boost time down from five seconds, set in Start, and destroys its GameObject at
 * zero; static methods extend or end it.
 */
using UnityEngine;

public class EventsTimer : MonoBehaviour
{
    public static float boostActiveTime = 5f;

    private void Awake()
    {

    }
    void Start()
    {
        boostActiveTime = 5f;
    }
    void Update()
    {
        float deltaTime = Time.deltaTime;
        boostActiveTime -= deltaTime;
        if (boostActiveTime <= 0)
        {
            DestroyThis();
        }
    }
    public static void BoostTimer(float activeTime)
    {
        // Adds to what remains, e.g. 1.5 s left plus 3 gives 4.5 s.
        boostActiveTime += activeTime;
    }
    public static void YouCrashedSoYouFuckedYourBoost()
    {
        // Zero makes the next Update destroy the object.
        boostActiveTime = 0;
    }
    void DestroyThis()
    {
        Destroy(gameObject);
    }
}
