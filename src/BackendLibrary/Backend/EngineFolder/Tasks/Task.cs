/*
 * Base task: Execute does the work; IsNecessaryTask picks necessary or optional failure.
 */
namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    //! Класс, определяющий цель
    public abstract class Task
    {
        public bool IsNecessaryTask;

        public abstract void Execute();
    }
}
