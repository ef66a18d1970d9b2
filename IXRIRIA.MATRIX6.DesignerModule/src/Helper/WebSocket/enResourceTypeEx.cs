/*
 * Numbers resource kinds contiguously from resNone at 0 to resST at 15, with no aliases, so each
 * value maps to exactly one name.
 */
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Common;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket
{
	public enum enResourceTypeEx
	{
		resNone = 0,
		resFolder = 1,
		resCategory = 2,
		resMTX = 3,
		resMTC = 4,
		resMTM = 5,
		resMTQ = 6,
		resDept = 7,
		resGroup = 8,
		resUser = 9,
		resMTMV = 10,
		resConnection = 11,
		resMTW = 12,
		resFile = 13,
		resWeb = 14,
		resST = 15,
	}
}
