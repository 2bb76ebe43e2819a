// The host's part, not game code: it stands where the engine and its editor would. It builds the
// scenes "Loading", "PlayGame" and "CreateLine" in code (their objects and inspector values, blank
// placeholders for the art, the ten line prefabs), registers each song's clip as Resources
// "Songs/<id>", and turns commands on standard input into taps, key presses, button clicks and
// frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Example
{
    /// <summary>
    /// Each row feeds one menu entry through Songs and InfoSong.getInfoSong, with type passed as 0,
    /// and its id also names the clip registered as Resources "Songs/&lt;id&gt;". A price above 0
    /// keeps a song locked until it is bought: row 3, priced 30, stays locked while DataManager's
    /// KEYLOCK + 3 is not 1, while rows 1 and 2, priced 0, are never locked.
    /// </summary>
    static readonly (int id, string name, string singer, float speed, int price, string line)[] songs =
    {
        (1, "Neon Steps", "Mira Vale", 300f, 0, "0121345210"),
        (2, "Paper Moon", "The Corners", 300f, 0, "0212121210"),
        (3, "Gold Rush", "Kay Dee", 300f, 30, "0123120"),
    };

    /// <summary>
    /// Names form one flat key space, so a later registration under the same name replaces the
    /// earlier one, as happens with "next" in PlayGame. Both lists are emptied when a scene is
    /// built, because the old scene's objects are already destroyed by then.
    /// </summary>
    static Dictionary<string, KeyValuePair<GameObject, Action>> buttons = new Dictionary<string, KeyValuePair<GameObject, Action>>();
    /// <summary>
    /// Top-level panels, which show reports as shown or hidden. CreateLine registers none, so in
    /// that scene the list prints empty.
    /// </summary>
    static List<GameObject> panels = new List<GameObject>();

    public static void Main()
    {
        // Boot runs one frame itself, so the Loading scene exists before the first command is
        // read.
        Boot();
        string line;
        // ReadLine gives null at the end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
            Command(line);
    }

    public static void Boot()
    {
        // A builder runs only when a frame ends with its scene requested. Loading is a single
        // active object that carries STARTLOADGAME.
        Host.Scene("Loading", () => Obj("STARTLOADGAME", null).AddComponent<STARTLOADGAME>());
        Host.Scene("PlayGame", PlayGame);
        Host.Scene("CreateLine", CreateLine);
        // Clips are registered before any scene is built, so any scene can load "Songs/<id>".
        // Scene loads clear neither Resources nor this table.
        foreach (var song in songs)
            Host.Resource("Songs/" + song.id, new AudioClip("Songs/" + song.id));
        // LoadScene only records the request, and it throws for a name with no builder. The frame
        // below builds Loading at its end, after that frame's Start and Update passes, so
        // Loading's own Start runs on the next frame.
        SceneManager.LoadScene("Loading");
        Host.Frame();
    }

    // tap, key K, wait N, click NAME, show, scene NAME, save ID
    public static void Command(string line)
    {
        // Splitting into at most two parts keeps everything after the first space as one argument.
        // A command with no argument gives one part, so word[1] throws IndexOutOfRangeException:
        // "wait" alone is printed by the catch below and not run.
        string[] word = line.Trim().Split(' ', 2);
        try
        {
            switch (word[0])
            {
                // Host.Frame clears Input.pressed at its end, so the press counts as down for this
                // one frame only.
                case "tap": Host.Press(KeyCode.Space); Host.Frame(); break;
                // A name outside KeyCode makes Enum.Parse throw ArgumentException, which is
                // printed.
                case "key": Host.Press(Enum.Parse<KeyCode>(word[1])); Host.Frame(); break;
                // Each frame adds timeScale / 60 to the clock, so at timeScale 1 "wait 60" moves
                // invokes and coroutine waits on by one second. A count of zero or less runs no
                // frame.
                case "wait": for (int i = int.Parse(word[1]); i > 0; i--) Host.Frame(); break;
                case "click": Click(word[1]); break;
                case "show": Show(); break;
                // An unknown name throws in LoadScene before any frame runs. A known one is built
                // at the end of this frame, after the old scene's objects are destroyed and its
                // timers dropped.
                case "scene": SceneManager.LoadScene(word[1]); Host.Frame(); break;
                case "save": Save(word[1]); break;
                // A blank line trims to "", which splits into a single empty word.
                case "": break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e)
        {
            // Exceptions from scripts inside a frame are printed by Host's own catch. This one
            // prints what the command itself raises, such as a bad number or an unknown scene, and
            // the input loop keeps running.
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
    }

    // A button's handlers run in the next frame, only while the button is shown.
    static void Click(string name)
    {
        KeyValuePair<GameObject, Action> button;
        // A name from the previous scene is gone, because buttons is emptied on each scene build.
        // A button under a hidden panel, such as "resume" while PAUSE is inactive, fails the
        // activeInHierarchy test. As Frame's input, the handler runs after that frame's Start pass
        // and before its Update pass.
        if (!buttons.TryGetValue(name, out button) || !button.Key.activeInHierarchy)
            Console.WriteLine("no button " + name + " shown");
        else
            Host.Frame(button.Value);
    }

    // The editor's finished map kept as Resources "Map/<id>", as a designer saves the prefab.
    static void Save(string id)
    {
        // SPAWNMAP is copied, not moved, so the editor keeps its line after a save.
        GameObject map = (GameObject)UnityEngine.Object.Instantiate(PlayCreateLine.instance.SPAWNMAP.gameObject);
        map.name = "Map" + id;
        // Once out of GameObject.scene, the copy and its pieces get no frames or trigger tests. A
        // scene load does not destroy them either, so the map outlives the switch to PlayGame.
        Host.Prefab(map);
        // Saving the same id again replaces the earlier map under that path.
        Host.Resource("Map/" + id, map);
        Console.WriteLine("saved Map/" + id + Pieces(map));
    }

    static string Pieces(GameObject map)
    {
        // childCount counts only the map's direct children.
        return ": " + map.transform.childCount + " pieces, countNote " + map.GetComponent<MapManager>().countNote;
    }

    static void Show()
    {
        // Panels are listed in the order they were registered, with hidden ones left out. As
        // PlayGame builds them, this prints "shown: GAMEMENU LOADONGAME MENUGEM".
        Console.WriteLine("shown: " + string.Join(" ", panels.FindAll(p => p.activeInHierarchy).ConvertAll(p => p.name)));
        foreach (GameObject go in GameObject.scene)
        {
            if (!go.activeInHierarchy)
                continue;
            // The path carries only the direct parent, for example "ONGAME/gem" or "song1/name",
            // which is enough to tell apart the many children that share a name.
            string path = (go.transform.parent == null ? "" : go.transform.parent.name + "/") + go.name;
            tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
            tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
            // Empty texts and unset sprite names are skipped, so blank fields add no lines.
            if (text != null && text.text != string.Empty)
                Console.WriteLine("  " + path + " \"" + text.text + "\"");
            if (sprite != null && sprite.spriteName != null)
                Console.WriteLine("  " + path + " [" + sprite.spriteName + "]");
            if (go.GetComponent<PlayerController>() != null || go.GetComponent<PlayCreateLine>() != null || go.GetComponent<CameraManager>() != null)
                Console.WriteLine("  " + path + " at " + go.transform.position);
            if (go.GetComponent<MapManager>() != null)
                Console.WriteLine("  " + path + Pieces(go));
        }
    }

    /// <summary>
    /// The parent is set before SetActive. A hidden object makes its children inactive in the
    /// hierarchy, so their scripts get no Start or Update, and their buttons refuse clicks, until
    /// the panel is shown.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, bool shown = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.SetActive(shown);
        return go;
    }

    /// <summary>
    /// The component's gameObject is the new child, so later Add calls can hang further objects off
    /// it, as Entry does.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static GameObject Panel(string name, bool shown)
    {
        GameObject panel = Obj(name, null, shown);
        panels.Add(panel);
        return panel;
    }

    /// <summary>
    /// The button object carries no script of its own. Whether a click goes through depends only on
    /// the object being active in the hierarchy.
    /// </summary>
    static GameObject Button(string name, GameObject parent, Action click)
    {
        GameObject button = Obj(name, parent);
        buttons[name] = new KeyValuePair<GameObject, Action>(button, click);
        return button;
    }

    // A song entry: its button, texts and star sprite.
    static InfoSong Entry(string name, GameObject parent)
    {
        // The variable is declared null first so the lambda can capture it. By the time a click
        // runs the lambda, it holds the new InfoSong.
        InfoSong info = null;
        info = Button(name, parent, () => info.ButtonPlaySong()).AddComponent<InfoSong>();
        info.txtName = Add<tk2dTextMesh>("name", info.gameObject);
        info.txtSinger = Add<tk2dTextMesh>("singer", info.gameObject);
        info.txtPrice = Add<tk2dTextMesh>("price", info.gameObject);
        info.sprStar = Add<tk2dSprite>("star", info.gameObject);
        return info;
    }

    static List<InfoSong> Songs(GameObject parent)
    {
        List<InfoSong> list = new List<InfoSong>();
        // Entries keep the table's order, and PlaySong relies on it: the entry after the played
        // one becomes the end screen's next song. So song1 leads to song2, and song3 leads to
        // none.
        foreach (var song in songs)
        {
            InfoSong info = Entry("song" + song.id, parent);
            info.getInfoSong(song.id, song.name, song.singer, song.speed, 0, song.price, song.line);
            list.Add(info);
        }
        return list;
    }

    static AudioSource Sound(string name)
    {
        // Each manager is added to this same object, beside its AudioSource.
        return Obj(name, null).AddComponent<AudioSource>();
    }

    static CameraManager Camera(Transform follow)
    {
        GameObject cam = Obj("Camera", null);
        // The camera sits 800 units back from the z 0 plane, and the native size is a 640 by 1136
        // portrait screen.
        cam.transform.position = new Vector3(0, 0, -800);
        tk2dCamera tk = cam.AddComponent<tk2dCamera>();
        tk.nativeResolutionWidth = 640;
        tk.nativeResolutionHeight = 1136;
        CameraManager manager = cam.AddComponent<CameraManager>();
        // CreateLine passes null here and fills PlayCreateLine and isCreateLine instead.
        manager.PlayGame = follow;
        return manager;
    }

    static void PlayGame()
    {
        // The old scene's objects are already destroyed when a builder runs, so their button and
        // panel entries are dropped first.
        buttons.Clear();
        panels.Clear();
        GameObject managers = Obj("GameManager", null);
        // GameManager, DataManager, SpawnMap and ADS share one object.
        GameManager gm = managers.AddComponent<GameManager>();
        managers.AddComponent<DataManager>();
        managers.AddComponent<SpawnMap>();
        managers.AddComponent<ADS>();
        SFXManager sfx = Sound("SFXManager").gameObject.AddComponent<SFXManager>();
        sfx.clipDie = new AudioClip("die");
        sfx.clipWin = new AudioClip("win");
        sfx.clipEndGame = new AudioClip("endgame");
        sfx.clipClick = new AudioClip("click");
        sfx.clipPlay = new AudioClip("play");
        Sound("SongManager").gameObject.AddComponent<SongManager>();

        GameObject ball = Obj("Ball", null);
        PlayerController pc = ball.AddComponent<PlayerController>();
        pc.Trail = Obj("Trail", ball);
        pc.Tail = Obj("Tail", ball);
        pc.plRos = Add<tk2dSprite>("plRos", ball).transform;
        // The two particle systems are top-level objects, not children of the ball.
        pc.parDie = Add<ParticleSystem>("parDie", null);
        pc.parWin = Add<ParticleSystem>("parWin", null);
        Camera(ball.transform);

        // ENDGAME, ONGAME, ADDGEM, PAUSE and CONNECT start hidden, while GAMEMENU, LOADONGAME and
        // MENUGEM start shown. PlaySong hides the shown ones and shows ONGAME.
        gm.ENDGAME = Panel("ENDGAME", false);
        gm.sprStarEndGame = Add<tk2dSprite>("star", gm.ENDGAME);
        gm.txtNameSong = Add<tk2dTextMesh>("name", gm.ENDGAME);
        gm.txtScore = Add<tk2dTextMesh>("score", gm.ENDGAME);
        gm.txtEndGem = Add<tk2dTextMesh>("gem", gm.ENDGAME);
        gm.endTimeLine = Add<tk2dClippedSprite>("timeline", gm.ENDGAME);
        InfoSong next = Entry("next", gm.ENDGAME);
        gm.ButtonNext = next.gameObject;
        // Entry already registered "next" with only the entry's ButtonPlaySong. This entry
        // replaces it, so a click first runs ButtonNextClick and then plays the entry.
        buttons["next"] = new KeyValuePair<GameObject, Action>(next.gameObject, () => { gm.ButtonNextClick(); next.ButtonPlaySong(); });
        Button("home", gm.ENDGAME, gm.ButtonHome);
        Button("replay", gm.ENDGAME, gm.ButtonReplay);

        gm.GAMEMENU = Panel("GAMEMENU", true);
        ChangePlay change = gm.GAMEMENU.AddComponent<ChangePlay>();
        change.sprL = Add<tk2dSprite>("ballL", gm.GAMEMENU);
        change.sprChange = Add<tk2dSprite>("ball", gm.GAMEMENU);
        change.sprChange.gameObject.AddComponent<PLRos>();
        change.sprR = Add<tk2dSprite>("ballR", gm.GAMEMENU);
        change.buttonBack = Button("ballback", gm.GAMEMENU, change.ButtonBack);
        change.buttonNext = Button("ballnext", gm.GAMEMENU, change.ButtonNext);
        Button("rate", gm.GAMEMENU, gm.ButtonRate);
        gm.sprVolume = Button("volume", gm.GAMEMENU, gm.ButtonVolume).AddComponent<tk2dSprite>();
        gm.sprVolume.SetSprite("icon_volume_O");

        gm.ONGAME = Panel("ONGAME", false);
        pc.txtStatusTap = Add<tk2dTextMesh>("status", gm.ONGAME);
        pc.txtStatusTap.gameObject.AddComponent<StatusTap>();
        pc.txtIGem = Add<tk2dTextMesh>("gem", gm.ONGAME);
        Button("pause", gm.ONGAME, gm.ButtonPause);

        gm.ADDGEM = Panel("ADDGEM", false);
        gm.txtAddGem = Add<tk2dTextMesh>("gem", gm.ADDGEM);
        Button("off", gm.ADDGEM, gm.ButtonOff);
        Button("adsgem", gm.ADDGEM, gm.ButtonAdsGem);

        gm.PAUSE = Panel("PAUSE", false);
        Button("resume", gm.PAUSE, gm.ButtonRePause);

        // The menu entries are children of this shown panel, so their InfoSong.Start, which calls
        // ShowInfo, runs on the first frame after the build.
        gm.LOADONGAME = Panel("LOADONGAME", true);
        LoadOnGameManager menu = gm.LOADONGAME.AddComponent<LoadOnGameManager>();
        menu.listInfoSong = Songs(gm.LOADONGAME);

        gm.MENUGEM = Panel("MENUGEM", true);
        menu.txtGem = Add<tk2dTextMesh>("gem", gm.MENUGEM);
        Button("addgem", gm.MENUGEM, gm.ButtonAddGem);

        gm.CONNECT = Panel("CONNECT", false);
        Button("offconnect", gm.CONNECT, gm.ButtonOffConnect);
    }

    static void CreateLine()
    {
        // This scene has no GameManager or ball. InfoSong.ButtonPlaySong takes its editor branch
        // when PlayCreateLine.instance is set, so it loads the song into the editor instead of
        // playing it.
        buttons.Clear();
        panels.Clear();
        Obj("DataManager", null).AddComponent<DataManager>();
        Sound("SongManager").gameObject.AddComponent<SongManager>();
        PlayCreateLine editor = Add<PlayCreateLine>("PlayCreateLine", null);
        editor.SPAWNMAP = Add<MapManager>("SPAWNMAP", null).transform;
        CameraManager cam = Camera(null);
        cam.PlayCreateLine = editor.transform;
        cam.isCreateLine = true;
        // The entries hang under a plain SONGS object that is not a panel. Clicks still reach them
        // as song1 to song3.
        Songs(Obj("SONGS", null));

        // Each piece runs along its local up; a corner's box reaches 47.5 back, 9 frames at 300 a
        // second, so a tap on the editor's frame lands in the PERFECT window.
        Vector3 back = new Vector3(0, -40, 0);
        // Turning (0, 20, 0) by +45 degrees about z gives about (-14.1, 14.1, 0), which is up and
        // to the left. The -45 on the next line gives about (14.1, 14.1, 0).
        Vector3 left = Quaternion.Euler(0, 0, 45) * new Vector3(0, 20, 0);
        Vector3 right = Quaternion.Euler(0, 0, -45) * new Vector3(0, 20, 0);
        editor.Line_Start_Pre = Piece("Line_Start", "line", 160, -50, 50, new Vector3(0, 40, 0));
        editor.Line_End_Pre = Piece("Line_End", "lineend", 160, -20, 20);
        editor.Line_Center_Pre = Straight("Line_Center", 160);
        // The corner box spans -47.5 to 60, so it is 160 by 107.5 and centred at y 6.25. Its four
        // markers alternate between straight back and the turned direction.
        editor.Line_Conner_Left_Pre = Piece("Line_Conner_Left", "conner", 160, -47.5f, 60, back, left, back, left);
        editor.Line_Conner_Right_Pre = Piece("Line_Conner_Right", "conner", 160, -47.5f, 60, back, right, back, right);
        // The box stops at 10, while the second marker sits at 60, past the box's top.
        editor.Line_Jump_Start_Pre = Piece("Line_Jump_Start", "line", 160, -50, 10, back, new Vector3(0, 60, 0));
        editor.Line_Jump_End_Pre = Piece("Line_Jump_End", "line", 160, 0, 50, new Vector3(0, 40, 0));
        // A marker at new Vector3() sits at the piece's origin.
        editor.Line_Small_Start_Pre = Piece("Line_Small_Start", "line", 160, 0, 40, new Vector3(), new Vector3(0, 30, 0));
        editor.Line_Small_Center_Pre = Straight("Line_Small_Center", 76);
        editor.Line_Small_End_Pre = Piece("Line_Small_End", "line", 160, -10, 10, new Vector3(0, -5, 0), new Vector3());
    }

    // A line prefab: a box from "from" to "to" along its up, and its child markers in order.
    static GameObject Piece(string name, string tag, float width, float from, float to, params Vector3[] markers)
    {
        // The piece is built directly and not through Obj, so it starts active with no parent.
        // Prefab then takes it and its markers out of the scene, so the prefabs themselves get no
        // frames or trigger tests.
        GameObject piece = new GameObject(name);
        piece.tag = tag;
        BoxCollider2D box = piece.AddComponent<BoxCollider2D>();
        // For example, from -50 to 50 gives a size of 160 by 100 at offset 0, and from -10 to 10
        // gives a height of 20 at offset 0.
        box.size = new Vector2(width, to - from);
        box.offset = new Vector2(0, (from + to) / 2);
        foreach (Vector3 marker in markers)
            Obj("marker", piece).transform.localPosition = marker;
        Host.Prefab(piece);
        return piece;
    }

    // A straight: the editor sizes its tiled sprite and box.
    static GameObject Straight(string name, float width)
    {
        GameObject piece = new GameObject(name);
        piece.tag = "line";
        piece.AddComponent<tk2dTiledSprite>().dimensions = new Vector2(width, 0);
        piece.AddComponent<connerLevel>();
        Host.Prefab(piece);
        return piece;
    }
}
