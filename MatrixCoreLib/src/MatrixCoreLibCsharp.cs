/*
 * Bridges COM event interfaces to .NET delegates: each helper class implements one event
 * interface, and each of its event methods forwards its arguments unchanged to the matching
 * delegate field, or returns without doing anything when that field is null. The helpers share no
 * state with one another. Each holds a public cookie field and its delegate fields, all of which
 * the internal constructor clears, so code elsewhere in the assembly must assign the delegates
 * before events reach a handler.
 */
namespace MatrixCoreLib
{
	/// <summary>
	/// FHidden hides the class in type library browsers, and ClassInterfaceType.None makes COM see
	/// only the implemented event interface, with no generated class interface; every helper below
	/// carries these same two attributes.
	/// </summary>
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed class _IMTXEncoderEvents_SinkHelper : _IMTXEncoderEvents
	{
		/// <summary>
		/// Set to 0 by the constructor; no code in these classes reads or changes it afterwards, so
		/// any other value comes from the code that owns the helper.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Being internal, only code inside this assembly can create a sink; this helper has no
		/// delegate fields, so the cookie is all it initialises.
		/// </summary>
		internal _IMTXEncoderEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
		}
	}

	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed class _IDataLoaderEvents_SinkHelper : _IDataLoaderEvents
	{
		/// <summary>
		/// While this is null, load-complete events are dropped without any error.
		/// </summary>
		public _IDataLoaderEvents_OnLoadCompleteEventHandler m_OnLoadCompleteDelegate;

		public int m_dwCookie;

		/// <summary>
		/// Passes the load type, result code and node through untouched, performing no check on the
		/// result code.
		/// </summary>
		public void OnLoadComplete(MatrixCoreLib.enLoadType loadType, int result, MatrixCoreLib.NodeItem node)
		{
			if (this.m_OnLoadCompleteDelegate != null)
			{
				this.m_OnLoadCompleteDelegate(loadType, result, node);
				return;
			}
		}

		internal _IDataLoaderEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_OnLoadCompleteDelegate = null;
		}
	}

	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	public sealed class _IConnectionEvents_SinkHelper : _IConnectionEvents
	{
		/// <summary>
		/// Each of the two delegates is invoked separately, so one may be set without the other.
		/// </summary>
		public _IConnectionEvents_OnExecuteCompleteEventHandler m_OnExecuteCompleteDelegate;

		public _IConnectionEvents_OnStatusChangeEventHandler m_OnStatusChangeDelegate;

		public int m_dwCookie;

		/// <summary>
		/// The request and context objects are forwarded as they arrive, with no cast or check.
		/// </summary>
		public void OnExecuteComplete(MatrixCoreLib.enRequestType requestType, object request, int result, object context)
		{
			if (this.m_OnExecuteCompleteDelegate != null)
			{
				this.m_OnExecuteCompleteDelegate(requestType, request, result, context);
				return;
			}
		}

		/// <summary>
		/// Runs only m_OnStatusChangeDelegate and never touches the execute-complete delegate.
		/// </summary>
		public void OnStatusChange(MatrixCoreLib.enRequestType requestType, MatrixCoreLib.StatusInfo status, object context)
		{
			if (this.m_OnStatusChangeDelegate != null)
			{
				this.m_OnStatusChangeDelegate(requestType, status, context);
				return;
			}
		}

		internal _IConnectionEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_OnExecuteCompleteDelegate = null;
			this.m_OnStatusChangeDelegate = null;
		}
	}

	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed class _IInterfaceBrokerEvents_SinkHelper : _IInterfaceBrokerEvents
	{
		/// <summary>
		/// The only target for OnEvent; while it is null, events are ignored.
		/// </summary>
		public _IInterfaceBrokerEvents_OnEventEventHandler m_OnEventDelegate;

		public int m_dwCookie;

		/// <summary>
		/// Event id, code and data are handed over in the same order they arrive.
		/// </summary>
		public void OnEvent(int eventId, int eventCode, object data)
		{
			if (this.m_OnEventDelegate != null)
			{
				this.m_OnEventDelegate(eventId, eventCode, data);
				return;
			}
		}

		internal _IInterfaceBrokerEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_OnEventDelegate = null;
		}
	}

	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	public sealed class _ILicenseComponentEvents_SinkHelper : _ILicenseComponentEvents
	{
		/// <summary>
		/// This delegate is typed by the license service enum, not by the request enum used by the
		/// connection sink.
		/// </summary>
		public _ILicenseComponentEvents_OnExecuteCompleteEventHandler m_OnExecuteCompleteDelegate;

		public int m_dwCookie;

		public void OnExecuteComplete(MatrixCoreLib.enLicenseServiceType serviceType, object request, int result, object context)
		{
			if (this.m_OnExecuteCompleteDelegate != null)
			{
				this.m_OnExecuteCompleteDelegate(serviceType, request, result, context);
				return;
			}
		}

		internal _ILicenseComponentEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_OnExecuteCompleteDelegate = null;
		}
	}

	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed class _IRefreshComponentEvents_SinkHelper : _IRefreshComponentEvents
	{
		/// <summary>
		/// Each of the three delegates is checked on its own, so any subset of the three can be
		/// hooked up.
		/// </summary>
		public _IRefreshComponentEvents_OnRefreshCompleteEventHandler m_OnRefreshCompleteDelegate;

		public _IRefreshComponentEvents_OnStatusChangeEventHandler m_OnStatusChangeDelegate;

		public _IRefreshComponentEvents_OnRefreshStartEventHandler m_OnRefreshStartDelegate;

		public int m_dwCookie;

		public void OnRefreshComplete(MatrixCoreLib.enRequestType requestType, object request, int result, object context)
		{
			if (this.m_OnRefreshCompleteDelegate != null)
			{
				this.m_OnRefreshCompleteDelegate(requestType, request, result, context);
				return;
			}
		}

		public void OnStatusChange(MatrixCoreLib.enRequestType requestType, MatrixCoreLib.StatusInfo status, object context)
		{
			if (this.m_OnStatusChangeDelegate != null)
			{
				this.m_OnStatusChangeDelegate(requestType, status, context);
				return;
			}
		}

		/// <summary>
		/// The name is forwarded as is, whether or not it is null or empty.
		/// </summary>
		public void OnRefreshStart(string name)
		{
			if (this.m_OnRefreshStartDelegate != null)
			{
				this.m_OnRefreshStartDelegate(name);
				return;
			}
		}

		/// <summary>
		/// All three delegates begin as null, so no refresh event reaches a handler until one is
		/// assigned.
		/// </summary>
		internal _IRefreshComponentEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_OnRefreshCompleteDelegate = null;
			this.m_OnStatusChangeDelegate = null;
			this.m_OnRefreshStartDelegate = null;
		}
	}
}
