/*
 * A DevExpress grid view that blocks user layout changes and lets callers announce that data
 * binding has finished. Subscribers attach through OnDataBindEnd, and the binding code must call
 * NotifyOnDataBindEnd itself, since nothing here raises the event.
 */
using System;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using System.Runtime.CompilerServices;

namespace IxriRia.ComLib
{
    /// <summary>
    /// MTXGridViewEx 的摘要说明。
    /// </summary>
    public class MTXGridViewEx : DevExpress.XtraGrid.Views.Grid.GridView
    {
        /// <summary>
        /// Turns off the column menu, group panel, filter panel, grouping and filtering, so every
        /// instance starts with a fixed layout.
        /// </summary>
        public MTXGridViewEx()
        {
            this.OptionsMenu.EnableColumnMenu = false;
            this.OptionsView.ShowGroupPanel = false;
            this.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.OptionsCustomization.AllowGroup = false;
            this.OptionsCustomization.AllowFilter = false;
        }
        #region DataBindEnd
        event EventHandler<EventArgs> dataBindEndEvent = null;
        /// <summary>
        /// 数据绑定完成后触发该事件
        /// </summary>
        public event EventHandler<EventArgs> OnDataBindEnd
        {
            // Synchronized locks on this view instance while a handler is added or removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                dataBindEndEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                dataBindEndEvent -= value;
            }
        }
        /// <summary>
        /// 触发该事件
        /// </summary>
        public void NotifyOnDataBindEnd()
        {
            // With no subscribers the delegate is null and the call does nothing.
            if (this.dataBindEndEvent != null)
            {
                this.dataBindEndEvent(this,new EventArgs());
            }
        }
        #endregion
    }
}
