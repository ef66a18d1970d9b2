/*
 * Declares two imported COM dual interfaces that let managed code call a COM component. They have
 * no managed bodies: ComImport together with InternalCall makes the runtime route each call
 * through a runtime callable wrapper, either to the object's vtable or to IDispatch.
 * IExecuteProperty has 25 read-write properties of bool, int, double, string and enum type, plus
 * Serialize (returns a BSTR) and DeSerialize (takes one, returns an int). IInterfaceBroker has ten
 * methods, starting with Initialize, which takes an IDispatch. Its other methods pass strings as
 * BSTR, integers as I4 and object arguments as VARIANT. In both interfaces, member order fixes the
 * vtable slots and each DISPID fixes late-bound lookup.
 */
namespace MatrixCoreLib
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IExecuteProperty インターフェイスです。
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("7CDB8AC5-2551-4A1D-975F-F0954FD9CE04")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible)]
    public interface IExecuteProperty {
        
        /// <summary>
        /// EnableParamBinding プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        bool EnableParamBinding {
            // The property and both accessors carry DISPID 1. IDispatch::Invoke tells the getter
            // from the setter by DISPATCH_PROPERTYGET versus DISPATCH_PROPERTYPUT, so a late-bound
            // read or write reaches the same member id. For early-bound calls, IUnknown's three
            // slots and IDispatch's four come first, so this getter sits at vtable slot 7
            // (0-based).
            [System.Runtime.InteropServices.DispId(1)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // A bool in a COM interface marshals by default as VARIANT_BOOL, so true crosses as -1
            // and false as 0. The In attribute makes the value travel only toward the COM object;
            // nothing is copied back into the caller's variable.
            [System.Runtime.InteropServices.DispId(1)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// ASyncMode プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        enAsyncMode ASyncMode {
            // Each property takes two slots in the order its accessors are written. Following
            // EnableParamBinding's slots 7 and 8, this getter takes slot 9 and the setter slot 10.
            [System.Runtime.InteropServices.DispId(2)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // An enum value crosses as its underlying integer. Nothing here checks that the value
            // is a defined member of enAsyncMode, so any integer cast to that type is passed
            // through unchanged.
            [System.Runtime.InteropServices.DispId(2)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// AlertMessageSec プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        int AlertMessageSec {
            // The int is a 32-bit signed I4. The interface places no range on it, so zero or
            // negative values reach the COM object exactly as given.
            [System.Runtime.InteropServices.DispId(3)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // No PreserveSig is declared, so a failing HRESULT from the put accessor is turned
            // into a managed exception. Assigning this property, like any property here, can
            // therefore throw.
            [System.Runtime.InteropServices.DispId(3)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// AlertMessage プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        string AlertMessage {
            // The BSTR returned by the COM object is copied into a managed string, and the
            // marshaler then frees the BSTR, so callers never release it themselves.
            [System.Runtime.InteropServices.DispId(4)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // A null managed string goes out as a null BSTR and an empty string as a zero-length
            // BSTR. The two are distinct values at the COM boundary.
            [System.Runtime.InteropServices.DispId(4)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// LastStartTime プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        double LastStartTime {
            // A double crosses as an 8-byte R8 value bit for bit, with no conversion in either
            // direction.
            [System.Runtime.InteropServices.DispId(5)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The property is writable, so it holds whatever the caller assigns. The marshaler
            // does not validate doubles, so NaN or infinity passes through as well.
            [System.Runtime.InteropServices.DispId(5)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// LastEndTime プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        double LastEndTime {
            // Late-bound clients that resolved DISPID 6 by name and cached it rely on the number
            // staying the same. Renumbering it would send their calls to a different member or to
            // none.
            [System.Runtime.InteropServices.DispId(6)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter's DispId must match the property's DispId of 6. Otherwise the put would
            // be exposed under a different member id than the get.
            [System.Runtime.InteropServices.DispId(6)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// LastElapsedTime プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        double LastElapsedTime {
            // This is a separate stored property with DISPID 7. The interface does not compute it
            // from LastStartTime or LastEndTime.
            [System.Runtime.InteropServices.DispId(7)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Like every setter here, it uses DISPATCH_PROPERTYPUT with the property's own DISPID,
            // so a late-bound assignment and an early-bound call reach the same member.
            [System.Runtime.InteropServices.DispId(7)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// LastExecuteTimeCell プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        string LastExecuteTimeCell {
            // The string result is marshaled as a BSTR. Its content is whatever the COM object
            // returns; this layer does not parse it.
            [System.Runtime.InteropServices.DispId(8)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The string crosses unchanged as a BSTR, so any format the value must follow is
            // enforced only by the COM object, if at all.
            [System.Runtime.InteropServices.DispId(8)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// ActiveRefresh プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        bool ActiveRefresh {
            // The name differs from the next property's by only a few letters, yet the two are
            // separate members: DISPIDs 9 and 10, and vtable slots 23 and 25 for their getters.
            [System.Runtime.InteropServices.DispId(9)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The bool is converted to VARIANT_BOOL on the way out (true becomes -1).
            [System.Runtime.InteropServices.DispId(9)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// ActivateRefresh プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        bool ActivateRefresh {
            // This getter uses DISPID 10 and is the tenth property, so its slot pair is 25 and 26.
            [System.Runtime.InteropServices.DispId(10)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Swapping this property's position with ActiveRefresh would leave the DISPIDs intact,
            // but early-bound callers would then call each other's slots.
            [System.Runtime.InteropServices.DispId(10)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// RefreshList プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        string RefreshList {
            // The list is a single BSTR rather than an array. Any separators or structure inside
            // it are interpreted only by the COM side.
            [System.Runtime.InteropServices.DispId(11)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The In attribute means the string is only sent, never written back. Changes the COM
            // object makes to its own copy do not appear in the caller's variable.
            [System.Runtime.InteropServices.DispId(11)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// BeforeMacro プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        string BeforeMacro {
            // This getter uses DISPID 12. The value is an opaque BSTR to this layer and is
            // returned as a fresh managed string on every read.
            [System.Runtime.InteropServices.DispId(12)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Because each read creates a new managed string, comparing two reads by reference is
            // not meaningful; compare them by value.
            [System.Runtime.InteropServices.DispId(12)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// AfterMacro プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        string AfterMacro {
            // This getter uses DISPID 13 and follows BeforeMacro directly, keeping the two string
            // properties in adjacent slot pairs 31–32 and 33–34.
            [System.Runtime.InteropServices.DispId(13)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The string is sent as a BSTR allocated by the marshaler for the duration of the call
            // and released afterwards.
            [System.Runtime.InteropServices.DispId(13)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// DeleteMissingItem プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        bool DeleteMissingItem {
            // This getter uses DISPID 14. The VARIANT_BOOL received from COM is converted to a
            // managed bool, with 0 becoming false.
            [System.Runtime.InteropServices.DispId(14)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The put is a separate vtable call from the get. Reading the property right after
            // setting it makes two round trips to the COM object.
            [System.Runtime.InteropServices.DispId(14)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// EnableInputDialog プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        bool EnableInputDialog {
            // This getter uses DISPID 15, the fifteenth property, so its getter occupies slot 35.
            [System.Runtime.InteropServices.DispId(15)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Only the VARIANT_BOOL values -1 and 0 are produced from a managed bool, so the COM
            // side never receives any other integer from this setter.
            [System.Runtime.InteropServices.DispId(15)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// RowCount プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        int RowCount {
            // The int is 32-bit. The interface sets no minimum or maximum, so negative or zero
            // counts are sent as they are.
            [System.Runtime.InteropServices.DispId(16)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter uses DISPID 16. A late-bound write such as obj.RowCount = 10 becomes
            // Invoke(16, DISPATCH_PROPERTYPUT) with an I4 argument of 10.
            [System.Runtime.InteropServices.DispId(16)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// ColumnCount プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        int ColumnCount {
            // This getter uses DISPID 17. It is an independent int; nothing in the interface ties
            // it to RowCount.
            [System.Runtime.InteropServices.DispId(17)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Values above Int32.MaxValue cannot be expressed through this setter, because the
            // parameter is a 32-bit int.
            [System.Runtime.InteropServices.DispId(17)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// WriteCount プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        int WriteCount {
            // This getter uses DISPID 18, the eighteenth property, so its getter is at slot 41.
            [System.Runtime.InteropServices.DispId(18)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter is writable like the other counts. The interface does not keep it in step
            // with RowCount or ColumnCount.
            [System.Runtime.InteropServices.DispId(18)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// OutputDataType プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        enOutputDataType OutputDataType {
            // This getter uses DISPID 19. The enum is returned as its underlying integer, so a
            // value outside enOutputDataType's named members still arrives without error.
            [System.Runtime.InteropServices.DispId(19)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Nothing checks the enum value before it crosses. Casting an undefined integer to
            // enOutputDataType and assigning it sends that integer as is.
            [System.Runtime.InteropServices.DispId(19)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// SupportRecordset プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        bool SupportRecordset {
            // This getter uses DISPID 20, the last of the first contiguous block of DISPIDs. The
            // twentieth property's getter sits at slot 45.
            [System.Runtime.InteropServices.DispId(20)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter takes slot 46, so Serialize follows at slot 47 and DeSerialize at slot
            // 48.
            [System.Runtime.InteropServices.DispId(20)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Serialize メソッド
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(110)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string Serialize();
        
        /// <summary>
        /// DeSerialize メソッド
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(111)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int DeSerialize([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string XMLString);
        
        /// <summary>
        /// ListSplitRowCount プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(112)]
        int ListSplitRowCount {
            // The DISPID resumes at 112, after Serialize (110) and DeSerialize (111), leaving
            // 21–109 unused in this interface. Because the two methods take slots 47 and 48, this
            // getter is at vtable slot 49.
            [System.Runtime.InteropServices.DispId(112)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter is at slot 50. Inserting any member before this point would shift every
            // later slot by one or more.
            [System.Runtime.InteropServices.DispId(112)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// LimitMemorySize プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(113)]
        int LimitMemorySize {
            // This getter uses DISPID 113 and returns a 32-bit int. The interface does not state a
            // unit, and none can be assumed from the type.
            [System.Runtime.InteropServices.DispId(113)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // A value above Int32.MaxValue cannot be passed, and negative values are not rejected
            // before the call.
            [System.Runtime.InteropServices.DispId(113)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// AutoCalculation プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(114)]
        bool AutoCalculation {
            // This getter uses DISPID 114. The VARIANT_BOOL from COM is mapped back to a managed
            // bool.
            [System.Runtime.InteropServices.DispId(114)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter is at slot 54, the twenty-fourth member pair counting Serialize and
            // DeSerialize as single slots.
            [System.Runtime.InteropServices.DispId(114)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// HybridPivot プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(115)]
        bool HybridPivot {
            // This getter uses DISPID 115 and sits at slot 55.
            [System.Runtime.InteropServices.DispId(115)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The bool crosses as VARIANT_BOOL, like every other bool property in this interface.
            [System.Runtime.InteropServices.DispId(115)]
            [param: System.Runtime.InteropServices.In()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// PivotHashCode プロパティ
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(116)]
        string PivotHashCode {
            // This getter uses DISPID 116, the last member of IExecuteProperty, at slot 57. The
            // string is an opaque BSTR to this layer; it is not computed here.
            [System.Runtime.InteropServices.DispId(116)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // This setter takes slot 58. New members can be added only after this property if
            // existing early-bound callers are to keep their slots.
            [System.Runtime.InteropServices.DispId(116)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
    }
    
    /// <summary>
    /// IInterfaceBroker インターフェイスです。
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("255DF280-D52F-46AA-807E-8EDD2937D8B9")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible)]
    public interface IInterfaceBroker {
        
        /// <summary>
        /// Initialize メソッド
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int Initialize([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object xlApplication);
        
        /// <summary>
        /// PrintPreview メソッド
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PrintPreview();
        
        /// <summary>
        /// PrintOut メソッド
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PrintOut();
        
        /// <summary>
        /// RefreshData メソッド
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int RefreshData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strTargetSheetname, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strParam);
        
        /// <summary>
        /// MessageSend メソッド
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int MessageSend([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] int messageID, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strParam, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varParam);
        
        /// <summary>
        /// SetStatusInfo メソッド
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetStatusInfo([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] int progressCode, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string detail, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] int step, [System.Runtime.InteropServices.InAttribute()] bool isShow, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] int attribute2);
        
        /// <summary>
        /// RaiseEvent メソッド
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RaiseEvent([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] int eventID, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] int wParam, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object lParam);
        
        /// <summary>
        /// MarshallObject メソッド
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string MarshallObject([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pObject);
        
        /// <summary>
        /// UnMarshallObject メソッド
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object UnMarshallObject([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strObject);
        
        /// <summary>
        /// MessageSendControlID メソッド
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int MessageSendControlID([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string controlID, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] int messageID, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strParam, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varParam);
    }
}
