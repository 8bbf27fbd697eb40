using System.Text.Json.Serialization;

namespace PRITENIX.Config
{
    public class ConfigJSON
    {
        public bool LOG_Enabled { get; set; }
    }
}
