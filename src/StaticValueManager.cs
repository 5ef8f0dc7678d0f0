using System.Collections.Generic;
using FrameWork;
using Outset;

/// <summary>
/// Serves the StaticValue table by StaticType.
/// </summary>
public class StaticValueManager : Singleton<StaticValueManager>
{
    private Dictionary<int, float> _values = new Dictionary<int, float>();

    public AsyncLoadProcess Init()
    {
        AsyncLoadProcess process = new AsyncLoadProcess();
        _values.Clear();
        List<StaticValue> list = DAO<StaticValue>.GetAllInfos("StaticValue");
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                _values[list[i].id] = list[i].value;
            }
        }
        process.SetComplete();
        return process;
    }

    /// <summary>
    /// The value of the row; a type with no row gives 0.
    /// </summary>
    public float GetStaticValue(StaticType type)
    {
        float value;
        _values.TryGetValue((int)type, out value);
        return value;
    }
}
