// Stand-in for Stan's Assets' UM_AdManager (the plug-in is not available here).
public class UM_AdManager
{
    public static void ResetActions()
    {
    }
}
