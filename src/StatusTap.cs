/*
 * Shows a tap grade that pops to full size and shrinks back. ShakeTap sets the text and scale 1,
 * and Update then shrinks it by 0.01 a frame down to 0.8, about 20 frames.
 */
using UnityEngine;

public class StatusTap : MonoBehaviour
{
    tk2dTextMesh tm;
    float fShake = 1;

    void Start()
    {
        tm = GetComponent<tk2dTextMesh>();
    }

    void Update()
    {
        if (fShake > 0.8f)
        {
            fShake -= 0.01f;
            transform.localScale = new Vector3(fShake, fShake, fShake);
        }
        else
        {
            fShake = 0.8f;
            transform.localScale = new Vector3(fShake, fShake, fShake);
        }
    }

    public void ShakeTap(string stt)
    {
        tm.text = stt;
        fShake = 1;
    }
}
