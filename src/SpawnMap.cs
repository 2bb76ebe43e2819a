/*
 * Loads the map prefab for an id from Resources, instantiates it, keeps the instance and its
 * MapManager in static fields, copies its note count to GameManager, then calls resetLine on it.
 */
using UnityEngine;

public class SpawnMap : MonoBehaviour
{

    public static SpawnMap instance = null;

    public static GameObject MapOnGaming;
    public static MapManager mapManager;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// Chọn map spawn theo id 
    /// </summary>
    /// <param name="id">id của map</param>
    public void StartSpawnMap(int id)
    {
        MapOnGaming = null;
        MapOnGaming = (GameObject)Instantiate(Resources.Load("Map/" + id));
        mapManager = MapOnGaming.GetComponent<MapManager>();
        // The note count is read before resetLine runs on the new map.
        GameManager.countNote = mapManager.countNote;
        mapManager.resetLine();

    }
}
