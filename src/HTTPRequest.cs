using System;
using System.IO;
using System.Net;
using UnityEngine;

/// <summary>
/// Blocking GET that reuses the first Set-Cookie it receives on every later request.
/// </summary>
public class HTTPRequest
{
	static string cookie;

	public static string getResponse (string url)
	{
		try{

		HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create (url);
		// Timeout in milliseconds, here 20 seconds.
		webRequest.Timeout = 20 * 1000;

		if(!string.IsNullOrEmpty(cookie)){
			webRequest.Headers.Add("Cookie: "+cookie);
		}

		HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse ();
			
		// The first cookie set is kept, so later Set-Cookie headers are ignored; an answer that sets
		// none (an empty header) leaves it to a later one.
		if(string.IsNullOrEmpty(cookie)){
			cookie = webResponse.GetResponseHeader("Set-Cookie");
		}

		StreamReader responseReader = new StreamReader (webResponse.GetResponseStream ());
		string responseData = responseReader.ReadToEnd ();

		responseReader.Close ();
		webResponse.Close ();

		return responseData;
		}catch(System.Exception){}
		return null;

	}
}
