/*
 * Holds one PARTBLM row as string properties, each mapped to its column by AttributeMapping, with
 * ITEM_NO as the key. It also carries common state that the UI and model pass back and forth: a
 * status code, activity codes, a Wxf grid, six string security codes plus an int right, add/change
 * audit strings, and an Exceptions list that handlers check after each model call. Every string
 * field starts as "" rather than null, except DATA_STATUS_CODE. PK_DATA is derived from ITEM_NO on
 * each read, so it cannot go stale.
 */
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel {
//Table Name = PARTBLM
//DESCRIPTION_ALTERNATIVE_WORDS UID02513A
public class UID02513AE : EntityObject {
	//Legend
	//ZZPX_COMMON_COLUMNS - Common columns create automatically
	//ZZPX_m[Objectname] - Mcolumn create automatically
	//ZZPX_d[Objectname] - Dcolumn create automatically

	//Records
	[AttributeMapping(TableName="PARTBLM", ColumnName="ITEM_NO")]
	public string ITEM_NO { // Columns Primary-key
		get {
			return _ITEM_NO;
		}
		set {
			_ITEM_NO = value;
		}
	}
	/// <summary>
	/// ITEM_NO is the only primary-key column and the only input to PK_DATA. The PICKUP and
	/// ACTIVETAB branches in the UI set it before retrieval.
	/// </summary>
	private string _ITEM_NO = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ITEM_ABBR_NAME")]
	public string ITEM_ABBR_NAME { // Columns 品番略称
		get {
			return _ITEM_ABBR_NAME;
		}
		set {
			_ITEM_ABBR_NAME = value;
		}
	}
	private string _ITEM_ABBR_NAME = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ITEM_NAME01")]
	public string ITEM_NAME01 { // Columns 品番名称１
		get {
			return _ITEM_NAME01;
		}
		set {
			_ITEM_NAME01 = value;
		}
	}
	private string _ITEM_NAME01 = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ITEM_NAME02")]
	public string ITEM_NAME02 { // Columns 品番名称２
		get {
			return _ITEM_NAME02;
		}
		set {
			_ITEM_NAME02 = value;
		}
	}
	private string _ITEM_NAME02 = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ITEM_TP_CODE")]
	public string ITEM_TP_CODE { // Columns 商品種別
		get {
			return _ITEM_TP_CODE;
		}
		set {
			_ITEM_TP_CODE = value;
		}
	}
	private string _ITEM_TP_CODE = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="CLASS_CODE")]
	public string CLASS_CODE { // Columns 商品階層
		get {
			return _CLASS_CODE;
		}
		set {
			_CLASS_CODE = value;
		}
	}
	private string _CLASS_CODE = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="CAT_CODE")]
	public string CAT_CODE { // Columns カテゴリ
		get {
			return _CAT_CODE;
		}
		set {
			_CAT_CODE = value;
		}
	}
	private string _CAT_CODE = "";
	


	//For WebLookup or Dialog 
	public List<LogisticException> Exceptions = new List<LogisticException>();

	//ZZPX_COMMON_COLUMNS
	public string DATA_STATUS_CODE {
		get {
			return _DATA_STATUS_CODE;
		}
		set {
			_DATA_STATUS_CODE = value;
		}
	}
	/// <summary>
	/// A new entity starts as "Unproven". OnRetrieve in the UI adopts a retrieved entity only when
	/// this reads "Verified", so the model must set that value for a lookup result to replace the
	/// view's entity.
	/// </summary>
	private string _DATA_STATUS_CODE = "Unproven";
	
	public string DATA_ATVT_CODE {
		get {
			return _DATA_ATVT_CODE;
		}
		set {
			_DATA_ATVT_CODE = value;
		}
	}
	private string _DATA_ATVT_CODE = "";
	
	public string ATVT_CODE {
		get {
			return _ATVT_CODE;
		}
		set {
			_ATVT_CODE = value;
		}
	}
	private string _ATVT_CODE = "";
	
	public string P_DATA {
		get {
			return _P_DATA;
		}
		set {
			_P_DATA = value;
		}
	}
	private string _P_DATA = "";

	public Wxf Wxf {
		get {
			return _Wxf;
		}
		set {
			_Wxf = value;
		}
	}
	/// <summary>
	/// Created eagerly, so Wxf is never null on a fresh instance, even before a search has filled
	/// it.
	/// </summary>
	private Wxf _Wxf = new Wxf();

	public string PK_DATA {
		get {
			// Computed on every read, with no backing field. For example, ITEM_NO "A1" yields the
			// Base64 of "ITEM_NO=A1". An empty key still encodes "ITEM_NO=". The UI's PICKUP
			// branch splits this name=value form with DecodeBase64 and reads it back by the
			// "ITEM_NO" name.
			return ZZGeneral.Base64Encoder("ITEM_NO="+ITEM_NO);
		}
	}
	
	public string USECURITY_CODE1 {
		get {
			return _USECURITY_CODE1;
		}
		set {
			_USECURITY_CODE1 = value;
		}
	}
	private string _USECURITY_CODE1 = "";
	
	public string USECURITY_CODE2 {
		get {
			return _USECURITY_CODE2;
		}
		set {
			_USECURITY_CODE2 = value;
		}
	}
	private string _USECURITY_CODE2 = "";
	
	public string USECURITY_CODE3 {
		get {
			return _USECURITY_CODE3;
		}
		set {
			_USECURITY_CODE3 = value;
		}
	}
	private string _USECURITY_CODE3 = "";
	
	public string USECURITY_CODE4 {
		get {
			return _USECURITY_CODE4;
		}
		set {
			_USECURITY_CODE4 = value;
		}
	}
	private string _USECURITY_CODE4 = "";
	
	public string USECURITY_CODE5 {
		get {
			return _USECURITY_CODE5;
		}
		set {
			_USECURITY_CODE5 = value;
		}
	}
	private string _USECURITY_CODE5 = "";
	
	public string USECURITY_CODE6 {
		get {
			return _USECURITY_CODE6;
		}
		set {
			_USECURITY_CODE6 = value;
		}
	}
	private string _USECURITY_CODE6 = "";

	public int USECURITY_RIGHT {
		get {
			return _USECURITY_RIGHT;
		}
		set {
			_USECURITY_RIGHT = value;
		}
	}
	/// <summary>
	/// The only integer among the security members. It starts at 50 rather than zero.
	/// </summary>
	private int _USECURITY_RIGHT = 50;

	public string UZADD_DATE {
		get {
			return _UZADD_DATE;
		}
		set {
			_UZADD_DATE = value;
		}
	}
	/// <summary>
	/// Audit dates are kept as plain strings with no parsing here, and are empty until something
	/// assigns them.
	/// </summary>
	private string _UZADD_DATE = "";
	
	public string UZADD_USER {
		get {
			return _UZADD_USER;
		}
		set {
			_UZADD_USER = value;
		}
	}
	private string _UZADD_USER = "";


	public string UZCHG_DATE {
		get {
			return _UZCHG_DATE;
		}
		set {
			_UZCHG_DATE = value;
		}
	}
	private string _UZCHG_DATE = "";
	
	public string UZCHG_USER {
		get {
			return _UZCHG_USER;
		}
		set {
			_UZCHG_USER = value;
		}
	}
	private string _UZCHG_USER = "";
}

}
