/*
 * Hands out the name-keyed variable dictionary for the current product, choosing the store on
 * every get and set from EditorManager.Instance.ProductType. For iSTUDIO, both accessors use the
 * VarList of the view model on the QueryEditorTabItem selected in
 * EditorManager.Instance.MainTabControl, so each tab keeps its own variables. For every other
 * product, both accessors use the single dictionary held here.
 */
#region using directives

using System.Collections.Generic;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.QueryEditor.Enumerations;
using IXRIRIA.WPF.QueryEditor.Models;
using IXRIRIA.WPF.QueryEditor.Views;

#endregion

namespace IXRIRIA.WPF.QueryEditor.Managers
{
    public class VariableManager : ISingletonManager<VariableManager>
    {
        #region Member Variables

        private static VariableManager instance = null;

        // Variable
        private Dictionary<string, Variable> varList = new Dictionary<string, Variable>();

        private VariableManager()
        {
        }

        #endregion

        #region Properties

        VariableManager ISingletonManager<VariableManager>.Instance
        {
            get
            {
                return Instance;
            }
        }

        public static VariableManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new VariableManager();
                }

                return instance;
            }
        }

        public Dictionary<string, Variable> VarList
        {
            get
            {
                switch (EditorManager.Instance.ProductType)
                {
                    case ProductType.iSTUDIO:
                        // If nothing is selected, or the selection is not a QueryEditorTabItem,
                        // the as cast yields null and this line throws NullReferenceException.
                        return (EditorManager.Instance.MainTabControl.SelectedItem as QueryEditorTabItem).ViewModel.VarList;
                    case ProductType.belveLia:
                        // belveLia falls through to the shared dictionary, the same as the
                        // unlisted products.
                        break;
                }

                return this.varList;
            }
            set
            {
                switch (EditorManager.Instance.ProductType)
                {
                    case ProductType.iSTUDIO:
                        (EditorManager.Instance.MainTabControl.SelectedItem as QueryEditorTabItem).ViewModel.VarList.Clear();
                        (EditorManager.Instance.MainTabControl.SelectedItem as QueryEditorTabItem).ViewModel.VarList = value;
                        break;
                    default:
                        this.varList.Clear();
                        this.varList = value;
                        break;
                }
            }
        }
        #endregion
    }
}
