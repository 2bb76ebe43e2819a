/*
 * Runs the end-of-song screen and the menu buttons through one static instance plus static
 * counters and flags shared with other classes. ShowEndGame rates the run from the static hit
 * counts, keeps the best star rating and adds the earned gems through DataManager, then counts the
 * gem label up and fills the next-song button. The Next, Home and Replay handlers each clear the
 * flags and hit counters and reset the player and camera, while the pause and volume handlers flip
 * global time and sound state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake only; a later GameManager keeps running but cannot be reached through
    /// this field.
    /// </summary>
    public static GameManager instance;
    public GameObject ENDGAME;
    public GameObject GAMEMENU;
    public GameObject ONGAME;
    public GameObject ADDGEM;
    public GameObject PAUSE;
    public GameObject LOADONGAME;
    public GameObject MENUGEM;
    public GameObject CONNECT;
    public GameObject ButtonNext;

    /// <summary>
    /// Total notes of the song, used as the denominator for the star thresholds and the timeline
    /// fill at the end of a run.
    /// </summary>
    public static int countNote;
    /// <summary>
    /// Hit counters by grade, weighted 2, 1 and 1 in the score and zeroed by the Next, Home and
    /// Replay handlers.
    /// </summary>
    public static int countPer;
    public static int countGre;
    public static int countGoo;
    private int iGeming;

    public static bool isLose;
    public static bool isWin;
    public static bool isStartGame;
    public static bool isTapFirt;
    public static bool isLoadMap;

    public tk2dSprite sprStarEndGame;
    public tk2dSprite sprVolume;
    public tk2dTextMesh txtNameSong;
    public tk2dTextMesh txtScore;
    public tk2dTextMesh txtEndGem;
    public tk2dTextMesh txtAddGem;
    public tk2dClippedSprite endTimeLine;

    public InfoSong infoSongNext;

    public static string urlAds = "market://details?id=com.belnorel.btsdancingline";
    public static string urlRate = "market://details?id=com.belnorel.kpopdancingline";
    private bool isVolume = true;

    /// <summary>
    /// Song entries that ButtonHome redraws with ShowInfo when returning to the menu, after which
    /// the list is emptied.
    /// </summary>
    public List<InfoSong> listInfoSoning = new List<InfoSong>();

    private void Awake()
    {
        if (GameManager.instance == null)
        {
            GameManager.instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        iGeming = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A win gives 3 stars; otherwise the tap ratio decides, so with 30 notes, 21 taps beats 20.1
    /// for 2 stars and 10 taps beats 9.9 for 1. A tap count exactly on a threshold drops to the
    /// lower tier because the tests are strict.
    /// </summary>
    void getInfoEndGame(int id, string nameSong, int iCountTap)
    {
        int iStar;
        if (isWin)
            iStar = 3;
        else
        {
            if (iCountTap > 0.67f * countNote)
                iStar = 2;
            else if (iCountTap > 0.33f * countNote)
                iStar = 1;
            else
                iStar = 0;
        }

        // Stored only when higher, so the saved rating per song id is the best ever reached.
        int iStarData = DataManager.instance.getData(DataManager.KEYSTAR + id);
        if (iStar > iStarData)
        {
            DataManager.instance.setData(DataManager.KEYSTAR + id, iStar);
        }

        sprStarEndGame.SetSprite("star_" + iStar);
        txtNameSong.text = nameSong;
        // Perfect hits count double: 5 perfect, 3 great and 2 good score 10 + 3 + 2 = 15.
        int score = countPer * 2 + countGre + countGoo;
        txtScore.text = string.Empty + score;
        // Clips the timeline sprite to the fraction of notes tapped, so 15 taps out of 30 notes
        // shows half the bar.
        float percentTimeLine = (float)iCountTap / countNote;
        endTimeLine.clipTopRight = new Vector2(percentTimeLine, 1);
    }

    /// <summary>
    /// The gems are saved before the counting animation starts, so the stored total is correct even
    /// if the screen is left early.
    /// </summary>
    public void ShowEndGame(int id, string nameSong, int countTap, int iGem)
    {
        
        ENDGAME.SetActive(true);
        MENUGEM.SetActive(true);
        getInfoEndGame(id, nameSong,countTap);
        int gem = DataManager.instance.getData(DataManager.KEYGEM) + iGem;
        DataManager.instance.setData(DataManager.KEYGEM, gem);
        LoadOnGameManager.instance.updateGemData();
        iGeming = 0;
        StartCoroutine(countAddGem(iGem));
        SFXManager.instance.ClipEndGame();
        getInfoSongNext();
    }

    void getInfoSongNext()
    {
        if (infoSongNext != null)
        {
            ButtonNext.SetActive(true);
            ButtonNext.GetComponent<InfoSong>().getInfoSong(infoSongNext.idSong, infoSongNext.nameSong, infoSongNext.singer, infoSongNext.speed, infoSongNext.type, infoSongNext.price,infoSongNext.strLineSong);
            ButtonNext.GetComponent<InfoSong>().ShowInfoNext();
        }
        else
            ButtonNext.SetActive(false);
    }

    /// <summary>
    /// Counts the shown gem total up from zero by one every 0.01 seconds, restarting itself until
    /// iGeming reaches iGem.
    /// </summary>
    IEnumerator countAddGem(int iGem)
    {
        yield return new WaitForSeconds(0.01f);
        if (iGeming < iGem)
        {
            iGeming++;
            // Each step starts a fresh coroutine instead of looping; since every wait lasts at
            // least one frame, 50 gems take at least 50 frames and half a second.
            StartCoroutine(countAddGem(iGem));
            txtEndGem.text = "+" + iGeming;
        }
        else
        {
            iGeming = iGem;
            txtEndGem.text = "+" + iGeming;
        }
    }

    public void ButtonNextClick()
    {
        Destroy(SpawnMap.MapOnGaming);
        isStartGame = false;
        isWin = false;
        isLose = false;
        LOADONGAME.SetActive(true);
        MENUGEM.SetActive(false);
        PlayerController.instance.ResetPlay();
        CameraManager.instance.ResetCam();
        SFXManager.instance.ClipClick();
        countPer = 0;
        countGre = 0;
        countGoo = 0;
    }

    public void ButtonHome()
    {
        Destroy(SpawnMap.MapOnGaming);
        isStartGame = false;
        isWin = false;
        isLose = false;
        ENDGAME.SetActive(false);
        GAMEMENU.SetActive(true);
        ONGAME.SetActive(false);
        LOADONGAME.SetActive(true);
        PlayerController.instance.ResetPlay();
        for (int i = 0; i < listInfoSoning.Count; i++)
            listInfoSoning[i].ShowInfo();
        listInfoSoning.Clear();
        CameraManager.instance.ResetCam();
        countPer = 0;
        countGre = 0;
        countGoo = 0;
        SFXManager.instance.ClipClick();
        MENUGEM.SetActive(true);
    }

    public void ButtonReplay()
    {
        // Replay keeps the current map and restarts at once with isStartGame true, reactivating
        // the first lines through resetLine instead of spawning a new map.
        isStartGame = true;
        isWin = false;
        isLose = false;
        ENDGAME.SetActive(false);
        SpawnMap.mapManager.resetLine();
        PlayerController.instance.ResetPlay();
        CameraManager.instance.ResetCam();
        countPer = 0;
        countGre = 0;
        countGoo = 0;
        SFXManager.instance.ClipClick();
        MENUGEM.SetActive(false);
    }

    public void ButtonRate()
    {
        Application.OpenURL(urlRate);
        SFXManager.instance.ClipClick();
    }

    public void ButtonAddGem()
    {
        ADDGEM.SetActive(true);
        txtAddGem.text = DataManager.instance.getData(DataManager.KEYGEM)+"";
        SFXManager.instance.ClipClick();
    }
    public void ButtonOff()
    {
        ADDGEM.SetActive(false);
        SFXManager.instance.ClipClick();
    }
    public void ButtonAdsGem()
    {
        // Sets up the reward with these flags and then shows the video; the gem panel closes
        // straight after the call.
        ADS.instance.SetRewardBasedVideo(false,true,false,null);
        ADS.instance.ShowRewardBasedVideo();
        ADDGEM.SetActive(false);
        SFXManager.instance.ClipClick();
    }
    public void ButtonVolume()
    {
        // Music and effects are switched together; the click sound plays only when turning on,
        // because ClipClick checks the flag just set.
        isVolume = !isVolume;
        if (isVolume)
        {
            sprVolume.SetSprite("icon_volume_O");
            SongManager.isVolumeOn = true;
            SFXManager.isVolumeOn = true;
            SFXManager.instance.ClipClick();
        }
        else
        {
            sprVolume.SetSprite("icon_volume_X");
            SongManager.isVolumeOn = false;
            SFXManager.isVolumeOn = false;
        }
    }

    public void ButtonPause()
    {
        PAUSE.SetActive(true);
        // Stops scaled time and the song together; ButtonRePause undoes both and restores
        // timeScale to 1.
        Time.timeScale = 0;
        SongManager.instance.PauseSong();
        SFXManager.instance.ClipClick();
    }

    public void ButtonRePause()
    {
        PAUSE.SetActive(false);
        Time.timeScale = 1;
        SongManager.instance.RePauseSong();
        SFXManager.instance.ClipClick();
    }

    public void ButtonOffConnect()
    {
        CONNECT.SetActive(false);
    }

    public void ShowOffConnect()
    {
        CONNECT.SetActive(true);
    }
}
