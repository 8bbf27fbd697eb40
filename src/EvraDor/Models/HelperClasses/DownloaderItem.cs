/*
 * Buffers the numbered chunks of one downloaded file, tracks when the last part has arrived, and
 * finally merges the parts, checks the result against an expected MD5 and writes it to disk.
 * Downloader creates one item per data ID and reads iCounter and isDone to report progress before
 * calling StoreFile.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using EvraDor.E;
using rentanix.G;

namespace EvraDor.Models.HelperClasses;

public class DownloaderItem
{
    public ObjectType ObjectType { get; set; }
    public object TargetObject { get; set; }
    public DownloadState State { get; set; }

    public int iCounter { get; set; }

    public DateTime dtLastStateChange { get; set; } = DateTime.Now;

    public string sDataID { get; set; }

    /// <summary>
    /// Stays -1 until the chunk flagged as last arrives, and from then on holds that chunk's part
    /// index.
    /// </summary>
    public int iLast { get; set; } = -1;

    public ConcurrentDictionary<int, byte[]> ReceivedDataChunks { get; set; } = new();

    public void ReceiveChunk(int iPart, bool bLast, byte[] data)
    {
        // The last chunk may arrive before earlier ones, so completeness is judged by count, not
        // by arrival order.
        if (bLast) iLast = iPart;
        // A repeated part number is ignored, which keeps the counter from counting duplicates.
        ReceivedDataChunks.TryAdd(iPart, data);
        iCounter = ReceivedDataChunks.Count();
    }

    public bool isDone()
    {
        // Example: the last part has index 3, so the file is complete once parts 0 to 3 (four
        // entries) are present.
        return (iLast >= 0) && ((iLast + 1) == ReceivedDataChunks.Count());
    }

    private byte[] MERGE_MESSAGE(out string MD5)
    {
        // Sizing assumes parts are numbered 0 to iLast and that every part except the last is as
        // long as part 0. Example: four parts, with part 0 of 1000 bytes and the last of 400, give
        // 3 × 1000 + 400 = 3400 bytes.
        var iMIDLength = (ReceivedDataChunks.Count() - 1) * ReceivedDataChunks[0].Length;
        var iLastLength = ReceivedDataChunks[iLast].Length;
        var MergedMessage = new byte[iMIDLength + iLastLength];
        var iLoc = 0;
        for (var i = 0; i < ReceivedDataChunks.Count(); i++)
        {
            Buffer.BlockCopy(ReceivedDataChunks[i], 0, MergedMessage, iLoc, ReceivedDataChunks[i].Length);
            iLoc += ReceivedDataChunks[i].Length;
        }

        // Once merged, the buffer is released. A later call that must merge again finds no part 0,
        // and StoreFile returns false through its catch.
        ReceivedDataChunks.Clear();
        MD5 = rentanix.G.HG.ByteArrayToMD5(MergedMessage);
        return MergedMessage;
    }

    public bool StoreFile(string outputFile, string MD5)
    {
        try
        {
            // An existing file whose HG.FileToMD5 value equals the expected MD5 is accepted as it
            // stands, without merging; any other existing file is deleted first.
            if (File.Exists(outputFile))
            {
                if (HG.FileToMD5(outputFile) == MD5)
                    // pokud neexistuje tak není co kontrolovat logiak je, že pokud tam je tak chceme jen vrátit true a result (kontroa je pro vrácení true) mit na true
                    return true;
                File.Delete(outputFile);
            }

            var MergedMessage = MERGE_MESSAGE(out var CurrMD5);
            // The file is written only when the merged bytes hash to the expected MD5.
            if (CurrMD5 == MD5) //Pokud je ok
                File.WriteAllBytes(outputFile, MergedMessage);

            var result = CurrMD5 == MD5;
            if (!result)
                try
                {
                    File.Delete(outputFile);
                }
                catch
                {
                }

            return result;
        }
        catch (Exception _exc)
        {
        }

        return false;
    }
}
