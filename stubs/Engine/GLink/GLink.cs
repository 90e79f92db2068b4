// Stand-in for the Naver Cafe SDK's GLink (the SDK is not available here): writes a log line.
using UnityEngine;

public class GLink
{
    private static readonly GLink instance = new GLink();

    public static GLink sharedInstance()
    {
        return instance;
    }

    public void setWidgetStartPosition(bool isLeft, int heightPercentage)
    {
    }

    public void executeHome()
    {
        Debug.Log("GLink.executeHome");
    }
}
