/*
 * Stores a user and password per branch; Filial__Codigo defaults to the logged-in branch, so
 * construction needs Login.get available.
 */
using Newtonsoft.Json;
using Util;

namespace Entity.Configs
{
    public class ClubCotacaoConfig : BaseConfig<ClubCotacaoConfig>
    {
        public override string Tela => "CLUB_COTACAO_CONFIG";

        public int Filial__Codigo { get; set; }
        public string Usuario { get; set; }
        public string Senha { get; set; }

        /// <summary>
        /// Marked JsonIgnore, so the token is kept only in memory and not serialized with the user
        /// and password.
        /// </summary>
        [JsonIgnore]
        public string Token { get; set; }

        public ClubCotacaoConfig()
        {
            Filial__Codigo = Login.get.Filial.Codigo;

            Usuario = Senha = string.Empty;
        }
    }
}
