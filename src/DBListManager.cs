/*
 * Copies every table of the database behind DBManager into the static GameDataObjct map, keyed by
 * table name, which the DAO class later turns into typed objects. Init does all the work
 * synchronously and returns a process that is already complete.
 */
using System.Collections.Generic;
using Outset;
using FrameWork;

public class DBListManager : Singleton<DBListManager>
{
    /// <summary>
    /// Each value is the table's rows, and each row maps column name to value. Dictionary.Add
    /// throws on a repeated key, so a second Init call fails on the first table.
    /// </summary>
    public static Dictionary<string, List<Dictionary<string,object>>> GameDataObjct = new Dictionary<string, List<Dictionary<string, object>>>();

    public DBListManager() { }

    public AsyncLoadProcess Init()
    {
        AsyncLoadProcess process = new AsyncLoadProcess();
        Debug.Log("DBManager.Instance : " + (DBManager.Instance == null));
        List<Dictionary<string, object>> resultList = DBManager.Instance.execute("SELECT name FROM sqlite_master WHERE type='table'");
        Debug.Log("resultList is null : " + (resultList == null));
        for (int i = 0; i < resultList.Count; i++)
        {
            // The query selects one column, so this inner loop runs once per table name.
            foreach (KeyValuePair<string, object> pair in resultList[i])
            {
                string tableName = pair.Value.ToString();
                List<Dictionary<string, object>> infoDict = DBManager.Instance.execute("select * from " + tableName);
                Debug.Log("GameDataObjct is null :" + (GameDataObjct == null));
                GameDataObjct.Add(tableName, infoDict);
            }
        }
        process.SetComplete();
        return process;
    }
}
