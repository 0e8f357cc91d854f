/*
 * Runs the UID02513AUI screen in-process and checks the HTML it writes. Each test builds an
 * HttpContext from a query string, attaches the test's session, calls ProcessRequest, and reads
 * the output captured in a StringWriter. Sql runs statements straight against PARTTEST to seed
 * rows or to check what a post stored. Parallel runs are disabled, so one test's constructor
 * cannot truncate tables while another test is using them.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using Dot.StreamObject;
using Ixlelin.UserPanel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Each test posts to UID02513AUI as the host does, against the database PARTTEST that
	/// "bash start.sh test" sets up, and reads the rendered form.
	/// </summary>
	public class ScreenTests
	{
		/// <summary>
		/// Posts within one test share this session, so anything the screen keeps in the session
		/// carries from one Post to the next. Assigning a fresh one simulates a new visit.
		/// </summary>
		private HttpSessionStateContainer _Session = NewSession();

		public ScreenTests()
		{
			// xUnit creates a new instance for each test, so every test starts with these tables
			// empty.
			Sql("TRUNCATE PARTBLM, DOC_RIGHTS, DATA_RIGHTS, USER_SETTINGS, FIELD_DEFAULTS");
			foreach (string cRight in new[] { "ACCESS", "ADDNEW", "UPDATE", "DELETE" })
			{
				// Only ADMIN gets rights. GUEST has no rows, and RightsAreChecked relies on that.
				Sql("INSERT INTO DOC_RIGHTS VALUES ('UID02513A', 'ADMIN', @p0)", cRight);
			}
		}

		private static HttpSessionStateContainer NewSession()
		{
			// Builds an in-process, cookie-based, writable session with id "t", a 20-minute
			// timeout and the new-session flag set.
			return new HttpSessionStateContainer("t", new SessionStateItemCollection(), new HttpStaticObjectsCollection(),
				20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
		}

		private static object Sql(string cSql, params object[] oArgs)
		{
			StreamContext oContext = new StreamContext("PARTTEST");
			// ExecuteScalar returns the first column of the first row. PostgreSQL count(*) comes
			// back as a long, hence 1L in DeleteRemovesItemAndShowsNext. The finally block closes
			// the context even when the command throws.
			try { return oContext.Command(cSql, oArgs).ExecuteScalar(); }
			finally { oContext.Close(); }
		}

		private string Post(string cQuery, string cUser = "ADMIN", string cDbName = "PARTTEST")
		{
			StringWriter oWriter = new StringWriter();
			// DbName and ZZLOGON_ID always come first. For example, Post("") sends only those two
			// plus a trailing "&".
			HttpContext oContext = new HttpContext(new HttpRequest("", "http://127.0.0.1/UID02513A.aspx",
				"DbName=" + cDbName + "&ZZLOGON_ID=" + cUser + "&" + cQuery), new HttpResponse(oWriter));
			SessionStateUtility.AddHttpSessionStateToContext(oContext, _Session);
			new UID02513AUI().ProcessRequest(oContext);
			return oWriter.ToString();
		}

		private static string Field(string cHtml, string cName)
		{
			// The pattern needs name before value, both double-quoted. With no match,
			// Groups[1].Value is "", so a missing field reads the same as an empty one.
			return HttpUtility.HtmlDecode(Regex.Match(cHtml, "name=\"" + cName + "\" value=\"([^\"]*)\"").Groups[1].Value);
		}

		private static string Shown(string cHtml)
		{
			return Field(cHtml, "ITEM_NO");
		}

		private void Add(params string[] oItems)
		{
			// Item "A1" is stored with ITEM_NAME01 "nameA1"; the lookup and rights tests match
			// against these names.
			foreach (string cItem in oItems) Post("ZZEventArgs=ADDNEW:&ITEM_NO=" + cItem + "&ITEM_NAME01=name" + cItem);
		}

		[Fact]
		public void OpeningShowsFirstItemOrEmptyForm()
		{
			string cHtml = Post("");
			Assert.Equal("", Shown(cHtml));
			Assert.DoesNotContain("<li>", cHtml);
			Add("B2", "A1");
			_Session = NewSession();
			Assert.Equal("A1", Shown(Post("")));
			// An unknown DbName gives SystemError rather than a form.
			Assert.Contains("SystemError", Post("", "ADMIN", "NOSUCHDB"));
		}

		[Fact]
		public void NavigationFollowsItemNo()
		{
			Add("A1", "B2", "C3");
			Assert.Equal("A1", Shown(Post("ZZEventArgs=RETRIEVE:FIRST")));
			// NEXT and PREV step from the posted ITEM_NO. In ascending order, B2 leads to C3
			// forward and A1 back.
			Assert.Equal("C3", Shown(Post("ZZEventArgs=RETRIEVE:NEXT&ITEM_NO=B2")));
			Assert.Equal("A1", Shown(Post("ZZEventArgs=RETRIEVE:PREV&ITEM_NO=B2")));
			Assert.Equal("C3", Shown(Post("ZZEventArgs=RETRIEVE:LAST")));
		}

		[Fact]
		public void NavigationAtTheEndsKeepsTheForm()
		{
			// On an empty table, FIRST reports DataBlank even though an ITEM_NO is posted.
			string cHtml = Post("ZZEventArgs=RETRIEVE:FIRST&ITEM_NO=X");
			Assert.Contains("DataBlank", cHtml);
			Assert.Contains("DataBlank", Post("ZZEventArgs=RETRIEVE:LAST"));
			Add("A1", "B2");
			// Stepping past the last item keeps the posted field values, so "kept" is echoed back.
			cHtml = Post("ZZEventArgs=RETRIEVE:NEXT&ITEM_NO=B2&ITEM_NAME01=kept");
			Assert.Contains("DataEOF", cHtml);
			Assert.Equal("kept", Field(cHtml, "ITEM_NAME01"));
			Assert.Contains("DataBOF", Post("ZZEventArgs=RETRIEVE:PREV&ITEM_NO=A1"));
		}

		[Fact]
		public void DescendingSettingReversesTheOrder()
		{
			Add("A1", "B2", "C3");
			// With ZZOrderByAsc set to NO, FIRST gives C3 and NEXT from B2 goes to A1.
			Sql("INSERT INTO USER_SETTINGS VALUES ('ADMIN', 'ZZOrderByAsc', 'NO')");
			Assert.Equal("C3", Shown(Post("ZZEventArgs=RETRIEVE:FIRST")));
			Assert.Equal("A1", Shown(Post("ZZEventArgs=RETRIEVE:NEXT&ITEM_NO=B2")));
			Assert.Equal("C3", Shown(Post("ZZEventArgs=RETRIEVE:PREV&ITEM_NO=B2")));
		}

		[Fact]
		public void CancelShowsFirstItem()
		{
			Add("B2", "A1");
			Assert.Equal("A1", Shown(Post("ZZEventArgs=RETRIEVE:CANCEL&ITEM_NO=B2")));
		}

		[Fact]
		public void LookupFindsTextInTheChosenColumns()
		{
			Add("A1", "B2");
			// A1's CAT_CODE is set to B2x so that the default lookup and a column lookup find
			// different items.
			Post("ZZEventArgs=UPDATE:&ITEM_NO=A1&CAT_CODE=B2x");
			// With no ZZWebOption, "B2" finds B2 rather than A1, whose CAT_CODE is B2x.
			Assert.Equal("B2", Shown(Post("ZZEventArgs=RETRIEVE:LOOKUP&ZZLookup=B2")));
			Assert.Equal("A1", Shown(Post("ZZEventArgs=RETRIEVE:LOOKUP&ZZLookup=B2x&ZZWebOption=PARTBLM.CAT_CODE")));
			Assert.Equal("B2", Shown(Post("ZZEventArgs=RETRIEVE:LOOKUP&ZZLookup=nameB&ZZWebOption=ZZLOOKUP_ANY_COLUMN")));
			// "2x" appears only in A1's CAT_CODE, so the any-column lookup lands on A1.
			Assert.Equal("A1", Shown(Post("ZZEventArgs=RETRIEVE:LOOKUP&ZZLookup=2x&ZZWebOption=ZZLOOKUP_ANY_COLUMN")));
			// When the lookup finds nothing, the posted ITEM_NO A1 stays shown.
			Assert.Equal("A1", Shown(Post("ZZEventArgs=RETRIEVE:LOOKUP&ZZLookup=none&ITEM_NO=A1")));
		}

		[Fact]
		public void ReopeningRestoresItemLookupAndColumn()
		{
			Add("A1", "B2");
			Post("ZZEventArgs=RETRIEVE:LOOKUP&ZZLookup=B");
			string cHtml = Post("");
			Assert.Equal("B2", Shown(cHtml));
			Assert.Equal("B", Field(cHtml, "ZZLookup"));
			// No column was chosen in the lookup, so the restored selection is the empty option.
			Assert.Contains("<option selected></option>", cHtml);
			Post("ZZEventArgs=RETRIEVE:LOOKUP&ZZLookup=nameA&ZZWebOption=PARTBLM.ITEM_NAME01");
			cHtml = Post("");
			Assert.Equal("A1", Shown(cHtml));
			Assert.Contains("<option selected>PARTBLM.ITEM_NAME01</option>", cHtml);
			// The restored lookup text, read back with Field, works as input for a fresh lookup.
			Assert.Equal("A1", Shown(Post("ZZEventArgs=RETRIEVE:LOOKUP&ZZLookup=" + Field(cHtml, "ZZLookup") + "&ZZWebOption=PARTBLM.ITEM_NAME01")));
		}

		[Fact]
		public void AddNewStampsUserAndDataRights()
		{
			// The user's data-rights row has codes S1 and S6 and right 7, and a new record takes
			// these values.
			Sql("INSERT INTO DATA_RIGHTS VALUES ('ADMIN', 'PARTBLM', 'S1', '', '', '', '', 'S6', 7)");
			string cHtml = Post("ZZEventArgs=ADDNEW:&ITEM_NO=A1&ITEM_NAME02=two");
			Assert.Equal("ADMIN", Field(cHtml, "UZADD_USER"));
			// The add date is shown as yyyy/MM/dd HH:mm:ss.
			Assert.Matches(@"^\d{4}/\d\d/\d\d \d\d:\d\d:\d\d$", Field(cHtml, "UZADD_DATE"));
			Assert.Equal("S6", Field(cHtml, "USECURITY_CODE6"));
			Assert.Equal("two|S1|7", Sql("SELECT ITEM_NAME02 || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT FROM PARTBLM"));
			// A duplicate ITEM_NO is refused with DataExist, and the stored ITEM_NAME02 stays
			// "two".
			Assert.Contains("DataExist", Post("ZZEventArgs=ADDNEW:&ITEM_NO=A1&ITEM_NAME02=other"));
			Assert.Equal("two", Sql("SELECT ITEM_NAME02 FROM PARTBLM"));
			// %20 decodes to a single space, which counts as a missing key.
			Assert.Contains("DataMiss", Post("ZZEventArgs=ADDNEW:&ITEM_NO=%20"));
		}

		[Fact]
		public void UpdateStoresFieldsAndChangeStamp()
		{
			Add("A1");
			string cHtml = Post("ZZEventArgs=UPDATE:&ITEM_NO=A1&ITEM_ABBR_NAME=ab&CLASS_CODE=cl");
			Assert.Equal("ADMIN", Field(cHtml, "UZCHG_USER"));
			Assert.NotEqual("", Field(cHtml, "UZCHG_DATE"));
			Assert.Equal("ab|cl|ADMIN", Sql("SELECT ITEM_ABBR_NAME || '|' || CLASS_CODE || '|' || ZCHG_USER FROM PARTBLM"));
		}

		[Fact]
		public void UpdateAndDeleteRefuseMissingOrProtectedItems()
		{
			Assert.Contains("DataMiss", Post("ZZEventArgs=UPDATE:&ITEM_NO="));
			Assert.Contains("DataMiss", Post("ZZEventArgs=DELETE:&ITEM_NO="));
			Assert.Contains("DataNotFd", Post("ZZEventArgs=UPDATE:&ITEM_NO=Z9"));
			Assert.Contains("DataNotFd", Post("ZZEventArgs=DELETE:&ITEM_NO=Z9"));
			// The item's right is 9 and the user's is 5. Update and delete then answer DataNotFd
			// and leave the row unchanged.
			Sql("INSERT INTO PARTBLM (ITEM_NO, ITEM_NAME01, ZSECURITY_RIGHT) VALUES ('A1', 'old', 9)");
			Sql("INSERT INTO DATA_RIGHTS (LOGON_ID, TABLE_NAME, SECURITY_RIGHT) VALUES ('ADMIN', 'PARTBLM', 5)");
			Assert.Contains("DataNotFd", Post("ZZEventArgs=UPDATE:&ITEM_NO=A1&ITEM_NAME01=new"));
			Assert.Contains("DataNotFd", Post("ZZEventArgs=DELETE:&ITEM_NO=A1"));
			Assert.Equal("old", Sql("SELECT ITEM_NAME01 FROM PARTBLM"));
		}

		[Fact]
		public void DeleteRemovesItemAndShowsNext()
		{
			Add("A1", "B2");
			Assert.Equal("B2", Shown(Post("ZZEventArgs=DELETE:&ITEM_NO=A1")));
			Assert.Equal(1L, Sql("SELECT count(*) FROM PARTBLM"));
		}

		[Fact]
		public void DefaultFillsStoredDefaultsOnly()
		{
			Sql("INSERT INTO FIELD_DEFAULTS VALUES ('UID02513A', 'ITEM_TP_CODE', 'T1')");
			// DEFAULT replaces only fields that have a stored default: ITEM_TP_CODE becomes T1,
			// while CAT_CODE keeps c.
			string cHtml = Post("ZZEventArgs=DEFAULT:&ITEM_NO=A1&ITEM_TP_CODE=x&CAT_CODE=c");
			Assert.Equal("T1", Field(cHtml, "ITEM_TP_CODE"));
			Assert.Equal("c", Field(cHtml, "CAT_CODE"));
			Assert.Equal("A1", Shown(cHtml));
		}

		[Fact]
		public void UserDefinedEventKeepsItemAndMovesStatus()
		{
			// The posted ZZEventStatus becomes the shown view status, and ITEM_NO stays as posted.
			string cHtml = Post("ZZEventArgs=APPROVE:X&ITEM_NO=A1&ZZVIEW_STATUS_CODE=OPEN&ZZEventStatus=APPROVED");
			Assert.Equal("A1", Shown(cHtml));
			Assert.Equal("APPROVED", Field(cHtml, "ZZVIEW_STATUS_CODE"));
		}

		[Fact]
		public void RightsAreChecked()
		{
			Add("A1");
			// GUEST has no DOC_RIGHTS rows, so each event reports its own missing right.
			Assert.Contains("NotAccessRight", Post("ZZEventArgs=RETRIEVE:FIRST", "GUEST"));
			Assert.Contains("NotAddnewRight", Post("ZZEventArgs=ADDNEW:&ITEM_NO=B2", "GUEST"));
			Assert.Contains("NotUpdateRight", Post("ZZEventArgs=UPDATE:&ITEM_NO=A1&ITEM_NAME01=x", "GUEST"));
			Assert.Contains("NotDeleteRight", Post("ZZEventArgs=DELETE:&ITEM_NO=A1", "GUEST"));
			Assert.Equal("nameA1", Sql("SELECT string_agg(ITEM_NAME01, ',') FROM PARTBLM"));
		}

		[Fact]
		public void ItemsOutsideTheUsersSecurityCodesAreHidden()
		{
			Add("A1");
			// B2, added after this row, is stamped with S2. A1, added before it, is then skipped
			// by FIRST and PREV.
			Sql("INSERT INTO DATA_RIGHTS (LOGON_ID, TABLE_NAME, SECURITY_CODE2) VALUES ('ADMIN', 'PARTBLM', 'S2')");
			Add("B2");
			Assert.Equal("B2", Shown(Post("ZZEventArgs=RETRIEVE:FIRST")));
			Assert.Contains("DataBOF", Post("ZZEventArgs=RETRIEVE:PREV&ITEM_NO=B2"));
		}

		private static string Found(string cHtml)
		{
			// Collects the first cell of each result row, sorted and comma-joined. No rows give
			// "".
			return string.Join(",", Regex.Matches(cHtml, "<tr><td>([^<]*)</td>").Cast<Match>().Select(o => o.Groups[1].Value).OrderBy(c => c));
		}

		[Fact]
		public void SearchKeepsRowsMatchingEveryFilledPair()
		{
			Add("A1", "A2", "B1");
			// T2 has no V2, so that pair is ignored and only the name filter applies.
			Assert.Equal("A1,A2", Found(Post("ZZEventArgs=SEARCH:&T1=PARTBLM.ITEM_NAME01&V1=nameA&T2=PARTBLM.CAT_CODE")));
			// V3=1 on ITEM_NO narrows "nameA" to A1.
			Assert.Equal("A1", Found(Post("ZZEventArgs=SEARCH:&T1=PARTBLM.ITEM_NAME01&V1=nameA&T3=PARTBLM.ITEM_NO&V3=1")));
			Sql("INSERT INTO PARTBLM (ITEM_NO) SELECT 'I' || g FROM generate_series(10, 20) g");
			// 14 rows now exist (A1, A2, B1 and I10 to I20), yet an unfiltered search is expected
			// to list 11.
			Assert.Equal(11, Found(Post("ZZEventArgs=SEARCH:")).Split(',').Length);
			Assert.Contains("NotAccessRight", Post("ZZEventArgs=SEARCH:", "GUEST"));
		}

		[Fact]
		public void PickShowsTheRowsItemAndNextGoesOn()
		{
			Add("A1", "B2", "C3");
			string cHtml = Post("ZZEventArgs=SEARCH:&T1=PARTBLM.ITEM_NO&V1=B");
			string cPK_DATA = Field(cHtml, "ZZEventOpts");
			// ZZEventOpts carries the row key as Base64 of the UTF-8 text "ITEM_NO=B2".
			Assert.Equal(System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("ITEM_NO=B2")), cPK_DATA);
			// Base64 can contain +, / and =, so the key is URL-encoded before being posted back.
			cHtml = Post("ZZEventArgs=RETRIEVE:PICKUP&ZZEventOpts=" + HttpUtility.UrlEncode(cPK_DATA));
			Assert.Equal("B2", Shown(cHtml));
			Assert.Equal("C3", Shown(Post("ZZEventArgs=RETRIEVE:NEXT&ITEM_NO=" + Shown(cHtml))));
		}
	}
}
