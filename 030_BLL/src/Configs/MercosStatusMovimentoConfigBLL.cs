/*
 * Lists, reads and saves the Mercos order-status mappings as JSON configurations, filling in
 * default situations when none have been stored.
 */
using Entity.Configs;
using System.Collections.Generic;
using System.Web;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    public class MercosStatusMovimentoConfigBLL
    {

        public static List<MercosStatusMovimentoConfig> list()
        {
            return ConfiguracaoBLL.listAllJson<MercosStatusMovimentoConfig>();
        }

        public static MercosStatusMovimentoConfig get()
        {
            var conf = ConfiguracaoBLL.getJson<MercosStatusMovimentoConfig>(-1, "");

            // A stored config, or a newly started one, with no situations gets the list from
            // MercosStatusMovimentoConfig.initializeSituacoes(). This default is only returned
            // here and is not saved back.
            if (conf.SituacoesMercos.isEmpty())
                conf.SituacoesMercos = MercosStatusMovimentoConfig.initializeSituacoes();

            return conf;
        }

        public static void save(MercosStatusMovimentoConfig config)
        {
            ConfiguracaoBLL.saveJson(config, -1);
        }
    }
}
