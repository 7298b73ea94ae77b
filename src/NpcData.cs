/*
 * Plain data holders: a weighted key and a buff count map.
 */
using System.Collections.Generic;

public class NpcWeight
{
    public string key;
    public int weight;
}

public class BuffData
{
    public Dictionary<string, int> buffDict;
}
