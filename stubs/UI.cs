// Stand-in for the framework's web layer (Ixlelin.Framework.UI), which can't be had: BaseAction, the
// IHttpHandler that the ASP.NET host calls, and WebView, the members every screen's view has. Sign-in
// is not rebuilt: its stand-in is WebView.OnInit, which takes ZZLOGON_ID and DbName from the request.
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// The host calls OnInit, Process and Render. Process dispatches ZZEventArgs "ACTION:CODE":
	/// RETRIEVE, ADDNEW, UPDATE, DELETE, DEFAULT, SEARCH, any other action to OnUserDef; none opens the screen.
	/// </summary>
	public class BaseAction : IHttpHandler, IRequiresSessionState
	{
		public StreamContext Trans;
		public string DbName = "";
		public string ZZEventArgs = "";
		public string ZZVIEW_STATUS_CODE = "";

		public bool IsReusable { get { return false; } }

		public void ProcessRequest(HttpContext objHttpContext)
		{
			OnInit(objHttpContext);
			Process();
			objHttpContext.Response.ContentType = "text/html";
			HtmlTextWriter objTextWriter = new HtmlTextWriter(objHttpContext.Response.Output);
			Render(objTextWriter);
			objTextWriter.Flush();
		}

		public virtual void OnInit(HttpContext objHttpContext) { }
		public virtual void Render(HtmlTextWriter objTextWriter) { }
		public virtual void OnRetrieve(string cDefined_Code) { }
		public virtual void OnAddNew() { }
		public virtual void OnUpdate() { }
		public virtual void OnDelete() { }
		public virtual void OnDefault() { }
		public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }
		public virtual void OnSearch() { }

		public virtual void Process()
		{
			string[] oEvent = (ZZEventArgs + ":").Split(':');
			switch (oEvent[0])
			{
				case "": OnRetrieve("ACTIVETAB"); break;
				case "RETRIEVE": OnRetrieve(oEvent[1]); break;
				case "ADDNEW": OnAddNew(); break;
				case "UPDATE": OnUpdate(); break;
				case "DELETE": OnDelete(); break;
				case "DEFAULT": OnDefault(); break;
				case "SEARCH": OnSearch(); break;
				default: OnUserDef(oEvent[0], oEvent[1]); break;
			}
		}
	}

	/// <summary>Keeps values per screen and key in the ASP.NET session; a missing one reads "".</summary>
	public class ZZPanels
	{
		private HttpSessionState _Session;

		public ZZPanels(HttpSessionState objSession)
		{
			_Session = objSession;
		}

		public string this[string cUID, string cKey]
		{
			get { return getVContexts(cUID, cKey); }
			set { _Session[cUID + "." + cKey] = value; }
		}

		public string getVContexts(string cUID, string cKey)
		{
			return _Session[cUID + "." + cKey] as string ?? "";
		}
	}

	public class WebView
	{
		public HttpRequest Request;
		public string DbName = "";
		public string ZZLOGON_ID = "";
		public string ZZLiveBlock = "";
		public string ZZEventArgs = "";
		public string ZZEventOpts = "";
		public string ZZEventStage = "";
		public string ZZEventStatus = "";
		public string ZZVIEW_STATUS_CODE = "";
		public string ZZVIEW_STAGEU_CODE = "";
		public string ZZLookup = "";
		public string ZZWebOption = "";
		public ZZPanels ZZPanels;
		public List<LogisticException> Exceptions = new List<LogisticException>();

		/// <summary>Reads each string member from the posted field of its name (query string or form).</summary>
		public virtual void OnInit(HttpContext objHttpContext)
		{
			Request = objHttpContext.Request;
			ZZPanels = new ZZPanels(objHttpContext.Session);
			foreach (FieldInfo oField in typeof(WebView).GetFields())
			{
				if (oField.FieldType == typeof(string)) oField.SetValue(this, Posted(oField.Name));
			}
		}

		public string Posted(string cName)
		{
			return Request[cName] ?? "";
		}
	}

	public class WebLookup
	{
	}

	public class WebOption
	{
	}

	public class WebCellsPanel
	{
		public string VIEW_STATUS = "";
	}
}
