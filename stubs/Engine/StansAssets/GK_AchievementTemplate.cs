// Stand-in for Stan's Assets' GK_AchievementTemplate (the plug-in is not available here).
public class GK_AchievementTemplate
{
}
