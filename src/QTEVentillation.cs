/*
 * On any trigger entry, shows the particles on the first child, gives each object in paleList a
 * Rigidbody of mass 2 on the first entry only, and disables their box colliders 0.2 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QTEVentillation : MonoBehaviour {

    GameObject particlesExplose;
    public GameObject[] paleList;

    bool isTriggered;

    // Use this for initialization
    void Start () {
        // Child 0 is taken as the particle object.
        particlesExplose = transform.GetChild(0).gameObject;
        particlesExplose.SetActive(false);
    }
    /// <summary>
    /// There is no tag check, so any collider entering fires this.
    /// </summary>
    private void OnTriggerEnter()
    {
        particlesExplose.SetActive(true);
        if (isTriggered == false)
        {
            // Set before adding components so a later entry never adds a second Rigidbody.
            isTriggered = true;

            foreach (GameObject go in paleList)
            {
                go.AddComponent<Rigidbody>();
                go.GetComponent<Rigidbody>().mass = 2;
            }
        }

        // Runs on every entry, not only the first.
        StartCoroutine(UnactivePaleColider());
    }

    IEnumerator UnactivePaleColider()
    {
        yield return new WaitForSeconds(0.2f);

        foreach(GameObject go in paleList)
        {
            BoxCollider col = go.GetComponent<BoxCollider>();
            col.enabled = false;
        }
    }
}
