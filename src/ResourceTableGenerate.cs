/*
 * Fills one resource record from the "ResourceTable" data table. LoadData logs an error and
 * returns for an unknown key, and otherwise copies four columns into fields.
 */
using System;
using System.Text;
using UnityEngine;
	
public class ResourceTableGenerate : DataGenerateBase
{
   public string m_key;	
	public string m_Name;	
	public int m_Type;	
	public string m_PrefabName;	
	public string m_PutOutID;	

    public override void LoadData(string key)
    {
        DataTable table = DataManager.GetData("ResourceTable");
        if (!table.ContainsKey(key))
        {
            
            Debug.LogError("ResourceTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData data = table[key];
        this.m_key = key;
		this.m_Name = data.GetString("Name");
										this.m_Type = data.GetInt("Type");
										this.m_PrefabName = data.GetString("PrefabName");
										// PutOutID is kept as a raw string and is not resolved
										// here.
										this.m_PutOutID = data.GetString("PutOutID");
			
    }
	
	
}
