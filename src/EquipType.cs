/// <summary>
/// EquipTable's EquipType column; 11 is the cold (melee) weapon.
/// </summary>
public enum EquipType
{
    ColdWeapon = 11
}
