// Stand-in for Stan's Assets' GoogleMobileAdBanner (the plug-in is not available here): a banner that never loads.
using System;

public class GoogleMobileAdBanner
{
    public event Action<GoogleMobileAdBanner> OnLoadedAction;

    public void Hide()
    {
    }
}
