using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using I2.Loc;
using Random = UnityEngine.Random;

/// <summary>
/// Shows the prize from opening the box named by ItemTips, and grants it when the player confirms.
/// </summary>
public class RewardWindow : UIWindowBase
{
    public List<GoodsItem> RewardItems;
    private string key;
    private int count;

    public Button sureBtn;
    public override void OnOpen()
    {
        Translate();
        InitItem();
    }
    private void Start()
    {
        sureBtn.onClick.AddListener(OnSureClick);
    }

    /// <summary>
    /// The box id is split on '_' and only the first part is looked up in the item table; its use
    /// number names the drop table.
    /// </summary>
    private void InitItem()
    {
        if (ItemTips.Instance != null && ItemTips.Instance.boxId != null)
        {
            ItemTableGenerate itemTableGenerate = DataGenerateManager<ItemTableGenerate>.GetData(ItemTips.Instance.boxId.Split('_')[0]);
            DropTableGenerate dropTableGenerate = DataGenerateManager<DropTableGenerate>.GetData(itemTableGenerate.m_UseNum);

            // Only drop type 1 picks a prize; with any other type key stays null and nothing is
            // shown, yet the box is still removed.
            if (dropTableGenerate.m_DropType == 1)
            {
                int index = Utils.RandomItemByWeight(dropTableGenerate.m_DropPro.ToList());
                key = dropTableGenerate.m_DropItem[index];
                // m_DropNum holds "min_max" with max included, so "1_5" yields 1 to 5.
                count = Random.Range(int.Parse(dropTableGenerate.m_DropNum[index].Split('_')[0]), int.Parse(dropTableGenerate.m_DropNum[index].Split('_')[1]) + 1);
                if(GameManager.Instance.isHalloween)
                {
                    // During the Halloween event the rolled count is doubled, for example 3
                    // becomes 6.
                    count=2*count;
                }
                Item item = new Item();

                item.goodsId = key;
                item.goodsCount = count;

                RewardItems[0].Init(item, null);
            }
            // The box is taken from the backpack as soon as the window opens, before the prize is
            // confirmed.
            GameManager.Instance.BackpackData.RemoveItem(ItemTips.Instance.boxId, 1);
        }
    }
    //翻译
    void Translate()
    {
        GetText("TitleName").text= GameManager.Instance.GetLanguageByString("Reward_10001");//开箱奖励
        GetText("SureText").text= GameManager.Instance.GetLanguageByString("Reward_10002");//确定
    }
    void OnEnable()
    {
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);

    }
    /// <summary>
    /// Gold and diamonds go to player currency; every other key goes into the backpack.
    /// </summary>
    private void OnSureClick()
    {
        if (key == "Amg101012")
        {
            GameManager.Instance.PlayerData.Gold += count;
        }
        else if(key=="Amg101013")
        {
            GameManager.Instance.PlayerData.Diamond += count;
        }else
        {
            GameManager.Instance.BackpackData.AddItem(key, count);
        }
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    private void OnDisable()
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });

    }

}
