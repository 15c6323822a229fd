/// <summary>
/// Screen, award and tip kinds, each numbered explicitly from 0.
/// </summary>
public enum UIType
{
    UI_Main = 0,
    UI_Task = 1,
    UI_Card = 2,
    UI_Shop = 3,
    UI_Magic = 4
};

public enum UI_Award_Type
{
    money = 0,
    jintiao = 1,
}

public enum UI_Tips_Type
{
    cuxiao = 0,
    guaji = 1,
}
