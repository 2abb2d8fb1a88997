/*
 * Stores authorization data, tokens, their expiry, store identity and status for one connection,
 * all serialized together under the Tela key. The constructor starts every string empty, the
 * expiry at the default date and the status at the inactive registry value. IdLojaIFood is not set
 * there, so it stays Guid.Empty until assigned. The static Tela* properties build per-field key
 * names from TELA.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity.Configs
{
    public class BridgeConfigIFood : BaseConfig<BridgeConfigIFood>
    {
        public static readonly string TELA = "BridgeConfigIFood";
        public override string Tela => TELA;

        public string VerificationUrlComplete { get; set; }
        public string UserCode { get; set; }
        public string AuthorizationCodeVerifierIFood { get; set; }
        public string AccessTokenIFood { get; set; }        
        public string RefreshTokenIFood { get; set; }
        public string AuthorizationCodeIFood { get; set; }
        public DateTime DateExpireInIFood { get; set; }
        public string NomeLojaIFood { get; set; }
        public int Status { get; set; }
        public Guid IdLojaIFood { get; set; }
        /// <summary>
        /// These two are public fields rather than properties, and each starts as an empty string
        /// at declaration.
        /// </summary>
        public string StatusLoja = string.Empty;
        public string MotivoStatusLoja = string.Empty;

        public BridgeConfigIFood()
        {
            VerificationUrlComplete = string.Empty;
            UserCode = string.Empty;
            AuthorizationCodeVerifierIFood = string.Empty;
            AccessTokenIFood = string.Empty;            
            RefreshTokenIFood = string.Empty;
            AuthorizationCodeIFood = string.Empty;
            NomeLojaIFood = string.Empty;
            DateExpireInIFood = Tool.getDefaultDateTime();
            // The status is kept as an int, so it is compared against the registry status
            // converted with toInt.
            Status = Util.Enumerators.Registro.Status.Inativo.toInt();
        }

        public int Index { get; set; } = 0;

        /// <summary>
        /// Each key is TELA, an underscore and a suffix, giving
        /// "BridgeConfigIFood_AccessTokenIFood". The suffix does not always match the property
        /// name: TelaUserCode yields "BridgeConfigIFood_UserCodeComplete".
        /// </summary>
        public static string TelaVerificationUrlComplete => $"{TELA}_VerificationUrlComplete";
        public static string TelaUserCode => $"{TELA}_UserCodeComplete";
        public static string TelaAuthorizationCodeVerifierIFood => $"{TELA}_AuthorizationCodeVerifierIFood";
        public static string TelaAccessTokenIFood => $"{TELA}_AccessTokenIFood";        
        public static string TelaRefreshTokenIFood => $"{TELA}_RefreshTokenIFood";
        public static string TelaAuthorizationCodeIFood => $"{TELA}_AuthorizationCodeIFood";
        public static string TelaNomeLojaIFood => $"{TELA}_NomeLojaIFood";
        public static string TelaDateExpireInIFood => $"{TELA}_DateExpireInIFood";
        public static string TelaIdLojaIFood => $"{TELA}_IdLojaIFood";

    }
}
