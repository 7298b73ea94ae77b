/// <summary>
/// Item category, equal to ItemTable's Type column (-1, a special resource, has no member).
/// </summary>
public enum GoodsType
{
    Base = 1,
    Food = 2,
    Weapon = 3,
    Equip = 4
}
