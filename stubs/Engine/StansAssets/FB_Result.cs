// Stand-in for Stan's Assets' FB_Result (the plug-in is not available here).
public class FB_Result
{
    public FB_Result(bool isSucceeded)
    {
        IsSucceeded = isSucceeded;
    }

    public bool IsSucceeded { get; private set; }
}
