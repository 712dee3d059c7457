// Stand-in for the phone's platform (the Android/iOS head): its camera.
using System;
using System.IO;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.Camera;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// Takes the next picture the host handed (PhonePlatform.HandPicture), or a blank one, and
    /// saves it under the name asked in the app's Pictures folder, as the phone's camera does.
    /// </summary>
    internal sealed class CameraService : ICameraService
    {
        public Task<ImageInfo> TakePictureAsync(string imageName = null)
        {
            var folder = Path.Combine(PhonePlatform.AppDataFolder, "Pictures");
            Directory.CreateDirectory(folder);
            var filePath = Path.Combine(folder, imageName ?? $"IMG_{DateTime.Now:yyyyMMdd_HHmmss}.jpg");
            File.WriteAllBytes(filePath, PhonePlatform.NextPicture());
            Console.WriteLine($"[camera] {filePath}");

            return Task.FromResult(new ImageInfo { FilePath = filePath, ImageSource = ImageSource.FromFile(filePath) });
        }
    }
}
