/*
 * Holds the shared, serialized settings of the workbook's combo box models: authorization, the
 * worksheet cells for the initial and linked value, a macro, a linked control, and filter options.
 * Concrete subclasses supply how values move to and from cells and which columns give the value
 * and display text. BindPropertyCollection fills these settings from a key/value collection after
 * the base class binds its own. CheckSearchText applies the filter options to one item's code and
 * name. HasAuthorization sets the hosted control's IsEnabled together with the base Enabled flag.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Media;
using System.Xml.Serialization;
using System.Windows;
using MCV.Collection;
using MCV.Common;
using MCV.Model;
using MCV.Model.Converter;
using MCV.MATRIX;
using IXRIRIA.ZENRELIO.Core.Util;

namespace MCV.Controls
{
    public abstract class ComboBoxBaseModel : DataSourceControlModel, IInitCellSupport, ILinkedCellSupport, IAfterRefreshSupport, IMacroCallSupport, IAuthorityCodeSupport, INotNullSupport
    {
        public const String mUseAllString = "<@E@>";
 
        private bool mHasAuthorization;

       
        #region 생성자

        /// <summary>
        /// Default look for a new combo box: a 100 by 23 box with black text aligned middle left
        /// and a one-pixel dark gray border.
        /// </summary>
        public ComboBoxBaseModel()
        {
            Width = 100;
            Height = 23;
            MinHeight = 0;
            MinWidth = 0;
 
            FontStyle.Color = new ColorEx(Colors.Black); 
            ContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
 
            BorderStyle.Border = new Thickness(1);
            BorderStyle.Color = new ColorEx(Colors.DarkGray);


        }

        public ComboBoxBaseModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {

        }

        #endregion

        #region 프로퍼티

        [XmlIgnore, Browsable(false)]
        public virtual bool HasAuthorization
        {
            get
            {
                // A null or empty AuthorizationCode grants access whatever was last assigned, so
                // the stored flag only counts once a code is set.
                if (string.IsNullOrEmpty(AuthorizationCode)) return true;
                return mHasAuthorization;
            }
            set
            {
                mHasAuthorization = value;
                // Setting false always disables the hosted control; setting true re-enables it
                // only when the base Enabled flag is also on, so authorization never turns on a
                // control that is disabled for another reason. The setter does not look at
                // AuthorizationCode.
                if (Control != null)
                {
                    if (!mHasAuthorization)
                    {
                        (Control as FrameworkElement).IsEnabled = false;
                    }
                    else if (Enabled)
                    {
                        (Control as FrameworkElement).IsEnabled = true;
                    }
                }
            }
        }

        [Category("Behavior"), XmlAttribute]
        public string AuthorizationCode { get; set; }

        private bool mNotNull;

        [Category("Behavior"), XmlAttribute]
        public bool NotNull
        {
            get { return mNotNull; }
            set { this.mNotNull = value; }
        }

        /// <summary>
        /// Passes only when the subclass reports a non-empty value for the linked cell, so a null
        /// value and an empty one both fail the NotNull rule.
        /// </summary>
        public bool CheckNotNull()
        {
            return !string.IsNullOrEmpty(this.getLinkedCellValue());
        }

        /// <summary>
        /// 리스트박스에 값이 선택될 셀
        /// </summary>
        private string mInitCell;

        [Category("Basic"), Editor(typeof(ExcelInitCellAddressEditor), typeof(UITypeEditor)), XmlAttribute]
        public string InitCell
        {
            get { return mInitCell; }
            set { mInitCell = value; }
        }

        /// <summary>
        /// 컨트롤의 값이 변경 될 셀의 주소
        /// </summary>
        private string mLinkedCell;

        [Category("Basic"), Editor(typeof(ExcelLinkedCellAddressEditor), typeof(UITypeEditor)), XmlAttribute]
        public string LinkedCell
        {
            get { return mLinkedCell; }
            set { mLinkedCell = value; }
        }

        private string mMacro;

        [Category("Behavior"), Editor(typeof(MacroNameEditor), typeof(UITypeEditor)), XmlAttribute]
        public string Macro
        {
            get { return mMacro; }
            set { mMacro = value; }
        }

        private bool mMacroSkipFlag = false;

        [XmlIgnore, Browsable(false)]
        public bool MacroSkipFlag
        {
            get { return mMacroSkipFlag; }
            set { mMacroSkipFlag = value; }
        }

        private string mAfterRefresh;

        /// <summary>
        /// Backed by mAfterRefresh and filled from the "AfterRefresh" key in
        /// BindPropertyCollection, so the property name and the binding key differ.
        /// </summary>
        [Category("Behavior"), Editor(typeof(AfterRefreshSelector), typeof(UITypeEditor)), XmlAttribute]
        public string LinkedControl
        {
            get { return mAfterRefresh; }
            set { mAfterRefresh = value; }
        }

        #endregion

        #region 필터

        /// <summary>
        /// SearchText를 비교할 대상으로써, BG Data의 Code나 Name에 속성이 설정된다.
        /// </summary>
        [Category("Filter Option"), XmlAttribute]
        public virtual enFilterTargetOption FilterTarget
        {
            get;
            set;
        }

        /// <summary>
        /// Search Text를 비교하는데 SearchText.Split(' ')로 검색을 할 것인지, 아니면 SearchText.Split(',')으로 찾을 것인지 결정하는 속성이다.
        /// </summary>
        [Category("Filter Option"), XmlAttribute]
        public virtual enFilterOption FilterOption
        {
            get;
            set;
        }

        /// <summary>
        /// 대소문자를 구문할 지 선택하다.
        /// </summary>
        [Category("Filter Option"), XmlAttribute]
        public virtual bool MatchCase
        {
            get;
            set;
        }

        #endregion

        #region 컨트롤, MCE Binding

        public override void BindPropertyCollection(KeyValueCollection props, MCV.MATRIX.IControlHostView ControlHost = null)
        {

            // Base properties are bound first; the host argument is not passed on, and the base
            // receives null instead.
            base.BindPropertyCollection(props, null);

            // The "AuthCode" and "AfterRefresh" keys map onto AuthorizationCode and LinkedControl;
            // each lookup passes an empty string as its fallback.
            this.AuthorizationCode = props.getValue("AuthCode", "");
            this.InitCell = props.getValue("InitCell", "");
            this.LinkedCell = props.getValue("LinkedCell", "");
            this.Macro = props.getValue("Macro", "");
            this.LinkedControl = props.getValue("AfterRefresh", "");
            if (BackColor != null)
            {
                // A fully transparent background (alpha 0) is replaced with opaque white; a null
                // BackColor is left as it is.
                if (this.BackColor.Alpha == 0)
                {
                    this.BackColor = new ColorEx(Colors.White);
                }
            }

        }
        #endregion

        public abstract void setInitCellValue(string value);

        [XmlIgnore]
        [Browsable(false)]
        public abstract string ValueColumnName { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public abstract string DisplayColumnName { get; set; }

        [XmlIgnore]
        public abstract bool ReadOnly { get; set; }

        /// <summary>
        /// Subclasses decide how the control's value is written to and read from LinkedCell;
        /// CheckNotNull depends on the getter.
        /// </summary>
        public abstract void setLinkedCellValue(string value);

        public abstract string getLinkedCellValue();

        public virtual void InitDataSet()
        {
            
        }

        /// <summary>
        /// Decides whether an item with the given code and name passes the search text. With
        /// FilterOption And the text is split on spaces and every non-empty token must occur;
        /// otherwise it is split on commas and any one token is enough. Example with And and target
        /// Name: "ab cd" against name "xabcd" gives true, while "ab zz" returns false at the second
        /// token.
        /// </summary>
        public bool CheckSearchText(string searchText, string code, string name)
        {
            try
            {
                // Empty or null search text lets every item through.
                if (string.IsNullOrEmpty(searchText)) return true;

                bool r = false;

                string[] arr = null;

                if (FilterOption == enFilterOption.And) arr = searchText.Split(' ');
                else arr = searchText.Split(',');

                if (arr == null) return false;


                foreach (var txt in arr)
                {
                    // Empty tokens from doubled or edge separators are skipped; if every token is
                    // empty, r stays false, so text made only of separators matches nothing.
                    if (string.IsNullOrEmpty(txt))
                    {
                        continue;
                    }

                    searchText = txt;

                    #region Match Case 결과에 따른 대소문자 구문

                    // Without MatchCase both sides are lowercased before Contains, so "AB" finds
                    // "ab"; a null code or name throws here, and the catch turns that into false.
                    if (!MatchCase)
                    {
                        searchText = txt.ToLower();
                        code = code.ToLower();
                        name = name.ToLower();
                    }
                    #endregion

                    #region 비교대상 - Name

                    // Only Name and CodeOrName are compared; any other FilterTarget leaves r
                    // false, so non-empty text never matches.
                    if (this.FilterTarget == enFilterTargetOption.Name)
                    {
                        if (FilterOption == enFilterOption.And)
                        {
                            if (name.Contains(searchText)) r = true;
                            else return false;
                        }
                        else
                        {
                            if (name.Contains(searchText)) return true;
                        }
                    }

                    #endregion

                    #region 비교대상 - CodeOrName

                    else if (this.FilterTarget == enFilterTargetOption.CodeOrName)
                    {
                        if (FilterOption == enFilterOption.And)
                        {
                            if (name.Contains(searchText) || code.Contains(searchText)) r = true;
                            else return false;
                        }
                        else
                        {
                            if (name.Contains(searchText) || code.Contains(searchText)) return true;
                        }
                    }

                    #endregion
                }

                // Under And this is true only when at least one token was checked and every token
                // matched; under Or a match has already returned, so r is still false here.
                return r;
            }
            catch (Exception ex)
            {
                // Errors are logged and count as no match rather than reaching the caller.
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                return false;
            }
        }
    }
}
