/*
 * Writes text to files. WriteTextToFileAsync first turns the path into a platform-style absolute
 * path through NormalizePath and then ResolvePath. It then serializes writers per path through
 * AsyncAwaiter and runs the blocking write on CoreDI.TaskManager.
 */
using EvraDor.DI;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace EvraDor
{
    public class BaseFileManager : IFileManager
    {
        public async Task WriteTextToFileAsync(string text, string path, bool append = false)
        {
            // Normalizing before resolving makes "a/b.txt" and "a\b.txt" give the same full path,
            // and therefore the same lock key.
            path = NormalizePath(path);
            path = ResolvePath(path);
            //Acquire an asynchronous lock on the filepath, to prevent simultanous writes onto the same file
            await AsyncAwaiter.AwaitAsync("BaseFileManager" + path, async () =>
            {
                await CoreDI.TaskManager.Run(() =>
                {
                    // FileMode.Create truncates an existing file. FileMode.Append writes at its
                    // end, creating the file if it is missing.
                    using (TextWriter writer = new StreamWriter(File.Open(path, append ? FileMode.Append : FileMode.Create)))
                    {
                        writer.Write(text);
                    }
                });
            });
        }

        public string NormalizePath(string path)
        {
            // On Windows, forward slashes become backslashes; elsewhere the reverse. A null path
            // stays null through ?., and Path.GetFullPath then throws on it.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                return path?.Replace('/', '\\').Trim();
            else
                return path?.Replace('\\', '/').Trim();
        }

        public string ResolvePath(string path)
        {
            return Path.GetFullPath(path);
        }
    }
}
