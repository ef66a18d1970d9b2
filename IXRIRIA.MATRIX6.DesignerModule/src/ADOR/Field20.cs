/*
 * Declares the COM-imported base field interface, which exposes only Value. Dispatch id 0 together
 * with DefaultMember makes Value the default member, marshalled as a VARIANT in both directions.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ADOR
{
	[ComImport, DefaultMember("Value"), TypeIdentifier, Guid("0000054C-0000-0010-8000-00AA006D2EA4")]
	public interface Field20 : _ADO
	{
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
