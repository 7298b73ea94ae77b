using UnityEngine;

/// <summary>
/// 登录状态: the title screen. Clears the last game's world and windows and opens the title
/// (and the save slots when a death sent the player back).
/// </summary>
public class LoginStatus : IApplicationStatus
{
    public override void OnEnterStatus()
    {
        GameManager.Instance.StartClear();
        MapManager.Clear();
        GlobalEvent.DispatchEvent(UIEventType.CloseGameUI);
        UIManager.OpenUIWindow<LoginWindow>();
        if (GameManager.Instance.IsOpenArchiveWindow)
        {
            UIManager.OpenUIWindow<ArchiveWindow>();
        }
    }
}
