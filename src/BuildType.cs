/// <summary>
/// BuildTable's Type column: the behaviour class of a building.
/// </summary>
public enum BuildType
{
    GongNengPingTai = 1,   //功能平台（产氧）
    XiTong = 3,            //系统（滤水器）
    ShengChan = 5,         //生产
    Fight = 6,             //战斗平台
    ShengHuo = 12          //生活（住房）
}
