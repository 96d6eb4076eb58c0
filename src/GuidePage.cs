/*
 * Base tutorial overlay made of a shader mask centred on a point, a bouncing pointer and a text
 * panel. SetPointPos moves the mask centre, the pointer and the click area to a spot.
 * ShowBgCollider hides the pointer, moves the centre far away and turns on a full background
 * collider. Subclasses override NextStep to run their own steps.
 */
using UnityEngine;

public class GuidePage : MonoBehaviour
{
    public GameObject RectArea;
    public UILabel Content;
    public GameObject Pointer;
    public GameObject Anchor;
    public UISprite ClickArea;
    public GameObject MaskBlack;
    public GameObject BgCollider;
    public Material MaskMaterial;

    protected bool IsAnimate;


    void Awake()
    {
        IsAnimate = false;

        MaskMaterial = MaskBlack.GetComponent<UITexture>().material;
    }

    public void SetPointPos(Vector3 pos)
    {
        // IsAnimate makes the looping bounce start only on the first call.
        if (!IsAnimate)
        {
            iTween.MoveBy(Pointer, iTween.Hash("y", -0.02f, "time", 1.0f, "looptype", "pingPong", "easetype", "linear"));
            IsAnimate = true;
        }

        if (MaskMaterial != null)
        {
            MaskMaterial.SetFloat("_CenterX", pos.x);
            MaskMaterial.SetFloat("_CenterY", pos.y);

            MaskBlack.SetActive(false);
            MaskBlack.SetActive(true);
        }

        BgCollider.SetActive(false);
        Pointer.SetActive(true);

        // The pointer sits 45 units below the target while the click area is centred on it, so pos
        // (100, 200, 0) puts the pointer at (100, 155, 0).
        Pointer.transform.localPosition = pos + new Vector3(0, -45, 0);
        ClickArea.transform.localPosition = pos;
    }

    public void SetAnchorScale(float scale)
    {
        Anchor.transform.localScale = Vector3.one * scale;
    }

    public void SetContent(string content)
    {
        Content.text = content;
    }

    public void ShowBgCollider()
    {
        Pointer.SetActive(false);
        BgCollider.SetActive(true);
        // The material is fetched again here in case Awake did not find one.
        if (MaskMaterial == null)
            MaskMaterial = MaskBlack.GetComponent<UITexture>().material;
        if (MaskMaterial != null)
        {
            // A centre of 10000 puts the mask centre far from any visible point.
            MaskMaterial.SetFloat("_CenterX", 10000);
            MaskMaterial.SetFloat("_CenterY", 10000);

            MaskBlack.SetActive(false);
            MaskBlack.SetActive(true);
        }
    }


    public virtual void NextStep()
    {

    }

    void Start()
    {
    }
    
    
    void Update()
    {
        
    }



}
