/// <summary>
/// Event-name keys for data change notifications; each value equals its field name.
/// </summary>
public class DataEventDef {
    public static string Data_PlayerModuleStatus_Change=@"Data_PlayerModuleStatus_Change";
    public static string Data_Challenge_TotalScore_Changed=@"Data_Challenge_TotalScore_Changed";
    public static string Data_Task_Change=@"Data_Task_Change";
}
