/*
 * Holds filters keyed by an integer code, each a Filter that stores its own conditions. Callers
 * add conditions, then either query them or render them to XML. AddCondition creates a filter on
 * demand with no error, but AddConditions raises error -41 when the filter code already exists.
 * GetConditionCount and GetConditionValue return 0 or "" for an unknown filter, while
 * GetParmDictionary and isInCondition index the dictionary directly.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace OS_LandaTor_Dalteto.Synchronizator
{
    public class Param
    {
        private Dictionary<int, Filter> filters = new Dictionary<int, Filter>();
        // ---
        private const bool contNoError = true;

        // ---
        public Param()
        {
            filters = new Dictionary<int, Filter>();
        }
        // ---
        public int GetConditionCount(int _FilterCode, int _ConditionCode)
        {
            // An unknown filter code counts as zero conditions, so callers can loop over the
            // result without checking first.
            if (filters.ContainsKey(_FilterCode))
            {                
                return (filters[_FilterCode].GetConditionCount(_ConditionCode));
            }
            else
            {
                return 0;
            }
        }
        public string GetConditionValue(int _FilterCode, int _ConditionCode, int _Index)
        {
            if (filters.ContainsKey(_FilterCode))
            {
                return (filters[_FilterCode].GetConditionValue(_ConditionCode, _Index));
            }
            else
            {
                return "";
            }
        }
        // ---
        public void EvaluateParamsToXml(ref XmlElement _XmlElemnt, XmlDocument _xmldoc)
        {
            int prm = 0;

            // Every filter writes into this one wrapper, so all filters end up as siblings under a
            // single "arguments" element.
            XmlElement _Wrapper = _xmldoc.CreateElement("", "arguments", ""); // wrapper
            foreach (KeyValuePair<int, Filter> kvFilter in filters)
            {
                // An OR argument goes before each filter except the first, so filters A, B and C
                // give A, OR, B, OR, C.
                if (prm > 0)
                {
                    XmlElement _OR = _xmldoc.CreateElement("", "argument", "");
                    _OR.SetAttribute("attribute", "OR");
                    // znak or
                    _Wrapper.AppendChild(_OR);
                }
                kvFilter.Value.EvaluateParamsToXml(ref _Wrapper, _xmldoc);
                // ---
                prm++;
            }
            if (prm > 0)
            {   // v XML muze být i prázdný filtr, který celkově způsobí
                // chybu - proto lze použít až v případně že je != 0
                _XmlElemnt.AppendChild(_Wrapper);
            }
        }
        // --- Pro usnadneni kodu
        public Dictionary<string,Int32> GetParmDictionary(Int32 Filter, Int32 Condition)
        {
            // Uses the dictionary indexer, so an unknown filter code throws KeyNotFoundException
            // instead of returning an empty result.
            return filters[Filter].GetParmDictionary(Condition);
        }
        // ---
        public bool isInCondition(Int32 Filter, Int32 Condition, string sValue)
        {
            return filters[Filter].ContainsCondition(Condition, sValue);
        }
        // ---
        public void AddFilter(Int32 _ParamCode, bool WithouError)
        {            
            if (!filters.ContainsKey(_ParamCode))
            {
                filters.Add(_ParamCode, new Filter());
            }
            else
            {
                // A duplicate code is ignored when the flag is true and raises error -41 when it
                // is false.
                if (!WithouError)
                {// pouze v připadě že je to false                    
                    ErrorCodes.RaiseExeption(-41, "Parametry s timto indexem jiz existuje " + _ParamCode.ToString());
                }
            }
        }
        public void AddFilter(Int32 _ParamCode)
        {
            AddFilter(_ParamCode, false);
        }
        // ---
        public void AddConditions(Int32 _ParamCode, Int32 _ConditionCode, string _Column, Int32 _Type, List<string> _Values)
        {   // Provede dosazeni a s tim spojene overovani korektnosti
            // Goes through the one-argument overload, so a second call with the same filter code
            // raises -41 instead of adding to that filter.
            AddFilter(_ParamCode);
            filters[_ParamCode].AddCondition(_ConditionCode, _Column, _Type, _Values);
        }
        /// <summary>
        /// Prida filter  a condition daneho typu - string hodnoty
        /// </summary>
        /// <param name="_ParamCode">Kod filtru</param>
        /// <param name="_ConditionCode">Kod jedne podmínky</param>
        /// <param name="_Value">Hodnosta datoveho sloupce</param>
        public void AddCondition(Int32 _ParamCode, Int32 _ConditionCode, string _Column, Int32 _Type, string _Value)
        {
            // Passing true lets repeated calls with the same code add conditions to one existing
            // filter.
            AddFilter(_ParamCode, true);
            filters[_ParamCode].AddCondition(_ConditionCode, _Column, _Type, _Value);
        }
    }
}
