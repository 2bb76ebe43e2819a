using UnityEngine;

/// <summary>
/// One song of the menu, or the end screen's next song: shows its name, singer, best stars and
/// price while locked, and plays, buys or loads it in the level editor when pressed.
/// </summary>
public class InfoSong : MonoBehaviour
{
    public int idSong;
    public string nameSong;
    public string singer;
    public float speed;
    public int type;
    public int price;
    public string strLineSong;

    public tk2dTextMesh txtName;
    public tk2dTextMesh txtSinger;
    public tk2dTextMesh txtPrice;
    public tk2dSprite sprStar;

    void Start()
    {
        ShowInfo();
    }

    public void getInfoSong(int idSong, string nameSong, string singer, float speed, int type, int price, string strLineSong)
    {
        this.idSong = idSong;
        this.nameSong = nameSong;
        this.singer = singer;
        this.speed = speed;
        this.type = type;
        this.price = price;
        this.strLineSong = strLineSong;
    }

    // A priced song stays locked until bought.
    bool isLock()
    {
        return price > 0 && DataManager.instance.getData(DataManager.KEYLOCK + idSong) != 1;
    }

    public void ShowInfo()
    {
        ShowInfoNext();
        sprStar.SetSprite("star_" + DataManager.instance.getData(DataManager.KEYSTAR + idSong));
        txtPrice.text = isLock() ? price.ToString() : string.Empty;
    }

    public void ShowInfoNext()
    {
        txtName.text = nameSong;
        txtSinger.text = singer;
    }

    public void ButtonPlaySong()
    {
        // In the level editor the song is only loaded to build its line.
        if (PlayCreateLine.instance != null)
        {
            SongManager.instance.LoadsongMap(idSong);
            PlayCreateLine.instance.LoadInfoSong(idSong, nameSong, speed, strLineSong);
            return;
        }
        if (isLock())
        {
            int gem = DataManager.instance.getData(DataManager.KEYGEM);
            if (gem < price)
            {
                GameManager.instance.ButtonAddGem();
                return;
            }
            DataManager.instance.setData(DataManager.KEYGEM, gem - price);
            DataManager.instance.setData(DataManager.KEYLOCK + idSong, 1);
            LoadOnGameManager.instance.updateGemData();
            ShowInfo();
        }
        LoadOnGameManager.instance.PlaySong(idSong);
    }
}
