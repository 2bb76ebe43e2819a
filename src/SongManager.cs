using UnityEngine;
using System.Collections;

public class SongManager : MonoBehaviour
{

    public static SongManager instance;
    private AudioSource aSource;
    private float fPitch;
    public static bool isVolumeOn;
    private AudioClip SongPlay;

    /// <summary>
    /// The first SongManager to wake becomes the shared instance; later ones leave it unchanged.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        aSource = GetComponent<AudioSource>();
        fPitch = 1f;
        isVolumeOn = true;
    }
    /// <summary>
    /// Load song of map by id
    /// </summary>
    /// <param name="id">id of song</param>
    public void LoadsongMap(int id)
    {
        // The clip is loaded even with the volume off, so it is ready when the volume comes back on.
        if (isVolumeOn)
        {
            aSource.pitch = 1f;
            aSource.Stop();
            aSource.volume = 1f;
        }
        SongPlay = Resources.Load("Songs/" + id) as AudioClip;
    }

    public void PlaySong()
    {
        if (isVolumeOn)
        {
            aSource.pitch = 1f;
            aSource.Stop();
            aSource.volume = 1f;
            aSource.PlayOneShot(SongPlay);
        }
    }
    /// <summary>
    /// Slow down the song until it stops when the ball dies
    /// </summary>
    public void SongDie()
    {
        if (isVolumeOn)
        {
            StartCoroutine(timeSongDie());
        }
    }

    private IEnumerator timeSongDie()
    {
        // Waits about one frame per step. Each step lowers the pitch by 0.025, so starting from 1
        // the song slows to a stop over roughly 40 frames.
        yield return new WaitForSeconds(Time.deltaTime);
        if (fPitch > 0f)
        {
            fPitch -= 0.025f;
            StartCoroutine(timeSongDie());
            aSource.pitch = fPitch;
        }
        else
        {
            // Reset so the next death starts slowing from full pitch again.
            fPitch = 1f;
            aSource.Stop();
        }
    }

    public void StopSong()
    {
        aSource.Stop();
    }

    public void PauseSong()
    {
        aSource.Pause();
    }

    public void RePauseSong()
    {
        aSource.Play();
    }
}
