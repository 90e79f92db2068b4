// Stand-in for Stan's Assets' GADBannerSize (the plug-in is not available here).
public enum GADBannerSize
{
    SMART_BANNER
}
