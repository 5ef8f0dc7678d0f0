/*
 * Opens the mission page on the daily tab if a daily task is complete, else on the main tab if a
 * main task is; otherwise nothing happens.
 */
using UnityEngine;


public class TopMenuMissionWidget : MonoBehaviour
{

    public void OnClickMission()
    {
        if (SystemTaskManager.Instance.CheckHasCompleteTask(TaskMode.Daily))
        {
            PageManager.Instance.GoPage("MissionPage", TaskMode.Daily);
        }
        else if (SystemTaskManager.Instance.CheckHasCompleteTask(TaskMode.Main))
        {
            PageManager.Instance.GoPage("MissionPage", TaskMode.Main);
        }
    }
}
