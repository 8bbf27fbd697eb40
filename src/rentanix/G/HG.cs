/*
 * Static helpers for a client-server exchange. MD5 hex digests are computed for files, byte arrays
 * and strings. UTF-8 text is gzip-compressed and decompressed in sync and async forms. Mail is
 * sent over SMTP, with any failure reported through a ref string. File IDs are built and split as
 * app ID, order ID and MD5 joined by hyphens. Most helpers are independent, but FileContentToMD5
 * chains ReadFully, Unzip and StringToMD5, and the zip functions share CopyTo/CopyToAsync.
 */
using MelriRex.HUB;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace rentanix.G
{
    public static class HG
    {
        private const string DataID_PRO_DATATABLE = "datatable";
        #region SOAP FUNKCE
        /// <summary>
        /// Named booleans so that call sites passing a last-chunk flag read as isLAST/isNOT_LAST
        /// instead of a bare true/false.
        /// </summary>
        public const bool isLAST = true;
        public const bool isNOT_LAST = false;
        #region F. NOVE 
        public const string csRealWarehouseZoneIdentifier = "R:";
        #endregion
        private const char csFilePArtSeparator = '-';

        public static string FileToMD5(string filename)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = System.IO.File.OpenRead(filename))
                {
                    // BitConverter gives "AB-CD-…", so the hyphens are stripped and the text
                    // lowercased to get 32 hex characters of the file's raw bytes.
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                }
            }
        }
        public static string FileNameForDATAID__DATATABLES(DataType_SRV_TO_HUB Type)
        {
            // For example, an enum value named X gives "datatable_X".
            return DataID_PRO_DATATABLE + "_" + Type.ToString();
        }
        public static string HashForDATAID__DATATABLES(System.Guid AppGuid, DataType_SRV_TO_HUB Type)
        {
            // The Guid uses its default hyphenated format, followed by "|" and the enum name.
            return AppGuid + "|" + Type.ToString();
        }
        public static string ByteArrayToMD5(byte[] bytes)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = new System.IO.MemoryStream(bytes))
                {
                    // Same digest format as FileToMD5, but computed over an in-memory array.
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                }
            }
        }
        /// <summary>
        /// Odesílání pošty
        /// </summary>
        public static void Email(
            string host
            , string FromMailAddress
            , List<string> ToMailAddresses
            , string password
            , string subject
            , string htmlString
            , string Port
            , string sSSL
            , ref string sError)
        {
            // Any exception, including bad addresses or SMTP failures, ends in the catch and is
            // reported only through sError; on success sError is left as the caller passed it.
            try
            {
                int iPort = 587;
                try
                {
                    // An empty, non-numeric or null Port throws here, the error is swallowed, and
                    // the port stays 587.
                    iPort = Convert.ToInt32(Port.Trim());
                }
                catch { }
                bool enableSSL = true;
                // SSL stays on unless the trimmed, lowercased value is exactly "0", "false", "ne"
                // or "no"; anything else, such as "off", keeps it enabled.
                if (sSSL.ToLower().Trim() == "0"
                    || sSSL.ToLower().Trim() == "false"
                    || sSSL.ToLower().Trim() == "ne"
                    || sSSL.ToLower().Trim() == "no")
                {
                    enableSSL = false;
                }
                using var msg = new System.Net.Mail.MailMessage();
                using var smtp = new System.Net.Mail.SmtpClient();
                msg.From = new System.Net.Mail.MailAddress(FromMailAddress);
                foreach (var t in ToMailAddresses)
                {
                    // Blank or whitespace-only entries are skipped, and the remaining addresses
                    // are lowercased before they are added.
                    if (t.ToLower().Trim().Length > 0)
                    {
                        msg.To.Add(new System.Net.Mail.MailAddress(t.ToLower()));
                    }
                }
                msg.Subject = subject;
                msg.IsBodyHtml = true;
                msg.Body = htmlString;
                smtp.Port = iPort;
                smtp.Host = host;
                smtp.EnableSsl = enableSSL;
                smtp.UseDefaultCredentials = false;
                // The sender address doubles as the SMTP user name.
                smtp.Credentials = new System.Net.NetworkCredential(FromMailAddress, password);
                smtp.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                smtp.Send(msg);
            }
            catch (Exception ex)
            {
                sError = ex.Message;
            }
        }
        #region FUNKCE PRO KRMIVO
        public static string constructFileID(string sAppID, string sOrderID, string sMD5)
        {
            // For example, "app", "ord" and "abc" give "app-ord-abc"; no part is escaped, so
            // hyphens inside a part cannot be told apart from separators.
            return sAppID + "-" + sOrderID + "-" + sMD5;
        }
        public static string constructFileID(Guid _GUID_Active, string sOrderID, string sMD5)
        {
            // Format "N" writes the Guid as 32 hex digits with no hyphens.
            return _GUID_Active.ToString("N") + "-" + sOrderID + "-" + sMD5;
        }
        public static string constructSharedOrderName(string ActivatedUserExtid, string SelectedUserExtID)
        {
            // For example, ("Ab-C", "x-Y") gives "abc-xy": hyphens are removed from each ID and
            // the result lowercased before joining.
            return constructSharedOrderName(ActivatedUserExtid) + "-" + constructSharedOrderName(SelectedUserExtID);
        }
        public static string constructSharedOrderName(string UserExtid)
        {
            return UserExtid.Replace("-", "").ToLower();
        }
        public static string construct_BINARYDATA_FileID(string sDataID)
        {
            // Returns the data ID unchanged.
            return sDataID;
        }
        public static void decontructFileID(string sFileName, out string sAppID, out string sOrderID, out string sMD5)
        {
            // Expects "appID-orderID-md5" with a 36-character order ID and a 32-character MD5, so
            // the app ID can be any length. A 73-character name gives app ID = chars 0..2, order
            // ID from index 4 (73−1−32−36) for 36 chars, and MD5 = the last 32.
            sAppID = sFileName.Substring(0, sFileName.Length - 32 - 36 - 2);
            sOrderID = sFileName.Substring(sFileName.Length - 1 - 32 - 36, 36);
            sMD5 = sFileName.Substring(sFileName.Length - 32);
        }
        public static void decontructFileID_BinaryData(string sFileName, out string sAppID, out string sMD5, out string sOrderID)
        {
            // Expects a fixed 32-character app ID, one separator, a 32-character MD5 at index 33,
            // another separator, and everything from index 66 as the order ID; shorter names throw
            // ArgumentOutOfRangeException.
            sAppID = sFileName.Substring(0, 32);
            sOrderID = sFileName.Substring(66);
            sMD5 = sFileName.Substring(33, 32);
        }
        public static string FileContentToMD5(string filename)
        {
            string sFileContent;
            return FileContentToMD5(filename, out sFileContent);
        }
        public static string FileContentToMD5(string filename, out string sFileContent)
        {
            using (var md5 = MD5.Create())
            {
                using (var fileStream = System.IO.File.OpenRead(filename))
                {
                    // Unlike FileToMD5, the hash here is over the decompressed UTF-8 text, so the
                    // same file gives different values from the two functions; the file must hold
                    // gzip data or Unzip throws.
                    sFileContent = Unzip(ReadFully(fileStream));
                    return StringToMD5(sFileContent);
                }
            }
        }
        private static byte[] ReadFully(System.IO.Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (var ms = new System.IO.MemoryStream())
            {
                int read;
                // Reads in 16 KB blocks until Read returns 0, so the whole stream is consumed
                // whatever its length.
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Vytvoření MD5 hash pro řetězec
        /// </summary>
        /// <param name="_sTemp"></param>
        /// <returns></returns>
        public static string StringToMD5(string _sTemp)
        {
            // ASCII encoding turns every non-ASCII character into '?', so strings that differ only
            // in such characters produce the same hash.
            byte[] data = new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(System.Text.Encoding.ASCII.GetBytes(_sTemp));
            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" writes each byte as two lowercase hex digits, giving 32 characters in all.
                sBuilder.Append(data[i].ToString("x2"));
            }
            return sBuilder.ToString();
        }
        public static byte[] Zip(string str)
        {
            // Zip and Unzip are inverses: UTF-8 then gzip on the way in, gunzip then UTF-8 on the
            // way out.
            return Zipbytes(Encoding.UTF8.GetBytes(str));
        }
        public static string Unzip(byte[] compressedbytes)
        {
            byte[] bytes = Unzipbytes(compressedbytes);
            return Encoding.UTF8.GetString(bytes);
        }
        public static void CopyTo(System.IO.Stream src, System.IO.Stream dest)
        {
            byte[] bytes = new byte[4096];

            int cnt;

            // Copies 4 KB at a time until Read returns 0.
            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
                dest.Write(bytes, 0, cnt);
            }
        }

        private static byte[] Zipbytes(byte[] bytes)
        {
            using (var msi = new System.IO.MemoryStream(bytes))
            using (var mso = new System.IO.MemoryStream())
            {
                // The GZipStream must be disposed before mso.ToArray so that the final compressed
                // block and gzip trailer are written; reading mso inside this block would give
                // truncated data.
                using (var gs = new System.IO.Compression.GZipStream(mso, CompressionMode.Compress))
                {
                    CopyTo(msi, gs);
                }

                return mso.ToArray();
            }
        }
        public static byte[] Unzipbytes(byte[] bytes)
        {
            using (var msi = new System.IO.MemoryStream(bytes))
            using (var mso = new System.IO.MemoryStream())
            {
                // Decompression reads from msi; malformed or non-gzip input throws here and
                // propagates to the caller.
                using (var gs = new System.IO.Compression.GZipStream(msi, CompressionMode.Decompress))
                {
                    CopyTo(gs, mso);
                }

                return mso.ToArray();
            }
        }


        #region ASYNC
        public static async Task<byte[]> ZipAsync(string str, System.Threading.CancellationToken cancellationToken = new System.Threading.CancellationToken())
        {
            // Produces the same gzip-of-UTF-8 format as Zip, so either form can decode the other's
            // output.
            return await ZipbytesAsync(System.Text.Encoding.UTF8.GetBytes(str), cancellationToken);
        }
        public static async Task<string> xUnzipAsync(byte[] compressedBytes, System.Threading.CancellationToken cancellationToken = new System.Threading.CancellationToken())
        {
            // Async counterpart of Unzip; the token is passed down to every read and write.
            return System.Text.Encoding.UTF8.GetString(await UnzipbytesAsync(compressedBytes, cancellationToken));
        }
        private static async Task<byte[]> ZipbytesAsync(byte[] bytes, System.Threading.CancellationToken cancellationToken = new System.Threading.CancellationToken())
        {
            using (var msi = new System.IO.MemoryStream(bytes))
            using (var mso = new System.IO.MemoryStream())
            {
                using (var gs = new System.IO.Compression.GZipStream(mso, System.IO.Compression.CompressionMode.Compress))
                {
                    // Awaited inside the GZipStream's using block, so disposal (and the trailer
                    // write) happens only after the copy finishes.
                    await CopyToAsync(msi, gs, cancellationToken);
                }
                return mso.ToArray();
            }
        }
        public static async Task<byte[]> UnzipbytesAsync(byte[] bytes, System.Threading.CancellationToken cancellationToken = new System.Threading.CancellationToken())
        {
            using (var msi = new System.IO.MemoryStream(bytes))
            using (var mso = new System.IO.MemoryStream())
            {
                using (var gs = new System.IO.Compression.GZipStream(msi, System.IO.Compression.CompressionMode.Decompress))
                {
                    await CopyToAsync(gs, mso, cancellationToken);
                }
                return mso.ToArray();
            }
        }

        #region CopyToAsync
        public static async Task CopyToAsync(System.IO.Stream src, System.IO.Stream dest, System.Threading.CancellationToken cancellationToken = new System.Threading.CancellationToken())
        {
            byte[] buffer = new byte[4096];
            int byteCount;
            // Cancellation is checked on each ReadAsync and WriteAsync and surfaces as
            // OperationCanceledException; the loop ends when ReadAsync returns 0.
            while ((byteCount = await src.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) != 0)
            {
                await dest.WriteAsync(buffer, 0, byteCount, cancellationToken);
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
