/*
 * When the parent object is named endLevel, turns this tiled sprite into a centred, unrotated
 * textUpdate banner placed at x 0 and 50 units lower. The component disables itself in either
 * case.
 */
using UnityEngine;

public class connerLevel : MonoBehaviour
{

    void Start()
    {
        if (transform.parent.name == "endLevel")
        {
            tk2dTiledSprite sc = GetComponent<tk2dTiledSprite>();

            transform.position = new Vector3(0, transform.position.y - 50, transform.position.z);
            transform.rotation = Quaternion.Euler(0, 0, 0);
            sc.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
            sc.SetSprite("textUpdate");
            sc.dimensions = new Vector2(514f, 35f);
            enabled = false;
        }
        else
        {
            enabled = false;
        }
    }
}
