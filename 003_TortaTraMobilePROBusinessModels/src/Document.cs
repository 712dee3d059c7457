/*
 * Describes one document by name, KortId, path, extension and two type strings.
 */
using System;

namespace TortaTra.Mobile.PRO.Business.Models
{
    public class Document
    {
        public string Name { get; set; }
        public int KortId { get; set; }
        public string Path { get; set; }
        public string FileExtension { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Nullable, so a document can exist with no revision date.
        /// </summary>
        public DateTime? RevisionDate { get; set; }
        public string DocumentType { get; set; }
    }
}
