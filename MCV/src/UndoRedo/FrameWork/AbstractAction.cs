namespace MCV.UndoRedo.FrameWork
{
    /// <summary>
    /// One designer step that can be done, undone and done again.
    /// </summary>
    public abstract class AbstractAction
    {
        public void Execute()
        {
            ExecuteCore();
        }

        public void UnExecute()
        {
            UnExecuteCore();
        }

        protected abstract void ExecuteCore();

        protected abstract void UnExecuteCore();
    }
}
