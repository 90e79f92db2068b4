// Stand-in for Stan's Assets' GPAchievement (the plug-in is not available here).
public class GPAchievement
{
}
