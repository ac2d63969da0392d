/*
 * Extends WebClient so that each request it creates gets a caller-set timeout in milliseconds.
 */
using System;
using System.Net;
using System.Runtime.CompilerServices;

namespace CalnoVik.Utilities
{
public class WebClientEx : WebClient
{
	private int _Timeout;

	public int Timeout
	{
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		get
		{
			return this._Timeout;
		}
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		set
		{
			this._Timeout = value;
		}
	}

	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	protected override WebRequest GetWebRequest(Uri address)
	{
		WebRequest webRequest = base.GetWebRequest(address);
		// If Timeout was never set, _Timeout is 0 and that value is applied unchanged.
		webRequest.Timeout = this._Timeout;
		return webRequest;
	}
}
}
