/*
 * Exchanges table rows with a web server as XML posted in a form field named query.
 * getBrarovelTable reads by asking for pages of MaxRowsInPack rows with GetList or GetIdList,
 * appending every returned item to the table's DBBrarovelDataTable until a page comes back short.
 * setBrarovelTable writes by splitting the table into packs of the same size, serialising each as
 * gzip-compressed base64 and sending it with the Update command. Each post is tried up to
 * MaxRetryToSend times and checked by getBrarovelTable_AnalyzeAnswer, and if every attempt fails
 * error -12 is thrown. The static bIgnoreProxy flag applies to every request made by PostQuery.
 */
using EvraDor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Data;
using System.IO;
using System.Net;
using System.ComponentModel;
using System.Web;

namespace OS_LandaTor_Dalteto.Synchronizator
{
    class DBBrarovel
    {
        public static BackgroundWorker _bw;
        /// <summary>
        /// When true, PostQuery clears the request proxy so that requests go straight to the
        /// server.
        /// </summary>
        public static bool bIgnoreProxy;

        /// <summary>
        /// Serves both as the page size for reads and as the pack size for uploads.
        /// </summary>
        private const int MaxRowsInPack = 500;
        /// <summary>
        /// Total number of attempts per request, counting the first one.
        /// </summary>
        private const int MaxRetryToSend = 5;
        private const int WaitTimeBetweenRetryms = 0;

        //brarovel
        //table
        private const string eis_Update = "Update";
        private const string eis_GetList = "GetList";

        private const string eis_GetIdList = "GetIdList";
        private const string eis_DeleteList = "DeleteList";
        private const string eis_Delete = "Delete";

        //COMPRESION
        private const string sCompression = "gzip";

        //Brarovel Function
        private const int getBrarovelTableFunctionGetList = 0;
        /// <summary>
        /// Function codes passed as iFunction: XmlQueryGet maps 0 to GetList and 1 to GetIdList,
        /// and the same code is passed on to CreateDataRowFromXmlNode for every parsed item.
        /// </summary>
        private const int getBrarovelTableFunctionGetIDList = 1;

        public static int ValidateDatabase(ref BGWorkerStatus _bwStatus, ref PogTables _AllTables)
        {
            // In Mode, only the progress maximum grows, by one step per table plus one, and no
            // table is touched.
            if (_bwStatus.Mode)
            {
                _bwStatus.Maximum += _AllTables.POGTables.Count() + 1;
                return 0;
            }

            int iRecordCount = 0;
            Dictionary<string, int> dParameters = new Dictionary<string, int>();

            foreach (KeyValuePair<EvraDor.Synchronizator.Classes.SE.APP_TABLES, PogTableInfo> kvTableContainer in _AllTables.POGTables)
            {
                PogTableInfo TI = kvTableContainer.Value;
            }

            return iRecordCount;
        }


        public static void getBrarovelTableIDs(PogTableInfo _table, ref string MessageProgres)
        {
            // Overloads without a Param pass a new, empty Param, so the query carries only what
            // Param itself adds.
            getBrarovelTable(_table, getBrarovelTableFunctionGetIDList, new Param(), ref MessageProgres);
        }

        public static void getBrarovelTableIDs(PogTableInfo _table, Param _Param, ref string MessageProgres)
        {
            getBrarovelTable(_table, getBrarovelTableFunctionGetIDList, _Param, ref MessageProgres);
        }

        public static void getBrarovelTableData(PogTableInfo _table, ref string ProgressMessage)
        {
            getBrarovelTable(_table, getBrarovelTableFunctionGetList, new Param(), ref ProgressMessage);
        }

        public static void setBrarovelTableData(string _URL, PogTableInfo _Table)
        {
        }

        public static void getBrarovelTableData(PogTableInfo _table, Param _Param, ref string _MessageProgres)
        {
            getBrarovelTable(_table, getBrarovelTableFunctionGetList, _Param, ref _MessageProgres);
        }


        /// <summary>
        /// Returns five characters taken from index 1 of a new GUID string; for a GUID starting
        /// "3f2a9c1e" it gives "f2a9c", and each call gives a fresh value.
        /// </summary>
        private static string getComID()
        {
            return Guid.NewGuid().ToString().Substring(1, 5);
        }

        private static string getQueryID()
        {
            return Guid.NewGuid().ToString().Substring(1, 5);
        }

        /// <summary>
        /// Built the same way as the communication and query ids, so the authkey attribute carries
        /// a new five-character value on every request.
        /// </summary>
        private static string getAuthKeyID()
        {
            return Guid.NewGuid().ToString().Substring(1, 5);
        }


        /// <summary>
        /// Parses a server answer. The first child of the first communication element must carry a
        /// data attribute holding base64 text, which is decoded and loaded as a new document, and
        /// every item element in it becomes a row through CreateDataRowFromXmlNode. Any XML or
        /// decoding error returns false. An answer with no data attribute returns true and adds no
        /// rows.
        /// </summary>
        private static bool getBrarovelTable_AnalyzeAnswer_AnalyzeXmlGetList(ref PogTableInfo _table, string _xml, int iFunction)
        {
            bool bResult = true;
            XmlDocument xmldoc = new XmlDocument();

            try
            {
                xmldoc.InnerXml = _xml;
                XmlNode xroot = xmldoc.GetElementsByTagName("communication")[0].FirstChild;

                string sXML;
                XmlNode xData = xroot.Attributes.GetNamedItem("data");
                XmlNode xCompression = xroot.Attributes.GetNamedItem("compression");

                if (xData != null)
                {
                    sXML = Functions.DecodeBase64(xData.InnerText);
                    // When compression equals sCompression, the plain decode above is replaced:
                    // the same data text is base64-decoded to bytes, decompressed with
                    // DecompressNEW and read as UTF-8.
                    if (xCompression.InnerText == sCompression)
                    {
                        string sBase64 = xData.InnerText;
                        sXML = System.Text.Encoding.UTF8.GetString(Functions.DecompressNEW(System.Convert.FromBase64String(sBase64)));

                    }

                    // An empty decode leaves the answer document itself loaded, so its own item
                    // elements are read below.
                    if (sXML.Length > 0)
                    {
                        try
                        {
                            xmldoc.InnerXml = sXML;
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    }
                    XmlNodeList nodeList;
                    nodeList = xmldoc.GetElementsByTagName(_table.TableName);
                    XmlNodeList xTableList = xmldoc.GetElementsByTagName("item");

                    foreach (XmlNode xTable in xTableList)
                    {
                        try
                        {
                            // The exception RaiseExeption throws with code -20 lands in the outer
                            // catch, so a failing row also ends in false, and rows added before it
                            // stay in the table.
                            _table.CreateDataRowFromXmlNode(xTable, iFunction);
                        }
                        catch (Exception exr)
                        {
                            ErrorCodes.RaiseExeption(-20, exr.Message);
                            return false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return bResult;
        }

        private static bool getBrarovelTable_AnalyzeAnswer(ref PogTableInfo _table, string sAnswerFromBrarovel, ref string ErrorMessage, ref bool bRecords, int iPerPage, ref bool bTryNextPerpage, int iFunction)
        {
            // PostQuery trims the body and appends a newline, so "\n" means the server returned
            // nothing but whitespace. This is the only case that fills ErrorMessage.
            if (sAnswerFromBrarovel == "\n")
            {
                ErrorMessage = "Odpoved je prazdna - zkontrolujte prava pristupu (IPadresu, pripadne adresu eshopu)";
                return false;
            }

            // Counted before parsing so that the difference below covers only the rows added by
            // this answer.
            int iRecordsDoEvidia = _table.DBBrarovelDataTable.Rows.Count;
            bRecords = getBrarovelTable_AnalyzeAnswer_AnalyzeXmlGetList(ref _table, sAnswerFromBrarovel, iFunction);
            // Paging continues only after a successful parse that added exactly iPerPage rows.
            // With iPerPage at 500, an answer adding 500 rows asks for another page, and one
            // adding 320 stops paging.
            bTryNextPerpage = bRecords && (_table.DBBrarovelDataTable.Rows.Count - iRecordsDoEvidia == iPerPage);
            return bRecords;


        }

        public static void setBrarovelTableUniversal(string _URL, PogTableInfo _table)
        {
            setBrarovelTable(_URL, _table);
        }

        /// <summary>
        /// A table of up to MaxRowsInPack rows goes out in one pack, and an empty table sends
        /// nothing. Larger tables are cut into copies: for 1200 rows the copies start at 0, 500 and
        /// 1000 while the remaining count goes 1200, 700, 200, -300, so three packs are sent, each
        /// requested with length 500.
        /// </summary>
        private static void setBrarovelTable(string _URL, PogTableInfo _table)
        {
            int iRowCount = 0;
            iRowCount = MaxRowsInPack;

            if (_table.DBBrarovelDataTable.Rows.Count <= iRowCount)
            {
                if (_table.DBBrarovelDataTable.Rows.Count > 0)
                    setBrarovelTablePack(_URL, _table);
            }
            else
            {
                int iStartIndex = 0;
                int iCountOfRecords = _table.DBBrarovelDataTable.Rows.Count;
                while (iCountOfRecords > 0)
                {
                    PogTableInfo ptTEMPORARY = _table.DBBrarovelGenerateBrarovelCopyObject(iStartIndex, iRowCount);
                    iCountOfRecords -= iRowCount;
                    iStartIndex += iRowCount;
                    setBrarovelTablePack(_URL, ptTEMPORARY);
                }
            }
        }

        /// <summary>
        /// Serialises the table under a root element named after the table, with one child per row
        /// from CreateXmlElementFromDataRow, then sends it through XMLQueryUpdate and the retry
        /// loop. The answer is parsed back into the same object, so items the server returns are
        /// appended to its rows. For split tables that object is the temporary copy, not the
        /// caller's table.
        /// </summary>
        private static void setBrarovelTablePack(string _URL, PogTableInfo _table)
        {
            string sTableName = _table.TableName;
            XmlDocument doc = new XmlDocument();

            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);

            XmlElement nodeTable;
            nodeTable = doc.CreateElement("", sTableName, "");
            doc.AppendChild(nodeTable);

            int iLogRows = 0;
            int iRowNumber = 0;
            foreach (DataRow dr in _table.DBBrarovelDataTable.Rows)
            {
                iLogRows++;
                XmlElement xItem = _table.CreateXmlElementFromDataRow(ref doc, dr);

                iRowNumber++;
                // ChildNodes item 0 is the XML declaration, so item 1 is the table root element.
                doc.ChildNodes.Item(1).AppendChild(xItem);
            }

            string sDataSent;

            sDataSent = "";
            // sCompression is a non-null constant, so the payload is gzip-compressed and then
            // base64-encoded, which matches the compression and encoding attributes set in
            // XMLQueryUpdate.
            if (!Equals(sCompression, null))
            {
                sDataSent = Convert.ToBase64String(Functions.CompressNEW(System.Text.Encoding.UTF8.GetBytes(doc.InnerXml)));
                string sWrite = (Functions.EncodeBase64(doc.InnerXml));
            }
            else
            {
                sDataSent = Functions.EncodeBase64(doc.InnerXml);
            }

            string sCommunicationID = getComID();
            string sQueryID = getQueryID();
            string sAuthKeyID = getAuthKeyID();

            Param _Param = new Param();


            // The whole query document is URL-encoded because it travels as the value of the query
            // form field. This also keeps the body ASCII for PostQuery.
            String sXMLQueryUpdate = System.Web.HttpUtility.UrlEncode((XMLQueryUpdate(sCommunicationID, sQueryID, sAuthKeyID, _table, _Param, sDataSent)).InnerXml);

            String sAnswerFromBrarovel = "";
            bool bConnectingSuccessfullyDone = false;
            int iTryToConnect = 1;

            String sErrorMessage = "";
            bool bRecordsRestore = true;
            bool bTryNextPerpage = true;
            int iPerpage = MaxRowsInPack;
            int iFunction = getBrarovelTableFunctionGetList;

            // Each failed parse posts the same query again, up to MaxRetryToSend attempts, and
            // sErrorMessage keeps the text from the last failing answer.
            while ((!bConnectingSuccessfullyDone) && (iTryToConnect <= MaxRetryToSend))
            {
                sAnswerFromBrarovel = PostQuery(_URL, "query=" + sXMLQueryUpdate);

                if (getBrarovelTable_AnalyzeAnswer(ref _table, sAnswerFromBrarovel, ref sErrorMessage, ref bRecordsRestore, iPerpage, ref bTryNextPerpage, iFunction))
                {
                    bConnectingSuccessfullyDone = true;
                    // After a successful upload of eio_activity, a row whose fourth column holds
                    // "tableline_import" triggers an empty post to the same URL with
                    // "/external/xmlpogsync" replaced by "/activity".
                    if ((_table.TableName == "eio_activity") && (_table.DBBrarovelDataTable.Rows.Count > 0))
                    {
                        foreach (DataRow dr in _table.DBBrarovelDataTable.Rows)
                        {
                            string s = dr[3].ToString();
                            if (dr[3].ToString() == "tableline_import")
                                if (_URL.Length > 0)
#pragma warning disable
                                    try
                                    {
                                        //postquery to brarovel
                                        PostQuery(_URL.Replace("/external/xmlpogsync", "/activity"), "");
                                        // The break sits inside the try, so only a post that
                                        // returns without throwing ends the scan. A throwing post
                                        // is swallowed, and the next matching row tries again.
                                        break;
                                    }
                                    catch
                                    {

                                    }
                        }


                    }
                }
                else //we have not successful conection (connection is not done or ip filter did not let connect)
                {

                }
                iTryToConnect++;
            }
            // Reached only after every attempt failed. RaiseExeption throws an ArgumentException
            // with code -12 and the last error text.
            if (!bConnectingSuccessfullyDone)
                ErrorCodes.RaiseExeption(-12, sErrorMessage);
        }

        /// <summary>
        /// Builds a communication element with the given id holding one query element. Its
        /// attributes name the Update command, the table as object, the base64 payload with its
        /// format, compression and encoding, and the authkey. The caller URL-encodes the returned
        /// document.
        /// </summary>
        public static XmlDocument XMLQueryUpdate(string _comid, string _queryid, string _authkey, PogTableInfo _table, Param _Param, string _data)
        {

            string _return = "yes";

            XmlDocument xmldoc = new XmlDocument();

            XmlDeclaration xmldecl = xmldoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmldoc.AppendChild(xmldecl);

            XmlElement xmlcom = xmldoc.CreateElement("", "communication", "");
            xmlcom.SetAttribute("id", _comid);
            xmldoc.AppendChild(xmlcom);

            XmlElement xmlquery = xmldoc.CreateElement("", "query", "");
            xmlquery.SetAttribute("id", _queryid);

            xmlquery.SetAttribute("command", eis_Update);

            if (_return == "no") xmlquery.SetAttribute("return", _return);

            xmlquery.SetAttribute("object", _table.TableName);
            xmlquery.SetAttribute("data", _data);
            xmlquery.SetAttribute("format", "xml");
            xmlquery.SetAttribute("compression", sCompression);
            xmlquery.SetAttribute("encoding", "base64");

            xmlquery.SetAttribute("authkey", _authkey);

            xmldoc.ChildNodes.Item(1).AppendChild(xmlquery);
            return xmldoc;
        }

        /// <summary>
        /// Fetches the whole table page by page, clearing the data table and its MD5 store first so
        /// that every page is appended to an empty table. For 1200 server rows: from 0 adds 500,
        /// from 500 adds 500, and from 1000 adds 200, which stops paging. With exactly 1000 rows, a
        /// third request adds 0 and stops.
        /// </summary>
        private static void getBrarovelTable(PogTableInfo _table, int iFunction, Param _Param, ref string MessageProgres)
        {
            int iColumnsCount = _table.DBBrarovelColumnNames.Count;

            _table.DBBrarovelDataTable.Clear();
            _table.DBBrarovelMD5.Clear();

            XmlDocument xmlqueryDoc;

            bool bRecords = true;
            bool bTryNextPerpage = true;

            int iFrom = 0;
            int iPerPage = MaxRowsInPack;
            string sMessageProgressMain = MessageProgres;
            while (bTryNextPerpage)
            {

                string sCommunicationID = getComID();
                string sQueryID = getQueryID();
                string sAuthKeyID = getAuthKeyID();

                xmlqueryDoc = XmlQueryGet(sCommunicationID, sQueryID, sAuthKeyID, _table, iPerPage, iFrom, iFunction, _Param);

                // Advanced after the query is built, so the query above keeps the old offset and
                // the next page starts MaxRowsInPack rows later.
                iFrom += MaxRowsInPack;
                String sAnswerFromBrarovel = "";

                bool bConnectingSuccessfullyDone = false;
                int iTryToConnect = 1;
                String sErrorMessage = "";

                while ((!bConnectingSuccessfullyDone) && (iTryToConnect <= MaxRetryToSend))
                {
                    // Reads always go to the configured WebServerURL, unlike uploads, which use
                    // the URL the caller passes.
                    sAnswerFromBrarovel = PostQuery(EvraDor.Synchronizator.Classes.SG.OS_Konfigurace.WebServerURL, "query=" + System.Web.HttpUtility.UrlEncode(xmlqueryDoc.InnerXml));
                    if (getBrarovelTable_AnalyzeAnswer(ref _table, sAnswerFromBrarovel, ref sErrorMessage, ref bRecords, iPerPage, ref bTryNextPerpage, iFunction))
                    {
                        bConnectingSuccessfullyDone = true;
                        // Large tables show the running row count in the progress text, such as
                        // the base text followed by " (6500)". The base text is restored after the
                        // last page.
                        if (_table.DBBrarovelDataTable.Rows.Count > 6000)
                        {
                            MessageProgres = sMessageProgressMain + " (" + _table.DBBrarovelDataTable.Rows.Count.ToString() + ")";
                        }
                    }
                    else //we have not successful conection (connection is not done or ip filter did not let connect)
                    {

                    }
                    iTryToConnect++;
                }
                // When every attempt fails, RaiseExeption throws, which ends paging for this
                // table.
                if (!bConnectingSuccessfullyDone)
                    ErrorCodes.RaiseExeption(-12, sErrorMessage);
            }
            MessageProgres = sMessageProgressMain;
        }

        private static string PostQuery(String url, String data)
        {
            return PostQuery(url, data, true);
        }

        /// <summary>
        /// Posts data as a form-encoded body, and Encoding.ASCII is enough because callers pass
        /// URL-encoded text. When bLogExeption is true, any failure is rethrown as error -13;
        /// otherwise it is swallowed and "\n" is returned. Every returned value is trimmed with a
        /// newline appended, which AnalyzeAnswer relies on to spot empty answers.
        /// </summary>
        private static string PostQuery(String url, String data, bool bLogExeption)
        {
            String sResult = "";
            try
            {
                byte[] dataStream = Encoding.ASCII.GetBytes(data);

                // Prepare web request... 
                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(url);
                // A null Proxy makes HttpWebRequest connect directly instead of using the default
                // system proxy.
                if (bIgnoreProxy)
                    myRequest.Proxy = null;

                myRequest.Method = "POST";
                myRequest.ContentType = "application/x-www-form-urlencoded";
                // ContentLength must equal the number of bytes written below, or the request
                // fails.
                myRequest.ContentLength = dataStream.Length;
                //POST
                using Stream newStream = myRequest.GetRequestStream();

                // Send the data.
                newStream.Write(dataStream, 0, dataStream.Length);
                newStream.Close();
                using HttpWebResponse response = (HttpWebResponse)myRequest.GetResponse();

                Console.WriteLine(response.StatusCode);
                Console.WriteLine(response.Server);

                using var reader = new System.IO.StreamReader(response.GetResponseStream());
                sResult = reader.ReadToEnd();
            }
            catch (Exception exr)
            {
                if (bLogExeption)
                    ErrorCodes.RaiseExeption(-13, exr.Message);
            }
            return sResult.Trim() + "\n";
        }

        /// <summary>
        /// Builds the read query. The command is GetList for function 0 or GetIdList for 1, and any
        /// other code throws -26. The query also carries the compression wish, the table as object,
        /// the authkey and the paging window given by perpage and from. _Param then adds its own
        /// content to the query element before it is appended under communication.
        /// </summary>
        private static XmlDocument XmlQueryGet(string _comid, string _queryid, string _authkey, PogTableInfo _table, int _perpage, int _from, int _iFunction, Param _Param)
        {
            XmlDocument xmldoc = new XmlDocument();


            XmlDeclaration xmldecl = xmldoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmldoc.AppendChild(xmldecl);

            XmlElement xmlcom = xmldoc.CreateElement("", "communication", "");
            xmlcom.SetAttribute("id", _comid);
            xmldoc.AppendChild(xmlcom);

            XmlElement xmlquery = xmldoc.CreateElement("", "query", "");
            xmlquery.SetAttribute("id", _queryid);

            switch (_iFunction)
            {
                case getBrarovelTableFunctionGetList:
                    xmlquery.SetAttribute("command", eis_GetList);
                    break;
                case getBrarovelTableFunctionGetIDList:
                    xmlquery.SetAttribute("command", eis_GetIdList);
                    break;
                default:
                    ErrorCodes.RaiseExeption(-26, "Neznama funkce pro komunikaci s evidiem");
                    break;
            }

            if (!Equals(sCompression, null)) xmlquery.SetAttribute("compression", sCompression);

            xmlquery.SetAttribute("object", _table.TableName);
            xmlquery.SetAttribute("authkey", _authkey);

            xmlquery.SetAttribute("perpage", _perpage.ToString());
            xmlquery.SetAttribute("from", _from.ToString());
            _Param.EvaluateParamsToXml(ref xmlquery, xmldoc);

            xmldoc.ChildNodes.Item(1).AppendChild(xmlquery);
            return xmldoc;
        }
    }
}
