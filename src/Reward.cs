/*
 * One sign-in reward: a tool type id and how many of that tool are granted. SignResult lists
 * these.
 */
using System.Xml.Serialization;
public class Reward
{
 
    public Reward()
    {
     
    }

    /// <summary>
    /// 赠送道具类型
    /// </summary>
    /// <value>The rid.</value>
    public int typeid { set; get; }

    /// <summary>
    /// 道具数量
    /// </summary>
    /// <value>The gold.</value>
    public int num { set; get; }

}
