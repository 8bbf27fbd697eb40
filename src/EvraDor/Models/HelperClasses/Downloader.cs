/*
 * Tracks files to fetch from the hub, keyed by data ID, through a request, chunked receive and
 * store cycle. AddRequest registers a New entry and starts the app's download timer. Each
 * RequestTick call batches up to 100 New or overdue entries into one hub request, sent on a
 * background task. Incoming chunks go through ReceiveDataIDChunk into each entry's DownloaderItem,
 * and callers poll isDone and ReceivedCount. StoreAndRemove_DataID then writes the merged file,
 * puts its path on the target object and drops the entry. The concurrent dictionary is shared by
 * all methods, but lockObject serialises only RequestTick.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EvraDor.DI;
using EvraDor.E;
using EvraDor.Synchronizator.Classes;
using EvraDor.Synchronizator.Models;
using EvraDor.ViewModels;

namespace EvraDor.Models.HelperClasses;

public class Downloader
{
    /// <summary>
    /// Caps how many IDs one RequestTick sends, so a large backlog is spread over several ticks.
    /// </summary>
    private const int doMax = 100;
    /// <summary>
    /// An entry still in Requested state this many seconds after its last request is asked for
    /// again.
    /// </summary>
    private const int secondsToRepeatRequestForFile = 90;

    private ConcurrentDictionary<string, DownloaderItem> DataID_to_DataToReceive = new();
    private object lockObject = new();

    private bool bWorking;

    /// <summary>
    /// Walks the pending entries and collects the IDs to request. Example: with 150 New entries,
    /// this call sends the first 100 met and marks them Requested; the other 50 go out on a later
    /// call.
    /// </summary>
    public async void RequestTick()
    {
        var _GUID_Active = SecurityNew.GetActiveGuid();
        // The enumerator is taken before the lock. ConcurrentDictionary enumeration tolerates
        // concurrent adds and removes, and it reflects a moving snapshot rather than a fixed copy.
        using (var enumerator = DataID_to_DataToReceive.GetEnumerator())
        {
            // If another tick holds the lock for more than 300 ms, this call does nothing and
            // leaves the work to the next tick.
            if (Monitor.TryEnter(lockObject, 300))
                try
                {
                    var iCount = doMax;
                    var DataIdsToRequest = new List<string>();

                    // The loop ends at the end of the map or when the 100-ID budget is used up,
                    // whichever comes first.
                    while (enumerator.MoveNext() && iCount > 0)
                        switch (enumerator.Current.Value.State)
                        {
                            case DownloadState.New:
                                DataIdsToRequest.Add(enumerator.Current.Key);
                                // Stamping the time here starts the 90-second retry clock for this
                                // entry.
                                enumerator.Current.Value.dtLastStateChange = DateTime.Now;
                                enumerator.Current.Value.State = DownloadState.Requested;
                                iCount--;
                                break;
                            case DownloadState.Requested:
                                // Example: an entry requested 91 seconds ago is sent again and
                                // restamped, so the next retry comes no sooner than 90 seconds
                                // later; retries use the same budget as new entries.
                                if (enumerator.Current.Value.dtLastStateChange <
                                    DateTime.Now.AddSeconds(-secondsToRepeatRequestForFile))
                                {
                                    //Pokud od nejakeho casu nepřišel
                                    DataIdsToRequest.Add(enumerator.Current.Key);
                                    enumerator.Current.Value.dtLastStateChange = DateTime.Now;
                                    iCount--;
                                }

                                break;
                            case DownloadState.Received:
                                break;
                        }

                    // The request runs off the calling thread, and the lock is released without
                    // waiting for it.
                    if (DataIdsToRequest.Count > 0)
                        Task.Run(() =>
                        {
                            HUB.HUB.APP_HUB.CLIENT__FOR_HUB__RequestData(_GUID_Active, DataIdsToRequest);
                        });
                }
                finally
                {
                    Monitor.Exit(lockObject);
                }
        }
    }

    /// <summary>
    /// Queues a download without asking for an immediate timer start.
    /// </summary>
    public async void AddRequest(string _DataID, ObjectType _objectType, object _object)
    {
        AddRequest(_DataID, _objectType, _object, false);
    }

    /// <summary>
    /// Registers a download whose finished file path will be written onto _object according to
    /// _objectType.
    /// </summary>
    public async void AddRequest(string _DataID, ObjectType _objectType, object _object, bool immediate)
    {
        // Null, empty and whitespace-only IDs are ignored.
        if (Equals(_DataID, null))
            return;

        if (_DataID.Trim().Length == 0)
            return;

        // A duplicate ID keeps the existing entry and its target object. The later TryAdd also
        // loses quietly if another thread adds the same ID first.
        if (DataID_to_DataToReceive.ContainsKey(_DataID)) return;

        var _DownloadItem = new DownloaderItem
        {
            State = DownloadState.New,
            ObjectType = _objectType,
            TargetObject = _object
        };
        DataID_to_DataToReceive.TryAdd(_DataID, _DownloadItem);
        // The immediate flag is handed on to the app's download timer.
        DI.DI.VM_APP.StartTimerForDownload(immediate);
    }


    /// <summary>
    /// Accepts one chunk of a file. A chunk for an unknown ID creates an entry in Requested state,
    /// so no new request is made for it until 90 seconds pass.
    /// </summary>
    public void ReceiveDataIDChunk(string _DataID, int part, bool bLast, byte[] data)
    {
        if (!DataID_to_DataToReceive.ContainsKey(_DataID))
        {
            var _DownloadItem = new DownloaderItem
            {
                State = DownloadState.Requested,
                dtLastStateChange = DateTime.Now,
                sDataID = _DataID,
                ObjectType = ObjectType.UNKNOW
            };
            // AddOrUpdate keeps an entry another thread may have added in the meantime, so chunks
            // are never split across two items.
            DataID_to_DataToReceive.AddOrUpdate(_DataID, _DownloadItem,
                (key, oldValue) => oldValue);
        }

        DataID_to_DataToReceive[_DataID].ReceiveChunk(part, bLast, data);
    }

    /// <summary>
    /// An ID that is not tracked counts as done, and that includes IDs already stored and removed.
    /// </summary>
    public bool isDone(string _DataID)
    {
        return !DataID_to_DataToReceive.ContainsKey(_DataID) || DataID_to_DataToReceive[_DataID].isDone();
    }

    public int ReceivedCount(string _DataID)
    {
        // Returns the number of distinct chunks received so far, or 0 when the ID is not tracked.
        if (DataID_to_DataToReceive.ContainsKey(_DataID))
            return DataID_to_DataToReceive[_DataID].iCounter;
        return 0;
    }


    /// <summary>
    /// The ID must be tracked, or the indexer throws KeyNotFoundException. The entry is removed
    /// only when StoreFile succeeds; if it fails, the entry stays in the map.
    /// </summary>
    public void StoreAndRemove_DataID(string _DataID, string sfilename, string sMD5)
    {
        if (DataID_to_DataToReceive[_DataID].StoreFile(sfilename, sMD5))
        {
            // Each cast expects TargetObject to match the recorded ObjectType. Entries of type
            // UNKNOW, or of types not listed here, are stored and removed without any path being
            // assigned.
            switch (DataID_to_DataToReceive[_DataID].ObjectType)
            {
                case ObjectType.Product:
                    ((VM_eis_product)DataID_to_DataToReceive[_DataID].TargetObject).ImagePath = sfilename;
                    break;
                case ObjectType.Invoice:
                    ((eis_salesinvoice)DataID_to_DataToReceive[_DataID].TargetObject).PDF_File_PathAndName = sfilename;
                    break;
                case ObjectType.Reward:
                    ((VM_Reward)DataID_to_DataToReceive[_DataID].TargetObject).ImagePath = sfilename;
                    break;
                case ObjectType.Obrazek_KMEN_KARTA:
                    ((VM_image)DataID_to_DataToReceive[_DataID].TargetObject).ImagePath = sfilename;
                    break;
                case ObjectType.PodporaObrazek:
                    ((VM_SupportItem)DataID_to_DataToReceive[_DataID].TargetObject).DATAID_Obrazek = sfilename;
                    break;
                case ObjectType.PodporaSoubor:
                    ((VM_SupportItem)DataID_to_DataToReceive[_DataID].TargetObject).DATAID_Soubor = sfilename;
                    break;
            }

            DataID_to_DataToReceive.TryRemove(_DataID, out _);
        }
    }
}
