using System.Runtime.CompilerServices;
using System.Text;
using EvraDor.E;
using EvraDor.HUB;
using MelriRex.HUB;
using PRITENIX;
using Xunit;

namespace EvraDor.Tests
{
    /// <summary>
    /// Příjem zpráv od HUBu po částech: skládání, kontrola MD5, další zpráva po dokončené a uložení souboru DATAID.
    /// </summary>
    public class HubTests
    {
        /// <summary>Rozdělí zprávu na části dané velikosti, jak je posílá HUB (0..N-1, poslední s příznakem Last).</summary>
        static List<byte[]> Casti(byte[] data, int velikost) => data.Chunk(velikost).ToList();

        /// <summary>
        /// Every part carries the same MD5 and is numbered 0..N-1; only the final one has last set,
        /// which is when the receiver checks the hash of the whole message.
        /// </summary>
        static ChunkReceiverReturnValue[] Posli(List<byte[]> casti, string md5, Func<int, bool, byte[], string, ChunkReceiverReturnValue> prijmi)
            => casti.Select((c, i) => prijmi(i, i == casti.Count - 1, c, md5)).ToArray();

        [Fact]
        public void UniversalReceiver_ReassemblesParts_RefusesWrongMd5_AndTakesNextMessageWhole()
        {
            var prijimac = new FromHub_UniversalReceiver();
            var prijato = new List<string>();
            Func<int, bool, byte[], string, ChunkReceiverReturnValue> prijmi = (part, last, c, md5) => prijimac.ReceiveChunkWithAction(part, last, c, md5, "id", (id, json) => prijato.Add(json));

            string kratka = "{\"ORDERS\":[]}";
            byte[] zip1 = U.Zip(kratka);
            // The whole ZIP as a single part (index 0, last) is finished at once, so the result is
            // Done.
            Assert.Equal(ChunkReceiverReturnValue.Done, Posli(Casti(zip1, zip1.Length), U.ByteArrayToMD5(zip1), prijmi).Single());

            // další zpráva má víc částí než dokončená: musí se přijmout celá (LastIndex dokončené zprávy neplatí)
            string dlouha = "{\"ORDERS\":[" + string.Join(",", Enumerable.Range(0, 300).Select(i => "{\"Name\":\"" + Guid.NewGuid() + "\"}")) + "]}";
            byte[] zip2 = U.Zip(dlouha);
            // A part size of Length/3+1 always gives three parts; for 3000 bytes that is 1001 +
            // 1001 + 998.
            var casti = Casti(zip2, zip2.Length / 3 + 1);
            Assert.Equal(3, casti.Count);
            // The MD5 belongs to the first message, so the last part fails the check: nothing is
            // returned as Done and no JSON is handed on.
            Assert.All(Posli(casti, U.ByteArrayToMD5(zip1), prijmi), r => Assert.Equal(ChunkReceiverReturnValue.NotAll, r));
            Assert.Equal(new[] { kratka }, prijato);

            // The same parts resent with the right hash are accepted from index 0; only the last
            // part yields Done.
            var vysledky = Posli(casti, U.ByteArrayToMD5(zip2), prijmi);
            Assert.Equal(new[] { ChunkReceiverReturnValue.NotAll, ChunkReceiverReturnValue.NotAll, ChunkReceiverReturnValue.Done }, vysledky);
            Assert.Equal(new[] { kratka, dlouha }, prijato);

            // zprávu, kterou nelze rozbalit, přijímač zapíše do logu (bez potvrzení ji HUB pošle znovu)
            TestApp.Start();
            // The hash matches these bytes, so the failure happens when unpacking, not at the MD5
            // check.
            byte[] poskozena = Encoding.UTF8.GetBytes("není gzip");
            Assert.Equal(1, TestApp.LoggedDuring("Nelze zpracovat zprávu id", () =>
                Assert.Equal(ChunkReceiverReturnValue.NotAll, prijmi(0, true, poskozena, U.ByteArrayToMD5(poskozena)))));
        }

        [Fact]
        public async Task DataIdFile_FromHub_LandsAt_DATA_ID_TO_FilePath()
        {
            TestApp.Start();
            // konstruktor HUB_Instance zakládá DispatcherTimer (WPF na Linuxu neběží); příjem dat instanci nepoužívá
            var hub = (HUB_Instance)RuntimeHelpers.GetUninitializedObject(typeof(HUB_Instance));
            string dataID = "obrazky/" + Guid.NewGuid().ToString("N") + ".jpg";
            // 50,000 bytes in 16 KiB parts make four parts: 3 × 16384 = 49152, and the last holds
            // 848.
            byte[] data = Enumerable.Range(0, 50_000).Select(i => (byte)(i * 7)).ToArray();
            var casti = Casti(data, 16 * 1024);

            // The first round uses a hash that does not match the data, so nothing may be stored;
            // the second round uses the right one.
            foreach (string md5 in new[] { U.ByteArrayToMD5(data.Reverse().ToArray()), U.ByteArrayToMD5(data) })
            {
                for (int i = 0; i < casti.Count; i++)
                {
                    await hub.HUB__FOR_CLIENT__SendBinaryData(dataID, i, i == casti.Count - 1, casti[i], md5, DataType_HUB_TO_CLI.DATAID);
                }
                EvraDor.G.U.DATA_ID_TO_FilePath(ObjectType.Product, dataID, out bool exists, out string path);
                Assert.Equal(md5 == U.ByteArrayToMD5(data), exists);
                if (exists)
                {
                    Assert.Equal(data, File.ReadAllBytes(path));
                }
            }
        }
    }
}
