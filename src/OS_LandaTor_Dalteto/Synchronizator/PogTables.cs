/*
 * Keeps table descriptions keyed by APP_TABLES; Clear empties the dictionary and needs it already
 * assigned.
 */
using static EvraDor.Synchronizator.Classes.SE;
using System.Collections.Generic;

namespace OS_LandaTor_Dalteto.Synchronizator
{
    public class PogTables
    {
        public Dictionary<APP_TABLES, PogTableInfo> POGTables;
        public void Clear()
        {
            POGTables.Clear();
        }
    }
}
