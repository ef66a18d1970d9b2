/*
 * Declares a subset of Excel's COM types as type-equivalent local copies. [TypeIdentifier] lets
 * the runtime match each one to Excel's own type by GUID, or by scope and name, instead of by
 * assembly. All interfaces are dispatch-only, so every call goes through IDispatch by its DispId,
 * and each id and marshaling attribute must match Excel's type library. Object members carry
 * VARIANTs and strings carry BSTRs. The delegates pass the selection-change sheet as a raw
 * IDispatch object for handlers to cast, and pass Cancel by [In][Out] ref so a handler setting it
 * true returns that to Excel.
 */
#pragma warning disable 1591

namespace Microsoft.Office.Interop.Excel {
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System;
    
    
    /// <summary>
    /// AppEvents_SheetSelectionChangeEventHandler Delegate
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_SheetSelectionChangeEventHandler")]
    public delegate void AppEvents_SheetSelectionChangeEventHandler([In()] [MarshalAs(UnmanagedType.IDispatch)] object Sh, [In()] [MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.Range Target);

    /// <summary>
    /// AppEvents_WorkbookActivateEventHandler Delegate
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookActivateEventHandler")]
    public delegate void AppEvents_WorkbookActivateEventHandler([In()] [MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.Workbook Wb);

    /// <summary>
    /// AppEvents_WorkbookBeforeCloseEventHandler Delegate
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookBeforeCloseEventHandler")]
    public delegate void AppEvents_WorkbookBeforeCloseEventHandler([In()] [MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.Workbook Wb, [In()] [Out()] ref bool Cancel);

    /// <summary>
    /// AppEvents_WorkbookDeactivateEventHandler Delegate
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookDeactivateEventHandler")]
    public delegate void AppEvents_WorkbookDeactivateEventHandler([In()] [MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.Workbook Wb);

    /// <summary>
    /// Areas Wrapper Interface
    /// </summary>
    [ComImport()]
    [TypeIdentifier()]
    [Guid("00020860-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMember("_Default")]
    public interface Areas {
        
        /// <summary>
        /// This lets foreach run over the areas. The custom marshaler wraps the enumerator object
        /// Excel returns as a .NET IEnumerator, and -4 is the dispatch id COM reserves for that
        /// enumerator.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Border Wrapper Interface
    /// </summary>
    [ComImport()]
    [TypeIdentifier()]
    [Guid("00020854-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Border {
        
        /// <summary>
        /// The property is typed as object and marshaled as a VARIANT, so the getter yields
        /// whatever boxed value Excel sends and the setter passes any boxed value on. The caller
        /// must convert the value to the type it needs rather than assume one.
        /// </summary>
        [DispId(119)]
        object LineStyle {
            [DispId(119)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            
            // The setter uses the same dispatch id 119 as the getter, because through IDispatch
            // one id serves both and only the invoke kind differs.
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            [DispId(119)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Weight gets the same VARIANT handling as LineStyle, under dispatch id 120.
        /// </summary>
        [DispId(120)]
        object Weight {
            [DispId(120)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            [DispId(120)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }
    }

    /// <summary>
    /// Borders Wrapper Interface
    /// </summary>
    [ComImport()]
    [TypeIdentifier()]
    [Guid("00020855-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Borders {
        
        /// <summary>
        /// ColorIndex is also a VARIANT, and it is read or set on the whole Borders collection
        /// rather than on a single Border.
        /// </summary>
        [DispId(97)]
        object ColorIndex {
            [DispId(97)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            [DispId(97)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// This reuses Border's ids 119 and 120, which is valid because dispatch ids are per
        /// interface; here the calls go to the collection object.
        /// </summary>
        [DispId(119)]
        object LineStyle {
            [DispId(119)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            [DispId(119)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// IndexerName gives the indexer the CLR name _Default, and dispatch id 0 is COM's
        /// default-member id. So borders[index] fetches one Border for an XlBordersIndex value, and
        /// the indexer is read-only.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        [DispId(0)]
        Border this[[In()] Microsoft.Office.Interop.Excel.XlBordersIndex Index] {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// This is the collection-level Weight, with the same id and VARIANT handling as
        /// Border.Weight.
        /// </summary>
        [DispId(120)]
        object Weight {
            [DispId(120)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            [DispId(120)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }
    }

    /// <summary>
    /// This is a type-equivalent view of Excel's calculated-field collection, which hands out
    /// PivotField objects through Item and Add.
    /// </summary>
    [ComImport()]
    [TypeIdentifier()]
    [Guid("00024420-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMember("_Default")]
    public interface CalculatedFields
    {
        /// <summary>
        /// Index is marshaled as a VARIANT, so any boxed value passes through unchanged and Excel
        /// decides how to resolve it. The result is the matching PivotField.
        /// </summary>
        [DispId(170)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.InternalCall)]
        PivotField Item([In, MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Name and Formula go as BSTRs. UseStandardFormula is [Optional], so when a C# caller
        /// omits it the compiler passes Type.Missing and Excel applies its own default. Add returns
        /// the new field as a PivotField.
        /// </summary>
        [DispId(181)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.InternalCall)]
        PivotField Add(
            [In, MarshalAs(UnmanagedType.BStr)] string Name
            , [In, MarshalAs(UnmanagedType.BStr)] string Formula
            , [In, Optional, 
                MarshalAs(UnmanagedType.Struct)] object UseStandardFormula);
        /// <summary>
        /// The count is read-only because no setter is declared.
        /// </summary>
        [DispId(118)]
        int Count
        {
            [DispId(118)]
            [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.InternalCall)]
            get;
        }
    }

    /// <summary>
    /// Characters Wrapper Interface
    /// </summary>
    [ComImport()]
    [TypeIdentifier()]
    [Guid("00020878-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Characters {
        
        /// <summary>
        /// Text gets or sets the characters' text as a BSTR, and both accessors share id 138.
        /// </summary>
        [DispId(138)]
        string Text {
            [DispId(138)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
            
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(138)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Font is read-only and returns the Font object for these characters; formatting is
        /// changed through that object rather than by replacing it.
        /// </summary>
        [DispId(146)]
        Microsoft.Office.Interop.Excel.Font Font {
            [DispId(146)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }
    }

    /// <summary>
    /// Comment Wrapper Interface
    /// </summary>
    [ComImport()]
    [TypeIdentifier()]
    [Guid("00024427-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Comment {
        
        /// <summary>
        /// Visible shows or hides the comment, and the bool crosses IDispatch as a VARIANT boolean
        /// in both directions.
        /// </summary>
        [DispId(558)]
        bool Visible {
            [DispId(558)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
            
            [DispId(558)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }
    }

    /// <summary>
    /// Dialog Wrapper Interface
    /// </summary>
    [ComImport()]
    [TypeIdentifier()]
    [Guid("0002087A-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Dialog {
        
        /// <summary>
        /// All 30 arguments are optional VARIANTs, so a C# caller supplies only the leading ones it
        /// needs and the rest go as Type.Missing. Which arguments apply depends on the dialog being
        /// shown.
        /// </summary>
        [DispId(496)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool Show([In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg1, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg2, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg3, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg4, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg5, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg6, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg7, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg8, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg9, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg10, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg11, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg12, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg13, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg14, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg15, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg16, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg17, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg18, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg19, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg20, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg21, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg22, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg23, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg24, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg25, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg26, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg27, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg28, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg29, [In(), Optional(), MarshalAs(UnmanagedType.Struct)] object Arg30);
    }
}
#pragma warning restore 1591
