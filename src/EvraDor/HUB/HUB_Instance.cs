/*
 * Runs the client side of a SignalR hub connection. HUB_Start builds the connection from the
 * configured URL, registers handlers for the hub's messages and starts it. A five-second
 * DispatcherTimer retries StartAsync through HUB_Reconnect whenever the connection closes or the
 * first start fails. Incoming chunked binary data is routed by DataType_HUB_TO_CLI to a processor
 * that runs under a lock taken from DI.DI.VM_APP, and for settings and shared orders a completed
 * transfer is acknowledged with CLIENT__FOR_HUB__SendBinaryData_OK. Order and warehouse messages
 * are mostly handed to thread-pool tasks or the WPF dispatcher, and their handlers return without
 * waiting. Outgoing methods send only while the state is Connected and catch their own failures,
 * so nothing is queued for later.
 */
using LandaTor_Dalteto.G;
using EvraDor.DataModels;
using EvraDor.E;
using EvraDor.Synchronizator.Classes;
using EvraDor.Synchronizator.Models;
using Microsoft.AspNetCore.SignalR.Client;
using PRITENIX.Log;
using MelriRex.HUB;
using Newtonsoft.Json;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using Sentry.PlatformAbstractions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace EvraDor.HUB
{
    /// <summary>
    /// Implements both directions of the hub contract. Handlers bound in registerReceivers receive
    /// calls from the hub, and the CLIENT__FOR_HUB__ and CLI_2_HUB_ methods call into it.
    /// </summary>
    public class HUB_Instance : I_HUB__FOR_ALL, LandaTor_Dalteto.G.I_HUB__FOR_CLIENT, I_CLIENT__FOR_HUB, I_ALL__FOR_HUB
    {

        #region HUB_CONNECTION


        /// <summary>
        /// Stays null until HUB_Start runs, so HUB_Start must come first. The send methods and
        /// HUB_Reconnect all read its State before doing anything.
        /// </summary>
        HubConnection _connection;

        /// <summary>
        /// A DispatcherTimer constructed with no arguments is bound to the dispatcher of the thread
        /// that creates this instance, and its Tick handler runs on that thread.
        /// </summary>
        System.Windows.Threading.DispatcherTimer _TIMER_RECONNECT = new System.Windows.Threading.DispatcherTimer();
        public async System.Threading.Tasks.Task HUB_Reconnect()
        {
            // A start is attempted only from Disconnected. While the connection is Connecting or
            // Reconnecting, a tick only reaches the Connected check below. An exception from
            // StartAsync is swallowed, so the timer simply fires again five seconds later.
            if (_connection.State == HubConnectionState.Disconnected)
            {
                try
                {
                    await _connection.StartAsync();
                }
                catch
                {
                }
            }
            // The timer is stopped only once a start has actually succeeded, so retries continue
            // until the connection is up.
            if (_connection.State == HubConnectionState.Connected)
            {
                _TIMER_RECONNECT.Stop();
            }
        }

        /// <summary>
        /// These bindings must be registered before StartAsync so that messages arriving right
        /// after the connect are handled. Each type-argument list must match, in order and type,
        /// the arguments the hub sends under that method name.
        /// </summary>
        void registerReceivers()
        {


            _connection.On("HUB__FOR_ALL__Identify", HUB__FOR_ALL__Identify);
            _connection.On<string, int, bool, byte[], string, DataType_HUB_TO_CLI>("HUB__FOR_CLIENT__SendBinaryData", HUB__FOR_CLIENT__SendBinaryData);
            _connection.On<string, BINARYDATA__CLI_TO_HUB>("HUB__FOR_CLIENT__SendBinaryData_OK", HUB__FOR_CLIENT__SendBinaryData_OK);
            _connection.On<string>("HUB__FOR_CLIENT__Activate", HUB__FOR_CLIENT__Activate);
            _connection.On<Dictionary<string, bool>>("HUB__FOR_CLIENT__Allow", HUB__FOR_CLIENT__Allow);
            _connection.On<string>("HUB__FOR_CLIENT__DisAllow", HUB__FOR_CLIENT__DisAllow);
            _connection.On<TransportIntervals>("HUB__FOR_CLIENT__UpdateWarehouse", HUB__FOR_CLIENT__UpdateWarehouse);
            _connection.On<int, bool, byte[], string>("HUB__FOR_CLIENT__UpdateWarehouseBinary", HUB__FOR_CLIENT__UpdateWarehouseBinary);
            // The hub's name HUB_2_CLI_Dovykryt_Ok is bound to a method that forwards to
            // HUB__FOR_CLIENT__Dovykryt_Ok.
            _connection.On<string>("HUB_2_CLI_Dovykryt_Ok", HUB_2_CLI_Dovykryt_Ok);
            _connection.On<string, OrderState, string>("HUB__FOR_CLIENT__OrderState", HUB__FOR_CLIENT__OrderState);
            // This binding points at a static method, so the handler uses no instance state.
            _connection.On<string>("HUB_2_CLI_SendOrderBinaryOk", HUB_2_CLI_SendOrderBinaryOk);

        }
        public async System.Threading.Tasks.Task HUB_Start()
        {
            // A new connection is built on every call, and the receivers are registered on it on
            // the next line.
            _connection = new HubConnectionBuilder()
            .WithUrl(OS_LandaTor_Dalteto.G.GC.Config.HUB_URL)
            .Build();
            registerReceivers();

            // TimeSpan(0, 0, 0, 5) reads as 0 days, 0 hours, 0 minutes and 5 seconds.
            _TIMER_RECONNECT.Interval = new TimeSpan(0, 0, 0, 5);
            _TIMER_RECONNECT.Tick += (sender, e) =>
            {
                // The tick goes through HUB.APP_HUB rather than this instance, and the returned
                // task is not awaited.
                HUB.APP_HUB.HUB_Reconnect();
            };

            // Closed fires when the connection drops. The IsEnabled check means a timer that is
            // already running is left alone and not started again.
            _connection.Closed += async (error) =>
            {
                if (_TIMER_RECONNECT.IsEnabled == false)
                {
                    _TIMER_RECONNECT.Start();
                }
            };


            try
            {
                // The timer starts before the first attempt. If StartAsync throws, the catch below
                // swallows the exception and the timer keeps retrying every five seconds.
                if (_TIMER_RECONNECT.IsEnabled == false)
                {
                    _TIMER_RECONNECT.Start();
                }
                await _connection.StartAsync();
                // This line is reached only when StartAsync completed, which makes retries
                // unnecessary.
                _TIMER_RECONNECT.Stop();

            }
            catch (Exception ex)
            { }
        }

        public void HUB_2_ALL_broadcastMessage(string smessage)
        {
        }


        public async System.Threading.Tasks.Task HUB_2_ALL_Identify()
        {
        }

        public async System.Threading.Tasks.Task HUB__FOR_ALL__broadcastMessage(string sMessage)
        {
        }


        /// <summary>
        /// The hub asks the client to identify itself. The reply carries the active GUID, the user
        /// code and the app id. Dispatcher.Invoke blocks until the lambda returns, but
        /// ConnectAsClient is async void, so the lambda returns at that method's first await.
        /// </summary>
        public async System.Threading.Tasks.Task HUB__FOR_ALL__Identify()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                HUB.APP_HUB.CLIENT__FOR_HUB__ConnectAsClient(SecurityNew.GetActiveGuid(), DI.DI.VM_APP.USERCODE, SecurityNew.GetAppId());
            });


        }

        public async System.Threading.Tasks.Task HUB__FOR_ALL__Ping_OK()
        {
        }

        public async System.Threading.Tasks.Task HUB__FOR_ALL__Ping()
        {
        }


        #endregion

        #region RECIVE_METHODS__HUB_2_CLI
        /// <summary>
        /// Each chunk goes straight to WarehouseFullOnlineReceiver.ReceiveChunk, with no lock,
        /// unlike the SendBinaryData path.
        /// </summary>
        public async System.Threading.Tasks.Task HUB__FOR_CLIENT__UpdateWarehouseBinary(int part, bool Last, byte[] data, string MD5)
        {
            HUB.WarehouseFullOnlineReceiver.ReceiveChunk(part, Last, data, MD5);
        }

        /// <summary>
        /// Task.Run is not awaited, so the returned task completes at once. The hub does not wait
        /// for SetOrderDovykryt_OK, and exceptions raised there are not observed here.
        /// </summary>
        public async System.Threading.Tasks.Task HUB__FOR_CLIENT__Dovykryt_Ok(string lineID)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                DI.DI.VM_APP.SetOrderDovykryt_OK(lineID);
            });
        }

        /// <summary>
        /// The key is acted on only when testActKeyFromHexString returns true. The app data is
        /// written first, then the raw hex string is stored under PRIVATE_DATA, and only then does
        /// the app move to the Synchronize page. An invalid key changes nothing and sends no reply.
        /// </summary>
        public async System.Threading.Tasks.Task HUB__FOR_CLIENT__Activate(string sKeyData)
        {
            string sActKey;
            string sWelcomeMessage;


            if (SecurityNew.testActKeyFromHexString(sKeyData, out sActKey, out sWelcomeMessage))
            {

                SecurityNew.WRITE_JSON_App_data();
                DB.setActKey(SE.DBType.PRIVATE_DATA, sKeyData);
                DI.DI.VM_APP.GoToPage(ApplicationPage.Synchronize);
            }
        }

        public async System.Threading.Tasks.Task HUB__FOR_CLIENT__DisAllow(string sReason)
        {
            try
            {
                if (DB.getActKeyx(SE.DBType.PRIVATE_DATA) == "")
                {
                    //neni vubec platna pokud neni platny Key
                    return;
                }
                // Both flags are raised before any detach or delete step runs.
                DB.DisableConnection = true;
                OS_LandaTor_Dalteto.Synchronizator.mSync.DISABLE_Sync = true;
                ///ODPOJIT A SMAZAT
                try
                {
                    // Each detach sits in its own try block. A failure in the first detach does
                    // not stop the second, and neither failure stops TryDeleteAll.
                    OS_LandaTor_Dalteto.Synchronizator.Classes.DB.DetachIndividualFromPrivate();
                }
                catch (Exception e2)
                {
                }
                try
                {
                    OS_LandaTor_Dalteto.Synchronizator.Classes.DB.DetachPublicFromPrivate();
                }
                catch (Exception e2)
                {
                }
                // alldeleted stays false when TryDeleteAll throws, and that leads to the error
                // page in the else branch.
                bool alldeleted = false;

                try
                {
                    alldeleted = await DB.TryDeleteAll();
                }
                catch
                {

                }
                // Re-initialisation runs only after a full deletion. DB.init runs first, then
                // SG.init, and the first one that fails shows ERROR_DisAllowedClient and stops.
                // When both succeed, this method changes no page.
                if (alldeleted)
                {

                    if (!DB.init())
                    {
                        DI.DI.VM_APP.APP_Error_type = E.ApplicationErrors.ERROR_DisAllowedClient;
                        DI.DI.VM_APP.GoToPage(ApplicationPage.Error);
                        return;
                    }
                    if (!SG.init(SE.ValidateExecute.STATIC_TABLE_DB__ALL_NOT_ROAMING))
                    {
                        DI.DI.VM_APP.APP_Error_type = E.ApplicationErrors.ERROR_DisAllowedClient;
                        DI.DI.VM_APP.GoToPage(ApplicationPage.Error);
                        return;
                    }
                }
                else
                {
                    DI.DI.VM_APP.APP_Error_type = E.ApplicationErrors.ERROR_DisAllowedClient;
                    DI.DI.VM_APP.GoToPage(ApplicationPage.Error);
                }
            }
            catch (Exception e)
            {
            }

        }

        /// <summary>
        /// Only the keys of fastfiles are read; the bool values are ignored. For example, with keys
        /// "a" and "b", if only "a" resolves to an existing file, the hub is asked for ["b"].
        /// </summary>
        public async System.Threading.Tasks.Task HUB__FOR_CLIENT__Allow(Dictionary<string, bool> fastfiles)
        {
            List<string> send = new List<string>();
            foreach (string k in fastfiles.Keys)
            {
                bool isExists;
                string sfilePath;
                // Every key is resolved as ObjectType.Category_Banner, whatever data it names.
                EvraDor.G.U.DATA_ID_TO_FilePath(ObjectType.Category_Banner, k, out isExists, out sfilePath);
                if (!isExists)
                {
                    send.Add(k);
                }
            }
            // All missing ids go out in one request. An empty dictionary, or one whose files all
            // exist, sends nothing.
            if (send.Count > 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    HUB.APP_HUB.CLIENT__FOR_HUB__RequestData(SecurityNew.GetActiveGuid(), send);
                });
            }
        }


        public async System.Threading.Tasks.Task HUB__FOR_CLIENT__SendBinaryData(string dataID, int part, bool Last, byte[] data, string MD5, DataType_HUB_TO_CLI _datatype)
        {
            // The data type picks the lock and the chunk processor. Types not listed here fall to
            // default and are dropped without any reply.
            switch (_datatype)
            {
                case DataType_HUB_TO_CLI.CLIENTAPP_SETINGS:
                    {
                        CallWithLock(DI.DI.VM_APP._lockFor_APP_Setting_Receiver, dataID, part, Last, data, MD5, Zpracuj_APP_SETTINGS);
                        break;
                    }
                case DataType_HUB_TO_CLI.DATAID:
                    {
                        CallWithLock(DI.DI.VM_APP._lockFor_DATAID_Receiver, dataID, part, Last, data, MD5, Zpracuj_DATAID);
                        break;
                    }

                case DataType_HUB_TO_CLI.SharedOrders:
                    {
                        // Both shared-order kinds use _lockFor_APP_Setting_Receiver, the same lock
                        // as settings, so chunks of these three kinds are processed one at a time.
                        // DATAID has a lock of its own.
                        CallWithLockUniversal(DI.DI.VM_APP._lockFor_APP_Setting_Receiver, dataID, part, Last, data, MD5, Zpracuj_SHARED_ORDERS, Zpracuj_SHARED_ORDERS_JSON);
                        break;
                    }
                case DataType_HUB_TO_CLI.SharedOrder:
                    {
                        CallWithLockUniversal(DI.DI.VM_APP._lockFor_APP_Setting_Receiver, dataID, part, Last, data, MD5, Zpracuj_SHARED_ORDER, Zpracuj_SHARED_ORDER_JSON);
                        break;
                    }
                default: break;
            }

        }
        public async System.Threading.Tasks.Task HUB__FOR_CLIENT__SendBinaryData_OK(string sDataID, BINARYDATA__CLI_TO_HUB _datatype)
        {
            // Only SharedOrder acknowledgements are acted on; every other data type is ignored.
            if (_datatype == BINARYDATA__CLI_TO_HUB.SharedOrder)
            {
                Synchronizator.Models.eis_salesorder.SharedOrder_Ok(sDataID);

            }
        }

        /// <summary>
        /// Two hex characters make one byte, so "0AFF" gives {0x0A, 0xFF}. The input must have an
        /// even length: with odd input, the last Substring(i, 2) throws
        /// ArgumentOutOfRangeException. Non-hex characters make Convert.ToByte throw
        /// FormatException.
        /// </summary>
        byte[] HexStringToByteArray(string hex)
        {
            int NumberChars = hex.Length;
            byte[] bytes = new byte[NumberChars / 2];
            for (int i = 0; i < NumberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }

        /// <summary>
        /// Decodes the bytes as ASCII text and does not produce hex. {0x48, 0x69} gives "Hi", and
        /// bytes above 0x7F become '?'.
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            return System.Text.Encoding.ASCII.GetString(ba);
        }

        public async System.Threading.Tasks.Task HUB__FOR_CLIENT__OrderState(string sOrderID, OrderState OrderState, string OS_Order_NR)
        {
            // Fire-and-forget: the hub's call completes before updateOrder runs.
            System.Threading.Tasks.Task.Run(() =>
            {
                DI.DI.VM_APP.updateOrder(sOrderID, OrderState, OS_Order_NR);

            });
         }
        /// <summary>
        /// Tis is assumed non-null with a non-null Items. If the current intervals still hold
        /// items, a newly received set waits in Fronta_Tis instead of overwriting them. For
        /// example, the first update arrives on an empty Tis and is applied, and a second one
        /// arriving while the first still has items is queued.
        /// </summary>
        async System.Threading.Tasks.Task ApplyOrQueueTis(TransportIntervals tis)
        {
            if (DI.DI.VM_APP.Tis.Items.Count > 0)
            {
                DI.DI.VM_APP.Fronta_Tis.Enqueue(tis);
            }
            else
            {
                DI.DI.VM_APP.Tis = tis;
                // Until products are loaded, the intervals are only stored, and ApplyTis is
                // skipped.
                if (DI.DI.VM_APP.AllProducts.Count() > 0)
                {
                    DI.DI.VM_APP.ApplyTis();
                }
            }
        }

        /// <summary>
        /// Each received item does a linear FirstOrDefault over AllProducts, so n items against m
        /// products cost up to n×m comparisons.
        /// </summary>
        internal static async System.Threading.Tasks.Task ReceiveFullWarehouse(TransportIntervals tis)
        {
            Stopwatch sw0 = new Stopwatch();
            sw0.Start();

            // A null tis skips the update and only prints the timing.
            if (!object.Equals(tis, null))
            {
                foreach (var receivedItem in tis.Items)
                {
                    VM_eis_product product = DI.DI.VM_APP.AllProducts.FirstOrDefault(VM_product => VM_product.eis_productid == receivedItem.ID_Product);
                    if (!object.Equals(product, null))
                    {
                        // Warehouse_Kod selects which pair of quantity fields and which info text
                        // are copied. Any other code leaves products untouched, and items with no
                        // matching product are skipped.
                        if (DI.DI.VM_APP.Warehouse_Kod == "KES")
                        {
                            product.WarehouseQtyMin = receivedItem.Quantity_KES_Min;
                            product.WarehouseQtyMax = receivedItem.Quantity_KES_Max;
                            product.WarehouseInfoText = receivedItem.Info_KES;
                        }
                        else if (DI.DI.VM_APP.Warehouse_Kod == "RPS")
                        {
                            product.WarehouseQtyMin = receivedItem.Quantity_RPS_Min;
                            product.WarehouseQtyMax = receivedItem.Quantity_RPS_Max;
                            product.WarehouseInfoText = receivedItem.Info_RPS;
                        }
                    }
                }
            }

            sw0.Stop();
            // Debug.Print is conditional on DEBUG, so this timing appears only in debug builds.
            System.Diagnostics.Debug.Print("Nacteni skladu " + sw0.Elapsed.ToString());
        }

        public async System.Threading.Tasks.Task HUB__FOR_CLIENT__UpdateWarehouse(TransportIntervals tis)
        {
            // The task is not awaited, so ApplyOrQueueTis runs on a pool thread after the hub's
            // call has already completed.
            System.Threading.Tasks.Task.Run(() =>
            {
                return ApplyOrQueueTis(tis);
            });

        }
        /// <summary>
        /// Same body as HUB__FOR_CLIENT__UpdateWarehouseBinary: each chunk goes to
        /// WarehouseFullOnlineReceiver with no lock.
        /// </summary>
        public async System.Threading.Tasks.Task HUB__FOR_CLIENT__UpdatearehouseBinary(int part, bool Last, byte[] data, string MD5)
        {
            HUB.WarehouseFullOnlineReceiver.ReceiveChunk(part, Last, data, MD5);
        }


        public static async System.Threading.Tasks.Task HUB_2_CLI_SendOrderBinaryOk(string sOrderID)
        {
            // Runs SetOrderOnHubState on a pool thread without awaiting it.
            System.Threading.Tasks.Task.Run(() =>
            {
                DI.DI.VM_APP.SetOrderOnHubState(sOrderID);
            });


        }

        public async System.Threading.Tasks.Task HUB_2_CLI_SendBinaryData(string dataID, int part, bool Last, byte[] data, string MD5, DataType_HUB_TO_CLI _datatype)
        {
            // Only settings and DATAID are handled here; both shared-order kinds fall to default
            // and are dropped.
            switch (_datatype)
            {
                case DataType_HUB_TO_CLI.CLIENTAPP_SETINGS:
                    {
                        CallWithLock(DI.DI.VM_APP._lockFor_APP_Setting_Receiver, dataID, part, Last, data, MD5, Zpracuj_APP_SETTINGS);
                        break;
                    }
                case DataType_HUB_TO_CLI.DATAID:
                    {
                        CallWithLock(DI.DI.VM_APP._lockFor_DATAID_Receiver, dataID, part, Last, data, MD5, Zpracuj_DATAID);
                        break;
                    }
                default: break;
            }

        }


        public async System.Threading.Tasks.Task HUB_2_CLI_SendBinaryData2(string dataID, int part, bool Last, byte[] data, string MD5, string MD5loc, DataType_HUB_TO_CLI _datatype)
        {
            // MD5loc is passed on only for DATAID. The settings path handles the chunk exactly as
            // in HUB_2_CLI_SendBinaryData.
            switch (_datatype)
            {
                case DataType_HUB_TO_CLI.CLIENTAPP_SETINGS:
                    {
                        CallWithLock(DI.DI.VM_APP._lockFor_APP_Setting_Receiver, dataID, part, Last, data, MD5, Zpracuj_APP_SETTINGS);
                        break;
                    }
                case DataType_HUB_TO_CLI.DATAID:
                    {
                        CallWithLock2(DI.DI.VM_APP._lockFor_DATAID_Receiver, dataID, part, Last, data, MD5, MD5loc, Zpracuj_DATAID2);
                        break;
                    }
                default: break;
            }



        }

        public void CallWithLock(object myLock, string dataID, int part, bool Last, byte[] data, string MD5, Action<string, int, bool, byte[], string> ZpracujChunk)
        {
            // The processor waits up to 5000 ms for the lock. If the lock is not obtained in that
            // time, the chunk is dropped and nothing is processed or acknowledged. If the
            // processor throws, finally still releases the lock, and the exception propagates to
            // the caller.
            if (Monitor.TryEnter(myLock, 5000))
            {
                try
                {
                    ZpracujChunk(dataID, part, Last, data, MD5);
                }
                finally
                {
                    Monitor.Exit(myLock);
                }
            }
        }

        public void CallWithLockUniversal(object myLock, string dataID, int part, bool Last, byte[] data, string MD5, Action<string, int, bool, byte[], string, Action<string, string>> ZpracujChunk, Action<string, string> ZpracujJSONData)
        {
            // Same locking as CallWithLock. The JSON handler is handed on to the chunk processor.
            if (Monitor.TryEnter(myLock, 5000))
            {
                try
                {
                    ZpracujChunk(dataID, part, Last, data, MD5, ZpracujJSONData);
                }
                finally
                {
                    Monitor.Exit(myLock);
                }
            }
        }

        public void CallWithLock2(object myLock, string dataID, int part, bool Last, byte[] data, string MD5, string MD5Loc, Action<string, int, bool, byte[], string, string> ZpracujChunk2)
        {
            // Same locking as CallWithLock, with MD5Loc as an extra argument.
            if (Monitor.TryEnter(myLock, 5000))
            {
                try
                {
                    ZpracujChunk2(dataID, part, Last, data, MD5, MD5Loc);
                }
                finally
                {
                    Monitor.Exit(myLock);
                }
            }
        }


        public void Zpracuj_SHARED_ORDERS_JSON(string dataID, string JsonData)
        {
            // Parsing runs on the calling thread while CallWithLockUniversal still holds the lock.
            // A parse exception is not caught here.
            var SharedOrders = JsonConvert.DeserializeObject<Transport_SHARED_ORDERS>(JsonData);

            // The async lambda becomes async void under Invoke. With no await inside, it runs to
            // completion before Invoke returns.
            Application.Current.Dispatcher.Invoke(async () =>
            {
                try
                {
                    DI.DI.VM_APP.PRIJATO_SharedOrders = SharedOrders;
                    DI.DI.VM_APP.Apply_SharedOrders();
                    // The acknowledgement is queued only after Apply_SharedOrders returns. An
                    // exception there skips the acknowledgement and is swallowed by the catch
                    // below.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        HUB.APP_HUB.CLIENT__FOR_HUB__SendBinaryData_OK(dataID, DataType_HUB_TO_CLI.SharedOrders);
                    });
                }
                catch (Exception e)
                {
                }
            });
        }

        /// <summary>
        /// Jedna sdílená objednávka (DataType_HUB_TO_CLI.SharedOrder, gzip(JSON Transport_SHARED_ORDER)):
        /// uplatní se stejně jako seznam (VM_APP.Apply_SharedOrders) na vlákně UI. Potvrzení HUBu posílá Zpracuj_SHARED_ORDER,
        /// jen když se uplatnění povede (výjimka zachycená v ReceiveChunkWithAction = bez potvrzení, HUB pošle znovu).
        /// </summary>
        public void Zpracuj_SHARED_ORDER_JSON(string dataID, string JsonData)
        {
            // The JSON is parsed before switching to the UI thread. An exception here propagates
            // to the chunk receiver.
            var SharedOrder = JsonConvert.DeserializeObject<Transport_SHARED_ORDER>(JsonData);

            Application.Current.Dispatcher.Invoke(() =>
            {
                // The collection initializer calls Add on the ORDERS instance that already exists
                // after construction, so one order is applied as a one-element list. It replaces
                // whatever PRIJATO_SharedOrders held before.
                DI.DI.VM_APP.PRIJATO_SharedOrders = new Transport_SHARED_ORDERS { ORDERS = { SharedOrder } };
                DI.DI.VM_APP.Apply_SharedOrders();
            });
        }

        public void Zpracuj_SHARED_ORDERS(string dataID, int part, bool Last, byte[] data, string MD5,Action<string,string> ZpracujJSONData )
        {
            // No acknowledgement is sent here; for the list, Zpracuj_SHARED_ORDERS_JSON sends it
            // after applying.
            HUB.UniversalReceiver.ReceiveChunkWithAction(part, Last, data, MD5, dataID, ZpracujJSONData);
        }

        public void Zpracuj_SHARED_ORDER(string dataID, int part, bool Last, byte[] data, string MD5, Action<string, string> ZpracujJSONData)
        {
            // The acknowledgement goes out on a pool thread, only when ReceiveChunkWithAction
            // reports Done.
            if (HUB.UniversalReceiver.ReceiveChunkWithAction(part, Last, data, MD5, dataID, ZpracujJSONData) == ChunkReceiverReturnValue.Done)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    HUB.APP_HUB.CLIENT__FOR_HUB__SendBinaryData_OK(dataID, DataType_HUB_TO_CLI.SharedOrder);
                });
            }
        }



        public void Zpracuj_APP_SETTINGS(string dataID, int part, bool Last, byte[] data, string MD5)
        {
            // Partial chunks and any other return value send nothing, and only Done is
            // acknowledged.
            if (HUB.ClientAppSettingsReceiver.ReceiveChunk(part, Last, data, MD5) == ChunkReceiverReturnValue.Done)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    HUB.APP_HUB.CLIENT__FOR_HUB__SendBinaryData_OK(dataID, DataType_HUB_TO_CLI.CLIENTAPP_SETINGS);
                });
            }

        }
        public void Zpracuj_DATAID(string dataID, int part, bool Last, byte[] data, string _MD5)
        {
            // The chunk is handed over without its MD5; _MD5 is used only when
            // StoreAndRemove_DataID stores the file.
            HUB.APP_DOWNLOADER.ReceiveDataIDChunk(dataID, part, Last, data);
            if (HUB.APP_DOWNLOADER.isDone(dataID))
            {
                string appDataDir = EvraDor.Synchronizator.Classes.SG.OS_Konfigurace.getAppDataDirectory();
                // dataID comes from the hub. Path.Combine returns a rooted dataID unchanged, so
                // "C:\\x" yields "C:\\x", which the check below rejects.
                string destFile = System.IO.Path.Combine(appDataDir, dataID);
                // A path outside the app data directory, such as one from "..\\x", returns without
                // calling StoreAndRemove_DataID.
                if (!IsInsideDirectory(appDataDir, destFile))
                {
                    return;
                }
                // dataID may name subfolders. For example, "img\\a.png" needs appDataDir\\img to
                // exist before the file is stored.
                string destDir = Path.GetDirectoryName(destFile);
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                }
                HUB.APP_DOWNLOADER.StoreAndRemove_DataID(dataID, destFile, _MD5);
            }
        }

        /// <summary>
        /// Both paths are normalised with GetFullPath before comparing, and an empty or null
        /// baseDir means the current directory.
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            // The trailing separator keeps a sibling from matching: "C:\\App\\" is not a prefix of
            // "C:\\AppData\\x". It also means the base directory itself returns false.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(path);
            // The comparison is ordinal and ignores case, so "c:\\app\\x" counts as inside
            // "C:\\App".
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }


        /// <summary>
        /// Follows the same flow as Zpracuj_DATAID, including the directory check, and hands MD5 to
        /// StoreAndRemove_DataID.
        /// </summary>
        public void Zpracuj_DATAID2(string dataID, int part, bool Last, byte[] data, string MD5, string MD5Loc)
        {
            HUB.APP_DOWNLOADER.ReceiveDataIDChunk(dataID, part, Last, data);
            if (HUB.APP_DOWNLOADER.isDone(dataID))
            {
                string appDataDir = EvraDor.Synchronizator.Classes.SG.OS_Konfigurace.getAppDataDirectory();
                string destFile = System.IO.Path.Combine(appDataDir, dataID);
                if (!IsInsideDirectory(appDataDir, destFile))
                {
                    return;
                }
                string destDir = Path.GetDirectoryName(destFile);
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                }
                HUB.APP_DOWNLOADER.StoreAndRemove_DataID(dataID, destFile, MD5);

            }
        }

        public async System.Threading.Tasks.Task  HUB_2_CLI_Activate(string sKeyData)
        {
        }

        public async System.Threading.Tasks.Task HUB_2_CLI_Allow(Dictionary<string, bool> fastfiles)
        {
        }

        public async System.Threading.Tasks.Task HUB_2_CLI_DisAllow(string sReason)
        {
        }

        /// <summary>
        /// Completes immediately with no effect; order state from the hub is handled by
        /// HUB__FOR_CLIENT__OrderState.
        /// </summary>
        public Task HUB_2_CLI_OrderState(string sOrderID, OrderState OrderState, string OS_Order_NR)
        {
            return Task.CompletedTask;
        }

        public Task HUB_2_CLI_UpdatearehouseBinary(int part, bool Last, byte[] data, string MD5)
        {
            return Task.CompletedTask;
        }

        public Task HUB_2_CLI_UpdateWarehouse(TransportIntervals tis)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Forwards to HUB__FOR_CLIENT__Dovykryt_Ok, so both message names lead to the same
        /// handling.
        /// </summary>
        public Task HUB_2_CLI_Dovykryt_Ok(string lineID)
        {
            return HUB__FOR_CLIENT__Dovykryt_Ok(lineID);
        }

        #endregion



        #region INTER_METHODS


        /// <summary>
        /// Completes immediately without reading tis.
        /// </summary>
        public Task HUB__FOR_CLIENT__UpdateWarehouse_byEXTID(TransportIntervals_ByEXTID tis)
        {
            return Task.CompletedTask;
        }

        #endregion

        #region SEND_METHODS_CLI_2_HUB

        /// <summary>
        /// All CLIENT__FOR_HUB__ senders share this pattern. A call made while the state is not
        /// Connected is skipped rather than queued. Exceptions from InvokeAsync are caught. Being
        /// async void, the caller cannot await the send or learn whether it succeeded.
        /// </summary>
        public async void CLIENT__FOR_HUB__SendOrderBinary(Guid _GUID_Active, string OrderID, int part, bool Last, byte[] data, string MD5)
        {
            try
            {
                if (_connection.State == HubConnectionState.Connected)
                {
                    await _connection.InvokeAsync("CLIENT__FOR_HUB__SendOrderBinary", _GUID_Active, OrderID, part, Last, data, MD5);
                }
            }
            catch (Exception e)
            {
            }
        }
        public async void CLIENT__FOR_HUB__RequestActivation(Guid _GUID_Active, Guid _GUID_Next, Guid _GUID_Static, string sCode, string sMessage)
        {
            try
            {
                if (_connection.State == HubConnectionState.Connected)
                {
                    await _connection.InvokeAsync("CLIENT__FOR_HUB__RequestActivation", _GUID_Active, _GUID_Next, _GUID_Static, sCode, sMessage);
                }
            }

            catch (Exception e)
            {
            }

        }

        public async void CLIENT__FOR_HUB__Dovykryt(Guid _GUID_Active, string lineid)
        {
            try
            {
                if (_connection.State == HubConnectionState.Connected)
                {
                    // The hub method invoked is named "CLI_2_HUB_Dovykryt", not the name of this
                    // C# method.
                    await _connection.InvokeAsync("CLI_2_HUB_Dovykryt", _GUID_Active, lineid);
                }
            }
            catch (Exception e)
            {
            }
        }

        public async void CLIENT__FOR_HUB__Set_User(Guid _GUID_Active, string USERCODE)
        {
            try
            {
                if (_connection.State == HubConnectionState.Connected)
                {
                    await _connection.InvokeAsync("CLIENT__FOR_HUB__Set_User", _GUID_Active, USERCODE);
                }
            }
            catch (Exception e)
            {
            }
        }

        public async void CLIENT__FOR_HUB__Allowed(Guid _GUID_Active, Guid _GUID_Next, Guid _GUID_Static, string OLDactAppId, string OLDnewAppId, string Hash, string Version, string USERCODE)
        {
            try
            {
                if (_connection.State == HubConnectionState.Connected)
                {
                    await _connection.InvokeAsync("CLIENT__FOR_HUB__Allowed", _GUID_Active, _GUID_Next, _GUID_Static, OLDactAppId, OLDnewAppId, Hash, Version, USERCODE);
                }
            }
            catch (Exception e)
            {
            }
        }

        public async void CLIENT__FOR_HUB__ConnectAsClient(Guid _GUID_Active, string USERCODE, string myAppId)
        {
            try
            {
                if (_connection.State == HubConnectionState.Connected)
                {
                    await _connection.InvokeAsync("CLIENT__FOR_HUB__ConnectAsClient", _GUID_Active, USERCODE, myAppId);
                }
            }
            catch (Exception e)
            {
                // This is the only sender that logs its failures; the message goes to the file log
                // only when logging is enabled.
                PRITENIX.Log.L.LogMessageToFileIfLogEnabled(new LogEntry() { Message = "CLIENT__FOR_HUB__ConnectAsClient " + e.Message });
            }
        }

        public async void CLIENT__FOR_HUB__SendBinaryData_OK(string sDataID, DataType_HUB_TO_CLI _datatype)
        {
            try
            {
                if (_connection.State == HubConnectionState.Connected)
                {
                    await _connection.InvokeAsync("CLIENT__FOR_HUB__SendBinaryData_OK", sDataID, _datatype);
                }
            }
            catch (Exception e)
            {
            }
        }
        public async void CLIENT__FOR_HUB__SendBinaryData(Guid _GUID_Active, string sDataID, int part, bool Last, byte[] data, string MD5, BINARYDATA__CLI_TO_HUB _datatype)
        {
            try
            {
                if (_connection.State == HubConnectionState.Connected)
                {
                    await _connection.InvokeAsync("CLIENT__FOR_HUB__SendBinaryData", _GUID_Active, sDataID, part, Last, data, MD5, _datatype);
                }
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Not async: InvokeAsync is started on a pool thread and not awaited, so this try only
        /// covers the state check and the scheduling. The list is serialised when the pool thread
        /// runs, so callers must not change it afterwards.
        /// </summary>
        public void CLIENT__FOR_HUB__RequestData(Guid _GUID_Active, List<string> dataIDs)
        {
            try
            {
                if (_connection.State == HubConnectionState.Connected)
                {
                    System.Threading.Tasks.Task.Run(() => { return _connection.InvokeAsync("CLIENT__FOR_HUB__RequestData", _GUID_Active, dataIDs); });
                }
            }
            catch (Exception e)
            {
            }
        }



        #endregion



        #region METODY_NEPOUZIVANE_PRO_CLIENT
        /// <summary>
        /// The CLI_2_HUB_ senders identify the client by a string app id instead of the active
        /// GUID, but otherwise follow the same connected-only, catch-all pattern.
        /// </summary>
        public async void CLI_2_HUB_SendOrderBinary(string myAppId, string OrderID, int part, bool Last, byte[] data, string MD5)
        {
            try
            {
                if (_connection.State == HubConnectionState.Connected)
                {
                    await _connection.InvokeAsync("CLI_2_HUB_SendOrderBinary", myAppId, OrderID, part, Last, data, MD5);
                }
            }
            catch (Exception e)
            {
            }
        }

        public async void CLI_2_HUB_Dovykryt(string myAppId, string lineid)
        {
            try
            {
                if (_connection.State == HubConnectionState.Connected)
                {
                    await _connection.InvokeAsync("CLI_2_HUB_Dovykryt", myAppId, lineid);
                }
            }
            catch (Exception e)
            {
            }
        }


        /// <summary>
        /// Sends both app ids and the installation GUID with the activation request.
        /// </summary>
        public async void CLI_2_HUB_RequestActivationV3(string actAppId, string newAppId, Guid _GUID_Instalace, string sCode, string sMessage)
        {
            try
            {
                if (_connection.State == HubConnectionState.Connected)
                {
                    await _connection.InvokeAsync("CLI_2_HUB_RequestActivationV3", actAppId, newAppId, _GUID_Instalace, sCode, sMessage);
                }
            }
            catch (Exception e)
            {
            }
        }

        public async void CLI_2_HUB_AllowedV3(string actAppId, string newAppId, string Hash, string Version, Guid _GUID_Instalation)
        {

        }

        public async void CLI_2_HUB_AllowedNewId(string actAppId, string newAppId, string Hash)
        {

        }

        public async void CLI_2_HUB_Allowed(string AppId, string Hash)
        {
        }

        public async void CLI_2_HUB_ConnectAsClient(string AppId)
        {

        }



        public async void CLI_2_HUB_SendOrder(string myAppId, string order)
        {

        }

        public async void CLI_2_HUB_RequestData(string AppId, List<string> dataIDs)
        {

        }

        public async void CLI_2_HUB_SendBinaryData_OK(string sDataID, DataType_HUB_TO_CLI _datatype)
        {

        }


        #endregion

        #region METHOD_ALL


        /// <summary>
        /// The ping carries no arguments and is sent only while the state is Connected.
        /// </summary>
        public async void ALL__FOR_HUB__Ping()
        {
            try
            {
                if (_connection.State == HubConnectionState.Connected)
                {
                    await _connection.InvokeAsync("ALL__FOR_HUB__Ping");
                }
            }
            catch (Exception e)
            {
            }
        }

        public void ALL__FOR_HUB__Disconnect(string myAppId)
        {
        }

        public void ALL__FOR_HUB__Send(string message)
        {
        }
        public async void ALL_2_HUB_Disconnect(string AppId)
        {
        }


        public async void ALL_2_HUB_Ping()
        {
        }


        public async void ALL_2_HUB_Send(string message)
        {
        }

        #endregion



    }
}
