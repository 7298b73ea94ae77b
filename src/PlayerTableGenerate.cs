/*
 * Fills one player stat record from the "PlayerTable" data table. LoadData checks that the key
 * exists, logs an error and returns early if it does not, and otherwise copies each column into a
 * typed public field. Along with ints and floats, it reads one column as a Vector3, so this file
 * needs UnityEngine for the field type as well as for logging.
 */
using System;
using UnityEngine;
	
public class PlayerTableGenerate : DataGenerateBase
{
   public string m_key;	
	public int m_HP;	
	public int m_ATK;	
	public int m_DEF;	
	public int m_feedDegree;	
	public int m_hungerJ1;	
	public int m_hungerJ2;	
	public float m_moveSpeed;	
	public Vector3 m_initPos;	
	public int m_workPower;	
	public int m_leadership;	
	public float m_ATKSpeed;	
	public float m_waringRange;	
	public int m_AttackDis;	
	public int m_MaxCommandValue;	
	public int m_MaxElectricity;	
	public int m_MaxWater;	
	public int m_MaxOxygen;	
	public int m_MaxPopulation;	
	public int m_MaxO2;	
	public int m_MaxImmunity;	

    public override void LoadData(string key)
    {
        // The table name is a literal, so it must match the name the data was registered under in
        // DataManager.
        DataTable table = DataManager.GetData("PlayerTable");
        if (!table.ContainsKey(key))
        {
            
            Debug.LogError("PlayerTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData data = table[key];
        this.m_key = key;
		this.m_HP = data.GetInt("HP");
										this.m_ATK = data.GetInt("ATK");
										this.m_DEF = data.GetInt("DEF");
										this.m_feedDegree = data.GetInt("feedDegree");
										this.m_hungerJ1 = data.GetInt("hungerJ1");
										this.m_hungerJ2 = data.GetInt("hungerJ2");
										this.m_moveSpeed = data.GetFloat("moveSpeed");
										// initPos is the only column parsed with GetVector3; how
										// the cell text becomes three components is decided by
										// that getter.
										this.m_initPos = data.GetVector3("initPos");
										this.m_workPower = data.GetInt("workPower");
										this.m_leadership = data.GetInt("leadership");
										this.m_ATKSpeed = data.GetFloat("ATKSpeed");
										this.m_waringRange = data.GetFloat("waringRange");
										this.m_AttackDis = data.GetInt("AttackDis");
										this.m_MaxCommandValue = data.GetInt("MaxCommandValue");
										this.m_MaxElectricity = data.GetInt("MaxElectricity");
										this.m_MaxWater = data.GetInt("MaxWater");
										// "MaxOxygen" and "MaxO2" are separate columns read into
										// separate fields, so they can hold different values.
										this.m_MaxOxygen = data.GetInt("MaxOxygen");
										this.m_MaxPopulation = data.GetInt("MaxPopulation");
										this.m_MaxO2 = data.GetInt("MaxO2");
										this.m_MaxImmunity = data.GetInt("MaxImmunity");
			
    }
	
	
}
