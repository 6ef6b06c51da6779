using Facebook.Unity;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsGUI : MonoBehaviour
{
    public static string unityAdsGameId = "UNITY_ADS_GAME_ID";
    public static string zoneIDvideoReward = "rewardedVideoZone";

    /// <summary>
    /// Init does nothing on devices where Unity Ads is unsupported, so later IsReady calls simply
    /// report not ready.
    /// </summary>
    public void Init()
    {
        if (Advertisement.isSupported) // Если реклама доступна на устройстве, то выполняем запуск рекламы
        {
            Advertisement.Initialize(unityAdsGameId, false); // Производим инициализацию Unity Ads
        }
    }

    public static bool ShowInterstitial()
    {
        //проверка готовности рекламы
        if (Advertisement.IsReady())
        {
            // An empty zone becomes null so Show falls back to the default placement.
            var zone = string.Empty;
            if (string.IsNullOrEmpty(zone))
            {
                zone = null;

            }

            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowInterstitialResult;

            // Returns true as soon as the ad is requested, before any result arrives.
            Advertisement.Show(zone, options);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns false when the rewarded zone is not ready or another ad is already playing. Callers
    /// should treat false as "nothing shown, no reward coming".
    /// </summary>
    public static bool ShowRewardedVideo()
    {
        if ((Advertisement.IsReady(zoneIDvideoReward))) // Если реклама уже готова - вызываем метод показа рекламы.
        {
            if(!Advertisement.isShowing)
            {
                ShowRewardedVideoUnityAds();

                return true;
            }
                
        }

        return false;
        
    }

    public static void ShowRewardedVideoUnityAds()
    {
        // The reward is decided only in the result callback, never at the moment Show is called.
        Advertisement.Show(zoneIDvideoReward,
            // Данный метод проверит, завершен ли просмотр рекламы до конца
            new ShowOptions { resultCallback = result =>
            {
                HandleShowRewardedVideoResult(result);
            } });
    }

    //Данный метод проверяет результат показа рекламного видео в зависимости от того, завершилось воспроизведение успешно или нет видеоролика.
    public static void HandleShowRewardedVideoResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                {
                    //если видео было полностью просмотрено, то
                    //вызываем метод, который начисляет приз игроку
                    OnVideoFinished();
                    break;
                }
            case ShowResult.Skipped:
                {
                    //если видео было пропущено до конца, то
                    //вызываем метод, который уведомляет игрока,
                    //что ему не засчитали просмотр короткого ролика
                    OnVideoSkipped();
                    break;
                }
            case ShowResult.Failed:
                {
                    //если видео не проигралось или остановилось,
                    //по причине отсутствия связи с сервером, вызываем
                    //метод, который уведомляет игрока о неудаче
                    OnVideoFailed();
                    break;
                }
        }
    }
    
    /// <summary>
    /// A finished interstitial also goes through OnVideoFinished, so it revives or rewards exactly
    /// like a rewarded video.
    /// </summary>
    public static void HandleShowInterstitialResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                {
                    //если видео было полностью просмотрено, то
                    //вызываем метод, который начисляет приз игроку
                    OnVideoFinished();
                    break;
                }
            case ShowResult.Skipped:
                {
                    //если видео было пропущено до конца, то
                    //вызываем метод, который уведомляет игрока,
                    //что ему не засчитали просмотр короткого ролика
                    OnVideoSkipped();
                    break;
                }
            case ShowResult.Failed:
                {
                    //если видео не проигралось или остановилось,
                    //по причине отсутствия связи с сервером, вызываем
                    //метод, который уведомляет игрока о неудаче
                    OnVideoFailed();
                    break;
                }
        }
    }

    /// <summary>
    /// The revive flag is checked first. It is cleared right after the revive, so the next finished
    /// video grants the advertising reward instead.
    /// </summary>
    static void OnVideoFinished()
    {
        if(AdManager.IsReviveVideo())
        {
            GameLoader.guiController.HUDReviveYesOnClick(true);
            AdManager.SetReviveVideoFalse();
        }
        else
            AdManager.AdvertisingReward();
    }

    static void OnVideoSkipped()
    {
    }

    static void OnVideoFailed()
    {
    }
}
