using MelriRex.HUB;
using System;
using System.Collections.Generic;
using System.IO;

namespace EvraDor.HUB
{
    /// <summary>
    /// Skládá zprávu, kterou HUB posílá po částech 0..N-1 (poslední má příznak Last),
    /// kontroluje MD5 celé zprávy (malá hexa písmena) a teprve souhlasnou zprávu předá ke zpracování.
    /// </summary>
    public abstract class FromHub_ChunkReceiver
    {
        readonly object _lock = new object();
        readonly Dictionary<int, byte[]> _casti = new Dictionary<int, byte[]>();
        int _posledni = -1;

        /// <summary>
        /// Zpracuje celou zprávu se souhlasným MD5; false = zprávu nelze použít.
        /// </summary>
        protected abstract bool Zpracuj(byte[] zprava);

        /// <summary>
        /// Přijme jednu část. Done vrací až po složení celé zprávy, souhlasném MD5 a jejím zpracování;
        /// jinak NotAll (zprávu se špatným MD5 odmítne a zahodí, HUB ji bez potvrzení pošle znovu).
        /// </summary>
        public ChunkReceiverReturnValue ReceiveChunk(int part, bool Last, byte[] data, string MD5)
        {
            byte[] zprava;
            lock (_lock)
            {
                if (part < 0 || data == null)
                {
                    return ChunkReceiverReturnValue.NotAll;
                }
                if (_casti.ContainsKey(part))
                {
                    // část už máme: HUB posílá zprávu znovu od začátku
                    _casti.Clear();
                    _posledni = -1;
                }
                _casti[part] = data;
                if (Last)
                {
                    _posledni = part;
                }
                if (_posledni < 0 || _casti.Count < _posledni + 1)
                {
                    return ChunkReceiverReturnValue.NotAll;
                }

                using (var ms = new MemoryStream())
                {
                    for (int i = 0; i <= _posledni; i++)
                    {
                        if (!_casti.TryGetValue(i, out byte[] cast))
                        {
                            return ChunkReceiverReturnValue.NotAll;
                        }
                        ms.Write(cast, 0, cast.Length);
                    }
                    zprava = ms.ToArray();
                }
                _casti.Clear();
                _posledni = -1;
            }

            if (!string.Equals(PRITENIX.U.ByteArrayToMD5(zprava), MD5, StringComparison.OrdinalIgnoreCase))
            {
                PRITENIX.Log.L.LogMessageToFileIfLogEnabled(new PRITENIX.Log.LogEntry { Message = GetType().Name + ": zpráva odmítnuta, nesouhlasí MD5" });
                return ChunkReceiverReturnValue.NotAll;
            }

            try
            {
                return Zpracuj(zprava) ? ChunkReceiverReturnValue.Done : ChunkReceiverReturnValue.NotAll;
            }
            catch (Exception e)
            {
                PRITENIX.Log.L.LogMessageToFileIfLogEnabled(new PRITENIX.Log.LogEntry { Message = GetType().Name + ": " + e.Message });
                return ChunkReceiverReturnValue.NotAll;
            }
        }
    }
}
