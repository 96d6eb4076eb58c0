/*
 * Places the bottom bar, the "Jun" object, two prop bars and the background collider to fit the
 * screen's width-to-height ratio. Awake finds all of them by scene name and overwrites the
 * serialized fields. It then picks an offset scale between 0 and 1 and applies it through
 * ScreenFitting to fixed base positions.
 */
using UnityEngine;

public class ScreenFit : MonoBehaviour
{
    public GameObject commonBottom;
    public GameObject jun;
    public GameObject prop_1_Bottom;
    public GameObject prop_2_Bottom;
    public BoxCollider BGCollider;

    /// <summary>
    /// The screen ratio.
    /// </summary>
    public float screenRatio;
    /// <summary>
    /// The minimum width of the screen ratio.
    /// </summary>
    public float minScreenRatio;
    /// <summary>
    /// The max width of the screen ratio.
    /// </summary>
    public float maxScreenRatio;
    /// <summary>
    /// The yOffset Not Jun.
    /// </summary>
    public Vector3 notJunOffsetY;
    /// <summary>
    /// The yOffset Jun
    /// </summary>
    public Vector3 junOffsetY;
    /// <summary>
    /// The yOffset ColliderCenter.
    /// </summary>
    public Vector3 colliderCenterOffsetY;
    /// <summary>
    /// The yOffset ColliderSize.
    /// </summary>
    public Vector3 colliderSizeOffsetY;
    /// <summary>
    /// The offset factor 系数.
    /// </summary>
    public float offsetFactor;

    private void Awake()
    {
        commonBottom = GameObject.Find("Sprite Ball Bottom");
        jun = GameObject.Find("Jun");
        prop_1_Bottom = GameObject.Find("Buttom Prop 1");
        prop_2_Bottom = GameObject.Find("Buttom Prop 2");
        BGCollider = GameObject.Find("Sprite BG").GetComponent<BoxCollider>();

        // Screens at 2:3 or wider get no offset. Screens at or below about 0.562 (roughly 9:16)
        // get the full offset.
        maxScreenRatio = 0.6666667f;
        minScreenRatio = 0.5620609f;

        notJunOffsetY = new Vector3(0, 5.12f, 0);
        junOffsetY = new Vector3(0, 5.30f, 0);
        colliderCenterOffsetY = new Vector3(0, 3.80f, 0);
        colliderSizeOffsetY = new Vector3(0, 7f, 0);


        // Width over height, so a portrait 720×1080 screen gives about 0.667.
        screenRatio = (float)Screen.width / Screen.height;
        if (screenRatio >= maxScreenRatio)
        {
            ScreenFitting(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero);
        }
        else if (screenRatio <= minScreenRatio)
        {
            ScreenFitting(notJunOffsetY, junOffsetY, colliderCenterOffsetY, colliderSizeOffsetY);
        }
        else
        {
            // Linear between the two limits, running from 0 at max to 1 at min. For example, a
            // ratio of 0.6 gives (0.6667 − 0.6) / (0.6667 − 0.5621) ≈ 0.637, which moves Jun up by
            // about 3.38.
            offsetFactor = (maxScreenRatio - screenRatio) / (maxScreenRatio - minScreenRatio);
            ScreenFitting(notJunOffsetY * offsetFactor, junOffsetY * offsetFactor, colliderCenterOffsetY * offsetFactor, colliderSizeOffsetY * offsetFactor);
        }

    }

    private void ScreenFitting(Vector3 OffsetY_NotJun,Vector3 OffsetY_Jun,Vector3 OffsetY_ColliderCenter,Vector3 OffsetY_ColliderSize)
    {
        
        // Only the y parts of the offsets are ever non-zero. The bottom and prop bars share one
        // offset, while Jun and the collider each get their own.
        commonBottom.transform.localPosition = new Vector3(-8f, 3.88f, -0.5f) + OffsetY_NotJun;
        jun.transform.localPosition = new Vector3(0, 9.75f, -0.6f) + OffsetY_Jun;

        prop_1_Bottom.transform.localPosition = new Vector3(12.4f, 6.5f, -0.6f) + OffsetY_NotJun;
        prop_2_Bottom.transform.localPosition = new Vector3(21.5f, 6.5f, -0.6f) + OffsetY_NotJun;

        BGCollider.center = new Vector3(0f, 3.20f, -3f) + OffsetY_ColliderCenter;
        // At full offset the collider grows from 56 to 63 in y and its center rises by 3.8.
        BGCollider.size = new Vector3(54, 56, 0) + OffsetY_ColliderSize;
    }
}
