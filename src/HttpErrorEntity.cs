/// <summary>
/// Pairs an integer errorcode with a msg text, both settable.
/// </summary>
public class HttpErrorEntity
{
    public int errorcode { get; set; }
    public string msg { get; set; }
}
