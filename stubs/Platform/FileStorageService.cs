// Stand-in for the phone's platform (the Android/iOS head): the app's files.
using System;
using System.IO;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.Storage;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.DependencyResolution;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// The files shipped with the app (in PhonePlatform.PackageFolder), the local database
    /// in PhonePlatform.AppDataFolder, and downloaded files handed to a viewer app.
    /// </summary>
    internal sealed class FileStorageService : IFileStorageService
    {
        /// <summary>
        /// Read at once: DependencyResolver waits on this at startup, on the main thread.
        /// </summary>
        public Task<string> ReadAsStringAsync(string fileName) =>
            Task.FromResult(File.ReadAllText(Path.Combine(PhonePlatform.PackageFolder, fileName)));

        /// <summary>
        /// The database file lives in the app's data folder; the data layer creates and migrates it.
        /// </summary>
        public Task RegisterDatabaseAsync(string databaseName)
        {
            Directory.CreateDirectory(PhonePlatform.AppDataFolder);
            return DependencyResolver.Resolve<IDataService>().RegisterDatabaseAsync(Path.Combine(PhonePlatform.AppDataFolder, databaseName));
        }

        /// <summary>
        /// The phone hands the file to the app that views its type; here it joins the opened links.
        /// </summary>
        public Task OpenFileExternalAsync(string filePath)
        {
            Device.OpenUri(new Uri(Path.GetFullPath(filePath)));
            return Task.CompletedTask;
        }
    }
}
