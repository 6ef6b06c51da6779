/*
 * Each click flips a private flag and sets every listed object active to match; the flag starts
 * false, so the first click shows them.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugMod : MonoBehaviour
{
    public List<GameObject> debugObject;
    private bool switchDebug;

    public void DebugOnClick() {
        if (switchDebug) {
            switchDebug = false;
            foreach (GameObject go in debugObject) {
                go.SetActive(switchDebug);
            }
            return;
        }
        switchDebug = true;
        foreach (GameObject go2 in debugObject)
        {
            go2.SetActive(switchDebug);
        }
    }
}
