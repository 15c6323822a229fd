/*
 * Defines the menu button kinds and the fixed amounts for shop items, cards, hints and timed
 * rewards.
 */
using UnityEngine;

/// <summary>
/// NotDefined is declared first, so it is the value (0) of any field left unset.
/// </summary>
public enum ButtonTypes
{
    /// <summary>
    /// Not yet set
    /// </summary>
    NotDefined,
    /// <summary>
    /// This button takes you to the previous menu
    /// </summary>
    Previous, 
    /// <summary>
    /// This button takes you to the Next menu / the specified menu
    /// </summary>
    Next  
};
/// <summary>
/// 设置UI界面参数
/// </summary>
public static class SettingConstant
{
    public const bool video_or_pay = true;
    //商城值
    public const float shop_base_money = 500f;        //初始开始送500
    public const float shop_freemoney = 600f;         //第一次奖励600块
    /// <summary>
    /// shop_money1 and shop_money2 are 3 and 15 times shop_freemoney (600).
    /// </summary>
    public const float shop_money1 = 1800f;           //63倍
    public const float shop_money2 = 9000f;           //105倍
    /// <summary>
    /// 4.5 * 10000 is worked out at compile time to 45000.
    /// </summary>
    public const double libao_multiple = 4.5 * 10000;//24小时免费礼包
    //空中卡片值
    public const double card_base_money = 7.5 * 100000000; //初始卡片
    public const float card_multiple_money = 14;   //14倍关系
    //补充提示值
    public const int card_base_jintiao = 25;
    public const int guaji_jintiao = 25;            
    public const int shop_buy_money1 = 12;          //   12分钱
    public const int shop_buy_money2 = 60;  
    //随机推送奖励值
    public const int random_award = 30;             //  奖励30秒时间，广告不广告都发
    public const int random_award_duration = 10;    //  奖励的不同列表
};
