// Stand-in for Stan's Assets' UM_Achievement (the plug-in is not available here).
public class UM_Achievement
{
    public string id { get; set; }

    public string AndroidId { get; set; }

    public string IOSId { get; set; }
}
