/*
 * Declares a COM interface that holds the settings for a database data source. These cover the
 * server, owner and login, the database type, OLE provider and character set, and the SQL texts
 * used to read, describe and bind data. It also carries an optional meta view with its XML layout,
 * and it can save or restore every setting as XML. Every member is a native call dispatched by
 * DispId, and each property's getter and setter share one id, so late-bound callers reach both
 * through that number. Strings cross the boundary as BSTRs.
 */
namespace MatrixCoreLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(0x10c0), Guid("3C5B96F2-6E9C-46EB-8368-4A585411C7A8")]
    public interface IDatabaseInfo
    {
        /// <summary>
        /// A read-only property that returns another COM object as an interface pointer, not a copy
        /// of its data.
        /// </summary>
        [DispId(1)]
        IUnitItem Info { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2)]
        string Server { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Enum-typed properties like this one marshal as plain integers, so their values must
        /// match the native enum.
        /// </summary>
        [DispId(3)]
        enLoginType LoginType { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [param: In] set; }
        [DispId(4)]
        enDBType DBType { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [param: In] set; }
        [DispId(5)]
        string Owner { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(6)]
        string UserID { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// The name is lowercase, but COM finds the member by DispId 7, so renaming it in C# would
        /// not change the call.
        /// </summary>
        [DispId(7)]
        string password { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// This flag is stored beside UserID and password, and how the native side applies it is
        /// not shown here.
        /// </summary>
        [DispId(8)]
        bool EnableCredentials { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] [param: In] set; }
        [DispId(9)]
        string CharacterSet { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(10)]
        enOleProvider OLEProvider { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] [param: In] set; }
        [DispId(11)]
        string SourceSQL { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// MetaSQL, EnableMetaView and MetaLayoutXML are separate properties, so each must be set
        /// on its own.
        /// </summary>
        [DispId(12)]
        string MetaSQL { [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(13)]
        bool EnableMetaView { [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] [param: In] set; }
        [DispId(14)]
        string MetaLayoutXML { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// BindSQL is one more SQL string, set independently of SourceSQL and MetaSQL.
        /// </summary>
        [DispId(15)]
        string BindSQL { [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Serialize and DeSerialize use DispIds 110 and 111, the same ids as in IControlSheets, so
        /// both interfaces expose XML round-tripping the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(110)] [return: MarshalAs(UnmanagedType.BStr)]
        string Serialize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(111)]
        int DeSerialize([In, MarshalAs(UnmanagedType.BStr)] string XMLString);
        /// <summary>
        /// 0x70 is 112, the id just after the serialization methods, even though the property is
        /// declared last.
        /// </summary>
        [DispId(0x70)]
        enDataSourceType SourceType { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x70)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x70)] [param: In] set; }
    }
}
