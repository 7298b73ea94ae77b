/// <summary>
/// Production station, equal to BuildTable's Type1 and CookTable's Type columns.
/// </summary>
public enum WindowType
{
    DL = 1,
    LRXW = 2,
    GJT = 3,
    YWS = 4,
    YLFSS = 5,
    PRT = 6,
    ZZH = 7,
    PYS = 8,
    WQK = 9,
    ZBK = 10,
    XLY = 11
}
