/*
 * Declares three interfaces for hub messaging. Two have only void methods, keyed by a GUID or an
 * app id string. These methods carry hashes, versions, activation codes and binary parts. Every
 * member of the third returns Task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelriRex.HUB
{
    public interface I_CLIENT__FOR_HUB
    {
        void CLIENT__FOR_HUB__Set_User(Guid _GUID_Active, string USERCODE);
        void CLIENT__FOR_HUB__Allowed(Guid _GUID_Active, Guid _GUID_Next, Guid _GUID_Static, string OLDactAppId, string OLDnewAppId, string Hash, string Version, string USERCODE);
        void CLIENT__FOR_HUB__RequestActivation(Guid _GUID_Active, Guid _GUID_Next, Guid _GUID_Static, string sCode, string sMessage);
        void CLIENT__FOR_HUB__Dovykryt(Guid _GUID_Active, string lineid);
        void CLIENT__FOR_HUB__RequestData(Guid _GUID_Active, List<string> dataIDs);
        /// <summary>
        /// Binary data travels in numbered parts. Last marks the final part, and each part carries
        /// its MD5 string.
        /// </summary>
        void CLIENT__FOR_HUB__SendBinaryData(Guid _GUID_Active, string sDataID, int part, bool Last, byte[] data, string MD5, BINARYDATA__CLI_TO_HUB _datatype);
        void CLIENT__FOR_HUB__ConnectAsClient(Guid _GUID_Active, string USERCODE, string myAppId);
        /// <summary>
        /// Unlike the other CLIENT__FOR_HUB__ methods this takes no GUID, and its type comes from
        /// DataType_HUB_TO_CLI.
        /// </summary>
        void CLIENT__FOR_HUB__SendBinaryData_OK(string sDataID, DataType_HUB_TO_CLI _datatype);

        void CLI_2_HUB_SendBinaryData_OK(string sDataID, DataType_HUB_TO_CLI _datatype);

        /// <summary>
        /// Same part, Last and MD5 shape as SendBinaryData, but keyed by app id and without a data
        /// type.
        /// </summary>
        void CLI_2_HUB_SendOrderBinary(string myAppId, string OrderID, int part, bool Last, byte[] data, string MD5);
        void CLI_2_HUB_RequestData(string myAppId, List<string> dataIDs);
        void CLI_2_HUB_Dovykryt(string myAppId, string lineid);
        void CLI_2_HUB_AllowedNewId(string actAppId, string newAppId, string Hash);
        void CLI_2_HUB_ConnectAsClient(string myAppId);

        /// <summary>
        /// The V3 methods add an installation Guid alongside the current and new app ids.
        /// </summary>
        void CLI_2_HUB_RequestActivationV3(string actAppId, string newAppId, Guid _GUID_Instalace, string sCode, string sMessage);
        void CLI_2_HUB_AllowedV3(string actAppId, string newAppId, string Hash, string Version, Guid sIntalationGuild);
        void CLI_2_HUB_Allowed(string myAppId, string Hash);
    }

    public interface I_ALL__FOR_HUB
    {
        void ALL__FOR_HUB__Ping();
        void ALL__FOR_HUB__Disconnect(string myAppId);
        void ALL__FOR_HUB__Send(string message);
    }

    /// <summary>
    /// Each member returns Task, and none takes more than one string.
    /// </summary>
    public interface I_HUB__FOR_ALL
    {
        Task HUB__FOR_ALL__broadcastMessage(string sMessage);
        Task HUB__FOR_ALL__Identify();
        Task HUB__FOR_ALL__Ping_OK();
        Task HUB__FOR_ALL__Ping();
        Task HUB_2_ALL_Identify();
    }
}
