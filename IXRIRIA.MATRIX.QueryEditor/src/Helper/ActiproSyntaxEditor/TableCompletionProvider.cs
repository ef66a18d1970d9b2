namespace IXRIRIA.MATRIX.QueryEditor.Helper.ActiproSyntaxEditor
{    
	using System.Reflection;
	using System.Windows;
	using ActiproSoftware.Text;
	using ActiproSoftware.Windows.Controls.SyntaxEditor;
	using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;
	using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
	using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
	using ActiproSoftware.Windows.Media;
	using IXRIRIA.MATRIX.QueryEditor.ViewModels;
	using Model = IXRIRIA.MATRIX.QueryEditor.ViewModels.Model;

    public class TableCompletionProvider : CompletionProviderBase
    {
		private QueryEditorMainFrameViewModel _vm = null;

		public TableCompletionProvider(QueryEditorMainFrameViewModel vm)
		{
			_vm = vm;
		}

		// The following code is executed to create the member list
        public override bool RequestSession(ActiproSoftware.Windows.Controls.SyntaxEditor.IEditorView view, bool canCommitWithoutPopup)
        {
            // Cache the highlighting style registry
			IHighlightingStyleRegistry highlightingStyleRegistry = view.HighlightingStyleRegistry;
        
			// Create a session
			CompletionSession session = new CompletionSession();
        
			// Allow '.' in the member list prefix so that typing "alias.column" keeps filtering the list
			session.AllowedCharacters.Add('.');
			// Lets the editor commit a single match directly instead of showing the popup.
			session.CanCommitWithoutPopup = canCommitWithoutPopup;

			var newItemMatcher = new TableCompletionItemMatcher();
			
			// Add the table item matcher
			session.ItemMatchers.Insert(1, newItemMatcher);

			// A pending column request from the view model takes priority over the table list.
			if (_vm.CurrentColumnInfo != null)
			{
				foreach (Model.SchemaObject obj in _vm.CurrentColumnInfo.Childs)
				{
					// Setting Parent makes the tooltip show the column's data type and table name.
					obj.Parent = _vm.CurrentColumnInfo;
					session.Items.Add(new CompletionItem(string.Format("{0}.{1}", _vm.CurrentTableAlias, obj.Name), new CommonImageSourceProvider(CommonImageKind.Property), new SchemaContentProvider(highlightingStyleRegistry, obj)));
				}           

				// Clears the one-shot column request so the next session falls back to the table
				// list.
				_vm.CurrentColumnInfo = null;
				_vm.CurrentTableAlias = "";
			}
			else
			{
				// Tables are taken from the second level of the schema tree; top-level entries
				// with null Childs are skipped.
				foreach (Model.SchemaObject obj in _vm.CurrentSchemaObjects.Childs)
				{
					if (obj.Childs != null)
					{
						foreach (Model.SchemaObject objChild in obj.Childs)
						{
							// The tooltip shows DataTypeDescription as the owner, so it is
							// overwritten with the selected schema.
							objChild.DataTypeDescription = _vm.SelectedSchema;
							session.Items.Add(new CompletionItem(objChild.Name, new CommonImageSourceProvider(CommonImageKind.Module), new SchemaContentProvider(highlightingStyleRegistry, objChild)));
						}
					}
				}
			}            
			
			// Sort the items
			if (session.Items.Count > 0)
			{
				// Scroll to the caret to make sure the caret is visible and then the popup
				// window should be displayed.
				view.Scroller.ScrollToCaret();
				session.SortItems();
				session.Open(view);
				return true;
			}

			// No items means no popup, and false tells the editor no session was opened.
			return false;
        }
    }
}
