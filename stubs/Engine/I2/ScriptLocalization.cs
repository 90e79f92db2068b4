// Stand-in for I2 Localization's ScriptLocalization (the plug-in and the game's term source are not available here): a term reads as itself.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string Get(string Term)
        {
            return Term;
        }
    }
}
