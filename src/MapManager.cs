/*
 * Rebuilds the player's shared line list from this object's children, in child order, when
 * resetLine is called. The singleton is set in Start rather than Awake.
 */
using UnityEngine;

public class MapManager : MonoBehaviour {

    public static MapManager instance;
    public int countNote;
	// Use this for initialization
	void Start () {
        if (MapManager.instance == null)
        {
            MapManager.instance = this;
        }
	}
    public void resetLine()
    {
        PlayerController.listLine.Clear();
        for (int i = 0; i < transform.childCount;i++)
        {
            PlayerController.listLine.Add(transform.GetChild(i).gameObject);
            // Only indices 0 to 10, the first eleven, start active; with fewer children all of
            // them are shown.
            if (i < 11)
                PlayerController.listLine[i].SetActive(true);
            else
                PlayerController.listLine[i].SetActive(false);
        }
    }
}
