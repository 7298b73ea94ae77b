/*
 * Fills one NPC record from the "NPCTable" data table. LoadData finds the row for a key and copies
 * each column into a matching public field with the row's typed getters. A missing key logs an
 * error and returns before any field is touched, so fields stay at their previous or default
 * values.
 */
using System;
using System.Text;
using UnityEngine;
	
public class NPCTableGenerate : DataGenerateBase
{
   public string m_key;	
	public string m_Name;	
	public string m_TNId;	
	public int m_NpcType;	
	public string m_Describe;	
	public string m_Preform;	
	public string m_NPCIcon;	
	public string m_BuffID;	
	public string m_DropID;	
	public int m_DropCD;	
	public int m_LimitDay;	
	public int m_AppearPro;	
	public int m_AddedPro;	
	public int m_WanderTime;	
	public string[]  m_WanderDialogue;	
	public string[]  m_WorkDialogue;	

    public override void LoadData(string key)
    {
        DataTable table = DataManager.GetData("NPCTable");
        if (!table.ContainsKey(key))
        {
            
            Debug.LogError("NPCTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData data = table[key];
        // The key is stored only once the row exists, so a failed lookup does not change m_key.
        this.m_key = key;
		this.m_Name = data.GetString("Name");
										this.m_TNId = data.GetString("TNId");
										this.m_NpcType = data.GetInt("NpcType");
										this.m_Describe = data.GetString("Describe");
										this.m_Preform = data.GetString("Preform");
										this.m_NPCIcon = data.GetString("NPCIcon");
										this.m_BuffID = data.GetString("BuffID");
										this.m_DropID = data.GetString("DropID");
										this.m_DropCD = data.GetInt("DropCD");
										this.m_LimitDay = data.GetInt("LimitDay");
										this.m_AppearPro = data.GetInt("AppearPro");
										this.m_AddedPro = data.GetInt("AddedPro");
										this.m_WanderTime = data.GetInt("WanderTime");
										// The two dialogue columns are read as string arrays,
										// while every other column here is a single string or int.
										this.m_WanderDialogue = data.GetStringArray("WanderDialogue");
										this.m_WorkDialogue = data.GetStringArray("WorkDialogue");
			
    }
	
	
}
