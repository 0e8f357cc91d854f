/*
 * Serves an item maintenance screen over the PARTBLM table: trimming and defaulting input, a grid
 * search, record-by-record navigation, insert, update and delete. Initialize must run after the
 * inherited ZZLiveBlock, Trans and ZZLOGON_ID are set and before any other call, because it hands
 * them to the helper objects. Each public operation first checks the screen right through
 * _DocsPermission, then builds a condition restricted by _DataPermission and runs it on the shared
 * Trans. Failures are not thrown; they are appended to the entity's Exceptions list and the entity
 * is returned, so callers must inspect Exceptions and DATA_STATUS_CODE.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.Common;

using Dot.StreamObject;

using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Windows.Controls;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
	public class UID02513AM : BLogic
	{
		/// <summary>
		/// Tag passed to every ZZTrace.Debug call in this class.
		/// </summary>
		private const string ZFILE_NAME = "UID02513AM";
		private const string IXLELIN_EDITION = "MIN";

		/// <summary>
		/// Reassigned by Update and Delete on every call; Retrieves declares its own local of the
		/// same name instead.
		/// </summary>
		private CriteriaRetrieve objRetrieveEntity;
		private List<EntityObject> objEntityContainer;
		/// <summary>
		/// Shared by Retrieves, Update and Delete, each of which replaces it with a fresh condition
		/// before use.
		/// </summary>
		private Condition objCondition;
		/// <summary>
		/// Supplies per-column default values for the screen code set in the constructor.
		/// </summary>
		private ZZDefault objDefault = new ZZDefault();
		private ZZDataPermission _DataPermission = new ZZDataPermission();
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		private ZZSetting _Setting = new ZZSetting();
		private XConvert _Convert = new XConvert();
		/// <summary>
		/// The screen code here is the class name without the trailing M; the same code is used in
		/// every right check and exception below.
		/// </summary>
		public UID02513AM()
		{
			objDefault.UID_CODE = "UID02513A";
		}

		/// <summary>
		/// Wires the shared transaction, live block and logon id into every helper; DataAccessRight
		/// loads the current user's rights for PARTBLM before any query is built.
		/// </summary>
		public void Initialize()
		{
			objDefault.ZZLiveBlock = ZZLiveBlock;
			objDefault.Trans = Trans;
			objDefault.ZZLOGON_ID = ZZLOGON_ID;
			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;
			_DataPermission.ZZLiveBlock = ZZLiveBlock;
			_DataPermission.Trans = Trans;
			_DataPermission.TABLE_NAME = "PARTBLM";
			_DataPermission.ZZLOGON_ID = ZZLOGON_ID;
			_DataPermission.DataAccessRight();
			_DocsPermission.ZZLiveBlock = ZZLiveBlock;
			_DocsPermission.Trans = Trans;
			_Setting.ZZLOGON_ID = ZZLOGON_ID;
			_Setting.Trans = Trans;
		}

		#region Verify
		/// <summary>
		/// Mutates and returns the same instance; a null ITEM_NO makes Trim throw a
		/// NullReferenceException.
		/// </summary>
		public UID02513AE Verify(UID02513AE _Entity)
		{
			_Entity.ITEM_NO = _Entity.ITEM_NO.Trim();
			return _Entity;
		}

		/// <summary>
		/// The returned list is new, but it holds the same entity instances as the input.
		/// </summary>
		public List<UID02513AE> Verify(List<UID02513AE> _Entitys)
		{
			List<UID02513AE> oEntitys = new List<UID02513AE>();
			foreach (UID02513AE _Entity in _Entitys)
			{
				oEntitys.Add(Verify(_Entity));
			}
			return oEntitys;
		}
		#endregion

		#region Default
		/// <summary>
		/// Each listed column is passed with its current value to getDefault and replaced by the
		/// result; audit and security fields are left untouched.
		/// </summary>
		public UID02513AE Default(UID02513AE _Entity)
		{
			_Entity.ITEM_NO = objDefault.getDefault("ITEM_NO", _Entity.ITEM_NO);
			_Entity.ITEM_ABBR_NAME = objDefault.getDefault("ITEM_ABBR_NAME", _Entity.ITEM_ABBR_NAME);
			_Entity.ITEM_NAME01 = objDefault.getDefault("ITEM_NAME01", _Entity.ITEM_NAME01);
			_Entity.ITEM_NAME02 = objDefault.getDefault("ITEM_NAME02", _Entity.ITEM_NAME02);
			_Entity.ITEM_TP_CODE = objDefault.getDefault("ITEM_TP_CODE", _Entity.ITEM_TP_CODE);
			_Entity.CLASS_CODE = objDefault.getDefault("CLASS_CODE", _Entity.CLASS_CODE);
			_Entity.CAT_CODE = objDefault.getDefault("CAT_CODE", _Entity.CAT_CODE);
			return _Entity;
		}

		public List<UID02513AE> Default(List<UID02513AE> _Entitys)
		{
			List<UID02513AE> oEntitys = new List<UID02513AE>();
			foreach (UID02513AE _Entity in _Entitys)
			{
				oEntitys.Add(Default(_Entity));
			}
			return oEntitys;
		}
		#endregion

		#region Search
		/// <summary>
		/// Fills a grid: results go into a Wxf table attached to the entity rather than into the
		/// entity's own fields.
		/// </summary>
		public UID02513AE Search(XEventArgs objEventArgs, UID02513AE _Entity)
		{
			if (!_DocsPermission.AccessRight("UID02513A", ZZLOGON_ID, "ACCESS"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02513A", "NotAccessRight", ""));
				return _Entity;
			}

			ZZSQLStatement oZZSQLStatement = new ZZSQLStatement();
			oZZSQLStatement.Trans = Trans;
			oZZSQLStatement.UID_CODE = "UID02513A";
			oZZSQLStatement.ZZLiveBlock = ZZLiveBlock;
			// Asks for one row more than the page size, e.g. Top 50 gives Restrict 51, and the
			// same limit is applied to the reader below.
			oZZSQLStatement.Restrict = objEventArgs.Top + 1;
			// Loads the stored query definition QID02513A, whose AttributeMappings drive both the
			// grid columns and the row reading below.
			oZZSQLStatement.Process("QID02513A");
			ZZQLite _Query = oZZSQLStatement.oZZQLite;

			// SearchField and Value
			_Query.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
			_Query.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
			_Query.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);

			// Composes the final SQL, so it must follow every AddXWhereClause call.
			_Query.Make();
			QueryRows rows = new QueryRows(Trans);
			rows.CommandText = _Query.SQLStatement;
			rows.Top = oZZSQLStatement.Restrict;
			rows.Open();

			// Columns are declared in AttributeMappings order, between XDeclareStart and
			// XDeclareFinal, before any row is added.
			Wxf oWxf = new Wxf();
			oWxf.XDeclareStart();
			foreach (AttributeMapping o in _Query.AttributeMappings)
			{
				oWxf.XDeclare(o);
			}
			oWxf.XDeclareFinal();

			ZZCOLUMN oZZCOLUMN = new ZZCOLUMN();
			oZZCOLUMN.Trans = Trans;

			while (!rows.EOF)
			{
				string _PKey = "";
				oWxf.AddNew();
				int nCounter = 0;
				foreach (AttributeMapping o in _Query.AttributeMappings)
				{
					// Values are read by position, so the SELECT column order must match the
					// AttributeMappings order one to one.
					Object _Value = rows[nCounter];
					oWxf[o.Name] = _Value;
					// Looks up column metadata once per column per row to learn whether it is part
					// of the primary key.
					oZZCOLUMN.getDefault(o.TableName, o.ColumnName);
					if (oZZCOLUMN.PK_COLUMN_BIT)
					{
						if (_PKey != "") _PKey += "|";
						// Each key column becomes Base64 of "COLUMN=value"; with two key columns
						// the result is enc("ITEM_NO=A01") + "|" + enc of the second pair, stored
						// as PK_DATA.
						_PKey += ZZGeneral.Base64Encoder(o.ColumnName + "=" + _Value);
					}
					nCounter++;
				}
				oWxf.PK_DATA = _PKey;
				oWxf.Update();
				rows.MoveNext();
			}
			rows.Close();

			_Entity.Wxf = oWxf;
			return _Entity;
		}


		/// <summary>
		/// Loads a single record for the form; UDEF_CODE picks the filter and sort, and only the
		/// first returned row is used.
		/// </summary>
		public UID02513AE Retrieves(XEventArgs objEventArgs, UID02513AE _Entity)
		{
			if (!_DocsPermission.AccessRight("UID02513A", ZZLOGON_ID, "ACCESS"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02513A", "NotAccessRight", ""));
				return _Entity;
			}

			List<UID02513AE> oEntitys = new List<UID02513AE>();
			CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(Entity.PARTBLMEntity));
			objRetrieveEntity.Top = objEventArgs.Top;
			objCondition = objRetrieveEntity.NewCondition();
			// Reads the setting ZZOrderByAsc, defaulting to "YES", which flips every comparison
			// and sort direction below.
			bool bASC = _Setting.getBoolean("ZZOrderByAsc", "YES");
			switch (objEventArgs.UDEF_CODE)
			{
				case "FIRST":
					{
						objRetrieveEntity.OrderBy("ITEM_NO", bASC);
					}
					break;

				case "LAST":
					{
						// Reversing the sort makes the first returned row the last record.
						objRetrieveEntity.OrderBy("ITEM_NO", !bASC);
					}
					break;

				case "NEXT":
					{
						// P_DATA, when filled, replaces ITEM_NO as the anchor; ascending with
						// anchor "B" gives ITEM_NO > "B" sorted ascending, so row 0 is the next
						// item.
						if (_Entity.P_DATA == "")
						{
							if (bASC)
							{
								objCondition.GreaterThan("ITEM_NO", _Entity.ITEM_NO);
							}
							else
							{
								objCondition.LessThan("ITEM_NO", _Entity.ITEM_NO);
							}
						}
						else
						{
							if (bASC)
							{
								objCondition.GreaterThan("ITEM_NO", _Entity.P_DATA);
							}
							else
							{
								objCondition.LessThan("ITEM_NO", _Entity.P_DATA);
							}
						}
						objRetrieveEntity.OrderBy("ITEM_NO", bASC);
					}
					break;

				case "PREV":
					{
						// Mirror of NEXT: ascending with current "B" gives ITEM_NO < "B" sorted
						// descending, so row 0 is the nearest previous item; P_DATA is not
						// consulted here.
						if (!bASC)
						{
							objCondition.GreaterThan("ITEM_NO", _Entity.ITEM_NO);
						}
						else
						{
							objCondition.LessThan("ITEM_NO", _Entity.ITEM_NO);
						}
						objRetrieveEntity.OrderBy("ITEM_NO", !bASC);
					}
					break;

				case "CANCEL":
					{
						objRetrieveEntity.OrderBy("ITEM_NO", bASC);
					}
					break;

				// Retrieve Data From LookUp
				case "LOOKUP":
					{
						// Debug
						ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
						ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);

						// Variable For LookUp
						string d_LOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
						string d_LOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];

						// Split LookUpColumnName
						d_LOOKUP_COLUMN_NAME += ";";
						// The appended separator makes Split yield a trailing element, e.g.
						// "ITEM_NO;ITEM_NAME01" becomes ["ITEM_NO", "ITEM_NAME01", ""], and every
						// element is passed to Expression.
						string[] d_LOOKUP_COLUMN_NAME_ARRY = d_LOOKUP_COLUMN_NAME.Split(';');
						int nCounter = 0;
						while (nCounter < d_LOOKUP_COLUMN_NAME_ARRY.Length)
						{
							string _LOOKUP_COLUMN_NAME = d_LOOKUP_COLUMN_NAME_ARRY[nCounter];
							// With more than one entry in Data each expression goes into its own
							// sub-condition from NewCondition; otherwise it is added directly to
							// the main condition.
							if (objEventArgs.Data.Count > 1)
							{
								Condition objConditionEXP = objCondition.NewCondition();
								objConditionEXP.Expression(_LOOKUP_COLUMN_NAME, d_LOOKUP_DATA);
							}
							else
							{
								objCondition.Expression(_LOOKUP_COLUMN_NAME, d_LOOKUP_DATA);
							}
							nCounter++;
						}
						objRetrieveEntity.OrderBy("ITEM_NO", bASC);
					}
					break;

				//Retrieve Active Record
				case "ACTIVETAB":
					{
						// An empty ITEM_NO adds no filter, so the first row in sort order is
						// returned.
						if (_Entity.ITEM_NO != "")
						{
							objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
						}
						objRetrieveEntity.OrderBy("ITEM_NO", bASC);
					}
					break;

				default:
					{
						if (_Entity.ITEM_NO != "")
						{
							objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
						}
						objRetrieveEntity.OrderBy("ITEM_NO", bASC);
					}
					break;
			}

			// Applied after the switch so every mode, including LOOKUP, is limited to rows the
			// user's data rights allow.
			_DataPermission.AccessCondition(objCondition);
			List<Entity.PARTBLMEntity> oResult = Trans.RetrieveEntitys<Entity.PARTBLMEntity>(objRetrieveEntity);

			ZZTrace.Debug(ZFILE_NAME, "...123456..." + "[" + oResult.Count);

			// Empty results map to DataEOF for NEXT, DataBOF for PREV and DataBlank for FIRST or
			// LAST; LOOKUP and ACTIVETAB return the entity unchanged without an exception.
			if (oResult.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
			{
				_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataEOF", "DataEOF"));
				return _Entity;
			}
			else if (oResult.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
			{
				_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataBOF", "DataBOF"));
				return _Entity;
			}
			else if (oResult.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
			{
				_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataBlank", "DataBlank"));
				return _Entity;
			}
			else if (oResult.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
			{

			}
			else if (oResult.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
			{

			}
			else if (oResult.Count == 0)
			{
				// CANCEL with no rows still marks the entity Verified with its existing field
				// values; other codes leave the status as it was.
				if (objEventArgs.UDEF_CODE == "CANCEL")
					_Entity.DATA_STATUS_CODE = "Verified";
			}
			else
			{
				// Copies the row's fields and audit/security columns into the entity; dates are
				// turned into strings through _Convert.
				PARTBLMEntity _PARTBLMEntity1 = oResult[0];
				ZZTrace.IXLELIN_DEBUG_LOG = true;
				_Entity.ITEM_NO = _PARTBLMEntity1.ITEM_NO;
				_Entity.ITEM_ABBR_NAME = _PARTBLMEntity1.ITEM_ABBR_NAME;
				_Entity.ITEM_NAME01 = _PARTBLMEntity1.ITEM_NAME01;
				_Entity.ITEM_NAME02 = _PARTBLMEntity1.ITEM_NAME02;
				_Entity.ITEM_TP_CODE = _PARTBLMEntity1.ITEM_TP_CODE;
				_Entity.CLASS_CODE = _PARTBLMEntity1.CLASS_CODE;
				_Entity.CAT_CODE = _PARTBLMEntity1.CAT_CODE;
				_Entity.UZADD_DATE = _Convert.ToDateTimeString(_PARTBLMEntity1.ZADD_DATE);
				_Entity.UZADD_USER = _PARTBLMEntity1.ZADD_USER;
				_Entity.UZCHG_DATE = _Convert.ToDateTimeString(_PARTBLMEntity1.ZCHG_DATE);
				_Entity.UZCHG_USER = _PARTBLMEntity1.ZCHG_USER;
				_Entity.USECURITY_CODE1 = _PARTBLMEntity1.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2 = _PARTBLMEntity1.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3 = _PARTBLMEntity1.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4 = _PARTBLMEntity1.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5 = _PARTBLMEntity1.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6 = _PARTBLMEntity1.ZSECURITY_CODE6;
				_Entity.DATA_STATUS_CODE = "Verified";
			}
			return _Entity;
		}
		#endregion

		#region AddNew
		/// <summary>
		/// Inserts a new item. It fails with DataMiss when ITEM_NO is blank and with DataExist when
		/// it is already stored, and the security codes are stamped from the current user's data
		/// rights.
		/// </summary>
		public UID02513AE AddNew(UID02513AE _Entity)
		{
			if (!_DocsPermission.AccessRight("UID02513A", ZZLOGON_ID, "ADDNEW"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02513A", "NotAddnewRight", ""));
				return _Entity;
			}

			// Verify
			_Entity.ATVT_CODE = "ADDNEW";
			_Entity = Verify(_Entity);
			// Checked after Verify trimmed ITEM_NO, so a value of only spaces also counts as
			// missing.
			if (_Entity.ITEM_NO == "")
			{
				_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataMiss", ""));
			}
			// Collects any earlier exceptions on the entity as well, not just DataMiss.
			if (_Entity.Exceptions.Count > 0)
			{
				return _Entity;
			}

			// Entity
			PARTBLMEntity objPARTBLMEntity = new PARTBLMEntity();
			// Global Define for PK 
			ZZHDKeyLib oZZHDKeyLib = new Ixlelin.Framework.ZZHDKeyLib();
			oZZHDKeyLib.Trans = Trans;

			objPARTBLMEntity.ITEM_NO = _Entity.ITEM_NO;
			// Loads by the key set just above; Verified true means a row with this ITEM_NO already
			// exists.
			Trans.RetrieveEntity(objPARTBLMEntity);
			if (objPARTBLMEntity.Verified)
			{
				_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataExist", _Entity.ITEM_NO));
				return _Entity;
			}
			objPARTBLMEntity.ZADD_DATE = System.DateTime.Now;
			objPARTBLMEntity.ZADD_USER = ZZLOGON_ID;
			// Rights are reloaded here so ACCESS_AUTH reflects the current user at the moment of
			// insert.
			_DataPermission.TABLE_NAME = "PARTBLM";
			_DataPermission.DataAccessRight();
			objPARTBLMEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			objPARTBLMEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			objPARTBLMEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			objPARTBLMEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			objPARTBLMEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			objPARTBLMEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			objPARTBLMEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
			_Entity.UZADD_DATE = _Convert.ToDateTimeString(objPARTBLMEntity.ZADD_DATE);
			_Entity.UZADD_USER = objPARTBLMEntity.ZADD_USER;
			// ZCHG_DATE and ZCHG_USER are not set on a new row, so the caller receives whatever
			// the new entity holds.
			_Entity.UZCHG_DATE = _Convert.ToDateTimeString(objPARTBLMEntity.ZCHG_DATE);
			_Entity.UZCHG_USER = objPARTBLMEntity.ZCHG_USER;
			_Entity.USECURITY_CODE1 = objPARTBLMEntity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = objPARTBLMEntity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = objPARTBLMEntity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = objPARTBLMEntity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = objPARTBLMEntity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = objPARTBLMEntity.ZSECURITY_CODE6;
			objPARTBLMEntity.ITEM_NO = _Entity.ITEM_NO;
			objPARTBLMEntity.ITEM_ABBR_NAME = _Entity.ITEM_ABBR_NAME;
			objPARTBLMEntity.ITEM_NAME01 = _Entity.ITEM_NAME01;
			objPARTBLMEntity.ITEM_NAME02 = _Entity.ITEM_NAME02;
			objPARTBLMEntity.ITEM_TP_CODE = _Entity.ITEM_TP_CODE;
			objPARTBLMEntity.CLASS_CODE = _Entity.CLASS_CODE;
			objPARTBLMEntity.CAT_CODE = _Entity.CAT_CODE;
			// Writes the row through the shared transaction; the entity is marked Verified only
			// after this call returns.
			Trans.SaveChanges(objPARTBLMEntity);
			_Entity.DATA_STATUS_CODE = "Verified";
			return _Entity;
		}
		#endregion

		#region Update
		public UID02513AE Update(UID02513AE _Entity)
		{
			if (!_DocsPermission.AccessRight("UID02513A", ZZLOGON_ID, "UPDATE"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02513A", "NotUpdateRight", ""));
				return _Entity;
			}

			// Verify
			_Entity.ATVT_CODE = "UPDATE";
			// This check runs before Verify trims ITEM_NO, unlike AddNew.
			if (_Entity.ITEM_NO == "")
			{
				_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataMiss", ""));
			}
			_Entity = Verify(_Entity);
			if (_Entity.Exceptions.Count > 0)
			{
				return _Entity;
			}

			objRetrieveEntity = new CriteriaRetrieve(typeof(Entity.PARTBLMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
			// Adds the user's update restrictions, so a row outside them is reported as DataNotFd
			// just like a missing one.
			_DataPermission.UpdateCondition(objCondition);
			EntityObject _EntityObject = Trans.RetrieveEntity(objRetrieveEntity);

			if (_EntityObject != null)
			{
				PARTBLMEntity _PARTBLMEntity = (PARTBLMEntity)_EntityObject;
				if (_PARTBLMEntity.Verified)
				{
					// Only the change stamp is updated; ZADD_DATE, ZADD_USER and the security
					// codes keep their stored values.
					_PARTBLMEntity.ZCHG_DATE = System.DateTime.Now;
					_PARTBLMEntity.ZCHG_USER = ZZLOGON_ID;
					_PARTBLMEntity.ITEM_NO = _Entity.ITEM_NO;
					_PARTBLMEntity.ITEM_ABBR_NAME = _Entity.ITEM_ABBR_NAME;
					_PARTBLMEntity.ITEM_NAME01 = _Entity.ITEM_NAME01;
					_PARTBLMEntity.ITEM_NAME02 = _Entity.ITEM_NAME02;
					_PARTBLMEntity.ITEM_TP_CODE = _Entity.ITEM_TP_CODE;
					_PARTBLMEntity.CLASS_CODE = _Entity.CLASS_CODE;
					_PARTBLMEntity.CAT_CODE = _Entity.CAT_CODE;
					Trans.SaveChanges(_PARTBLMEntity);
					// Echoes the saved audit and security values back to the caller after the
					// save.
					_Entity.UZADD_DATE = _Convert.ToDateTimeString(_PARTBLMEntity.ZADD_DATE);
					_Entity.UZADD_USER = _PARTBLMEntity.ZADD_USER;
					_Entity.UZCHG_DATE = _Convert.ToDateTimeString(_PARTBLMEntity.ZCHG_DATE);
					_Entity.UZCHG_USER = _PARTBLMEntity.ZCHG_USER;
					_Entity.USECURITY_CODE1 = _PARTBLMEntity.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2 = _PARTBLMEntity.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3 = _PARTBLMEntity.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4 = _PARTBLMEntity.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5 = _PARTBLMEntity.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6 = _PARTBLMEntity.ZSECURITY_CODE6;
					_Entity.DATA_STATUS_CODE = "Verified";
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", ""));
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", ""));
			}
			return _Entity;
		}
		#endregion

		#region Delete
		public UID02513AE Delete(UID02513AE _Entity)
		{
			if (!_DocsPermission.AccessRight("UID02513A", ZZLOGON_ID, "DELETE"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02513A", "NotDeleteRight", ""));
				return _Entity;
			}

			_Entity.ATVT_CODE = "DELETE";
			// ITEM_NO is used as given here; Delete does not call Verify, so it is not trimmed.
			if (_Entity.ITEM_NO == "")
			{
				_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataMiss", ""));
				return _Entity;
			}

			objRetrieveEntity = new CriteriaRetrieve(typeof(Entity.PARTBLMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
			// Adds the user's delete restrictions, so a row outside them comes back as not found.
			_DataPermission.DeleteCondition(objCondition);
			EntityObject _EntityObject = Trans.RetrieveEntity(objRetrieveEntity);
			if (_EntityObject != null)
			{
				if (_EntityObject.Verified)
				{
					// On success no exception is added and DATA_STATUS_CODE is not changed.
					Trans.DeleteEntity(_EntityObject);
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", ""));
					return _Entity;
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", ""));
			}
			return _Entity;
		}
		#endregion

		#region AdditionFunc
		/// <summary>
		/// Hook for screen-specific actions; it currently returns the entity unchanged.
		/// </summary>
		public UID02513AE UserDefine(XEventArgs cMethod, UID02513AE _Entity)
		{
			return _Entity;
		}
		#endregion
	}
}
