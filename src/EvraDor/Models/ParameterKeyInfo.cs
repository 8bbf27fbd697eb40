/*
 * Holds a parameter key's name, sort order and a FilterFit number.
 */
namespace EvraDor.Models
{
    public class ParameterKeyInfo
    {
        public string Name { get; set; }
        public int order { get; set; }
        public int FilterFit { get; set; }

    }
}
