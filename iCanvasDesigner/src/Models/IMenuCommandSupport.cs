/*
 * Defines a command contract keyed by enMenuCommandType. Each method receives one command and
 * answers with a boolean: whether the command is supported, whether it can run, and the result of
 * running it.
 */
namespace iCanvasDesigner.Models
{
    /// <summary>
    /// 这个接口用于让功能界面支持主菜单功能， 优先级比主菜单窗体内部功能高。
    /// </summary>
    public interface IMenuCommandSupport
    {
        bool CanExecute(enMenuCommandType t);
        bool SupportExecute(enMenuCommandType t);
        bool Execute(enMenuCommandType t);
    }

    /// <summary>
    /// Members are numbered implicitly from zero, so their order fixes their integer values.
    /// </summary>
    public enum enMenuCommandType
    {
        New,
        Open,
        Save,
        SaveAs,
        Close,
        Copy,
        Cut,
        Paste,
        Delete,
        Undo,
        Redo,
        Find,
        Edit,
        QueryBuilder,
        iGridHelper,
        Indent,
        Outdent,
        LineComment,
        LineUnComment,
    }

}
