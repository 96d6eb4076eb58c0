/*
 * Sign-in reply carrying the rewards granted and the sign-in day count.
 */
using System.Collections.Generic;

public class SignResult : ResultJsonBase
{
    public List<Reward> rewards;

	public SignResult ()
	{
	}
	
	public int signday { set; get; }
}
