/*
 * Holds one column, a comparison type code and a list of string values, and turns them into the
 * operator and value text of a query argument. GetOperator and GetValue switch on Type, and any
 * code they don't handle throws an ArgumentException with code -43 through
 * ErrorCodes.RaiseExeption.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OS_LandaTor_Dalteto.Synchronizator
{
    class Condition
    {
        /// <summary>
        /// These are the type codes that the switches in GetOperator and GetValue compare against.
        /// Type accepts any int, so only these values are recognized.
        /// </summary>
        public const int ColumnEQUAL = 0;
        public const int ColumnBIGGERTHAN = 1;
        public const int ColumnLOWERTHAN = 2;
        public const int ColumnIN = 3;
        public const int ColumnNOTEQUALL = 4;
        public const int ColumnStringEQUAL = 5;
        public const int ColumnStringIN = 6;

        public string Column;
        public int Type;
        /// <summary>
        /// Holds every value of the condition. Single-value types read only the first entry.
        /// </summary>
        public List<string> Values;

        /// <summary>
        /// Turns the values into a set-like dictionary in which each distinct value becomes a key
        /// mapped to 0. For example, ["a","b","a"] yields {a:0, b:0}, and the ContainsKey check
        /// keeps Add from throwing on the repeated "a".
        /// </summary>
        public Dictionary<string, int> GetParmDictionary()
        {

            Dictionary<string, int> dResult = new Dictionary<string, int>();
            foreach (string sValue in Values)
            {
                if (!dResult.ContainsKey(sValue))
                    dResult.Add(sValue, 0);
            }
            return dResult;
        }

        public bool hasValue(string sValue)
        {
            return Values.Contains(sValue);
        }

        public string GetValue()
        {
            string sResult = "";
            switch (Type)
            {
                case Condition.ColumnEQUAL:
                case Condition.ColumnBIGGERTHAN:
                case Condition.ColumnLOWERTHAN:
                case Condition.ColumnNOTEQUALL:
                    // Only Values[0] is used here, and an empty list makes this indexer throw
                    // ArgumentOutOfRangeException.
                    return Values[0];
                case Condition.ColumnIN:
                    return Synchronizator.Functions.ListStringToStringIN(Values, "");
                case Condition.ColumnStringIN:
                    return Synchronizator.Functions.ListStringToStringIN(Values, "string");
                default:
                    // RaiseExeption always throws, so the return below is never reached.
                    ErrorCodes.RaiseExeption(-43, "Neznama funkce parametru ");
                    return sResult;
            }
        }

        public string GetOperator()
        {
            string sResult = "";
            switch (Type)
            {
                case Condition.ColumnEQUAL:
                    return "=";
                case Condition.ColumnIN:
                    return "IN";
                case Condition.ColumnLOWERTHAN:
                    return "<";
                case Condition.ColumnBIGGERTHAN:
                    return ">";
                case Condition.ColumnNOTEQUALL:
                    return "<>";
                default:
                    ErrorCodes.RaiseExeption(-43, "Neznama funkce parametru ");
                    return sResult;
            }
        }

        public Condition(string _Column, int _Type, string _Value)
        {
            this.Column = _Column;
            this.Type = _Type;
            Values = new List<string>();
            Values.Add(_Value);
        }

        /// <summary>
        /// The caller's list is stored by reference, not copied, so later AddValueToColumn calls
        /// also change the caller's list.
        /// </summary>
        public Condition(string _Column, int _Type, List<string> _Values)
        {
            this.Column = _Column;
            this.Type = _Type;
            Values = _Values;
        }

        public void AddValueToColumn(string Value)
        {
            Values.Add(Value);
        }

    }
}
