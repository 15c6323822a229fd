/*
 * Keeps a list of ISchedule objects without duplicates and, on CheckAll, calls CheckSchedule on
 * each one whose IsEnabled is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Restaurant.Game
{

    public class ScheduleManager
    {

        List<ISchedule> schedules = new List<ISchedule>();

        public void Register(ISchedule schedule)
        {
            if (!schedules.Contains(schedule))
            {
                schedules.Add(schedule);
            }
        }

        public void UnRegister(ISchedule schedule)
        {
            schedules.Remove(schedule);
        }

        public void CheckAll()
        {
            // CheckSchedule must not call Register or UnRegister here, because changing a List
            // while foreach runs over it throws InvalidOperationException.
            foreach (var s in schedules)
            {
                if (s.IsEnabled())
                    s.CheckSchedule();
            }
        }
    }
}
