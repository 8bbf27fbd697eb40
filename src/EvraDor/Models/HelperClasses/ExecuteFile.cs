/*
 * Opens documents and other files with the operating system's default handler, after building them
 * or copying them into a temporary place. GetPDF renders a sales order into PDF bytes. The
 * resource and path variants copy a file into the app data tmp folder once and reuse that copy on
 * later calls. TryOpenFile writes bytes to the system temp folder and records the path in
 * TempFiles, and CleanUpTempFiles later deletes what it can. Errors in the open methods are shown
 * in a message box, while GetFileFromResourceAsFORMAT returns an empty string instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using EvraDor.E;
using static EvraDor.Synchronizator.Classes.SG;
using EvraDor.Synchronizator.Models;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using Application = System.Windows.Application;

namespace EvraDor.Models.HelperClasses;

public static class ExecuteFile
{
    /// <summary>
    /// Paths written by TryOpenFile, kept here until CleanUpTempFiles deletes them.
    /// </summary>
    private static List<string> TempFiles = new();

    /// <summary>
    /// The document comes from OrdersPDF.start for the order and is rendered with CMYK colour into
    /// an in-memory PDF.
    /// </summary>
    public static byte[] GetPDF(eis_salesorder orderd)
    {
        byte[] FileChunks = null;

        OrdersPDF ordersPdf = new();
        var document = ordersPdf.start(orderd);
        // Initialize renderer and output device
        document.UseCmykColor = true;
        var pdfRenderer = new PdfDocumentRenderer(true);
        pdfRenderer.Document = document;

        pdfRenderer.RenderDocument();

        using (var stream = new MemoryStream())
        {
            pdfRenderer.Save(stream, true);
            FileChunks = stream.ToArray();
        }

        return FileChunks;
    }


    private static string GetTempFile(string fileExtension)
    {
        // A fresh GUID as the name keeps each call from overwriting an earlier temp file.
        return GetTempFile(Guid.NewGuid().ToString(), fileExtension);
    }

    private static string GetTempFile(string sName, string fileExtension)
    {
        // Example: name "report" with extension "pdf" gives report.pdf in the system temp folder.
        return Path.Combine(Path.GetTempPath(), string.Format("{0}.{1}", sName, fileExtension));
    }


    /// <summary>
    /// Hands the path or URL to the platform's opener: shell execution on Windows, xdg-open on
    /// Linux, open on macOS. On any other platform nothing happens.
    /// </summary>
    public static void OpenBrowser(string url)
    {
        if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform
                .Windows))
        {
            var psi = new ProcessStartInfo(url) { UseShellExecute = true };
            Process.Start(psi);
        }
        else if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices
                     .OSPlatform.Linux))
        {
            Process.Start("xdg-open", url);
        }
        else if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices
                     .OSPlatform.OSX))
        {
            Process.Start("open", url);
        }
    }

    /// <summary>
    /// Otevře soubor dodaný s programem (statický zdroj, ObjectType.StaticZDROJ): prostředek WPF AppData/&lt;DATAID&gt;,
    /// DATAID je jméno souboru v cestě z G.U.DATA_ID_TO_FilePath. Zkopíruje jej do tmp s příponou formátu a otevře.
    /// </summary>
    public static void OpenFileFromResourceAsFORMAT(string DATAID_Soubor, FileType filetype)
    {
        try
        {
            // The tmp copy is named after the file name part plus the format extension. It is
            // extracted only once, and later calls reuse it.
            var sNewFilePath = FileNameAndDirectory(DATAID_Soubor, filetype);
            if (!File.Exists(sNewFilePath))
            {
                // Only the file name part of the argument is used to find the resource under
                // AppData.
                var resourceInfo = Application.GetResourceStream(new Uri("pack://application:,,,/AppData/" + new FileInfo(DATAID_Soubor).Name));
                // ... Write it to a byte string.
                using (var stream = resourceInfo.Stream)
                    File.WriteAllBytes(sNewFilePath, ReadFully(stream));
            }

            OpenBrowser(sNewFilePath);
        }
        catch (Exception exc)
        {
            MessageBox.Show(exc.Message);
        }
    }

    /// <summary>
    /// Unlike the method above, this one treats DATAID_Soubor itself as a full resource URI. On any
    /// failure it returns an empty string instead of a path.
    /// </summary>
    public static string GetFileFromResourceAsFORMAT(string DATAID_Soubor, FileType filetype)
    {
        try
        {
            var sNewFilePath = FileNameAndDirectory(DATAID_Soubor, filetype);
            if (!File.Exists(sNewFilePath))
            {
                var resourceInfo = Application.GetResourceStream(new Uri(DATAID_Soubor));
                // ... Write it to a byte string.
                using (var stream = resourceInfo.Stream)
                    File.WriteAllBytes(sNewFilePath, ReadFully(stream));
            }

            return sNewFilePath;
        }
        catch
        {
        }

        return "";
    }

    private static byte[] ReadFully(Stream input)
    {
        // Copies the stream in 16 KiB blocks until Read returns 0, and returns all the bytes read.
        var buffer = new byte[16 * 1024];
        using (var ms = new MemoryStream())
        {
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                ms.Write(buffer, 0, read);
            return ms.ToArray();
        }
    }

    /// <summary>
    /// Example: a path ending in abc123 with FileType.PDF gives tmp/abc123.pdf under the app data
    /// directory. Types not listed also get .pdf. Different sources with the same file name map to
    /// the same tmp file.
    /// </summary>
    private static string FileNameAndDirectory(string sDataID, FileType filetype)
    {
        var sLocalDirectory = Path.Combine(OS_Konfigurace.getAppDataDirectory(), "tmp");
        if (!Directory.Exists(sLocalDirectory))
            Directory.CreateDirectory(sLocalDirectory);

        var sNewFile = new FileInfo(sDataID).Name;
        switch (filetype)
        {
            case FileType.JPG:
                sNewFile += ".jpg";
                break;
            case FileType.PDF:
                sNewFile += ".pdf";
                break;
            case FileType.GIF:
                sNewFile += ".gif";
                break;
            default:
                sNewFile += ".pdf";
                break;
        }

        return Path.Combine(sLocalDirectory, sNewFile);
    }


    public static void OpenFileDataIdPAthInWebBrowserAsFORMAT(string DATAID_Soubor, FileType filetype)
    {
        // A null or empty path, or one that names no existing file, is ignored without any
        // message.
        if (!Equals(DATAID_Soubor, null) && DATAID_Soubor.Length > 0)
            try
            {
                if (File.Exists(DATAID_Soubor))
                {
                    var sNewFilePath = FileNameAndDirectory(DATAID_Soubor, filetype);

                    // An existing copy is reused even if the source file has changed since.
                    if (!File.Exists(sNewFilePath))
                        File.Copy(DATAID_Soubor, sNewFilePath);

                    OpenBrowser(sNewFilePath);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
    }

    public static void TryOpenFile(string filename, string extension, byte[] filecontent)
    {
        var tempFilePath = GetTempFile(filename, extension);
        // Any existing temp file with the same name and extension is overwritten.
        File.WriteAllBytes(tempFilePath, filecontent);
        TempFiles.Add(tempFilePath);

        if (File.Exists(tempFilePath)) OpenBrowser(tempFilePath);
    }

    public static void CleanUpTempFiles()
    {
        // After a successful delete the item is removed and i is stepped back, so the next
        // element, which has moved into slot i, is not skipped. Paths that fail to delete stay
        // listed for a later call.
        for (var i = 0; i < TempFiles.Count; i++)
        {
            var filepath = TempFiles[i];
            try
            {
                File.Delete(filepath);

                TempFiles.RemoveAt(i);
                i--;
            }
            catch (Exception exc)
            {
            }
        }
    }
}
