/*
 * Server reply that adds a list of ActivityInfo notices to ResultJsonBase.
 */
using System.Collections.Generic;

public class Notice:ResultJsonBase
{
	public Notice ()
	{
	}
	
	public List<ActivityInfo> notices{set;get;}
}
