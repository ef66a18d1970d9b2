using System;

namespace IxriRia.ComLib
{
    /// <summary>
    /// Editor Action 정의
    /// </summary>
    public enum EditorAction
    {
        /// <summary>
        /// Values start at 1, so Delete is 2 and Redo is 11.
        /// </summary>
        XCopy = 1, Delete, Copy, Paste, Indent, Outdent, Comment, CommentDelete, AllSelection, Undo, Redo
    }
}
