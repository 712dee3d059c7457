/*
 * Selects how a PostObject part is sent: JSON text or raw stream.
 */
using System;

namespace TortaTra.Mobile.PRO.Data.External.Enums
{
    public enum RequestBodyType
    {
        String = 0,

        Stream = 1
    }
}
