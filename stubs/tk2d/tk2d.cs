// Stand-in for the 2D Toolkit sprite package: there is no renderer here, so the sprites keep only
// what the scripts set (sprite name, anchor, clip, size, text, camera resolution).
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor
    {
        LowerCenter,
        MiddleCenter
    }

    public Anchor anchor;
    public string spriteName;

    public void SetSprite(string newSpriteName)
    {
        spriteName = newSpriteName;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Vector2 clipTopRight = new Vector2(1, 1);
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    public Vector2 dimensions;

    // Set true, it gives the object a BoxCollider2D if it has none.
    public bool CreateBoxCollider
    {
        get { return GetComponent<BoxCollider2D>() != null; }
        set
        {
            if (value && GetComponent<BoxCollider2D>() == null)
                gameObject.AddComponent<BoxCollider2D>();
        }
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
}

public class tk2dCamera : MonoBehaviour
{
    public int nativeResolutionWidth;
    public int nativeResolutionHeight;
}
