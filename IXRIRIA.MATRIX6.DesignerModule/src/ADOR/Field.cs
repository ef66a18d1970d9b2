/*
 * Declares a COM-imported interface that extends Field20 with a read-only Name. Member calls go
 * through COM interop, and Name is marshalled as a BSTR.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ADOR
{
	[ComImport, TypeIdentifier, Guid("00000569-0000-0010-8000-00AA006D2EA4"), DefaultMember("Value")]
	public interface Field : Field20
	{
		[DispId(1100)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1100)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// Dispatch id 0 keeps Value the default member, marshalled as a VARIANT.
		/// </summary>
		[DispId(0)]
		object Value
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}
	}
}
