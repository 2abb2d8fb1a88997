/*
 * Reads, lists and saves the quotation club settings as JSON configurations, and checks that a
 * single entry carries credentials.
 */
using DALCore.Databases;
using Entity;
using Entity.Configs;
using System.Collections.Generic;
using System.Web;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Configs
{
    public class ClubCotacaoConfigBLL
    {
        public static List<ClubCotacaoConfig> list()
        {
            // Returns every stored ClubCotacaoConfig JSON entry, which lets the caller handle more
            // than one filial's credentials.
            return ConfiguracaoBLL.listAllJson<ClubCotacaoConfig>();
        }
        public static ClubCotacaoConfig get()
        {
            return ConfiguracaoBLL.getJson<ClubCotacaoConfig>(-1, "");
        }

        public static void save(ClubCotacaoConfig config)
        {
            ConfiguracaoBLL.saveJson(config, -1);
        }

        public static void isValid(ClubCotacaoConfig i)
        {
            // Throws when either Usuario or Senha is empty, and names the entry's Filial__Codigo
            // in the message.
            if (i.Usuario.isEmpty() || i.Senha.isEmpty())
                throw new ExceptionFP(string.Format("{0} - Filial: {1}", "Configuração de autenticação desta filial não encontrada", i.Filial__Codigo));
        }
    }
}
