/*
 * Holds a per-Filial SIEG auth key with its expiry. The two key factories differ only in how long
 * the key is treated as valid.
 */
using System;

namespace Entity.Configs
{
    public class SiegAuthConfig : BaseConfig<SiegAuthConfig>
    {
        public override string Tela { get { return "SIEG_AUTH_CONFIG"; } }

        public Int32 Filial { get; set; }
        public String AuthKey { get; set; }
        public DateTime ValidUntil { get; set; }

        public static SiegAuthConfig fromOauth(Int32 filial, String authKey) //OAuth Version
        {
            return new SiegAuthConfig
            {
                Filial = filial,
                AuthKey = authKey,
                ValidUntil = DateTime.Now.AddDays(26),
            };
        }

        public static SiegAuthConfig fromApiKey(Int32 filial, String authKey) //Apikey Version
        {
            return new SiegAuthConfig
            {
                Filial = filial,
                AuthKey = authKey,
                ValidUntil = DateTime.Now.AddHours(23),
            };
        }

        public static SiegAuthConfig empty(Int32 filial)
        {
            // Gives an empty key whose ValidUntil is the default date from Util.Tool.
            return new SiegAuthConfig()
            {
                Filial = filial,
                AuthKey = String.Empty,
                ValidUntil = Util.Tool.getDefaultDateTime()
            };
        }
    }
}
