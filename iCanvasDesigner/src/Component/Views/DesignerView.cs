/*
 * Wraps a DesignerContent in a tab titled with the localized "TAB_TITLE_DESIGN" string, falling
 * back to "Design". Editor XML, viewer mode, control selection and the model are forwarded
 * straight to that content.
 */
using iCANVAS.Localization;
using iCanvasDesigner.Models;

namespace iCanvasDesigner.Component.Views
{
	public class DesignerView : TabItemControl
	{
		private DesignerContent mContent;

		public DesignerView()
		{
			VisibleHideIcon = false;
			mContent = new DesignerContent();
			this.Content = mContent;
			this.HeaderText = LocalizationHelper.getString("TAB_TITLE_DESIGN", "Design");
		}

		public override iCANVAS.Module.Data.KeyValueItem getModel()
		{
			return new iCANVAS.Module.Data.KeyValueItem();
		}

		public void WriteEditorXML()
		{
			mContent.WriteEditorXML();
		}

		public void ReadEditorXML()
		{
			mContent.ReadEditorXML();
		}

		public void SetViewerMode(DesignerContent.enViewerMode mode)
		{
			mContent.SetViewerMode(mode);
		}

		public void ControlSelect(string formName, string ctlName)
		{
			mContent.ControlSelect(formName, ctlName);
		}

		/// <summary>
		/// The setter ignores assignments, so this tab always reports MainDesigner.
		/// </summary>
		public override enNodeType TabType
		{
			get
			{
				return enNodeType.MainDesigner;
			}
			set
			{
			}
		}

		public DesignerModel Model
		{
			get
			{
				return mContent.Model;
			}
			set
			{
				mContent.Model = value;
			}
		}
	}
}
