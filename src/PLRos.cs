using UnityEngine;

public class PLRos : MonoBehaviour {

    public bool isRos;
    private float angle;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Spins 10 degrees per frame clockwise, so speed depends on frame rate; the angle wraps to
        // 0 after passing -360.
        if (angle < -360)
        {
            angle = 0;
        } else
        {
            angle -= 10;
        }
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }
}
