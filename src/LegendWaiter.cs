/*
 * Serializable waiter record whose bonus profileAdd is level times 50, so level 3 gives 150. A
 * team holds a list of these records.
 */
using System.Collections.Generic;

[System.Serializable]
public class LegendWaiter
{
    public string name = "传奇服务员";
    public int level;

    public string spriteName;
    public int profileAdd => level * 50;
}

[System.Serializable]
public class LegendWaiterTeam
{
    public List<LegendWaiter> waiters = new List<LegendWaiter>();

}
