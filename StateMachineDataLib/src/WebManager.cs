/*
 * Keeps a list of pending WebRequest objects. Request adds one to the list. OnUpdate is called
 * repeatedly; it polls each request, then runs the callbacks they queued, then drops the requests
 * that have finished.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using InterfacesLib;

namespace StateMachineDataLib
{
	public class WebManager
	{
		readonly List<WebRequest> WebRequestList = new List<WebRequest>();
		readonly LogMessager LogMessager;

		public WebManager(LogMessager logMessager)
		{
			this.LogMessager = logMessager;
		}

		public void Request(string url, Dictionary<string,string> paramList, WebRequestType requestType, Action<string,bool> onReceiveAction)
		{
			this.WebRequestList.Add(new WebRequest(url,paramList,requestType,this.LogMessager,onReceiveAction));
		}

		public void OnUpdate()
		{
			// Callbacks run only after the foreach loop ends, so a callback that calls Request
			// does not change the list while it is being enumerated.
			Queue<Action> queue = null;

			foreach(WebRequest webRequest in this.WebRequestList)
				webRequest.OnUpdate(ref queue);

			if(queue!=null)
				foreach(Action action in queue)
					action();

			this.WebRequestList.RemoveAll(webRequest => webRequest.IsDone);
		}

	}
}
