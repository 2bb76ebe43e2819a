/*
 * Drives a three-slot ball picker: the chosen index, from 0 to iChangeMax, is shown in the middle,
 * with its neighbours previewed on the left and right. Start loads the saved choice from
 * DataManager under KEYPL and decides which side sprites and buttons are visible. ButtonNext and
 * ButtonBack move the index by one, refresh the three sprites and both buttons the same way, save
 * the new index and play a click. iChange is static, so every ChangePlay shares one current
 * choice.
 */
using UnityEngine;

public class ChangePlay : MonoBehaviour {

    public static int iChange;
    public tk2dSprite sprL;
    public tk2dSprite sprChange;
    public tk2dSprite sprR;

    public GameObject buttonBack;
    public GameObject buttonNext;

    int iChangeMax = 2;

	// Use this for initialization
	void Start () {
        iChange = DataManager.instance.getData(DataManager.KEYPL);
        // Any stored value other than 1 or 2 falls back to 0, including the 0 PlayerPrefs returns
        // for a key never set; a saved 5 becomes 0.
        if (iChange != 1 && iChange != 2)
        {
            iChange = 0;
        }
        int nextChange = iChange + 1;
        int backChange = iChange - 1;

        sprChange.SetSprite("ball" + iChange);

        // With iChangeMax 2, a saved choice of 2 gives nextChange 3, so the right side is hidden;
        // a choice of 0 gives backChange -1 and hides the left side.
        if (nextChange > iChangeMax)
        {
            sprR.gameObject.SetActive(false);
            buttonNext.SetActive(false);
        }
        else
        {
            sprR.gameObject.SetActive(true);
            buttonNext.SetActive(true);
            sprR.SetSprite("ball" + nextChange);
        }
        if (backChange < 0)
        {
            sprL.gameObject.SetActive(false);
            buttonBack.SetActive(false);
        }
        else
        {
            sprL.gameObject.SetActive(true);
            buttonBack.SetActive(true);
            sprL.SetSprite("ball" + backChange);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ButtonNext()
    {
        if (iChange < iChangeMax)
        {
            iChange += 1;
            sprChange.SetSprite("ball" + iChange);

            // Reaching the last index hides the right side, so the index cannot pass iChangeMax.
            if (iChange >= iChangeMax)
            {
                sprR.gameObject.SetActive(false);
                buttonNext.SetActive(false);
            }
            else
            {
                sprR.gameObject.SetActive(true);
                int nextChange = iChange + 1;
                sprR.SetSprite("ball" + nextChange);
                buttonNext.SetActive(true);
            }
            // After a forward step the index is at least 1, so a left neighbour always exists and
            // needs no check.
            int backChange = iChange - 1;
            sprL.gameObject.SetActive(true);
            sprL.SetSprite("ball" + backChange);
            buttonBack.SetActive(true);
            
            DataManager.instance.setData(DataManager.KEYPL, iChange);
            SFXManager.instance.ClipClick();
        }
        Debug.Log(iChange);
    }

    public void ButtonBack()
    {
        if (iChange > 0)
        {
            iChange -= 1;
            sprChange.SetSprite("ball" + iChange);

            if (iChange <= 0)
            {
                sprL.gameObject.SetActive(false);
                buttonBack.SetActive(false);
            }
            else
            {
                sprL.gameObject.SetActive(true);
                int backChange = iChange - 1;
                sprL.SetSprite("ball" + backChange);
                buttonBack.SetActive(true);
            }
            // After a backward step the index is below iChangeMax, so a right neighbour always
            // exists.
            sprR.gameObject.SetActive(true);
            int nextChange = iChange + 1;
            sprR.SetSprite("ball" + nextChange);
            buttonNext.SetActive(true);

            DataManager.instance.setData(DataManager.KEYPL, iChange);
            SFXManager.instance.ClipClick();
        }
    }
}
