/// <summary>
/// Task lists.
/// </summary>
public enum TaskMode
{
    Daily = 0,
    Main = 1
}
