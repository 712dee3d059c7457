using TortaTra.Mobile.PRO.Business.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Application.Interfaces.Sharing
{
    /// <summary>
    /// Hands pictures and documents to the device's share sheet and mail app.
    /// </summary>
    public interface IShareService
    {
        Task ShareImageAsync(Picture picture);
        Task ShareImageAsync(Uri imageUrl, string fileName);
        Task ShareImageAsync(string filePath, string fileName);
        Task ShareImageAsync(StreamImageSource imageSource, string fileName);
        Task<bool> EmailDocumentAsync(Uri documentUri, string fileExtension, string documentName);
    }
}
