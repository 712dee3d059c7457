// Stand-in for the phone's platform (the Android/iOS head): its picture gallery.
using System;
using System.IO;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.Media;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// The user picks the next picture the host handed (PhonePlatform.HandPicture), or a blank one.
    /// </summary>
    internal sealed class MediaService : IMediaService
    {
        public Task<StreamImageSource> PickPictureAsync()
        {
            var picture = PhonePlatform.NextPicture();
            Console.WriteLine($"[gallery] {picture.Length} bytes");
            return Task.FromResult((StreamImageSource)ImageSource.FromStream(() => new MemoryStream(picture)));
        }
    }
}
