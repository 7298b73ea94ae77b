/*
 * Fills one monster record from the "MonsterTable" data table. LoadData looks up the row for a key
 * and copies each named column into a public field through the row's typed getters: string, int,
 * float or string array. Until LoadData is called, the fields hold C# defaults. A key that is not
 * in the table is logged as an error and the call returns early, leaving every field, m_key
 * included, as it was.
 */
using System;
using System.Text;
using UnityEngine;
	
public class MonsterTableGenerate : DataGenerateBase
{
   public string m_key;	
	public string m_Name;	
	public string m_TId;	
	public string m_Desc;	
	public string m_TDId;	
	public int m_Type;	
	public int m_HP;	
	public int m_ATK;	
	public int m_DEF;	
	public float m_ATKSpeed;	
	public float m_MoveSpeed;	
	public float m_waringRange;	
	public float m_PursuitRange;	
	public float m_WanderRange;	
	public int m_AttackType;	
	public int m_EscapeType;	
	public int m_IsSafeArea;	
	public string m_Area;	
	public string m_AreaNum;	
	public int m_LifeTimeType;	
	public int m_RefreshTime;	
	public string[]  m_DropType;	
	public string[]  m_DropGroupId;	
	public string m_buff;	
	public string m_PrefabName;	
	public string m_StandDialogue;	
	public string m_AttackDialogue;	
	public string m_DeadDialogue;	

    /// <summary>
    /// Reads every column in one pass, so a successful call overwrites all fields at once and
    /// cannot load just part of the row.
    /// </summary>
    public override void LoadData(string key)
    {
        // The table is looked up by name on each call rather than kept in the instance.
        DataTable table = DataManager.GetData("MonsterTable");
        if (!table.ContainsKey(key))
        {
            
            Debug.LogError("MonsterTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData data = table[key];
        // m_key is set only after the key is confirmed, so it names the last row that loaded
        // successfully.
        this.m_key = key;
		this.m_Name = data.GetString("Name");
										this.m_TId = data.GetString("TId");
										this.m_Desc = data.GetString("Desc");
										this.m_TDId = data.GetString("TDId");
										this.m_Type = data.GetInt("Type");
										this.m_HP = data.GetInt("HP");
										this.m_ATK = data.GetInt("ATK");
										this.m_DEF = data.GetInt("DEF");
										this.m_ATKSpeed = data.GetFloat("ATKSpeed");
										this.m_MoveSpeed = data.GetFloat("MoveSpeed");
										// The column name is passed exactly as spelled, so it has
										// to match the header "waringRange" in the table.
										this.m_waringRange = data.GetFloat("waringRange");
										this.m_PursuitRange = data.GetFloat("PursuitRange");
										this.m_WanderRange = data.GetFloat("WanderRange");
										this.m_AttackType = data.GetInt("AttackType");
										this.m_EscapeType = data.GetInt("EscapeType");
										this.m_IsSafeArea = data.GetInt("IsSafeArea");
										this.m_Area = data.GetString("Area");
										this.m_AreaNum = data.GetString("AreaNum");
										this.m_LifeTimeType = data.GetInt("LifeTimeType");
										this.m_RefreshTime = data.GetInt("RefreshTime");
										// Both drop columns come back as string arrays from
										// GetStringArray; how a cell is split into elements is
										// decided by that method.
										this.m_DropType = data.GetStringArray("DropType");
										this.m_DropGroupId = data.GetStringArray("DropGroupId");
										this.m_buff = data.GetString("buff");
										this.m_PrefabName = data.GetString("PrefabName");
										this.m_StandDialogue = data.GetString("StandDialogue");
										this.m_AttackDialogue = data.GetString("AttackDialogue");
										this.m_DeadDialogue = data.GetString("DeadDialogue");
			
    }
	
	
}
