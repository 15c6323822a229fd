/*
 * A schedule reports whether it is enabled and checks itself when asked.
 */
namespace Restaurant.Game
{
    public interface ISchedule
    {
        bool IsEnabled();
        void CheckSchedule();
    }
}
