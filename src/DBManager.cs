using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using FrameWork;
using Outset;
using UnityEngine;

/// <summary>
/// Owns the player database (persistentDataPath/DB/player.db) and runs SQL on it through SqliteDLL.
/// </summary>
public class DBManager : Singleton<DBManager>
{
    private const string DB_PATH = "/DB/player.db";

    // SQLITE_TRANSIENT: sqlite copies bound text and blobs before the call returns
    private static readonly IntPtr TRANSIENT = new IntPtr(-1);

    private IntPtr _db = IntPtr.Zero;

    /// <summary>
    /// Copies the shipped database to persistentDataPath when it is not there yet, then opens and
    /// keys it. The first copy's player row is this player's: it is stamped as created now.
    /// </summary>
    public AsyncLoadProcess Init()
    {
        AsyncLoadProcess process = new AsyncLoadProcess();
        if (_db == IntPtr.Zero)
        {
            string dstPath = Application.persistentDataPath + DB_PATH;
            bool first = !File.Exists(dstPath);
            if (first)
            {
                string srcPath = Application.streamingAssetsPath + DB_PATH;
                Directory.CreateDirectory(Path.GetDirectoryName(dstPath));
                FileUtil.WriteFile(dstPath, FileUtil.ReadFile(srcPath));
            }
            Open(dstPath);
            if (first)
            {
                // the shipped player becomes this one: created at his first start
                execute("update player set create_time = ?", ToolUtil.getNowUtcSeconds());
            }
        }
        process.SetComplete();
        return process;
    }

    private void Open(string path)
    {
        if (SqliteDLL.sqlite3_open(path, out _db) != SqliteDLL.SQLITE_OK)
        {
            UnityEngine.Debug.LogError("DBManager open failed: " + path + " " + ErrorMessage());
            return;
        }
        string key = CommonConstants.PASSWORD;
        SqliteDLL.sqlite3_key(_db, key, Encoding.UTF8.GetByteCount(key));
    }

    private string ErrorMessage()
    {
        return Marshal.PtrToStringUTF8(SqliteDLL.sqlite3_errmsg(_db));
    }

    /// <summary>
    /// Runs one statement with its ? parameters bound in order and returns the rows, each keyed by
    /// column name (the first column of a name wins). A failed statement logs and gives no rows.
    /// </summary>
    public List<Dictionary<string, object>> execute(string sql, params object[] args)
    {
        List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
        if (_db == IntPtr.Zero)
        {
            Init();
        }
        IntPtr stmt;
        if (SqliteDLL.sqlite3_prepare_v2(_db, sql, -1, out stmt, IntPtr.Zero) != SqliteDLL.SQLITE_OK)
        {
            UnityEngine.Debug.LogError("DBManager prepare failed: " + ErrorMessage() + " sql: " + sql);
            return rows;
        }
        if (args != null)
        {
            for (int i = 0; i < args.Length; i++)
            {
                Bind(stmt, i + 1, args[i]);
            }
        }
        int columnCount = SqliteDLL.sqlite3_column_count(stmt);
        int rc;
        while ((rc = SqliteDLL.sqlite3_step(stmt)) == SqliteDLL.SQLITE_ROW)
        {
            Dictionary<string, object> row = new Dictionary<string, object>();
            for (int c = 0; c < columnCount; c++)
            {
                string name = Marshal.PtrToStringUTF8(SqliteDLL.sqlite3_column_name(stmt, c));
                if (!row.ContainsKey(name))
                {
                    row.Add(name, ReadColumn(stmt, c));
                }
            }
            rows.Add(row);
        }
        if (rc != SqliteDLL.SQLITE_DONE)
        {
            UnityEngine.Debug.LogError("DBManager step failed: " + ErrorMessage() + " sql: " + sql);
        }
        SqliteDLL.sqlite3_finalize(stmt);
        return rows;
    }

    private static void Bind(IntPtr stmt, int index, object value)
    {
        if (value == null)
        {
            return;
        }
        if (value is int || value is short || value is byte || value is bool || value is Enum)
        {
            SqliteDLL.sqlite3_bind_int(stmt, index, Convert.ToInt32(value));
        }
        else if (value is long)
        {
            long l = (long)value;
            if (l >= int.MinValue && l <= int.MaxValue)
            {
                SqliteDLL.sqlite3_bind_int(stmt, index, (int)l);
            }
            else
            {
                SqliteDLL.sqlite3_bind_double(stmt, index, l);
            }
        }
        else if (value is float || value is double || value is decimal)
        {
            SqliteDLL.sqlite3_bind_double(stmt, index, Convert.ToDouble(value));
        }
        else if (value is byte[])
        {
            byte[] blob = (byte[])value;
            SqliteDLL.sqlite3_bind_blob(stmt, index, blob, blob.Length, TRANSIENT);
        }
        else
        {
            byte[] text = Encoding.UTF8.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            SqliteDLL.sqlite3_bind_text(stmt, index, text, text.Length, TRANSIENT);
        }
    }

    private static object ReadColumn(IntPtr stmt, int c)
    {
        switch (SqliteDLL.sqlite3_column_type(stmt, c))
        {
            case SqliteDLL.SQLITE_INTEGER:
                return SqliteDLL.sqlite3_column_int(stmt, c);
            case SqliteDLL.SQLITE_FLOAT:
                return SqliteDLL.sqlite3_column_double(stmt, c);
            case SqliteDLL.SQLITE_TEXT:
                return Marshal.PtrToStringUTF8(SqliteDLL.sqlite3_column_text(stmt, c));
            case SqliteDLL.SQLITE_BLOB:
                int length = SqliteDLL.sqlite3_column_bytes(stmt, c);
                byte[] blob = new byte[length];
                if (length > 0)
                {
                    Marshal.Copy(SqliteDLL.sqlite3_column_blob(stmt, c), blob, 0, length);
                }
                return blob;
            default:
                return null;
        }
    }

    /// <summary>
    /// Adds the multi-stage table to a database made before it existed.
    /// </summary>
    public void CreateMultipleStageDB()
    {
        execute("create table if not exists player_multiple_stage (player_id integer not null, stage_level_id integer not null, count integer not null default 0, primary key (player_id, stage_level_id))");
    }
}
