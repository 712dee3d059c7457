/*
 * Describes one part of a multipart body: either an object sent as JSON text or a raw stream. Each
 * constructor sets the matching RequestBodyType, and RequestService's BuildHttpContent switches on
 * that value.
 */
using TortaTra.Mobile.PRO.Data.External.Enums;
using System;
using System.IO;

namespace TortaTra.Mobile.PRO.Data.External.Models
{
    public class PostObject
    {
        public object Content { get; set; }

        public Stream Stream { get; set; }

        public RequestBodyType RequestBodyType { get; set; }

        public PostObject(object content)
        {
            Content = content;
            RequestBodyType = RequestBodyType.String;
        }

        public PostObject(Stream stream)
        {
            Stream = stream;
            RequestBodyType = RequestBodyType.Stream;
        }
    }
}
