/*
 * Connects a view object, which holds the entity, posted values and panel state, with a model
 * object, which does retrieval and writes for the part master. OnInit loads view state from the
 * HTTP context and copies the database name and status. Process opens a writeable StreamContext,
 * hands it to the model, runs base.Process() inside a try, rolls back on any exception and always
 * closes the context. Each handler calls one model method, then commits and adopts the returned
 * entity only when its Exceptions list is empty, and always passes that list on to the view.
 * Render reads state back from the view before drawing it.
 */
using System;
using System.Web;
using System.Web.UI;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
	public class UID02513AUI : BaseAction
	{
		private const string ZFILE_NAME = "UID02513AC" ;
		private Ixlelin.Framework.Business.XEventArgs _XEventArgs = new Ixlelin.Framework.Business.XEventArgs();
		/// <summary>
		/// The model has no transaction until Process assigns Trans, so handlers must run only
		/// after that assignment.
		/// </summary>
		private UID02513AM _UID02513AM = new UID02513AM();
		private Ixlelin.Framework.UI.WebLookup objWebLookup;
		private Ixlelin.Framework.UI.WebOption objWebOption;
		/// <summary>
		/// Only ACTIVETAB touches this panel, restoring its VIEW_STATUS from saved panel state.
		/// </summary>
		private Ixlelin.Framework.UI.WebCellsPanel oWebWxfPanel;
		private Ixlelin.Framework.ZZCaptions _Captions = new Ixlelin.Framework.ZZCaptions();
		private const string IXLELIN_EDITION = "MIN" ;
		
		private UID02513AV _UID02513AV = new UID02513AV();
		
		#region Constructor
		public UID02513AUI()
		{
			objWebLookup = new WebLookup();
			objWebOption = new WebOption();
			oWebWxfPanel = new WebCellsPanel();
		}
		#endregion

		public override void OnRetrieve(string cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			UID02513AE tUID02513AE = _UID02513AV.Entity;
			string Declarations;
			// LOOKUP has three cases for ZZWebOption. Empty searches ITEM_NO. A column name
			// searches that column. "ZZLOOKUP_ANY_COLUMN" searches all seven PARTBLM columns.
			if (cDefined_Code == "LOOKUP") {
				if (_UID02513AV.ZZWebOption != "") {
					if (_UID02513AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN") {
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02513AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02513AV.ZZWebOption;

						// Lookup text and column are saved per panel so that a later ACTIVETAB can
						// restore them.
						_UID02513AV.ZZPanels["UID02513A", "lookup"] = _UID02513AV.ZZLookup;
						_UID02513AV.ZZPanels["UID02513A", "column"] = _UID02513AV.ZZWebOption;
					} else {
						Declarations = "";
						// Each column is prefixed with ';', so the list begins with a separator:
						// ";PARTBLM.ITEM_NO;PARTBLM.ITEM_ABBR_NAME;…;PARTBLM.CAT_CODE".
						Declarations = Declarations + ";PARTBLM.ITEM_NO";
						Declarations = Declarations + ";PARTBLM.ITEM_ABBR_NAME";
						Declarations = Declarations + ";PARTBLM.ITEM_NAME01";
						Declarations = Declarations + ";PARTBLM.ITEM_NAME02";
						Declarations = Declarations + ";PARTBLM.ITEM_TP_CODE";
						Declarations = Declarations + ";PARTBLM.CLASS_CODE";
						Declarations = Declarations + ";PARTBLM.CAT_CODE";
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02513AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = Declarations;

						_UID02513AV.ZZPanels["UID02513A", "lookup"] = _UID02513AV.ZZLookup;
						// The panel stores the marker, not the expanded list, so a restored
						// ACTIVETAB followed by LOOKUP rebuilds the list.
						_UID02513AV.ZZPanels["UID02513A", "column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				} else {
					_XEventArgs.Data["LOOKUP_DATA"] = _UID02513AV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "ITEM_NO";

					_UID02513AV.ZZPanels["UID02513A", "lookup"] = _UID02513AV.ZZLookup;
					// On the empty-option path, the model is told "ITEM_NO", but the panel records
					// the empty ZZWebOption.
					_UID02513AV.ZZPanels["UID02513A", "column"] = _UID02513AV.ZZWebOption;
				}
			} else if (cDefined_Code=="PICKUP") {
				// ZZEventOpts is parsed as '|'-separated name=value pairs with Base64 decoding,
				// the form PK_DATA produces. Only ITEM_NO is taken from it.
				Ixlelin.Framework.Util.Spliter objSpliter = new Ixlelin.Framework.Util.Spliter(_UID02513AV.ZZEventOpts);
				objSpliter.Separator='|';
				objSpliter.Separatorb='=';
				objSpliter.DecodeBase64 = true;
				objSpliter.Split();
				tUID02513AE.ITEM_NO = objSpliter["ITEM_NO"];

			} else if (cDefined_Code=="ACTIVETAB") {
				// Restores lookup, column, stage, view status and the key saved under "XITEM_NO".
				// Any other code, such as "NEXT" from OnDelete, leaves the entity's current key in
				// place.
				_UID02513AV.ZZLookup = _UID02513AV.ZZPanels["UID02513A", "lookup"];
				_UID02513AV.ZZWebOption = _UID02513AV.ZZPanels["UID02513A", "column"];
				_UID02513AV.ZZEventStage = _UID02513AV.ZZPanels["UID02513A", "stage"];
				oWebWxfPanel.VIEW_STATUS = _UID02513AV.ZZPanels.getVContexts("UID02513A", "view_status");

				tUID02513AE.ITEM_NO = _UID02513AV.ZZPanels["UID02513A", "XITEM_NO"];
			}

			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE1 ");
			// Retrieval runs for every code, using whatever key the branch above left on the
			// entity.
			UID02513AE tUID02513AE_Retrieve = _UID02513AM.Retrieves(_XEventArgs, tUID02513AE);
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + tUID02513AE_Retrieve.DATA_STATUS_CODE);
			foreach (Dot.StreamObject.LogisticException objLogisticException in tUID02513AE_Retrieve.Exceptions) {
				ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + objLogisticException.Name + " - " + objLogisticException.Logistic + " - " + objLogisticException.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + tUID02513AE_Retrieve.Exceptions.Count);
			ZZTrace.Debug(ZFILE_NAME,tUID02513AE_Retrieve.ITEM_NO);

			// Both branches do the same thing. A non-"Verified" result leaves the view's entity
			// untouched, but its exceptions still replace the view's list below.
			if (cDefined_Code == "LOOKUP") {
				if (tUID02513AE_Retrieve.DATA_STATUS_CODE == "Verified"){
					_UID02513AV.Entity = tUID02513AE_Retrieve;

					//when go back from lookup
					_UID02513AV.ZZVIEW_STATUS_CODE = _UID02513AV.ZZEventStatus;
					_UID02513AV.ZZVIEW_STAGEU_CODE = _UID02513AV.ZZEventStage;
				}
			} else {
				if (tUID02513AE_Retrieve.DATA_STATUS_CODE == "Verified") {
					_UID02513AV.Entity = tUID02513AE_Retrieve;

					//when go back from lookup
					_UID02513AV.ZZVIEW_STATUS_CODE = _UID02513AV.ZZEventStatus;
					_UID02513AV.ZZVIEW_STAGEU_CODE = _UID02513AV.ZZEventStage;
				}
			}
			_UID02513AV.Exceptions = tUID02513AE_Retrieve.Exceptions;
		}

		public override void OnDefault()
		{
			UID02513AE tUID02513AE = _UID02513AM.Default(_UID02513AV.Entity);
			if (tUID02513AE.Exceptions.Count == 0)
			{
				// Commits before adopting the entity, so the view only shows saved data.
				Trans.Commit();
				_UID02513AV.Entity = tUID02513AE;

				//when go back from lookup
				_UID02513AV.ZZVIEW_STATUS_CODE = _UID02513AV.ZZEventStatus;
				_UID02513AV.ZZVIEW_STAGEU_CODE = _UID02513AV.ZZEventStage;
			}
			_UID02513AV.Exceptions = tUID02513AE.Exceptions;
		}

		public override void OnUpdate()
		{
			//Update
			UID02513AE tUID02513AE = _UID02513AM.Update(_UID02513AV.Entity);
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + tUID02513AE.DATA_STATUS_CODE);
			foreach (Dot.StreamObject.LogisticException objLogisticException in tUID02513AE.Exceptions) {
				ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + objLogisticException.Name + " - " + objLogisticException.Logistic + " - " + objLogisticException.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + tUID02513AE.Exceptions.Count);
			if (tUID02513AE.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID02513AV.Entity = tUID02513AE;

				//when go back from lookup
				_UID02513AV.ZZVIEW_STATUS_CODE = _UID02513AV.ZZEventStatus;
				_UID02513AV.ZZVIEW_STAGEU_CODE = _UID02513AV.ZZEventStage;
			}
			_UID02513AV.Exceptions = tUID02513AE.Exceptions;
		}

		public override void OnAddNew()
		{
			//Addnew
			UID02513AE tUID02513AE = _UID02513AM.AddNew(_UID02513AV.Entity);
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + tUID02513AE.DATA_STATUS_CODE);
			foreach (Dot.StreamObject.LogisticException objLogisticException in tUID02513AE.Exceptions) {
				ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + objLogisticException.Name + " - " + objLogisticException.Logistic + " - " + objLogisticException.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + tUID02513AE.Exceptions.Count);
			if (tUID02513AE.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID02513AV.Entity = tUID02513AE;

				//when go back from lookup
				_UID02513AV.ZZVIEW_STATUS_CODE = _UID02513AV.ZZEventStatus;
				_UID02513AV.ZZVIEW_STAGEU_CODE = _UID02513AV.ZZEventStage;
			}
			_UID02513AV.Exceptions = tUID02513AE.Exceptions;
		}

		public override void OnDelete()
		{
			//Delete
			UID02513AE tUID02513AE = _UID02513AM.Delete(_UID02513AV.Entity);
			if (tUID02513AE.Exceptions.Count == 0)
			{
				Trans.Commit();
				// After a committed delete, the view reloads through OnRetrieve with "NEXT". That
				// code matches none of its branches, so retrieval uses the deleted entity's key.
				OnRetrieve("NEXT");

				//when go back from lookup
				_UID02513AV.ZZVIEW_STATUS_CODE = _UID02513AV.ZZEventStatus;
				_UID02513AV.ZZVIEW_STAGEU_CODE = _UID02513AV.ZZEventStage;
			}
			_UID02513AV.Exceptions = tUID02513AE.Exceptions;
		}
		public override void OnUserDef(string cAction_Code, string cDefined_Code)
		{
			//When click user define button
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			// Unlike the update handlers, this path calls no Trans.Commit. The model receives the
			// action code, the defined code, the current status and a fixed sender name.
			_XEventArgs.STATUS_CODE = _UID02513AV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02513A";
			UID02513AE tUID02513AE = _UID02513AM.UserDefine(_XEventArgs, _UID02513AV.Entity);
			if (tUID02513AE.Exceptions.Count == 0)
			{
				_UID02513AV.Entity = tUID02513AE;
				//refresh status
				_UID02513AV.ZZVIEW_STATUS_CODE = _UID02513AV.ZZEventStatus;
				_UID02513AV.ZZVIEW_STAGEU_CODE = _UID02513AV.ZZEventStage;
				ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
			}
			_UID02513AV.Exceptions = tUID02513AE.Exceptions;
		}

		/// <summary>
		/// Free search over QID02513A with the posted column and text pairs T1..T3, V1..V3; the
		/// result grid comes back in the entity's Wxf, its rows carrying PK_DATA for PICKUP.
		/// </summary>
		public override void OnSearch()
		{
			_XEventArgs.Top = 10;
			// Copies the three column/text pairs from the posted form into Data under the same
			// names.
			foreach (string cName in new string[] { "T1", "V1", "T2", "V2", "T3", "V3" })
			{
				_XEventArgs.Data[cName] = _UID02513AV.Posted(cName);
			}
			UID02513AE tUID02513AE = _UID02513AM.Search(_XEventArgs, _UID02513AV.Entity);
			// A search is a read, so there is no commit. The entity is replaced only on success,
			// and its Wxf then carries the result grid.
			if (tUID02513AE.Exceptions.Count == 0)
			{
				_UID02513AV.Entity = tUID02513AE;
			}
			_UID02513AV.Exceptions = tUID02513AE.Exceptions;
		}

		public override void Process()
		{
			try
			{
				// A new writeable context is opened for each request. The model must hold Trans
				// before Initialize runs.
				Trans = new StreamContext(DbName);
				Trans.Writeable = true;
				_UID02513AM.Trans = Trans;
				_UID02513AM.ZZLiveBlock = _UID02513AV.ZZLiveBlock;
				_UID02513AM.Initialize();
				// The dispatch runs inside the try, so an exception from any handler reaches the
				// rollback below.
				base.Process();
				ZZTrace.Debug(ZFILE_NAME,"Process");
			}
			catch (LogisticException zex)
			{
				// Business errors are shown on the view as they are; other exceptions as SystemError.
				_UID02513AV.Exceptions.Add(zex);
				ZZTrace.Error(ZFILE_NAME, zex);
				// Rollback has its own try, so a failed or null-context rollback is only logged
				// and does not replace the error already added to the view.
				try
				{
					Trans.RollBack();
				}
				catch (Exception rollbackex)
				{
					ZZTrace.Error(ZFILE_NAME, rollbackex);
				}
			}
			catch (Exception ex)
			{
				// Non-business exceptions are wrapped under sender "UID02513A" with the code
				// "SystemError" and the original message.
				_UID02513AV.Exceptions.Add(new LogisticException("UID02513A", "SystemError", ex.Message));
				ZZTrace.Error(ZFILE_NAME, ex);
				try
				{
					Trans.RollBack();
				}
				catch (Exception rollbackex)
				{
					ZZTrace.Error(ZFILE_NAME, rollbackex);
				}
			}
			finally
			{
				// Guards against a context that was never assigned. Close runs after both success
				// and failure.
				if (Trans != null) Trans.Close();
				ZZTrace.Debug(ZFILE_NAME,"Finally");
			}
		}

		#region State 
		public override void OnInit(HttpContext objHttpContext)
		{
			// The view must initialise first, because DbName, ZZEventArgs, status and logon ID are
			// read from it. setValue comes last, after those copies.
			_UID02513AV.OnInit(objHttpContext);
			DbName = _UID02513AV.DbName;
			ZZEventArgs = _UID02513AV.ZZEventArgs;
			ZZVIEW_STATUS_CODE = _UID02513AV.ZZVIEW_STATUS_CODE;
			_UID02513AM.ZZLOGON_ID = _UID02513AV.ZZLOGON_ID;
			_UID02513AV.setValue();
		}

		public override void Render(HtmlTextWriter objTextWriter)
		{
			//Common Put State Get 
			_UID02513AV.getValue();

			// Rendering follows getValue, so the output reflects the state the handlers left on
			// the view.
			_UID02513AV.Render(objTextWriter);
		}
		#endregion
	}
}
