// Stand-in for the phone's platform (the Android/iOS head): the app's private storage.
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// The app's own storage that Xamarin.Forms keeps its image cache in: files under
    /// PhonePlatform.AppDataFolder.
    /// </summary>
    internal sealed class AppStorage : IIsolatedStorageFile
    {
        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) =>
            Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));

        private static string Full(string path) => Path.Combine(PhonePlatform.AppDataFolder, path);
    }
}
