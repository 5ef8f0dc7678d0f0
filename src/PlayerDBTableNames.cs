/// <summary>
/// Player table names by index; a table's name is also the key of its change event.
/// </summary>
public static class PlayerDBTableNames
{
    public static string GetTableName(PlayerDBTableNameIndex index)
    {
        return index.ToString();
    }
}
