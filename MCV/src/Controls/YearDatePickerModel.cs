using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;
using MCV.Controls;
using MCV.Model;
using MCV.Model.Converter;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;

namespace MCV.Controls
{
	/// <summary>
	/// Year picker whose value is a four-digit year kept in sync with a linked sheet cell, limited
	/// to a MinDate..MaxDate range and gated by ReadOnly and an optional authorization code.
	/// </summary>
	public class YearDatePickerModel : DatePickerBaseModel , IAuthorityCodeSupport
	{
		#region Member Variables
		YearDatePickerBox mCalendarControl;		//캘린더 컨트롤
		int mTapIndex = 0;			//순차키
		bool mIsReadOnly = false;	//수정가능 여부
		bool mHasAuthorization = false;//사용권한 여부

		/// <summary>
		/// Lower bound of the year range. The MinDate setter never lets it drop below 1900.
		/// </summary>
		int mMinDate = 1900;
		/// <summary>
		/// The default upper bound is 9999, the year of DateTime.MaxValue.
		/// </summary>
		int mMaxDate = DateTime.MaxValue.Year;
		#endregion

		#region Constructor
		public YearDatePickerModel() : base()
		{
			Width = 120;
			ContentAlignment = System.Drawing.ContentAlignment.TopLeft;
			
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ws"></param>
		/// <param name="ctl"></param>
		public YearDatePickerModel(WorkSheet ws, IBaseControl ctl) : base(ws, ctl)
		{
			// The cast yields null if ctl is not a YearDatePickerBox. Every member that touches
			// the view checks for null, so the model can still hold its values without a view.
			mCalendarControl = ctl as YearDatePickerBox;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Namie Rule
		/// </summary>
		public override string NameRule
		{
			get
			{
				return "YearDatePicker";
			}
		}

		[Category("Design")]
		[XmlAttribute]
		public int TabIndex
		{
			get
			{
				return mTapIndex;
			}
			set
			{
				// The value is stored even when no view exists yet. WriteToElement re-assigns
				// TabIndex so it reaches the mask text box once the view is attached.
				mTapIndex = value;
				if (mCalendarControl != null)
				{
					mCalendarControl.MaskTextBox.TabIndex = mTapIndex;
				}
			}
		}

		/// <summary>
		/// Initialization when Excel Open
		/// </summary>
		/// <param name="value"></param>
		public override void setInitCellValue(string value)
		{
			try
			{
				if (mCalendarControl != null)
				{
					// The value argument is not used. The control's current year is pushed to the
					// linked cell instead.
					UpdateExcelLinkedCellValue();
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.N, ex.ToString());
			}
		}

		/// <summary>
		/// 연결셀의 데이터를 컨트롤에 적용하는 함수
		/// </summary>
		/// <param name="value"></param>
		public override void setLinkedCellValue(string value)
		{
			try
			{
				if (mCalendarControl != null)
				{
					mCalendarControl.SetDate(value);
					// This raises the default action only when the value differs from
					// ControlValue, so writing back an unchanged cell value does not fire it
					// again.
					this.SelectionChanged(value);
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.N, ex.ToString());
			}
		}

		/// <summary>
		/// 연결셀의 데이터를 조회하는 함수
		/// </summary>
		/// <returns></returns>
		public override string getLinkedCellValue()
		{
			if (mCalendarControl != null)
			{
				return mCalendarControl.SelectedYear;
			}
			// With no view attached, the linked cell reads as an empty string, not null.
			return string.Empty;
		}


		/// <summary>
		/// Date Edit Enter 값 입력가능 여부(Readonly)
		/// </summary>
		[Category("Behavior")]
		[XmlAttribute]
		public override bool ReadOnly
		{
			get
			{
				return mIsReadOnly;
			}
			set
			{
				mIsReadOnly = value;
				if (mCalendarControl != null)
				{
					mCalendarControl.YearDatePicker.IsReadOnly = mIsReadOnly;
					if (value)
					{
						// Besides the picker's own read-only flag, the mask text box is disabled
						// so a year cannot be typed either.
						mCalendarControl.MaskTextBox.IsEnabled = false;
					}
					else
					{
						mCalendarControl.MaskTextBox.IsEnabled = true;
					}
				}
			}
		}


		/// <summary>
		/// 사용자 권한
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public bool HasAuthorization
		{
			get
			{
				// With no authorization code set, access is always granted, whatever was stored in
				// mHasAuthorization.
				if (string.IsNullOrEmpty(AuthorizationCode))
					return true;
				else
					return mHasAuthorization;
			}
			set
			{
				mHasAuthorization = value;
				if (mCalendarControl != null)
				{
					// Losing authorization always disables the view. Regaining it re-enables the
					// view only if the model's Enabled is also true, so an explicitly disabled
					// control stays disabled.
					if (!mHasAuthorization)
					{
						mCalendarControl.IsEnabled = false;
					}
					else if (Enabled)
					{
						mCalendarControl.IsEnabled = true;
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
		public int MinDate
		{
			get
			{
				return mMinDate;
			}
			set
			{
				// Years below 1900 are raised to 1900. The result is then capped at MaxDate, so
				// for example with MaxDate 2000, setting 2050 gives 2000.
				if (value < 1900)
				{
					mMinDate = 1900;
				}
				else
				{
					mMinDate = value;
				}
				// The cap comes last, so MinDate never exceeds MaxDate, even when MaxDate is
				// itself below 1900.
				if (mMinDate > MaxDate)
				{
					mMinDate = MaxDate;
				}
			}
		}



		[Category("Data")]
		[XmlAttribute]
		public int MaxDate
		{
			get
			{
				return mMaxDate;
			}
			set
			{
				// A value below MinDate is raised to MinDate, for example MinDate 2000 and value
				// 1990 gives MaxDate 2000. Because of this, the order in which MinDate and MaxDate
				// are assigned changes the final range.
				if (MinDate > value)
				{
					mMaxDate = MinDate;
				}
				else
				{
					mMaxDate = value;
				}
			}
		}

		#region Override Methods
		/// <summary>
		/// 모델의 BorderStyle 속성이 업데이트 됐을 경우 발생하는 함수
		/// </summary>
		protected override void OnBorderUpdated()
		{
			if (mCalendarControl != null)
			{
				// Each border update builds a new brush from the current BorderStyle color.
				mCalendarControl.setBorderStyle(new SolidColorBrush(BorderStyle.Color.Color), BorderStyle.Border);
			}
		}

		/// <summary>
		/// 모델의 FontStyle 속성이 업데이트 됐읋 경우 발생하는 함수
		/// </summary>
		protected override void OnFontStyleUpdated()
		{
			if (mCalendarControl != null)
			{
				mCalendarControl.setFontStyle(FontStyle);
			}
		}

		/// <summary>
		/// 모델의 BackgroundColor 속성이 업데이트 됐읋 경우 발생하는 함수
		/// </summary>
		protected override void OnBackgroundColorUpdated()
		{
			if (mCalendarControl != null)
			{
				// The background is left untouched when BackColor is null.
				if (BackColor != null) mCalendarControl.setBackGround(new SolidColorBrush(BackColor.Color));
			}
		}

		/// <summary>
		/// 모델의 ContentAlignment 속성이 업데이트 됐읋 경우 발생하는 함수
		/// </summary>
		protected override void OnContentAlignmentUpdated()
		{
			if (mCalendarControl != null)
			{
				mCalendarControl.setAlignmentUpdated(HorizontalAlignment, VerticalAlignment);
			}
		}

		/// <summary>
		/// XML 파서에서 읽어들일때 발생하는 함수
		/// </summary>
		public override void ReadFromElement()
		{
			base.ReadFromElement();
		}

		/// <summary>
		/// XML Parser에서 화면에 컨트롤을 보여줄 때 발생하는 함수
		/// </summary>
		/// <param name="wb"></param>
		/// <param name="ws"></param>
		/// <param name="control"></param>
		public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
		{
			try
			{
				// The view must be bound before base.WriteToElement and before the
				// self-assignments below, because the setters only push values to a non-null view.
				mCalendarControl = control as YearDatePickerBox;
				base.WriteToElement(wb, ws, control);

				// These self-assignments push the deserialized values into the newly attached
				// view. MinDate is re-applied before MaxDate, so each is clamped against the other
				// in that order.
				ReadOnly = ReadOnly;
				MinDate = MinDate;
				MaxDate = MaxDate;
				TabIndex = TabIndex;
				// Without a linked cell, the default action runs at once with the current year.
				// With a linked cell it is left to the cell-update path and MacroSkipFlag is set.
				if (string.IsNullOrEmpty(LinkedCell))
					ExcuteDefaultAction(getLinkedCellValue());
				else
					MacroSkipFlag = true;

			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.N, ex.ToString());
			}
		}

		/// <summary>
		/// 컨트롤을 생성하는 함수
		/// </summary>
		/// <returns></returns>
		public override IBaseControl CreateControl()
		{
			try
			{
				base.CreateControl();
				if (mCalendarControl == null)
				{
					mCalendarControl = new YearDatePickerBox(this);
					Control = mCalendarControl;
					// The mask allows only four digits, and the value starts out empty.
					mCalendarControl.MaskTextBox.Mask = "0000";
					mCalendarControl.MaskTextBox.MaskValue = "";
				}
				return Control;
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.N, ex.ToString());
				// On failure the error is logged and null is returned, so callers must handle a
				// missing control.
				return null;
			}
		}

		/// <summary>
		/// SelectionChanged 이벤트 핸들러
		/// </summary>
		/// <param name="result"></param>
		public void SelectionChanged(string result)
		{
			// A duplicate value is ignored, so the default action runs only on a real change.
			if (ControlValue != result)
			{
				ControlValue = result;
				ExcuteDefaultAction(result);
			}
		}

		/// <summary>
		/// Control 인스턴스 할당 해제
		/// </summary>
		public override void Release()
		{
			base.Release();
		}

		public override UserConditionModel getUserCondition()
		{
			return null;
		}

		public override void setUserCondition(UserConditionModel model)
		{

		}
		#endregion
		#endregion
	}

}
