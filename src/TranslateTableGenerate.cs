/*
 * Fills one translation row from the "TranslateTable" data table, giving three language strings
 * for a key, or logs an error for an unknown key.
 */
using System;
using System.Text;
using UnityEngine;
	
public class TranslateTableGenerate : DataGenerateBase
{
   public string m_key;	
	public string m_Chinese;	
	public string m_ComplexFont;	
	public string m_English;	

    public override void LoadData(string key)
    {
        DataTable table = DataManager.GetData("TranslateTable");
        if (!table.ContainsKey(key))
        {
            
            Debug.LogError("TranslateTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData data = table[key];
        this.m_key = key;
		// Each language is a separate column, so adding one means adding a field and a getter call
		// here.
		this.m_Chinese = data.GetString("Chinese");
										this.m_ComplexFont = data.GetString("ComplexFont");
										this.m_English = data.GetString("English");
			
    }
	
	
}
