/*
 * Keeps one FBuildListData per build ID for the current archive, ordered for display. SetValue
 * stores an entry, works out from the build table and the Unlock string whether it can be built
 * now, and resorts the map. LoadData resorts too after reading each key's record.
 */
using System.Collections.Generic;
using System.Linq;

public class FBuildListData
{
    public string BuildID;
    public int IsUpgrade;
    public int Sort;
    public int BuildSort;
    public int CurNumber;
    public int MaxNumber;
    public int Population;
    public int InPeople;
    public string Unlock;
}

public class BuildListData
{
    private readonly string dataName;

    public BuildListData()
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        LoadData();
    }

    private List<string> BuildListKey { get; set; }

    public Dictionary<string, FBuildListData> BuildList { get; private set; }

    public void LoadData()
    {
        BuildList = new Dictionary<string, FBuildListData>();
        BuildListKey = RecordManager.GetTRecord(dataName, "BuildListKey", new List<string>());
        foreach (var key in BuildListKey)
        {
            BuildList.Add(key, RecordManager.GetTRecord(dataName, key, new FBuildListData()));
        }

        BuildListSort();
    }

    public void SaveData()
    {
        BuildListKey = BuildList.Keys.ToList();
        RecordManager.SaveRecord(dataName, "BuildListKey", BuildListKey);
        foreach (var key in BuildList.Keys)
        {
            RecordManager.SaveRecord(dataName, key, BuildList[key]);
        }
    }

    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    public void SetValue(FBuildListData other)
    {
        if (BuildList.ContainsKey(other.BuildID))
        {
            BuildList[other.BuildID] = other;
        }
        else
        {
            BuildList.Add(other.BuildID, other);
        }

        var tempBuild = DataGenerateManager<BuildTableGenerate>.GetData(other.BuildID);
        // MaxNumber is raised to the table's m_MaxNumber when lower and never reduced.
        other.MaxNumber = System.Math.Max(other.MaxNumber, tempBuild.m_MaxNumber);
        //制作解锁条件哪些显示,建造解锁条件那些显示
        if (tempBuild.m_IsOpen == 0)
        {
            other.BuildSort = 0;
        }
        else
        {
            other.BuildSort = 1;
        }

        var ifBuild = 0;
        // Quotes are stripped and '|' splits the requirements. With more than one part every
        // "id,count" pair must be met: "A,2|B,1" needs A at CurNumber 2 or more and B at 1 or
        // more, and any ID absent from BuildList fails it.
        var otherTwo = other.Unlock.Replace("\"", string.Empty).Split('|');
        if (otherTwo.Length > 1)
        {
            ifBuild = 1;
            foreach (var otherThree in otherTwo)
            {
                var otherFour = otherThree.Split(',');
                if (BuildList.ContainsKey(otherFour[0]))
                {
                    if (BuildList[otherFour[0]].CurNumber < int.Parse(otherFour[1]))
                    {
                        ifBuild = 0;
                        break;
                    }
                }
                else
                {
                    ifBuild = 0;
                    break;
                }
            }
        }
        else
        {
            // A single part is either one "id,count" pair, checked the same way, or a bare token.
            // "0" means no requirement; any other token must be among the studied science IDs.
            otherTwo = otherTwo[0].Split(',');
            if (otherTwo.Length > 1)
            {
                if (BuildList.ContainsKey(otherTwo[0]))
                {
                    if (BuildList[otherTwo[0]].CurNumber >= int.Parse(otherTwo[1]))
                    {
                        ifBuild = 1;
                    }
                    else
                    {
                        ifBuild = 0;
                    }
                }
                else
                {
                    ifBuild = 0;
                }
            }
            else
            {
                if (otherTwo[0] == "0")
                {
                    ifBuild = 1;
                }
                else if (GameManager.Instance.ScienceData.StudyScienceIDs.Contains(otherTwo[0]))
                {
                    ifBuild = 1;
                }
                else
                {
                    ifBuild = 0;
                }
            }
        }

        if (ifBuild == 1)
        {
            // Even when unlocked, a build already at MaxNumber is marked not buildable.
            if (other.CurNumber < other.MaxNumber)
            {
                ifBuild = 1;
            }
            else
            {
                ifBuild = 0;
            }
        }

        // Closed builds (m_IsOpen 0) always sort as 0; open ones take the computed 0 or 1.
        other.BuildSort = tempBuild.m_IsOpen == 0 ? 0 : ifBuild;

        if (BuildList.ContainsKey(other.BuildID))
        {
            BuildList[other.BuildID] = other;
        }
        else
        {
            BuildList.Add(other.BuildID, other);
        }

        BuildListSort();
    }

    private void BuildListSort()
    {
        // Sorts by Sort ascending, then by BuildSort descending. OrderByDescending is stable, so
        // buildable entries come first and each group keeps ascending Sort, provided the rebuilt
        // dictionary enumerates in insertion order.
        BuildList = BuildList.OrderBy(u => u.Value.Sort).ToDictionary(u => u.Key, u => u.Value);
        BuildList = BuildList.OrderByDescending(u => u.Value.BuildSort).ToDictionary(u => u.Key, u => u.Value);
    }
}
