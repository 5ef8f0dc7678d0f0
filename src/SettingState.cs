/// <summary>
/// A sound or music setting as LocalDataManager keeps it in PlayerPrefs: 1 is on.
/// </summary>
public enum SettingState
{
    Open = 1
}
