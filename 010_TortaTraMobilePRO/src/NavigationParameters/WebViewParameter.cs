/*
 * Holds a header, a URL string, a share Uri and a nullable DocumentType; IsShareEnabled and
 * IsEmailEnabled start false, while DisplayNavigation starts true.
 */
using System;
using TortaTra.Mobile.PRO.Core.Enums;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class WebViewParameter
    {
        public string Header { get; set; }
        public string Url { get; set; }
        public Uri ShareUri { get; set; }

        public DocumentType? DocumentType { get; set; }
        public bool IsShareEnabled { get; set; }
        public bool IsEmailEnabled { get; set; }
        public bool DisplayNavigation { get; set; } = true;
    }
}
