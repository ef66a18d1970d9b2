using System.Collections.Generic;
using MCV.Model;

namespace MCV.UI.DesignTool
{
    /// <summary>
    /// The selected controls of a sheet in design mode, with the clipboard and undo steps the
    /// designer's menus call.
    /// </summary>
    public interface IDesignerSelection
    {
        int SelectionCount { get; }

        void Select(List<BaseControlModel> models);

        void ClearSelection();

        void Copy();

        void Cut();

        void Paste();

        void Delete();

        void Undo();

        void Redo();

        bool CanPaste();

        bool CanUndo();

        bool CanRedo();
    }
}
