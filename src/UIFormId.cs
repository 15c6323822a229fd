/// <summary>
/// 界面编号。
/// </summary>
public enum UIFormId
{
    /// <summary>
    /// Undefined is 0, the default value; real form ids start at 100.
    /// </summary>
    Undefined = 0,
    UI_Main = 100,
    MenuForm = 101,
    SettingForm = 102,
}
