/*
 * Keeps one shared instance that stores and reads integers in PlayerPrefs under the fixed key
 * strings declared here.
 */
using UnityEngine;

public class DataManager : MonoBehaviour {

    public static DataManager instance;
    public static string KEYLOCK = "KEY LOCK GAME";
    public static string KEYSTAR = "KEY STAR GAME";
    public static string KEYPER = "KEY PER GAME";
    public static string KEYGEM = "KEY GEM";
    public static string KEYPL = "KEY PL";

    void Awake()
    {
        // Only the first DataManager to wake becomes instance; later ones are never reached
        // through it.
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start()
    {

    }
    public void setData(string key, int i)
    {
        PlayerPrefs.SetInt(key, i);
    }
    public int getData(string key)
    {
        // Returns 0 for a key never saved.
        return PlayerPrefs.GetInt(key);
    }

}
