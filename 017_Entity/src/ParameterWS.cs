/*
 * Carries the identifiers and client details sent with a web service call. Every constructor
 * chains down to the parameterless one, which empties all fields, and the overloads then set token
 * and version before adding their own fields.
 */
using System;
using Util.Extensions;

namespace Entity
{
    public class ParameterWS
    {
        public Guid User__Ide { get; set; }
        public Guid Vendedor__Ide { get; set; }
        public string MibeVioVersion { get; set; }
        public string MachineName { get; set; }
        public string MachineMac { get; set; }
        public Guid Token { get; set; }
        public string DroidVersion { get; set; }

        public ParameterWS()
        {
            User__Ide = Guid.Empty;
            Vendedor__Ide = Guid.Empty;
            MibeVioVersion = 
            MachineName = 
            MachineMac = string.Empty;
            Token = Guid.Empty;
            this.DroidVersion = string.Empty;
        }

        /// <summary>
        /// The other overloads chain here after the field-clearing constructor, so any field they
        /// don't set stays Guid.Empty or an empty string.
        /// </summary>
        public ParameterWS(Guid token, string droidVersion) : this()
        {
            this.Token = token;
            this.DroidVersion = droidVersion;
        }

        /// <summary>
        /// The three-argument overload takes mibevioVersion. The four-argument one takes mac and
        /// hostName, so positional string arguments must match the overload chosen.
        /// </summary>
        public ParameterWS(Guid token, string droidVersion, string mibevioVersion) : this(token, droidVersion) { this.MibeVioVersion = mibevioVersion; }
        public ParameterWS(Guid token, string droidVersion, string mibevioVersion, string mac, string hostName) : this(token, droidVersion)
        {
            this.MibeVioVersion = mibevioVersion;
            this.MachineMac = mac;
            this.MachineName = hostName;
        }
        /// <summary>
        /// With four arguments the last two bind to mac and hostName, so new ParameterWS(t, v, a,
        /// b) leaves MibeVioVersion empty and stores a as MachineMac.
        /// </summary>
        public ParameterWS(Guid token, string droidVersion, string mac, string hostName) : this(token, droidVersion)
        {
            this.MachineMac = mac;
            this.MachineName = hostName;
        }
    }
}
