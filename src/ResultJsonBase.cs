/// <summary>
/// Holds errortype as text, an integer result, and msg.
/// </summary>
public class ResultJsonBase
{
    public string errortype { get; set; }
    public int result { get; set; } 
    public string msg { get; set; }
}
