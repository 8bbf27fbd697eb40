/*
 * Manages the installation identity and licence checks for the app. READ_JSON_App_Data or
 * INIT_JSON_App_data must set the active key record first. GetAppId then reads hardware IDs
 * through PcId and derives SHA-1 hex IDs for the active record and for a newly generated next
 * record, and it caches both. The WRITE methods save the active or next GUID and the static GUID
 * to a zipped JSON file. Init stores the RSA parameters and writes database passwords derived from
 * the hardware string into the configuration. The testActKey methods split "user|customer|third"
 * keys and set activated and the two ID fields when a key is accepted.
 */
using rentanix.G;
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Net.Mail;
using System.Security;

using Newtonsoft.Json;
using EvraDor.E;


namespace EvraDor.Synchronizator.Classes
{
    public static class SecurityNew
    {
        /// <summary>
        /// Stays null until READ_JSON_App_Data or INIT_JSON_App_data runs; GetActiveGuid and
        /// GetAppId dereference it without a check.
        /// </summary>
        static key_data active = null;

        /// <summary>
        /// Set once by GetAppId; after that the cached keys are returned, and later changes to the
        /// records do not recompute them.
        /// </summary>
        static bool keysSet = false;

        public static Guid StaticGuid { get; set; }

        public static Guid GetActiveGuid() { return active.ID; }
        /// <summary>
        /// next is created only by GetAppId, so calling this earlier throws NullReferenceException.
        /// </summary>
        public static Guid GetNextGuid() { return next.ID; }
        public static Guid GetStaticGuid() { return StaticGuid; }

        public static string GetFutureAppId()
        {
            // Computes both keys on first use so that next.Key is filled in.
            if (!keysSet) GetAppId();
            return next.Key;
        }


        static key_data next;

        /// <summary>
        /// Hardware ID string from PcId.allIds; every derived app ID and the private database key
        /// are built from it.
        /// </summary>
        static string sHWKey;

        /// <summary>
        /// Assigned to RSAParameters.Exponent by Init and used for the signature check in
        /// testActKeyFromString.
        /// </summary>
        static byte[] rsaExponent = new byte[] { 1, 0, 1 };

        /// <summary>
        /// 128 bytes, which RSAParameters reads as a 1024-bit modulus; Init passes it into
        /// RSAparams.
        /// </summary>
        static byte[] rsaModulus = new byte[128];


        /// <summary>
        /// Set to true by either key test on success; nothing in this class sets it back to false.
        /// </summary>
        public static bool activated = false;
        public static string actKeyUserId = "";
        public static string actKeyCustomerId = "";

        /// <summary>
        /// Set by Init; when false, both database key getters return an empty string.
        /// </summary>
        private static bool bHash = true;

        public static void READ_JSON_App_Data()
        {
            string sFN = SG.OS_Konfigurace.getAppDataIDFile();

            // With no file, the active record gets KeyVersion v00 and an empty ID, so GetAppId
            // derives its key from the hardware string alone.
            if (File.Exists(sFN))
            {
                // The file holds zipped JSON: i is the active GUID, v the key version and s the
                // static GUID.
                JSON_App_Data ld = JsonConvert.DeserializeObject<JSON_App_Data>(HG.Unzip(File.ReadAllBytes(sFN)));
                active = new key_data { ID = ld.i, KeyVersion = ld.v };
                // A GUID generated for a missing s is kept in memory only until a WRITE method
                // saves it.
                if (ld.s == Guid.Empty) ld.s = Guid.NewGuid(); //zpetna kompatibilita - pokud tam nebyl
                SecurityNew.StaticGuid = ld.s;
            }
            else
            {
                //prazdny default pro verze 00
                active = new key_data { KeyVersion = KeyVersion.v00 };
            }
        }


        public static void WRITE_JSON_App_data()
        {
            // Saves the next GUID, so the next READ_JSON_App_Data makes it the active key;
            // GetAppId must have run first.
            WRITE_JSON_App_data_universal(GetNextGuid());
        }
        public static void WRITE_JSON_App_data_INIT()
        {
            WRITE_JSON_App_data_universal(GetActiveGuid());
        }

        public static void WRITE_JSON_App_data_universal(Guid _gd)
        {
            string sFN = SG.OS_Konfigurace.getAppDataIDFile();
            // The version is always saved as v01_guid, whatever version the saved GUID's record
            // had.
            JSON_App_Data ld = new JSON_App_Data
            {
                v = KeyVersion.v01_guid,
                i = _gd,
                s = StaticGuid
            };

            File.WriteAllBytes(sFN, HG.Zip(JsonConvert.SerializeObject(ld)));
        }

        public static void INIT_JSON_App_data()
        {
            // Fills in only what is missing. An active record that was already loaded is kept, and
            // its ID is written even if it came from a v00 default.
            if (StaticGuid == Guid.Empty) StaticGuid = Guid.NewGuid();
            if (active == null)
            {
                active = new key_data
                {
                    ID = Guid.NewGuid(),
                    KeyVersion = KeyVersion.v01_guid
                };
            }
            WRITE_JSON_App_data_INIT();
        }

        public static string GetAppId()
        {
            // Cached keys are returned on later calls, so hardware IDs are read only on the first
            // call.
            if (keysSet) return active.Key;

            sHWKey = PcId.allIds();

            next = new key_data
            {
                ID = Guid.NewGuid(),
                KeyVersion = KeyVersion.v01_guid
            };

            // The active key follows the version that was loaded, while next is always v01_guid.
            // Both stay fixed from here on.
            active.Key = getAppID(active);
            next.Key = getAppID(next);

            keysSet = true;

            return active.Key;
        }

        private static string getAppID(key_data key_Data)
        {
            // v00 hashes the hardware string alone, and v01_guid hashes "ID|hardware". SHA-1 gives
            // 20 bytes, so the result is 40 uppercase hex characters.
            switch (key_Data.KeyVersion)
            {
                case KeyVersion.v00: return ByteArrayToHexString(computeHashVal(sHWKey));
                case KeyVersion.v01_guid: return ByteArrayToHexString(computeHashVal(V01_key_Construction(key_Data)));
                // Any other key version throws NotSupportedException, which GetAppId does not
                // catch.
                default: throw new NotSupportedException();                  
            }            
        }

        static string V00_key_Construction()
        {
            return sHWKey;
        }

        static string V01_key_Construction(key_data key_Data)
        {
            // The GUID uses its default hyphenated 36-character form, so the hashed text looks
            // like "<guid>|<hardware IDs>".
            return key_Data.ID + "|" + sHWKey;
        }


        public static bool Init(bool _Hash)
        {
            try
            {
                // Set before the passwords are derived, because both key getters check it.
                bHash = _Hash;

                RSAParameters tempKey = new RSAParameters();

                tempKey.Exponent = rsaExponent;
                tempKey.Modulus = rsaModulus;

                // RSAParameters is a struct, so the fields are copied, but Exponent and Modulus
                // still refer to the same arrays.
                RSAparams =  tempKey; //copy

                // getPrivateDbKey may call GetAppId, which needs the active record. Any exception,
                // including the empty-hardware-key one, is logged and makes Init return false,
                // even if some passwords were already set.
                SG.OS_Konfigurace.Private.DBPassword = getPrivateDbKey();
                SG.OS_Konfigurace.Sync.DBPassword = getPublicDbKey();
                SG.OS_Konfigurace.Public.DBPassword = getPublicDbKey();                

                return true;

            }
            catch (Exception ex)
            {
                PRITENIX.Log.L.LogMessageToFileIfLogEnabled(new PRITENIX.Log.LogEntry { Message = "VYJIMKA: " + ex.Message });
                return false;
            }
        }

        private static byte[] computeHashVal(string MessageString)
        {
            // UnicodeEncoding is UTF-16 little-endian, so each character adds two bytes, and the
            // hash depends on that encoding.
            UnicodeEncoding ByteConverter = new UnicodeEncoding();
            byte[] DataToHash = ByteConverter.GetBytes(MessageString);


            SHA1Managed sha = new SHA1Managed(); //v2.0_beta_013

            return sha.ComputeHash(DataToHash);
        }

        private static RSAParameters RSAparams;

        private static string ByteArrayToHexString(byte[] ba)
        {
            // BitConverter writes uppercase pairs separated by dashes, so { 0xAB, 0x01 } gives
            // "AB-01", which becomes "AB01".
            return BitConverter.ToString(ba).Replace("-", "");
        }

        private static byte[] HexStringToByteArray(string hex)
        {
            // Reads two hex digits per byte, so "AB01" gives { 0xAB, 0x01 }. With an odd length,
            // the last Substring runs past the end and throws.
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
            // ASCII decoding turns any byte above 127 into '?'.
            return Encoding.ASCII.GetString(ba);
        }

        public static byte[] StringToByteArray(string hex)
        {
            return Encoding.ASCII.GetBytes(hex);
        }



        // signed mode - obecne
        public static bool testActKeyFromHexString(string actKey, out string CustomerID, out string UserID)
        {
            try
            {
               // Any failure, such as bad hex or fewer than three parts, lands in the catch and
               // returns false with both IDs set to "NEEXISTUJICI".
               return testActKeyFromString_v23(ByteArrayToString(HexStringToByteArray(actKey)), out CustomerID, out UserID);
            }
            catch(Exception _ex)
            {
                CustomerID = "NEEXISTUJICI";
                UserID = "NEEXISTUJICI";
                return false;
            }
        }

        // Signpost mode
        public static bool testActKeyFromString_v23(string actKeyDec, out string CustomerID, out string UserID)
        {
            // Preset so every false return leaves both outputs as "NEEXISTUJICI".
            CustomerID = "NEEXISTUJICI";
            UserID = "NEEXISTUJICI";

            if (actKeyDec == null)
                return false;
            if (actKeyDec.Length <= 0) 
                return false;

            string userID = "";
            string customerID = "";

            // Needs at least three '|' parts; with fewer, the indexing throws, and only the hex
            // wrapper catches that.
            string[] actKeyParts = actKeyDec.Split('|');

            userID = actKeyParts[0];
            customerID = actKeyParts[1];
            string generalAppId = actKeyParts[2];

            // Needs a 36-character customer part, the length of a hyphenated GUID, and a user part
            // that is also 36 characters or one of the two literal values. For example, "<36
            // chars>|<36 chars>|x" is accepted.
            if (customerID.Length == 36)
                if (userID.Length == 36 || userID == "PORADNA_RAT" || userID == "PORADNA_KES") //v 1.7 se dodelal akceptor i pro tyto dve hodnoty;
                {
                    activated = true;
                    UserID = userID;
                    CustomerID = customerID;
                    return true;
                }

            return false;

        }

        // Funkce kontroly licencniho klice
        /// <param name="bFuture">Prefix 20xx</param>
        public static bool testActKeyFromString(string actKeyDec, out string CustomerID, out string UserID, bool bFuture)
        {
            CustomerID = "NEEXISTUJICI";
            UserID = "NEEXISTUJICI";

            if (actKeyDec == null)
                return false;
            if (actKeyDec.Length <= 0) 
                return false;

            string userID = "";
            string customerID = "";

            string lineForInject;

            string[] actKeyParts = actKeyDec.Split('|');

            userID = actKeyParts[0];
            customerID = actKeyParts[1];
            string generalAppId = actKeyParts[2];

            // The text to hash is user + customer + app ID: the active key, or the next key when
            // bFuture is set. GetAppId must have run, and Init must have set RSAparams, before
            // this check.
            lineForInject = userID + customerID;
            if (!bFuture)
                lineForInject = lineForInject + active.Key;

            else
                lineForInject = lineForInject + next.Key; 
            
            // pouzivam pro sifrovani to, co vysilam do hashovani. TO je to: 
            byte[] newHash = computeHashVal(lineForInject); // spocitam la lokalne i rychmp pomoci SHA1;

            // Overovat budu vyslany hash s porovnanym lokalni
            byte[] signature = HexStringToByteArray(generalAppId);
            // alokovani objektu pro verifikaci podpisu = porovnani vyslaneho hasu s vypocitanym
            RSACryptoServiceProvider verifier = new RSACryptoServiceProvider(); 
            // importuji do verifieru klic co jsem dostal u promene promenou stejneho nazvu
            verifier.ImportParameters(RSAparams);
            // vytvoreni verifikacniho objektu
            RSAPKCS1SignatureDeformatter RSADeformatter = new RSAPKCS1SignatureDeformatter(verifier);
            // je to obecne v knlihovnach jedna z moznosti pro sifrovani algoritmem SHA
            RSADeformatter.SetHashAlgorithm("SHA1");

            // konecne: Zavola se overeni. PArametry jsou: vyslany lokalni hash a certifikat, konkretne RSA klic
            if (RSADeformatter.VerifySignature(newHash, signature) == true)
            {
                // This path and the v23 parser are the only places that set activated and the
                // outward IDs.
                activated = true;
                UserID = userID;
                CustomerID = customerID;
                return true;
            }

            return false;
        }

        public static string getPrivateDbKey()
        {
            // An empty password comes back when Init was called with hashing disabled.
            if (!bHash) return ""; 

            // Reads the hardware string on demand through GetAppId, which needs the active record
            // to be set already.
            if (sHWKey == null)
                GetAppId();

            if (sHWKey == null)
                throw new Exception("NULL klíč HW!");

        // Je to tu proto,, aby se dalo seznamovat se strukturou po jednotivych QA zakazniciku
        #region DEBUG
            string key = "";

            // An empty hardware string falls back to a fixed literal, so machines with no hardware
            // IDs all get the same key.
            if (sHWKey == "")
            {
                key = "PRIVATE_DB_KEY_FALLBACK_PLACEHOLDER";
            }
            else
            {
                key = V00_key_Construction();
            }

                #endregion

                StringBuilder obfuscator = new StringBuilder();
            // Keeps only the characters at odd indexes, so "abcdef" gives "bdf", then passes the
            // result through HG.StringToMD5.
            for (int i = 0; i < key.Length; ++i) // derivace klice
            {
                if (i % 2 == 1)
                    obfuscator.Append(key[i]);

            }
            return HG.StringToMD5(obfuscator.ToString());
        }

        public static string getPublicDbKey()
        {
            // Unlike the private key, this one is a constant literal that does not depend on the
            // hardware or app IDs.
            if (!bHash) return ""; 

            return "PUBLIC_DB_KEY_PLACEHOLDER";
        }
    }
}
