/*
 * Shows a closing message that pauses the game, then resets the run to a fresh start when the
 * message is dismissed. OnOpen fills the two texts and freezes time-scaled updates. The OK button
 * closes and destroys the window. All reset work happens in the exit animation: time is restored,
 * a loading window opens, and player, backpack, build, warehouse and save-slot data are reloaded
 * or cleared. Spawned building and native objects are destroyed, and the ship and player are
 * placed again before the base exit animation runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EndGuideWindow : UIWindowBase
{
    public EndGuideWindow() { }

    public override void OnOpen()
    {
        GetText("Text").text = GameManager.Instance.GetLanguageByString("ListC_00901");
        GetText("OKText").text = GameManager.Instance.GetLanguageByString("Warehouse_10004");
        AddOnClickListener("OK", OnCloseClick);
        // A time scale of zero stops time-scaled motion and timers while the message is up, and
        // ExitAnim sets it back to 1.
        Time.timeScale = 0;
    }
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        }, null);
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Time is restored first so that the reset and the base exit animation run at normal
        // speed.
        Time.timeScale = 1;
        UIManager.OpenUIWindow<LoadingWindow>();
        // 重置数据
        GameManager.Instance.PlayerData.LoadData();
        GameManager.Instance.player.ChangeHeatHand(false);
        //清除仓库 背包 建筑  建造列表 飞船解锁情况
        GameManager.Instance.BackpackData.CleanRecord();
        GameManager.Instance.BuildData.HaveBuilds.Clear();
        GameManager.Instance.BuildData.BuidDatas.Clear();
        GameManager.Instance.BuildData.BuildInfos.Clear();
        // Building list entries stay in place, and only their built count returns to zero.
        for (int i = 0; i < GameManager.Instance.BuildListData.BuildList.Count; i++)
        {
            FBuildListData data = GameManager.Instance.BuildListData.BuildList.ElementAt(i).Value;
            data.CurNumber = 0;
        }
        // Unity's Destroy takes effect at the end of the frame, so removing children while walking
        // the transform does not upset the loop.
        foreach (Transform item in GameManager.Instance.buildParent.transform)
        {
            if (item.gameObject)
            {
                Destroy(item.gameObject);
            }
        }
        foreach (Transform item in GameManager.Instance.aboriginalNativesParent.transform)
        {
            // The object named ShopNPC is kept, and every other child under the natives parent is
            // destroyed.
            if (item.gameObject && item.gameObject.name!="ShopNPC")
            {
                Destroy(item.gameObject);
            }
        }

        GameManager.Instance.CreateFeiChuan(new Vector3(3.5f, 0, 1.5f));
        //存档数据
        PlayerPrefs.SetInt(GameManager.Instance.ArchiveName,0);
        GameManager.Instance.WarehouseData.BaseItems.Clear();
        GameManager.Instance.WarehouseData.FoodItems.Clear();
        GameManager.Instance.WarehouseData.EwraponlItems.Clear();
        GameManager.Instance.WarehouseData.EquiplItems.Clear();
        GameManager.Instance.collectionParent.SetActive(true);
        GameManager.Instance.mantisParent.SetActive(true);
        // This runs after LoadData, so the player is moved to the reloaded map position.
        GameManager.Instance.player.transform.position = GameManager.Instance.PlayerData.MapPos;
        GameManager.Instance.MainUiWindow.GetGameObject("Quit").SetActive(true);
        GameManager.Instance.MainUiWindow.GetGameObject("AdVideoAwardBtn").SetActive(true);
        if (GameManager.Instance.BuildTipsParent)
        {
            UIManager.CloseUIWindow<BuildTipsWindow>(true);
        }
        GameManager.Instance.PlayerData.GameTime = 0;
        GameManager.Instance.PlayerData.InO2Range = 0;
        GlobalEvent.DispatchEvent(UIEventType.HiddleNativeDialogue);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
