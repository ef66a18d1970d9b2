using ActiproSoftware.SyntaxEditor;
using IXRIRIA.WPF.Common.Interfaces;

namespace IXRIRIA.WPF.Common.Factories
{
    /// <summary>
    /// Creates the query editors' syntax editor (a WinForms control the WPF views host).
    /// </summary>
    public class EditorFactory : ISingletonManager<EditorFactory>
    {
        private static readonly EditorFactory instance = new EditorFactory();

        private EditorFactory()
        {
        }

        public static EditorFactory Instance
        {
            get { return instance; }
        }

        EditorFactory ISingletonManager<EditorFactory>.Instance
        {
            get { return instance; }
        }

        public object CreateProduct()
        {
            return new SyntaxEditor();
        }
    }
}
