/*
 * Moves the player ball along a song's path: LoadInfoSong supplies speed, name and a digit string,
 * and each tap in MoveMent reads the next digit to turn, jump or do nothing. The trigger callbacks
 * keep countCollider as the number of line or corner pieces under the ball, and Update kills the
 * ball once that count reaches zero after first contact. Taps are graded by how many frames the
 * ball has spent inside a corner. A win or a death chains delayed Invoke calls into animations,
 * then an end screen or an interstitial, and ResetPlay prepares another attempt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PlayerController : MonoBehaviour
{
    public static PlayerController instance;
    int idSong;
    string nameSong;
    float speedSong;
    string strLineSong;
    int iStar;
    int iPer;
    bool isActive;
    float speedOnGame;
    float angleRosPL;

    /// <summary>
    /// Taps so far in this attempt, and also the index of the next strLineSong character.
    /// </summary>
    int countTap;
    int countDie;
    /// <summary>
    /// Line or corner triggers currently overlapping the ball, plus one for each jump still inside
    /// its 0.3 second window.
    /// </summary>
    int countCollider;
    int angleRosMove;
    bool isCheckTap;

    UnityEngine.Vector3 posWin, posTap;

    /// <summary>
    /// Frames spent inside the current corner, counted only while isCheckTap is set, and used to
    /// grade the next tap.
    /// </summary>
    float timeStatusTap;

    public GameObject Trail, Tail;

    /// <summary>
    /// Path pieces in order; OnTriggerExit2D shows and hides them by index as the ball passes.
    /// </summary>
    public static List<GameObject> listLine = new List<GameObject>();

    public Transform plRos;

    public ParticleSystem parDie, parWin;

    public tk2dTextMesh txtStatusTap, txtIGem;

    int iGem;

    float rosDie;

    float fScaleDie, fScaleJump, countTimeJump;

    int countTrueLine;

    StatusTap sttTap;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        isActive = false;
        isCheckTap = false;
        countCollider = 0;
        countTap = 0;
        countDie = 0;
        speedOnGame = 0;
        timeStatusTap = 0;
        fScaleJump = 1;
        fScaleDie = 1;
        countTimeJump = 0;
        iGem = 0;
        angleRosMove = 0;
        angleRosPL = 0;
        txtStatusTap.text = string.Empty;
        txtIGem.text = string.Empty;
        sttTap = txtStatusTap.gameObject.GetComponent<StatusTap>();
    }

    /// <summary>
    /// Must run before the first tap, because MoveMent copies speedSong into speedOnGame and
    /// indexes strLineSong. The sprite name is "ball" followed by the stored DataManager.KEYPL
    /// value.
    /// </summary>
    public void LoadInfoSong(int idSong, string nameSong, float speedSong, string strLineSong, int iStar, int iPer)
    {
        this.idSong = idSong;
        this.nameSong = nameSong;
        this.speedSong = speedSong;
        this.strLineSong = strLineSong;
        this.iStar = iStar;
        this.iPer = iPer;
        plRos.GetComponent<tk2dSprite>().SetSprite("ball" + DataManager.instance.getData(DataManager.KEYPL));
    }

    void Update()
    {
        // Nothing moves before the game starts or after a loss, and after a win only the glide
        // toward posWin runs.
        if (GameManager.isStartGame && !GameManager.isLose)
        {

            if (!GameManager.isWin)
            {
                MoveMent();
                if (GameManager.isTapFirt)
                {
                    // Spins the sprite child by 10 degrees a frame and wraps back to 0 once it
                    // passes -360.
                    angleRosPL -= 10;
                    if (angleRosPL < -360)
                    {
                        angleRosPL = 0;
                    }
                    plRos.rotation = UnityEngine.Quaternion.Euler(0, 0, angleRosPL);
                    transform.Translate(UnityEngine.Vector3.up * speedOnGame * Time.deltaTime);
                    if (isCheckTap)
                    {
                        timeStatusTap++;
                    }
                    else
                    {
                        timeStatusTap = 0;
                    }
                    // isActive turns true only on the first trigger contact, so the ball can't die
                    // before it reaches the path.
                    if (countCollider == 0 && isActive)
                    {
                        PlayerDie();
                    }
                }
            }
            else
            {

                transform.position = Vector3.Lerp(transform.position, posWin, 0.1f);
            }

        }


    }

    void MoveMent()
    {

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
        {
            // The first tap starts the music and movement instead of being graded, but it still
            // consumes strLineSong[0].
            if (countTap == 0)
            {
                SongManager.instance.PlaySong();
                speedOnGame = speedSong;
                GameManager.isTapFirt = true;
                txtStatusTap.text = nameSong + "!";
                UnityEngine.Debug.Log("AA");
            }
            else
            {
                // A timing below 4 or above 14 frames gives GOOD, 4 to 7 or 11 to 14 gives GREAT,
                // and 8 to 10 gives PERFECT. Only PERFECT adds a gem.
                if (timeStatusTap < 4 || timeStatusTap > 14)
                {
                    GameManager.countGoo++;
                    sttTap.ShakeTap("GOOD x" + GameManager.countGoo);
                }
                else
                    if (timeStatusTap < 8 || timeStatusTap > 10)
                {
                    GameManager.countGre++;
                    sttTap.ShakeTap("GREAT x" + GameManager.countGre);
                }
                else
                    if (timeStatusTap >= 8 || timeStatusTap <= 10)
                {
                    GameManager.countPer++;
                    sttTap.ShakeTap("PERFECT x" + GameManager.countPer);
                    iGem++;
                    txtIGem.text = "+" + iGem;
                }
            }

            // One character per tap. A tap past the end of strLineSong and non-digit characters do
            // nothing.
            switch (countTap < strLineSong.Length ? strLineSong[countTap] - '0' : -1)
            {
                case 0: break;
                // Digits 1 and 4 turn 45 degrees one way and 2 and 5 the other; the new heading is
                // applied after the switch.
                case 1: angleRosMove += 45; break;
                case 2: angleRosMove -= 45; break;
                // A jump adds a temporary collider credit so that a gap doesn't kill the ball, and
                // CollTru removes it 0.3 seconds later.
                case 3:
                    countCollider++;
                    StartCoroutine(FrameJumpUp());

                    Invoke("CollTru", 0.3f);
                    break;
                case 4: angleRosMove += 45; break;
                case 5: angleRosMove -= 45; break;
                default: break;
            }
            countTap++;
            transform.rotation = UnityEngine.Quaternion.Euler(0, 0, angleRosMove);


        }

    }

    /// <summary>
    /// Grows the ball by 0.15 per step until the Time.deltaTime of the steps adds up to 0.15
    /// seconds, then hands over to FrameJumpDown. At 60 fps that gives 8 growth steps, peaking near
    /// 2.2.
    /// </summary>
    IEnumerator FrameJumpUp()
    {
        yield return new WaitForSeconds(0.01f);
        countTimeJump += Time.deltaTime;
        if (countTimeJump < 0.15f)
        {
            fScaleJump += 0.15f;
            transform.localScale = new UnityEngine.Vector3(fScaleJump, fScaleJump, fScaleJump);

            StartCoroutine(FrameJumpUp());
        }
        else
        {
            StartCoroutine(FrameJumpDown());
            countTimeJump = 0;
            yield break;
        }
    }

    /// <summary>
    /// Shrinks by 0.1 per step until the scale is no longer above 1, then sets exactly 1 to absorb
    /// float drift.
    /// </summary>
    IEnumerator FrameJumpDown()
    {
        yield return new WaitForSeconds(0.01f);
        if (fScaleJump > 1)
        {
            fScaleJump -= 0.1f;
            transform.localScale = new UnityEngine.Vector3(fScaleJump, fScaleJump, fScaleJump);
            StartCoroutine(FrameJumpDown());
        }
        else
        {
            transform.localScale = new UnityEngine.Vector3(1, 1, 1);
            yield break;
        }
    }

    void CollTru()
    {
        countCollider--;
    }

    /// <summary>
    /// line and conner tags count as ground, a conner also opens the tap timing window, and lineend
    /// ends the run as a win.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "line" || other.tag == "conner")
        {
            countCollider++;
            isActive = true;
            if (other.tag == "conner")
            {
                isCheckTap = true;
                posTap = other.gameObject.transform.position;
            }
        }
        if (other.tag == "lineend")
        {
            GameManager.isTapFirt = false;
            GameManager.isWin = true;
            isActive = false;
            Invoke("Win", 1.5f);

            posWin = new Vector3(other.transform.position.x, other.transform.position.y, transform.position.z);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "line" || other.tag == "conner")
        {
            if (other.tag == "conner")
            {
                isCheckTap = false;
            }
            if (!GameManager.isWin)
            {
                CollTru();
            }
            countTrueLine++;
            // Keeps about twenty pieces active around the ball. For example, at countTrueLine 12
            // this shows piece 22 and hides piece 2.
            if (countTrueLine + 10 < listLine.Count)
            {
                listLine[countTrueLine + 10].SetActive(true);
            }
            if (countTrueLine >= 10)
            {
                listLine[countTrueLine - 10].SetActive(false);
            }
        }

    }

    /// <summary>
    /// Setting isLose stops Update's movement, and Lose runs 1 second later.
    /// </summary>
    void PlayerDie()
    {

        isActive = false;
        GameManager.isTapFirt = false;
        GameManager.isLose = true;
        countDie++;
        SongManager.instance.SongDie();
        Invoke("Lose", 1f);
    }

    void Lose()
    {
        Trail.SetActive(false);
        Tail.SetActive(false);
        StartCoroutine(timeDie());
    }

    /// <summary>
    /// Shrinks the ball by 0.025 a frame, which takes about 40 frames from 1 to 0. It then shakes
    /// the camera, plays the death particles and sound, and shows the results 2 seconds later.
    /// </summary>
    IEnumerator timeDie()
    {
        yield return new WaitForSeconds(Time.deltaTime);
        if (fScaleDie > 0)
        {
            fScaleDie -= 0.025f;
            this.transform.localScale = new Vector3(fScaleDie, fScaleDie, fScaleDie);
            StartCoroutine(timeDie());
        }
        else
        {
            CameraManager.instance.Shake(5, 1);

            resetParticle(parDie, transform.position);
            SFXManager.instance.ClipDie();
            Invoke("LoseShowAds", 2);
            yield break;

        }
    }

    /// <summary>
    /// Unless ADS.isEditer is set, every second death shows an interstitial and restarts countDie.
    /// ResetPlay leaves countDie alone, so the count spans retries.
    /// </summary>
    void LoseShowAds()
    {
        if (ADS.isEditer)
        {
            GameManager.instance.ShowEndGame(idSong, nameSong, countTap, iGem);
        }
        else
        {
            if (countDie % 2 == 0)
            {
                ADS.instance.SetInterstitial(idSong, nameSong, countTap, iGem);
                ADS.instance.ShowInterstitial();
                countDie = 0;
            }
            else
            {
                GameManager.instance.ShowEndGame(idSong, nameSong, countTap, iGem);
            }
        }
    }

    void Win()
    {
        SFXManager.instance.ClipWin();
        resetParticle(parWin, transform.position);
        Invoke("WinShowADS", 3.5f);
    }

    void WinShowADS()
    {
        if (ADS.isEditer)
        {
            GameManager.instance.ShowEndGame(idSong, nameSong, countTap, iGem);
        }
        else
        {
            ADS.instance.SetInterstitial(idSong, nameSong, countTap, iGem);
            ADS.instance.ShowInterstitial();
        }

    }

    /// <summary>
    /// Restores position, heading, scale, counters and visuals for a new attempt. GameManager
    /// flags, countDie, fScaleJump and the tap timing fields are left as they are.
    /// </summary>
    public void ResetPlay()
    {
        isActive = false;
        Trail.SetActive(true);
        Tail.SetActive(true);
        CameraManager.instance.ResetCam();
        transform.position = new UnityEngine.Vector3(0, 0, transform.position.z);
        transform.rotation = UnityEngine.Quaternion.Euler(0,0,0);

        this.transform.localScale = new Vector3(1, 1, 1);
        countTap = 0;
        countTimeJump = 0;
        angleRosMove = 0;
        countCollider = 0;
        countTrueLine = 0;
        fScaleDie = 1;
        iGem = 0;
        txtIGem.text = string.Empty;
    }

    /// <summary>
    /// Stopping the effect before moving it and playing it again restarts it at pos even if it was
    /// still running.
    /// </summary>
    public void resetParticle(ParticleSystem par, UnityEngine.Vector3 pos)
    {
        par.gameObject.SetActive(true);
        par.Stop();
        par.gameObject.transform.position = pos;
        par.Play();
    }
}
