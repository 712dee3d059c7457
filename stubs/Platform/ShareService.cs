// Stand-in for the phone's platform (the Android/iOS head): its share sheet and mail app.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.Sharing;
using TortaTra.Mobile.PRO.Business.Models;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// Saves what is shared under its file name in the app's Shared folder, as the phone does
    /// before handing it on, and keeps the file in PhonePlatform.Shared.
    /// </summary>
    internal sealed class ShareService : IShareService
    {
        private static readonly HttpClient Http = new HttpClient();

        public Task ShareImageAsync(Picture picture) => ShareImageAsync(picture.ImageUrl, picture.Name);

        public async Task ShareImageAsync(Uri imageUrl, string fileName) =>
            Share("share", fileName, await Http.GetByteArrayAsync(imageUrl));

        public Task ShareImageAsync(string filePath, string fileName)
        {
            Share("share", fileName, File.ReadAllBytes(filePath));
            return Task.CompletedTask;
        }

        public async Task ShareImageAsync(StreamImageSource imageSource, string fileName)
        {
            using (var stream = await imageSource.Stream(CancellationToken.None))
            using (var copy = new MemoryStream())
            {
                await stream.CopyToAsync(copy);
                Share("share", fileName, copy.ToArray());
            }
        }

        /// <summary>
        /// The document goes to the mail app as an attachment; true once the mail app has it.
        /// </summary>
        public async Task<bool> EmailDocumentAsync(Uri documentUri, string fileExtension, string documentName)
        {
            Share("mail", documentName + fileExtension, await Http.GetByteArrayAsync(documentUri));
            return true;
        }

        private static void Share(string how, string fileName, byte[] content)
        {
            var folder = Path.Combine(PhonePlatform.AppDataFolder, "Shared");
            Directory.CreateDirectory(folder);
            var filePath = Path.Combine(folder, fileName);
            File.WriteAllBytes(filePath, content);
            Console.WriteLine($"[{how}] {filePath}");

            lock (PhonePlatform.SharedList)
            {
                PhonePlatform.SharedList.Add(filePath);
            }
        }
    }
}
