// Stand-in for the framework's utilities (Ixlelin.Framework.Util), which can't be had: trace, Base64
// of key data, the splitter of event options, date formatting and the Wxf result grid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.Util
{
	public static class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG;

		public static void Debug(string cFile, string cText)
		{
			if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine(cFile + ": " + cText);
		}

		public static void Error(string cFile, Exception ex)
		{
			Console.Error.WriteLine(cFile + ": " + ex);
		}
	}

	public static class ZZGeneral
	{
		public static string Base64Encoder(string cText)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText));
		}
	}

	/// <summary>Splits "key=value" parts joined by Separator, each Base64 first when DecodeBase64.</summary>
	public class Spliter
	{
		private string _Text;
		private Dictionary<string, string> _Parts = new Dictionary<string, string>();
		public char Separator = '|';
		public char Separatorb = '=';
		public bool DecodeBase64;

		public Spliter(string cText)
		{
			_Text = cText ?? "";
		}

		public void Split()
		{
			foreach (string cPart in _Text.Split(new char[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
			{
				string cPair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(cPart)) : cPart;
				int n = cPair.IndexOf(Separatorb);
				if (n >= 0) _Parts[cPair.Substring(0, n)] = cPair.Substring(n + 1);
			}
		}

		public string this[string cKey]
		{
			get
			{
				string cValue;
				return _Parts.TryGetValue(cKey, out cValue) ? cValue : "";
			}
		}
	}

	public class XConvert : BLogic
	{
		public string ToDateTimeString(DateTime dValue)
		{
			return dValue == DateTime.MinValue ? "" : dValue.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}

	/// <summary>The result grid: declared columns, then rows of values by column Name with their PK_DATA.</summary>
	public class Wxf
	{
		public List<AttributeMapping> Columns = new List<AttributeMapping>();
		public List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();
		private Dictionary<string, object> _Row;

		public void XDeclareStart()
		{
			Columns.Clear();
			Rows.Clear();
		}

		public void XDeclare(AttributeMapping oColumn)
		{
			Columns.Add(oColumn);
		}

		public void XDeclareFinal()
		{
		}

		public void AddNew()
		{
			_Row = new Dictionary<string, object>();
		}

		public object this[string cName] { set { _Row[cName] = value; } }

		public string PK_DATA { set { _Row["PK_DATA"] = value; } }

		public void Update()
		{
			Rows.Add(_Row);
		}
	}
}
