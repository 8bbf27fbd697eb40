using System.Collections.Concurrent;

namespace EvraDor
{
    /// <summary>
    /// Práce se soubory (implementuje BaseFileManager).
    /// </summary>
    public interface IFileManager
    {
        Task WriteTextToFileAsync(string text, string path, bool append = false);
        string NormalizePath(string path);
        string ResolvePath(string path);
    }

    /// <summary>
    /// Asynchronní zámek podle klíče: úlohy se stejným klíčem běží po jedné.
    /// </summary>
    public static class AsyncAwaiter
    {
        static readonly ConcurrentDictionary<string, SemaphoreSlim> Semaphores = new ConcurrentDictionary<string, SemaphoreSlim>();

        public static async Task AwaitAsync(string key, Func<Task> task)
        {
            var semaphore = Semaphores.GetOrAdd(key, k => new SemaphoreSlim(1, 1));
            await semaphore.WaitAsync();
            try { await task(); }
            finally { semaphore.Release(); }
        }
    }
}

namespace EvraDor.DI
{
    /// <summary>
    /// Služby jádra (spouštění úloh na pozadí).
    /// </summary>
    public static class CoreDI
    {
        public static TaskManager TaskManager { get; } = new TaskManager();
    }

    public class TaskManager
    {
        public Task Run(Action action) => Task.Run(action);
    }
}
