/*
 * Holds the module name passed to MTXTrace.WriteLog when this module logs errors.
 */
using System;

namespace IXRIRIA.Service.Progress
{
    public static class ConstantProgressService
	{
		public const string ModuleName = "IXRIRIA.Service.Progress";
	}
}
