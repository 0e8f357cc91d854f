// Stand-in for the framework's business layer (Ixlelin.Framework, Ixlelin.Framework.Business), which
// can't be had: the model base, the event arguments, and the rights, settings, defaults and query
// helpers, which read the stand-in tables of stubs/schema.sql.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Windows.Controls;

namespace Ixlelin.Framework.Business
{
	public class BLogic
	{
		public StreamContext Trans;
		public string ZZLiveBlock = "";
		public string ZZLOGON_ID = "";

		/// <summary>The first value of the first row, or null when there is none.</summary>
		protected string Scalar(string cSql, params object[] oArgs)
		{
			object oValue = Trans.Command(cSql, oArgs).ExecuteScalar();
			return oValue == null || oValue is DBNull ? null : oValue.ToString();
		}
	}

	public class XEventArgs
	{
		public int Top;
		public NameValueCollection Data = new NameValueCollection();
		public string UDEF_CODE = "";
		public string Events = "";
		public string STATUS_CODE = "";
		public string Sender = "";
	}
}

namespace Ixlelin.Framework
{
	public class ZZCaptions
	{
	}

	public class ZZHDKeyLib : BLogic
	{
	}

	public class ZZDocsPermission : BLogic
	{
		public bool AccessRight(string cUID_CODE, string cLOGON_ID, string cRIGHT_CODE)
		{
			return Scalar("SELECT 1 FROM DOC_RIGHTS WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", cUID_CODE, cLOGON_ID, cRIGHT_CODE) != null;
		}
	}

	/// <summary>A user's data-rights row: "" or 0 for what it does not hold.</summary>
	public class ZZAuthority : Dictionary<string, string>
	{
		public string getValue(string cName)
		{
			string cValue;
			return TryGetValue(cName, out cValue) ? cValue : "";
		}

		public int getInteger(string cName)
		{
			int nValue;
			return int.TryParse(getValue(cName), out nValue) ? nValue : 0;
		}
	}

	public class ZZDataPermission : BLogic
	{
		public string TABLE_NAME = "";
		public ZZAuthority ACCESS_AUTH = new ZZAuthority();

		public void DataAccessRight()
		{
			ACCESS_AUTH = new ZZAuthority();
			using (Npgsql.NpgsqlDataReader r = Trans.Command("SELECT * FROM DATA_RIGHTS WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1",
				new object[] { ZZLOGON_ID, TABLE_NAME }).ExecuteReader())
			{
				if (!r.Read()) return;
				for (int i = 0; i < r.FieldCount; i++) ACCESS_AUTH[r.GetName(i).ToUpperInvariant()] = Convert.ToString(r.GetValue(i));
			}
		}

		/// <summary>Keeps the rows that carry each security code the user has.</summary>
		public void AccessCondition(Condition objCondition)
		{
			for (int n = 1; n <= 6; n++)
			{
				string cCode = ACCESS_AUTH.getValue("SECURITY_CODE" + n);
				if (cCode != "") objCondition.Equals("ZSECURITY_CODE" + n, cCode);
			}
		}

		/// <summary>As AccessCondition, and the row's right may not be above the user's.</summary>
		public void UpdateCondition(Condition objCondition)
		{
			AccessCondition(objCondition);
			if (ACCESS_AUTH.Count > 0) objCondition.LessThan("ZSECURITY_RIGHT", ACCESS_AUTH.getInteger("SECURITY_RIGHT") + 1);
		}

		public void DeleteCondition(Condition objCondition)
		{
			UpdateCondition(objCondition);
		}
	}

	public class ZZSetting : BLogic
	{
		public bool getBoolean(string cName, string cDefault)
		{
			return (Scalar("SELECT VALUE FROM USER_SETTINGS WHERE LOGON_ID = @p0 AND NAME = @p1", ZZLOGON_ID, cName) ?? cDefault) == "YES";
		}
	}

	public class ZZDefault : BLogic
	{
		public string UID_CODE = "";

		public string getDefault(string cField, string cValue)
		{
			return Scalar("SELECT VALUE FROM FIELD_DEFAULTS WHERE UID_CODE = @p0 AND FIELD_NAME = @p1", UID_CODE, cField) ?? cValue;
		}
	}

	public class ZZSQLStatement : BLogic
	{
		public string UID_CODE = "";
		public int Restrict;
		public ZZQLite oZZQLite;

		public void Process(string cQID)
		{
			oZZQLite = new ZZQLite(Scalar("SELECT SQL_TEXT FROM QUERY_DEFS WHERE QID = @p0", cQID), Restrict, Trans);
		}
	}

	public class ZZCOLUMN : BLogic
	{
		public bool PK_COLUMN_BIT;

		public void getDefault(string cTable, string cColumn)
		{
			PK_COLUMN_BIT = Trans.KeyColumns(cTable).Contains(cColumn.ToUpperInvariant());
		}
	}
}

namespace Ixlelin.Framework.Windows.Controls
{
	/// <summary>A stored query: its select list as TABLE.COLUMN mappings, and "contains" filters on them.</summary>
	public class ZZQLite
	{
		private string _SqlText;
		private int _Restrict;
		private StreamContext _Trans;
		private List<string> _Where = new List<string>();
		public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
		public string SQLStatement = "";

		public ZZQLite(string cSqlText, int nRestrict, StreamContext oTrans)
		{
			_SqlText = cSqlText;
			_Restrict = nRestrict;
			_Trans = oTrans;
			string cList = Regex.Match(cSqlText, @"^\s*SELECT\s+(.*?)\s+FROM\s", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups[1].Value;
			foreach (string cEntry in cList.Split(',').Select(s => s.Trim()))
			{
				string[] oParts = cEntry.Split('.');
				AttributeMappings.Add(new AttributeMapping { Name = cEntry, TableName = oParts[0], ColumnName = oParts[oParts.Length - 1] });
			}
		}

		public void AddXWhereClause(string cPrefix, string cField, string cValue)
		{
			AttributeMapping o = AttributeMappings.FirstOrDefault(p => string.Equals(p.Name, cField, StringComparison.OrdinalIgnoreCase));
			if (o == null || string.IsNullOrEmpty(cValue)) return;
			_Where.Add("strpos(CAST(" + o.Name + " AS text), @p" + _Trans.QueryArguments.Count + ") > 0");
			_Trans.QueryArguments.Add(cValue);
		}

		public void Make()
		{
			SQLStatement = _SqlText + (_Where.Count > 0 ? " WHERE " + string.Join(" AND ", _Where) : "") + (_Restrict > 0 ? " LIMIT " + _Restrict : "");
		}
	}

	public class QueryRows
	{
		private StreamContext _Trans;
		private List<object[]> _Rows = new List<object[]>();
		private int _Index;
		public string CommandText = "";
		public int Top;

		public QueryRows(StreamContext oTrans)
		{
			_Trans = oTrans;
		}

		public void Open()
		{
			using (Npgsql.NpgsqlDataReader r = _Trans.Command(CommandText, _Trans.QueryArguments).ExecuteReader())
			{
				while ((Top <= 0 || _Rows.Count < Top) && r.Read())
				{
					object[] oValues = new object[r.FieldCount];
					r.GetValues(oValues);
					_Rows.Add(oValues.Select(o => o is DBNull ? "" : o).ToArray());
				}
			}
			_Index = 0;
		}

		public bool EOF { get { return _Index >= _Rows.Count; } }

		public object this[int nColumn] { get { return _Rows[_Index][nColumn]; } }

		public void MoveNext()
		{
			_Index++;
		}

		public void Close()
		{
			_Rows.Clear();
		}
	}
}
