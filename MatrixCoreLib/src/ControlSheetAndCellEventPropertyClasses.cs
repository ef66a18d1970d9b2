/*
 * Declares .NET wrappers for four COM classes. Constructing one with new creates the COM object
 * whose CLSID is in its Guid attribute. Each extern method is forwarded by the runtime through COM
 * interop, so no managed code runs in these bodies. The two collection classes offer keyed Add,
 * Remove, Clear, a key check and an enumerator that foreach can use, and the other two act on
 * single items. Strings cross as BSTR, keys and items as VARIANT, and targets as IDispatch, while
 * each DispId is the number late-bound callers resolve.
 */
namespace MatrixCoreLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// The Guid is the CLSID the runtime hands to COM when this class is constructed.
    /// ClassInterfaceType.None means no class interface is generated, so members are reached
    /// through the implemented interfaces.
    /// </summary>
    [Guid("96117E0B-CE37-4112-8EDE-729F44F99D05")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComImportAttribute()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ControlSheetPropertyClass : IControlSheetProperty, ControlSheetProperty
    {
        
        /// <summary>
        /// The result arrives as a BSTR and is converted to a managed string. DeSerialize below
        /// takes a string the other way, and the meaning of its int result is set by the COM
        /// server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(110)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string Serialize();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(111)]
        public virtual extern int DeSerialize(
                    [In()]
                    [MarshalAs(UnmanagedType.BStr)]
                    string XMLString);
    }
    
    /// <summary>
    /// Uses the same creatable COM pattern with its own CLSID, and also implements IEnumerable so
    /// the collection works with foreach.
    /// </summary>
    [Guid("A9143023-BAD7-4481-93CF-65A55221EAC8")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComImportAttribute()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ControlSheetsClass : IControlSheets, ControlSheets, System.Collections.IEnumerable
    {
        
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM. The custom marshaler wraps the server's IEnumVARIANT in an
        /// IEnumerator, which is what lets foreach walk this collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, " +
            "Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
        
        /// <summary>
        /// Key and Item are marshaled as VARIANTs (UnmanagedType.Struct on object), so which key
        /// and item types are accepted is decided by the COM server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Add(
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Key, 
                    
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Item);
        
        /// <summary>
        /// index is a VARIANT as well, so how it is read is left to the COM server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Remove(
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object index);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void Clear();
        
        /// <summary>
        /// Unlike Add, the key here is marshaled as a BSTR, so only string keys can be passed to
        /// this check.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern bool ContainKeys(
                    [In()]
                    [MarshalAs(UnmanagedType.BStr)]
                    string Key);
        
        /// <summary>
        /// These reuse DispIds 110 and 111 from ControlSheetPropertyClass. DispIds are scoped to
        /// each interface, so the reuse does not clash.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(110)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string Serialize();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(111)]
        public virtual extern int DeSerialize(
                    [In()]
                    [MarshalAs(UnmanagedType.BStr)]
                    string XMLString);
    }
    
    [Guid("449BC4C4-2249-47F6-9AD1-F397FA92F988")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComImportAttribute()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CellEventPropertiesClass : ICellEventProperties, CellEventProperties, System.Collections.IEnumerable
    {
        
        /// <summary>
        /// The enumerator is bridged in the same way as in ControlSheetsClass, and Add, Remove,
        /// Clear and ContainKeys below follow the same VARIANT and BSTR marshaling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, " +
            "Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Add(
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Key, 
                    
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Item);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Remove(
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object index);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void Clear();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern bool ContainKeys(
                    [In()]
                    [MarshalAs(UnmanagedType.BStr)]
                    string Key);
        
        /// <summary>
        /// The target is marshaled as an IDispatch pointer, so it must be a COM-visible object. The
        /// bool comes back as a VARIANT_BOOL that the runtime converts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(110)]
        public virtual extern bool CheckCellEvent(
                    [In()]
                    enEventType EventType, 
                    
                    [In()]
                    [MarshalAs(UnmanagedType.IDispatch)]
                    object pdispTarget);
    }
    
    [Guid("21193BD9-E22E-4080-BAC7-9C0EB5379084")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComImportAttribute()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CellEventPropertyClass : ICellEventProperty, CellEventProperty
    {
        
        /// <summary>
        /// The target crosses as IDispatch, as it does in CheckCellEvent, and the bool result is
        /// converted from a VARIANT_BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(110)]
        public virtual extern bool EventHitTest(
                    [In()]
                    [MarshalAs(UnmanagedType.IDispatch)]
                    object pdispTarget);
        
        /// <summary>
        /// Takes the same IDispatch target as EventHitTest. The values of the int result are
        /// defined by the COM server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(111)]
        public virtual extern int EventAction(
                    [In()]
                    [MarshalAs(UnmanagedType.IDispatch)]
                    object pdispTarget);
    }
}
