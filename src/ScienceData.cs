/*
 * Tracks researched science ids and four categories of science entries, each an FScience keyed by
 * its ID, persisted through RecordManager under the archive-and-class record name.
 * SetFScienceValue is the entry point. Unless an entry is already at state 2, it recomputes State
 * from the entry's prerequisites and the Lifetime gate, then files the entry into the dictionary
 * chosen by Classify. The prerequisite checks read StudyScienceIDs, the building list and
 * population. Studied ids and building counts therefore need to be current before entries are
 * re-evaluated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FScience
{
    public int ID;
    public string ScienceID;
    /// <summary>
    /// SetFScienceValue keeps state 2 as it is and recomputes any other state to 1 or 0.
    /// </summary>
    public int State;
    public int Upgrade;
    public int Classify;
    /// <summary>
    /// A '|'-separated list of prerequisites, read according to PreType; the parts "0" and "" mean
    /// no prerequisite.
    /// </summary>
    public string PreId;
    public int PreType;
    public int Lifetime;
}
public class ScienceData
{
    private readonly string dataName;

    public ScienceData()
    {
        // GameManager.Instance.ArchiveName must be set before construction, because LoadData runs
        // immediately.
        dataName = GameManager.Instance.ArchiveName + this.GetType();
        LoadData();
    }

    /// <summary>研究过的科技</summary>
    public List<string> StudyScienceIDs { get; set; }
    /// <summary>求生科技</summary>
    public Dictionary<int, FScience> Survivals { get; private set; }
    /// <summary>管理科技</summary>
    public Dictionary<int, FScience> Manages { get; private set; }
    /// <summary>生计科技</summary>
    public Dictionary<int, FScience> Livelihoods { get; private set; }
    /// <summary>专业科技</summary>
    public Dictionary<int, FScience> Technologys { get; private set; }

    public void LoadData()
    {
        // Every collection falls back to an empty one, so the lookups below can run on a fresh
        // archive.
        StudyScienceIDs = RecordManager.GetTRecord<List<string>>(dataName,"StudyScienceIDs", new List<string>());
        Survivals = RecordManager.GetTRecord<Dictionary<int, FScience>>(dataName,"Survivals", new Dictionary<int, FScience>());
        Manages = RecordManager.GetTRecord<Dictionary<int, FScience>>(dataName,"Manages", new Dictionary<int, FScience>());
        Livelihoods = RecordManager.GetTRecord<Dictionary<int, FScience>>(dataName,"Livelihoods", new Dictionary<int, FScience>());
        Technologys = RecordManager.GetTRecord<Dictionary<int, FScience>>(dataName,"Technologys", new Dictionary<int, FScience>());
    }
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName,"StudyScienceIDs", StudyScienceIDs);
        RecordManager.SaveRecord(dataName,"Survivals", Survivals);
        RecordManager.SaveRecord(dataName,"Manages", Manages);
        RecordManager.SaveRecord(dataName,"Livelihoods", Livelihoods);
        RecordManager.SaveRecord(dataName,"Technologys", Technologys);
    }
    /// <summary>清除数据</summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    public void SetStudyScienceValue(string id)
    {
        // Each id is added at most once; the list serves Contains checks in prerequisite
        // evaluation.
        if (StudyScienceIDs.Contains(id) == false)
        {
            StudyScienceIDs.Add(id);
        }
    }
    public void SetFScienceValue(FScience other)
    {
        // Entries already at state 2 skip every check and keep their state, but they are still
        // filed by Classify below.
        if (other.State != 2)
        {
            // State starts at 1 and drops to 0 on the first failed prerequisite, which also ends
            // the loop.
            int state = 1;
            // Quotes are stripped before splitting, so a PreId of "\"A|B\"" yields A and B.
            string[] temp1 = other.PreId.Replace("\"", string.Empty).Split('|');
            //判断前置条件是否达成
            for (int i = 0; i < temp1.Length; i++)
            {
                if (temp1[i] == "0" || temp1[i] == string.Empty)
                {
                    continue;
                }
                if (other.PreType == 1)
                {
                    // PreType 1 requires every listed id to be in StudyScienceIDs already.
                    if (!StudyScienceIDs.Contains(temp1[i]))
                    {
                        state = 0;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
                else if (other.PreType == 2)
                {
                    // With PreType 2, each part is "buildId,count" and passes when that building's
                    // CurNumber is at least count: "X,3" fails while CurNumber is 2. Each part
                    // must contain a comma, or temp2[1] is out of range.
                    string[] temp2 = temp1[i].Replace("\"", string.Empty).Split(',');
                    //建筑的编号
                    if (GameManager.Instance.BuildListData.BuildList[temp2[0]].CurNumber < int.Parse(temp2[1]))
                    {
                        state = 0;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
                else if (other.PreType == 3)
                {
                    string[] temp3 = temp1[i].Replace("\"", string.Empty).Split(',');
                    // With PreType 3, only parts whose id is Amg101001 are checked, against
                    // PlayerData.Population. Because && short-circuits, int.Parse runs only for
                    // that id, and every other id passes. Any PreType outside 1 to 3 checks
                    // nothing, so state stays 1.
                    if (temp3[0] == "Amg101001" && GameManager.Instance.PlayerData.Population < int.Parse(temp3[1]))
                    {
                        state = 0;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
            }

            // An entry whose Lifetime is above the days survived (the integer stored in PlayerPrefs
            // under the archive name) is locked regardless of prerequisites.
            if (other.Lifetime > PlayerPrefs.GetInt(GameManager.Instance.ArchiveName))
            {
                state = 0;
            }
            // The result is written into the object that was passed in, so the caller's instance
            // changes as well.
            other.State = state;
        }


        // Classify 1 to 4 picks the dictionary; any other value leaves the entry unstored.
        switch (other.Classify)
        {
            case 1:
                {
                    this.SetSurvivalSciences(other);
                    break;
                }
            case 2:
                {
                    this.SetManageSciences(other);
                    break;
                }
            case 3:
                {
                    this.SetLivelihoodSciences(other);
                    break;
                }
            case 4:
                {
                    this.SetTechnologySciences(other);
                    break;
                }
            default:
                break;
        }

    }
    void SetSurvivalSciences(FScience other)
    {
        // Insert-or-replace by ID, storing the caller's instance. The three methods below follow
        // the same pattern for their own dictionaries.
        if (this.Survivals.ContainsKey(other.ID))
        {
            this.Survivals[other.ID] = other;
        }
        else
        {
            this.Survivals.Add(other.ID, other);
        }
    }

    void SetManageSciences(FScience other)
    {
        if (this.Manages.ContainsKey(other.ID))
        {
            this.Manages[other.ID] = other;
        }
        else
        {
            this.Manages.Add(other.ID, other);
        }
    }

    void SetLivelihoodSciences(FScience other)
    {
        if (this.Livelihoods.ContainsKey(other.ID))
        {
            this.Livelihoods[other.ID] = other;
        }
        else
        {
            this.Livelihoods.Add(other.ID, other);
        }
    }

    void SetTechnologySciences(FScience other)
    {
        if (this.Technologys.ContainsKey(other.ID))
        {
            this.Technologys[other.ID] = other;
        }
        else
        {
            this.Technologys.Add(other.ID, other);
        }
    }
}
