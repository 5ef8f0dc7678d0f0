using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using FrameWork;
using LitJson;
using UnityEngine;

/// <summary>
/// Applies a server-style reply to the player database. A reply is {"ec":n, "sync":{"update":[..],
/// "delete":[..]}} where each entry is {"tbl":table, "data":"v1|v2|.."} with the row's values in
/// the table's column order. Each applied row is announced by an event named after its table with
/// (table, DataStoreEventType, row dictionary).
/// </summary>
public class DataManager : Singleton<DataManager>
{
    /// <summary>
    /// The columns and types lists run parallel by column position. keys holds column indexes
    /// listed in primary-key order.
    /// </summary>
    private class TableInfo
    {
        public List<string> columns = new List<string>();
        public List<string> types = new List<string>();
        public List<int> keys = new List<int>();
    }

    /// <summary>
    /// This cache is keyed by table name and is never cleared.
    /// </summary>
    private Dictionary<string, TableInfo> _tables = new Dictionary<string, TableInfo>();

    /// <summary>
    /// Writes the sync (when applySync) and raises the table events, then hands the reply to succ.
    /// A reply with an error ec writes nothing and ends in fail with its ec, never in succ; fail
    /// gets ec -1 when a row could not be written.
    /// </summary>
    public void handleData(JsonData data, bool applySync, bool showError, Action<JsonData> succ = null, Action<int> fail = null)
    {
        Handle(data, applySync, showError, true, succ, fail);
    }

    /// <summary>
    /// As handleData, but only writes the database: no table events are raised.
    /// </summary>
    public void handleDataOnlyForDB(JsonData data, bool applySync, bool showError, Action<JsonData> succ = null, Action<int> fail = null)
    {
        Handle(data, applySync, showError, false, succ, fail);
    }

    private void Handle(JsonData data, bool applySync, bool showError, bool raiseEvents, Action<JsonData> succ, Action<int> fail)
    {
        // A reply without an ec counts as success.
        int ec = 0;
        if (data.IsObject && data.Keys.Contains("ec"))
        {
            ec = (int)data["ec"];
        }
        bool written = true;
        if (ec == 0 && applySync && data.IsObject && data.Keys.Contains("sync"))
        {
            written = ApplySync(data["sync"], raiseEvents);
        }
        if (ec != 0)
        {
            if (showError)
            {
                UnityEngine.Debug.LogWarning("DataManager reply ec: " + ec);
            }
            if (fail != null)
            {
                fail(ec);
            }
            return;
        }
        // A row that could not be written sends fail(-1), and then succ is still called with the
        // same reply. With no fail callback, the write failure goes unreported.
        if (!written && fail != null)
        {
            fail(-1);
        }
        if (succ != null)
        {
            succ(data);
        }
    }

    private bool ApplySync(JsonData sync, bool raiseEvents)
    {
        List<object[]> events = new List<object[]>();
        bool ok = true;
        // The commit runs even when some rows were rejected. Rows that fit their table are kept,
        // and only the rejected ones are skipped.
        DBManager.Instance.execute("begin");
        if (sync.IsObject && sync.Keys.Contains("delete"))
        {
            // Deletes are applied before updates. A reply that deletes a key and also sends a new
            // row for it therefore ends up with the new row, and the delete events come first in
            // the list.
            ok &= ApplyRows(sync["delete"], DataStoreEventType.Delete, events);
        }
        if (sync.IsObject && sync.Keys.Contains("update"))
        {
            // Update rows are written with insert or replace and announced with the Insert event
            // type.
            ok &= ApplyRows(sync["update"], DataStoreEventType.Insert, events);
        }
        DBManager.Instance.execute("commit");
        if (raiseEvents)
        {
            bool taskChanged = false;
            bool challengeChanged = false;
            for (int i = 0; i < events.Count; i++)
            {
                string tbl = (string)events[i][0];
                // The whole triple of table, type and row dictionary is sent as the event's
                // argument.
                EventDispatcher.SendEvent(tbl, events[i]);
                // A reply that touches three daily-task rows sends three table events but only one
                // Data_Task_Change.
                if (tbl == Constant.tbl_player_daily_task || tbl == Constant.tbl_player_achivement || tbl == Constant.tbl_player_main_task)
                {
                    taskChanged = true;
                }
                else if (tbl == Constant.tbl_player_challenge)
                {
                    challengeChanged = true;
                }
            }
            // Summary events once per reply, after the table events.
            if (taskChanged)
            {
                EventDispatcher.SendEvent(DataEventDef.Data_Task_Change);
            }
            if (challengeChanged)
            {
                EventDispatcher.SendEvent(DataEventDef.Data_Challenge_TotalScore_Changed);
            }
        }
        return ok;
    }

    private bool ApplyRows(JsonData rows, DataStoreEventType type, List<object[]> events)
    {
        bool ok = true;
        if (!rows.IsArray)
        {
            return ok;
        }
        for (int i = 0; i < rows.Count; i++)
        {
            string tbl = (string)rows[i]["tbl"];
            string text = (string)rows[i]["data"];
            TableInfo info = GetTable(tbl);
            // A value cannot contain '|': it would split into an extra field, and the count check
            // would reject the row. A table with four columns needs data such as "a|b|c|d".
            string[] values = text.Split('|');
            if (info == null || values.Length != info.columns.Count)
            {
                UnityEngine.Debug.LogError("DataManager: row does not fit table " + tbl + ": " + text);
                ok = false;
                continue;
            }
            Dictionary<string, object> row = new Dictionary<string, object>();
            object[] args = new object[values.Length];
            for (int c = 0; c < values.Length; c++)
            {
                args[c] = ParseValue(values[c], info.types[c]);
                // The dictionary maps each column name to its parsed value, and args keeps the
                // same values in column order for the SQL.
                row[info.columns[c]] = args[c];
            }
            if (type == DataStoreEventType.Delete)
            {
                Delete(tbl, info, args);
            }
            else
            {
                // Column names are double-quoted and listed in table order, with one ? per column,
                // so args lines up with them.
                StringBuilder sql = new StringBuilder("insert or replace into " + tbl + " (");
                StringBuilder marks = new StringBuilder();
                for (int c = 0; c < info.columns.Count; c++)
                {
                    sql.Append(c == 0 ? "" : ",").Append('"').Append(info.columns[c]).Append('"');
                    marks.Append(c == 0 ? "?" : ",?");
                }
                sql.Append(") values (").Append(marks).Append(')');
                DBManager.Instance.execute(sql.ToString(), args);
            }
            events.Add(new object[] { tbl, type, row });
        }
        return ok;
    }

    private void Delete(string tbl, TableInfo info, object[] args)
    {
        // The where clause matches the primary-key columns. A table without a primary key must
        // match every column.
        List<int> keys = info.keys.Count > 0 ? info.keys : null;
        StringBuilder sql = new StringBuilder("delete from " + tbl + " where ");
        List<object> where = new List<object>();
        int n = keys != null ? keys.Count : info.columns.Count;
        for (int k = 0; k < n; k++)
        {
            int c = keys != null ? keys[k] : k;
            // For a table whose key columns sit at indexes 0 and 2, the statement compares only
            // those two columns, taking their values from args[0] and args[2].
            sql.Append(k == 0 ? "" : " and ").Append('"').Append(info.columns[c]).Append("\"=?");
            where.Add(args[c]);
        }
        DBManager.Instance.execute(sql.ToString(), where.ToArray());
    }

    private static object ParseValue(string value, string type)
    {
        // The declared type is matched by substring. For example, "INTEGER" and "BIGINT" contain
        // INT, and "FLOAT" contains FLOA. Any other declared type, including an empty one, keeps
        // the value as a string.
        string t = type.ToUpperInvariant();
        if (t.Contains("INT"))
        {
            int i;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                return i;
            }
            double d;
            // An INT column given "3.0" fails int.TryParse, parses as the double 3.0 and becomes
            // 3. Text such as "x" becomes 0.
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return (int)d;
            }
            return 0;
        }
        if (t.Contains("REAL") || t.Contains("FLOA") || t.Contains("DOUB"))
        {
            double d;
            // When parsing fails, d keeps its default, so an unreadable REAL value is stored as 0.
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
            return d;
        }
        return value;
    }

    /// <summary>
    /// Column names, declared types and key columns of a table, read once from the database.
    /// </summary>
    private TableInfo GetTable(string tbl)
    {
        TableInfo info;
        if (_tables.TryGetValue(tbl, out info))
        {
            return info;
        }
        List<Dictionary<string, object>> cols = DBManager.Instance.execute("pragma table_info(\"" + tbl + "\")");
        if (cols.Count == 0)
        {
            return null;
        }
        info = new TableInfo();
        SortedDictionary<int, int> keyOrder = new SortedDictionary<int, int>();
        for (int i = 0; i < cols.Count; i++)
        {
            info.columns.Add((string)cols[i]["name"]);
            info.types.Add(Convert.ToString(cols[i]["type"]));
            int pk = Convert.ToInt32(cols[i]["pk"]);
            if (pk > 0)
            {
                // pk is the column's 1-based position in the primary key, and non-key columns have
                // 0. For example, columns a (pk 2), b (pk 0) and c (pk 1) give keys [2, 0].
                keyOrder[pk] = i;
            }
        }
        info.keys.AddRange(keyOrder.Values);
        _tables.Add(tbl, info);
        return info;
    }
}
