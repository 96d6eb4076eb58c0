/*
 * Runs GET and POST requests through Unity's WWW and calls back when each one finishes. Both Add
 * methods append the IMEI, app version, qd=0 and the current UserInfo.Lxt token to the URL, then
 * key the request by that full URL. A call for a URL whose request is still loading, or has
 * finished but not yet been handed to its callbacks, joins that request. Once per frame, Update
 * invokes every success or every error callback of each finished request, exactly once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 网络管理器
/// </summary>
[AddComponentMenu("NGUI/UI/HttpManager")]
public class  HttpManager:MonoBehaviour
{	
	/// <summary>
	/// Finished requests stay here, marked bHasDeal once their callbacks ran, until the same URL is
	/// requested again.
	/// </summary>
	private Dictionary<string, WWWRequest> m_WWWMap = new Dictionary<string, WWWRequest>();	
	/// <summary>
	/// A per-frame copy of the map that Update iterates, cleared at the end of each frame.
	/// </summary>
	private Dictionary<string, WWWRequest> m_WWWMap_temp = new Dictionary<string, WWWRequest>();	
	int count = 1;
	
	/// <summary>
	/// POST 请求的键值对
	/// </summary>
	public  class WWWRequest
	{
		public WWWRequest()
		{
		}
		
		public WWWRequest(string url, DownFinishDelegate cbFun,HttpErrorDelegate errFun,object customParam = null)
		{
			requestURl = url;
			calbackFun = new DownFinishDelegate(cbFun);
			errorFun = new HttpErrorDelegate(errFun);
			wwwObject = new WWW(url);
			customParams.Add(customParam);
		}
		
		public WWWRequest(string url, WWWForm form, DownFinishDelegate cbFun,HttpErrorDelegate errFun,object customParam = null)
		{
			requestURl = url;
			calbackFun = new DownFinishDelegate(cbFun);
			errorFun = new HttpErrorDelegate(errFun);
			wwwObject = new WWW(url, form);
			customParams.Add(customParam);
		}
		
		public string requestURl;
		public DownFinishDelegate calbackFun;
		public HttpErrorDelegate errorFun;
		public WWW wwwObject;
		public bool bHasDeal;
		
		/// <summary>
		/// One entry per joined callback, in the order added, so Update can give callback j its own
		/// parameter.
		/// </summary>
		public List<object> customParams = new List<object>();
	}
	
	public class RequestList
	{
		public RequestList(string url, WWWRequest wwwRequest)
		{
			_url = url;
			_wwwRequest = wwwRequest;
		}
		public string _url { get; set;}
		public WWWRequest _wwwRequest{ get; set;}
	}
	
	public delegate void DownFinishDelegate(WWW wwwObj, object customParam);
	public delegate void HttpErrorDelegate(WWW www);
	
	public  void AddDownRequest(string url, DownFinishDelegate callBackFun,HttpErrorDelegate errFun,  object customParam = null)
	{
		if (url != string.Empty)
		{
			string str = "imei=" + DeviceManager.IMEI()+ "&softvs=" + DeviceManager.appVersion+"&qd=0&lxt=" + BubbleGame.Scripts.View.UserInfo.Lxt;
            
            url = url.Replace("&amp;", "&");
            if (url.Contains("lxt="))
            {
                url = System.Text.RegularExpressions.Regex.Replace(url, @"lxt=[0-9a-zA-Z]*(&|$)", string.Empty);
            }
            //避免&&
            if (url.Contains("&"))
            {
                url = System.Text.RegularExpressions.Regex.Replace(url, @"&{2,}", "&");
            }
            //避免最后一个字符为？或者&
            url = System.Text.RegularExpressions.Regex.Replace(url, @"(\?|&)$", string.Empty);
			url += url.IndexOf ("?", StringComparison.Ordinal) < 0 ? "?" + str : "&" + str;
			
			if(!m_WWWMap.ContainsKey(url))
			{
			    m_WWWMap.Add(url, new WWWRequest(url, callBackFun, errFun, customParam));
            }
            else
            {
                // If the same URL has not been handed to its callbacks yet, this caller's callback,
                // error handler and parameter join that request. Once it has, it is replaced by a
                // fresh request.
                if (!m_WWWMap[url].bHasDeal)
                {
                    m_WWWMap[url].calbackFun += callBackFun;
                    m_WWWMap[url].errorFun += errFun;
                    m_WWWMap[url].customParams.Add(customParam);
                }
                else
                {
                    m_WWWMap.Remove(url);
                    m_WWWMap.Add(url, new WWWRequest(url, callBackFun, errFun, customParam));
                }
            }
            
		}	
	}
	
 
	public  void AddFormRequest(string url, WWWForm form,DownFinishDelegate callBackFun,HttpErrorDelegate errFun,  object customParam = null)
	{
		if (url != string.Empty)
		{
			string str = "imei=" + DeviceManager.IMEI()+ "&softvs=" + DeviceManager.appVersion+"&qd=0&lxt=" + BubbleGame.Scripts.View.UserInfo.Lxt;
            
            url = url.Replace("&amp;", "&");
            if (url.Contains("lxt="))
            {
                url = System.Text.RegularExpressions.Regex.Replace(url, @"lxt=[0-9a-zA-Z]*(&|$)", string.Empty);
            }
            //避免&&
            if (url.Contains("&"))
            {
                url = System.Text.RegularExpressions.Regex.Replace(url, @"&{2,}", "&");
            }
            //避免最后一个字符为？或者&
            url = System.Text.RegularExpressions.Regex.Replace(url, @"(\?|&)$", string.Empty);
			url += url.IndexOf ("?", StringComparison.Ordinal) < 0 ? "?" + str : "&" + str;
			
			// The form is not part of the key, so a call that joins a running request adds only
			// its callbacks and its form is not sent.
			if(!m_WWWMap.ContainsKey(url))				
                m_WWWMap.Add(url, new WWWRequest(url, form, callBackFun, errFun, customParam));
            else
            {
                if (!m_WWWMap[url].bHasDeal)
                {
                    m_WWWMap[url].calbackFun += callBackFun;
                    m_WWWMap[url].errorFun += errFun;
                    m_WWWMap[url].customParams.Add(customParam);
                }
                else
                {
                    m_WWWMap.Remove(url);
                    m_WWWMap.Add(url, new WWWRequest(url, form, callBackFun, errFun, customParam));
                }
            }
		}	
	}
	
	void Start()
	{
	
	}
	
	void Update ()
	{
		// Iterating a copy means callbacks that add requests change m_WWWMap, not the collection
		// being looped over; new requests are picked up the next frame.
		foreach (KeyValuePair<string, WWWRequest> item in m_WWWMap)
		{
			if(!m_WWWMap_temp.ContainsKey(item.Key))
			{
				m_WWWMap_temp.Add(item.Key, item.Value);
			}
		}
		
		foreach (KeyValuePair<string, WWWRequest> item in m_WWWMap_temp)
		{
			WWWRequest wwwObject = item.Value;
			if (!wwwObject.bHasDeal )
			{
				if (wwwObject.wwwObject.isDone)
				{
					if(string.IsNullOrEmpty(wwwObject.wwwObject.error))
					{
						// Delegate j gets customParams[j], since both lists grow together each
						// time a caller joins.
						Delegate[] dCalback = wwwObject.calbackFun.GetInvocationList();		
						for(int j = 0; j < dCalback.GetLength(0); j++)
						{	
							((DownFinishDelegate)dCalback[j])(wwwObject.wwwObject, wwwObject.customParams[j]);
						}
					}
					else
					{
						Delegate[] dErrorFun = wwwObject.errorFun.GetInvocationList();		
						for(int j = 0; j < dErrorFun.GetLength(0); j++)
						{	
							((HttpErrorDelegate)dErrorFun[j])(wwwObject.wwwObject);
						}
					}
					wwwObject.bHasDeal = true;
				}
			}
		}
		
		m_WWWMap_temp.Clear();
		count ++;
	}
	
	/// <summary>
	/// 把WWW请求转换为网络编码
	/// </summary>
	/// <returns>The net code.</returns>
	/// <param name="www">Www.</param>
	public static int translateNetCode(WWW www)
	{
		#region 网络请求
		// Returns 1 when no network is reachable, checked before the request's own error; 2 when
		// the request has an error; otherwise 0.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return 1;
		}
		else if(!string.IsNullOrEmpty(www.error))
		{
			return 2;
		}
		else
		{
			return 0;
		}
		#endregion
	}
}
