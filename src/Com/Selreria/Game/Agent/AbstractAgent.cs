/*
 * Base for agents that hold a MasterAgent reference, which is set once in the constructor and can
 * be read but not reassigned by subclasses.
 */
namespace Com.Selreria.Game.Agent
{
    public abstract class AbstractAgent
    {
        protected AbstractAgent(MasterAgent masterAgent)
        {
            Master = masterAgent;
        }

        protected MasterAgent Master
        {
            get;
            private set;
        }
    }
}
