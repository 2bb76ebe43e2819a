/*
 * xUnit tests that boot the game through Example.Boot and drive it with text commands (wait, tap,
 * click, key, scene, save) given to Example.Command. They then check scene objects, PlayerPrefs
 * values and what was written to the console. Each test's constructor captures Console output,
 * clears PlayerPrefs, and resets the time scale and GameManager's static flags and counters, since
 * statics keep their values from one test to the next. Test parallelization is turned off because
 * every test shares those statics and the console. MakeMap records a map in the CreateLine editor
 * and saves it, and Play taps the same rhythm on that song in PlayGame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the program does, then drives it with the example's commands.
public class GameTests
{
    /// <summary>
    /// Everything written to Console lands here, so tests can look for messages such as
    /// interstitial, OpenURL or Exception.
    /// </summary>
    StringWriter console = new StringWriter();

    public GameTests()
    {
        Console.SetOut(console);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        // These statics would otherwise carry a win, loss or tap count over from an earlier test
        // into the next Boot.
        GameManager.isStartGame = GameManager.isWin = GameManager.isLose = GameManager.isTapFirt = false;
        GameManager.countPer = GameManager.countGre = GameManager.countGoo = 0;
        Example.Boot();
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Example.Command(command);
    }

    // The first tap, then one tap after each of the gaps in frames.
    static void Taps(params int[] gaps)
    {
        Run("tap");
        // Waits gap - 1 frames before each tap: Taps(40, 40) runs tap, wait 39, tap, wait 39, tap.
        foreach (int gap in gaps)
            Run("wait " + (gap - 1), "tap");
    }

    static int[] Even(int taps)
    {
        // Gives taps - 1 gaps of 40, so Even(9) has eight gaps and Taps(Even(9)) makes nine taps.
        // taps must be at least 1, or the array length goes negative.
        int[] gaps = new int[taps - 1];
        Array.Fill(gaps, 40);
        return gaps;
    }

    // Builds and saves a song's map in the editor: a tap every 40 frames, E, the counting tap.
    static void MakeMap(int id, int taps)
    {
        Run("scene CreateLine", "click song" + id);
        Taps(Even(taps));
        // The E key and the final tap keep the same 40-frame rhythm, each preceded by wait 39. The
        // map is then saved under id.
        Run("wait 39", "key E", "wait 39", "tap", "save " + id);
    }

    static void Play(int id, int taps)
    {
        Run("scene PlayGame", "click song" + id);
        // Called after MakeMap with the same id and count, this repeats the editor's taps exactly.
        // A smaller count stops tapping partway through the map.
        Taps(Even(taps));
    }

    [Fact]
    public void StartShowsTheSongMenu()
    {
        // Seeded before the menu first appears, so the song list and the gem label read these
        // values.
        PlayerPrefs.SetInt(DataManager.KEYSTAR + 2, 2);
        PlayerPrefs.SetInt(DataManager.KEYGEM, 12);
        // At 24 frames after boot no GameManager exists yet; two frames later the menu and its
        // song list are up.
        Run("wait 24");
        Assert.True(GameManager.instance == null);
        Run("wait 2");
        InfoSong[] songs = LoadOnGameManager.instance.listInfoSong.ToArray();
        Assert.Equal("Neon Steps", songs[0].txtName.text);
        // songs[1] is song 2, so the seeded KEYSTAR + 2 value shows as star_2. Its price text is
        // empty, while songs[2] still shows 30.
        Assert.Equal("star_2", songs[1].sprStar.spriteName);
        Assert.Equal("", songs[1].txtPrice.text);
        Assert.Equal("30", songs[2].txtPrice.text);
        Assert.Equal("12", LoadOnGameManager.instance.txtGem.text);
    }

    [Fact]
    public void EditorBuildsTheMapFromTaps()
    {
        Run("scene CreateLine", "click song1");
        Taps(Even(9));
        Run("wait 39", "key E", "wait 39");
        Transform map = PlayCreateLine.instance.SPAWNMAP;
        Vector3 gap = CameraManager.instance.transform.position - PlayCreateLine.instance.transform.position;
        // After nine taps and E, the line head is above y = 1000, and the camera is within 20
        // units of it on both axes.
        Assert.True(Math.Abs(gap.x) < 20 && Math.Abs(gap.y) < 20 && PlayCreateLine.instance.transform.position.y > 1000);
        Run("tap", "save 1");
        Assert.Equal(9, map.GetComponent<MapManager>().countNote);
        int corners = 0, ends = 0, narrow = 0;
        for (int i = 0; i < map.childCount; i++)
        {
            GameObject piece = map.GetChild(i).gameObject;
            corners += piece.tag == "conner" ? 1 : 0;
            ends += piece.tag == "lineend" ? 1 : 0;
            tk2dTiledSprite straight = piece.GetComponent<tk2dTiledSprite>();
            // A straight piece 76 wide counts as narrow, and its BoxCollider2D must match that
            // width.
            if (straight != null && straight.dimensions.x == 76)
            {
                narrow++;
                Assert.Equal(76, piece.GetComponent<BoxCollider2D>().size.x);
            }
            Assert.Equal(0, piece.transform.childCount);
        }
        Assert.Equal(25, map.childCount);
        Assert.Equal(7, corners);
        Assert.Equal(1, ends);
        Assert.Equal(2, narrow);
        // Saving makes the same 25-piece map loadable from Resources as Map/1.
        Assert.Equal(25, ((GameObject)Resources.Load("Map/1")).transform.childCount);
        // A tap past the end of the line string spawns nothing.
        Run("tap");
        Assert.Equal(25, map.childCount);
        Assert.DoesNotContain("Exception", console.ToString());
    }

    [Fact]
    public void SameTapsWinTheMap()
    {
        MakeMap(1, 9);
        Play(1, 9);
        Run("wait 400");
        Assert.True(GameManager.isWin);
        GameManager gm = GameManager.instance;
        Assert.True(gm.ENDGAME.activeSelf);
        Assert.True(PlayerController.instance.parWin.isPlaying);
        Assert.Equal("star_3", gm.sprStarEndGame.spriteName);
        Assert.Equal("15", gm.txtScore.text);
        Assert.Equal(1f, gm.endTimeLine.clipTopRight.x);
        Assert.Equal(3, PlayerPrefs.GetInt(DataManager.KEYSTAR + 1));
        // PlayerPrefs started empty, so one three-star win leaves 7 gems, both stored and shown on
        // the menu.
        Assert.Equal(7, PlayerPrefs.GetInt(DataManager.KEYGEM));
        Assert.Equal("7", LoadOnGameManager.instance.txtGem.text);
        // The Next button carries the InfoSong of the following song.
        Assert.Equal("Paper Moon", gm.ButtonNext.GetComponent<InfoSong>().txtName.text);
    }

    [Fact]
    public void LeavingThePathLoses()
    {
        MakeMap(1, 9);
        Play(1, 4);
        // After four on-time taps, the next tap comes 61 frames later in Taps' terms instead of
        // 40, so it misses the map's rhythm.
        Run("wait 60", "tap", "wait 80");
        Vector3 camera = CameraManager.instance.transform.position;
        Run("wait 220");
        GameManager gm = GameManager.instance;
        // The death shake ends where it began.
        Assert.Equal(camera, CameraManager.instance.transform.position);
        Assert.True(GameManager.isLose);
        Assert.False(SongManager.instance.GetComponent<AudioSource>().isPlaying);
        Assert.True(gm.ENDGAME.activeSelf);
        Assert.Equal("star_1", gm.sprStarEndGame.spriteName);
        Assert.DoesNotContain("interstitial", console.ToString());

        // The second loss goes through the interstitial; the best stars stay.
        Run("click replay", "tap", "wait 500");
        Assert.Contains("interstitial", console.ToString());
        Assert.Equal("star_0", gm.sprStarEndGame.spriteName);
        Assert.Equal(1, PlayerPrefs.GetInt(DataManager.KEYSTAR + 1));
    }

    [Fact]
    public void EndScreenNextHomeAndReplay()
    {
        MakeMap(1, 9);
        MakeMap(2, 9);
        Play(1, 9);
        Run("wait 400", "click replay");
        Assert.False(GameManager.instance.ENDGAME.activeSelf);
        Taps(Even(9));
        // Advancing one frame at a time stops as soon as the end screen opens, so the gem check
        // below runs exactly one frame after it appears.
        for (int i = 0; i < 400 && !GameManager.instance.ENDGAME.activeSelf; i++)
            Run("wait 1");
        Assert.True(GameManager.instance.ENDGAME.activeSelf);
        // The second end screen counts its gems up from zero again.
        Run("wait 1");
        Assert.Equal("+1", GameManager.instance.txtEndGem.text);

        Run("click next");
        // Next loads song 2's map as a clone named Map2(Clone).
        Assert.Equal("Map2(Clone)", SpawnMap.MapOnGaming.name);
        Taps(Even(9));
        Run("wait 400", "click home");
        Assert.True(GameManager.instance.LOADONGAME.activeSelf);
        Assert.Equal("star_3", LoadOnGameManager.instance.listInfoSong[1].sprStar.spriteName);
        // Three wins on maps 1 and 2 leave 22 gems in total.
        Assert.Equal(22, PlayerPrefs.GetInt(DataManager.KEYGEM));
    }

    [Fact]
    public void ConnerLevelRestylesOnlyUnderEndLevel()
    {
        Run("scene CreateLine");
        GameObject prefab = PlayCreateLine.instance.Line_Center_Pre;
        Quaternion turn = Quaternion.Euler(0, 0, 45);
        GameObject end = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(30, 200, 0), turn);
        // Reparenting keeps each piece's world position and rotation, because the parent setter
        // preserves them. Both pieces start at (30, 200) turned 45 degrees.
        end.transform.parent = new GameObject("endLevel").transform;
        GameObject other = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(30, 200, 0), turn);
        other.transform.parent = new GameObject("SPAWNMAP").transform;
        // One frame lets the pieces' scripts run now that each has its parent.
        Run("wait 1");

        tk2dTiledSprite sprite = end.GetComponent<tk2dTiledSprite>();
        Assert.Equal(new Vector3(0, 150, 0), end.transform.position);
        // The z component is compared to 5 decimal places, so a rotation reset to identity passes
        // despite float error.
        Assert.Equal(0, end.transform.rotation.z, 5);
        Assert.Equal("textUpdate", sprite.spriteName);
        Assert.Equal(tk2dBaseSprite.Anchor.MiddleCenter, sprite.anchor);
        Assert.Equal(514, sprite.dimensions.x);
        Assert.Equal(35, sprite.dimensions.y);
        Assert.False(end.GetComponent<connerLevel>().enabled);

        Assert.Equal(new Vector3(30, 200, 0), other.transform.position);
        Assert.Null(other.GetComponent<tk2dTiledSprite>().spriteName);
        // Both copies end with connerLevel disabled, but only the one under endLevel was moved,
        // resized and given a sprite.
        Assert.False(other.GetComponent<connerLevel>().enabled);
    }

    [Fact]
    public void TapGradesByFramesInTheCorner()
    {
        MakeMap(1, 9);
        string[] grades = { "PERFECT x1", "GREAT x1", "GOOD x1" };
        // Each round taps once, then again after 39, 38 or 34 frames. Against the map's 40-frame
        // corners these grade PERFECT, GREAT and GOOD, and only PERFECT shows a gem.
        int[] gaps = { 39, 38, 34 };
        for (int i = 0; i < 3; i++)
        {
            Run("scene PlayGame", "click song1");
            Taps(gaps[i]);
            Assert.Equal(grades[i], PlayerController.instance.txtStatusTap.text);
            Assert.Equal(i == 0 ? "+1" : "", PlayerController.instance.txtIGem.text);
        }

        // Taps past the end of the line string do nothing.
        Run("scene PlayGame", "click song1");
        // A gap of 1 means wait 0, so eleven taps arrive back to back.
        Taps(1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        Assert.DoesNotContain("Exception", console.ToString());
    }

    [Fact]
    public void PauseSoundAndRate()
    {
        MakeMap(1, 9);
        Play(1, 1);
        Run("wait 20", "click pause");
        AudioSource song = SongManager.instance.GetComponent<AudioSource>();
        Vector3 paused = PlayerController.instance.transform.position;
        Run("wait 30");
        // While paused, the player does not move and the song stays stopped; after resume the
        // player climbs again in y.
        Assert.Equal(paused, PlayerController.instance.transform.position);
        Assert.False(song.isPlaying);
        Run("click resume", "wait 10");
        Assert.True(PlayerController.instance.transform.position.y > paused.y);
        Assert.True(song.isPlaying);

        Run("scene PlayGame", "wait 1", "click volume");
        console.GetStringBuilder().Clear();
        // The console is cleared after the first volume click, so only the second click's sound is
        // checked here.
        Run("click volume");
        Assert.Contains("SFXManager plays click", console.ToString());
        Run("click volume", "click rate");
        // After the third volume click the icon shows the X. The later song start and tap then
        // produce no "plays" output at all.
        Assert.Equal("icon_volume_X", GameManager.instance.sprVolume.spriteName);
        Assert.Contains("OpenURL " + GameManager.urlRate, console.ToString());
        console.GetStringBuilder().Clear();
        Run("click song1", "tap", "wait 60");
        Assert.DoesNotContain("plays", console.ToString());
    }

    [Fact]
    public void GemDialogAndVideo()
    {
        PlayerPrefs.SetInt(DataManager.KEYGEM, 12);
        Run("wait 26", "click addgem");
        GameManager gm = GameManager.instance;
        Assert.Equal("12", gm.txtAddGem.text);
        Run("click off");
        Assert.False(gm.ADDGEM.activeSelf);
        Run("click addgem", "click adsgem");
        Assert.True(gm.CONNECT.activeSelf);
        Assert.Equal(12, PlayerPrefs.GetInt(DataManager.KEYGEM));
        Run("click offconnect");
        Assert.False(gm.CONNECT.activeSelf);

        // Once a video is marked loaded, the same clicks skip the connect dialog and add 20 gems,
        // taking 12 to 32.
        ADS.instance.isVideoLoaded = true;
        Run("click addgem", "click adsgem");
        Assert.False(gm.CONNECT.activeSelf);
        Assert.Equal(32, PlayerPrefs.GetInt(DataManager.KEYGEM));
        Assert.Equal("32", LoadOnGameManager.instance.txtGem.text);
    }

    [Fact]
    public void BallChooserStepsAndDressesTheBall()
    {
        MakeMap(1, 9);
        Run("scene PlayGame", "wait 1", "click ballnext", "click ballnext");
        ChangePlay change = GameManager.instance.GAMEMENU.GetComponent<ChangePlay>();
        Assert.Equal("ball2", change.sprChange.spriteName);
        // ball2 is the last choice, so the next button and the right arrow are hidden.
        Assert.False(change.buttonNext.activeSelf || change.sprR.gameObject.activeSelf);
        Quaternion spin = change.sprChange.transform.rotation;
        Run("wait 1");
        // The chosen ball's sprite keeps turning from frame to frame.
        Assert.NotEqual(spin, change.sprChange.transform.rotation);
        Run("click ballback", "click ballback");
        Assert.Equal("ball0", change.sprChange.spriteName);
        Assert.False(change.buttonBack.activeSelf || change.sprL.gameObject.activeSelf);
        Assert.True(change.buttonNext.activeSelf && change.sprR.gameObject.activeSelf);

        // The ball1 choice survives a scene reload, and the player's plRos sprite wears it once a
        // song starts.
        Run("click ballnext", "scene PlayGame", "wait 1");
        Assert.Equal("ball1", GameManager.instance.GAMEMENU.GetComponent<ChangePlay>().sprChange.spriteName);
        Run("click song1");
        Assert.Equal("ball1", PlayerController.instance.plRos.GetComponent<tk2dSprite>().spriteName);
    }

    [Fact]
    public void LockedSongIsBoughtWithGems()
    {
        MakeMap(3, 6);
        PlayerPrefs.SetInt(DataManager.KEYGEM, 10);
        Run("scene PlayGame", "wait 1", "click song3");
        GameManager gm = GameManager.instance;
        // With 10 gems the locked song opens the add-gem dialog instead of starting.
        Assert.True(gm.ADDGEM.activeSelf);
        Assert.False(GameManager.isStartGame);

        PlayerPrefs.SetInt(DataManager.KEYGEM, 50);
        // With 50 gems, song 3's price of 30 is paid, leaving 20, and the game starts at once. The
        // song's price label then empties.
        Run("click off", "click song3");
        Assert.True(GameManager.isStartGame);
        Assert.Equal(20, PlayerPrefs.GetInt(DataManager.KEYGEM));
        Assert.Equal("20", LoadOnGameManager.instance.txtGem.text);
        Assert.Equal("", LoadOnGameManager.instance.listInfoSong[2].txtPrice.text);

        // The last song: no next after it.
        Taps(Even(6));
        Run("wait 400");
        Assert.True(gm.ENDGAME.activeSelf);
        Assert.False(gm.ButtonNext.activeSelf);
        // Song 3 is the last song, so the end screen hides Next, and KEYLOCK + 3 is set to 1.
        Assert.Equal(1, PlayerPrefs.GetInt(DataManager.KEYLOCK + 3));
    }
}
