/// <summary>
/// The reward pop-up: the same reward list as AchievementsPopPage, opened by the name
/// "NewAchievementsPopPage" with any of the option shapes AchievementsPopPage.Init accepts.
/// </summary>
public class NewAchievementsPopPage : AchievementsPopPage
{
}
