/*
 * Wraps one id column: InitWithAttributes converts data["id"] to an int and returns this, and Id
 * reads or writes it.
 */
using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// Id生成器.
/// </summary>
public class T_IDGenerator : SqlDataBase
{

	private int id;





	public override SqlDataBase InitWithAttributes (Dictionary<string,object> data)
	{
		id = Convert.ToInt32 (data ["id"]);
		return this;
	}




	public int Id {
		get {
			return this.id;
		}
		set {
			this.id = value;
		}
	}
}
