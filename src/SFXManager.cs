/*
 * Plays one-shot sound effects through a single AudioSource, each gated by a static volume flag
 * that GameManager's volume button toggles.
 */
using UnityEngine;

public class SFXManager : MonoBehaviour {

    public static SFXManager instance;
    private AudioSource aSource;
    public AudioClip clipDie;
    public AudioClip clipWin;
    public AudioClip clipEndGame;
    public AudioClip clipClick;
    public AudioClip clipPlay;
    public static bool isVolumeOn;

    private void Awake()
    {
        // Only the first instance registers; later copies stay alive but are not reachable through
        // the static field.
        if (SFXManager.instance == null)
            SFXManager.instance = this;
    }

    // Use this for initialization
    void Start () {
        aSource = gameObject.GetComponent<AudioSource>();
        // Start forces the flag back on, so a muted setting from before this object started is
        // overwritten.
        isVolumeOn = true;
	}
	public void ClipDie()
    {
        if(isVolumeOn)
            aSource.PlayOneShot(clipDie);
    }
    public void ClipWin()
    {
        if (isVolumeOn)
            aSource.PlayOneShot(clipWin);
    }
    public void ClipEndGame()
    {
        if (isVolumeOn)
            aSource.PlayOneShot(clipEndGame);
    }

    public void ClipClick()
    {
        if (isVolumeOn)
            aSource.PlayOneShot(clipClick);
    }

    public void ClipPlay()
    {
        if (isVolumeOn)
            aSource.PlayOneShot(clipPlay);
    }
}
