/*
 * Builds the HTML tooltip shown for a schema object in the completion list. GetContent takes the
 * table name from the object's parent when there is one, or from the object itself otherwise. It
 * adds the escaped description and a data type or owner line, colours the text from the editor's
 * highlighting style registry, and passes the markup to HtmlContentProvider for rendering.
 */
namespace IXRIRIA.MATRIX.QueryEditor.Helper.ActiproSyntaxEditor
{
	using System.Windows;
	using ActiproSoftware.Text;
	using ActiproSoftware.Windows.Controls.SyntaxEditor;
	using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;
	using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
	using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
	using ActiproSoftware.Windows.Media;
	using IXRIRIA.MATRIX.QueryEditor.ViewModels.Model;
	
	public class SchemaContentProvider : IContentProvider
	{
		private IHighlightingStyleRegistry highlightingStyleRegistry;
		private SchemaObject _schema = null;
		
		public SchemaContentProvider(IHighlightingStyleRegistry highlightingStyleRegistry, SchemaObject item)
		{    
			this.highlightingStyleRegistry = highlightingStyleRegistry;
			_schema = item;
		}
		
		public object GetContent() 
		{
			string tableName = "";
			string instanceName = "";
			
			if (_schema != null)
			{
				// A parent means the object is a column, so the parent supplies the table name and
				// DataTypeDescription is labelled as the data type; without a parent the same
				// field is labelled as the owner.
				if (_schema.Parent != null)
				{
					tableName = string.Format(@"Table Name : {0}</span><br/><b>Description : {1}</b><br/>", _schema.Parent.Name, HtmlContentProvider.Escape(_schema.Description));
					instanceName = string.Format("DataType : {0}", _schema.DataTypeDescription);
				}
				else
				{
					tableName = string.Format(@"Table Name : {0}</span><br/><b>Description : {1}</b><br/>", _schema.Name, HtmlContentProvider.Escape(_schema.Description));
					instanceName = string.Format("Owner : {0}", _schema.DataTypeDescription);
				}
			}

			string text = string.Format(@"<span style=""color: " + HtmlContentProvider.GetCommentForegroundColor(highlightingStyleRegistry).ToWebColor() + @";"">{0}<i style=""color: " + HtmlContentProvider.GetNeutralForegroundColor(highlightingStyleRegistry).ToWebColor() + @";"">{1}</i>", tableName, instanceName);
			return new HtmlContentProvider(text).GetContent();
		}
	}
}
