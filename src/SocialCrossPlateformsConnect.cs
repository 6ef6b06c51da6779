/*
 * Signs the player into PlayGameServices and, once authentication succeeds, saves the local
 * player's name to PlayerPrefs and PlayerInfo.
 */
using UnityEngine;

public class SocialCrossPlateformsConnect : MonoBehaviour
{
    public static string pPrefKeyPlayerName = "PlayerNameKey";

    public Store store;

    public void InitPGS()
    {
        if (PlayGameServices.isSignedIn())
        {
            PlayGameServices.setWelcomeBackToastSettings(GPGToastPlacement.Top, 10);
        }
        else
        {
            // Any exception thrown by authenticate is discarded.
            try {
                PlayGameServices.authenticate();
            }
            catch {};
            
        }

        // Each InitPGS call adds another pair of handlers, so repeated calls run the success
        // handler more than once.
        GPGManager.authenticationFailedEvent += (string error) =>
        {
            return;
        };

        GPGManager.authenticationSucceededEvent += (string playerId) =>
        {
            PlayerPrefs.SetString(pPrefKeyPlayerName, PlayGameServices.getLocalPlayerInfo().name);
            PlayerInfo.userDrasarexTempName = PlayGameServices.getLocalPlayerInfo().name;
            return;
        };
        PlayGameServices.isSignedIn();

    }
    void Awake()
    {
        store = GetComponent<Store>();
    }
}
