/*
 * Helpers for the synchronizer: MD5 hex digests of strings and data rows, SQL IN lists, text file
 * reading, Base64 over UTF-8, in-memory GZip, and a small template language evaluated against a
 * DataSet. GetColumnValue drives the templates in three passes over one string: [$Fxx:…:xxF$]
 * blocks are resolved recursively first, then [$Rxx:…:xxR$] regex blocks, then [$C:…:C$] column
 * blocks, each block's text being replaced by its result. Column blocks try pipe-separated
 * table:column alternatives against the first row of a table and may end in a {$Rxx…R$} regex that
 * reshapes the found value through a mask.
 */
namespace OS_LandaTor_Dalteto.Synchronizator
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Security.Cryptography;
    using System.Text.RegularExpressions;

    internal class Functions
    {
        /// <summary>
        /// Hashes only the row values, in the dictionary's enumeration order, each prefixed by a
        /// pipe; the dictionary's int values are not read. Columns A=1 and B=x give "|1|x" before
        /// hashing, so a change in order or in any value changes the digest.
        /// </summary>
        public static string DataRowToMD5(System.Data.DataRow _row, System.Collections.Generic.Dictionary<string, int> _colums)
        {
            System.Text.StringBuilder dTemp = new System.Text.StringBuilder();
            foreach (System.Collections.Generic.KeyValuePair<string, int> poItem in _colums)
            {
                dTemp.Append(@"|");
                dTemp.Append(_row[poItem.Key]);
            }
            return StringToMD5(dTemp.ToString());
        }

        public static string StringToMD5(string _sTemp)
        {
            // The text is hashed as UTF-8, so the same string always gives the same 16 bytes.
            byte[] dHash = new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(System.Text.Encoding.UTF8.GetBytes(_sTemp));
            System.Text.StringBuilder dResult = new System.Text.StringBuilder();
            for (int i = 0; i < dHash.Length; i++) /* pro kazdy byte */
            {
                // Each byte becomes two lowercase hex digits, giving a 32-character result.
                dResult.Append(dHash[i].ToString(@"x2"));
            }
            return dResult.ToString();
        }

        /// <summary>
        /// Builds a parenthesised list for an SQL IN clause. With type "string", ["a","o'b"] gives
        /// "('a','o''b')"; with any other type the items go in raw, so ["1","2"] gives "(1,2)". An
        /// empty list gives "()".
        /// </summary>
        public static string ListStringToStringIN(System.Collections.Generic.List<string> _List, string _type)
        {
            System.Text.StringBuilder dResult = new System.Text.StringBuilder();
            bool bFirst = true;
            dResult.Append(@"(");
            foreach (string sTemp in _List)
            {
                // The comma is written before every item except the first, so no trailing comma is
                // left.
                if (!bFirst)
                {
                    dResult.Append(@",");
                }

                if (_type == @"string")
                {
                    dResult.Append(@"'");
                    // Single quotes are doubled as SQL string literals need; a null item appends
                    // nothing and ends up as ''.
                    dResult.Append(sTemp == null ? sTemp : sTemp.Replace(@"'", @"''"));
                    dResult.Append(@"'");
                }
                else
                {
                    dResult.Append(sTemp);
                }

                bFirst = false;
            }
            dResult.Append(@")");
            return dResult.ToString();
        }

        public static string readFile(string _filename, System.Text.Encoding _encoding)
        {
            // reads file from disk
            StreamReader sr = new System.IO.StreamReader(_filename, _encoding);
            string sFileContent = sr.ReadToEnd();
            sr.Close();
            // Leading and trailing whitespace, including a final newline, is cut from the returned
            // content.
            return sFileContent.Trim();
        }

        /// <summary>
        /// Maps the full text of each [$Fxx:…:xxF$] block to its inner text, e.g. "[$F25:abc:25F$]"
        /// to "abc".
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string> GetColumnValue_FindFunctions(string sExpresion)
        {
            System.Collections.Generic.Dictionary<string, string> newDict = new System.Collections.Generic.Dictionary<string, string>();
            while (sExpresion.Contains(@"[$F") && sExpresion.Contains(@"F$]"))
            {
                // najdu prvni [$F
                int iStart = sExpresion.IndexOf(@"[$F");
                // The two characters after "[$F" name the block, and only a closing tag with the
                // same two characters ends it, so a block numbered 26 can sit inside one numbered
                // 25 and stays part of the outer block's inner text.
                string sFunctionType = sExpresion.Substring(iStart + 3, 2);
                string sFunctionEnd = @":" + sFunctionType + @"F$]";
                string sFunctionStart = @"[$F" + sFunctionType + @":";
                if (sExpresion.Contains(sFunctionEnd))
                {
                    int iEnd = sExpresion.IndexOf(sFunctionEnd);
                    string sFullExpresion = sExpresion.Substring(iStart, iEnd - iStart + sFunctionEnd.Length);
                    string sLocalExpresion = sExpresion.Substring(iStart + sFunctionStart.Length, iEnd - (iStart + sFunctionStart.Length));

                    // Removing the found block from the local copy lets the next pass find the
                    // next block; Replace removes every identical copy, so Add never meets the
                    // same key twice.
                    sExpresion = sExpresion.Replace(sFullExpresion, @"");
                    newDict.Add(sFullExpresion, sLocalExpresion);
                }
                else
                {
                    // A block without its matching closer stops the scan, leaving later blocks
                    // unfound.
                    break;
                }
            }
            return newDict;
        }

        /// <summary>
        /// Like the function search, but the inner text of [$Rxx:…:xxR$] is split on ":$Rxx$:" into
        /// the text to match, the pattern and the return mask.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, RegularExpression> GetColumnValue_FindRegulars(string sExpresion)
        {
            System.Collections.Generic.Dictionary<string, RegularExpression> newDict = new System.Collections.Generic.Dictionary<string, RegularExpression>();
            while (sExpresion.Contains(@"[$R") && sExpresion.Contains(@"R$]"))
            {
                // find first [$Rxx: - [$Rxx:vyraz:$Rxx$:regularni vyraz:$Rxx$:maska:xxR$]
                int iStart = sExpresion.IndexOf(@"[$R");
                string sFunctionType = sExpresion.Substring(iStart + 3, 2);
                string sFunctionEnd = @":" + sFunctionType + @"R$]";
                string sFunctionStart = @"[$R" + sFunctionType + @":";
                if (sExpresion.Contains(sFunctionEnd))
                {
                    int iEnd = sExpresion.IndexOf(sFunctionEnd);
                    string sFullExpresion = sExpresion.Substring(iStart, iEnd - iStart + sFunctionEnd.Length);
                    // The inner text must hold three parts; for
                    // "[5]:$R01$:One(…)Three:$R01$:sd[1]" they are "[5]", the pattern, and
                    // "sd[1]".
                    string[] asParts = sExpresion.Substring(iStart + sFunctionStart.Length, iEnd - (iStart + sFunctionStart.Length)).Split(@":$R" + sFunctionType + @"$:");
                    string sLocalExpresion = asParts[0];
                    string sRegularExpressionContent = asParts[1];
                    string sReturnMask = asParts[2];

                    RegularExpression newRE = new RegularExpression();
                    newRE.expresion = sLocalExpresion;
                    newRE.regularexpression = sRegularExpressionContent;
                    newRE.returnmask = sReturnMask;

                    sExpresion = sExpresion.Replace(sFullExpresion, @"");
                    newDict.Add(sFullExpresion, newRE);
                }
                else
                {
                    break;
                }
            }
            return newDict;
        }

        /// <summary>
        /// Maps each [$C:…:C$] block to the column expression between its markers, such as "24|5".
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string> GetColumnValue_FindColumns(string sExpresion)
        {
            System.Collections.Generic.Dictionary<string, string> newDict = new System.Collections.Generic.Dictionary<string, string>();
            while (sExpresion.Contains(@"[$C:") && sExpresion.Contains(@":C$]"))
            {
                // najdu prvni [$C:
                int iStart = sExpresion.IndexOf(@"[$C:");
                string sFunctionEnd = @":C$]";
                if (sExpresion.Contains(sFunctionEnd))
                {
                    int iEnd = sExpresion.IndexOf(sFunctionEnd);
                    string sFullExpresion = sExpresion.Substring(iStart, iEnd - iStart + sFunctionEnd.Length);
                    string sLocalExpresion = sExpresion.Substring(iStart + @"[$C:".Length, iEnd - (iStart + @"[$C:".Length));

                    sExpresion = sExpresion.Replace(sFullExpresion, @"");
                    newDict.Add(sFullExpresion, sLocalExpresion);
                }
            }
            return newDict;
        }

        /// <summary>
        /// Evaluates the last sample expression assigned, which nests a regex block and a further
        /// function block inside function block 25, so only that final assignment reaches
        /// GetColumnValue.
        /// </summary>
        public static string GetColumnValueTest(System.Data.DataSet _DataSet, string sExpresion)
        {
            sExpresion = @"test";
            sExpresion = @"[2]";
            sExpresion = @"[[2]";
            sExpresion = @"[2:2]";
            sExpresion = @"[[2:2]]";
            sExpresion = @"[22|23:21|26:2]";
            sExpresion = @"[22|23:21|26:2][24|5]";
            sExpresion = @"[22|23:21|26:2][24|5]|[2]|nic sem nenasel";
            sExpresion = @"asdfa[$F25:[22|23:21|26:2][$F26:[24|5]:26F$]|[2]|nic sem nenasel:25F$]";
            sExpresion = @"asdfa[$F25:[22|23:21|26:2][$R01:[5]:$R01$:One([A-Za-z0-9\-]+)Three:$R01$:sd[1]:01R$][$F26:[$C:24|5:C$]:26F$]|[2]|nic sem nenasel:25F$]";

            return GetColumnValue(_DataSet, sExpresion);
        }

        /// <summary>
        /// Text outside recognised blocks is returned unchanged, so a bare "[2]" stays literal;
        /// only [$F, [$R and [$C blocks are substituted.
        /// </summary>
        public static string GetColumnValue(System.Data.DataSet _DataSet, string sExpresion)
        {
            System.Collections.Generic.Dictionary<string, string> odFunctions = GetColumnValue_FindFunctions(sExpresion);
            foreach (System.Collections.Generic.KeyValuePair<string, string> key in odFunctions)
            {
                // The inner text is evaluated by a recursive call, so blocks nested in it are
                // resolved before its result replaces the whole block.
                string sValue = GetColumnValue(_DataSet, key.Value);
                sExpresion = sExpresion.Replace(key.Key, sValue);
            }

            System.Collections.Generic.Dictionary<string, RegularExpression> odRegulars = GetColumnValue_FindRegulars(sExpresion);
            foreach (System.Collections.Generic.KeyValuePair<string, RegularExpression> key in odRegulars)
            {
                // The regex input is itself evaluated first, so it can contain column blocks that
                // supply the value to match.
                key.Value.expresion = GetColumnValue(_DataSet, key.Value.expresion);
                string sRegExpValue = GetColumnValue_ExecuteRegular(key.Value);
                sExpresion = sExpresion.Replace(key.Key, sRegExpValue);
            }

            // Column blocks go last because the earlier passes may still hold column blocks inside
            // function and regex blocks.
            System.Collections.Generic.Dictionary<string, string> odColumns = GetColumnValue_FindColumns(sExpresion);
            foreach (System.Collections.Generic.KeyValuePair<string, string> key in odColumns)
            {
                string sValue = GetColumnValue_ProcesColumnWithExpression(_DataSet, key.Value);
                sExpresion = sExpresion.Replace(key.Key, sValue);
            }

            return sExpresion;
        }

        /// <summary>
        /// Handles one column block. If it holds {$Rxx:column:$Rxx$:pattern:$Rxx$:mask:xxR$}, the
        /// column part is looked up and the value is reshaped by the pattern and mask; otherwise
        /// the whole text is the column expression.
        /// </summary>
        private static string GetColumnValue_ProcesColumnWithExpression(System.Data.DataSet _DataSet, string sExpresion)
        {
            string sExpresionColumn = sExpresion;
            string sRegExpExpresion = @"";
            string sRegExpMask = @"";
            string sValue;
            while (sExpresion.Contains(@"{$R") && sExpresion.Contains(@"R$}"))
            {
                // najdu prvni {$Rxx: - {$Rxx:sloupec:$Rxx$:regularni vyraz:$Rxx$:maska:xxR$}
                int iStart = sExpresion.IndexOf(@"{$R");
                string sFunctionType = sExpresion.Substring(iStart + 3, 2);
                string sFunctionEnd = @":" + sFunctionType + @"R$}";
                string sFunctionStart = @"{$R" + sFunctionType + @":";
                if (sExpresion.Contains(sFunctionEnd))
                {
                    int iEnd = sExpresion.IndexOf(sFunctionEnd);
                    string[] asParts = sExpresion.Substring(iStart + sFunctionStart.Length, iEnd - (iStart + sFunctionStart.Length)).Split(@":$R" + sFunctionType + @"$:");
                    sExpresionColumn = asParts[0];
                    sRegExpExpresion = asParts[1];
                    sRegExpMask = asParts[2];
                    // Only the last regex block found sets the column, pattern and mask; each
                    // earlier one is overwritten.
                    sExpresion = sExpresion.Remove(iStart, iEnd - iStart + sFunctionEnd.Length);
                }
                else
                {
                    break;
                }
            }
            sValue = GetColumnValue_ProcesColumnWithouExpression(_DataSet, sExpresionColumn);
            // An empty pattern means no regex block was present, so the plain looked-up value is
            // returned.
            if (sRegExpExpresion.Length > 0)
            {
                sValue = GetColumnValue_ExecuteRegular(new RegularExpression() { expresion = sValue, regularexpression = sRegExpExpresion, returnmask = sRegExpMask });
            }

            return sValue;
        }

        /// <summary>
        /// Reads one value from the first row of a table; an empty table name means the DataSet's
        /// first table. Any missing table, row or column gives an empty string instead of an
        /// exception.
        /// </summary>
        private static string GetColumnValue_GetValueFromDataset(System.Data.DataSet _DataSet, string sTable, string sColumn)
        {
            // pokud je tabulka prazdna
            if (sTable.Length == 0)
            {
                // a jsou nejake tabulky
                if (_DataSet.Tables.Count > 0)
                {
                    // a je alespon jeden radek
                    if (_DataSet.Tables[0].Rows.Count > 0)
                    {
                        if (_DataSet.Tables[0].Columns.Contains(sColumn))
                        {
                            // ToString turns a database null into an empty string, which callers
                            // treat as not found.
                            return _DataSet.Tables[0].Rows[0][sColumn].ToString();
                        }
                        else
                        {
                            return @"";
                        }
                    }
                    else
                    {
                        return @"";
                    }
                }
                else
                {
                    return @"";
                }
            }
            else
            {
                if (_DataSet.Tables.Contains(sTable))
                {
                    if (_DataSet.Tables[sTable].Rows.Count > 0)
                    {
                        if (_DataSet.Tables[sTable].Columns.Contains(sColumn))
                        {
                            return _DataSet.Tables[sTable].Rows[0][sColumn].ToString();
                        }
                        else
                        {
                            return @"";
                        }
                    }
                    else
                    {
                        return @"";
                    }
                }
                else
                {
                    return @"";
                }
            }
        }

        /// <summary>
        /// Tries the pipe-separated alternatives left to right and stops at the first non-empty
        /// value. For "22|23:21" it reads column 22 of the first table, then column 21 of table 23
        /// if that was empty; if all are empty the result is empty.
        /// </summary>
        private static string GetColumnValue_ProcesColumnWithouExpression(System.Data.DataSet _DataSet, string sExpresion)
        {
            string sMyValue = @"";
            string[] arOrExpression = sExpresion.Split('|');
            for (int i = 0; i < System.Linq.Enumerable.Count(arOrExpression); i++)
            {
                string sExp = arOrExpression[i];
                string sTable = @"";
                string sColumn = @"";
                if (sExp.Contains(':'))
                {
                    // An alternative with a colon is table:column; only the first two parts are
                    // used.
                    string[] arTableColumn = sExp.Split(':');
                    sTable = arTableColumn[0];
                    sColumn = arTableColumn[1];
                }
                else
                {
                    sColumn = sExp;
                }

                sMyValue = GetColumnValue_GetValueFromDataset(_DataSet, sTable, sColumn);
                if (sMyValue.Length > 0)
                {
                    break;
                }
            }
            return sMyValue;
        }

        /// <summary>
        /// Fills the mask from the first match: every "[name]" placeholder is replaced by that
        /// group's value, with group 0 as "[0]" and numbered groups as "[1]", "[2]" and so on. For
        /// input "OneABCThree", pattern "One([A-Za-z0-9\-]+)Three" and mask "sd[1]", the result is
        /// "sdABC".
        /// </summary>
        private static string GetColumnValue_ExecuteRegular(RegularExpression regularExpression)
        {
            string sReturnMask = regularExpression.returnmask;
            Regex re = new System.Text.RegularExpressions.Regex(regularExpression.regularexpression);
            Match ma = re.Match(regularExpression.expresion);
            // With no match the mask comes back unchanged, placeholders included.
            if (ma.Success)
            {
                foreach (Group g in ma.Groups)
                {
                    sReturnMask = sReturnMask.Replace(@"[" + g.Name + @"]", g.Value);
                }
            }
            return sReturnMask;
        }

        public static string DecodeBase64(string _str)
        {
            // Input that is not valid Base64 makes FromBase64String throw a FormatException.
            byte[] dBytes = Convert.FromBase64String(_str);
            // The decoded bytes are read as UTF-8, the inverse of EncodeBase64.
            System.Text.Decoder dDecoder = new System.Text.UTF8Encoding().GetDecoder();
            char[] aChars = new char[dDecoder.GetCharCount(dBytes, 0, dBytes.Length)];
            dDecoder.GetChars(dBytes, 0, dBytes.Length, aChars, 0);
            return new string(aChars);
        }
        public static string EncodeBase64(string _str)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(_str));
        }

        /// <summary>
        /// The compressed bytes are copied into a memory stream, which must be rewound before the
        /// GZip stream reads it; a corrupt stream yields null from the helper instead of an
        /// exception.
        /// </summary>
        public static byte[] DecompressNEW(byte[] bytes)
        {
            using (MemoryStream msr = new MemoryStream())
            {
                msr.Write(bytes, 0, bytes.Length);
                // leaveOpen keeps the memory stream usable after the GZip stream is disposed; the
                // outer using disposes it.
                using (GZipStream gzs = new GZipStream(msr, CompressionMode.Decompress, true))// leaveOpen: truw in .net 4
                {
                    msr.Position = 0;
                    return DecompressNEWToByteArray(gzs);
                }
            }
        }

        public static byte[] CompressNEW(byte[] bytes)
        {
            using (MemoryStream msw = new MemoryStream())
            {
                // The GZip stream must be disposed before the memory stream is read, because
                // disposing writes its last block and footer; leaveOpen keeps the memory stream
                // open for that read.
                using (GZipStream gzw = new GZipStream(msw, CompressionMode.Compress, true))// leaveOpen: true in .net 4
                {
                    gzw.Write(bytes, 0, bytes.Length);
                }
                // Rewinding lets the helper read the compressed bytes from the start.
                msw.Position = 0;
                return CompressNEW_ToByteArray(msw);
            }
        }

        /// <summary>
        /// Reads the stream to its end in 128 KB chunks into one array; an exception during reading
        /// makes the result null.
        /// </summary>
        private static byte[] CompressNEW_ToByteArray(Stream stream)
        {
            long iIdx = 0;
            System.Collections.Generic.List<byte> lBytes = new System.Collections.Generic.List<byte>();
            try
            {
                byte[] chunk = new byte[128 * 1024];
                int iLength = 0;
                while ((iLength = stream.Read(chunk, 0, 128 * 1024)) > 0)
                {
                    iIdx = iIdx + iLength;
                    for (int i = 0; i < iLength; i++)
                    {
                        lBytes.Add(chunk[i]);
                    }
                }
            }
            catch { return null; /*compression didnt work*/ }

            return lBytes.ToArray();

        }

        /// <summary>
        /// Same chunked read for decompression; invalid GZip data that throws while reading gives
        /// null, which DecompressNEW passes on.
        /// </summary>
        private static byte[] DecompressNEWToByteArray(Stream stream)
        {
            long iIdx = 0;
            System.Collections.Generic.List<byte> lBytes = new System.Collections.Generic.List<byte>();
            try
            {
                byte[] chunk = new byte[128 * 1024];
                int iLength = 0;
                while ((iLength = stream.Read(chunk, 0, 128 * 1024)) > 0)
                {
                    iIdx = iIdx + iLength;
                    for (int i = 0; i < iLength; i++)
                    {
                        lBytes.Add(chunk[i]);
                    }
                }
            }
            catch { return null; /*compression didnt work*/ }

            return lBytes.ToArray();

        }
    }
}
