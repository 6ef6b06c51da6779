/*
 * Plays background music on this object's AudioSource, picking a random clip from the array that
 * matches the static State. Awake records the instance and turns the saved flag on when it is
 * missing. StartMusic must run after Awake to cache the AudioSource; until then updateMusicManager
 * does nothing. Any change to State or Enabled restarts playback, and Update starts a new random
 * clip whenever the current one stops while WaitForMusicEnding is set.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour
{
    public AudioClip[] GameSceneMusic;
    public AudioClip[] MenuSceneMusic;
    public AudioClip[] HighScoreSceneMusic;

    private static string IsMusicEnabledKey = "IsMusicEnabled";
    private static MusicState _State;
    private static MusicManager Instance;
    private static AudioSource MusicAudioSource;
    /// <summary>
    /// Update chains the next clip only while this is true, so stopping or pausing clears it.
    /// </summary>
    private static bool WaitForMusicEnding = false;

    public static bool Enabled
    {
        // A missing key reads as 0, so music counts as disabled until the key is written.
        get { return PlayerPrefs.GetInt(IsMusicEnabledKey) != 0; }
        private set
        {
            PlayerPrefs.SetInt(IsMusicEnabledKey, value ? 1 : 0);

            if (!value)
            {
                WaitForMusicEnding = false;
            }
            updateMusicManager();
        }
    }

    public static MusicState State
    {
        get { return _State; }
        set
        {
            _State = value;
            updateMusicManager();
        }
    }

    public void Awake()
    {
        Instance = this;

        if (!PlayerPrefs.HasKey(IsMusicEnabledKey))
        {
            Enabled = true;
        }
    }

    public static void StartMusic()
    {
        MusicAudioSource = Instance.GetComponent<AudioSource>();
        MusicAudioSource.volume = 0.15f;
        State = MusicState.Menu;
        WaitForMusicEnding = true;
        
        if(PlayerPrefs.GetInt(IsMusicEnabledKey, 1) == 1)
        {
            SetEnabled(true);
        }else
        {
            SetEnabled(false);
        }
    }

    public void Update()
    {
        if (WaitForMusicEnding)
        {
            if (!MusicAudioSource.isPlaying)
            {
                updateMusicManager();
            }
        }
    }

    public static void SetEnabled(bool isEnabled)
    {
        Enabled = isEnabled;
    }

    static void updateMusicManager()
    {
        if (MusicAudioSource != null)
        {
            if (Enabled)
            {
                MusicAudioSource.clip = getRandomClip();
                MusicAudioSource.Play();
                WaitForMusicEnding = true;
            }
            else
            {
                MusicAudioSource.Stop();
                WaitForMusicEnding = false;
            }
        }
    }

    public static void MusicPause()
    {
        // Pausing clears WaitForMusicEnding so that Update does not treat the paused source as
        // finished and start a new clip; resuming sets it again.
        if (Enabled)
        {
            if (MusicAudioSource.isPlaying)
            {
                MusicAudioSource.Pause();
                WaitForMusicEnding = false;
            }
            else
            {
                MusicAudioSource.Play();
                WaitForMusicEnding = true;
            }
        }
    }

    static AudioClip getRandomClip()
    {
        switch (State)
        {
            case MusicState.Game:
                return Instance.GameSceneMusic[Random.Range(0, Instance.GameSceneMusic.Length)];
            case MusicState.HighScore:
                return Instance.HighScoreSceneMusic[Random.Range(0, Instance.HighScoreSceneMusic.Length)];
            case MusicState.Menu:
                return Instance.MenuSceneMusic[Random.Range(0, Instance.MenuSceneMusic.Length)];
        }

        // Reached only for a State outside the three cases, which leaves the source with no clip.
        return null;
    }
}
