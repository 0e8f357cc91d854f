// Stand-in for the framework's data layer (Dot.StreamObject), which can't be had: entities mapped by
// [AttributeMapping] onto PostgreSQL tables through Npgsql, criteria and conditions, and the business
// exception. Values always travel as parameters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Npgsql;

namespace Dot.StreamObject
{
	public class EntityObject
	{
		public bool Verified { get; set; }
	}

	public class AttributeMapping : Attribute
	{
		public string TableName { get; set; }
		public string ColumnName { get; set; }
		public string Name { get; set; }
	}

	public class LogisticException : Exception
	{
		public string Name { get; private set; }
		public string Logistic { get; private set; }
		public string Refx { get; private set; }

		public LogisticException(string cName, string cLogistic, string cRefx) : base(cName + " " + cLogistic + " " + cRefx)
		{
			Name = cName;
			Logistic = cLogistic;
			Refx = cRefx;
		}
	}

	public class CriteriaRetrieve
	{
		public int Top;
		internal Type EntityType;
		internal List<Condition> Conditions = new List<Condition>();
		internal List<string> Orders = new List<string>();

		public CriteriaRetrieve(Type oType)
		{
			EntityType = oType;
		}

		public Condition NewCondition()
		{
			Condition oCondition = new Condition(EntityType);
			Conditions.Add(oCondition);
			return oCondition;
		}

		public void OrderBy(string cColumn, bool bAscending)
		{
			string cName = StreamContext.Column(EntityType, cColumn);
			if (cName != null) Orders.Add(cName + (bAscending ? " ASC" : " DESC"));
		}
	}

	/// <summary>
	/// Its own terms are ANDed; its non-empty sub-conditions are ORed together and that group is ANDed
	/// with the terms. A column the entity does not map, or an empty one, adds nothing.
	/// </summary>
	public class Condition
	{
		private Type _EntityType;
		private List<Tuple<string, string, object>> _Terms = new List<Tuple<string, string, object>>();
		private List<Condition> _Conditions = new List<Condition>();

		internal Condition(Type oType)
		{
			_EntityType = oType;
		}

		public Condition NewCondition()
		{
			Condition oCondition = new Condition(_EntityType);
			_Conditions.Add(oCondition);
			return oCondition;
		}

		public void Equals(string cColumn, object oValue) { Add("{0} = {1}", cColumn, oValue); }
		public void GreaterThan(string cColumn, object oValue) { Add("{0} > {1}", cColumn, oValue); }
		public void LessThan(string cColumn, object oValue) { Add("{0} < {1}", cColumn, oValue); }
		public void Expression(string cColumn, object oValue) { Add("strpos(CAST({0} AS text), {1}) > 0", cColumn, oValue); }

		private void Add(string cForm, string cColumn, object oValue)
		{
			string cName = StreamContext.Column(_EntityType, cColumn);
			if (cName != null) _Terms.Add(Tuple.Create(cForm, cName, oValue));
		}

		internal string Sql(List<object> oArgs)
		{
			List<string> oParts = new List<string>();
			foreach (Tuple<string, string, object> o in _Terms)
			{
				oParts.Add(string.Format(o.Item1, o.Item2, "@p" + oArgs.Count));
				oArgs.Add(o.Item3);
			}
			List<string> oAny = _Conditions.Select(o => o.Sql(oArgs)).Where(s => s != "").ToList();
			if (oAny.Count > 0) oParts.Add("((" + string.Join(") OR (", oAny) + "))");
			return string.Join(" AND ", oParts);
		}
	}

	/// <summary>
	/// One connection to the database DbName on the server named by PGHOST, PGPORT, PGUSER and
	/// PGPASSWORD. Writeable = true begins a transaction; Close rolls back what was not committed.
	/// </summary>
	public class StreamContext
	{
		private NpgsqlConnection _Connection;
		private NpgsqlTransaction _Transaction;
		// The values that ZZQLite's clauses refer to as @p0, @p1, ...
		internal List<object> QueryArguments = new List<object>();

		public StreamContext(string cDbName)
		{
			NpgsqlConnectionStringBuilder oBuilder = new NpgsqlConnectionStringBuilder();
			oBuilder.Host = Environment.GetEnvironmentVariable("PGHOST");
			oBuilder.Port = int.Parse(Environment.GetEnvironmentVariable("PGPORT") ?? "5432");
			oBuilder.Username = Environment.GetEnvironmentVariable("PGUSER");
			oBuilder.Password = Environment.GetEnvironmentVariable("PGPASSWORD");
			oBuilder.Database = cDbName;
			_Connection = new NpgsqlConnection(oBuilder.ConnectionString);
		}

		public bool Writeable
		{
			set
			{
				Open();
				if (value && _Transaction == null) _Transaction = _Connection.BeginTransaction();
			}
		}

		private void Open()
		{
			if (_Connection.State != System.Data.ConnectionState.Open) _Connection.Open();
		}

		public void Commit()
		{
			if (_Transaction != null) _Transaction.Commit();
			_Transaction = null;
		}

		public void RollBack()
		{
			if (_Transaction != null) _Transaction.Rollback();
			_Transaction = null;
		}

		public void Close()
		{
			RollBack();
			_Connection.Dispose();
		}

		public NpgsqlCommand Command(string cSql, IList<object> oArgs)
		{
			Open();
			NpgsqlCommand oCommand = new NpgsqlCommand(cSql, _Connection, _Transaction);
			for (int i = 0; i < oArgs.Count; i++) oCommand.Parameters.AddWithValue("p" + i, oArgs[i] ?? DBNull.Value);
			return oCommand;
		}

		#region Mapping
		private static List<Tuple<PropertyInfo, AttributeMapping>> Map(Type oType)
		{
			return oType.GetProperties()
				.Select(p => Tuple.Create(p, (AttributeMapping)Attribute.GetCustomAttribute(p, typeof(AttributeMapping))))
				.Where(o => o.Item2 != null).ToList();
		}

		/// <summary>The mapped column named "COLUMN" or "TABLE.COLUMN", else null.</summary>
		internal static string Column(Type oType, string cName)
		{
			if (string.IsNullOrEmpty(cName)) return null;
			List<Tuple<PropertyInfo, AttributeMapping>> oMap = Map(oType);
			string cTable = oMap[0].Item2.TableName + ".";
			if (cName.StartsWith(cTable, StringComparison.OrdinalIgnoreCase)) cName = cName.Substring(cTable.Length);
			return oMap.Select(o => o.Item2.ColumnName).FirstOrDefault(c => string.Equals(c, cName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>The primary-key columns of a table, from the database catalog.</summary>
		public List<string> KeyColumns(string cTable)
		{
			List<string> oKeys = new List<string>();
			using (NpgsqlDataReader r = Command("SELECT k.column_name FROM information_schema.table_constraints t"
				+ " JOIN information_schema.key_column_usage k ON k.constraint_name = t.constraint_name AND k.table_schema = t.table_schema"
				+ " WHERE t.constraint_type = 'PRIMARY KEY' AND t.table_schema = current_schema() AND t.table_name = lower(@p0)",
				new object[] { cTable }).ExecuteReader())
			{
				while (r.Read()) oKeys.Add(r.GetString(0).ToUpperInvariant());
			}
			return oKeys;
		}

		// "" and DateTime.MinValue are written as NULL.
		private static object Stored(object oValue)
		{
			return "".Equals(oValue) || DateTime.MinValue.Equals(oValue) ? null : oValue;
		}

		private string KeyWhere(Type oType, List<object> oArgs, EntityObject oEntity)
		{
			List<Tuple<PropertyInfo, AttributeMapping>> oMap = Map(oType);
			List<string> oKeys = KeyColumns(oMap[0].Item2.TableName);
			List<string> oParts = new List<string>();
			foreach (Tuple<PropertyInfo, AttributeMapping> o in oMap.Where(o => oKeys.Contains(o.Item2.ColumnName.ToUpperInvariant())))
			{
				oParts.Add(o.Item2.ColumnName + " = @p" + oArgs.Count);
				oArgs.Add(Stored(o.Item1.GetValue(oEntity)));
			}
			return string.Join(" AND ", oParts);
		}

		private List<EntityObject> Read(Type oType, string cWhere, List<object> oArgs, CriteriaRetrieve objCriteria)
		{
			List<Tuple<PropertyInfo, AttributeMapping>> oMap = Map(oType);
			string cSql = "SELECT " + string.Join(", ", oMap.Select(o => o.Item2.ColumnName)) + " FROM " + oMap[0].Item2.TableName;
			if (cWhere != "") cSql += " WHERE " + cWhere;
			if (objCriteria != null && objCriteria.Orders.Count > 0) cSql += " ORDER BY " + string.Join(", ", objCriteria.Orders);
			if (objCriteria != null && objCriteria.Top > 0) cSql += " LIMIT " + objCriteria.Top;
			List<EntityObject> oResult = new List<EntityObject>();
			using (NpgsqlDataReader r = Command(cSql, oArgs).ExecuteReader())
			{
				while (r.Read())
				{
					EntityObject oEntity = (EntityObject)Activator.CreateInstance(oType);
					for (int i = 0; i < oMap.Count; i++)
					{
						Type t = oMap[i].Item1.PropertyType;
						object oValue = r.IsDBNull(i) ? (t == typeof(string) ? "" : Activator.CreateInstance(t)) : Convert.ChangeType(r.GetValue(i), t);
						oMap[i].Item1.SetValue(oEntity, oValue);
					}
					oEntity.Verified = true;
					oResult.Add(oEntity);
				}
			}
			return oResult;
		}

		private List<EntityObject> Read(CriteriaRetrieve objCriteria)
		{
			List<object> oArgs = new List<object>();
			string cWhere = string.Join(" AND ", objCriteria.Conditions.Select(o => o.Sql(oArgs)).Where(s => s != ""));
			return Read(objCriteria.EntityType, cWhere, oArgs, objCriteria);
		}
		#endregion

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve objCriteria) where T : EntityObject
		{
			return Read(objCriteria).Cast<T>().ToList();
		}

		public EntityObject RetrieveEntity(CriteriaRetrieve objCriteria)
		{
			return Read(objCriteria).FirstOrDefault();
		}

		/// <summary>Loads the row with the entity's key into the same object; Verified when found.</summary>
		public void RetrieveEntity(EntityObject oEntity)
		{
			List<object> oArgs = new List<object>();
			EntityObject oFound = Read(oEntity.GetType(), KeyWhere(oEntity.GetType(), oArgs, oEntity), oArgs, null).FirstOrDefault();
			if (oFound == null) return;
			foreach (Tuple<PropertyInfo, AttributeMapping> o in Map(oEntity.GetType())) o.Item1.SetValue(oEntity, o.Item1.GetValue(oFound));
			oEntity.Verified = true;
		}

		/// <summary>Inserts an entity that is not Verified, else updates it by key.</summary>
		public void SaveChanges(EntityObject oEntity)
		{
			List<Tuple<PropertyInfo, AttributeMapping>> oMap = Map(oEntity.GetType());
			List<object> oArgs = oMap.Select(o => Stored(o.Item1.GetValue(oEntity))).ToList();
			string cTable = oMap[0].Item2.TableName;
			string cSql;
			if (!oEntity.Verified)
			{
				cSql = "INSERT INTO " + cTable + " (" + string.Join(", ", oMap.Select(o => o.Item2.ColumnName))
					+ ") VALUES (" + string.Join(", ", oMap.Select((o, i) => "@p" + i)) + ")";
			}
			else
			{
				cSql = "UPDATE " + cTable + " SET " + string.Join(", ", oMap.Select((o, i) => o.Item2.ColumnName + " = @p" + i))
					+ " WHERE " + KeyWhere(oEntity.GetType(), oArgs, oEntity);
			}
			Command(cSql, oArgs).ExecuteNonQuery();
			oEntity.Verified = true;
		}

		public void DeleteEntity(EntityObject oEntity)
		{
			List<object> oArgs = new List<object>();
			string cTable = Map(oEntity.GetType())[0].Item2.TableName;
			Command("DELETE FROM " + cTable + " WHERE " + KeyWhere(oEntity.GetType(), oArgs, oEntity), oArgs).ExecuteNonQuery();
		}
	}
}
