/// <summary>
/// NPCTable's NpcType column.
/// </summary>
public enum NPCType
{
    NPC = 1,
    SpecialNPC = 2,
    Aboriginal = 3
}
