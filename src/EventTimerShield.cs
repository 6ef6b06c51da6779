/*
 * Destroys its own GameObject once a static countdown, set to two seconds in Start, drops to zero
 * or below.
 */
using UnityEngine;

public class EventTimerShield : MonoBehaviour
{
    public static float shieldActiveTime = 2f;

    private void Awake()
    {

    }
    void Start()
    {
        shieldActiveTime = 2f;
    }
    void Update()
    {
        float deltaTime = Time.deltaTime;
        // The field is static, so every active instance subtracts from one shared countdown.
        shieldActiveTime -= deltaTime;
        if (shieldActiveTime <= 0)
        {
            DestroyThis();
        }
    }
    void DestroyThis()
    {
        Destroy(gameObject);
    }

}
