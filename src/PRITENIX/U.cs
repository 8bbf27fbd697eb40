/*
 * Converts icon enum values to one-character strings, gzip-compresses and decompresses UTF-8 text
 * or bytes, and computes MD5 hex digests.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Text.Json.Serialization;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using System.IO;
using System.IO.Compression;
using System.Windows.Threading;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;


namespace PRITENIX
{
    // I = IconType
    public static class U
    {
        /// <summary>
        /// The 16-bit value is offset into Unicode plane 16, e.g. 0xE001 becomes U+10E001, which
        /// ConvertFromUtf32 returns as a two-char surrogate pair.
        /// </summary>
        public static string AsHexDuoString(this I type) => // Material, Cbor
                char.ConvertFromUtf32((int)(ushort)type + 0x10_0000);

        /// <summary>
        /// Uses the value itself as the code point; values from 0xD800 to 0xDFFF are surrogates and
        /// make ConvertFromUtf32 throw.
        /// </summary>
        public static string AsHexString(this I type) => // Glyphs
                char.ConvertFromUtf32((int)(ushort)type);

        public static byte[] Zip(string str)
        {
            return Zipbytes(System.Text.Encoding.UTF8.GetBytes(str));
        }
        private static byte[] Zipbytes(byte[] bytes)
        {
            using (var msi = new MemoryStream(bytes))
            using (var mso = new MemoryStream())
            {
                // The gzip stream must be disposed before ToArray so that its final block and
                // footer are written into mso.
                using (var gs = new GZipStream(mso, CompressionMode.Compress))
                {
                    CopyTo(msi, gs);
                }
                return mso.ToArray();
            }
        }
        public static void CopyTo(Stream src, Stream dest)
        {
            byte[] bytes = new byte[4096];

            int cnt;

            // Copies in 4096-byte chunks until Read returns 0 at the end of the stream.
            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
                dest.Write(bytes, 0, cnt);
            }
        }

        public static string ByteArrayToMD5(byte[] bytes)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = new MemoryStream(bytes))
                {
                    // BitConverter gives dash-separated byte pairs; removing the dashes and
                    // lowering the case yields 32 lowercase hex characters.
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                }
            }
        }

        public static string Unzip(byte[] compressedbytes)
        {
            return System.Text.Encoding.UTF8.GetString(Unzipbytes(compressedbytes));
        }
        public static byte[] Unzipbytes(byte[] bytes)
        {
            using (var msi = new MemoryStream(bytes))
            using (var mso = new MemoryStream())
            {
                using (var gs = new GZipStream(msi, CompressionMode.Decompress))
                {
                    CopyTo(gs, mso);
                }
                return mso.ToArray();
            }
        }
    }
}
