/*
 * Persists the entry price-adjustment settings as one JSON entry and filters products' price lists
 * down to the tables those settings allow. save first checks that every calculated table chosen
 * for display has its base table either chosen too or among the cost tables, and throws
 * ExceptionFP otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.Configs
{
    public class ReajustePrecoEntradaConfigBLL
    {
        public static Entity.Configs.ReajustePrecoEntradaConfig get()
        {
            return ConfiguracaoBLL.getJson<Entity.Configs.ReajustePrecoEntradaConfig>(-1, "");
        }

        /// <summary>
        /// For example, take a calculated table B built on base table A: selecting B alone fails
        /// unless A is one of the cost tables, while selecting both A and B passes.
        /// </summary>
        static void isValid(List<Guid> tabelasIdes)
        {
            List<Guid> idesCusto = TabelaPrecoBLL.listIdesCusto(false);
            List<Entity.TabelaPreco> tabelas = TabelaPrecoBLL.listTabelaPrecoByIdes(tabelasIdes);

            if(tabelas.Any(i => i.isTabelaCalculada() && 
                                tabelasIdes.Contains(i.TabelaBase__Ide) == false && 
                                idesCusto.Contains(i.TabelaBase__Ide) == false))
            {
                throw new Util.Exceptions.ExceptionFP("Tabela base precisa estar marcada para exibir tabela calculada");
            }
        }

        public static void save(Entity.Configs.ReajustePrecoEntradaConfig reajustePrecoEntradaConfig)
        {
            isValid(reajustePrecoEntradaConfig.TabelaPrecoExibicao);

            ConfiguracaoBLL.saveJson(reajustePrecoEntradaConfig, -1);
        }

        /// <summary>
        /// Removes a product price when its table is not a cost table and either the table is
        /// outside a non-empty ides list or the user's permission group rejects it. With an empty
        /// ides list, prices are filtered by permission only.
        /// </summary>
        public static void removeTabelaPrecoNaoPermitidas(List<Entity.Movimento_Produto> produtos, List<Guid> ides)
        {
            foreach (Entity.Movimento_Produto produto in produtos)
                produto.Produto.Precos.RemoveAll(i => 
                    ((ides.isNotEmpty() && ides.Contains(i.TabelaPreco__Ide).Equals(false) || 
                    Entity.Login.get.User.Permissao_Grupo.isNotValidTabelaPrecoUsuario(i.TabelaPreco__Ide)) &&
                    i.TabelaPreco.Custo.Equals(false)));
        }

        /// <summary>
        /// An empty ides list defers to valTabelaPrecoVendaUnico; otherwise the result is true only
        /// when exactly one table is configured.
        /// </summary>
        public static bool isLayoutTabelaPrecoVendaUnicaByConfig(List<Guid> ides)
        {
            return ides.isEmpty() ? TabelaPrecoBLL.valTabelaPrecoVendaUnico() 
                                  : ides.Count().Equals(1);
        }
    }
}
