using System.Collections.Generic;

namespace MCV.UndoRedo.FrameWork
{
    /// <summary>
    /// The undo and redo stacks of one sheet's designer. Recording a step runs it and drops the
    /// steps that were undone.
    /// </summary>
    public class ActionManager
    {
        private readonly Stack<AbstractAction> mUndo = new Stack<AbstractAction>();
        private readonly Stack<AbstractAction> mRedo = new Stack<AbstractAction>();

        public void RecordAction(AbstractAction action)
        {
            action.Execute();
            mUndo.Push(action);
            mRedo.Clear();
        }

        /// <summary>
        /// Keeps a step that has already been applied, so that it can be undone.
        /// </summary>
        public void AddDone(AbstractAction action)
        {
            mUndo.Push(action);
            mRedo.Clear();
        }

        public bool CanUndo
        {
            get { return mUndo.Count > 0; }
        }

        public bool CanRedo
        {
            get { return mRedo.Count > 0; }
        }

        public void Undo()
        {
            if (!CanUndo) return;
            AbstractAction action = mUndo.Pop();
            action.UnExecute();
            mRedo.Push(action);
        }

        public void Redo()
        {
            if (!CanRedo) return;
            AbstractAction action = mRedo.Pop();
            action.Execute();
            mUndo.Push(action);
        }
    }
}
