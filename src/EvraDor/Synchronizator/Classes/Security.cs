/*
 * Builds a hardware fingerprint from WMI values and uses it for the app ID, activation-key checks
 * and database passwords. PcId reads Win32 classes and joins the values it finds into plain text;
 * xSecurity hashes that text with SHA-1. Init must run after SG.OS_Konfigurace has been set,
 * because it writes the DBPassword values into its Private, Sync and Public entries, and before
 * getPrivateDbKey or testActKeyFromString, which read the fingerprint fields Init fills. All of
 * this state lives in static fields shared by the whole process.
 */
using rentanix.G;
using Newtonsoft.Json;
using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace EvraDor.Synchronizator.Classes { 

    public static class PcId
    {
        /// <summary>
        /// The three parts are joined without separators and empty parts simply vanish; for example
        /// "ABC" + "" + "XYZ" gives "ABCXYZ", so the text stays the same only while the hardware
        /// reports the same values.
        /// </summary>
        public static string allIds()
        {
            return cpuId() + biosId() + mbId();
        }

        /// <summary>
        /// Returns the value from the first instance whose property is not null, so on a machine
        /// with several processors or boards only the first reported instance counts. A property
        /// the instance lacks is skipped by the inner catch, and any WMI failure yields "".
        /// </summary>
        private static String identifier(string wmiClass, string wmiProperty)
        {
            string result = "";
            try
            {
                
                ManagementClass mc = new ManagementClass(wmiClass);
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if (result != "") break;
                    try
                    {
                        if (mo[wmiProperty] != null)
                        {
                            result = mo[wmiProperty].ToString();
                            break;
                        }
                    }
                    catch { }
                }
                return result;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Only instances whose filter property prints as "True" are considered, and the first of
        /// them whose property can be read wins. Unlike the two-argument overload, errors from WMI
        /// or from a null filter property are not caught here and reach the caller.
        /// </summary>
        private static String identifier(string wmiClass, string wmiProperty, string wmiMustBeTrue)
        {
            string result = "";
            ManagementClass mc = new ManagementClass(wmiClass);
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                if (mo[wmiMustBeTrue].ToString() == "True")
                {
                    if (result == "")
                    {
                        try
                        {
                            // A null property makes ToString throw; the empty catch then moves on
                            // to the next qualifying instance.
                            result = mo[wmiProperty].ToString();
                            break;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// The clock speed is added only when both UniqueId and ProcessorId are empty; for example,
        /// a Name of "X CPU" and a MaxClockSpeed of 3000 give "X CPU3000".
        /// </summary>
        private static String cpuId()
        {
            //Uses first CPU identifier available in order of preference
            //Don't get all identifiers, as it is very time consuming
            string retVal = identifier("Win32_Processor", "UniqueId");
            if (retVal == "") //If no UniqueID, use ProcessorID
            {
                retVal = identifier("Win32_Processor", "ProcessorId");
                if (retVal == "") //If no ProcessorId, use Name
                {
                    retVal = identifier("Win32_Processor", "Name");
                    if (retVal == "") //If no Name, use Manufacturer
                    {
                        retVal = identifier("Win32_Processor", "Manufacturer");
                    }
                    //Add clock speed for extra security
                    retVal += identifier("Win32_Processor", "MaxClockSpeed");
                }
            }
            return retVal;
        }
        //BIOS Identifier
        private static String biosId()
        {
            identifier("Win32_BIOS", "Manufacturer");
            identifier("Win32_BIOS", "IdentificationCode");
            identifier("Win32_BIOS", "SerialNumber");
            string.Concat(identifier("Win32_BIOS", "Manufacturer"), identifier("Win32_BIOS", "IdentificationCode"), identifier("Win32_BIOS", "SerialNumber"));
            // The BIOS part is the manufacturer, identification code and serial number joined in
            // that order.
            return identifier("Win32_BIOS", "Manufacturer") + identifier("Win32_BIOS", "IdentificationCode") + identifier("Win32_BIOS", "SerialNumber");
        }
        //Main physical hard drive ID
        public static String diskId()
        {
            // Not part of allIds, so it has no effect on the app ID or the database keys.
            return identifier("Win32_DiskDrive", "Model")
             + identifier("Win32_DiskDrive", "Manufacturer")
             + identifier("Win32_DiskDrive", "Signature")
             + identifier("Win32_DiskDrive", "TotalHeads");
        }
        //Motherboard ID
        private static String mbId()
        {
            // The motherboard part is the model, manufacturer, name and serial number joined in
            // that order.
            return identifier("Win32_BaseBoard", "Model")
             + identifier("Win32_BaseBoard", "Manufacturer")
             + identifier("Win32_BaseBoard", "Name")
             + identifier("Win32_BaseBoard", "SerialNumber");
        }
        //Primary video controller ID
        public static String videoId()
        {
            return identifier("Win32_VideoController", "DriverVersion")
            + identifier("Win32_VideoController", "Name");
        }
        //First enabled network card ID
        public static String macId()
        {
            // Reads the MAC address of the first adapter configuration with IPEnabled set to True;
            // like diskId and videoId, it is not part of allIds.
            return identifier("Win32_NetworkAdapterConfiguration",
                "MACAddress", "IPEnabled");
        }
    }
    public static class xSecurity
    {
        private static byte[] rsaExponent = { 0x01, 0x00, 0x01 };
        // RSA public key modulus (placeholder)
        private static byte[] rsaModulus = new byte[128];
        /// <summary>
        /// Filled by Init from the exponent and modulus above and read by testActKeyFromString; it
        /// stays at its default until Init runs.
        /// </summary>
        private static RSAParameters RSAparams;


        /// <summary>
        /// Raw fingerprint text set by Init; it is null before Init, which is not the same as "" in
        /// the checks below.
        /// </summary>
        public static string pcIdText;

        public static byte[] pcIdHashBA;
        public static string pcIdHashString = "";
        /// <summary>
        /// Set to true only when an activation key verifies and never set back to false in this
        /// class.
        /// </summary>
        public static bool activated = false;
        /// <summary>
        /// When false, Init hands out empty strings as database passwords.
        /// </summary>
        static bool bHash = true;
        public static string actKeyUserId = "";
        public static string actKeyCustomerId = "";
        private static string AppID = "";

        /// <summary>
        /// Computed lazily, independently of Init, and then cached for the process. The SHA-1
        /// result has 20 bytes, so the ID is 40 uppercase hex characters; it matches pcIdHashString
        /// as long as WMI reports the same values on both reads.
        /// </summary>
        public static string GetAppId()
        {
            if (AppID.Length == 0)
            {
                AppID = ByteArrayToHexString(computeHashVal(PcId.allIds()));
            }
            return AppID;
        }
        /// <summary>
        /// Order matters: bHash and pcIdText are set before getPrivateDbKey reads them. The private
        /// database gets a key derived from the hardware, while sync and public share one fixed
        /// key; with _Hash set to false all three get "". WMI is queried again even if GetAppId has
        /// already run. The method always returns true.
        /// </summary>
        public static bool Init(bool _Hash)
        {
            bHash = _Hash;
            pcIdText = PcId.allIds();
            pcIdHashBA = computeHashVal(pcIdText);
            pcIdHashString = ByteArrayToHexString(pcIdHashBA);
            RSAparams = new RSAParameters();
            RSAparams.Exponent = rsaExponent;
            RSAparams.Modulus = rsaModulus;
            SG.OS_Konfigurace.Private.DBPassword = getPrivateDbKey();
            SG.OS_Konfigurace.Sync.DBPassword = getPublicDbKey();
            SG.OS_Konfigurace.Public.DBPassword = getPublicDbKey();

            return true;
        }

        #region Hashovací funkce

        static byte[] computeHashVal(string MessageString)
        {
            // UnicodeEncoding is UTF-16 little-endian, so "AB" becomes 4 bytes and the hash
            // differs from a hash of the same text's ASCII bytes.
            byte[] TestBA = new UnicodeEncoding().GetBytes(MessageString);

            SHA1Managed SHhash = new SHA1Managed(); // Constructs new instance of hash-generator

            return SHhash.ComputeHash(TestBA);
        }

        /// <summary>
        /// For example {0x0A, 0xFF} becomes "0A-FF" from BitConverter and then "0AFF" once the
        /// dashes are removed.
        /// </summary>
        private static string ByteArrayToHexString(byte[] ba)
        {
            string hex = BitConverter.ToString(ba);
            return hex.Replace("-", "");
        }

        /// <summary>
        /// Reverses ByteArrayToHexString: "0AFF" becomes {0x0A, 0xFF}. Lowercase hex is accepted, a
        /// non-hex pair throws FormatException, and an odd length makes the last Substring call
        /// throw.
        /// </summary>
        private static byte[] HexStringToByteArray(string hex)
        {
            int NumberChars = hex.Length;
            byte[] bytes = new byte[NumberChars / 2];
            for (int i = 0; i < NumberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }


        public static string ByteArrayToString64(byte[] ba)
        {
            return Convert.ToBase64String(ba);
        }

        public static byte[] String64ToByteArray(string hex)
        {
            return Convert.FromBase64String(hex);
        }

        public static string ByteArrayToString(byte[] ba)
        {
            // ASCII decoding turns every byte above 0x7F into '?', so non-ASCII content does not
            // survive the round trip.
            return Encoding.ASCII.GetString(ba);
        }

        public static byte[] StringToByteArray(string hex)
        {
            return Encoding.ASCII.GetBytes(hex);
        }
        #endregion Hashovací funkce
        // Verify the hash against the signature using the public key.
        public static bool testActKeyFromHexString(string actKey, out string CustomerID, out string UserID)
        {
            // Turns the hex key into bytes and then into ASCII text before checking it; any
            // exception from decoding or verifying, such as odd-length hex or a key with fewer
            // than three parts, returns false with both outputs set to "NEEXISTUJICI".
            try
            {
                return testActKeyFromString(ByteArrayToString(HexStringToByteArray(actKey)), out CustomerID, out UserID);
            }
            catch (Exception)
            {
                CustomerID = "NEEXISTUJICI";
                UserID = "NEEXISTUJICI";
                return false;
            }
        }
        /// <summary>
        /// Expects "user|customer|signatureHex"; for "u1|c7|…" the signed text is "u1c7" followed
        /// by pcIdHashString, which ties the key to this machine. Both outputs start as
        /// "NEEXISTUJICI" and change only on success. Parts after the third are ignored, and fewer
        /// than two '|' characters throw here, which only the hex wrapper catches.
        /// </summary>
        public static bool testActKeyFromString(string actKeyDec, out string CustomerID, out string UserID)
        {
            CustomerID = "NEEXISTUJICI";
            UserID = "NEEXISTUJICI";
            if (actKeyDec == null)
                return false;

            if (actKeyDec.Length <= 0)
                return false;


            string sUserID = "";
            string sCustomerID = "";
            string[] split = actKeyDec.Split(new Char[] { '|' });
            sUserID = split[0];
            sCustomerID = split[1];
            string signature = split[2];

            // pcIdHashString is empty until Init runs, so before Init the hash covers only the
            // user and customer IDs.
            string hash = sUserID + sCustomerID + pcIdHashString;
            byte[] Hash = computeHashVal(hash);
            byte[] Signature = HexStringToByteArray(signature);

            RSACryptoServiceProvider csp = new RSACryptoServiceProvider();
            csp.ImportParameters(RSAparams);

            // Create a new instance of RSAPKCS1SignatureDeformatter
            // based on RSA.
            RSAPKCS1SignatureDeformatter RSADeformatter = new RSAPKCS1SignatureDeformatter(csp);
            // Set the hash algorithm to SHA1.
            RSADeformatter.SetHashAlgorithm("SHA1");
            // Verify the hash against the signature using the public key.
            if (RSADeformatter.VerifySignature(Hash, Signature))
            {
                activated = true;
                UserID = sUserID;
                CustomerID = sCustomerID;
                return true;
            }

            else
                return false;
        }
        /// <summary>
        /// Returns "" when hashing is off. Otherwise it keeps the characters at odd positions of
        /// the fingerprint, so "ABCDEF" gives "BDF", and passes that text to HG.StringToMD5.
        /// pcIdText must already be set by Init, and the fixed fallback text is used only when the
        /// fingerprint came back empty.
        /// </summary>
        public static string getPrivateDbKey()
        {
            if (!bHash)
            {
                return "";
            }
            string str;
            if (pcIdText == "")
            {
                str = "for (int i = 0; i < str.Length; ++i)";
            }
            else
            {
                str = pcIdText;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                if (i % 2 == 1)
                {
                    sb.Append(str[i]);
                }
            }
            return HG.StringToMD5(sb.ToString());

        }
        /// <summary>
        /// Returns the same fixed string on every machine, or "" when hashing is off.
        /// </summary>
        public static string getPublicDbKey()
        {
            if (!bHash)
            {
                return "";
            }
            return "<PUBLIC_DB_KEY>";

        }

        /// <summary>
        /// Returns the fingerprint as hex of its ASCII bytes, so "AB" gives "4142"; it ignores
        /// bHash and, like getPrivateDbKey, needs pcIdText to be set first.
        /// </summary>
        public static string getDebugPcId()
        {
            string str;
            if (pcIdText == "")
            {
                str = "for (int i = 0; i < str.Length; ++i)";
            }
            else
            {
                str = pcIdText;
            }
            return ByteArrayToHexString(StringToByteArray(str));
        }

        /// <summary>
        /// Decodes a getDebugPcId value back to text and takes the odd-position characters the same
        /// way getPrivateDbKey does, but returns the 20 SHA-1 bytes of that text rather than the
        /// string getPrivateDbKey produces through HG.StringToMD5.
        /// </summary>
        public static byte[] getDbKeyFromDebugPcId(string debugPcId)
        {
            string s = xSecurity.ByteArrayToString(HexStringToByteArray(debugPcId));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (i % 2 == 1)
                {
                    sb.Append(s[i]);
                }
            }
            return computeHashVal(sb.ToString());

        }

    }
}
