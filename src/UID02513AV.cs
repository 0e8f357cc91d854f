/*
 * Builds the HTML page for one record and moves its values between the posted request and Entity.
 * setValue and Render both reach Entity's properties by reflection, using the names in FIELDS and
 * READONLY_FIELDS. Each of those names must therefore be a string property of UID02513AE that can
 * be read and set, or the reflection call throws. Render writes one main form and then a table of
 * Entity.Wxf rows. Each row has its own small form, which posts RETRIEVE:PICKUP with that row's
 * PK_DATA.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.UI;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// The screen's view: setValue takes the posted item into Entity, getValue saves what ACTIVETAB
	/// restores, Render writes one plain form posted back to the same address.
	/// </summary>
	public class UID02513AV : WebView
	{
		/// <summary>
		/// Each name is at once the posted field, the UID02513AE property and, through COLUMNS, a
		/// PARTBLM.&lt;name&gt; column choice.
		/// </summary>
		private static readonly string[] FIELDS = { "ITEM_NO", "ITEM_ABBR_NAME", "ITEM_NAME01", "ITEM_NAME02", "ITEM_TP_CODE", "CLASS_CODE", "CAT_CODE" };
		/// <summary>
		/// Rendered with the readonly attribute, yet setValue reads these from the post just as it
		/// reads FIELDS, so they round-trip through the page.
		/// </summary>
		private static readonly string[] READONLY_FIELDS = { "UZADD_DATE", "UZADD_USER", "UZCHG_DATE", "UZCHG_USER",
			"USECURITY_CODE1", "USECURITY_CODE2", "USECURITY_CODE3", "USECURITY_CODE4", "USECURITY_CODE5", "USECURITY_CODE6" };
		/// <summary>
		/// Flat pairs: an even index holds the ZZEventArgs value "ACTION:CODE" and the next odd
		/// index holds its label. Render steps by 2 and reads i + 1, so the length must stay even
		/// (20 now).
		/// </summary>
		private static readonly string[] BUTTONS = { "RETRIEVE:FIRST", "First", "RETRIEVE:PREV", "Prev", "RETRIEVE:NEXT", "Next",
			"RETRIEVE:LAST", "Last", "RETRIEVE:CANCEL", "Cancel", "RETRIEVE:LOOKUP", "Lookup", "ADDNEW:", "Add new",
			"UPDATE:", "Update", "DELETE:", "Delete", "DEFAULT:", "Default" };
		/// <summary>
		/// The leading "" gives each column select a blank first choice, followed by
		/// PARTBLM.ITEM_NO through PARTBLM.CAT_CODE: 8 entries in all.
		/// </summary>
		private static readonly string[] COLUMNS = new[] { "" }.Concat(FIELDS.Select(c => "PARTBLM." + c)).ToArray();

		public UID02513AE Entity = new UID02513AE();

		#region State
		/// <summary>
		/// Overwrites all 17 properties from the current post, so a field absent from the request
		/// replaces the previous value rather than keeping it.
		/// </summary>
		public void setValue()
		{
			foreach (string cName in FIELDS.Concat(READONLY_FIELDS))
			{
				typeof(UID02513AE).GetProperty(cName).SetValue(Entity, Posted(cName));
			}
		}

		/// <summary>
		/// Writes three panel entries under the screen key "UID02513A": the record's ITEM_NO and
		/// the two view codes.
		/// </summary>
		public void getValue()
		{
			ZZPanels["UID02513A", "XITEM_NO"] = Entity.ITEM_NO;
			ZZPanels["UID02513A", "stage"] = ZZVIEW_STAGEU_CODE;
			ZZPanels["UID02513A", "view_status"] = ZZVIEW_STATUS_CODE;
		}
		#endregion

		#region Render
		private static string Encode(object oValue)
		{
			return HttpUtility.HtmlEncode(oValue);
		}

		/// <summary>
		/// Only the value is encoded; the name is written as given, so names must be fixed plain
		/// text.
		/// </summary>
		private static void Hidden(HtmlTextWriter objTextWriter, string cName, string cValue)
		{
			objTextWriter.Write("<input type=\"hidden\" name=\"" + cName + "\" value=\"" + Encode(cValue) + "\">");
		}

		/// <summary>
		/// Options carry no value attribute, so the browser posts the option text. An option is
		/// marked selected only when its text equals cValue exactly. When none matches, the browser
		/// posts the first option, which for COLUMNS is the blank choice.
		/// </summary>
		private static void Select(HtmlTextWriter objTextWriter, string cName, string cValue, string[] oChoices)
		{
			objTextWriter.Write("<select name=\"" + cName + "\">");
			foreach (string cChoice in oChoices)
			{
				objTextWriter.Write("<option" + (cChoice == cValue ? " selected" : "") + ">" + Encode(cChoice) + "</option>");
			}
			objTextWriter.Write("</select>");
		}

		public void Render(HtmlTextWriter objTextWriter)
		{
			objTextWriter.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>UID02513A</title></head><body>");
			objTextWriter.Write("<form method=\"post\" action=\"UID02513A.aspx\">");
			Hidden(objTextWriter, "DbName", DbName);
			Hidden(objTextWriter, "ZZLOGON_ID", ZZLOGON_ID);
			Hidden(objTextWriter, "ZZVIEW_STATUS_CODE", ZZVIEW_STATUS_CODE);
			Hidden(objTextWriter, "ZZVIEW_STAGEU_CODE", ZZVIEW_STAGEU_CODE);
			// The FIELDS.Contains test decides which inputs get readonly; every value is read from
			// Entity by the same name.
			foreach (string cName in FIELDS.Concat(READONLY_FIELDS))
			{
				objTextWriter.Write("<p><label>" + cName + " <input name=\"" + cName + "\" value=\""
					+ Encode(typeof(UID02513AE).GetProperty(cName).GetValue(Entity))
					+ (FIELDS.Contains(cName) ? "\"" : "\" readonly") + "></label></p>");
			}
			objTextWriter.Write("<ul>");
			foreach (LogisticException objLogisticException in Exceptions)
			{
				objTextWriter.Write("<li>" + Encode(objLogisticException.Name + " " + objLogisticException.Logistic + " " + objLogisticException.Refx) + "</li>");
			}
			objTextWriter.Write("</ul><p><label>Lookup <input name=\"ZZLookup\" value=\"" + Encode(ZZLookup) + "\"></label> ");
			// The lookup select offers the 8 COLUMNS entries plus ZZLOOKUP_ANY_COLUMN, 9 options,
			// and preselects the current ZZWebOption.
			Select(objTextWriter, "ZZWebOption", ZZWebOption, COLUMNS.Concat(new[] { "ZZLOOKUP_ANY_COLUMN" }).ToArray());
			objTextWriter.Write("</p><p>");
			// The T1/V1 to T3/V3 filter pairs are not held in Entity; they are echoed from the
			// current post, so they stay filled after a round trip.
			for (int n = 1; n <= 3; n++)
			{
				Select(objTextWriter, "T" + n, Posted("T" + n), COLUMNS);
				objTextWriter.Write(" <input name=\"V" + n + "\" value=\"" + Encode(Posted("V" + n)) + "\"> ");
			}
			// All submit buttons share the name ZZEventArgs, and only the clicked one posts its
			// value, which selects the action.
			objTextWriter.Write("<button name=\"ZZEventArgs\" value=\"SEARCH:\">Search</button></p><p>");
			for (int i = 0; i < BUTTONS.Length; i += 2)
			{
				objTextWriter.Write("<button name=\"ZZEventArgs\" value=\"" + BUTTONS[i] + "\">" + BUTTONS[i + 1] + "</button> ");
			}
			// The main form closes before the table, so the row forms below are separate and do
			// not send the main inputs.
			objTextWriter.Write("</p></form><table><tr>");
			foreach (AttributeMapping oColumn in Entity.Wxf.Columns)
			{
				objTextWriter.Write("<th>" + Encode(oColumn.Name) + "</th>");
			}
			foreach (Dictionary<string, object> oRow in Entity.Wxf.Rows)
			{
				// Each row closes the previous tr, which ends the header row before the first data
				// row; the last row closes after the loop.
				objTextWriter.Write("</tr><tr>");
				foreach (AttributeMapping oColumn in Entity.Wxf.Columns)
				{
					// The same Columns order is used for the headers and the cells; a row that
					// lacks a key for a column Name throws here.
					objTextWriter.Write("<td>" + Encode(oRow[oColumn.Name]) + "</td>");
				}
				objTextWriter.Write("<td><form method=\"post\" action=\"UID02513A.aspx\">");
				Hidden(objTextWriter, "DbName", DbName);
				Hidden(objTextWriter, "ZZLOGON_ID", ZZLOGON_ID);
				// Each row needs a PK_DATA entry holding a string, or the lookup or the cast
				// throws.
				Hidden(objTextWriter, "ZZEventOpts", (string)oRow["PK_DATA"]);
				objTextWriter.Write("<button name=\"ZZEventArgs\" value=\"RETRIEVE:PICKUP\">Pick</button></form></td>");
			}
			objTextWriter.Write("</tr></table></body></html>");
		}
		#endregion
	}
}
