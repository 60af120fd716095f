// Plain stand-in of 2D Toolkit's sprites, animators, text and UI buttons (a renderer): it keeps which
// sprite and clip show and what a text says, and lets the host click a button. Art is a blank
// placeholder with a size.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dCamera : MonoBehaviour { }

public class tk2dUIManager : MonoBehaviour { }

public class tk2dSprite : MonoBehaviour
{
    // The placeholder's size, set by the scene.
    public Vector3 size = new Vector3(1, 1, 0);
    public string spriteName;
    public tk2dSpriteCollectionData Collection;

    public Bounds GetBounds() { return new Bounds(Vector3.zero, size); }
    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string clip;
    public bool Playing, Paused;

    public void Play(string name)
    {
        clip = name;
        Playing = true;
        Paused = false;
    }

    public void Stop() { Playing = false; }
    public void Pause() { Paused = true; }
    public void Resume() { Paused = false; }
}

public class tk2dUIItem : MonoBehaviour
{
    public event System.Action<tk2dUIItem> OnClickUIItem;

    // The host's click.
    public void Click()
    {
        if (OnClickUIItem != null) OnClickUIItem(this);
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}
