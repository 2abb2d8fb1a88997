/*
 * Keeps an access token and the local time it expires, starting empty with the default date.
 */
using Entity.Models.View.BotXmlViewModels;
using Newtonsoft.Json;
using System;
using Util.Extensions;

namespace Entity.Configs
{
    public class DominioTokenConfig : BaseConfig<DominioTokenConfig>
    {
        public override string Tela => "DOMINIO_TOKEN_CONFIG";

        public string Token { get; set; }

        public DateTime ExpiresAt { get; set; }

        public DominioTokenConfig()
        {
            Token = string.Empty;
            ExpiresAt = Util.Tool.getDefaultDateTime();
        }

        public static DominioTokenConfig FromViewModel(DominioAutenticacaoViewModel viewModel)
        {
            // ExpiresAt is counted from the call time: an expires_in of 3600 expires one hour
            // after the call.
            return new DominioTokenConfig
            {
                Token = viewModel.access_token,
                ExpiresAt = DateTime.Now.AddSeconds(viewModel.expires_in)
            };
        }
    }
}
