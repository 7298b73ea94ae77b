/*
 * Fills one science record from the "ScienceTable" data table. LoadData looks up the row for a
 * key, logs an error and returns if it is absent, and otherwise copies every column into public
 * fields. Many columns, including prerequisites, the four type lists, props and unlocks, are read
 * as string arrays instead of single values.
 */
using System;
using System.Text;
using UnityEngine;
public class ScienceTableGenerate : DataGenerateBase
{
   public string m_key;	
	public int m_Classify;	
	public int m_Classify1;	
	public string m_Name;	
	public string m_LV;	
	public int m_Upgrade;	
	public string m_Des;	
	public int m_PreType;	
	public string[]  m_PreId;	
	public int m_Lifetime;	
	public string m_SType;	
	public string[]  m_Type1;	
	public string[]  m_Type2;	
	public string[]  m_Type3;	
	public string[]  m_Type4;	
	public string[]  m_UseProps;	
	public string[]  m_CanUnlockID;	

    public override void LoadData(string key)
    {
        DataTable table = DataManager.GetData("ScienceTable");
        if (!table.ContainsKey(key))
        {
            
            Debug.LogError("ScienceTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData data = table[key];
        this.m_key = key;
		this.m_Classify = data.GetInt("Classify");
										this.m_Classify1 = data.GetInt("Classify1");
										this.m_Name = data.GetString("Name");
										// LV is read as a string, not an int, so any numeric
										// comparison has to parse it first.
										this.m_LV = data.GetString("LV");
										this.m_Upgrade = data.GetInt("Upgrade");
										this.m_Des = data.GetString("Des");
										this.m_PreType = data.GetInt("PreType");
										// PreId comes back as an array, so one entry can name
										// several ids.
										this.m_PreId = data.GetStringArray("PreId");
										this.m_Lifetime = data.GetInt("Lifetime");
										this.m_SType = data.GetString("SType");
										// Type1 to Type4 are four independent columns, each read
										// as its own string array.
										this.m_Type1 = data.GetStringArray("Type1");
										this.m_Type2 = data.GetStringArray("Type2");
										this.m_Type3 = data.GetStringArray("Type3");
										this.m_Type4 = data.GetStringArray("Type4");
										this.m_UseProps = data.GetStringArray("UseProps");
										this.m_CanUnlockID = data.GetStringArray("CanUnlockID");
			
    }
	
	
}
