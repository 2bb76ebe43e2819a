using UnityEngine;
using System;

public class PlayCreateLine : MonoBehaviour
{

    public static PlayCreateLine instance;

    public Transform SPAWNMAP;

    public GameObject Line_Start_Pre, Line_End_Pre, Line_Center_Pre,
        Line_Conner_Left_Pre, Line_Conner_Right_Pre,
        Line_Jump_Start_Pre, Line_Jump_End_Pre,
        Line_Small_Start_Pre, Line_Small_Center_Pre, Line_Small_End_Pre;

    private int idSong;
    private string nameSong;
    private float speedSong;
    private string strLineSong;
    private int countTap;
    private float speedOnGame;
    private bool isTapRunGame;
    private int angleRosMove;

    private Vector3 posStartCenterSmall = new Vector3();
    private Vector3 posEndCenterSmall = new Vector3();
    bool isSmall = false;
    bool isEndSmall = false;

    private Vector3 posStart, posEnd;
    private int angleConner;

    private float timeJump = 0.3f; //thoi gian quang nhay duoc nhay

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    // Use this for initialization
    void Start()
    {
        countTap = 0;
        speedOnGame = 0;
        angleRosMove = 0;
        isTapRunGame = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Pieces spawn where the object stood last frame, before this frame's move.
        CreateLine();
        if (isTapRunGame) // chay ball when bat dau run
        {
            // Speed stays 0 until the first tap copies speedSong, so the object waits in place
            // until then.
            transform.Translate(Vector3.up * speedOnGame * Time.deltaTime);
        }

    }


    private void CreateLine()
    {
        //If press E ==> Create End
        if (Input.GetKeyDown(KeyCode.E))
        {
            SpawnOutEndLine();
        }
        //If press tap on map spawn line
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
        {
            // LoadInfoSong must run before the first tap, since strLineSong is read below.
            if (countTap == 0) //in case beginning tap ==> start music on map
            {
                SongManager.instance.PlaySong();
                speedOnGame = speedSong;
                isTapRunGame = true;
            }
            // Turns the digit character into its value, e.g. '3' - '0' = 3. One character is used
            // per tap. A tap past the end of the string and codes outside 0-5 spawn nothing but still
            // use up a tap.
            switch (countTap < strLineSong.Length ? strLineSong[countTap] - '0' : -1) //)switch của chuỗi range A-Z int, nên phải trừ '0'
            {
                case 0: //Spawn start line
                    SpawnOutLine();
                    break;
                case 1: //Spaw start line left
                    // angleConner keeps the heading before the turn so the corner faces the
                    // incoming track. angleRosMove becomes the new heading: +45 for left, -45 for
                    // right.
                    angleConner = angleRosMove;
                    angleRosMove += 45;
                    SpawnConner(Line_Conner_Left_Pre);
                    break;
                case 2: //spaw start line right
                    angleConner = angleRosMove;
                    angleRosMove -= 45;
                    SpawnConner(Line_Conner_Right_Pre);
                    break;
                case 3:
                    angleConner = angleRosMove;
                    SpawnJump();
                    break;
                case 4: //2 left
                    // Set before SpawnConner so this corner also opens a narrow section, which the
                    // next corner closes.
                    isSmall = true;
                    angleConner = angleRosMove;
                    angleRosMove += 45;
                    SpawnConner(Line_Conner_Left_Pre);
                    break;
                case 5: //2 right
                    isSmall = true;
                    angleConner = angleRosMove;
                    angleRosMove -= 45;
                    SpawnConner(Line_Conner_Right_Pre);
                    break;
            }
            countTap++;
            // Applied after spawning, so the object moves along the new heading from the next
            // frame.
            transform.rotation = Quaternion.Euler(0, 0, angleRosMove);
        }

    }

    /// <summary>
    /// Spawn start line
    /// </summary>
    private void SpawnOutLine()
    {
        GameObject ls = Instantiate(Line_Start_Pre, new Vector3(transform.position.x, transform.position.y, Line_Start_Pre.transform.position.z),
                                                Quaternion.Euler(0, 0, angleRosMove)) as GameObject;
        // Every piece spawned on one tap gets that tap's index as its name, so names repeat within
        // a tap.
        ls.name = countTap.ToString();
        // Records the tap index of the latest start line as the map's note count.
        SPAWNMAP.GetComponent<MapManager>().countNote = countTap;
        ls.transform.parent = SPAWNMAP;
        // Child 0 only marks where the next straight begins; its position is kept before it is
        // destroyed.
        posStart = ls.transform.GetChild(0).position;
        Destroy(ls.transform.GetChild(0).gameObject);
    }
    /// <summary>
    /// Spawn end line movement
    /// </summary>
    private void SpawnOutEndLine()
    {
        Quaternion rcLine = Quaternion.Euler(0, 0, angleRosMove);
        // The end piece faces back along the track, 180 degrees from the heading.
        Quaternion rcEnd = Quaternion.Euler(0, 0, angleRosMove - 180);
        GameObject le = Instantiate(Line_End_Pre, new Vector3(transform.position.x, transform.position.y, Line_Start_Pre.transform.position.z),
                                                  rcEnd) as GameObject;
        le.name = countTap.ToString();
        le.transform.parent = SPAWNMAP;
        // The closing straight runs from the last recorded start to where the object is now.
        posEnd = transform.position;
        SpawnLine(rcLine);
    }
    /// <summary>
    /// Spawn Conner Left or Right Move
    /// </summary>
    /// <param name="objConner">Object Conner Shape spawn</param>
    private void SpawnConner(GameObject objConner)
    {
        Quaternion rcLine = Quaternion.Euler(0, 0, angleConner);
        Vector3 posSpawn = new Vector3(transform.position.x, transform.position.y, objConner.transform.position.z);
        GameObject l = Instantiate(objConner, posSpawn, rcLine) as GameObject;
        l.name = countTap.ToString();
        l.transform.parent = SPAWNMAP;
        // Child 0 marks where the incoming straight ends and child 1 where the next one starts.
        // Children 2 and 3 mark where a narrow section ends or starts.
        posEnd = l.transform.GetChild(0).position;
        // A narrow section opened by an earlier corner is closed here instead of drawing a normal
        // straight.
        if (isEndSmall)
        {
            SpawnEndSmall(l.transform.GetChild(2).position);
            isEndSmall = false;
        }
        else
        {
            SpawnLine(rcLine);
        }

        // Checked after the closing branch, so one corner can close a narrow section and open the
        // next.
        if (isSmall)
        {
            SpawnStartSmall(l.transform.GetChild(3).position);
            isEndSmall = true;
            isSmall = false;
        }

        //-----------------destroy--------------//

        posStart = l.transform.GetChild(1).position;
        // Destroy is deferred to the end of the frame, so the child indexes stay 0-3 through these
        // four calls.
        Destroy(l.transform.GetChild(0).gameObject); //start conner
        Destroy(l.transform.GetChild(1).gameObject); //start visible conner
        Destroy(l.transform.GetChild(2).gameObject);
        Destroy(l.transform.GetChild(3).gameObject);
    }
    /// <summary>
    /// Spawn line when movement Jump
    /// </summary>
    private void SpawnJump() //Spawn Jump
    {
        Quaternion rcLine = Quaternion.Euler(0, 0, angleRosMove);
        GameObject l = Instantiate(Line_Jump_Start_Pre, new Vector3(transform.position.x, transform.position.y, Line_Jump_Start_Pre.transform.position.z),
                                                        rcLine) as GameObject;
        l.name = countTap.ToString();
        l.transform.parent = SPAWNMAP;
        // The straight runs up to the jump start. The jump end goes at child 1, leaving the gap
        // between them empty.
        posEnd = l.transform.GetChild(0).position;
        Vector3 posspawn = l.transform.GetChild(1).position; //line_jump for end jump
        //-------------------destroy------------//
        Destroy(l.transform.GetChild(0).gameObject); //delete line start jump
        Destroy(l.transform.GetChild(1).gameObject); //delete line start jump visible
        SpawnLine(rcLine);
        SpawnJumpEnd(posspawn);
    }
    /// <summary>
    /// Spawn End Jump Line Movement
    /// </summary>
    /// <param name="vt">vector position spawn</param>
    private void SpawnJumpEnd(Vector3 vt) //Spawn End Jump
    {
        Quaternion rcLine = Quaternion.Euler(0, 0, angleRosMove);
        GameObject le = Instantiate(Line_Jump_End_Pre, vt, rcLine) as GameObject;
        le.name = countTap.ToString();
        le.transform.parent = SPAWNMAP;
        // The next straight starts after the gap, at the jump end piece.
        posStart = le.transform.GetChild(0).position;
        //--------------destroy-------------//
        Destroy(le.transform.GetChild(0).gameObject); //line jump end
    }
    /// <summary>
    /// Spawn line between start and end
    /// </summary>
    /// <param name="rosLine">Rotation when spawn line</param>
    private void SpawnLine(Quaternion rosLine) //Spawn Line when bien`
    {
        GameObject lc = Instantiate(Line_Center_Pre, posStart, rosLine) as GameObject;
        lc.name = countTap.ToString();
        lc.transform.parent = SPAWNMAP;
        // Length fills the gap from posStart to posEnd. E.g. (0,0) to (0,300) gives hei 300: the
        // sprite is 300 tall, and the 160-wide collider, offset by 150, spans from the piece's
        // origin to 300 along its local up.
        float hei = Vector3.Distance(posEnd, posStart);
        lc.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(
        lc.GetComponent<tk2dTiledSprite>().dimensions.x, hei); //Set bien'
        lc.GetComponent<tk2dTiledSprite>().CreateBoxCollider = true;
        lc.GetComponent<BoxCollider2D>().size = new Vector2(160, hei);
        lc.GetComponent<BoxCollider2D>().offset = new Vector2(0, hei / 2);
    }
    /// <summary>
    /// Spawn Line Center three line small
    /// </summary>
    /// <param name="rosLine">Rotation when Spawn line</param>
    private void SpawnCenterSmall(Quaternion rosLine) //Spawn line center when small
    {
        GameObject lc = Instantiate(Line_Small_Center_Pre, posStartCenterSmall, rosLine) as GameObject;
        lc.name = countTap.ToString();
        lc.transform.parent = SPAWNMAP;
        float hei = Vector3.Distance(posEndCenterSmall, posStartCenterSmall);

        lc.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(
       lc.GetComponent<tk2dTiledSprite>().dimensions.x, hei); //Set bien'
        lc.GetComponent<tk2dTiledSprite>().CreateBoxCollider = true;
        // The narrow centre's collider is 76 wide, against 160 on a normal straight.
        lc.GetComponent<BoxCollider2D>().size = new Vector2(76, hei);
        lc.GetComponent<BoxCollider2D>().offset = new Vector2(0, hei / 2);
    }
    /// <summary>
    /// Spawn End Three line small movement
    /// </summary>
    /// <param name="posSpawn">position spawn end three line small</param>
    private void SpawnEndSmall(Vector3 posSpawn) //Spawn End three Line
    {
        // Uses the heading before the closing turn, the same angle as the corner itself.
        Quaternion rcLine = Quaternion.Euler(0, 0, angleConner);
        GameObject le = Instantiate(Line_Small_End_Pre, posSpawn, rcLine) as GameObject;
        le.name = countTap.ToString();
        le.transform.parent = SPAWNMAP;
        posEndCenterSmall = le.transform.GetChild(0).position;
        SpawnCenterSmall(rcLine);

        Destroy(le.transform.GetChild(0).gameObject); //delete line small end
        Destroy(le.transform.GetChild(1).gameObject);
    }
    /// <summary>
    /// Spawn Start Three line small
    /// </summary>
    /// <param name="posSpawn">Position spawn Start small</param>
    private void SpawnStartSmall(Vector3 posSpawn)
    {
        // Uses the new heading, since the narrow section runs after the turn.
        Quaternion rcLine = Quaternion.Euler(0, 0, angleRosMove);
        GameObject le = Instantiate(Line_Small_Start_Pre, posSpawn, rcLine) as GameObject;
        le.name = countTap.ToString();
        le.transform.parent = SPAWNMAP;
        posStartCenterSmall = le.transform.GetChild(1).position;
        Destroy(le.transform.GetChild(0).gameObject); //delete visible
        Destroy(le.transform.GetChild(1).gameObject); //delete line small
    }
    /// <summary>
    /// Load song info
    /// </summary>
    /// <param name="idSongs">id of song</param>
    /// <param name="nameSong">name of song</param>
    /// <param name="speedSong">speed of ball for song</param>
    /// <param name="strLineSong">string of line types, one digit per tap</param>
    public void LoadInfoSong(int idSongs, string nameSong, float speedSong, string strLineSong)
    {
        idSong = idSongs;
        this.nameSong = nameSong;
        this.speedSong = speedSong;
        this.strLineSong = strLineSong;
    }


}
