/*
 * An empty class with only a parameterless constructor; it holds no state and does nothing.
 */
using System.Windows;

namespace EvraDor
{
    public class DB_SQLITE
    {
        public DB_SQLITE()
        {
        }
    }
}
