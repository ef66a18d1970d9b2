/*
 * Event argument types the viewer passes when its model changes, the document switches between
 * design and run mode, worksheets are created, deleted or activated, controls are created or
 * selected, data binding ends, a refresh completes, a document is saved or condition controls
 * finish loading. Most payloads are set once through a constructor and exposed read-only, and the
 * parameterless constructors leave them at null, false or zero. WorkSheetDeletedArgs and
 * WorkSheetActivateArgs reuse the Sheet property of WorkSheetCreatedArgs, and
 * CreateControlEventArgs adds writable members a handler can set.
 */
using System;
using System.Collections.Generic;
using MCV.UI;
using System.Windows.Controls;
using MCV.UndoRedo.Actions;

namespace MCV.Model
{
    /// <summary>
    /// Carries no data; raising the event is the whole message.
    /// </summary>
    public class ModelUpdatedArgs : EventArgs
    {
        public ModelUpdatedArgs() : base()
        {
        }
    }

    public class DocumentModeChangeArgs : EventArgs
    {
        public DocumentModeChangeArgs()
            : base()
        {
        }

        /// <summary>
        /// The parameterless form leaves IsDesignMode false.
        /// </summary>
        public DocumentModeChangeArgs(bool isDesign)
            : base()
        {
            IsDesignMode = isDesign;
        }

        public bool IsDesignMode { get; set; }
    }

    public class WorkSheetCreatedArgs : EventArgs
    {
        private WorkSheet mSheet;
        public WorkSheetCreatedArgs()
            : base()
        { }

        public WorkSheetCreatedArgs(WorkSheet sheet)
            : base()
        {
            mSheet = sheet;
        }        
        public WorkSheet Sheet
        {
            get { return mSheet; }
        }
    }

    /// <summary>
    /// Exists as a subclass so handlers can tell deletion from creation by type, while code that
    /// takes WorkSheetCreatedArgs accepts it too.
    /// </summary>
    public class WorkSheetDeletedArgs : WorkSheetCreatedArgs
    {
        public WorkSheetDeletedArgs()
            : base()
        {
        }
        public WorkSheetDeletedArgs(WorkSheet sheet)
            : base(sheet)
        {
        }
    }

    public class WorkSheetActivateArgs : WorkSheetCreatedArgs
    {
        public WorkSheetActivateArgs()
            : base()
        { }
        public WorkSheetActivateArgs(WorkSheet sheet)
            : base(sheet)
        { }
    }

    public class ControlListEventArgs : EventArgs
    {
        private WorkSheet mSheet;
        private List<BaseControlModel> mControls;
        public ControlListEventArgs()
            : base()
        { }

        /// <summary>
        /// The sheet and the caller's list are stored by reference, so later changes to that list
        /// show through Controls.
        /// </summary>
        public ControlListEventArgs(WorkSheet sheet, List<BaseControlModel> controls)
            : base()
        {
            mSheet = sheet;
            mControls = controls;
        }
        public WorkSheet Sheet
        {
            get { return mSheet; }
        }

        public List<BaseControlModel> Controls
        {
            get { return mControls; }
        }
    }

    /// <summary>
    /// Handled and Action are writable, so a handler can mark the event handled or replace the
    /// action after construction.
    /// </summary>
    public class CreateControlEventArgs : ControlListEventArgs
    {
        /// <summary>
        /// Event을 처리했는지 여부
        /// </summary>
        public bool Handled { get; set; }
        public CreateControlsAction Action { get; set; }

        public CreateControlEventArgs()
            : base()
        { }

        public CreateControlEventArgs(WorkSheet sheet, List<BaseControlModel> controls, CreateControlsAction action)
            : base(sheet, controls)
        {
            Action = action;
        }
    }

    public class SelectionChangeEventArgs : EventArgs
    {
        private List<BaseControlModel> mSelectedItems;

        /// <summary>
        /// Keeps the given list itself; a null list makes SelectedItems return null.
        /// </summary>
        public SelectionChangeEventArgs(List<BaseControlModel> items)
            : base()
        {
            mSelectedItems = items;
        }

        public List<BaseControlModel> SelectedItems
        {
            get { return mSelectedItems; }
        }
    }

    public class WorkSheetSizeEventArgs : EventArgs
    {
        public WorkSheetSizeEventArgs()
            : base()
        {
 
        }
    }

    public class DataBindEndArgs : EventArgs
    {
        private BaseControlModel mControl = null;
        private int mRecordCount = 0;

        /// <summary>
        /// Without arguments, Control stays null and RecordCount 0.
        /// </summary>
        public DataBindEndArgs() : base()
        {
        }

        public DataBindEndArgs(BaseControlModel control, int recordCount) : base()
        {
            mControl = control;
            mRecordCount = recordCount;
        }

        public BaseControlModel Control
        {
            get { return mControl; }
        }

        public int RecordCount
        {
            get { return mRecordCount; }
        }
    }

    public class RefreshCompleteEventArgs : EventArgs
    {
        private string mMessage;
        private bool mSuccess;
        private enRefreshSource mRefreshSource;

        public RefreshCompleteEventArgs() : base()
        {

        }

        /// <summary>
        /// Success and Message are set independently, and Message may be null.
        /// </summary>
        public RefreshCompleteEventArgs(enRefreshSource source, bool success, string msg) : base()
        {
            mRefreshSource = source;
            mSuccess = success;
            mMessage = msg;
        }

        public string Message
        {
            get { return mMessage; }
        }

        public bool Success
        {
            get { return mSuccess; }
        }

        public enRefreshSource RefreshSource
        {
            get { return mRefreshSource; }
        }
    }

    public class OnDocumentSaveArgs : EventArgs
    {
        public OnDocumentSaveArgs() : base()
        {
        }
    }

    public class ConditionControlLoadCompletedArgs : EventArgs
    {
        public ConditionControlLoadCompletedArgs()
            : base()
        {
        }
    }
}
