/*
 * Keeps one music player across scenes and cycles through the songs array, with keys to quit, skip
 * a track and mute. The first instance becomes main and survives scene loads, and any later
 * instance destroys itself. Update starts the next clip whenever nothing is playing. It fades the
 * volume down while muted or quieted and raises it toward the volume field otherwise.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    public static MusicPlayer main;

    public AudioSource mPlayer;
    public AudioClip[] songs;

    public int currentSong;

    public float volume;

    private bool quiteMusic;

    private bool playerMuted;

    // Use this for initialization
    void Start()
    {
        if (main == null)
        {
            main = this;
            DontDestroyOnLoad(this.gameObject);
            if (mPlayer == null)
            {
                // If no source is assigned, one is added with spatialBlend 0, so the music plays
                // fully 2D whatever the listener's position.
                mPlayer = this.gameObject.AddComponent<AudioSource>();
                mPlayer.spatialBlend = 0.0f;
                mPlayer.Play();
                  
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (Input.GetKeyDown(KeyCode.Period))
        {
            startNewTrack();
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            // Unmuting restarts playback at once, and the fade code below then ramps the volume
            // back up.
            playerMuted = !playerMuted;
            if (!playerMuted)
            {
                mPlayer.Play();
            }
        }

        // currentSong is the index of the next clip, not the one playing, and it wraps past the
        // end. With 3 songs it goes 0, 1, 2, 0.
        if (!mPlayer.isPlaying && !quiteMusic && !playerMuted)
        {
            mPlayer.clip = songs[currentSong];
            mPlayer.Play();
            currentSong++;
            if (currentSong >= songs.Length)
            {
                currentSong = 0;
            }
        }

        if (quiteMusic || playerMuted)
        {
            if (mPlayer.volume > 0.0f)
            {
                // Volume changes by one unit per second, so a fade from full volume takes about a
                // second. Playback stops at zero, and the restart check above does not fire while
                // music is quieted or muted.
                mPlayer.volume -= Time.deltaTime;
            }
            else
            {
                mPlayer.volume = 0.0f;
                mPlayer.Stop();
            }
        }
        else
        {
            if (mPlayer.volume > volume)
            {
                // A volume above the target is snapped down at once, while a lower one rises
                // gradually.
                mPlayer.volume = volume;
            }
            else if (mPlayer.volume < volume)
            {
                mPlayer.volume += Time.deltaTime;
            }
        }
    }
    public void turnOffMusic()
    {
        quiteMusic = true;
    }
    public void turnOnMusic()
    {
        quiteMusic = false;
        mPlayer.Play();
    }
    public void startNewTrack()
    {
        quiteMusic = false;
        mPlayer.clip = songs[currentSong];
        mPlayer.Play();
        currentSong++;
        if (currentSong >= songs.Length)
        {
            currentSong = 0;
        }
    }

}
