using UnityEngine;

/// <summary>
/// Follows PlayGame or PlayCreateLine and turns slowly while GameManager.isTapFirt is set. It also
/// levels back to zero rotation in line mode or after a win.
/// </summary>
public class CameraManager : MonoBehaviour {
    public static CameraManager instance = null;
    tk2dCamera cam;
    public float interpVelocity;
    private Vector3 targetPos;
    Vector3 target;

    public Transform PlayGame;
    public Transform PlayCreateLine;
    public float widthCam;
    public float heightCam;
    public bool isCreateLine;
    public static float angleCam;

    private float shakeAmount;
    private Vector3 oldPos;

    void Awake()
    {
        Makeinstance();
    }
    void Start () {
        cam = GetComponent<tk2dCamera>();
        widthCam = cam.nativeResolutionWidth;
        heightCam = cam.nativeResolutionHeight;
        oldPos = transform.position;
	}

    void Makeinstance()
    {
        // Only the first instance registers. Later copies stay active but are never returned by
        // instance.
        if (instance == null)
        {
            instance = this;
        }
    }

	void Update () {
        if (isCreateLine)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 0), 0.1f);
            CamFollow(PlayCreateLine);
        }
        else if (GameManager.isTapFirt)
        {
            // The angle wraps only after it passes 360, so it briefly reaches about 360.1. It
            // advances 0.1 degree per frame, so it depends on frame rate: at 60 fps that is 6
            // degrees a second, one turn a minute.
            if (angleCam > 360)
            {
                angleCam = 0;
            }
            else
            {
                angleCam += 0.1f;
            }
            transform.rotation = Quaternion.Euler(0, 0, angleCam);
            CamFollow(PlayGame);
        }
        else if (GameManager.isWin)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0,0,0), 0.1f);
            CamFollow(PlayGame);
        }
        
    }
    void CamFollow(Transform TF)
    {
        // Keeps the camera's own z so following moves it only in x and y.
        target = new Vector3(TF.position.x, TF.position.y, transform.position.z);
        Vector3 camPos = transform.position;
        camPos.z = target.z;
        Vector3 direction = target - camPos;
        // Speed grows with distance, so each frame covers 25 * deltaTime of the gap. At 60 fps
        // that is about 42%, which eases the camera in. At 25 * deltaTime >= 1, around 25 fps or
        // below, it reaches or overshoots the target.
        interpVelocity = direction.magnitude * 25f;
        targetPos = transform.position + (direction.normalized * interpVelocity * Time.deltaTime);
        // A Lerp factor of 1 returns targetPos exactly, so this is a direct assignment.
        transform.position = Vector3.Lerp(transform.position, targetPos, 1f);
    }

    // Shake the camera for a given duration and amount.
    public void Shake(float amt, float length)
    {
        // Each frame will be of a different magnitude ranging from zero to shakeAmt.
        shakeAmount = amt;
        // Record the position the camera is at before shaking it. We'll need this to move back to it when the shake ends.
        oldPos = transform.position;

        // Repeat the DoShake function every 0.01 seconds.
        InvokeRepeating("DoShake", 0, 0.01f);

        // Invoke the StopShake function after length seconds.
        Invoke("StopShake", length);
    }

    void DoShake()
    {
        // As long as the camera has some shake left in it.
        if (shakeAmount > 0)
        {
            // Update the position of the camera to reflect it's shake amount.
            Vector3 pp = transform.position;
            // Offsets fall uniformly in [-shakeAmount, shakeAmount]. With amt 0.5 each axis moves
            // between -0.5 and +0.5.
            float quakeAmt = Random.value * shakeAmount * 2 - shakeAmount;
            float quakeAmt2 = Random.value * shakeAmount * 2 - shakeAmount;
            pp.x += quakeAmt;
            pp.y += quakeAmt2;
            transform.position = pp;
        }
    }

    public void ResetCam()
    {
        angleCam = 0;
        transform.rotation = Quaternion.Euler(0, 0, angleCam);
        // z = -800 is the reset depth. CamFollow keeps this z afterward.
        transform.position = new Vector3(0, 0, -800);
    }

    void StopShake()
    {
        CancelInvoke("DoShake");
        transform.localPosition = oldPos;
    }
}
