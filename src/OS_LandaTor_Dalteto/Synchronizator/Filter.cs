/*
 * Keeps Condition objects under integer codes chosen by the caller and writes them into a query as
 * argument elements. Adding a list under a code already in use throws error -42 unless WithouError
 * is set, while adding a single value under such a code appends it to the existing condition.
 * ContainsCondition and GetParmDictionary throw for unknown codes, but GetConditionCount and
 * GetConditionValue return 0 and "" instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace OS_LandaTor_Dalteto.Synchronizator
{
    class Filter
    {
        private Dictionary<int, Condition> Conditions;

        public Filter()
        {
            Conditions = new Dictionary<int, Condition>();
        }

        public bool ContainsCondition(int condition, string svalue)
        {
            // The dictionary indexer throws KeyNotFoundException when no condition has this code.
            return Conditions[condition].hasValue(svalue);
        }

        public Dictionary<string, int> GetParmDictionary(int condition)
        {
            return Conditions[condition].GetParmDictionary();
        }
        public int GetConditionCount(int _ConditionCode)
        {
            if (Conditions.ContainsKey(_ConditionCode))
                return Conditions[_ConditionCode].Values.Count();
            else
                return 0;
        }

        public string GetConditionValue(int _ConditionCode, int _Index)
        {
            // A known code with an index outside its values throws ArgumentOutOfRangeException.
            if (Conditions.ContainsKey(_ConditionCode))
                return Conditions[_ConditionCode].Values[_Index];
            else
                return "";
        }


        /// <summary>
        /// Each condition becomes one argument child with attribute, comparator and value. A type
        /// that GetOperator or GetValue can't map throws error -43, and the arguments appended
        /// before it stay in the element.
        /// </summary>
        public void EvaluateParamsToXml(ref XmlElement _XmlElemnt, XmlDocument _xmldoc)
        {
            foreach (KeyValuePair<int, Condition> kvCondition in Conditions)
            {
                XmlElement xmlargument = _xmldoc.CreateElement("", "argument", "");
                xmlargument.SetAttribute("attribute", kvCondition.Value.Column);
                xmlargument.SetAttribute("comparator", kvCondition.Value.GetOperator());
                xmlargument.SetAttribute("value", kvCondition.Value.GetValue());
                _XmlElemnt.AppendChild(xmlargument);
            }
        }

        public void AddCondition(int _ConditionCode, string _Column, int _Type, string _Value)
        {
            AddCondition(_ConditionCode, _Column, _Type, _Value, false);
        }

        public void AddCondition(int _ConditionCode, string _Column, int _Type, List<string> _Values)
        {
            AddCondition(_ConditionCode, _Column, _Type, _Values, false);
        }

        public void AddCondition(int _ConditionCode, string _Column, int _Type, List<string> _Values, bool WithouError)
        {
            if (!Conditions.ContainsKey(_ConditionCode))
                Conditions.Add(_ConditionCode, new Condition(_Column, _Type, _Values));
            else
            {
                if (!WithouError)
                    ErrorCodes.RaiseExeption(ErrorCodes.Error00042, "Podminka s timto indexem jiz existuje " + _ConditionCode.ToString());
            }
        }

        /// <summary>
        /// On a repeated code, the value joins the existing condition and this call's column and
        /// type are ignored. For example, adding "5" and then "7" under code 1 gives Values
        /// ["5","7"].
        /// </summary>
        public void AddCondition(int _ConditionCode, string _Column, int _Type, string _Value, bool WithouError)
        {
            if (!Conditions.ContainsKey(_ConditionCode))
                Conditions.Add(_ConditionCode, new Condition(_Column, _Type, _Value));
            else
                Conditions[_ConditionCode].AddValueToColumn(_Value);
        }

    }
}
