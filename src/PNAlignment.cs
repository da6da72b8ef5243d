/*
 * Moves a target GameObject to an edge or the center of the visible screen in world coordinates,
 * then adds an offset multiplied by the shared PushNewsScale. Each axis is handled on its own, and
 * an axis set to none keeps its current coordinate. Instance holds the most recently awakened
 * component.
 */
using UnityEngine;

public class PNAlignment : MonoBehaviour {
    public static PNAlignment Instance;
    public GameObject alObj;
    public vAlignment vAlign;
    public hAlignment hAlign;
    public float xOffset;
    public float yOffset;

    public enum hAlignment
    {
        none,
        left,
        center,
        right
    }
    public enum vAlignment
    {
        none,
        top,
        center,
        bottom
    }

    void Awake()
    {
        Instance = this;
    }

    public void SetAlignment(GameObject self, vAlignment vAlignm, hAlignment hAlignm, float xOffs, float yOffs)
    {
        float scale = ObtavelPushService.Instance.PushNewsScale;
        Vector3 pos = self.transform.position;

        // Example: with center alignment and screen edges at -5 and 5, x becomes 0. Then xOffs 1
        // with scale 2 moves it to x 2. Z is kept from the current position.
        if (hAlignm == hAlignment.left)
        {
            pos.x = PNGetScreen.left;
        }
        else if (hAlignm == hAlignment.right)
        {
            pos.x = PNGetScreen.right;
        }
        else if (hAlignm == hAlignment.center)
        {
            pos.x = (PNGetScreen.right + PNGetScreen.left) * 0.5f;
        }
        if (vAlignm == vAlignment.top)
        {
            pos.y = PNGetScreen.top;
        }
        else if (vAlignm == vAlignment.bottom)
        {
            pos.y = PNGetScreen.bottom;
        }
        else if (vAlignm == vAlignment.center)
        {
            pos.y = (PNGetScreen.top + PNGetScreen.bottom) * 0.5f;
        }
        self.transform.position = pos + new Vector3(xOffs * scale, yOffs * scale, 0);
    }

    void OnEnable()
    {
        // Alignment reruns on every enable, so alObj must be assigned before then.
        SetAlignment(alObj, vAlign, hAlign, xOffset, yOffset);
    }
}
