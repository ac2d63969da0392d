/*
 * Wraps System.Net calls for downloading files, fetching text over HTTP GET, HTTP POST and FTP,
 * resolving host names, reading the default proxy and summing interface byte counters. Most
 * methods catch exceptions and report failure as an empty string, false or zero, so callers cannot
 * tell an error from an empty reply. Download, GetProxy and the request setup in GetPOST and
 * FTPRequest sit outside any try block. GetHTTP(Uri, int) is the core of the GET path: the
 * one-argument overload, the thread wrapper and AsyncGetHTTP all funnel into it, and AsyncGetHTTP
 * discards the body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace CalnoVik.Utilities
{
internal sealed class NetUtils
{
	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static void Download(string url, string path)
	{
		using (WebClient webClient = new WebClient())
		{
			webClient.DownloadFile(url, path);
		}
	}

	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static string GetHTTP(Uri httpUri)
	{
		// Uses a 60000 ms (60 s) timeout.
		return GetHTTP(httpUri, 60000);
	}

	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static string GetHTTP(Uri httpUri, int timeOut)
	{
		string result = "";
		try
		{
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(httpUri);
			httpWebRequest.Method = "GET";
			httpWebRequest.Accept = "*/*";
			httpWebRequest.AllowAutoRedirect = true;
			// The User-Agent embeds the running OS version and the executing assembly's version.
			httpWebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 5.01; Windows NT " + Environment.OSVersion.Version.ToString() + "; " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + ")";
			httpWebRequest.ContentType = "application/x-www-form-urlencoded";
			// A zero or negative timeout falls back to 60000 ms, e.g. 0 becomes 60000 while 5000
			// is kept.
			httpWebRequest.Timeout = ((timeOut > 0) ? timeOut : 60000);
			try
			{
				HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
				// The body is read only when HaveResponse is true; otherwise result stays empty.
				if (httpWebRequest.HaveResponse)
				{
					// On a 301 or 302 status the Location header is followed through the
					// one-argument overload, so the follow-up request uses the 60000 ms default
					// rather than timeOut.
					if (httpWebResponse.StatusCode == HttpStatusCode.Found || httpWebResponse.StatusCode == HttpStatusCode.Found || httpWebResponse.StatusCode == HttpStatusCode.MovedPermanently || httpWebResponse.StatusCode == HttpStatusCode.MovedPermanently)
					{
						WebHeaderCollection headers = httpWebResponse.Headers;
						httpWebResponse.Close();
						return GetHTTP(new Uri(headers["Location"]));
					}
					using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
					{
						result = streamReader.ReadToEnd();
						streamReader.Close();
					}
				}
				httpWebResponse.Close();
			}
			catch
			{
				// GetResponse throws WebException for error statuses such as 404 or 500, so these
				// also end up as an empty string.
				result = "";
			}
		}
		catch
		{
		}
		return result;
	}

	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static void GetHTTP_Wrapper(object url)
	{
		// The cast is needed because ParameterizedThreadStart passes an object; the fetched text
		// is discarded.
		GetHTTP((Uri)url);
	}

	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static void AsyncGetHTTP(Uri url)
	{
		// The request runs on a background thread that does not keep the process alive at exit; no
		// result or error reaches the caller.
		new Thread(new ParameterizedThreadStart(GetHTTP_Wrapper))
		{
			Name = "NetUtils.GetHTTP_Wrapper()",
			IsBackground = true
		}.Start(url);
	}

	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static string GetPOST(Uri url, Dictionary<string, string> PostData, int timeOut)
	{
		string result = "";
		HttpWebRequest httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
		httpWebRequest.Method = "POST";
		httpWebRequest.ContentType = "application/x-www-form-urlencoded";
		httpWebRequest.Accept = "*/*";
		httpWebRequest.AllowAutoRedirect = true;
		httpWebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 5.01; Windows NT 5.0)";
		// Timeouts under 1000 ms are replaced by 30000, e.g. 500 becomes 30000 while 1500 is kept.
		httpWebRequest.Timeout = ((timeOut < 1000) ? 30000 : timeOut);
		try
		{
			StringBuilder stringBuilder = new StringBuilder();
			using (Dictionary<string, string>.Enumerator enumerator = PostData.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, string> keyValuePair = enumerator.Current;
					// Pairs are URL-encoded and appended, e.g. {a:1, b:"x y"} gives "a=1&b=x+y&"
					// before trimming.
					stringBuilder.Append(WebUtility.UrlEncode(keyValuePair.Key) + "=" + WebUtility.UrlEncode(keyValuePair.Value) + "&");
				}
			}
			// With empty PostData the body is empty and ContentLength becomes 0.
			if (stringBuilder.ToString().EndsWith("&"))
			{
				stringBuilder.Remove(stringBuilder.Length - 1, 1);
			}
			byte[] bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
			// ContentLength is set from the encoded byte count before the request stream is
			// opened.
			httpWebRequest.ContentLength = bytes.Length;
			using (System.IO.Stream requestStream = httpWebRequest.GetRequestStream())
			{
				requestStream.Write(bytes, 0, bytes.Length);
			}
			using (HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse)
			{
				using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
				{
					result = streamReader.ReadToEnd();
				}
			}
		}
		catch
		{
			result = "";
		}
		return result;
	}

	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static string FTPRequest(Uri ftpUri)
	{
		string result = "";
		FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(ftpUri);
		// FtpWebRequest's default method downloads the file at ftpUri, and its text is returned.
		ftpWebRequest.Timeout = 30000;
		try
		{
			FtpWebResponse ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
			using (StreamReader streamReader = new StreamReader(ftpWebResponse.GetResponseStream()))
			{
				result = streamReader.ReadToEnd();
				streamReader.Close();
			}
			ftpWebResponse.Close();
			return result;
		}
		catch
		{
			return "";
		}
	}

	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static string GetHost(string serverName)
	{
		try
		{
			// An empty name yields an empty string, and "." yields the local machine name.
			if (serverName == "")
			{
				return "";
			}
			if (serverName == ".")
			{
				return Environment.MachineName;
			}
			string hostName = Dns.GetHostEntry(serverName).HostName;
			// An empty string is returned when DNS gives back the same name, so a non-empty result
			// means a different name was resolved, e.g. "srv" to "srv.example.com".
			if (serverName == hostName)
			{
				return "";
			}
			return hostName;
		}
		catch
		{
		}
		return "";
	}

	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static bool HasProxy()
	{
		try
		{
			// Any exception, such as a null proxy Address, is caught and gives false.
			if (string.IsNullOrEmpty(NetUtils.GetProxy().Address.ToString()))
			{
				return false;
			}
			return true;
		}
		catch
		{
		}
		return false;
	}

	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static WebProxy GetProxy()
	{
		return WebProxy.GetDefaultProxy();
	}

	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static bool ValidateHost(string host2Validate)
	{
		bool result = false;
		try
		{
			// Returns true when DNS resolution succeeds and false on any exception, including an
			// unresolvable name.
			Dns.GetHostEntry(host2Validate);
			result = true;
		}
		catch
		{
			result = false;
		}
		return result;
	}

	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static bool IsConnectedToNetwork()
	{
		bool result = false;
		try
		{
			// The native check runs only when the managed API reports a network; the returned
			// connection-state flags are not used, and errors are logged and give false.
			if (NetworkInterface.GetIsNetworkAvailable())
			{
				NativeMethods.InternetConnectionState internetConnectionState = default(NativeMethods.InternetConnectionState);
				result = NativeMethods.InternetGetConnectedState(ref internetConnectionState, 0);
			}
		}
		catch (Exception ex)
		{
			Program.LogError("Error NetUtil.IsConnectedToNetwork()", "", "", ex);
		}
		return result;
	}

	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	internal static void GetNetworkByteCounts(out long bytesSent, out long bytesReceived)
	{
		// The out values are zeroed first so they are defined even on the early return.
		bytesSent = 0L;
		bytesReceived = 0L;
		try
		{
			if (!NetworkInterface.GetIsNetworkAvailable())
			{
				return;
			}
			NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
			// Only IPv4 statistics are summed across every interface returned; an exception
			// partway through leaves partial sums.
			foreach (NetworkInterface networkInterface in allNetworkInterfaces)
			{
				bytesSent += networkInterface.GetIPv4Statistics().BytesSent;
				bytesReceived += networkInterface.GetIPv4Statistics().BytesReceived;
			}
		}
		catch
		{
		}
	}
}
}
