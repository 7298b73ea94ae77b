/// <summary>
/// Event keys of the tutorial steps, one per window that shows a step.
/// </summary>
public enum GuideWindowName
{
    MainUiWindow,
    JoystickWindow,
    BackpackWindow,
    CookingWindow,
    WarehouseWindow
}
