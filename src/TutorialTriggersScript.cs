/*
 * Shows tutorial text popups when this object's collider enters a trigger whose name contains
 * "TutoTrigger_", and offers static helpers for the tutorial popup and the intro popup. The popup
 * references are static and are found by scene path only when still null, so later instances reuse
 * them. Most triggers start a coroutine that hides the popup after a delay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

using UnityStandardAssets.Utility;

public class TutorialTriggersScript : MonoBehaviour
{
    private string collName;
    /// <summary>
    /// The switch reads indices 0 to 6 of these 8 entries.
    /// </summary>
    public static string[] tutoTextDescription = new string[8];
    public static string[] tutoAnimText = new string[3];
    public static bool isTutoDescription = false;
    public static GameObject tutoPopup;
    public static Text tutoTextGO;

    public static GameObject popupIntroTuto;
    public static Text firstTutoWording;

    private static Dictionary<string, int> gd;

    float timeToWait = 5f;

    private void Awake()
    {
        if (tutoPopup == null)
        {
            tutoPopup = GameObject.Find("Canvas_Popup_Tuto_/Tuto_Panel_PopupTuto_");
            popupIntroTuto = GameObject.Find("Canvas_Popup_Tuto_/Tuto_Panel_PopupIntroTuto_");

            tutoTextGO = tutoPopup.transform.GetComponentInChildren<Text>();
            firstTutoWording = popupIntroTuto.transform.GetComponentInChildren<Text>();
        }
    }

    // Use this for initialization
    void Start()
    {
        // Both popups start hidden; ActiveUnactiveFirstWording hides the intro popup whatever
        // number is passed.
        UnactiveTutoPopup();

        
        ActiveUnactiveFirstWording(false, 7);
    }

    public static void UnactiveTutoPopup()
    {
        if (tutoPopup.activeSelf)
        {
            tutoPopup.SetActive(false);
        }
    }

    public static void ActiveUnactiveFirstWording(bool _value, int _stringNumber)
    {
        // Only sets the intro popup's active state to _value.
        popupIntroTuto.SetActive(_value);
    }

    void OnTriggerEnter(Collider other)
    {
        // A substring match, so a name such as "TutoTrigger_3(Clone)" passes here but falls to the
        // default case and hides the popup.
        if (other.name.Contains("TutoTrigger_"))
        {

            collName = other.name;
            TutoTextToChoose(collName);
        }
    }

    void ChangeTutoDescriptionText(int _index)
    {
        tutoTextGO.text = tutoTextDescription[_index];
    }

    public void TutoTextToChoose(string _collName)
    {
        isTutoDescription = true;

        switch (_collName)
        {
            // No timed hide: it stays open until another call. TutorialFollowManager calls this
            // every frame while the robot is visible during calibration.
            case "TutoTrigger_0":
                if (!tutoPopup.activeSelf)
                {
                    tutoPopup.SetActive(true);
                }
                 ChangeTutoDescriptionText(0);
                break;
            case "TutoTrigger_1":
                tutoPopup.SetActive(true);
                ChangeTutoDescriptionText(1);

                StartCoroutine(WaitToUnactiveTutoPopup(timeToWait));

                break;
            case "TutoTrigger_2":
                tutoPopup.SetActive(true);
                ChangeTutoDescriptionText(2);
                StartCoroutine(WaitToUnactiveTutoPopup(timeToWait));
                break;
            case "TutoTrigger_3":
                tutoPopup.SetActive(true);
                ChangeTutoDescriptionText(3);
                StartCoroutine(WaitToUnactiveTutoPopup(timeToWait));
                break;
            case "TutoTrigger_4":                
                tutoPopup.SetActive(true);
                ChangeTutoDescriptionText(4);
                StartCoroutine(WaitToUnactiveTutoPopup(timeToWait));
                break;
            // Triggers 5 and 6 hide after 3 seconds instead of 5.
            case "TutoTrigger_5":
                tutoPopup.SetActive(true);
                ChangeTutoDescriptionText(5);
                StartCoroutine(WaitToUnactiveTutoPopup(timeToWait - 2f));
                break;
            case "TutoTrigger_6":
                tutoPopup.SetActive(true);
                ChangeTutoDescriptionText(6);
                
                StartCoroutine(WaitToUnactiveTutoPopup(timeToWait - 2f));
                break;
            default:
                tutoPopup.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Earlier timers are not stopped, so an older one can hide a newer popup early. WaitForSeconds
    /// uses scaled time, so at a timeScale of 0.2 a 5-second wait lasts 25 real seconds.
    /// </summary>
    IEnumerator WaitToUnactiveTutoPopup(float _timeToWait)
    {
        yield return new WaitForSeconds(_timeToWait);
        tutoPopup.SetActive(false);
    }
}
