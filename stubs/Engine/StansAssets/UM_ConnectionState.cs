// Stand-in for Stan's Assets' UM_ConnectionState (the plug-in is not available here).
public enum UM_ConnectionState
{
    DISCONNECTED,
    CONNECTED
}
