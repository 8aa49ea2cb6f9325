using System;
using BackendLibrary.Backend.Exceptions;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// A step of the engine itself (start steps, model saving) run in order with the other tasks.
    /// </summary>
    public class EngineActionTask : Task
    {
        private readonly string _name;
        private readonly Action _action;

        public EngineActionTask(string name, Action action)
        {
            _name = name;
            _action = action;
        }

        public override void Execute()
        {
            try
            {
                _action();
            }
            catch (Exception e)
            {
                if (IsNecessaryTask)
                {
                    throw new LpNecessaryTaskFailedException(_name + " failed", e);
                }
                throw new LpOptionalTaskFailedException(_name + " failed", e);
            }
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
