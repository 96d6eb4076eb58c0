/*
 * Runs the seven-step menu tutorial. Each NextStep call advances Step and sets the hint text and
 * pointer through the GuidePage base, switching pages through manager, which must be set before
 * the first call. Step 4 feeds the pet once if it is below level 1. Step 7 hides the guide, clears
 * the guide flags, opens the start board and stores UserGuide as 1, so LevelManager.Start no
 * longer opens the tutorial.
 */
using UnityEngine;

/// <summary>
/// 2015-08-20
/// 菜单界面
/// </summary>
public class MenuGuide : GuidePage {

    /// <summary>
    /// Starts at 0, so the first NextStep runs case 1; values above 7 match no case and do nothing.
    /// </summary>
    int Step = 0;

    public LevelManager manager;

    void Start()
    {
    }
    void Update()
    {
    }

    /// <summary>
    /// 下一步
    /// </summary>
    public override void NextStep()
    {
        Step += 1;
        switch (Step)
        {
            case 1:
                SetContent("好了，正式开始游戏前，我再告诉你个小秘密！");
                ShowBgCollider();
                break;
            case 2:
                SetPointPos(new Vector3(000, -380, 0));
                SetContent("点击喂养图标进入喂养界面");
                break;
            case 3:
                manager.ShowPetPage();
                SetPointPos(new Vector3(000, -190, 0));
                SetContent("点击喂养按钮进行喂养,喂养会消费金币,记得常常来喂养我哦，我将变得更强大。");
                break;
            case 4:
                ShowBgCollider();
                SetContent("花费相应的金币数即可给宠物升级，让宠物变得更强大。获取更多的体力、分数、道具。Come on baby !");
                if (Pet.Level < 1)
                {
                    BallsBll.AddExp();
                    manager.FeedPet();
                }
                break;
            case 5:
                SetContent("好了，你已经通过了新手教程，我们正式开始游戏吧！点击返回到选关界面。");
                SetPointPos(new Vector3(230, 422, 0));
                break;
            case 6:
                manager.ShowLevelPage();
                SetContent("点击这里，正式开始你的二萌泡泡神奇之旅！");
                SetPointPos(new Vector3(175, -180, 0));
                break;
                case 7:
                // Deactivating this object ends the tutorial before the start board opens.
                gameObject.SetActive(false);
                Constants.FromGuide = false;
                Constants.FromGame = false;
                Constants.GuideMode = false;
                manager.ShowStartBoard();
                PlayerPrefs.SetInt("UserGuide", 1);
                //2015-07-10 返回教程
                Constants.CurrPage = PageName.Select;
                break;
        }
    }
  
}
