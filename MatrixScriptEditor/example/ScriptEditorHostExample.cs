// Example host of the script editor: does what a web page does with the ActiveX control Editor (ProgID
// MatrixScriptEditor.Editor), creating it directly as the page's <object> would: puts it on a window, sets the
// language and a script, and prints the script (getScript) at each save (Ctrl+S or the Save button). Given the
// server stand-in, it also loads the report editor example's API catalogue (served by Download.maf) and
// document, which fill the event list and the member lists. Run as the README says:
//   ScriptEditorHostExample.exe [<server base, e.g. http://127.0.0.1:7070/matrix> <the server's --files folder>]
using System;
using System.IO;
using System.Windows.Forms;
using MatrixScriptEditor;

static class ScriptEditorHostExample
{
    [STAThread]
    static void Main(string[] args)
    {
        Form page = new Form { Text = "Script editor", Width = 900, Height = 600 };
        Editor editor = new Editor { Dock = DockStyle.Fill };
        page.Controls.Add(editor);
        editor.setLanguage("javascript");
        editor.setScript("var Matrix_OnLoad = function(sender, args) {\n};\n");
        editor.Saved += () => Console.WriteLine(editor.getScript());
        if (args.Length == 2)
        {
            string folder = Path.Combine(args[1], "Common", "ClientBin");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "ClientAPI.xml"), ReportEditorHostExample.ClientAPI().SerializeXML());
            editor.setDocument(args[0] + "/Common/ClientBin/Download.maf?resourceno=Common/ClientBin/ClientAPI.xml", ReportEditorHostExample.Document("admin", "SALES"));
        }
        Application.Run(page);
    }
}
