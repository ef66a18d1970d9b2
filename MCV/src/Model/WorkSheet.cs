/*
 * Models one sheet of a workbook as a named, XML-serializable container whose Controls collection
 * holds BaseControlModel items keyed by their Key. WriteToElement attaches the workbook and sheet
 * views and builds a UI control for each stored model. After that, AddControl, RemoveControl and
 * ClearControls keep the collection and WorkSheetView in step and raise OnControlCreated,
 * OnControlDeleted and OnDocumentSizeChanged for the host. CreateControl lets an OnControlCreated
 * handler take over insertion by setting Handled. The layout methods turn each model's Docking
 * flags and Margin into positions against a view size, and Margin is a four-sided value
 * convertible to a Thickness.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Collection;
using MCV.Common;
using MCV.Model.Converter;
using MCV.UndoRedo.Actions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.Serialization;
using Size = System.Windows.Size;

namespace MCV.Model
{
    // 要求表格內的控制項Key必須是Unique，要不然會無法完全刪除
    [Serializable]
    [XmlInclude(typeof(KeyValueItem))]
    [XmlInclude(typeof(DataSource))]
    [XmlInclude(typeof(DataSourceColumn))]
    [XmlInclude(typeof(DataSourceParam))]
    [XmlInclude(typeof(BaseControlModel))]
    [XmlInclude(typeof(BaseStyleControlModel))]
    [XmlInclude(typeof(Controls.ButtonExModel))]
    [XmlInclude(typeof(Controls.CheckBoxModel))]
    [XmlInclude(typeof(Controls.ComboBoxBaseModel))]
    [XmlInclude(typeof(Controls.MultiComboBoxModel))]
    [XmlInclude(typeof(Controls.SelectComboBoxModel))]
    [XmlInclude(typeof(Controls.DatePickerBaseModel))]
    [XmlInclude(typeof(Controls.DatePickerBetweenModel))]
    [XmlInclude(typeof(Controls.DatePickerModel))]
    [XmlInclude(typeof(Controls.MDatePickerBetweenModel))]
    [XmlInclude(typeof(Controls.MDatePickerModel))]
    [XmlInclude(typeof(Controls.ImageModel))]
    [XmlInclude(typeof(Controls.LabelControlModel))]
    [XmlInclude(typeof(Controls.RadioButtonModel))]
    [XmlInclude(typeof(Controls.BaseInputControlModel))]
    [XmlInclude(typeof(Controls.TextBoxExModel))]
    [XmlInclude(typeof(Controls.NumberBoxModel))]
    [XmlInclude(typeof(Controls.MaskBoxModel))]
    [XmlInclude(typeof(Controls.MaskBoxExModel))]
    [XmlInclude(typeof(Controls.RichTextBoxExModel))]
    [XmlInclude(typeof(Controls.CommonPopupModel))]
    [XmlInclude(typeof(DataSourceControlModel))]
    [XmlInclude(typeof(Controls.TreeComboBoxModel))]
    [XmlInclude(typeof(Controls.PickListModel))]
    [XmlInclude(typeof(Controls.WeekDatePickerModel))]
    [XmlInclude(typeof(Controls.WeekDatePickerBetweenModel))]
    [XmlInclude(typeof(Controls.YearDatePickerModel))]
    [XmlInclude(typeof(Controls.YearDatePickerBetweenModel))]
    [XmlInclude(typeof(Controls.YearDatePickerBetweenModel))]
    [XmlType]
    public class WorkSheet : KeyValueItem, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<DocumentModeChangeArgs> OnDocumentModeChanged;
        // Raised on two paths: CreateControl raises it before insertion, carrying a
        // CreateControlsAction, and AddControl raises it again after insertion with a null action.
        public event EventHandler<CreateControlEventArgs> OnControlCreated;
        public event EventHandler<ControlListEventArgs> OnControlDeleted;
        // Raised by CalculateDocumentSize after controls are added or removed.
        public event EventHandler<WorkSheetSizeEventArgs> OnDocumentSizeChanged;

        // Backing field for Size; the setter also forwards the value to the workbook's control
        // host.
        private double mSize;
        private bool mIsDesignMode = false;

        /// <summary>
        /// ColorEx型別的背景顏色變數
        /// </summary>
        private ColorEx mBackColor;
        // A public field, so XmlSerializer writes it; on DeSerialize the stored value replaces the
        // one generated by the constructor.
        public string SheetUniqueName = "";

        // Parameterless form used by XmlSerializer; Parent, WorkBookView and WorkSheetView stay
        // null until assigned or until WriteToElement runs.
        public WorkSheet()
        {
            Controls = new KeyValueCollection();
            CreateSheetUniqueName();
        }

        public WorkSheet(string name)
            : base(name, name)
        {
            Controls = new KeyValueCollection();
            CreateSheetUniqueName();
        }

        // Ties the sheet to a workbook view and its Document and copies the document's design-mode
        // flag once, without raising OnDocumentModeChanged.
        public WorkSheet(string name, string value, IWorkBookView wb)
            : base(name, value)
        {
            this.WorkBookView = wb;
            this.Parent = wb.Model;
            this.mIsDesignMode = wb.Model.IsDesignMode;
            Controls = new KeyValueCollection();
            CreateSheetUniqueName();
        }

        /// <summary>
        /// 做出不能重複的SheetID
        /// </summary>
        public void CreateSheetUniqueName()
        {
            SheetUniqueName = Utility.getUniqueKey("Sheet");
        }
        // A sheet with no controls serializes to an empty string instead of XML. Any failure is
        // rethrown as a plain Exception whose message carries the original exception text.
        public string Serialize()
        {

            try
            {
                if (Controls.Count == 0)
                    return string.Empty;

                XmlSerializer serializer = new XmlSerializer(typeof(WorkSheet));

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = Encoding.UTF8;

                StringBuilder builder = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(builder, settings))
                {
                    // Members marked XmlIgnore, such as the views, Parent and BackgroundColor, are
                    // left out; controls are written through the XmlArray and rely on the
                    // XmlInclude list for their concrete types.
                    serializer.Serialize(writer, this);
                }

                return builder.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("WorkSheet.Serialize " + ex.ToString());
            }
        }
        // Counterpart of Serialize. The returned sheet has no Parent or views, so these must be
        // set and WriteToElement called before AddControl or RemoveControl can work on it.
        public static WorkSheet DeSerialize(string xml)
        {
            WorkSheet workSheet = null;

            XmlSerializer serializer = new XmlSerializer(typeof(WorkSheet));
            using (StringReader literalR = new StringReader(xml))
            {
                using (XmlReader xmlR = XmlReader.Create(literalR))
                {

                    workSheet = (WorkSheet)serializer.Deserialize(xmlR);
                }
            }

            return workSheet;
        }

        /// <summary>
        /// WorkBookView
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public IWorkBookView WorkBookView { get; set; }
        /// <summary>
        /// WorkSheetView
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public IWorkSheetView WorkSheetView { get; set; }
        /// <summary>
        /// 上層的Document
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public Document Parent { get; set; }
        /// <summary>
        /// Sheet所包含的控制項
        /// </summary>
        [Browsable(false)]
        [XmlArray]
        public KeyValueCollection Controls { get; set; }

        /// <summary>
        /// Sheet是否為被選擇的（啟動狀態）
        /// </summary>
        [Browsable(false)]
        [XmlAttribute]
        public bool IsActive { get; set; }
        [Category("Design")]
        [TypeConverter(typeof(SafeDoubleConverter))]
        public double Size
        {
            get { return mSize; }
            // Setting notifies listeners and, only when the Document and its workbook view exist,
            // pushes the new size to the control host.
            set
            {
                mSize = value;
                NotifyPropertyChanged("Size");

                if (Parent != null && Parent.WorkBookView != null)
                    Parent.WorkBookView.ControlHost.setControlSize(mSize);
            }

        }

        /// <summary>
        /// Sheet的標籤名稱
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public string Title
        {
            get
            {
                return Value;
            }
        }
        /// <summary>
        /// Sheet的名稱
        /// </summary>
        [Category("Basic")]
        [Browsable(false)]
        [XmlIgnore]
        public string Name
        {
            get { return Value; }
            // A rename goes through the Document so the new name is made unique among its sheets,
            // with the current name passed along. Without a Parent the assignment is ignored,
            // unlike SetTitle, which writes Value directly.
            set
            {
                if (Value != value)
                {
                    if (Parent != null)
                    {
                        Value = Parent.getUniqueWorkSheetName(value, Value);
                        NotifyPropertyChanged("Title");
                    }
                }
            }
        }

        /// <summary>
        /// 是否為設計模式
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool IsDesignMode
        {
            get { return mIsDesignMode; }
            // Raises OnDocumentModeChanged on every assignment, even when the value is unchanged.
            set { mIsDesignMode = value; if (OnDocumentModeChanged != null) { OnDocumentModeChanged(this, new DocumentModeChangeArgs(mIsDesignMode)); } }
        }

        /// <summary>
        /// 取得此Sheet的背景顏色
        /// </summary>
        [Browsable(false)]
        [XmlElement]
        public ColorEx BackColor
        {
            // Lazily creates white so reads never return null; if the setter stores null, the next
            // read creates white again.
            get
            {
                if (mBackColor == null)
                {
                    mBackColor = new ColorEx(Colors.White);
                }

                return mBackColor;
            }
            set
            {
                // Moves the change subscription from the old color to the new one so edits inside
                // the ColorEx object also raise a BackColor notification; assigning null raises
                // none.
                if (mBackColor != null)
                {
                    mBackColor.OnValueChanged -= mBackColor_OnValueChanged;
                }

                mBackColor = value;

                if (mBackColor != null)
                {
                    mBackColor.OnValueChanged += mBackColor_OnValueChanged;
                    OnBackgroundColorUpdated();
                }
                else
                {
                    mBackColor = null;
                }
            }
        }
        /// <summary>
        /// 取得此Sheet的背景顏色
        /// </summary>
        [Category("Design")]
        [DefaultValue(typeof(System.Windows.Media.Color), "White")]
        [Description("")]
        [Editor(typeof(ColorTypeEditor), typeof(UITypeEditor))]
        [XmlIgnore]
        public Object BackgroundColor
        {
            get { return mBackColor; }
            // Property-grid entry point that accepts a ColorEx, or a string handed to the ColorEx
            // string constructor. Null, any other type, or an exception from that constructor all
            // fall back to a default ColorEx. The getter returns the raw field, which can be null,
            // unlike BackColor.
            set
            {
                try
                {
                    if (value == null)
                    {
                        BackColor = new ColorEx();
                    }
                    else if (value is ColorEx)
                    {
                        BackColor = value as ColorEx;
                    }
                    else if (value is string)
                    {
                        BackColor = new ColorEx(value as string);
                    }
                    else
                    {
                        BackColor = new ColorEx();
                    }
                }
                catch
                {
                    BackColor = new ColorEx();
                }

            }
        }
        /// <summary>
        /// 背景顏色改變事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mBackColor_OnValueChanged(object sender, EventArgs e)
        {
            OnBackgroundColorUpdated();
        }
        /// <summary>
        /// 背景顏色改變
        /// </summary>
        private void OnBackgroundColorUpdated()
        {
            NotifyPropertyChanged("BackColor");
        }


        /// <summary>
        /// 取得控制項的最小顯示範圍
        /// </summary>
        /// <returns></returns>
        public Size getDocumentMinimumSize()
        {

            // Finds the smallest extent that shows every visible control by starting from a 10×10
            // box at the origin and unioning each control's box into it. A left or top dock moves
            // that coordinate to 0. With HoldSize, a right or bottom dock also zeroes left or top;
            // without it, the width or height drops to MinWidth or MinHeight. Example: one
            // undocked control at (50, 20) sized 100×30 gives 150×50. Margins are not applied
            // here.
            if (Controls == null) return new Size(0, 0);
            Rectangle size = new Rectangle(new System.Drawing.Point(0, 0), new System.Drawing.Size(10, 10));

            double top, left, right, bottom;

            foreach (BaseControlModel m in Controls)
            {
                if (!m.Visible) continue;

                left = m.Left;
                top = m.Top;
                // right and bottom hold the width and height, not edge coordinates, as the
                // Rectangle constructor below expects.
                right = m.Width;
                bottom = m.Height;

                if (m.Docking.Left) left = 0;
                if (m.Docking.Top) top = 0;

                if (m.Docking.HoldSize)
                {
                    if (m.Docking.Right)
                    {
                        left = 0;
                    }

                    if (m.Docking.Bottom)
                    {
                        top = 0;
                    }
                }
                else
                {
                    if (m.Docking.Right)
                    {
                        right = m.MinWidth;
                    }

                    if (m.Docking.Bottom)
                    {
                        bottom = m.MinHeight;
                    }
                }

                // Values are truncated to int before the union, so fractional positions and sizes
                // lose their fraction.
                size = Rectangle.Union(size, new Rectangle((int)left, (int)top, (int)right, (int)bottom));
            }

            return new Size(size.Width, size.Height);
        }
        // Applies the docking layout against viewSize and writes the results back into every
        // model, including invisible ones. It returns the farthest right and bottom edge reached;
        // an empty collection gives 0×0.
        public Size CalculateSize(Size viewSize)
        {

            double height = 0;
            double width = 0;

            if (Controls == null) return new Size(width, height);


            double x, y, w, h, top, left, right, bottom;

            foreach (BaseControlModel m in Controls)
            {
                left = m.Left;
                top = m.Top;
                right = m.Width;
                bottom = m.Height;

                if (m.Docking.Left) left = 0;
                if (m.Docking.Top) top = 0;

                if (m.Docking.HoldSize)
                {
                    if (m.Docking.Right)
                    {
                        // Keeps the model's own width and places it against the right edge: in an
                        // 800-wide view, width 100 with Margin.Right 10 puts left at 690.
                        left = viewSize.Width - right - m.Docking.Margin.Right;
                    }

                    if (m.Docking.Bottom)
                    {
                        top = viewSize.Height - bottom - m.Docking.Margin.Bottom;
                    }

                    // Runs after the right-dock placement, so a control docked both left and right
                    // with HoldSize ends at Margin.Left with its own width.
                    if (m.Docking.Left)
                    {
                        left = m.Docking.Margin.Left;
                    }

                    if (m.Docking.Top)
                    {
                        top = m.Docking.Margin.Top;
                    }
                }
                else
                {
                    if (m.Docking.Right)
                    {
                        // Stretches the width to the right edge. Left is still 0 here if the
                        // control is docked left, and both margins are subtracted.
                        right = viewSize.Width - left - m.Docking.Margin.Right - m.Docking.Margin.Left;
                    }

                    if (m.Docking.Bottom)
                    {
                        bottom = viewSize.Height - top - m.Docking.Margin.Bottom - m.Docking.Margin.Top;
                    }

                    // Margins for top and left are applied only after the stretch above. Example:
                    // docked left and right in an 800-wide view with margins 5 and 5, the width
                    // becomes 800-0-5-5=790 and left becomes 5, so the right edge is 795.
                    if (m.Docking.Top)
                    {
                        top = m.Docking.Margin.Top;
                    }

                    if (m.Docking.Left)
                    {
                        left = m.Docking.Margin.Left;
                    }
                }

                // Writes the computed layout back into the model, so calling this changes the
                // stored positions and sizes.
                m.setLeft(left);
                m.setTop(top);
                m.setWidth(right);
                m.setHeight(bottom);

                // Keeps the greatest right and bottom edges seen so far.
                width = Math.Max(width, left + right);
                height = Math.Max(height, top + bottom);
            }

            return new Size(width, height);


        }
        // Computes the same docking layout as CalculateSize for one control without changing it.
        // The view size comes from WorkSheetView when attached, otherwise from
        // getDocumentMinimumSize. Any exception is logged and the control's stored Rectangle
        // returned instead.
        public System.Drawing.Rectangle getControlRectangle(BaseControlModel control)
        {
            try
            {
                Size viewSize;
                if (WorkSheetView == null)
                    viewSize = getDocumentMinimumSize();
                else
                    viewSize = WorkSheetView.getViewerSize();

                double top, left, right, bottom;

                left = control.Left;
                top = control.Top;
                right = control.Width;
                bottom = control.Height;

                // Docking Left or Right
                if (control.Docking.Left) left = 0;
                if (control.Docking.Top) top = 0;
                if (control.Docking.HoldSize)
                {
                    if (control.Docking.Right)
                    {
                        left = viewSize.Width - right - control.Docking.Margin.Right;
                    }

                    if (control.Docking.Bottom)
                    {
                        top = viewSize.Height - bottom - control.Docking.Margin.Bottom;
                    }

                    // Margin
                    if (control.Docking.Left)
                    {
                        left = control.Docking.Margin.Left;
                    }

                    if (control.Docking.Top)
                    {
                        top = control.Docking.Margin.Top;
                    }
                }
                else
                {
                    if (control.Docking.Right)
                    {
                        right = viewSize.Width - left - control.Docking.Margin.Right - control.Docking.Margin.Left;
                    }

                    if (control.Docking.Bottom)
                    {
                        bottom = viewSize.Height - top - control.Docking.Margin.Bottom - control.Docking.Margin.Top;
                    }

                    if (control.Docking.Top)
                    {
                        top = control.Docking.Margin.Top;
                    }

                    if (control.Docking.Left)
                    {
                        left = control.Docking.Margin.Left;
                    }
                }

                // Truncates to int for the System.Drawing rectangle.
                return new System.Drawing.Rectangle((int)left, (int)top, (int)right, (int)bottom);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.error, ex.ToString());
                return control.Rectangle;
            }
        }

        /// <summary>
        /// 設定是否為啟動狀態
        /// </summary>
        /// <param name="activate">是否啟動</param>
        public void SetActivate(bool activate)
        {
            // Notifies only when the state actually changes.
            if (IsActive != activate)
            {
                IsActive = activate;
                NotifyPropertyChanged("IsActive");
            }
        }

        /// <summary>
        /// 設定Sheet的標題名稱
        /// </summary>
        /// <param name="name"></param>
        public void SetTitle(string name)
        {
            // Assigns the name directly, skipping the uniqueness check made by the Name setter,
            // and notifies only on a change.
            if (Value != name)
            {
                Value = name;
                NotifyPropertyChanged("Title");
            }
        }

        /// <summary>
        /// 釋放資源
        /// </summary>
        public void Release()
        {
            // Releases each control model, then drops the collection and view references. Controls
            // is null afterwards, and any exception here is swallowed.
            try
            {
                foreach (BaseControlModel item in Controls)
                {
                    item.Release();
                }

                Controls = null;
                WorkBookView = null;
                WorkSheetView = null;
            }
            catch { }
        }

        /// <summary>
        /// 創造控制項
        /// </summary>
        /// <param name="t">要創造控制項的類別</param>
        /// <returns>新建的控制項</returns>
        public BaseControlModel CreateControl(Type t)
        {
            // t must be a BaseControlModel subtype with a parameterless constructor. The new model
            // gets a fresh Key and a workbook-wide name from WorkBookView.Model, so WorkBookView
            // must already be set.
            BaseControlModel control = (BaseControlModel)Activator.CreateInstance(t);
            control.Key = Utility.getUniqueKey("CTL");
            control.Value = WorkBookView.Model.getUniqueControlName(control.NameRule);
            control.Parent = this;

            double left = 10;
            double top = 10;

            bool occupancy = true;

            // 控制項位置如果重疊的話，偏移10
            while (true)
            {
                occupancy = false;

                foreach (BaseControlModel m in Controls)
                {
                    if (m.Left == left && m.Top == top)
                    {
                        occupancy = true;
                        break;
                    }
                }

                if (occupancy)
                {
                    left += 10;
                    top += 10;
                }
                else
                {
                    break;
                }
            }

            control.Left = left;
            control.Top = top;

            // A handler receives the new control together with a CreateControlsAction. If it sets
            // Handled to true, the sheet does not add the control itself. The model is returned
            // either way.
            if (OnControlCreated != null)
            {
                List<BaseControlModel> list = new List<BaseControlModel>();
                list.Add(control);
                CreateControlsAction action = new CreateControlsAction(this, list);
                CreateControlEventArgs args = new CreateControlEventArgs(this, list, action);
                OnControlCreated(this, args);

                if (args.Handled != true)
                {
                    AddControl(list);
                }
            }
            else
            {
                List<BaseControlModel> list = new List<BaseControlModel>();
                list.Add(control);
                AddControl(list);
            }

            return control;
        }

        /// <summary>
        /// 移除控制項
        /// </summary>
        /// <param name="name">名稱</param>
        public bool RemoveControl(string name)
        {
            // Lookup is by Key, not by the display name held in Value.
            if (Controls.ContainsKey(name))
                return RemoveControl(Controls[name] as BaseControlModel);

            return false;
        }

        /// <summary>
        /// 移除控制項
        /// </summary>
        /// <param name="model">要刪除的控制項</param>
        public bool RemoveControl(BaseControlModel model)
        {
            try
            {
                // A model missing from Controls is still detached from the view, reported and
                // released.
                if (Controls.ContainsKey(model.Key))
                {
                    Controls.RemoveKey(model.Key);
                }
                // 需要通知DocumentView刪除對應的Control！
                if (model.Control != null)
                {
                    // WorkSheetView must be attached whenever the model has a UI control.
                    WorkSheetView.RemoveControl(model.Control);
                }

                // 發送event，讓上層可以知道哪些控制項被刪除！
                if (OnControlDeleted != null)
                {
                    List<BaseControlModel> list = new List<BaseControlModel>();
                    list.Add(model);
                    OnControlDeleted(this, new ControlListEventArgs(this, list));
                }

                // Released only after the event so handlers still see an intact model.
                model.Release();
                model = null;
                // 因為控制項本身有變更過，不過，他本身不需要去修改seizeht
                // 但是，document本身需要去更新才對！
                CalculateDocumentSize();

                return true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.error, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 清除所有控制項
        /// </summary>
        public void ClearControls()
        {
            try
            {
                // Unlike RemoveControl, raises neither OnControlDeleted nor a size event. An
                // exception, such as one from a missing WorkSheetView, is logged, and the steps
                // after it are skipped.
                foreach (BaseControlModel item in Controls)
                {
                    item.Release();
                }

                Controls.Clear();

                WorkSheetView.ClearControls();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.error, ex.ToString());
            }
        }

        /// <summary>
        /// 移除控制項
        /// </summary>
        /// <param name="models">要刪除的控制項</param>
        public bool RemoveControl(List<BaseControlModel> models)
        {
            try
            {
                // Detaches every model first, then raises a single OnControlDeleted with the whole
                // list, then releases them. An exception partway through leaves the earlier models
                // removed and returns false.
                foreach (BaseControlModel model in models)
                {
                    if (Controls.ContainsKey(model.Key))
                    {
                        Controls.RemoveKey(model.Key);
                    }
                    if (model.Control != null)
                    {
                        WorkSheetView.RemoveControl(model.Control);
                    }
                    else
                    {
                        // Models without a UI control are handed to the view as the model itself.
                        WorkSheetView.RemoveControl(model);
                    }
                }
                // 發送event，讓上層可以知道哪些控制項被刪除！
                if (OnControlDeleted != null)
                {
                    OnControlDeleted(this, new ControlListEventArgs(this, models));
                }

                foreach (BaseControlModel model in models)
                {
                    model.Release();
                }

                CalculateDocumentSize();

                return true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.error, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 新增控制項
        /// </summary>
        /// <param name="models"></param>
        public void AddControl(List<BaseControlModel> models)
        {
            // Needs WorkSheetView, WorkBookView and Parent. Each model builds its own UI control;
            // a model whose CreateControl returns null gets this sheet as Parent but is not added
            // to Controls.
            IBaseControl baseControl = null;
            foreach (BaseControlModel model in models)
            {

                baseControl = model.CreateControl();

                model.Parent = this;

                if (baseControl != null)
                {
                    WorkSheetView.AddControl(baseControl);

                    // A Key already used anywhere in the Document's controls is replaced with a
                    // new one, and the display name is always regenerated.
                    if (Parent.AllControls.Where(x => x.Key == model.Key).Count() > 0)
                        model.Key = Utility.getUniqueKey("CTL");
                    model.Value = WorkBookView.Model.getUniqueControlName(model.NameRule);

                    // 開始註冊需要用到的事件
                    model.WriteToElement(WorkBookView, WorkSheetView, baseControl);

                    // Added last, after the key check, so the collection is keyed by the model's
                    // final Key.
                    Controls.Add(model);
                }
            }

            // Raised once for the whole list with a null action, after the models are in place.
            if (OnControlCreated != null)
            {
                OnControlCreated(this, new CreateControlEventArgs(this, models, null));
            }

            CalculateDocumentSize();
        }

        /// <summary>
        /// 讀取control資訊
        /// </summary>
        public void ReadFromElement()
        {
            // Calls ReadFromElement on every model, the read-back counterpart of the
            // WriteToElement binding.
            foreach (BaseControlModel model in Controls)
            {
                model.ReadFromElement();
            }
        }

        public void WriteToElement(IWorkBookView wb, IWorkSheetView ws)
        {
            // Binds the sheet to its views and creates a UI control for every stored model, for
            // example after DeSerialize. Unlike AddControl, keys and names are kept as loaded, and
            // a failure on one model is logged and skipped so the rest still load.
            WorkBookView = wb;
            WorkSheetView = ws;

            IBaseControl baseControl;

            foreach (BaseControlModel model in Controls)
            {
                try
                {
                    baseControl = model.CreateControl();
                    WorkSheetView.AddControl(baseControl);

                    // 開始註冊需要用到的事件
                    model.WriteToElement(wb, ws, baseControl);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.error, ex.ToString());
                }
            }
        }

        private void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public void CalculateDocumentSize()
        {
            if (OnDocumentSizeChanged != null)
            {
                // The args are created empty; no size is computed here, and handlers receive only
                // the sheet as sender.
                WorkSheetSizeEventArgs args = new WorkSheetSizeEventArgs();

                OnDocumentSizeChanged(this, args);
            }
        }
    }

    /// <summary>
    /// 停靠的資訊
    /// </summary>
    [XmlType]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Docking
    {
        private bool mLeft;
        private bool mTop;
        private bool mRight;
        private bool mBottom;
        private bool mHoldSize;
        private Thickness mMargin;


        /// <summary>
        /// Starts with no side docked, HoldSize off and a zero margin.
        /// </summary>
        public Docking()
        {
            mMargin = new Thickness(0);
        }

        /// <summary>
        /// Sets all four sides to the same value; HoldSize stays false.
        /// </summary>
        public Docking(bool all)
        {
            Right = Bottom = Top = Left = all;
            mMargin = new Thickness(0);
        }

        public Docking(bool left, bool top, bool right, bool bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;

            mMargin = new Thickness(0);
        }

        /// <summary>
        /// 向左停靠
        /// </summary>
        [XmlAttribute]
        public bool Left
        {
            get { return mLeft; }
            set
            {
                // Each setter returns early on an unchanged value, so OnValueChanged fires only on
                // real changes.
                if (mLeft == value) return;
                mLeft = value;
                NotifyOnValueChanged();
            }
        }

        /// <summary>
        ///
        /// 向上停靠
        /// </summary>
        [XmlAttribute]
        public bool Top
        {

            get { return mTop; }
            set
            {
                if (mTop == value) return;
                mTop = value;
                NotifyOnValueChanged();
            }
        }

        /// <summary>
        ///
        /// 向右停靠
        /// </summary>
        [XmlAttribute]
        public bool Right
        {
            get { return mRight; }
            set
            {
                if (mRight == value) return;
                mRight = value;
                NotifyOnValueChanged();
            }
        }

        /// <summary>
        /// 向下停靠
        /// </summary>
        [XmlAttribute]
        public bool Bottom
        {
            get { return mBottom; }
            set
            {
                if (mBottom == value) return;
                mBottom = value;
                NotifyOnValueChanged();
            }

        }

        /// <summary>
        /// 留住大小
        /// </summary>
        [XmlAttribute]
        public bool HoldSize
        {
            get { return mHoldSize; }
            set
            {
                if (mHoldSize == value) return;
                mHoldSize = value;
                NotifyOnValueChanged();
            }
        }

        /// <summary>
        /// 空白的Margin範圍
        /// </summary>
        [XmlElement]
        public Thickness Margin
        {
            get
            {
                return mMargin;
            }
            set
            {
                // Thickness compares by value, so assigning an equal margin raises nothing.
                if (mMargin == value) return;
                mMargin = value;
                NotifyOnValueChanged();
            }
        }

        /// <summary>
        /// Joins the docked side names, e.g. "LeftTop"; HoldSize and Margin are not shown, and no
        /// docking gives an empty string.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}{1}{2}{3}",
                mLeft ? "Left" : "",
                mTop ? "Top" : "",
                mRight ? "Right" : "",
                mBottom ? "Bottom" : "");
        }

        private void NotifyOnValueChanged()
        {
            if (OnValueChanged != null)
            {
                OnValueChanged(this, new EventArgs());
            }
        }

        public event EventHandler<EventArgs> OnValueChanged;
    }

    /// <summary>
    /// A four-sided margin of doubles editable in the property grid; getThickness converts it to a
    /// WPF Thickness in the same left, top, right, bottom order.
    /// </summary>
    [XmlType]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Margin
    {

        public Margin()
        {
        }

        public Margin(double width)
        {
            Right = Bottom = Top = Left = width;
        }

        public Margin(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public Margin(string margin)
        {
        }

        [TypeConverter(typeof(SafePlusDoubleConverter))]
        [XmlAttribute]
        public double Left { get; set; }

        [TypeConverter(typeof(SafePlusDoubleConverter))]
        [XmlAttribute]
        public double Top { get; set; }

        [TypeConverter(typeof(SafePlusDoubleConverter))]
        [XmlAttribute]
        public double Right { get; set; }

        [TypeConverter(typeof(SafePlusDoubleConverter))]
        [XmlAttribute]
        public double Bottom { get; set; }

        public Thickness getThickness()
        {
            return new Thickness(Left, Top, Right, Bottom);
        }

        /// <summary>
        /// Formats with the current culture, e.g. "1,2,3,4".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0},{1},{2},{3}",
                Left,
                Top,
                Right,
                Bottom);
        }
    }
}
