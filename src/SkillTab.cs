/*
 * Switches a skill tab between selected and deselected by changing its sprite depth and showing or
 * hiding its container.
 */
using UnityEngine;

public class SkillTab : MonoBehaviour {
    public GameObject Container;
    UISprite _self;
    // Use this for initialization
    void Awake() {
        // SetStatue depends on this cached sprite, which must be on the same object.
        _self = GetComponent<UISprite>();
    }

    void Start() {
    }
	public void SetStatue(bool on) {
        if (on) {
            _self.depth = 31;
            Container.SetActive(true);
        }
        else
        {
            _self.depth = 30;
            Container.SetActive(false);
        }
	}

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update() {

    }
}
