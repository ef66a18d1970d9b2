/*
 * Keeps the layout, state and linked-cell behaviour of one control on a worksheet and mirrors it
 * onto a WPF element. Position and size live in private fields; each property setter also pushes
 * the value to UIElement once WriteToElement or the constructor has attached a control, and
 * ReadFromElement copies values back from the element. The lowercase set* methods clamp the value
 * and raise PropertyChanged, while plain property assignment raises no event. ExcuteDefaultAction
 * and the Update* methods push the control's value to linked cells, parameters and macros through
 * the WorkBookView stored by WriteToElement. BindPropertyCollection loads layout from a key/value
 * property bag in either of two formats.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Collection;
using MCV.Common;
using MCV.MATRIX;
using MCV.Model.Converter;
using MCV.UI;
using MCV.UI.DesignTool;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Serialization;
using Point = System.Drawing.Point;

namespace MCV.Model
{
	/// <summary>
	/// Abstract base for every control model; subclasses supply the user-condition pair and may
	/// override CreateControl, WriteC1Document and the element round-trip methods.
	/// </summary>
	[Serializable]
	[XmlType]
	public abstract class BaseControlModel : KeyValueItem, INotifyPropertyChanged
	{
		#region IBaseControl properties

		private WorkSheet mParent;
		private IBaseControl mControl;

		private string mvalue;
		private String mmetaCode;
		private double mWidth;
		private double mHeight;
		private double mMinWidth;
		private double mMinHeight;
		private double mLeft;
		private double mTop;
		private int mZIndex;
		private bool mVisible;
		private bool mIsEnabled;
		private Docking mDocking;
		private string mDescription;

		/// <summary>
		/// Snapshot taken by BackupControlSize; it is never written back into Left, Top, Width or
		/// Height here.
		/// </summary>
		private Rectangle mBackupRectangle;
		private bool mIsSelected;
		#endregion

		#region Private Members
		public abstract UserConditionModel getUserCondition();
		public abstract void setUserCondition(UserConditionModel model);

		/// <summary>
		/// Builds one ToolTip per model, created lazily and reused on later calls, and points it at
		/// owner with the given text. For a TextBox it opens the tip only while the box has focus
		/// and its text starts with ":". Once opened, it tries to close the tip when the active
		/// window moves.
		/// </summary>
		public ToolTip SetToolTip(Control owner, string tooltipText)
		{
			if (ToolTip == null)
			{
				ToolTip = new System.Windows.Controls.ToolTip()
				{
					Content = new TextBlock() { Text = "" },
					Background = System.Windows.Media.Brushes.LightYellow,
					Padding = new Thickness(1),
					Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom,
					HasDropShadow = true
				};
			}

			if (owner != null)
			{
				// cacheToolTip is assigned and never read again in this method.
				string cacheToolTip = string.Empty;
				ToolTip.PlacementTarget = owner;
				ToolTip.Content = new TextBlock() { Text = tooltipText };

				// The TextBox hooks are the only code in this method that opens the tip; other
				// owners depend on WPF's own ToolTip handling.
				if (owner is TextBox)
				{
					var control = owner as TextBox;
					Action checkAction = () =>
					{
						try
						{
							// Any exception while reading the text is swallowed, so the tip simply
							// keeps its current open state.
							if (control.Text.StartsWith(":"))
							{
								ToolTip.IsOpen = true;
							}
							else
							{
								ToolTip.IsOpen = false;
							}
						}
						catch { }
					};

					control.LostKeyboardFocus += (s, e) => { ToolTip.IsOpen = false; };
					control.GotKeyboardFocus += (s, e) => { checkAction.Invoke(); };
					control.TextChanged += (s, e) => { if (control.IsFocused) checkAction.Invoke(); };
				}

				// The Tick handler attached below closes the tip and stops the timer when 3
				// seconds pass after a start.
				var dispatcherTimer = new DispatcherTimer();
				dispatcherTimer.Interval = TimeSpan.FromSeconds(3);

				// Closing detaches the tip from owner and stops the timer, so a stale tick cannot
				// fire later.
				ToolTip.Closed += (s, e) => { owner.ToolTip = null; dispatcherTimer.Stop(); };

				// Holds the window found on the first Opened event, so the reflection lookup and
				// the LocationChanged hook run at most once per SetToolTip call.
				object _wnd = null;
				ToolTip.Opened += (s, e) =>
				{
					IInputElement focused = Keyboard.FocusedElement;
					if (focused != null)
					{
						if (focused is Control)
						{
							if (_wnd == null)
							{
								try
								{
									object dc = ((Control)focused).DataContext;
									// Late-bound lookup: reads a field named "_vm" from the
									// focused control's DataContext, then that object's
									// "ActiveWindow" property. If the context lacks either member,
									// the catch below leaves _wnd null and the next Opened tries
									// again.
									object gVM = dc.GetType().InvokeMember("_vm", BindingFlags.GetField, null, dc, null);
									_wnd = gVM.GetType().InvokeMember("ActiveWindow", BindingFlags.GetProperty, null, gVM, null);

									if (_wnd != null)
									{
										if (_wnd is Window)
										{
											Window wnd = _wnd as Window;
											// A tooltip popup does not follow its window, so it is
											// closed whenever the window moves.
											wnd.LocationChanged += (s1, e1) =>
											{
												if (ToolTip.IsOpen)
												{
													ToolTip.IsOpen = false;
												}
											};
										}
									}
								}
								catch { }
							}
						}
					}

					dispatcherTimer.Tick += (sender, args) =>
					{
						ToolTip.IsOpen = false;
						dispatcherTimer.Stop();
					};
				};
			}

			return ToolTip;
		}

		private ToolTip ToolTip = null;

		/// <summary>
		/// Defaults give a 100 x 23 control that is visible and enabled. No element is attached
		/// yet, so these setters only fill fields.
		/// </summary>
		public BaseControlModel()
			: base()
		{
			// Assigned through the property so the new Docking's OnValueChanged is hooked up.
			Docking = new Docking();

			mVisible = true;
			mIsEnabled = true;

			Height = 23;
			Width = 100;
			MinWidth = 0;
			MinHeight = 0;
		}
		/// <summary>
		/// Links the model to its sheet and control. Size values are not pushed to ctl here;
		/// WriteToElement does that.
		/// </summary>
		public BaseControlModel(WorkSheet ws, IBaseControl ctl)
			: this()
		{
			Parent = ws;
			Control = ctl;
		}
		#endregion

		#region Public Properties

		[Browsable(false)]
		[XmlIgnore]
		public WorkSheet Parent
		{
			get { return mParent; }
			set { mParent = value; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public IBaseControl Control
		{
			get { return mControl; }
			set { mControl = value; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public IWorkBookView WorkBookView
		{
			get;
			set;
		}

		[Browsable(false)]
		[XmlIgnore]
		private IWorkSheetView WorkSheetView
		{
			get;
			set;
		}

		[Browsable(false)]
		public FrameworkElement UIElement
		{
			// Null when no control is attached, or when the control is not a FrameworkElement.
			// Every UI-pushing setter checks this before writing.
			get { return mControl == null ? null : mControl as FrameworkElement; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public virtual string NameRule
		{
			get { return "Control"; }
		}

		/// <summary>
		/// Collapses the element while a batch of changes is applied.
		/// </summary>
		public virtual void BeginUpdate()
		{
			if (UIElement != null)
			{
				UIElement.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Makes the element Visible without consulting the Visible property, so a hidden control
		/// shows after EndUpdate.
		/// </summary>
		public virtual void EndUpdate()
		{
			if (UIElement != null)
			{
				UIElement.Visibility = Visibility.Visible;
			}
		}

		#endregion
		#region Field properties
		[XmlAttribute]
		[Browsable(false)]
		public string ControlValue
		{
			get
			{
				return mvalue;
			}
			set
			{
				mvalue = value;
			}
		}

		[XmlAttribute]
		[Browsable(false)]
		public String MetaCode
		{
			get { return mmetaCode; }
			set { mmetaCode = value; }
		}

		[Category("Design")]
		[TypeConverterAttribute(typeof(WidthConverter))]
		[XmlAttribute]
		public double Width
		{
			get
			{
				// Reads are rounded while the field keeps full precision: storing 150.6 returns
				// 151.
				return Math.Round(mWidth);
			}
			set
			{
				// NaN, for example an Auto width read back from WPF, is ignored and the previous
				// width is kept.
				if (double.IsNaN(value)) return;
				mWidth = value;
				if (UIElement != null)
				{
					// The element never gets less than MinWidth, even though the field may hold a
					// smaller value.
					UIElement.Width = Math.Max(MinWidth, Width);
				}
			}
		}
		/// <summary>
		/// Clamps to MinWidth and notifies listeners. With MinWidth 50, setWidth(30) stores 50.
		/// </summary>
		public void setWidth(double value)
		{
			Width = Math.Max(MinWidth, value);
			NotifyPropertyChanged("Width");
		}

		[Category("Design")]
		[TypeConverterAttribute(typeof(HeightConverter))]
		[XmlAttribute]
		public double Height
		{
			get { return Math.Round(mHeight); }
			set
			{
				if (double.IsNaN(value)) return;
				mHeight = value;
				if (UIElement != null)
				{
					UIElement.Height = Math.Max(MinHeight, Height);
				}
			}
		}
		public void setHeight(double value)
		{
			Height = Math.Max(MinHeight, value);
			NotifyPropertyChanged("Height");
		}

		[Category("Design")]
		[TypeConverterAttribute(typeof(MinWidthConverter))]
		[Browsable(false)]
		[XmlAttribute]
		public double MinWidth
		{
			get { return Math.Round(mMinWidth); }
			set
			{
				if (double.IsNaN(value)) return;
				// Negative minimums become 0. If the new minimum exceeds the current width, the
				// width is raised through setWidth, which also raises PropertyChanged for Width.
				mMinWidth = Math.Max(0, value);
				if (mMinWidth > Width)
				{
					setWidth(MinWidth);
				}
				if (UIElement != null)
				{
					UIElement.MinWidth = MinWidth;
				}
			}
		}

		[Category("Design")]
		[TypeConverterAttribute(typeof(MinHeightConverter))]
		[Browsable(false)]
		[XmlAttribute]
		public double MinHeight
		{
			get
			{
				return Math.Round(mMinHeight);
			}
			set
			{
				if (double.IsNaN(value)) return;
				// Same rule as MinWidth: clamped at 0, and Height is raised through setHeight when
				// it falls below the new minimum.
				mMinHeight = Math.Max(0, value);
				if (mMinHeight > Height)
				{
					setHeight(MinHeight);
				}
				if (UIElement != null)
				{
					UIElement.MinHeight = MinHeight;
				}
			}
		}

		[Category("Design")]
		[TypeConverterAttribute(typeof(LeftConverter))]
		[XmlAttribute]
		public double Left
		{
			get
			{
				return Math.Round(mLeft);
			}
			set
			{
				if (double.IsNaN(value)) return;
				mLeft = value;
				if (UIElement != null)
				{
					// Position is applied as the Canvas.Left attached property, so it only takes
					// effect when the element sits in a Canvas.
					UIElement.SetValue(System.Windows.Controls.Canvas.LeftProperty, Left);
				}
			}
		}
		public void setLeft(double value)
		{
			// Unlike the Left setter, this clamps negatives to 0: setLeft(-5) stores 0.
			Left = Math.Max(0, value);
			NotifyPropertyChanged("Left");
		}

		[Category("Design")]
		[TypeConverterAttribute(typeof(TopConverter))]
		[XmlAttribute]
		public double Top
		{
			get
			{
				return Math.Round(mTop);
			}
			set
			{
				if (double.IsNaN(value)) return;
				mTop = value;
				if (UIElement != null)
				{
					// Canvas.Top attached property; meaningful only inside a Canvas.
					UIElement.SetValue(System.Windows.Controls.Canvas.TopProperty, Top);
				}
			}
		}
		public void setTop(double value)
		{
			Top = Math.Max(0, value);
			NotifyPropertyChanged("Top");
		}

		[Category("Design")]
		[TypeConverter(typeof(SafeIntegerConverter))]
		[XmlAttribute]
		public int ZIndex
		{
			get
			{
				return mZIndex;
			}
			set
			{
				// The property accepts -100 to 100; 250 is stored as 100 and -300 as -100.
				if (value > 100) { mZIndex = 100; }
				else if (value < -100) { mZIndex = -100; }
				else { mZIndex = value; }
				if (UIElement != null)
				{
					UIElement.SetValue(System.Windows.Controls.Panel.ZIndexProperty, ZIndex);
				}
			}
		}
		public void setZIndex(int value)
		{
			// The notifying path is narrower, 0 to 100, so setZIndex(-7) stores 0.
			ZIndex = Math.Min(100, Math.Max(0, value));
			NotifyPropertyChanged("ZIndex");
		}

		[Category("Behavior")]
		[XmlAttribute]
		public bool Visible
		{
			get
			{
				return mVisible;
			}
			set
			{
				mVisible = value;
				if (UIElement != null)
				{
					UIElement.Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
				}
			}
		}

		[Category("Behavior")]
		[XmlAttribute]
		public bool Enabled
		{
			get
			{
				return mIsEnabled;
			}
			set
			{
				mIsEnabled = value;
				if (UIElement != null)
				{
					UIElement.IsEnabled = Enabled;
				}
			}
		}

		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
		[Category("Design")]
		[XmlElement]
		public Docking Docking
		{
			get
			{
				return mDocking;
			}
			// Unhooks the old Docking before hooking the new one, so a replaced or null Docking no
			// longer moves this control. Release relies on this by assigning null.
			set
			{
				if (mDocking != null)
					mDocking.OnValueChanged -= mDocking_OnValueChanged;
				mDocking = value;
				if (mDocking != null)
					mDocking.OnValueChanged += mDocking_OnValueChanged;
			}
		}
		/// <summary>
		/// When docking settings change, asks the parent sheet for the docked rectangle and applies
		/// it through the set* methods, which clamp and notify. Any exception is swallowed and the
		/// layout stays as it was.
		/// </summary>
		private void mDocking_OnValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (Control != null && Parent != null)
				{
					Rectangle r = Parent.getControlRectangle(this);
					setLeft(r.Left);
					setTop(r.Top);
					setWidth(r.Width);
					setHeight(r.Height);
				}
			}
			catch (Exception)
			{
			}
		}

		[TypeConverterAttribute(typeof(ControlNameConverter))]
		[XmlAttribute]
		[Category("Basic")]
		public string Name
		{
			get
			{
				// The name is the Value inherited from KeyValueItem.
				return Value;
			}
			set
			{
				// Null or empty names are ignored, so a name can be changed but never cleared.
				if (string.IsNullOrEmpty(value)) return;
				Value = value;
			}
		}
		[XmlAttribute]
		[Category("Basic")]
		public string Description
		{
			get
			{
				return mDescription;
			}
			set
			{
				mDescription = value;
			}
		}

		[Category("Excel")]
		[XmlAttribute]
		[Browsable(false)]
		public enActiveSyncType ActiveSync
		{
			// BindPropertyCollection sets Updown when the source flag is "y" in any case; any
			// other value gives None.
			get;
			set;
		}

		#endregion

		#region Public Functions

		/// <summary>
		/// Copies the element's current state back into the model. Width goes before MinWidth, so a
		/// larger element minimum can still raise Width through the MinWidth setter.
		/// </summary>
		public virtual void ReadFromElement()
		{
			FrameworkElement element = UIElement;
			if (element != null)
			{
				Width = element.Width;
				Height = element.Height;
				MinWidth = element.MinWidth;
				MinHeight = element.MinHeight;
				// Canvas.Left is NaN when it was never set; that case is stored as 0 instead of
				// being dropped by the NaN guard in the setter.
				double left = (double)element.GetValue(System.Windows.Controls.Canvas.LeftProperty);
				Left = double.IsNaN(left) ? 0 : left;
				double top = (double)element.GetValue(System.Windows.Controls.Canvas.TopProperty);
				Top = double.IsNaN(top) ? 0 : top;
				Visible = element.Visibility == Visibility.Visible;
				Enabled = element.IsEnabled;
				// Passes through the ZIndex setter, so an element value of 150 is stored as 100.
				ZIndex = (int)element.GetValue(System.Windows.Controls.Panel.ZIndexProperty);
			}
		}
		/// <summary>
		/// Attaches the views and control, then pushes every layout and state value onto the
		/// element. This must run before ExcuteDefaultAction and the Update* methods, which use the
		/// WorkBookView stored here. ws must not be null.
		/// </summary>
		public virtual void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
		{
			WorkBookView = wb;
			WorkSheetView = ws;
			Parent = ws.WorkSheet;
			Control = control;

			FrameworkElement element = UIElement;
			if (element != null)
			{
				element.MinWidth = MinWidth;
				element.MinHeight = MinHeight;

				element.Width = Width;
				element.Height = Height;

				element.SetValue(System.Windows.Controls.Canvas.LeftProperty, Left);
				element.SetValue(System.Windows.Controls.Canvas.TopProperty, Top);
				element.SetValue(System.Windows.Controls.Panel.ZIndexProperty, ZIndex);
				element.Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
				element.IsEnabled = Enabled;
				// Tag points back to this model, so code holding only the element can reach it.
				element.Tag = this;
			}
		}
		public virtual IBaseControl CreateControl()
		{
			return null;
		}


		[Browsable(false)]
		public virtual Rectangle Rectangle
		{
			get
			{
				// Built from the rounded getters: a stored left of 10.6 gives 11.
				return new Rectangle((int)Left, (int)Top, (int)Width, (int)Height);
			}
		}

		/// <summary>
		/// Use for Locate Rectangle
		/// </summary>
		[Browsable(false)]
		public virtual Rectangle RectangleWidthMargin
		{
			get
			{
				// Grows the bounds by 3 on every side: Left 10, Top 20, Width 100, Height 23 gives
				// (7, 17, 106, 29).
				return new Rectangle((int)Left - 3, (int)Top - 3, (int)Width + 6, (int)Height + 6);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public Rectangle BackupRectangle
		{
			get { return mBackupRectangle; }
		}
		public void BackupControlSize()
		{
			mBackupRectangle = new Rectangle((int)Left, (int)Top, (int)Width, (int)Height);
		}

		[Browsable(false)]
		[XmlIgnore]
		public SelectionRect SelectionRect
		{
			get;
			set;
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool IsSelected
		{
			get { return mIsSelected; }
			// Deselecting releases and drops the selection adorner; selecting does not create one,
			// so the caller must assign SelectionRect.
			set
			{
				mIsSelected = value;
				if (!mIsSelected)
				{
					if (SelectionRect != null)
					{
						SelectionRect.Release();
						SelectionRect = null;
					}
				}
			}
		}

		/// <summary>
		/// Drops references to the sheet, views and selection. Assigning null to Docking also
		/// unhooks its change handler.
		/// </summary>
		public virtual void Release()
		{
			SelectionRect = null;
			Docking = null;
			WorkSheetView = null;
			WorkBookView = null;
			Parent = null;
		}
		#endregion



		/// <summary>イベント処理：①ドラッグ＆ドロップに依り、コントロールのパラメータ変化(Delegate関数)。②ユーザーにより、コントロールのパラメータ変化 OR 変化必要コントロールクリック</summary>
		public void ExcuteDefaultAction(object value)
		{
			try
			{
				// These checks test the document's view, but the calls below go through the
				// WorkBookView property that WriteToElement stored on this model.
				if (Parent == null) throw new Exception("Control's WorkSheet Is Null");
				if (Parent.Parent == null) throw new Exception("Control's Document Is Null");
				if (Parent.Parent.WorkBookView == null) throw new Exception("Control's WorkBookVeiw Is Null");

				IWorkBookView workBook = WorkBookView;

				//リンクセルに書き込み。
				if (this is ILinkedCellSupport)
				{
					ILinkedCellSupport linkedCell = this as ILinkedCellSupport;

					//リンクセルの書き込み先がパラメター変数だったら、コントロールのデータ変更。
					if (WorkBookUI.IsParamString(Name))
					{
						var inv = UIElement.Dispatcher;
						DispatcherFrame frame = new DispatcherFrame();
						frame.Continue = true;
						// Each write is queued at Send priority on the element's dispatcher.
						// PushFrame then runs a nested message loop until the finally clears
						// Continue, so the write finishes before the next step while the UI keeps
						// processing messages.
						inv.BeginInvoke(DispatcherPriority.Send, new Action(() =>
						{
							try { workBook.ControlHost.setControlValue(new RangeValue(Name, linkedCell.getLinkedCellValue())); }
							finally { frame.Continue = false; }
						}));
						Dispatcher.PushFrame(frame);
					}

					if (!string.IsNullOrEmpty(linkedCell.LinkedCell))
					{
						var inv = UIElement.Dispatcher;
						DispatcherFrame frame = new DispatcherFrame();
						frame.Continue = true;
						inv.BeginInvoke(DispatcherPriority.Send, new Action(() =>
						{
							try { workBook.setRangeValue(linkedCell.LinkedCell, linkedCell.getLinkedCellValue()); }
							finally { frame.Continue = false; }
						}));
						Dispatcher.PushFrame(frame);
					}
				}

				//リンクセルの文字列の方
				if (this is ILinkedCellTextSupport)
				{
					ILinkedCellTextSupport linkedCell = this as ILinkedCellTextSupport;
					if (!string.IsNullOrEmpty(linkedCell.LinkedCellText))
					{
						var inv = UIElement.Dispatcher;
						DispatcherFrame frame = new DispatcherFrame();
						frame.Continue = true;

						inv.BeginInvoke(DispatcherPriority.Send, new Action(() =>
						  {
							  try { workBook.setRangeValue(linkedCell.LinkedCellText, linkedCell.LinkedCellValue2); }
							  finally { frame.Continue = false; }
						  }));

						Dispatcher.PushFrame(frame);
					}
				}

				if (this is IAfterRefreshSupport)
				{
					IAfterRefreshSupport afterRefreshControl = this as IAfterRefreshSupport;
					if (!string.IsNullOrEmpty(afterRefreshControl.LinkedControl))
					{
						workBook.AfterRefresh(afterRefreshControl);
					}
				}

				if (!workBook.ControlHost.IsReportCacheMode())
				{
					if (this is IMacroCallSupport)
					{
						IMacroCallSupport mcr = this as IMacroCallSupport;
						// The first call only sets the flag and skips the macro; every later call
						// runs it.
						if (!mcr.MacroSkipFlag)
						{
							mcr.MacroSkipFlag = true;
						}
						else
						{
							if (!string.IsNullOrEmpty(mcr.Macro))
							{
								if (this is ILinkedCellSupport)
								{
									ILinkedCellSupport linkedCell = this as ILinkedCellSupport;
									// Queued rather than run inline, so the macro gets the
									// linked-cell value only after this method has returned.
									System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new Action(() =>
									{
										workBook.MacroCall(mcr.Macro, Name, linkedCell.getLinkedCellValue());
									}));
								}
								else
								{
									workBook.MacroCall(mcr.Macro, Name, "");
								}
							}
						}
					}
				}
				// Runs only when no earlier step threw; an exception above is logged and also
				// skips the click event.
				OnControlValueChange(this);

				var doc = Parent.Parent;
				doc.RaiseOnControlClick(this, new ControlArgs(Name, Key));
			}
			catch (Exception ee)
			{
				MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ee.ToString());
			}
		}

		/// <summary>
		/// The model argument is not used; the change is always reported for this instance.
		/// </summary>
		public void OnControlValueChange(BaseControlModel model)
		{
			if (Parent == null) throw new Exception("Control's WorkSheet Is Null");
			if (Parent.Parent == null) throw new Exception("Control's Document Is Null");
			if (Parent.Parent.WorkBookView == null) throw new Exception("Control's WorkBookVeiw Is Null");

			IWorkBookView workBook = WorkBookView;

			workBook.ControlValueChanged(this);
		}

		/// <summary>Repeater、Barcodeの値が変化した場合、MCVからExcelにリンクセルの値を送る(Applyではなく、Excelの値を変化させる)</summary>
		public void UpdateLinkedCell()
		{
			try
			{
				if (Parent == null) throw new Exception("Control's WorkSheet Is Null");
				if (Parent.Parent == null) throw new Exception("Control's Document Is Null");
				if (Parent.Parent.WorkBookView == null) throw new Exception("Control's WorkBookVeiw Is Null");
				IWorkBookView workBook = WorkBookView;

				//リンクセルに書き込み。
				if (this is ILinkedCellSupport)
				{
					ILinkedCellSupport linkedCell = this as ILinkedCellSupport;

					//リンクセルの書き込み先がパラメター変数だったら、コントロールのデータ変更。
					if (WorkBookUI.IsParamString(Name))
					{
						// The frame starts with Continue false and nothing in the queued action
						// changes it.
						var inv = UIElement.Dispatcher;
						DispatcherFrame frame = new DispatcherFrame();
						frame.Continue = false;
						inv.BeginInvoke(DispatcherPriority.Send, new Action(() =>
						{
							workBook.ControlHost.setControlValue(new RangeValue(Name, linkedCell.getLinkedCellValue()));
						}));
						Dispatcher.PushFrame(frame);
					}

					if (!string.IsNullOrEmpty(linkedCell.LinkedCell))
					{
						var inv = UIElement.Dispatcher;
						DispatcherFrame frame = new DispatcherFrame();
						frame.Continue = false;
						inv.BeginInvoke(DispatcherPriority.Send, new Action(() =>
						{
							workBook.setRangeValue(linkedCell.LinkedCell, linkedCell.getLinkedCellValue());
						}));
						Dispatcher.PushFrame(frame);
					}
				}
			}
			catch (Exception) { }
		}

		public void UpdateLinkedCellText(object value)
		{
			try
			{

				if (Parent == null) throw new Exception("Control's WorkSheet Is Null");
				if (Parent.Parent == null) throw new Exception("Control's Document Is Null");
				if (Parent.Parent.WorkBookView == null) throw new Exception("Control's WorkBookVeiw Is Null");
				IWorkBookView workBook = WorkBookView;
				//リンクセルの文字列の方
				if (this is ILinkedCellTextSupport)
				{
					ILinkedCellTextSupport linkedCell = this as ILinkedCellTextSupport;
					if (!string.IsNullOrEmpty(linkedCell.LinkedCellText))
					{
						var inv = UIElement.Dispatcher;
						DispatcherFrame frame = new DispatcherFrame();
						frame.Continue = false;
						inv.BeginInvoke(DispatcherPriority.Send, new Action(() =>
						   {
							   workBook.setRangeValue(linkedCell.LinkedCellText, linkedCell.LinkedCellValue2);
						   }));
						Dispatcher.PushFrame(frame);
					}
				}
			}
			catch (Exception ee)
			{
				MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ee.ToString());
			}
		}

		public void UpdateExcelLinkedCellValue()
		{
			try
			{
				if (Parent == null) throw new Exception("Control's WorkSheet Is Null");
				if (Parent.Parent == null) throw new Exception("Control's Document Is Null");
				if (Parent.Parent.WorkBookView == null) throw new Exception("Control's WorkBookVeiw Is Null");
				IWorkBookView workBook = WorkBookView;

				//リンクセルに書き込み。
				if (this is ILinkedCellSupport)
				{
					ILinkedCellSupport linkedCell = this as ILinkedCellSupport;

					if (!string.IsNullOrEmpty(linkedCell.LinkedCell))
					{
						//更新処理をバックグラウンドの要件を入れると、今ではフリーズが起こる、（旧データのまま残ったりする問題が起こる）
						workBook.setRangeValue(linkedCell.LinkedCell, linkedCell.getLinkedCellValue());
					}
				}
			}
			catch (Exception ee)
			{
				MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ee.ToString());
			}
		}

		/// <summary>
		/// Old-format "Width" holds one or two numbers split by ',' or ';', and the last part is
		/// the control width. "50,120" gives 120, "80" gives 80, and an empty or missing entry
		/// gives 0.
		/// </summary>
		public static double getControlWidthFromC1OldVersion(KeyValueCollection props)
		{
			string temp = props.getValue("Width", "");
			if (string.IsNullOrEmpty(temp)) return 0;

			string[] arr = temp.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
			if (arr.Length >= 2)
			{
				// With three or more parts only the second is used: "10;20;30" gives 20.
				return Utility.getDoubleValue(arr[1], 0);
			}
			else
			{
				return Utility.getDoubleValue(arr[0], 0);
			}
		}

		/// <summary>
		/// The first part is the label width, present only in the two-part form. "50,120" gives 50;
		/// "80" gives 0.
		/// </summary>
		public static double getLabelWidthFromC1OldVersion(KeyValueCollection props)
		{
			string temp = props.getValue("Width", "");
			if (string.IsNullOrEmpty(temp)) return 0;

			string[] arr = temp.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
			if (arr.Length >= 2)
			{
				return Utility.getDoubleValue(arr[0], 0);
			}
			else
				return 0;
		}

		/// <summary>
		/// A missing or empty "Version" key marks the old format (1); any other value, even "0",
		/// gives 2.
		/// </summary>
		public static int getC1Version(KeyValueCollection props)
		{
			if (string.IsNullOrEmpty(props.getValue("Version", ""))) return 1;
			return 2;
		}

		/// <summary>コントロールの位置・大きさ・Zは新旧互換なので、共通処理で処理する。</summary>
		public virtual void BindPropertyCollection(KeyValueCollection props, IControlHostView ControlHost = null)
		{
			Name = props.getValue("Name", "");
			// "Y" or "y" turns on Updown sync; a missing key defaults to "n", giving None.
			ActiveSync = props.getValue("ActiveSync", "n").ToLower().Equals("y") ? enActiveSyncType.Updown : enActiveSyncType.None;
			Description = props.getValue("Caption");

			if (getC1Version(props) == 1)
			{
				// The old format has no position or height, so Left and Top keep their current
				// values and Height is forced to 23.
				Width = getControlWidthFromC1OldVersion(props);
				Height = 23;
			}
			else
			{
				Left = Utility.getDoubleValue(props.getValue("Left"), 0);
				Top = Utility.getDoubleValue(props.getValue("Top"), 0);

				{
					string wsw = props.getValue("Width");
					string wsh = props.getValue("Height");

					// Missing or empty values fall back to 100 x 23. A present but unparsable
					// value goes through getDoubleValue with default 0.
					Width = (wsw == null || wsw == "") ? 100 : Utility.getDoubleValue(wsw, 0);
					Height = (wsh == null || wsh == "") ? 23 : Utility.getDoubleValue(wsh, 0);
				}
			}
		}

		/// <summary>
		/// Returns false whenever the sheet, document or view is missing, since the thrown
		/// exception is swallowed.
		/// </summary>
		public bool GetMatrixDesingerMode()
		{
			var retVal = false;
			try
			{
				if (Parent == null) throw new Exception("Control's WorkSheet Is Null");
				if (Parent.Parent == null) throw new Exception("Control's Document Is Null");
				if (Parent.Parent.WorkBookView == null) throw new Exception("Control's WorkBookVeiw Is Null");

				IWorkBookView workBook = WorkBookView;
				retVal = workBook.ControlHost.IsDesignerMode;
			}
			catch
			{


			}
			return retVal;

		}
		public virtual void WriteC1Document(StringBuilder sbText)
		{
		}

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Called only from the set* methods; direct property assignment raises no PropertyChanged.
		/// </summary>
		private void NotifyPropertyChanged(String name)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public event EventHandler<ControlArgument> ControlEvent;

		#endregion
	}
}
