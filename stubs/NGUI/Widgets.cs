// Stand-in for the NGUI interface kit's widgets and containers, written for this project: only the
// members the game's scripts call. Nothing is drawn; the host prints the widgets' state.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100, height = 100;
    public UIDrawCall drawCall = new UIDrawCall();
    public float alpha { get { return color.a; } set { color.a = value; } }
}

/// <summary>A plain renderer stand-in: the render queue the widget draws in.</summary>
public class UIDrawCall
{
    public int renderQueue = 3000;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public UIAtlas atlas;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f, cellHeight = 200f;

    /// <summary>Lays the active children out in one row of cells.</summary>
    public void Reposition()
    {
        int cell = 0;
        for (int i = 0; i < transform.childCount; i++)
            if (transform.GetChild(i).gameObject.activeSelf)
                transform.GetChild(i).localPosition = new Vector3(cellWidth * cell++, 0f, 0f);
    }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    public string value = "";
    public List<EventDelegate> onChange = new List<EventDelegate>();
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public string value;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public void Clear() { items.Clear(); }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>The stand-in does not scroll, so there is no offset to undo.</summary>
    public void ResetPosition() { }
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}
