/*
 * Rebuilds one message from numbered byte chunks that arrive one at a time. Chunks go into a
 * concurrent dictionary keyed by index. The chunk flagged as last fixes the final index, and
 * isDone reports completion once the count reaches that index plus one. The chunks are then joined
 * in index order and passed to U.Unzip for the text and to U.ByteArrayToMD5 for a value compared
 * with the sender's sMD5. Only on a match does the callback run, with the data ID and text.
 */
using MelriRex.HUB;
using System.Collections.Concurrent;
using System.Linq;

namespace PRITENIX
{

    public class FromHub_UniversalReceiver
    {
        /// <summary>
        /// -1 means the last chunk has not arrived yet, which keeps isDone false.
        /// </summary>
        private int LastIndex { get; set; } = -1;
        private ConcurrentDictionary<int, byte[]> ReceivedDataChunks { get; set; } = new ConcurrentDictionary<int, byte[]>();

        protected object myLock = new object();


        private int ChunksCounter { get; set; }


        public ChunkReceiverReturnValue ReceiveChunkWithAction(int iPart, bool bLast, byte[] data, string sMD5, string dataID, System.Action<string, string> akce)
        {
            // Chunks may arrive in any order; the last one can come before earlier ones, and
            // completion is still judged by count.
            if (bLast) LastIndex = iPart;

            // TryAdd keeps the first chunk stored under an index, so a repeated index is ignored
            // and does not raise the count.
            ReceivedDataChunks.TryAdd(iPart, data);

            ChunksCounter = ReceivedDataChunks.Count();

            if (isDone())
            {
                try
                {
                    // DECOMPRESS_MESSAGE clears the chunks and resets LastIndex before decoding,
                    // so a bad checksum or a failure after joining leaves the receiver empty for
                    // the next message.
                    var message = DECOMPRESS_MESSAGE(out string MD5);
                    if (MD5 == sMD5)
                    {
                        akce(dataID, message);
                        ReceivedDataChunks.Clear();
                        return ChunkReceiverReturnValue.Done;
                    }
                    else
                    {
                        System.Diagnostics.Debugger.Break();
                        ReceivedDataChunks.Clear();
                    }
                }
                catch (System.Exception ex)
                {
                    // Exceptions are logged rather than rethrown, and the caller receives NotAll.
                    Log.L.LogMessageToFileIfLogEnabled(new Log.LogEntry { Function = "ReceiveChunkWithAction", Message = "Nelze zpracovat zprávu " + dataID + ": " + ex.Message });
                }
            }

            return ChunkReceiverReturnValue.NotAll;

        }



        private string DECOMPRESS_MESSAGE(out string MD5)
        {
            // Size assumes every chunk except the last has chunk 0's length: chunks of 1000, 1000
            // and 300 bytes give 2 × 1000 + 300 = 2300 bytes.
            int ValidDataBytes = (ReceivedDataChunks.Count() - 1) * ReceivedDataChunks[0].Length;
            int LastChunkCount = ReceivedDataChunks[LastIndex].Length;
            byte[] receivedBytes = new byte[ValidDataBytes + LastChunkCount];
            int _offset = 0;
            // Copies by index 0..Count-1, relying on the keys being exactly those indices so the
            // bytes are laid out in send order.
            for (int i = 0; i < ReceivedDataChunks.Count(); i++)
            {
                System.Buffer.BlockCopy(ReceivedDataChunks[i], 0, receivedBytes, _offset, ReceivedDataChunks[i].Length);
                _offset += ReceivedDataChunks[i].Length;
            }

            ReceivedDataChunks.Clear();
            LastIndex = -1;

            string message = U.Unzip(receivedBytes);
            // The checksum is taken over the joined raw bytes, not over the decoded message text.
            MD5 = U.ByteArrayToMD5(receivedBytes);
            return message;


        }

        public bool isDone()
        {

            // For example, a last chunk with index 2 makes this true only once three distinct
            // chunks are stored.
            return (LastIndex >= 0) && LastIndex + 1 == ReceivedDataChunks.Count();
        }

    }
}
