/*
 * Holds one PARTBLM record as plain get/set properties, each tagged with an AttributeMapping that
 * names table PARTBLM and a column spelled like the property. The accessors do no checking or
 * conversion. A new object starts with "" in every string property, DateTime.MinValue in ZADD_DATE
 * and ZCHG_DATE, and 0 in ZSECURITY_RIGHT, so none of them reads as null until null is assigned.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity {
//Table Name = PARTBLM
public class PARTBLMEntity : EntityObject {
	/// <summary>
	/// The column is given as text in ColumnName, separate from the property name, so renaming one
	/// does not rename the other.
	/// </summary>
	[AttributeMapping(TableName="PARTBLM", ColumnName="ITEM_NO")]
	public string ITEM_NO {
		get {
			return _ITEM_NO;
		}
		set {
			_ITEM_NO = value;
		}
	}
	/// <summary>
	/// Each private backing field carries the start value; the setter stores whatever it gets, ""
	/// and null alike.
	/// </summary>
	private string _ITEM_NO = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ITEM_ABBR_NAME")]
	public string ITEM_ABBR_NAME {
		get {
			return _ITEM_ABBR_NAME;
		}
		set {
			_ITEM_ABBR_NAME = value;
		}
	}
	private string _ITEM_ABBR_NAME = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ITEM_NAME01")]
	public string ITEM_NAME01 {
		get {
			return _ITEM_NAME01;
		}
		set {
			_ITEM_NAME01 = value;
		}
	}
	private string _ITEM_NAME01 = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ITEM_NAME02")]
	public string ITEM_NAME02 {
		get {
			return _ITEM_NAME02;
		}
		set {
			_ITEM_NAME02 = value;
		}
	}
	private string _ITEM_NAME02 = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ITEM_TP_CODE")]
	public string ITEM_TP_CODE {
		get {
			return _ITEM_TP_CODE;
		}
		set {
			_ITEM_TP_CODE = value;
		}
	}
	private string _ITEM_TP_CODE = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="CLASS_CODE")]
	public string CLASS_CODE {
		get {
			return _CLASS_CODE;
		}
		set {
			_CLASS_CODE = value;
		}
	}
	private string _CLASS_CODE = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="CAT_CODE")]
	public string CAT_CODE {
		get {
			return _CAT_CODE;
		}
		set {
			_CAT_CODE = value;
		}
	}
	private string _CAT_CODE = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ZADD_DATE")]
	public DateTime ZADD_DATE {
		get {
			return _ZADD_DATE;
		}
		set {
			_ZADD_DATE = value;
		}
	}
	/// <summary>
	/// DateTime cannot hold null, so DateTime.MinValue is the start value here and in _ZCHG_DATE;
	/// code that reads the entity can compare against it to tell a date that was never set.
	/// </summary>
	private DateTime _ZADD_DATE = DateTime.MinValue;
	
	/// <summary>
	/// ZADD_USER and ZCHG_USER are kept as text beside the two dates, and nothing here ties each
	/// user to its date.
	/// </summary>
	[AttributeMapping(TableName="PARTBLM", ColumnName="ZADD_USER")]
	public string ZADD_USER {
		get {
			return _ZADD_USER;
		}
		set {
			_ZADD_USER = value;
		}
	}
	private string _ZADD_USER = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ZCHG_DATE")]
	public DateTime ZCHG_DATE {
		get {
			return _ZCHG_DATE;
		}
		set {
			_ZCHG_DATE = value;
		}
	}
	private DateTime _ZCHG_DATE = DateTime.MinValue;
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ZCHG_USER")]
	public string ZCHG_USER {
		get {
			return _ZCHG_USER;
		}
		set {
			_ZCHG_USER = value;
		}
	}
	private string _ZCHG_USER = "";
	
	/// <summary>
	/// ZSECURITY_CODE1 to ZSECURITY_CODE6 are six string columns of identical shape, each starting
	/// at "".
	/// </summary>
	[AttributeMapping(TableName="PARTBLM", ColumnName="ZSECURITY_CODE1")]
	public string ZSECURITY_CODE1 {
		get {
			return _ZSECURITY_CODE1;
		}
		set {
			_ZSECURITY_CODE1 = value;
		}
	}
	private string _ZSECURITY_CODE1 = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ZSECURITY_CODE2")]
	public string ZSECURITY_CODE2 {
		get {
			return _ZSECURITY_CODE2;
		}
		set {
			_ZSECURITY_CODE2 = value;
		}
	}
	private string _ZSECURITY_CODE2 = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ZSECURITY_CODE3")]
	public string ZSECURITY_CODE3 {
		get {
			return _ZSECURITY_CODE3;
		}
		set {
			_ZSECURITY_CODE3 = value;
		}
	}
	private string _ZSECURITY_CODE3 = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ZSECURITY_CODE4")]
	public string ZSECURITY_CODE4 {
		get {
			return _ZSECURITY_CODE4;
		}
		set {
			_ZSECURITY_CODE4 = value;
		}
	}
	private string _ZSECURITY_CODE4 = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ZSECURITY_CODE5")]
	public string ZSECURITY_CODE5 {
		get {
			return _ZSECURITY_CODE5;
		}
		set {
			_ZSECURITY_CODE5 = value;
		}
	}
	private string _ZSECURITY_CODE5 = "";
	
	[AttributeMapping(TableName="PARTBLM", ColumnName="ZSECURITY_CODE6")]
	public string ZSECURITY_CODE6 {
		get {
			return _ZSECURITY_CODE6;
		}
		set {
			_ZSECURITY_CODE6 = value;
		}
	}
	private string _ZSECURITY_CODE6 = "";
	
	/// <summary>
	/// The only int property; its start value is 0.
	/// </summary>
	[AttributeMapping(TableName="PARTBLM", ColumnName="ZSECURITY_RIGHT")]
	public int ZSECURITY_RIGHT {
		get {
			return _ZSECURITY_RIGHT;
		}
		set {
			_ZSECURITY_RIGHT = value;
		}
	}
	private int _ZSECURITY_RIGHT = 0;
}
}
