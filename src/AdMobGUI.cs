using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class AdMobGUI : MonoBehaviour
{
    private BannerView bannerView;
    private InterstitialAd interstitial;
    public static AdMobGUI instance;
    public bool adWasShowed = true;

    private bool test;
        
#if UNITY_ANDROID
        private string adUnitId = "ADMOB_INTERSTITIAL_UNIT_ID";
#else
    private string adUnitId = "ADMOB_INTERSTITIAL_UNIT_ID";
#endif
    private float timer = 2.0f;


    public static bool adMobIsAvailable = false;
    private IEnumerator loadAdMobRoutine;

    // --------------------------------------
    private void Awake()
    {
        instance = this;
    }
    // --------------------------------------
    public void RequestBanner()
    {
    }

    void OnDestroy()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
    }

    //Здесь мы подключаем межстраничную рекламу
    public void RequestInterstitial()
    {
        //если реклама ранее не была показана
        if (!adWasShowed)
        {
            return;
        }
        //очищаем если до этого мы загружали рекламу
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        //Загружаем рекламу
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);

        //подписываемся на события рекламы
        interstitial.AdLoaded += HandleInterstitialLoaded;
        interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.AdOpened += HandleInterstitialOpened;
        interstitial.AdClosing += HandleInterstitialClosing;
        interstitial.AdClosed += HandleInterstitialClosed;
        interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
    }

    //Здесь мы будем отображать нашу межстраничную рекламу
    public bool ShowInterstitial()
    {
        //Если реклама создана
        if (interstitial != null)
        {
            //Если реклама загрузилась
            if (interstitial.IsLoaded())
            {
                //показываем её
                interstitial.Show();
                //возвращаем что реклама когда то была показана
                return true;
            }
        }
        else
        {
            //если рекламы нет, то подгружаем её
            RequestInterstitial();
        }
        return false;
    }

    public IEnumerator RetryAdMob () { 
		yield return StartCoroutine (loadAdMobRoutine = LoadAdMob ());
		yield return StartCoroutine (LaunchAd ());
	}
    //Загружаем рекламу и ждём, пока она станет доступна
    public IEnumerator LoadAdMob() {
		RequestInterstitial();
		while (!adMobIsAvailable) {
			yield return new WaitForEndOfFrame ();
		}
	}

    public IEnumerator LaunchAd()
    {
        ShowInterstitial ();
        yield return null;
    }


    public void HandleAdLoaded(object sender, EventArgs args)
    {

    }


    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {

    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
    }


    void HandleAdClosing(object sender, EventArgs args)
    {
    }


    public void HandleAdClosed(object sender, EventArgs args)
    {

    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {

    }


    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        adMobIsAvailable = true;
        adWasShowed = false;
    }


    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
		StopCoroutine (loadAdMobRoutine);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        adWasShowed = true;
    }


    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        interstitial.Destroy();
    }

    IEnumerator SendReward()
    {
        yield return new WaitForSeconds(2f);
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        //запускаем перезагрузку рекламы 
        //--use dispatcher only if outside of main thread
        DoOnMainThread.ExecuteOnMainThread.Enqueue(() =>
        {
            MusicManager.MusicPause();
        });
        RequestInterstitial();
    }

    private void Update()
    {
        timer -= Time.deltaTime;

        if (test && timer <= 0)
        {
            StartCoroutine(TestDestroyInterstitial());
            timer = 2.0f;
        }
    }

    IEnumerator TestDestroyInterstitial ()
    {
       interstitial.Destroy();
        yield return new WaitForSeconds(1f);
        if (interstitial == null)
        {
            Debug.LogWarning("null");
        }
        else
        {
            Debug.LogWarning("pas nul");
        }

     }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
    }
}
