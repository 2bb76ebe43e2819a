// Stand-in for the ad service: there is no ad network here, so no ad is ever loaded. The
// interstitial goes straight on to the end screen, and a video with none loaded opens the
// connection dialog. Only a test sets isVideoLoaded.
using UnityEngine;

public class ADS : MonoBehaviour
{
    public static ADS instance;
    public static bool isEditer = false;
    public bool isVideoLoaded;
    private int idSong;
    private string nameSong;
    private int countTap;
    private int iGem;
    private bool isGem;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void SetInterstitial(int idSong, string nameSong, int countTap, int iGem)
    {
        this.idSong = idSong;
        this.nameSong = nameSong;
        this.countTap = countTap;
        this.iGem = iGem;
    }

    public void ShowInterstitial()
    {
        Debug.Log("ADS: interstitial (no ad network)");
        GameManager.instance.ShowEndGame(idSong, nameSong, countTap, iGem);
    }

    public void SetRewardBasedVideo(bool isSong, bool isGem, bool isStar, InfoSong infoSong)
    {
        this.isGem = isGem;
    }

    public void ShowRewardBasedVideo()
    {
        if (!isVideoLoaded)
        {
            GameManager.instance.ShowOffConnect();
            return;
        }
        if (isGem)
        {
            DataManager.instance.setData(DataManager.KEYGEM, DataManager.instance.getData(DataManager.KEYGEM) + 20);
            LoadOnGameManager.instance.updateGemData();
        }
    }
}
