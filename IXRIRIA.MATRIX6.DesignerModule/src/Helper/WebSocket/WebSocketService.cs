/*
 * Defines three enums with fixed numeric codes: browser kinds, command types and message types.
 * The values are not contiguous; for example, commands jump from Ping at 6 to InvokeMethod at 10,
 * and from SetProperty at 12 to UpdateScreen at 20. The aliases Connectioning, JSCall and
 * REPORT_OPEN_EVENT reuse existing values, so a switch or a ToString call cannot tell an alias
 * from the name it shares a value with.
 */
using System.Security.Principal;
using System.Security.Cryptography;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using iCANVAS.Dialog;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Web;
using Microsoft.Win32;
using IXRIRIA.MATRIX6.DesignerModule;
using IXRIRIA.MATRIX6.DesignerModule.Collection;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX.MultiLanguagePack;
using Newtonsoft.Json.Linq;

using System.Windows.Threading;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket
{
	public enum enBrowserType
	{
		IE = 0,
		Chrome = 1,
		Edge = 2,
		FireFox = 3,
		XPlatform = 4,
	}

	public enum enCommandType
	{
		Initialize = 0,
		Resize = 1,
		OpenChannel = 2,
		CloseChannel = 3,
		Prepare = 4,
		Mouse = 5,
		Ping = 6,
		InvokeMethod = 10,
		GetProperty = 11,
		SetProperty = 12,
		UpdateScreen = 20,
		HeartBit = 21,
		CanvasSize = 22,
		ErrorMessage = 23,
		Response = 24,
		CreateDesigner = 25,
		PopupViewer = 26,
		OpenNew = 27,
		Connectioning = OpenChannel,
		JSCall = InvokeMethod,
	}

	public enum enMessageType
	{
		Paint = 1,
		CreateWindow = 2,
		DestroyWindow = 3,
		ShowWindow = 4,
		HideWindow = 5,
		NullPaint = 6,
		AppEvent = 10,
		CallBack = 11,
		ErrorBrowserMax = 20,
		REPORT_OPEN_EVENT = AppEvent,
	}
}
