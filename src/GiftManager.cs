/*
 * Decides which free gift the player can claim next and whether to flag it with a red dot, reading
 * four saved boolean settings on every call. Gifts go in a fixed order: the rookie gift first,
 * then the three timed gifts, so the first unclaimed flag wins. The red-dot check reads the same
 * flags, but for the timed gifts it also needs time left on the new-user discount countdown. Awake
 * sets the single instance that inst returns.
 */
using UnityEngine;

/// <summary>
/// 新兵模式 管理
/// </summary>
public class GiftManager : MonoBehaviour
{
    static GiftManager _inst;
    public static GiftManager inst { get { return _inst; } }
    private void Awake()
    {
        // The last instance to wake wins, and inst stays null until one has woken.
        _inst = this;
    }
    /// <summary>
    /// 获得礼包领取的种类
    /// </summary>
    /// <returns></returns>
    public Type GetGiftType()
    {
        var configManager = GameEntry.Setting;
        bool rookiefree = configManager.GetBool("RookieGiftFree");
        bool type1 = configManager.GetBool("GiftFreeTime1");
        bool type2 = configManager.GetBool("GiftFreeTime2");
        bool type3 = configManager.GetBool("GiftFreeTime3");
        if (!rookiefree)//是否完成新手礼包
        {
            return Type.Rookie;
        }
        else
        {
            if (!type1)
            {
                return Type.Time1;
            }
            else
            {
                if (!type2)
                {
                    return Type.Time2;
                }
                else
                {
                    // When all four flags are true, no branch returns, so the result falls through
                    // to None.
                    if (!type3)
                    {
                        return Type.Time3;
                    }
                }
            }
        }
        return Type.None;
    }
    /// <summary>
    /// 检查礼包 小红点
    /// </summary>
    /// <returns></returns>
    public bool CheckGift()
    {
        var configManager = GameEntry.Setting;
        bool rookiefree = configManager.GetBool("RookieGiftFree");
        bool type1 = configManager.GetBool("GiftFreeTime1");
        bool type2 = configManager.GetBool("GiftFreeTime2");
        bool type3 = configManager.GetBool("GiftFreeTime3");
        if (!rookiefree)
        {
            return true;
        }
        else
        {
            if (!type1 || !type2 || !type3)
            {
                // A timed gift can still be unclaimed while no dot shows, once the countdown's
                // NextTime has no ticks left.
                if (GameEntry.Shop.NewUserDiscountTimeCounter.NextTime.Ticks > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public enum Type
    {
        None = 0,
        Rookie = 1,
        Time1 = 2,
        Time2 = 3,
        Time3 = 4,
    }
}
