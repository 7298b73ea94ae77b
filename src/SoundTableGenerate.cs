/*
 * Fills one sound record from the "SoundTable" data table. An unknown key logs an error and
 * returns early; otherwise LoadData reads name, numeric settings and resource path into fields.
 */
using System;
using System.Text;
using UnityEngine;
	
public class SoundTableGenerate : DataGenerateBase
{
   public string m_key;	
	public string m_Name;	
	public int m_Type;
    public int m_Sound;
    public int m_Loop;	
	public int m_cd;	
	public string m_Resource;	
	public string m_Remarks;	

    public override void LoadData(string key)
    {
        DataTable table = DataManager.GetData("SoundTable");
        if (!table.ContainsKey(key))
        {
            
            Debug.LogError("SoundTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData data = table[key];
        this.m_key = key;
		this.m_Name = data.GetString("Name");
										this.m_Type = data.GetInt("Type");
										this.m_Sound = data.GetInt("Sound");
										// Loop is read as an int rather than a bool, so callers
										// compare it against a number.
										this.m_Loop = data.GetInt("Loop");
										this.m_cd = data.GetInt("cd");
										this.m_Resource = data.GetString("Resource");
										// Remarks is copied along with the other columns.
										this.m_Remarks = data.GetString("Remarks");
			
    }
	
	
}
