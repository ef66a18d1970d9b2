/*
 * Declares the managed view of a COM library that offers file dialogs, a folder file-list control
 * and a folder tree control. Each ComImport class is paired with an interface that repeats its
 * DispIds, so a call made through either one reaches the same COM member on the underlying object.
 * Selected, next and hit items come back as IDispatch objects. The file-list control's events
 * arrive through a sink helper that passes each COM callback to a managed delegate, and the enums
 * give the caption, namespace, column and sort values used with these controls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MatrixShellLib
{
    /// <summary>
    /// The runtime uses this Guid as the class identifier when it creates the COM object for a new
    /// instance. The extern methods have no managed body, so each call goes to that object. The
    /// ComSourceInterfaces string is a double-null-terminated list that names the event interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("E4000562-3527-40D5-999C-01556E5300B2"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("MatrixShellLib._IDialogsEvents\0\0")]
    [ComImport]
    public class DialogsClass : IDialogs, Dialogs, _IDialogsEvents_Event
    {
        /// <summary>
        /// The filter text is passed as a BSTR, together with the index of the filter to select
        /// first, and the COM side returns an int.
        /// </summary>
        [DispId(50)]
        public virtual extern int OpenDialog([In, MarshalAs(UnmanagedType.BStr)] string FileFilter, [In] int defaultFilterIndex);
        [DispId(51)]
        public virtual extern int SaveDialog([In, MarshalAs(UnmanagedType.BStr)] string FileFilter, [In] int defaultFilterIndex);
        /// <summary>
        /// The result is marshalled as an IDispatch pointer, so callers reach the item's members by
        /// late binding.
        /// </summary>
        [DispId(60)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object GetSelectedItem();
        [DispId(61)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object GetNextItem();
    }

    [ClassInterface(ClassInterfaceType.None), Guid("31664FFA-C683-4B61-9680-BD1554985186"), TypeLibType(0x22)]
    [ComSourceInterfaces("MatrixShellLib._IFolderFileListCtrlEvents\0\0")]
    [ComImport]
    public class FolderFileListCtrlClass : IFolderFileListCtrl, FolderFileListCtrl, _IFolderFileListCtrlEvents_Event
    {
        [DispId(50)]
        public virtual extern int InitializeList();
        [DispId(51)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object GetSelectedItem();
        /// <summary>
        /// These DispIds are written in hex: 0x34, 0x35 and 0x36 are 52, 53 and 54, which follow on
        /// from 50 and 51 above.
        /// </summary>
        [DispId(0x34)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object GetNextItem();
        [DispId(0x35)]
        public virtual extern void Refresh();
        /// <summary>
        /// The caller supplies the point as x and y and gets back a bool. The IDispatch object
        /// comes back through the out parameter pHitNode.
        /// </summary>
        [DispId(0x36)]
        public virtual extern bool HitTest([In] int x, [In] int y, [MarshalAs(UnmanagedType.IDispatch)] out object pHitNode);
    }

    [ClassInterface(ClassInterfaceType.None), Guid("32AA2A98-22CB-4511-B7F6-24D3A9873642"), TypeLibType(0x22)]
    [ComSourceInterfaces("MatrixShellLib._IFolderTreeCtrlEvents\0\0")]
    [ComImport]
    public class FolderTreeCtrlClass : IFolderTreeCtrl, FolderTreeCtrl, _IFolderTreeCtrlEvents_Event
    {
        [DispId(50)]
        public virtual extern int InitializeTree();
        [DispId(51)]
        public virtual extern bool HitTest([In] int x, [In] int y, [MarshalAs(UnmanagedType.IDispatch)] out object pHitNode);
    }

    /// <summary>
    /// The DispIds here (50, 51, 60, 61) match those on DialogsClass. They must stay the same, or
    /// dispatch calls would reach different members.
    /// </summary>
    [Guid("F24FA3E6-3C87-47FA-9803-3D135ECED88F"), TypeLibType(0x10C0)]
    [ComImport]
    public interface IDialogs
    {
        [DispId(50)]
        int OpenDialog([In, MarshalAs(UnmanagedType.BStr)] string FileFilter, [In] int defaultFilterIndex);
        [DispId(51)]
        int SaveDialog([In, MarshalAs(UnmanagedType.BStr)] string FileFilter, [In] int defaultFilterIndex);
        [DispId(60)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetSelectedItem();
        [DispId(61)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetNextItem();
    }

    [Guid("8C06A8D6-0212-4DB4-B4FB-F55CF5D70228"), TypeLibType(0x10C0)]
    [ComImport]
    public interface IFolderFileListCtrl
    {
        [DispId(50)]
        int InitializeList();
        [DispId(51)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetSelectedItem();
        [DispId(0x34)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetNextItem();
        [DispId(0x35)]
        void Refresh();
        [DispId(0x36)]
        bool HitTest([In] int x, [In] int y, [MarshalAs(UnmanagedType.IDispatch)] out object pHitNode);
    }

    [Guid("3D7C35FF-FFB0-4394-978A-46319227DD02"), TypeLibType(0x10C0)]
    [ComImport]
    public interface IFolderTreeCtrl
    {
        [DispId(50)]
        int InitializeTree();
        [DispId(51)]
        bool HitTest([In] int x, [In] int y, [MarshalAs(UnmanagedType.IDispatch)] out object pHitNode);
    }

    /// <summary>
    /// This event interface is IDispatch-only, so the COM object raises events by DispId: 1 for
    /// OnItemClick and 2 for OnSelectionChanged. A sink must answer to those ids.
    /// </summary>
    [Guid("E597B7A7-DE21-4B8D-9485-634FB0297D3A"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _IFolderFileListCtrlEvents
    {
        [DispId(1)]
        void OnItemClick([In, MarshalAs(UnmanagedType.IDispatch)] object pNodeItem);

        [DispId(2)]
        void OnSelectionChanged([In, MarshalAs(UnmanagedType.IDispatch)] object pNodeItem);
    }

    /// <summary>
    /// Receives the control's event calls and passes each one to the delegate field of the same
    /// name.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IFolderFileListCtrlEvents_SinkHelper : _IFolderFileListCtrlEvents
    {
        public _IFolderFileListCtrlEvents_OnItemClickEventHandler m_OnItemClickDelegate;
        public _IFolderFileListCtrlEvents_OnSelectionChangedEventHandler m_OnSelectionChangedDelegate;
        /// <summary>
        /// The constructor sets this to 0, and nothing else in this class reads or writes it.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// If no delegate is attached the call does nothing, so an event raised with no subscriber
        /// is dropped instead of throwing.
        /// </summary>
        public void OnItemClick(object a)
        {
            if (m_OnItemClickDelegate != null)
            {
                m_OnItemClickDelegate(a);
                return;
            }
        }

        public void OnSelectionChanged(object a)
        {
            if (m_OnSelectionChangedDelegate != null)
            {
                m_OnSelectionChangedDelegate(a);
                return;
            }
        }

        /// <summary>
        /// The constructor is internal, so only this assembly can create the helper, and it starts
        /// with no delegates attached.
        /// </summary>
        internal _IFolderFileListCtrlEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnItemClickDelegate = null;
            m_OnSelectionChangedDelegate = null;
        }
    }

    /// <summary>
    /// ComVisible(false) keeps these delegates out of COM's view. The parameter keeps the IDispatch
    /// marshalling of the event method it carries.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IFolderFileListCtrlEvents_OnItemClickEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object pNodeItem);

    [ComVisible(false)]
    public delegate void _IFolderFileListCtrlEvents_OnSelectionChangedEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object pNodeItem);

    /// <summary>
    /// Holds only a cookie field, which is set to 0 at construction.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IFolderTreeCtrlEvents_SinkHelper : _IFolderTreeCtrlEvents
    {
        public int m_dwCookie;

        internal _IFolderTreeCtrlEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IDialogsEvents_SinkHelper : _IDialogsEvents
    {
        public int m_dwCookie;

        internal _IDialogsEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    /// <summary>
    /// Numbers captions, button and label texts, column headers, prompts and menu entries in order
    /// from 0 to 41.
    /// </summary>
    [Guid("4B4E7BE8-29A9-4AC9-9671-66DC9D43DD70")]
    public enum enCaptionID
    {
        idCaption = 0,
        idButtonOK = 1,
        idButtonCancel = 2,
        idLableFilename = 3,
        idLableDescription = 4,
        idFilter = 5,
        idSearchText = 6,
        idHeaderName = 7,
        idHeaderModifyDate = 8,
        idHedaerType = 9,
        idHeaderSize = 10,
        idHedaerCreateDate = 11,
        idHedaerOwner = 12,
        idHeaderComment = 13,
        idHeaderModifier = 14,
        idPromptTitle = 15,
        idPromptOverwrite = 16,
        idPromptInsufficientPrivilege = 17,
        idPromptDelete = 18,
        idPromptNotEmpty = 19,
        idPromptDeleteFail = 20,
        idPromptCreateFolderFail = 21,
        idPromptRenameFail = 22,
        idCaptionFolder = 23,
        idCaptionFile = 24,
        idPromptDescriptionCheck = 25,
        idCaptionMyDocument = 26,
        idCaptionRepositoryFolder = 27,
        idCaptionMnuOpen = 28,
        idCapeionMnuAuthority = 29,
        idCapeionMnuDelete = 30,
        idCapeionMnuRename = 31,
        idCapeionMnuProperty = 32,
        idCapeionMnuView = 33,
        idCapeionMnuCreateNew = 34,
        idCapeionMnuBigIcon = 35,
        idCapeionMnuSmallIcon = 36,
        idCapeionMnuList = 37,
        idCapeionMnuReport = 38,
        idCapeionMnuNewFolder = 39,
        idCapeionAuthorityFilter = 40,
        idInvalidFilename = 41
    }

    /// <summary>
    /// Each value is a single distinct bit, so values can be combined with bitwise OR; for example
    /// nsRepository | nsLocalDesktop is 0x21.
    /// </summary>
    [Guid("44061746-841B-4A29-9629-D0A7D8808508")]
    public enum enFolderNamespace
    {
        nsRepository = 1,
        nsRepositoryFolder = 2,
        nsRepositoryCategory = 4,
        nsRepositoryDeptment = 8,
        nsRepositoryGroup = 0x10,
        nsLocalDesktop = 0x20,
        nsLocalMyComputer = 0x40,
        nsLocalMydocument = 0x80,
        nsRepositoryMydocument = 0x100,
        nsRepositoryFavorite = 0x200
    }

    /// <summary>
    /// Lists the same eight columns in the same order as idHeaderName through idHeaderModifier in
    /// enCaptionID, so each caption id is the attribute value plus 7; attrHeaderSize (3) lines up
    /// with idHeaderSize (10).
    /// </summary>
    [Guid("C0A1635F-E6E3-4229-A3A2-9B60BECE5C3D")]
    public enum enHeaderAttribute
    {
        attrHeaderName = 0,
        attrHeaderModifyDate = 1,
        attrHedaerType = 2,
        attrHeaderSize = 3,
        attrHedaerCreateDate = 4,
        attrHedaerOwner = 5,
        attrHeaderComment = 6,
        attrHeaderModifier = 7
    }

    /// <summary>
    /// Descending is 0, so a default-initialised value of this enum means descending.
    /// </summary>
    [Guid("81D261D5-51A2-4682-B710-9473363C039B")]
    public enum enSortDirection
    {
        sortDescending = 0,
        sortAcending = 1
    }
}
