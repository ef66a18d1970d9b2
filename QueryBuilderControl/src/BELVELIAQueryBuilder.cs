/*
 * Declares the COM contracts for exposing a query builder to script hosts, plus enums that
 * classify tree nodes, folder groupings and execute-tag requests. IObjectSafety is imported from
 * COM, and BELVELIAQueryBuilder is a dispatch interface offering Show, ShowDialog and Close.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ActiproSoftware.SyntaxEditor;

namespace QueryBuilderControl
{
    #region COM Objects definition

    /// <summary>
    /// ComImport with this GUID binds to the existing COM interface, so its GUID and method order
    /// must stay exactly as declared.
    /// </summary>
    [ComImport()]
    [Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectSafety
    {
        /// <summary>
        /// PreserveSig returns the HRESULT as an int rather than throwing on failure codes.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetInterfaceSafetyOptions(ref Guid riid, [MarshalAs(UnmanagedType.U4)] ref int pdwSupportedOptions, [MarshalAs(UnmanagedType.U4)] ref int pdwEnabledOptions);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetInterfaceSafetyOptions(ref Guid riid, [MarshalAs(UnmanagedType.U4)] int dwOptionSetMask, [MarshalAs(UnmanagedType.U4)] int dwEnabledOptions);
    }

    /// <summary>
    /// Dispatch callers reach members through the DispId numbers below, so changing one breaks
    /// callers that bind by id.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("2935DD06-3579-43CE-884B-4E260F51CC34")]
    public interface BELVELIAQueryBuilder
    {
        #region Interface

        #region Methods

        [DispId(1)]
        void Show();

        [DispId(2)]
        void ShowDialog();

        [DispId(3)]
        void Close();

        #endregion Methods

        #endregion Interface
    }

    #endregion
   
    /// <summary>
    /// Types of node definitions for grids
    /// </summary>
    public enum enNodeType
    {
        /// <summary>
        /// Values are explicit and out of order, and no member has 10 or 11.
        /// </summary>
        DataBase = 0, Schema = 1, Table = 2, View = 3, Synonym = 4, Dimension = 5, Measure = 6, Period = 7, Attribute = 8, MeasureCalc = 12, PeriodCalc = 14, AttributeCalc = 13, Folder = 9, Loading = 15
    }

    /// <summary>
    /// Types of folder nodes
    /// </summary>
    public enum enFolderNodeType
    {
        Tables, Views, Synonyms
    }

    /// <summary>
    /// Types of execute tags use
    /// </summary>
    public enum enExecuteTagType
    {
        SchemaRead, TablesRead, FilterTables, AttributesRead, AttributesReadPhysical, AttributesReadPhysicalPK, DataPreView, ReadUserOption, WriteUserOption, ConnectionInfo, ReadMetaLinks
    }
}
