/*
 * Plays all game audio from one component reached through static methods, so Awake must run before
 * any of them. The sound toggle lives in PlayerPrefs and defaults to on; PlaySound and the other
 * starting methods check it first. One-shot clips each get a new AudioSource on this object that
 * is destroyed after the clip's length, while the hovering loop, near-wall loop, ship roar and the
 * magnet and multiplier boosters keep their own sources. Update drives the fades and pitch ramps
 * of those sources only while sound is on.
 */
using UnityEngine;


/// <summary>
/// Script principal gérant les sons du jeu
/// </summary>

public class SoundManager : MonoBehaviour
{

    /// <summary>
    /// Stored as 1 or 0; a missing key reads as 0, which is why Awake writes true on first launch.
    /// </summary>
    private static string IsSoundEnabledKey = "IsSoundEnabled";

    // Properties
    public static bool Enabled
    {
        get
        {
            // Read straight from PlayerPrefs on each access, including every Update frame.
            return PlayerPrefs.GetInt(IsSoundEnabledKey) != 0;
        }
        private set
        {
            // The setter is private: outside code switches sound through SetEnabled, which also
            // starts or stops the looping sources.
            PlayerPrefs.SetInt(IsSoundEnabledKey, (value) ? 1 : 0);
        }
    }
    /// <summary>
    /// Reads and writes go through the static hovering source that Awake creates.
    /// </summary>
    public static bool IsHoveringEnabled
    {
        get
        {
            return HoveringAudioSource.isPlaying;
        }
        set
        {
            // With sound off a request to play stops the loop instead, so the getter then reports
            // false.
            if (value && Enabled)
            {
                HoveringAudioSource.Play();
            }
            else
            {
                HoveringAudioSource.Stop();
            }
        }
    }
    /// <summary>
    /// Sets the pitch on the hovering source directly, whether or not it is playing.
    /// </summary>
    public static float HoveringPitch
    {
        get
        {
            return HoveringAudioSource.pitch;
        }
        set
        {
            HoveringAudioSource.pitch = value;
        }
    }

    // Variables

    private float roarFadeTime = 2f;
    /// <summary>
    /// The roar's pitch rises from 1.2 to 2 over roarPitchTime seconds, then its volume falls to 0
    /// over roarFadeTime.
    /// </summary>
    private float roarPitchTime = 5f;
    private float nearWallTime = 1f;
    /// <summary>
    /// Shared by both booster fade-outs and by the near-wall fade in and out, one second each.
    /// </summary>
    private float fadeOutTime = 1f;
    /// <summary>
    /// Coin pitch runs from startPitchValue to maxPitchValue in steps of 0.1 and falls back to the
    /// start coinPitchTime seconds after the last coin.
    /// </summary>
    private float startPitchValue = 1f;
    private float maxPitchValue = 1.5f;
    private float coinPitchTime = 1f;

    // public references

    public AudioClip SideShock;
    /// <summary>
    /// Clips are serialized fields; PlaySound chooses among them, Awake binds Hovering, and
    /// StartSound and PlayShipRoar use NearWall and shipRoar for their loops.
    /// </summary>
    public AudioClip NearWall;
    public AudioClip Death;
    public AudioClip CollectLifeGem;
    public AudioClip CollectShield;
    public AudioClip ShieldBreak;
    public AudioClip CollectMagnet;
    public AudioClip CollectX2Multiplier;
    public AudioClip collectCoin;
    public AudioClip Dodge;
    public AudioClip DodgePerfect;
    public AudioClip DodgeGood;
    public AudioClip MultiplierNextLevel;
    public AudioClip MultiplierLevelMax;
    public AudioClip CalibrationWorking;
    public AudioClip CalibrationGranted;
    public AudioClip TimerCountdown;
    public AudioClip Revive;
    public AudioClip ToggleSwitchSound;
    public AudioClip Hovering;
    public AudioClip DoorOpening;
    public AudioClip ScoreIncreasing;
    public AudioClip LifeGemIncrease;
    public AudioClip NewHighScoreAppear;
    public AudioClip SimpleScoreAppear;
    public AudioClip MenuBtnClick;
    public AudioClip MenuToggle;
    public AudioClip MenuAppear;
    public AudioClip MenuDisappear;
    public AudioClip BuyingSoundCoins;
    public AudioClip BuyingSoundGems;
    public AudioClip IncreaseCounters;
    public AudioClip BuyingSoundBoosters;
    public AudioClip shipRoar;

    /// <summary>
    /// Long-lived sources added to this object on demand; a destroyed source compares equal to
    /// null, which the creation checks rely on.
    /// </summary>
    AudioSource multiBoosterAudioSource;
    AudioSource magnetBoosterAudioSource;
    AudioSource shieldBoosterAudioSource;
    AudioSource nearWallAudioSource;
    AudioSource shipRoarAudioSource;
    public static bool isPlayingNearWall;
    bool needFadeInNearWallSound;
    bool needFadeOutNearWallSound;
    bool needFadeIn;
    bool needFadeOut;
    bool needCheckFade;
    float checkTime;
    float checkFactor;

    /// <summary>
    /// Roar state: StopShipRoar sets needPitchShipRoar, the end of the pitch ramp swaps it for
    /// needFadeShipRoar, and PlayShipRoar clears both.
    /// </summary>
    bool needPitchShipRoar;
    bool needFadeShipRoar;
    float roarFadeFactor;
    float roarPitchFactor;
    float nearWallFactor;
    bool needFadeOutMulti;
    bool needFadeOutMagnet;
    bool needFadeOutShield;
    /// <summary>
    /// Volumes the boosters started at, used as the top of their fade-out lerps.
    /// </summary>
    float multiVolume;
    float magnetVolume;
    float multiFadeOutFactor;
    float magnetFadeOutFactor;

    /// <summary>
    /// needUpdateCoinPitch stays set while coinPitchFactor counts toward 1 after the latest coin.
    /// </summary>
    bool needUpdateCoinPitch;
    float coinPitchValue;
    float coinPitchFactor;

    /// <summary>
    /// Static so the static properties reach them; a second SoundManager's Awake would replace
    /// both.
    /// </summary>
    static AudioSource HoveringAudioSource;
    static SoundManager instance;

    void Awake()
    {
        instance = this;
        coinPitchValue = startPitchValue;
        // Created here, so the hovering properties work only after Awake; the loop is not started
        // until IsHoveringEnabled is set to true.
        HoveringAudioSource = gameObject.AddComponent<AudioSource>();
        HoveringAudioSource.clip = Hovering;
        HoveringAudioSource.loop = true;

        // Only the first launch writes the default; a stored off stays off.
        if (!PlayerPrefs.HasKey(IsSoundEnabledKey))
        {
            Enabled = true;
        }
    }

    public static void StartSound()
    {
        if (Enabled)
        {
            // Every call with sound on adds another near-wall source; SetEnabled calls this only
            // while none exists.
            instance.nearWallAudioSource = instance.gameObject.AddComponent<AudioSource>();
            instance.nearWallAudioSource.clip = instance.NearWall;
            instance.nearWallAudioSource.loop = true;
            // Starts silent but playing, so FadeNearWallSound only needs to raise the volume.
            instance.nearWallAudioSource.volume = 0f;
            instance.nearWallAudioSource.Play();

            PlayShipRoar();
        }
    }

    void Update()
    {
        // While sound is off none of the fades or ramps advance; they resume from the same factors
        // when it comes back.
        if (Enabled)
        {
            DoBoosterFade();
            FadeNearWallSound();
            UpdateCoinPitch();
            UpdateRoarPitch();
        }
    }

    void UpdateCoinPitch()
    {
        if (needUpdateCoinPitch)
        {
            // The pitch does not glide back: it stays raised until the factor reaches 1, then
            // snaps to startPitchValue.
            coinPitchFactor += Time.deltaTime / coinPitchTime;

            if (coinPitchFactor >= 1)
            {
                needUpdateCoinPitch = false;
                coinPitchValue = startPitchValue;
            }
        }
    }

    /// <summary>
    /// Magnet and multiplier each fade with their own factor.
    /// </summary>
    void DoBoosterFade()
    {
        if (needFadeOutMagnet && magnetBoosterAudioSource != null)
        {
            // The factor falls from 1 to 0 over fadeOutTime; with magnetVolume 0.7, half a second
            // in gives a factor of 0.5 and a volume of 0.35.
            magnetFadeOutFactor -= Time.deltaTime / fadeOutTime;
            // Mathf.Lerp clamps its factor, so a factor just below 0 still gives volume 0 on the
            // last frame.
            magnetBoosterAudioSource.volume = Mathf.Lerp(0f, magnetVolume, magnetFadeOutFactor);

            if (magnetFadeOutFactor < 0f)
            {
                needFadeOutMagnet = false;
                // Once destroyed the field tests as missing, so the next PlayMagnetBoosterSound
                // adds a fresh source; the factor is reset for the next fade.
                Destroy(magnetBoosterAudioSource);
                magnetFadeOutFactor = 1f;
            }
        }
        if (needFadeOutMulti)
        {
            multiFadeOutFactor -= Time.deltaTime / fadeOutTime;
            // Same fade as the magnet, from multiVolume down to 0.
            multiBoosterAudioSource.volume = Mathf.Lerp(0f, multiVolume, multiFadeOutFactor);

            if (multiFadeOutFactor < 0f)
            {
                needFadeOutMulti = false;
                Destroy(multiBoosterAudioSource);
                multiFadeOutFactor = 1f;
            }
        }
    }

    void UpdateRoarPitch()
    {
        if (instance.shipRoarAudioSource != null)
        {
            if (needPitchShipRoar)
            {
                roarPitchFactor += Time.deltaTime / roarPitchTime;
                // Example: 2.5 seconds into the five-second ramp the factor is 0.5 and the pitch
                // 1.6.
                instance.shipRoarAudioSource.pitch = Mathf.Lerp(1.2f, 2f, roarPitchFactor);

                if (roarPitchFactor >= 1f)
                {
                    needPitchShipRoar = false;
                    // The fade starts only once the pitch ramp completes, about five seconds after
                    // StopShipRoar.
                    needFadeShipRoar = true;
                    roarFadeFactor = 0f;
                }
            }

            if (needFadeShipRoar)
            {
                roarFadeFactor += Time.deltaTime / roarFadeTime;
                // The fade starts from the 0.3 set in PlayShipRoar.
                instance.shipRoarAudioSource.volume = Mathf.Lerp(0.3f, 0f, roarFadeFactor);

                if (roarFadeFactor >= 1f)
                {
                    needFadeShipRoar = false;
                    // Destroyed rather than stopped, so SetEnabled(true) finds no roar to restart
                    // and the next PlayShipRoar builds a new source.
                    Destroy(instance.shipRoarAudioSource);
                }
            }
        }
    }

    void FadeNearWallSound()
    {
        // The second test below is the negation of this one, so each frame either raises or lowers
        // nearWallFactor, and the volume equals it: a quarter second near a wall gives 0.25.
        if (RaycastTrigger.GetRayStartTrigger() && EventGame.isPlayable)
        {
            // Sound is on, so SetEnabled(true) has created the near-wall source.
            nearWallFactor += Time.deltaTime / fadeOutTime;
            nearWallFactor = Mathf.Clamp01(nearWallFactor);
            nearWallAudioSource.volume = Mathf.Clamp01(nearWallFactor);

            // Resumes a loop stopped by the fade-out below or by SetEnabled(false).
            if (!nearWallAudioSource.isPlaying)
            {
                nearWallAudioSource.Play();
            }
        }

        if (!RaycastTrigger.GetRayStartTrigger() || !EventGame.isPlayable)
        {
            if (nearWallAudioSource != null)
            {
                nearWallFactor -= Time.deltaTime / fadeOutTime;
                nearWallFactor = Mathf.Clamp01(nearWallFactor);
                nearWallAudioSource.volume = Mathf.Clamp01(nearWallFactor);

                // Stops the silent loop; the first branch plays it again on the next approach.
                if (nearWallFactor <= 0f)
                {
                    nearWallAudioSource.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Reuses the existing roar source if there is one, so calling again restarts it at volume 0.3
    /// and pitch 1.2 and cancels a pending pitch rise and fade.
    /// </summary>
    public static void PlayShipRoar()
    {
        if (Enabled)
        {
            if (instance.shipRoarAudioSource == null)
            {
                instance.shipRoarAudioSource = instance.gameObject.AddComponent<AudioSource>();
            }

            instance.shipRoarAudioSource.clip = instance.shipRoar;
            instance.shipRoarAudioSource.loop = true;
            instance.shipRoarAudioSource.volume = 0.3f;
            instance.shipRoarAudioSource.pitch = 1.2f;
            instance.shipRoarAudioSource.Play();
            instance.needPitchShipRoar = false;
            instance.needFadeShipRoar = false;
        }
    }


    public static void StopShipRoar()
    {
        if (Enabled)
        {
            // Does not stop at once: the roar rises in pitch for roarPitchTime, fades for
            // roarFadeTime, about seven seconds in all, and its source is then destroyed.
            instance.needPitchShipRoar = true;
            instance.roarPitchFactor = 0f;
        }
    }

    public static void PlaySound(GameSounds sound, float pitch = 1)
    {
        if (Enabled)
        {
            // Values missing from the switch play nothing. The pitch argument is ignored for the
            // magnet and multiplier boosters and for coins, which use coinPitchValue; each case
            // fixes its own volume.
            switch (sound)
            {
                case GameSounds.SideShock:
                    PlayClipAt(instance.SideShock, pitch, 0.5f);
                    break;

                case GameSounds.NearWall:
                    PlayClipAt(instance.NearWall, pitch, 1);
                    break;

                case GameSounds.Death:
                    PlayClipAt(instance.Death, pitch, 0.5f);
                    break;

                case GameSounds.CollectMediKit:
                    PlayClipAt(instance.CollectLifeGem, pitch, 0.5f);
                    break;

                case GameSounds.CollectShield:
                    PlayClipAt(instance.CollectShield, pitch, 0.7f);
                    break;

                case GameSounds.ShieldBreak:
                    PlayClipAt(instance.ShieldBreak, pitch, 0.7f);
                    break;

                case GameSounds.CollectMagnet:
                    PlayMagnetBoosterSound(0.7f);
                    break;

                case GameSounds.CollectX2Multiplier:
                    PlayMultiBoosterSound(0.8f);
                    break;

                case GameSounds.CollectCoin:
                    // The coin plays at the current pitch before CollectCoin raises it: three
                    // quick coins play at 1.0, 1.1 and 1.2, and from the sixth on the pitch holds
                    // at 1.5.
                    PlayClipAt(instance.collectCoin, instance.coinPitchValue, 0.3f);
                    instance.CollectCoin();
                    break;

                case GameSounds.Dodge:
                    PlayClipAt(instance.Dodge, pitch, 1);
                    break;

                case GameSounds.MultiplierLevelUp:
                    PlayClipAt(instance.MultiplierNextLevel, pitch, 0.7f);
                    break;

                case GameSounds.MultiplierLevelMax:
                    PlayClipAt(instance.MultiplierLevelMax, pitch, 0.7f);
                    break;

                case GameSounds.CalibrationPending:
                    PlayClipAt(instance.CalibrationWorking, pitch, 0.7f);
                    break;

                case GameSounds.CalibrationLost:
                    PlayClipAt(instance.CalibrationGranted, pitch, 0.7f);
                    break;

                case GameSounds.TimerCountdown:
                    PlayClipAt(instance.TimerCountdown, pitch, 0.9f);
                    break;

                case GameSounds.Revive:
                    PlayClipAt(instance.Revive, pitch, 0.7f);
                    break;

                case GameSounds.ToggleSwitchSound:
                    PlayClipAt(instance.ToggleSwitchSound, pitch, 1);
                    break;

                case GameSounds.ScoreIncreasing:
                    PlayClipAt(instance.ScoreIncreasing, pitch, 1);
                    break;

                case GameSounds.LifeGemIncrease:
                    PlayClipAt(instance.LifeGemIncrease, pitch, 1);
                    break;

                case GameSounds.NewHighScoreAppear:
                    PlayClipAt(instance.NewHighScoreAppear, pitch, 1);
                    break;

                case GameSounds.SimpleScoreAppear:
                    PlayClipAt(instance.SimpleScoreAppear, pitch, 1);
                    break;

                case GameSounds.MenuBtnClick:
                    PlayClipAt(instance.MenuBtnClick, pitch, 1);
                    break;

                case GameSounds.MenuToggle:
                    PlayClipAt(instance.MenuToggle, pitch, 1);
                    break;

                case GameSounds.MenuAppear:
                    PlayClipAt(instance.MenuAppear, pitch, 1);
                    break;

                case GameSounds.MenuDisappear:
                    PlayClipAt(instance.MenuDisappear, pitch, 1);
                    break;

                case GameSounds.BuyingSoundGems:
                    PlayClipAt(instance.BuyingSoundGems, pitch, 1);
                    break;

                case GameSounds.BuyingSoundCoins:
                    PlayClipAt(instance.BuyingSoundCoins, pitch, 1);
                    break;

                case GameSounds.IncreaseCounters:
                    PlayClipAt(instance.IncreaseCounters, pitch, 1);
                    break;

                case GameSounds.BuyingSoundBoosters:
                    PlayClipAt(instance.BuyingSoundBoosters, pitch, 1);
                    break;

                case GameSounds.DoorOpening:
                    PlayClipAt(instance.DoorOpening, pitch, 0.4f);
                    break;
            }
        }
    }

    static void PlayClipAt(AudioClip clip, float pitch, float volume = 1)
    {
        // Each call adds its own source, so overlapping sounds do not cut each other off; the
        // source is destroyed after clip.length seconds regardless of pitch, and the clip must be
        // assigned since clip.length is read.
        var source = instance.gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.pitch = pitch;
        source.volume = volume;
        source.Play();

        Destroy(source, clip.length);
    }

    void CollectCoin()
    {
        if (Enabled)
        {
            coinPitchValue += 0.1f;
            // Clamped so the pitch tops out at maxPitchValue; resetting the factor restarts the
            // one-second wait before the pitch drops back.
            coinPitchValue = Mathf.Clamp(coinPitchValue, startPitchValue, maxPitchValue);
            needUpdateCoinPitch = true;
            coinPitchFactor = 0f;
        }
    }

    static void PlayMultiBoosterSound(float volume = 1)
    {
        if (Enabled)
        {
            // A missing or finished source is replaced by a new one; one still playing is
            // restarted from the start with its volume restored, which also cancels a fade-out in
            // progress.
            if (!instance.multiBoosterAudioSource || !instance.multiBoosterAudioSource.isPlaying)
            {
                instance.multiBoosterAudioSource = instance.gameObject.AddComponent<AudioSource>();
                instance.multiBoosterAudioSource.clip = instance.CollectX2Multiplier;
                instance.multiBoosterAudioSource.pitch = 1f;

                // Recorded so DoBoosterFade fades from this level.
                instance.multiVolume = volume;
                instance.multiBoosterAudioSource.volume = volume;
                instance.multiBoosterAudioSource.Play();

                instance.needFadeOutMulti = false;
            }
            else
            {
                instance.multiBoosterAudioSource.Play();
                instance.multiBoosterAudioSource.volume = volume;
                instance.needFadeOutMulti = false;
            }
        }
    }

    static void PlayMagnetBoosterSound(float volume = 1)
    {
        if (Enabled)
        {
            if (!instance.magnetBoosterAudioSource || !instance.magnetBoosterAudioSource.isPlaying)
            {
                instance.magnetBoosterAudioSource = instance.gameObject.AddComponent<AudioSource>();
                instance.magnetBoosterAudioSource.clip = instance.CollectMagnet;
                instance.magnetBoosterAudioSource.pitch = 1f;

                instance.magnetVolume = volume;
                instance.magnetBoosterAudioSource.volume = volume;
                instance.magnetBoosterAudioSource.Play();

                instance.needFadeOutMagnet = false;
            }
            else
            {
                // As for the multiplier, a restart cancels a pending fade-out and restores the volume.
                instance.magnetBoosterAudioSource.Play();
                instance.magnetBoosterAudioSource.volume = volume;
                instance.needFadeOutMagnet = false;
            }
        }
    }

    public static void FadeOutBoosterSound(BoosterType booster)
    {
        if (Enabled)
        {
            // Only the multiplier and magnet fade; any other BoosterType does nothing. Resetting
            // the factor to 1 means a second call restarts the fade from full volume.
            switch (booster)
            {
                case BoosterType.multi:
                    if (instance.multiBoosterAudioSource != null)
                    {
                        instance.needFadeOutMulti = true;
                        instance.multiFadeOutFactor = 1f;
                    }
                    break;
                case BoosterType.magnet:
                    if (instance.magnetBoosterAudioSource != null)
                    {
                        instance.needFadeOutMagnet = true;
                        instance.magnetFadeOutFactor = 1f;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Enabling gives the near-wall source and the roar of StartSound once (the saved toggle at boot,
    /// or the player later); re-enabling restarts a roar source that still exists. Disabling stops
    /// the roar and the near-wall loop; the booster sources are left as they are.
    /// </summary>
    public static void SetEnabled(bool isEnabled)
    {
        // The preference is written first, because StartSound and PlayShipRoar check Enabled and
        // would do nothing otherwise.
        SoundManager.Enabled = isEnabled;

        if (isEnabled)
        {
            if (instance.nearWallAudioSource == null)
            {
                StartSound();
            }
            if (instance.shipRoarAudioSource != null && !instance.shipRoarAudioSource.isPlaying)
            {
                PlayShipRoar();
            }
        }
        else
        {
            if (instance.shipRoarAudioSource != null)
            {
                instance.shipRoarAudioSource.Stop();
            }
            // FadeNearWallSound plays it again near a wall once sound is back on.
            if (instance.nearWallAudioSource != null)
            {
                instance.nearWallAudioSource.Stop();
            }
        }
    }
}
