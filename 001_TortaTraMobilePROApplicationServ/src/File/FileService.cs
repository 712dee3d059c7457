/*
 * Maps a file extension with its leading dot to a MIME type, matching case-insensitively and
 * falling back to a wildcard type.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.File;
using System;

namespace TortaTra.Mobile.PRO.Application.Services.File
{
    public class FileService : IFileService
    {
        public string GetMimeTypeByFileType(string fileExtension)
        {
#pragma warning disable CA1308 // Normalize strings to uppercase
            // Lowercasing lets ".PDF" match ".pdf". A null extension throws here.
            switch (fileExtension.ToLower())
#pragma warning restore CA1308 // Normalize strings to uppercase
            {
                case ".doc":
                case ".docx":
                    return "application/msword";
                case ".pdf":
                    return "application/pdf";
                case ".xls":
                case ".xlsx":
                    return "application/vnd.ms-excel";
                case ".jpg":
                case ".jpeg":
                case ".png":
                    return "image/jpeg";
                // Unknown extensions fall through to this case, as do extensions without a dot,
                // such as "pdf".
                default:
                    return "*/*";
            }
        }
    }
}
