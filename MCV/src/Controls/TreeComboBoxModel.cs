/*
 * Holds the serializable settings of a tree combo box placed on a worksheet and mirrors them onto
 * a TreeComboBox control once one is bound. Property setters store a value in a field. When the
 * control and its Options exist, they also push it straight into Options. WriteToElement binds the
 * control and replays every stored value through those setters, so values set before binding still
 * reach the control. CreateControl builds the control once and wires its load, drop-down and
 * selection callbacks back into this model. Opening the drop-down may request a data refresh by
 * control name, and SetDataTable delivers the table, reports its row count and reapplies the
 * linked cell value.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using System.Windows.Markup;
using System.Xml;
using System.ComponentModel;

using MCV.Model;
using MCV.Model.Converter;
using MCV.Controls;
using MCV.Controls.TreeView;
using MCV.Common;
using MCV.Collection;
using IXRIRIA.ZENRELIO.Core.Util;

namespace MCV.Controls
{
	#region Model
	/// <summary>
	/// TreeComboBoxModel
	/// </summary>
    [Serializable, XmlType]
    public class TreeComboBoxModel : DataSourceControlModel, IInitCellSupport, ILinkedCellSupport, IMacroCallSupport, IAfterRefreshSupport, IAuthorityCodeSupport, ILinkedCellTextSupport
	{
        private bool mMacroSkipFlag = false;
		/// <summary>
		/// The bound control. It stays null until the second constructor, CreateControl or
		/// WriteToElement sets it, and becomes null again after Release, which is why most members
		/// test it before use.
		/// </summary>
		private TreeComboBox mComboBox;
		public TreeComboBoxModel()
		{
			//共通プロパティの初期化
			Width = 100;
			Height = 23;
			MinHeight= 0 ;
			MinWidth = 0;
			// Goes through the Text setter; no control is bound yet, so this only stores the empty
			// string in mText.
			Text = "";

			BorderStyle.Border = new Thickness(1);
		}

		/// <summary>
		/// 新規作成用のです。
		/// </summary>
		/// <param name="ws"></param>
		/// <param name="ctl"></param>
		public TreeComboBoxModel( WorkSheet ws, IBaseControl ctl )
			: base( ws, ctl )
		{
			// The as cast yields null when ctl is some other control type, which leaves the model
			// unbound.
			mComboBox = ctl as TreeComboBox;
		}
		/// <summary>
		/// Control名称ルールを取得します。
		/// </summary>
		public override string NameRule
		{
			get
			{
				return "TreeCombo";
			}
		}
		/// <summary>
		/// コードリストを参照するExcelのレンジです。
		/// </summary>
		[Browsable(false),XmlIgnore]
		public override string DataRange
		{
			get;
			set;
		}
		public override void setListFillRange(string range)
		{
		}

		/// <summary>
		/// Pivot用のフィールド。
		/// </summary>
		[Browsable(false), XmlIgnore]
		public override string PivotField
		{
			get;
			set;
		}

		/// <summary>
		/// PivotField設定
		/// </summary>
		/// <param name="field"></param>
		public override void setPivotField(string field)
		{
		}

		/// <summary>
		/// pivot field 全選択の時true
		/// </summary>
		[Browsable(false), XmlIgnore]
		public override bool DisplayAll
		{
			get;
			set;
		}
		
		/// <summary>
		/// 手動または自動でComboBoxの選択Item更新前と後の間に実行するマクロの名称。
		/// </summary>
		[Category("Behavior")]
		[Editor(typeof(MacroNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute]
        public string Macro
		{
			get{return mMacro;}
			set{mMacro = value;}
		}

		/// <summary>
		/// 全選択とかをしたあとにMacroを実行するがパスする
		/// </summary>
        [XmlIgnore, Browsable(false)]
        public bool MacroSkipFlag
        {
            get { return mMacroSkipFlag; }
            set { mMacroSkipFlag = value; }
        }

        string mMacro;
		/// <summary>
		/// Selectされた値を持つLinked Cellの指定。
		/// </summary>
		[Category("Basic")]
		[Editor(typeof(ExcelRangeNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute]
        public string InitCell
		{
			get{return mInitCell;}
			set{mInitCell = value;}
		}

		/// <summary>
		/// フォームを開いたときに ComboBoxへ設定する初期値を設定します
		/// </summary>
		/// <param name="value"></param>
		public void setInitCellValue(string value)
		{
			// Selects the given value in the control and then calls UpdateExcelLinkedCellValue;
			// with no bound control nothing happens at all.
			if (mComboBox != null)
			{
				mComboBox.setSelectedValues(value);
				UpdateExcelLinkedCellValue();
			}
		}

		string mInitCell;

		/// <summary>
		/// ComboBoxData更新する場合、対象となるControl、クリックで動きます
		/// </summary>
		[Category("Behavior")]
		[Editor(typeof(AfterRefreshSelector), typeof(System.Drawing.Design.UITypeEditor))]
		[XmlAttribute]
		public string LinkedControl
		{
			// Stored in mAfterRefresh, the field declared below the filter options.
			get { return mAfterRefresh; }
			set { mAfterRefresh = value; }
		}

		/// <summary>
		/// フィルター対象オプション
		/// </summary>
		[Category("Filter Option")]
		[XmlAttribute]
		public virtual enFilterTargetOption FilterTarget
		{
			get;
			set;
		}

		/// <summary>
		/// フィルターオプション
		/// </summary>
		[Category("Filter Option")]
		[XmlAttribute]
		public virtual enFilterOption FilterOption
		{
			get;
			set;
		}

		/// <summary>
		/// 大文字/小文字を区別するかを設定/取得を行います
		/// </summary>
		[Category("Filter Option")]
		[XmlAttribute]
		public virtual bool MatchCase
		{
			get;
			set;
		}

		string mAfterRefresh;

		/// <summary>
		/// TreeComboBoxの表示する名称
		/// </summary>
		[Category("Data")]
		[XmlAttribute]
		public string Text
		{
			get { return mText; }
			set
			{
				// A null assignment is ignored and keeps the previous text; an empty string is
				// accepted and pushed to the control.
				if (value == null) return;
				mText = value;
				if (mComboBox != null)
				{
					mComboBox.Text = mText;
				}
			}
		}

		/// <summary>
		/// TreeComboboxのName項目情報
		/// </summary>
		[Category("Basic")]
		[Browsable(false)]
		[XmlAttribute]
		public string LinkedCellValue2
		{
			// Holds the selected node name: the selection handler copies SelectedName here, and it
			// is passed along with the selected values each time this model calls
			// SetLinkedCellValue on the control.
			get { return mLinkedCellValue2; }
			set
			{
				mLinkedCellValue2 = value;
			}
		}

		/// <summary>
		/// TreeComboboxのName項目情報アドレス
		/// </summary>
		[Category("Basic")]
		[Editor(typeof(ExcelLinkedCellTextAddressEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[XmlAttribute]
		public string LinkedCellText
		{
			get { return mLinkedCellText; }
			set
			{
				mLinkedCellText = value;
			}
		}

		/// <summary>
		/// 表示Textを設定／取得します。
		/// </summary>
		string mText;
		string mLinkedCellValue2;
		string mLinkedCellText;

		/// <summary>
		/// 枠線設定。
		/// </summary>
		protected override void OnBorderUpdated()
		{
			if (mComboBox != null)
			{
				mComboBox.setBorderStyle(new SolidColorBrush(BorderStyle.Color.Color), BorderStyle.Border);
			}
		}

		/// <summary>
		/// フォント設定。
		/// </summary>
		protected override void OnFontStyleUpdated()
		{
			if (mComboBox != null)
			{
				mComboBox.setFontStyle(FontStyle);
			}
		}

		/// <summary>
		/// 背景色設定。
		/// </summary>
		protected override void OnBackgroundColorUpdated()
		{
            if (mComboBox != null && BackColor != null) mComboBox.setBackGround(new SolidColorBrush(BackColor.Color));
		}

		/// <summary>
		/// 配置設定。
		/// </summary>
		protected override void OnContentAlignmentUpdated()
		{
			if (mComboBox != null)
			{
				mComboBox.setAlignmentUpdated(HorizontalAlignment, VerticalAlignment);
			}
		}

		/// <summary>
		/// Key PATH
		/// </summary>
		[Category("Data")]
		[Editor(typeof(DataSourceColumnSelector), typeof(System.Drawing.Design.UITypeEditor))]
		[XmlAttribute]
		public string KeyPath
		{
			get
			{
				return mKeyPath;
			}				
			set
			{
				// Like the other path and layout setters below, this stores the value first and
				// forwards it only when the control and its Options exist; otherwise
				// WriteToElement forwards it after binding.
				mKeyPath = value;
				if ( mComboBox != null )
				{
					if (mComboBox.Options!= null) mComboBox.Options.KeyPath = value;
				}
			}
		}			
		string mKeyPath;

        /// <summary>
        /// Name PATH
        /// </summary>
        [Category("Data")]
        [Editor(typeof(DataSourceColumnSelector), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute]
        public string NamePath
        {
            get
            {
                return mNamePath;
            }
            set
            {
                mNamePath = value;
                if (mComboBox != null)
                {
                    if (mComboBox.Options!=null) mComboBox.Options.NamePath = value;
                }
            }
        }
        string mNamePath;

        /// <summary>
        /// Description PATH
        /// </summary>
        [Category("Data")]
        [Editor(typeof(DataSourceColumnSelector), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute]
        public string DescriptionPath
        {
            get
            {
                return mDescriptionPath;
            }
            set
            {
                mDescriptionPath = value;
                if (mComboBox != null)
                {
                    if (mComboBox.Options!= null) mComboBox.Options.DescriptionPath = value;
                }
            }
        }
        string mDescriptionPath;

        /// <summary>
        /// ImageName PATH
        /// </summary>
        [Category("Data")]
        [Editor(typeof(DataSourceColumnSelector), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute]
        public string ImageNamePath
        {
            get
            {
                return mImageNamePath;
            }
            set
            {
                mImageNamePath = value;
                if (mComboBox != null)
                {
                    if (mComboBox.Options!= null) mComboBox.Options.ImageNamePath = value;
                }
            }
        }
        string mImageNamePath;

        /// <summary>
        /// Value PATH
        /// </summary>
        [Category("Data")]
        [Editor(typeof(DataSourceColumnSelector), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute]
        public string ValuePath
        {
            get
            {
                return mValuePath;
            }
            set
            {
                mValuePath = value;
                if (mComboBox != null)
                {
                    if (mComboBox.Options!= null) mComboBox.Options.ValuePath = value;
                }
            }
        }
        string mValuePath;

        /// <summary>
        /// ParentKey PATH
        /// </summary>
        [Category("Data")]
        [Editor(typeof(DataSourceColumnSelector), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute]
        public string ParentKeyPath
        {
            get
            {
                return mParentKeyPath;
            }
            set
            {
                mParentKeyPath = value;
                if (mComboBox != null && mComboBox.Options!= null)
                {
                    if (mComboBox.Options!= null) mComboBox.Options.ParentKeyPath = value;
                }
            }
        }
        string mParentKeyPath;

        /// <summary>
        /// 1レベル下がった場合のマージン
        /// </summary>
        [Category("Design")]
        [TypeConverter(typeof(SafeDoubleConverter))]
        [XmlAttribute]
        public double Indent
        {
            get
            {
                return mIndent;
            }
            set
            {
                mIndent = value;
                if (mComboBox != null)
                {
                    if (mComboBox.Options != null) mComboBox.Options.Indent = value;
                }
            }
        }
        double mIndent;

        /// <summary>
        /// 指定した階層まですべて展開する。
        /// </summary>
        [Category("Design")]
        [TypeConverter(typeof(SafePlusIntegerConverter))]
        [XmlAttribute]
        public int AutoExpandDepth
        {
            get
            {
                return mAutoExpandDepth;
            }
            set
            {
                mAutoExpandDepth = value;
                if (mComboBox != null)
                {
                    if (mComboBox.Options!= null) mComboBox.Options.AutoExpandDepth = value;
                }
            }
        }
        int mAutoExpandDepth;

        /// <summary>
        /// 選択タイプ
        /// </summary>
        [Category("Behavior")]
        [XmlAttribute]
        public enTreeNodeSelectionType SelectionType
        {
            get
            {
                return mSelectionType;
            }
            set
            {
                mSelectionType = value;
                if (mComboBox != null)
                {
                    if (mComboBox.Options!= null) mComboBox.Options.SelectionType = value;
                }
            }
        }
        /// <summary>
        /// Defaults to MultipleNode, in which the tree view raises no node-click event for a plain
        /// row click.
        /// </summary>
        TreeView.enTreeNodeSelectionType mSelectionType = TreeView.enTreeNodeSelectionType.MultipleNode;
        #region ExcelControl実装

        /// <summary>
        /// Excel から読み込みを行います。
        /// </summary>
        public override void ReadFromElement()
		{
			base.ReadFromElement();

			if ( mComboBox != null )
			{
				// Copies the control's current text into the field directly, bypassing the Text
				// setter so the value is not written back to the control.
				mText = mComboBox.Text;
			}
		}

		/// <summary>
		/// Excelへの書き込みを行います。
		/// </summary>
		/// <param name="wb"></param>
		/// <param name="ws"></param>
		/// <param name="control"></param>
		public override void WriteToElement( IWorkBookView wb, IWorkSheetView ws, IBaseControl control )
		{
			// The control is rebound before the base call and before the self-assignments below,
			// because each setter forwards its value only when mComboBox is set.
			mComboBox = control as TreeComboBox;
			base.WriteToElement( wb, ws, control );

			// Each self-assignment replays a stored field through its setter into the control or
			// its Options; for Text, a null mText is skipped by the setter.
			Text = mText;
			KeyPath = mKeyPath;
            ParentKeyPath = mParentKeyPath;
            NamePath = mNamePath;
            DescriptionPath = mDescriptionPath;
            ImageNamePath = mImageNamePath;
            ValuePath = mValuePath;
            Indent = mIndent;
            AutoExpandDepth = mAutoExpandDepth;
            SelectionType = mSelectionType;
            // The download URL comes from the workbook-level setting reached through
            // Parent.Parent, and is set only when Options exists.
            if (mComboBox.Options != null) mComboBox.Options.DownloadURL = Parent.Parent.Setting.getDownloadURL();
        }
		#endregion

		/// <summary>
		/// コントロールの作成
		/// </summary>
		/// <returns></returns>
		public override IBaseControl CreateControl()
		{
			base.CreateControl();

            // Builds the control only on the first call; later calls return the existing Control
            // unchanged.
            if (Control == null)
            {
                mComboBox = new TreeComboBox(this);
                Control = mComboBox;

                // The style hooks run once the control reports it has loaded.
                mComboBox.ControlLoaded = UpdateStyle;
                mComboBox.evtDropDownOpen = mComBoBox_DropDownOpened;
                mComboBox.TreeComboBoxSelectChanged += MComboBox_TreeComboBoxSelectChanged;
                // Seeds the model's indent and expand depth from the new control's defaults, so
                // the model matches the control until a setter or PopupInit changes them.
                mIndent = mComboBox.Options.Indent;
                mAutoExpandDepth = mComboBox.Options.AutoExpandDepth;
            }
            return Control;
		}

        private void MComboBox_TreeComboBoxSelectChanged(object sender, EventArgs e)
        {
            // Records the selection: the name goes to LinkedCellValue2, and ExcuteDefaultAction
            // runs with the selected values only when they are not null.
            TreeComboBox comboBox = sender as TreeComboBox;
            string selectedValue = comboBox.SelectedValues;
            LinkedCellValue2 = comboBox.SelectedName;
            if ( selectedValue != null ) ExcuteDefaultAction(selectedValue);
        }

        public delegate void evtTreeComboBoxDropDownOpen();
        /// <summary>
        /// ComboBoxクリックイベント時に発生するイベントです。
        /// </summary>
        public void mComBoBox_DropDownOpened()
        {
            // Nothing happens unless CheckClickRefresh allows a refresh on click and a control is
            // bound.
            if (CheckClickRefresh())
            {
                if (mComboBox != null)
                {
                    try
                    {

                        // Without recycling, the old table is emptied and detached, and a fresh
                        // load is requested by this control's Name every time the list opens.
                        if (!OptionSetting.UseComboBoxRecycleRefresh)
                        {
                            if (mComboBox.DataTable != null)
                            {
                                mComboBox.DataTable.Clear();
                                mComboBox.DataTable = null;
                            }
                            WorkBookView.doRefresh(Name);
                        }
                        else
                        {
                            // With recycling, a reload is requested only when there is no table or
                            // the table has zero rows; a table that holds rows is kept.
                            if (mComboBox.DataTable == null
                                || (mComboBox.DataTable != null && mComboBox.DataTable.Rows != null && mComboBox.DataTable.Rows.Count == 0))
                                WorkBookView.doRefresh(Name);
                            else
                            {
                                // Reassigning the same table re-runs the control's DataTable
                                // setter, then the linked cell value is written again from the
                                // current selection and the stored name.
                                mComboBox.DataTable = mComboBox.DataTable;
                                mComboBox.SetLinkedCellValue(mComboBox.SelectedValues, LinkedCellValue2);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged as Fatal and swallowed, so opening the list never
                        // throws to the caller.
                        MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Fatal, ex.ToString());
                    }
                }
            }
        }

        public delegate void evtTreeComboBoxPopupInit();
        /// <summary>
        /// Style更新
        /// </summary>
        public void UpdateStyle()
        {
            // Applies border, font, background and alignment in turn; each hook does nothing while
            // no control is bound, and the background is also skipped when BackColor is null.
            OnBorderUpdated();
            OnFontStyleUpdated();
            OnBackgroundColorUpdated();
            OnContentAlignmentUpdated();
        }

        /// <summary>
        /// インデントと自動展開階層を設定します。
        /// </summary>
        /// <param name="indent"></param>
        /// <param name="autoExpandDepth"></param>
        public void PopupInit(double indent, int autoExpandDepth)
        {
            // Only the fields change here; the values reach the control's Options when the Indent
            // and AutoExpandDepth setters run, as in WriteToElement.
            mIndent = indent;
            mAutoExpandDepth = autoExpandDepth;
        }

        /// <summary>
        /// DataTableを設定する。
        /// </summary>
        /// <param name="table"></param>
        public override void SetDataTable(DataTable table, bool isSelectedAll = false)
        {
            try
            {
                if (mComboBox == null) return;

                // A null table is passed through to clear the control, with no data-bind
                // notification.
                if (table == null)
                {
                    mComboBox.DataTable = table;
                }
                else
                {
                    mComboBox.DataTable = table;
					// Reports the row count to the workbook, for example a 12-row table raises
					// DataBindEndArgs with 12, and then reapplies the linked cell value against
					// the new data.
					if (table != null) Parent.Parent.NotifyOnDataBindEnd(new DataBindEndArgs(this, table.Rows.Count));
                    mComboBox.SetLinkedCellValue(mComboBox.SelectedValues, LinkedCellValue2);
                }

            }
            catch (Exception ex)
            {
                // Any failure while binding is logged as Fatal and not rethrown.
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Fatal, ex.ToString());
            }
        }


        /// <summary>
        /// Linked Cell の指定。
        /// </summary>
        [Category("Basic")]
        [Editor(typeof(ExcelLinkedCellAddressEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute]
        public string LinkedCell
        {
            get { return mLinkedCell; }
            set { mLinkedCell = value; }
        }
        string mLinkedCell;

        public void setLinkedCellValue(string value)
        {
            if (mComboBox != null)
            {
                // Sends the given value together with the stored selected name.
                mComboBox.SetLinkedCellValue(value, LinkedCellValue2);
            }
        }

        public string getLinkedCellValue()
        {
            if (mComboBox != null)
            {
                // Returns the control's selected values, or an empty string when no control is
                // bound.
                return mComboBox.SelectedValues;
            }
            else return string.Empty;
        }

        bool mHasAuthorization;
        /// <summary>
        /// 権限があるか？
        /// </summary>
        [Browsable(false), XmlIgnore]
        public bool HasAuthorization
        {
            get
            {
                // With no authorization code set, the control always counts as authorized and the
                // stored flag is ignored.
                if (string.IsNullOrEmpty(AuthorizationCode)) return true;
                else return mHasAuthorization;
            }
            set
            {
                mHasAuthorization = value;
                if (mComboBox != null)
                {
                    // Losing authorization always disables the control. Regaining it enables the
                    // control only when the model itself is Enabled; otherwise the current state
                    // is left as it is.
                    if (!mHasAuthorization)
                    {
                        mComboBox.IsEnabled = false;
                    }
                    else if (this.Enabled)
                    {
                        mComboBox.IsEnabled = true;
                    }
                }
            }
        }

        [Category("Behavior")]
        [XmlAttribute]
        public string AuthorizationCode { get; set; }
        public override void BindPropertyCollection(KeyValueCollection props, MATRIX.IControlHostView ControlHost = null)
        {
            base.BindPropertyCollection(props);
        }
        public override UserConditionModel getUserCondition()
        {
            return null;
        }

        public override void setUserCondition(UserConditionModel model)
        {
            
        }

        public override void Release()
        {
            base.Release();
            // Releases the base state first, then the control, and drops the reference so later
            // setters skip the control.
            if (mComboBox != null)
            {
                mComboBox.Release();
                mComboBox = null;
            }
        }
	}

	#endregion

}
