/*
 * Reads the content of a Xamarin.Forms StreamImageSource by invoking its Stream delegate with the
 * cancellation token. One method copies the stream into a byte array and the other hands it back.
 * Both return null when the source has no delegate or the delegate yields no stream.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Extensions
{
    public static class ImageSourceExtensions
    {
        public static async Task<byte[]> ToBytesAsync(this StreamImageSource imageSource,
                                                    CancellationToken cancellationToken = default(CancellationToken))
        {
            if (imageSource.Stream != null)
            {
                Stream stream = await imageSource.Stream(cancellationToken);

                if (stream == null)
                {
                    return null;
                }

                using (MemoryStream ms = new MemoryStream())
                {
                    // The copy is synchronous after the awaited open; the token only reaches the
                    // delegate.
                    stream.CopyTo(ms);
                    return ms.ToArray();
                }
            }
            return null;
        }

        public static async Task<Stream> ToStreamAsync(this StreamImageSource imageSource,
                                                    CancellationToken cancellationToken = default(CancellationToken))
        {
            if (imageSource.Stream != null)
            {
                Stream stream = await imageSource.Stream(cancellationToken);

                if (stream == null)
                {
                    return null;
                }

                return stream;
            }
            return null;
        }
    }
}
