// A plain stand-in for the distributor's SignalR hub (activation always refused: it never sends an activation
// key). It answers the client's HUB_Instance (src/EvraDor/HUB/HUB_Instance.cs) at /hub, the client's HUB_URL:
// it refuses every activation and every Allowed (HUB__FOR_CLIENT__DisAllow), serves RequestData from the data
// folder's files/<DATAID> in chunks, and acknowledges the orders, shared orders and "dovykryt" requests it receives.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using Microsoft.AspNetCore.SignalR;

namespace EvraDorServer;

/// <summary>
/// Method names and argument types are the client's (the names it invokes and registers with <c>_connection.On</c>).
/// Chunks go both ways as parts 0..N-1, <c>Last</c> on the final one, the same MD5 (lowercase hex of the whole) on each.
/// Files: <c>&lt;data&gt;/files/&lt;DATAID&gt;</c>.
/// </summary>
public sealed class ClientHub(TableStore store, ILogger<ClientHub> log) : Hub
{
    /// <summary>The client's src/MelriRex/HUB/HUB_Enums.cs values (they travel as numbers).</summary>
    public enum DataType_HUB_TO_CLI { SharedOrders = 5, SharedOrder = 4, CLIENTAPP_SETINGS = 3, DATAID = 2 }
    public enum BINARYDATA__CLI_TO_HUB { SharedOrder = 1, NewOrder = 2, QUAVITRO_Prodej = 10, QUAVITRO_Nakup = 11, QUAVITRO_Inventura = 12 }

    /// <summary>The client's upload part size (VM_Application.Order.cs ciVelikostCasti); fits SignalR's default 32 KB message.</summary>
    public const int ChunkSize = 16 * 1024;

    const string Refusal = "Activation refused: the stand-in hub activates no installation.";

    /// <summary>Upload parts per connection and upload (kind|id), until the last part completes them.</summary>
    static readonly ConcurrentDictionary<string, ConcurrentDictionary<int, byte[]>> uploads = new();
    static readonly ConcurrentDictionary<string, int> uploadLast = new();

    string FilesFolder => Path.Combine(store.Folder, "files");

    public override async Task OnConnectedAsync()
    {
        await base.OnConnectedAsync();
        await Clients.Caller.SendAsync("HUB__FOR_ALL__Identify"); // the client answers with CLIENT__FOR_HUB__ConnectAsClient
    }

    // --- identification -------------------------------------------------------------------------------------

    public Task CLIENT__FOR_HUB__ConnectAsClient(Guid GUID_Active, string USERCODE, string myAppId) => Task.CompletedTask;

    public Task CLIENT__FOR_HUB__Set_User(Guid GUID_Active, string USERCODE) => Task.CompletedTask;

    // --- licence: always refused -----------------------------------------------------------------------------

    /// <summary>No installation is allowed: DisAllow (the client ignores it while it holds no key and stays unactivated).</summary>
    public Task CLIENT__FOR_HUB__Allowed(Guid GUID_Active, Guid GUID_Next, Guid GUID_Static, string OLDactAppId, string OLDnewAppId, string Hash, string Version, string USERCODE)
        => Refuse("Allowed", GUID_Static.ToString());

    /// <summary>The code typed on the activation page: refused, no HUB__FOR_CLIENT__Activate is ever sent.</summary>
    public Task CLIENT__FOR_HUB__RequestActivation(Guid GUID_Active, Guid GUID_Next, Guid GUID_Static, string sCode, string sMessage)
        => Refuse("RequestActivation " + sCode, GUID_Static.ToString());

    public Task CLI_2_HUB_RequestActivationV3(string actAppId, string newAppId, Guid GUID_Instalace, string sCode, string sMessage)
        => Refuse("RequestActivationV3 " + sCode, GUID_Instalace.ToString());

    Task Refuse(string what, string installation)
    {
        log.LogInformation("Refused {What} of {Installation}", what, installation);
        return Clients.Caller.SendAsync("HUB__FOR_CLIENT__DisAllow", Refusal);
    }

    // --- files by DATAID ---------------------------------------------------------------------------------------

    /// <summary>Sends each named file that exists (unknown DATAIDs are skipped; the client asks again later).</summary>
    public async Task CLIENT__FOR_HUB__RequestData(Guid GUID_Active, List<string> dataIDs)
    {
        foreach (string dataID in dataIDs ?? [])
        {
            string path = Path.Combine(FilesFolder, dataID ?? "");
            if (!File.Exists(path))
            {
                log.LogInformation("No file for DATAID {DataID}", dataID);
                continue;
            }
            byte[] data = await File.ReadAllBytesAsync(path);
            string md5 = Md5(data);
            int parts = Math.Max(1, (data.Length + ChunkSize - 1) / ChunkSize);
            for (int part = 0; part < parts; part++)
            {
                byte[] chunk = data.AsSpan(part * ChunkSize, Math.Min(ChunkSize, data.Length - part * ChunkSize)).ToArray();
                await Clients.Caller.SendAsync("HUB__FOR_CLIENT__SendBinaryData", dataID, part, part == parts - 1, chunk, md5, DataType_HUB_TO_CLI.DATAID);
            }
        }
    }

    /// <summary>The client confirms settings / shared orders the hub sent; this stand-in sends none, so nothing waits.</summary>
    public Task CLIENT__FOR_HUB__SendBinaryData_OK(string sDataID, DataType_HUB_TO_CLI datatype) => Task.CompletedTask;

    // --- uploads, acknowledged once whole ----------------------------------------------------------------------

    /// <summary>An order (gzip JSON eis_salesorder): acknowledged as taken by the hub (HUB_2_CLI_SendOrderBinaryOk → SetOrderOnHubState).</summary>
    public async Task CLIENT__FOR_HUB__SendOrderBinary(Guid GUID_Active, string OrderID, int part, bool Last, byte[] data, string MD5)
    {
        if (Receive("order|" + OrderID, part, Last, data, MD5))
            await Clients.Caller.SendAsync("HUB_2_CLI_SendOrderBinaryOk", OrderID);
    }

    /// <summary>A shared order slot (gzip JSON Transport_SHARED_ORDER): acknowledged with SendBinaryData_OK (eis_salesorder.SharedOrder_Ok).</summary>
    public async Task CLIENT__FOR_HUB__SendBinaryData(Guid GUID_Active, string sDataID, int part, bool Last, byte[] data, string MD5, BINARYDATA__CLI_TO_HUB datatype)
    {
        if (Receive("data|" + (int)datatype + "|" + sDataID, part, Last, data, MD5))
            await Clients.Caller.SendAsync("HUB__FOR_CLIENT__SendBinaryData_OK", sDataID, datatype);
    }

    /// <summary>A "dovykryt" request for an order line (the client sends its GUID or app id first): acknowledged.</summary>
    public Task CLI_2_HUB_Dovykryt(string installation, string lineid) => Clients.Caller.SendAsync("HUB_2_CLI_Dovykryt_Ok", lineid);

    /// <summary>Stores a part; true once the upload is whole and its MD5 matches (a wrong MD5 drops it unacknowledged).</summary>
    bool Receive(string upload, int part, bool last, byte[] data, string md5)
    {
        string key = Context.ConnectionId + "|" + upload;
        var parts = uploads.GetOrAdd(key, _ => new ConcurrentDictionary<int, byte[]>());
        parts[part] = data ?? [];
        if (last)
            uploadLast[key] = part;
        if (!uploadLast.TryGetValue(key, out int lastPart) || parts.Count < lastPart + 1)
            return false;
        uploads.TryRemove(key, out _);
        uploadLast.TryRemove(key, out _);
        byte[] whole = Enumerable.Range(0, lastPart + 1).SelectMany(i => parts.TryGetValue(i, out var p) ? p : []).ToArray();
        bool ok = string.Equals(Md5(whole), md5, StringComparison.OrdinalIgnoreCase);
        if (!ok)
            log.LogInformation("Upload {Upload} dropped: MD5 does not match", upload);
        return ok;
    }

    static string Md5(byte[] data) => Convert.ToHexStringLower(MD5.HashData(data));
}
