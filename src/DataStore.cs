using System.Collections.Generic;
using FrameWork;

/// <summary>
/// Read access to the player database for pages and managers.
/// </summary>
public class DataStore : Singleton<DataStore>
{
    /// <summary>
    /// Runs a select with its ? parameters and returns the rows keyed by column name.
    /// </summary>
    public List<Dictionary<string, object>> Query(string sql, params object[] args)
    {
        return DBManager.Instance.execute(sql, args);
    }
}
