/*
 * Wraps the range date picker user control as an IBaseControl and keeps a reference to the
 * DatePickerBetweenModel that created it, exposing it as Model until Release clears it.
 */
using System.Windows.Controls;
using MCV.Model;
using MCV.MATRIX;

namespace MCV.Controls
{
    /// <summary>
    /// DatePickerBetweenControl 封装类
    /// </summary>
    public class DatePickerBetweenControl : MCV.Controls.UserControls.DatePicerBetween, IBaseControl
    {
        /// <summary>
        /// DatePickerBetweenModel类型对象
        /// </summary>
        private DatePickerBetweenModel mModel;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DatePickerBetweenControl()
            : base()
        { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="model">属性</param>
        public DatePickerBetweenControl(BaseControlModel model)
            : this()
        {
            // Any model that is not a DatePickerBetweenModel leaves mModel null, so Model then
            // returns null.
            if (model != null && model is DatePickerBetweenModel)
            {
                mModel = model as DatePickerBetweenModel;
            }
        }

        #region IBaseControl 成员

        /// <summary>
        /// DatePickerBetweenModel类型对象
        /// </summary>
        public BaseControlModel Model
        {
            get { return mModel; }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Release()
        {
            // Only drops the model reference; the user control itself stays as it is.
            mModel = null;
        }

        #endregion
    }
}
