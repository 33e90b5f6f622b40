using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Created per scene. The static fields outlive scene loads and carry the score, the pending sound
/// and the music player between levels.
/// </summary>
public class GameController : MonoBehaviour
{
    public Transform PlatformPlayer;
    public Transform CurrentSpawnPoint;
    public AudioSource musicPlayerSource;
    public static AudioClip soundOnStart;
    public string NextLevelName;
    public static bool hasLevelCompleted;
    public Transform musicplayerPrefab;
    public static Transform musicPlayer;

    public float t_secondsCount;
    public int t_minuteCount;

    public int LevelMaxScore;
    public static int TotalScore;

    public static int CurrentScore;
    public static int TotalMaxScore;
    public float GameCompleteTimer;
    public AudioClip deathSnd;
    public AudioClip mainMusic;
    public AudioClip completeMusic;

    private void Awake()
    {
        //If there is no existing music player object, create a new one
        if(musicPlayer == null) {
            // The static reference survives scene loads. If its object was destroyed, Unity's null
            // check is true and a new one is made.
            musicPlayer = Instantiate(musicplayerPrefab, Vector3.zero, Quaternion.identity);
            DontDestroyOnLoad(musicPlayer);
        }
        musicPlayerSource = musicPlayer.GetComponent<AudioSource>();
        
        //Play required SFX when the scene starts
        if(soundOnStart != null) {
            PlatformPlayer.GetComponent<AudioSource>().PlayOneShot(soundOnStart, 1);
            // Cleared so the clip plays only once, not on every later scene start.
            soundOnStart = null;
        }
        // The static flag keeps its value across loads, so without this reset a new level would
        // end at once.
        hasLevelCompleted = false;
    }

    private void Start()
    {
        // Start main music
        PlayMusic();
    }

    private void Update()
    {
        if(hasLevelCompleted) {
            if(musicPlayerSource.clip != completeMusic) {
                PlayMusic(completeMusic);
            }

            GameCompleteTimer += Time.deltaTime;

            //level is done, proceed to next level
            if(GameCompleteTimer > 3) {
                LevelDone();
            }
        } else {
            t_secondsCount = t_secondsCount + Time.deltaTime;

            if (t_secondsCount >= 60f)
            {
                //if it has been 60 seconds
                t_minuteCount = t_minuteCount + 1;
                // Resets to zero instead of subtracting 60, dropping that frame's overshoot; 60.02
                // becomes 0.
                t_secondsCount = 0f;
            }
        }
    }

    public void Respawn()
    {
        Debug.Log("Respawning...");
        // The controller is disabled while teleporting, since an enabled CharacterController can
        // override a direct position change.
        PlatformPlayer.GetComponent<CharacterController>().enabled = false;
        PlatformPlayer.position = CurrentSpawnPoint.position;
        PlatformPlayer.GetComponent<CharacterController>().enabled = true;
    }

    public void Restart()
    {
        Debug.Log("Restarting level...");
        // Only this attempt's pizza is lost; TotalScore is untouched.
        CurrentScore = 0;
        // Stored statically so Awake in the reloaded scene plays it.
        PlaySoundOnSceneStart(deathSnd);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    //Called in a script to play a sound on scene start
    public void PlaySoundOnSceneStart(AudioClip snd)
    {
        soundOnStart = snd;
    }

    //Plays a sound based on the AudioClip, creating a GameObject at the given location
    public static void OneShotSoundHere(Vector3 location, AudioClip audio)
    {
        GameObject soundPlayer = new GameObject("OneShotSound");
        soundPlayer.transform.position = location;
        AudioSource soundSource = soundPlayer.AddComponent<AudioSource>();
        soundSource.PlayOneShot(audio, 1);
        // DestroyAfterTime removes the object after its default 2 seconds, cutting off longer
        // clips.
        soundPlayer.AddComponent<DestroyAfterTime>();
    }

    //Triggered from the level complete trigger, sets variable to wrap up the level
    public static void LevelComplete()
    {
        Debug.Log("Level complete!");
        // Only raises the flag. Update handles the music switch and the scene load.
        hasLevelCompleted = true;
    }

    //Called once the player is done with the level
    public void LevelDone()
    {
        TotalScore += CurrentScore;
        TotalMaxScore += LevelMaxScore;
        CurrentScore = 0;
        SceneManager.LoadScene(NextLevelName);
    }

    public void PlayMusic(AudioClip musicChoice=null, bool loop = false)
    {
        // With no clip given and the main music already set, nothing happens, so the track doesn't
        // restart.
        if(musicChoice == null && musicPlayerSource.clip == mainMusic) {
            return;
        }
        if(musicChoice == null) {
            musicPlayerSource.clip = mainMusic;
            musicPlayerSource.loop = true;
            musicPlayerSource.Play();
        } else {
            musicPlayerSource.clip = musicChoice;
            // A chosen clip loops only when asked; the main music always loops.
            musicPlayerSource.loop = loop;
            musicPlayerSource.Play();            
        }
    }

    public static void ResetValues()
    {
        TotalScore = 0;
        CurrentScore = 0;
        TotalMaxScore = 0;
    }
}
