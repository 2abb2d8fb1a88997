/*
 * Branch request whose only factory copies a token and a client version string into BaseEntity's
 * fields.
 */
using EntityDroid;
using EntityDroid.Util;
using Newtonsoft.Json.Linq;
using System;

namespace ApiDroid.Requests
{
    public class FilialRequest : BaseEntity
    {
        public static FilialRequest fillForWeb(Guid token, string versionDroid) => new FilialRequest
        {
            Token = token,
            DroidVersion = versionDroid
        };
    }
}
