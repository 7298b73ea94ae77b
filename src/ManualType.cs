/// <summary>
/// Encyclopedia category, equal to ManualTable's Type column.
/// </summary>
public enum ManualType
{
    Collection = 1,
    Monster = 2,
    Build = 3,
    Equip = 4,
    NPC = 5,
    // The Equip tab lists Partt rows (EquipCon) and ResItem draws them as Equip: one value.
    Partt = Equip,
    Search = 7
}
