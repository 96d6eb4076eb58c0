/*
 * One activity notice of a Notice server reply.
 */
public class ActivityInfo
{
	public ActivityInfo ()
	{
	}
}
