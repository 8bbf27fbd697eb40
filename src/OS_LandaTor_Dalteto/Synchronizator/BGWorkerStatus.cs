using System.Collections.Generic;

namespace OS_LandaTor_Dalteto.Synchronizator
{
    /// <summary>
    /// Stav práce na pozadí: v režimu počítání (Mode) se jen sčítá počet kroků do Maximum.
    /// </summary>
    public class BGWorkerStatus
    {
        public bool Mode { get; set; }

        public int Maximum { get; set; }

        /// <summary>
        /// V režimu počítání přičte kroky a vrátí true (volající pak nic nevykoná).
        /// </summary>
        public bool AddCountIfIn_COUNTPROCESSES(int iCount)
        {
            // Outside counting mode Maximum stays untouched and the caller does the work itself.
            if (!Mode)
                return false;
            // Counts add up across calls; nothing here resets Maximum before a new count.
            Maximum += iCount;
            return true;
        }
    }

    internal class BGWorkerStatusParam
    {
        public Dictionary<string, Filter> DBFilters { get; set; } = new Dictionary<string, Filter>();
    }
}
