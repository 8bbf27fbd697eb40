using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;
using System.IO;
using System.Reflection;

namespace EvraDor.G
{
    /// <summary>
    /// Objednávky: obrázky pro PDF objednávky (OrdersPDF).
    /// </summary>
    public static partial class U
    {
        /// <summary>
        /// Obsah prostředku vloženého do sestavení (manifest resource, např. "EvraDor.AppData.&lt;DATAID&gt;"); null, když v sestavení není.
        /// </summary>
        public static byte[] LoadImage(string resource)
        {
            using Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource);
            if (stream == null)
            {
                return null;
            }
            using MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);
            return ms.ToArray();
        }

        /// <summary>
        /// Obrázek z bajtů (PNG, JPG…) pro MigraDocCore AddImage. MigraDocCore čte obrázky přes ImageSource.ImageSourceImpl,
        /// při prvním použití se nastaví implementace ImageSharp z PdfSharpCore.
        /// </summary>
        public static ImageSource.IImageSource MigraDocFilenameFromByteArray(byte[] image)
        {
            ImageSource.ImageSourceImpl ??= new ImageSharpImageSource<Rgba32>();
            return ImageSource.FromBinary(PRITENIX.U.ByteArrayToMD5(image), () => image);
        }
    }
}
