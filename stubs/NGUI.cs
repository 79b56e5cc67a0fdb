// Stand-in for NGUI: widgets keep what the scripts set, nothing is drawn. The host prints the active
// labels and sends OnClick to a clicked widget, as NGUI does.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

public class UICamera : MonoBehaviour
{
    // The widget under the pointer; none on the console.
    public static GameObject hoveredObject;
}
