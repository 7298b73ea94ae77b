/*
 * Shows the gold and diamond reward for watching a video now and at the next step, both worked out
 * from DeathRecordData.GoldNum. It closes itself on a global CloseGameUI event, on CloseVideo, or
 * after PlayVideo starts loading an ad. Each close path removes the global listener first, then
 * destroys the window once the close finishes.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 视频奖励界面
/// </summary>
public class VideoWindow : UIWindowBase
{
  
    public override void OnOpen()
    {
        // With GoldNum 3, the current reward is 50 + 7×25 = 225 gold and 10 + 7×5 = 45 diamonds.
        GetText("CurGoldText").text = string.Format("{0}", 50 + (10- GameManager.Instance.DeathRecordData.GoldNum) * 25);
        GetText("CurDiamondText").text = string.Format("{0}", 10 + (10 - GameManager.Instance.DeathRecordData.GoldNum) * 5);
        // The next step uses one step more: with GoldNum 3 that is 50 + 8×25 = 250 gold and 10 +
        // 8×5 = 50 diamonds.
        GetText("NextGoldText").text = string.Format("{0}", 50 + (10 - GameManager.Instance.DeathRecordData.GoldNum+1) * 25);
        GetText("NextDiamondText").text = string.Format("{0}", 10 + (10 - GameManager.Instance.DeathRecordData.GoldNum+1) * 5);
        GetText("CurText").text = string.Format("{0}：", GameManager.Instance.GetLanguageByString("Video_10001"));
        GetText("NextText").text = string.Format("{0}：", GameManager.Instance.GetLanguageByString("Video_10002"));
        GetText("PlayVideoText").text = string.Format("{0}", GameManager.Instance.GetLanguageByString("Video_10003"));

        // Every close method below removes this listener before closing.
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }
    private void CloseGameUI(params object[] args)
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        UIManager.CloseUIWindow(this, true,
            delegate (UIWindowBase UI, object[] objs) { UIManager.DestroyUI(this); });
    }
    public void CloseVideo()
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        UIManager.CloseUIWindow(this, true,
            delegate (UIWindowBase UI, object[] objs) { UIManager.DestroyUI(this); });
    }

    public void PlayVideo()
    {
        // The mode is set before the ad is requested, marking it as a gold reward.
        GameManager.Instance.ADVideoMode = ADVideoMode.Gold;
        GameManager.Instance.VivoSDK.VivoVideoLoadAd();
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        UIManager.CloseUIWindow(this, true,
            delegate (UIWindowBase UI, object[] objs) { UIManager.DestroyUI(this); });
    }

    //打开界面动画
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // No animation of its own; the base animation is started directly.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    //关闭界面动画
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));

        yield return new WaitForEndOfFrame();
    }
 
}
