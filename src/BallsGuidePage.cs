/*
 * Builds the scrolling guide to the special bubbles. On Start it clones one item prefab for each
 * entry in the balls table and stacks the clones from top to bottom under the scroll parent. Each
 * clone gets its sprite name and text through BallsItem, and only the last clone shows its divider
 * line.
 */
using UnityEngine;

public class BallsGuidePage : MonoBehaviour
{
    public GameObject Item;
    public GameObject Scrow;

    /// <summary>
    /// Each entry pairs a sprite name that BallsItem uses with the Chinese help text shown beside
    /// it, and the table order is the display order.
    /// </summary>
    public BallsContent[] balls = 
    {
        new BallsContent("彩虹球","彩色泡泡:可消除任何2个以上的普通泡泡"),
        new BallsContent("2倍","双倍泡泡：拥有彩色泡泡的能力，并且消除的球可获得双倍分数"),
        new BallsContent("光束","光束泡泡：可消除屏幕内与该球击中的目标球相同颜色的泡泡"),
        new BallsContent("魔术球","魔术泡泡：拥有彩色泡泡的能力，并且可以击碎障碍物"),
        new BallsContent("弓箭","弓箭泡泡，可消除发射路径上的一切泡泡。"),
        new BallsContent("炸弹","炸弹泡泡：可以炸掉2圈泡泡"),
        new BallsContent("冰冻","冰冻泡泡：冻结球的移动"),
        new BallsContent("闪电","闪电泡泡：消除闪电以下的所有泡泡"),
        new BallsContent("红染色","染色泡泡：可以将周围的泡泡染成与其相同的颜色，变成普通泡泡"),
        new BallsContent("红分裂","分裂泡泡，被击中后可分裂成同种颜色的普通泡泡，把周围空白位置填满"),
        new BallsContent("海胆","海胆泡泡:障碍物，只能用魔术泡泡消除"),
        new BallsContent("海葵","海葵泡泡:障碍物，只能用魔术泡泡消除"),
        new BallsContent("木桶","木桶泡泡:障碍物，只能用魔术泡泡消除"),
        new BallsContent("金币 1","金币泡泡：击中后可获得金币"),
        new BallsContent("下降","下降泡泡：击中后全体泡泡下移"),
        new BallsContent("tr2","钻石：击中后可获得大量金币"),
        new BallsContent("鱼1","小鱼泡泡：击中后可获得大量分数"),
        new BallsContent("鱼2","小鱼泡泡：击中后可获得大量分数"),
        new BallsContent("水母泡泡","水母泡泡：用任意泡泡击中，即可过关。"),
    };

    /// <summary>
    /// Plain holder for one sprite name and its caption.
    /// </summary>
    public class BallsContent
    {
        public string Img;
        public string Content;
        public BallsContent(string img, string content)
        {
            Img = img;
            Content = content;
        }
        
    }
    
   
    // Use this for initialization
	void Start ()
    {
        InitItems();
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void InitItems() 
    {
        Vector3 basePos = new Vector3(0, 300, 0);

        for (int i = 0; i < balls.Length; i++)
        {
            GameObject obj = Instantiate(Item, Vector3.zero, Quaternion.identity) as GameObject;
            // The clone is parented first, so the scale and position set next are relative to the
            // scroll parent.
            obj.transform.parent = Scrow.transform;
            obj.transform.localScale = Vector3.one;
            // Items step down 90 units from y = 300, so item 0 sits at 300, item 4 at -60 and the
            // nineteenth item (i = 18) at -1320.
            obj.transform.localPosition = basePos - i * new Vector3(0, 90, 0);
            obj.GetComponent<BallsItem>().InitItem(balls[i].Img, balls[i].Content);
            if (i == balls.Length - 1)
            {
                obj.GetComponent<BallsItem>().ShowLine();
            }
        }
    }
}
