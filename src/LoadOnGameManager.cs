using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The song menu: its entries in order and the gem total; starts the chosen song.
/// </summary>
public class LoadOnGameManager : MonoBehaviour
{
    public static LoadOnGameManager instance;
    public tk2dTextMesh txtGem;
    public List<InfoSong> listInfoSong = new List<InfoSong>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        updateGemData();
    }

    public void updateGemData()
    {
        txtGem.text = DataManager.instance.getData(DataManager.KEYGEM).ToString();
    }

    /// <summary>
    /// Spawns the song's map, loads its clip and the ball, and shows the in-game panel. The entry
    /// after it, if any, becomes the end screen's next song.
    /// </summary>
    public void PlaySong(int id)
    {
        int i = listInfoSong.FindIndex(info => info.idSong == id);
        InfoSong song = listInfoSong[i];
        GameManager.instance.listInfoSoning.Add(song);
        GameManager.instance.infoSongNext = i + 1 < listInfoSong.Count ? listInfoSong[i + 1] : null;
        SpawnMap.instance.StartSpawnMap(id);
        SongManager.instance.LoadsongMap(id);
        PlayerController.instance.LoadInfoSong(id, song.nameSong, song.speed, song.strLineSong,
            DataManager.instance.getData(DataManager.KEYSTAR + id), DataManager.instance.getData(DataManager.KEYPER + id));
        GameManager.instance.GAMEMENU.SetActive(false);
        GameManager.instance.ENDGAME.SetActive(false);
        GameManager.instance.MENUGEM.SetActive(false);
        GameManager.instance.LOADONGAME.SetActive(false);
        GameManager.instance.ONGAME.SetActive(true);
        GameManager.isStartGame = true;
    }
}
