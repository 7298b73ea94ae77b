/*
 * Applies a debug command typed into the Text field directly to game data and reports the result
 * in the TiShi label. The input is split on '+'. Three or more parts grant an item, two parts
 * change a player stat, and anything shorter is rejected as badly formatted. The close button
 * plays its sound inside CloseUIWindow's callback, after DestroyUI.
 */
using System.Collections.Generic;

public class GMWindow : UIWindowBase
{
    public override void OnOpen()
    {
        AddOnClickListener("Close", (e) =>
          UIManager.CloseUIWindow(this, true, (UI, objs) =>
          {
              UIManager.DestroyUI(this);
              GameManager.Instance.CloseWindowSFX();
          }));
        AddOnClickListener("OK", OnWorkClick);
    }
    private void OnWorkClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        string text = GetText("Text").text;
        string[] texts = text.Split('+');
        // The item format is key-or-name+count+target. For example, "Amg101002+5+1" adds 5 to the
        // backpack, and target 2 sends the item to the warehouse along with its m_Type.
        if (texts.Length > 2)
        {
            bool have = false;
            // Every row whose key or m_Name equals the first part is applied, so a name shared by
            // several rows grants each of them. The have flag records any match.
            foreach(var v in DataGenerateManager<ItemTableGenerate>.GetAllData())
            {
                if(v.Key== texts[0]|| v.Value.m_Name == texts[0])
                {
                    have = true;
                    // Rows with m_Type -1 go to special resources whatever the target is. For
                    // "Amg101001+3+1", MaxPopulation, Population and IdlerNumber also each rise by
                    // 3.
                    if (v.Value.m_Type == -1)
                    {
                        GameManager.Instance.SpecialResourceData.AddSpecialResource(v.Key, int.Parse(texts[1]));
                        if (v.Key == "Amg101001")
                        {
                            GameManager.Instance.PlayerData.MaxPopulation += int.Parse(texts[1]);
                            GameManager.Instance.PlayerData.Population += int.Parse(texts[1]);
                            GameManager.Instance.PlayerData.IdlerNumber += int.Parse(texts[1]);
                        }
                    }
                    else if (texts[2] == "1")
                    {
                        GameManager.Instance.BackpackData.AddItem(v.Key, int.Parse(texts[1]));
                    }
                    else if (texts[2] == "2")
                    {
                        GameManager.Instance.WarehouseData.AddItem(v.Key, v.Value.m_Type, int.Parse(texts[1]));
                    }
                    else
                    {
                        // An unknown target returns at the first matching row, so the final
                        // message is skipped.
                        GetText("TiShi").text = "格式不对";
                        return;
                    }
                }
            }           
            if (!have)
            {
                GetText("TiShi").text = "没有该物品";
            }
            else
            {
                GetText("TiShi").text = "成功";
            }
        }
        else if (texts.Length > 1)
        {
            // Two-part commands use stat+value. A count that is not a number makes int.Parse throw
            // a FormatException.
            if (texts[0] == "血")
            {
                GameManager.Instance.PlayerData.HP = int.Parse(texts[1]);
                GetText("TiShi").text = "+ 血: " + int.Parse(texts[1]);
                GlobalEvent.DispatchEvent(UIEventType.RefreshHP);
            }
            else if (texts[0] == "扩血")
            {
                // Example: "扩血+20" raises MaxHP by 20 and then refills HP to the new maximum.
                GameManager.Instance.PlayerData.MaxHP += int.Parse(texts[1]);
                GameManager.Instance.PlayerData.HP = GameManager.Instance.PlayerData.MaxHP;
                GetText("TiShi").text = "扩血: " + int.Parse(texts[1]);
                GlobalEvent.DispatchEvent(UIEventType.RefreshHP);
            }
            else if (texts[0] == "饥饿")
            {
                // The plain hunger and immunity setters do not dispatch RefreshHP, while the
                // extend forms do.
                GameManager.Instance.PlayerData.HungerValue = int.Parse(texts[1]);
                GetText("TiShi").text = "+ 饥饿: " + int.Parse(texts[1]);
            }
            else if (texts[0] == "扩饥饿")
            {
                GameManager.Instance.PlayerData.MaxHungerValue += int.Parse(texts[1]);
                GameManager.Instance.PlayerData.HungerValue = GameManager.Instance.PlayerData.MaxHungerValue;
                GetText("TiShi").text = "扩饥饿: " + int.Parse(texts[1]);
                GlobalEvent.DispatchEvent(UIEventType.RefreshHP);
            }
            else if (texts[0] == "免疫")
            {
                GameManager.Instance.PlayerData.Immunity = int.Parse(texts[1]);
                GetText("TiShi").text = "+ 免疫: " + int.Parse(texts[1]);
            }
            else if (texts[0] == "扩免疫")
            {
                GameManager.Instance.PlayerData.MaxImmunity += int.Parse(texts[1]);
                GameManager.Instance.PlayerData.Immunity = GameManager.Instance.PlayerData.MaxImmunity;
                GetText("TiShi").text = "扩免疫: " + int.Parse(texts[1]);
                GlobalEvent.DispatchEvent(UIEventType.RefreshHP);
            }
            else
            {
                GetText("TiShi").text = "格式不对";
            }
        }  
        else
        {
            GetText("TiShi").text = "格式不对";
        }
    }
    public override System.Collections.IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new UnityEngine.WaitForEndOfFrame();
    }

    public override System.Collections.IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new UnityEngine.WaitForEndOfFrame();
    }
}
