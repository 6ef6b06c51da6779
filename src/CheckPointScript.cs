/*
 * Counts checkpoint passes. The same script sits on an entry trigger and an exit trigger, and a
 * pass counts when the player touches the entry and then the exit within three seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CheckPointScript : MonoBehaviour
{
    public Collider checkPointInCollider;
    public Collider checkPointOutCollider;

    public static bool checkPointPassed;
    public static int checkPointPassedNumber;

    /// <summary>
    /// This is static so the entry instance and the exit instance share it; the exit side counts
    /// only while it is true.
    /// </summary>
    static bool enterIn = false;

    void Start() {
        
    }

    void Update() {
    }

    void OnTriggerEnter(Collider other) {

        if (other.GetComponent<Collider>() == GameManager.player.GetComponent<Collider>() && gameObject.GetComponent<Collider>() == checkPointInCollider) {
            enterIn = true;
            StartCoroutine(RebootBoolean());
        }
        if (other.GetComponent<Collider>() == GameManager.player.GetComponent<Collider>() && gameObject.GetComponent<Collider>() == checkPointOutCollider && enterIn) {
            CheckPointCounter();
        }
    }

    /// <summary>
    /// The flag is cleared again after 3 seconds.
    /// </summary>
    IEnumerator RebootBoolean() {
        yield return new WaitForSeconds(3f);
        enterIn = false;
    }

    void CheckPointCounter() {
        checkPointPassedNumber++;
        enterIn = false;
        checkPointPassed = false;
    }
}
