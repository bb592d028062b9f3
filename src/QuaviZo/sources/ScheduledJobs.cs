/*
 * Holds one scheduled job row as public fields. The four dates are nullable, so an unset date
 * stays null rather than falling back to DateTime.MinValue, and the five Param strings start
 * empty.
 */
using System;
using System.Reflection;

namespace QuaviZo.sources
{
    // tâche planifiée (table scheduledJobs)
    [Obfuscation(Exclude = true)]
    public class ScheduledJobs
    {
        public int compteur = 0;
        public int company_ID = 0;
        public int level = 0;
        public string name = "";
        public int type = 0;
        public int recurType = 0;
        public int recurInterval = 0;
        public DateTime? beginDate;
        public DateTime? endDate;
        public DateTime? jobDate;
        public DateTime? lastExecuted;
        public string Param1 = "";
        public string Param2 = "";
        public string Param3 = "";
        public string Param4 = "";
        public string Param5 = "";

        public ScheduledJobs()
        {
        }
    }
}
