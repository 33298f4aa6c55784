/*
 * Wraps one Unity WWW call. The constructor builds a POST form or a GET query string, sends it and
 * logs it. OnUpdate is polled by WebManager and waits for completion or a 5-second timeout. It
 * then queues the callback with the response text or error and a success flag, and sets IsDone.
 */
using System;
using System.Collections.Generic;
using InterfacesLib;
using UnityEngine;

namespace StateMachineDataLib
{
	public class WebRequest
	{
		readonly WWW Request;
		readonly Action<string,bool> OnReceiveAction;
		readonly LogMessager LogMessager;

		DateTime SendTime;

		public WebRequest(string url, Dictionary<string,string> paramList, WebRequestType requestType, LogMessager logMessager, Action<string,bool> onReceiveAction)
		{
			this.SendTime = DateTime.Now;

			this.LogMessager = logMessager;

			if(requestType==WebRequestType.Post)
			{
				string message = url+"\n";

				WWWForm form = new WWWForm();
				foreach(KeyValuePair<string,string> pair in paramList)
				{
					form.AddField(pair.Key,pair.Value);
					message += pair.Key+"="+pair.Value+"\n";
				}

				logMessager.Log(LogMessageType.Info,"send POST:",message);
				this.Request = new WWW(url,form);
			}
			else
			{
				bool first = true;
				// Only values are escaped. For example, url "u" with pairs (a, "x y") and (b, "1")
				// becomes "u?a=x%20y&b=1"; with no pairs the URL simply ends in "?".
				url+="?";
				foreach(KeyValuePair<string,string> pair in paramList)
				{
					if(!first)
						url+="&";
					url+=pair.Key+"="+Uri.EscapeDataString(pair.Value);
					first = false;
				}

				this.Request = new WWW(url);

				logMessager.Log(LogMessageType.Info,"send GET:",url);
			}

			this.OnReceiveAction = onReceiveAction;
		}

		public bool IsDone { get; private set; }

		public void OnUpdate(ref Queue<Action> queue)
		{
			// The timeout is checked before the error, so after 5 seconds "Time is over" is
			// reported even if the request also finished.
			bool isTimeOver = ((DateTime.Now-SendTime).TotalSeconds>5);

			if(Request.isDone || isTimeOver)
			{
				Action<string,bool> action = this.OnReceiveAction;

				string result = Request.text;
				bool ok = true;

				if(isTimeOver)
				{
					result = "Time is over";
					ok = false;
				}
				else
					if(Request.error!=null)
				{
					result = Request.error;
					ok = false;
				}


				// The queue is created only when a request finishes, so WebManager still sees null
				// when nothing completed in that update.
				if(queue==null) queue = new Queue<Action>();
				if(ok)
					this.LogMessager.Log(LogMessageType.Info,"reseive ok:",result);
				else
					this.LogMessager.Log(LogMessageType.Info,"reseive error:",result);
				
				queue.Enqueue(()=>{action(result,ok);});

				this.IsDone = true;
			}

		}
	}

	public enum WebRequestType: int
	{
		Get,
		Post,
	}
}
