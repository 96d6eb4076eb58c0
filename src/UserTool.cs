/// <summary>
/// One tool the player owns: ToolsManager sets Name and the one-based TypeId, and tracks Numb, its
/// count.
/// </summary>
public class UserTool
{
	public UserTool ()
	{
	}

	public string Name { get; set; }

	public int TypeId { get; set; }

	public int Price { get; set; }

	public string Desc { get; set; }

	public int Numb { get; set; }

	public string ImgUrl { get; set; }

    public int BuyAble { get; set; }
}
