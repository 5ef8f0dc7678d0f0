/*
 * Holds one player_daily_task row as nine ints, filled by InitWithAttributes from a column-name
 * map and written out by ToString as a '|'-joined line. The properties in between read and write
 * the fields with no checks. This class gives the three paramN columns and status no meaning; it
 * stores them and echoes them back unchanged.
 */
using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// A row of the player table player_daily_task. ToString joins the columns with '|' in table order, the
/// form DataManager writes back.
/// </summary>
public class T_PlayerDailyTask : SqlDataBase
{
    private int player_id;
    private int task_id;
    private int series;
    private int degree;
    private int day;
    private int param1;
    private int param2;
    private int param3;
    private int status;

    /// <summary>
    /// Reads all nine columns by name. A missing key throws, a null value becomes 0, and a value
    /// that does not fit an int throws OverflowException. Fields are assigned one by one, so if a
    /// later column fails, the earlier fields already hold the new row's values.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.player_id = Convert.ToInt32(data["player_id"]);
        this.task_id = Convert.ToInt32(data["task_id"]);
        this.series = Convert.ToInt32(data["series"]);
        this.degree = Convert.ToInt32(data["degree"]);
        this.day = Convert.ToInt32(data["day"]);
        this.param1 = Convert.ToInt32(data["param1"]);
        this.param2 = Convert.ToInt32(data["param2"]);
        this.param3 = Convert.ToInt32(data["param3"]);
        this.status = Convert.ToInt32(data["status"]);
        return this;
    }

    /// <summary>
    /// Nine values and eight separators in field order: player 5, task 12, series 1, degree 2, day
    /// 300, params 0, 0, 0 and status 1 give "5|12|1|2|300|0|0|0|1".
    /// </summary>
    public override string ToString()
    {
        return this.player_id + "|" + this.task_id + "|" + this.series + "|" + this.degree + "|" + this.day + "|" + this.param1 + "|" + this.param2 + "|" + this.param3 + "|" + this.status;
    }

    public int PlayerId
    {
        get
        {
            return this.player_id;
        }
        set
        {
            this.player_id = value;
        }
    }

    public int TaskId
    {
        get
        {
            return this.task_id;
        }
        set
        {
            this.task_id = value;
        }
    }

    public int Series
    {
        get
        {
            return this.series;
        }
        set
        {
            this.series = value;
        }
    }

    public int Degree
    {
        get
        {
            return this.degree;
        }
        set
        {
            this.degree = value;
        }
    }

    public int Day
    {
        get
        {
            return this.day;
        }
        set
        {
            this.day = value;
        }
    }

    public int Param1
    {
        get
        {
            return this.param1;
        }
        set
        {
            this.param1 = value;
        }
    }

    public int Param2
    {
        get
        {
            return this.param2;
        }
        set
        {
            this.param2 = value;
        }
    }

    public int Param3
    {
        get
        {
            return this.param3;
        }
        set
        {
            this.param3 = value;
        }
    }

    public int Status
    {
        get
        {
            return this.status;
        }
        set
        {
            this.status = value;
        }
    }
}
