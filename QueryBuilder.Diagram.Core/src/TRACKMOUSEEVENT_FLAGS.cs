/*
 * Win32 TrackMouseEvent request bits, combinable through the Flags attribute.
 */
namespace QueryBuilder.Diagram.Core
{	
	[System.Flags]
	internal enum TRACKMOUSEEVENT_FLAGS : uint
	{
		TME_HOVER = 0x00000001,
		TME_LEAVE = 0x00000002,
		TME_QUERY = 0x40000000,
		TME_CANCEL = 0x80000000
	}
}
