// Stand-in for Stan's Assets' FB_AppRequestResult (the plug-in is not available here).
using System.Collections.Generic;

public class FB_AppRequestResult : FB_Result
{
    public FB_AppRequestResult(bool isSucceeded, List<string> recipients) : base(isSucceeded)
    {
        Recipients = recipients;
    }

    public List<string> Recipients { get; private set; }
}
