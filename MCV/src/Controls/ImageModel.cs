/*
 * Holds the stored settings of an image control and pushes them onto its ImageControl. Values
 * arrive from serialized attributes or BindPropertyCollection. The Image, ToolTip, Cursor and
 * HasAuthorization setters apply their values at once when a view is attached, and WriteToElement
 * re-applies them after attaching one. updateImage turns an image name into a URL, either as given
 * or under the configured download URL. CreateControl wires mouse handlers that show ImageOn on
 * hover, restore Image on leave, and run the default action on click when authorized.
 */
using System;
using System.ComponentModel;
using System.Linq;
using IXRIRIA.ZENRELIO.Core.Data;
using System.Xml.Serialization;
using MCV.Model;
using MCV.Collection;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;
using IXRIRIA.MATRIX.MultiLanguagePack;
using MCV.Model.Converter;
using System.Drawing.Design;
using System.Windows.Input;

namespace MCV.Controls
{
	[XmlType]
	public class ImageModel : BaseControlModel, IInitCellSupport, IMacroCallSupport, IWorkSheetChangeSupport, IAuthorityCodeSupport, IAfterRefreshSupport
	{
		#region Member Variables
		ImageControl mImageCtl;

		bool mHasAuthorization = false;//사용권한 여부
		string mToolTip;

		bool mMacroSkipFlag = true;
		string mMacro;

		string mWorkSheetName;

		Cursor mCursor = null;
		string mInitCell;
		string mAfterRefresh;

		string mImage = null;
		string mImageOn = null;
		#endregion

		#region Constructor
		public ImageModel():base()
		{
			Width = 100;
			Height = 23;
			MinHeight = 0;
			MinWidth = 0;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ws">Workseet which is owner of Button Instance</param>
		/// <param name="ctl">View Instance</param>
		public ImageModel(WorkSheet ws, IBaseControl ctl) : base(ws, ctl)
		{
			mImageCtl = ctl as ImageControl;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// 사용자 권한
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public bool HasAuthorization
		{
			// An empty or null AuthorizationCode means no check applies, so the control counts as
			// authorized whatever mHasAuthorization holds.
			get
			{
				if (string.IsNullOrEmpty(AuthorizationCode))
					return true;
				else
					return mHasAuthorization;
			}
			set
			{
				mHasAuthorization = value;
				if (mImageCtl != null)
				{
					// Losing authorization always disables the view; regaining it re-enables only
					// when Enabled is true, so a disabled control stays disabled.
					if (!mHasAuthorization)
					{
						mImageCtl.IsEnabled = false;
					}
					else if (Enabled)
					{
						mImageCtl.IsEnabled = true;
					}
				}
			}
		}

		[Category("Behavior")]
		[XmlAttribute]
		public string AuthorizationCode
		{
			get;
			set;
		}

		[Category("Data")]
		[XmlAttribute]
		public string ToolTip
		{
			get
			{
				return mToolTip;
			}
			set
			{
				mToolTip = value;
				if (mImageCtl != null)
				{
					// Empty text clears the view's tooltip instead of setting an empty string.
					if (string.IsNullOrEmpty(mToolTip))
						mImageCtl.ToolTip = null;
					else
						mImageCtl.ToolTip = mToolTip;
				}
			}
		}

		[Category("Behavior")]
		[Editor(typeof(MacroNameEditor), typeof(UITypeEditor))]
		[XmlAttribute]
		public string Macro
		{
			get
			{
				return mMacro;
			}
			set
			{
				mMacro = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool MacroSkipFlag
		{
			get
			{
				return mMacroSkipFlag;
			}
			set
			{
				mMacroSkipFlag = value;
			}
		}

		[Category("Excel")]
		[Browsable(false)]
		[Editor(typeof(WorkSheetNameEditor), typeof(UITypeEditor))]
		[XmlAttribute]
		public string WorkSheetName
		{
			get
			{
				return mWorkSheetName;
			}
			set
			{
				mWorkSheetName = value;
			}
		}

		public void UpdateActiveWorkSheetName(string name)
		{

		}

		[Browsable(false)]
		[Category("Excel")]
		[XmlIgnore]
		public bool SheetChange
		{
			get
			{
				// Derived from WorkSheetName; the setter discards its value, so assignments such
				// as the one in BindPropertyCollection leave it unchanged.
				return !string.IsNullOrEmpty(mWorkSheetName);
			}
			set
			{
				
			}
		}

		[Browsable(false)]
		[XmlAttribute]
		public string CursorName
		{
			get
			{
				// Serialized form of Cursor: empty when none is set, and parsed back through
				// Utility.getCursor when read.
				return mCursor!=null?mCursor.ToString():"";
			}
			set
			{
				mCursor = Utility.getCursor(value);
			}
		}

		[Category("Design")]
		[XmlIgnore]
		public Cursor Cursor
		{
			get
			{
				return mCursor;
			}
			set
			{
				mCursor = value;
				// A null cursor is stored but not pushed to the view, which keeps its previous
				// cursor.
				if (mCursor != null)
				{
					if (mImageCtl != null)
					{
						mImageCtl.Cursor = mCursor;
					}
				}
			}
		}

		[Category("Basic")]
		[Editor(typeof(ExcelInitCellAddressEditor), typeof(UITypeEditor))]
		[XmlAttribute]
		public string InitCell
		{
			get
			{
				return mInitCell;
			}
			set
			{
				mInitCell = value;
			}
		}

		public void setInitCellValue(string value)
		{
			// An empty cell value is ignored, so the current image stays.
			if (!string.IsNullOrEmpty(value))
			{
				Image = value;
			}
		}

		[Category("Behavior")]
		[Editor(typeof(AfterRefreshSelector), typeof(UITypeEditor))]
		[XmlAttribute]
		public string LinkedControl
		{
			get
			{
				return mAfterRefresh;
			}
			set
			{
				mAfterRefresh = value;
			}
		}

		[Category("Data")]
		[Editor(typeof(ImageSourceEditor), typeof(UITypeEditor))]
		[XmlAttribute]
		public string Image
		{
			get
			{
				return mImage;
			}
			set
			{
				mImage = value;
				// Before a view exists only the name is stored; WriteToElement loads it later.
				if (mImageCtl != null)
				{
					updateImage(value);
				}
				//이미지경로 입력 시 이미지 컨트롤러에 보여준다.
			}
		}

		private void updateImage(string imageName)
		{
			try
			{
				MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.I, "updateimage start name : " + imageName);
				if (string.IsNullOrEmpty(imageName))
				{
					mImageCtl.setImageUrl(null);
				}
				else
				{
					bool isAbsPath = false;//true: Absolute Path
					// Every "./" in the name is removed, not just a leading one. The lowercase
					// copy only drives the prefix test; the original casing is what gets sent.
					imageName = imageName.Replace("./", "");
					string checkImgName = imageName.ToLower();
					if (checkImgName.IndexOf(".") == 0) isAbsPath = true;
					else if (checkImgName.IndexOf("/") == 0) isAbsPath = true;
					else if (checkImgName.IndexOf("http://") == 0) isAbsPath = true;
					else if (checkImgName.IndexOf("https://") == 0) isAbsPath = true;

					if (isAbsPath)
						mImageCtl.setImageUrl(imageName);
					else
					{
						string downUrl = Parent.Parent.Setting.getDownloadURL();
						mImageCtl.setImageUrl(string.Format("{0}?resourceno=WEB_IMAGES/{1}&flag=9", downUrl, imageName));
					}
				}
				MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.I, "updateimage end name :" + imageName);
			}
			catch (Exception ex)
			{
				// Failures here, such as a missing Parent chain, are only logged, so the control
				// keeps whatever it showed.
				MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.N, ex.ToString());
			}
		}

		[Category("Data")]
		[Editor(typeof(ImageSourceEditor), typeof(UITypeEditor))]
		[XmlAttribute]
		public string ImageOn
		{
			get
			{
				return mImageOn;
			}
			set
			{
				mImageOn = value;
			}
		}

		/// <summary>
		///  Namie Rule
		/// </summary>
		public override string NameRule
		{
			get
			{
				return "Image";
			}
		}

		/// <summary>
		/// Read data in caption
		/// </summary>
		public override void ReadFromElement()
		{
			base.ReadFromElement();
			if (mImageCtl != null)
			{
				this.mCursor = mImageCtl.Cursor;
				if (mImageCtl.ToolTip != null && mImageCtl.ToolTip.GetType().Equals(typeof(string)))
				{
					mToolTip = (string)mImageCtl.ToolTip;
				}
			}
		}

		/// <summary>
		/// Called from XML Parser
		/// </summary>
		/// <param name="wb"></param>
		/// <param name="ws"></param>
		/// <param name="control"></param>
		public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
		{
				// The view is assigned before the base call and the pushes below, since they all
				// go through mImageCtl; control must be an ImageControl or the next lines throw.
				mImageCtl = control as ImageControl;
				base.WriteToElement(wb, ws, control);
				mImageCtl.Cursor = mCursor;
				// Unlike the ToolTip setter, this assigns the stored text as is, including an
				// empty string.
				mImageCtl.ToolTip = mToolTip;

				// The Image setter skips loading while no view exists, so this is where the stored
				// image first appears.
				updateImage(mImage);
		}

		/// <summary>
		/// Override Method to create user defined control
		/// </summary>
		/// <returns></returns>
		public override IBaseControl CreateControl()
		{
			base.CreateControl();
			// Handlers are subscribed only when a new view is built, so repeated calls do not
			// attach them twice.
			if (Control == null)
			{
				mImageCtl = new ImageControl(this);
				Control = mImageCtl;

				mImageCtl.MouseEnter += new System.Windows.Input.MouseEventHandler(mImageCtl_MouseEnter);
				mImageCtl.MouseLeave += new System.Windows.Input.MouseEventHandler(mImageCtl_MouseLeave);
				mImageCtl.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(mImageCtl_MouseLeftButtonUp);
			}

			return Control;
		}

		void mImageCtl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Unauthorized clicks show a message instead of running the default action.
			if(!HasAuthorization)
			{
				MessageBoxEx.Information(LanguageManager.MSG_NO_AUTHORITY);
			}
			else ExcuteDefaultAction(null);
		}

		void mImageCtl_MouseLeave(object sender, MouseEventArgs e)
		{
			// Hover swapping happens only when ImageOn is set; each swap reloads through
			// updateImage, which downloads synchronously and can block for up to 5000 ms.
			if (!string.IsNullOrEmpty(mImageOn))
			{
				updateImage(mImage);
			}
		}

		void mImageCtl_MouseEnter(object sender, MouseEventArgs e)
		{
			if (!string.IsNullOrEmpty(mImageOn))
			{
				updateImage(mImageOn);
			}
		}

		/// <summary>
		/// Control 인스턴스 할당 해제
		/// </summary>
		public override void Release()
		{
			// The base is released first, then the view drops its model and the field is cleared
			// so later setters skip the view.
			base.Release();
			if (mImageCtl != null)
			{
				mImageCtl.Release();
				mImageCtl = null;
			}
		}

		public override void BindPropertyCollection(KeyValueCollection props, MATRIX.IControlHostView ControlHost = null)
		{
			base.BindPropertyCollection(props, null);
			// The flag is "y" for true. The Caption key supplies the image name, and assigning
			// Image loads it at once if a view is attached.
			SheetChange = (props.getValue("SheetChange", "") == "y") ? true : false;
			Image = props.getValue("Caption", "");
			Macro = props.getValue("Macro", "");
			AuthorizationCode = props.getValue("AuthCode", "");
			InitCell = props.getValue("InitCell", "");
			LinkedControl = props.getValue("AfterRefresh", "");
		}

		public override UserConditionModel getUserCondition()
		{
			return null;
		}

		public override void setUserCondition(UserConditionModel model)
		{

		}
		#endregion
	}
}
