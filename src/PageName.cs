/// <summary>
/// Names of pages and pop-up pages, as PageManager opens them by prefab name.
/// </summary>
public static class PageName
{
    public const string NewAchievementsPopPage = "NewAchievementsPopPage";
    public const string SurvivalModePage = "SurvivalModePage";
    public const string WeChatPopPage = "WeChatPopPage";
}
