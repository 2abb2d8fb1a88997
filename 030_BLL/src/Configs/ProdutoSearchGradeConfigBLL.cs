/*
 * Keeps three boolean display options of the product grade search under the fixed screen key
 * PRODUTO_SEARCH_GRADE, one Configuracao row each, named with nameof. get reads every row for that
 * screen and fills the matching option. Each save method writes just one option, stamped with the
 * logged-in branch code, so changing one option leaves the others' rows untouched.
 */
using System;
using System.Collections.Generic;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    public class ProdutoSearchGradeConfigBLL
    {
        /// <summary>
        /// An option with no stored row keeps the ProdutoSearchGradeConfig default. Values are
        /// parsed with toBool from the "True" or "False" that bool.ToString writes.
        /// </summary>
        public static Entity.Configs.ProdutoSearchGradeConfig get()
        {
            Entity.Configs.ProdutoSearchGradeConfig op = new Entity.Configs.ProdutoSearchGradeConfig();
            // This screen literal must match the one used by the three save methods, or saved
            // options will not be found.
            List<Entity.Configuracao> configs = ConfiguracaoBLL.listByTela("PRODUTO_SEARCH_GRADE");
            foreach (Entity.Configuracao item in configs)
            {
                if (item.Config.Equals(nameof(op.ModoExibicaoGrade)))
                    op.ModoExibicaoGrade = item.Valor.toBool();
                else if (item.Config.Equals(nameof(op.ExibirGradeZerada)))
                    op.ExibirGradeZerada = item.Valor.toBool();
                else if (item.Config.Equals(nameof(op.ExibirListaZerada)))
                    op.ExibirListaZerada = item.Valor.toBool();
            }
            return op;
        }
        /// <summary>
        /// Saves only ExibirGradeZerada, under the same nameof key that get compares against.
        /// </summary>
        public static void saveExibirGradeZerada(Entity.Configs.ProdutoSearchGradeConfig configTela)
        {
            Entity.Configuracao config = new Entity.Configuracao()
            {
                Filial = Entity.Login.get.Filial.Codigo,
                Tela = "PRODUTO_SEARCH_GRADE",
                Config = nameof(configTela.ExibirGradeZerada),
                Valor = configTela.ExibirGradeZerada.ToString(),
            };
            ConfiguracaoBLL.save(config, true);
        }
        /// <summary>
        /// Saves only ModoExibicaoGrade, under the same nameof key that get compares against.
        /// </summary>
        public static void saveModoExibicao(Entity.Configs.ProdutoSearchGradeConfig configTela)
        {
            Entity.Configuracao config = new Entity.Configuracao()
            {
                Filial = Entity.Login.get.Filial.Codigo,
                Tela = "PRODUTO_SEARCH_GRADE",
                Config = nameof(configTela.ModoExibicaoGrade),
                Valor = configTela.ModoExibicaoGrade.ToString(),
            };
            ConfiguracaoBLL.save(config, true);
        }
        /// <summary>
        /// Saves only ExibirListaZerada, under the same nameof key that get compares against.
        /// </summary>
        public static void saveExibirListaZerada(Entity.Configs.ProdutoSearchGradeConfig configTela)
        {
            Entity.Configuracao config = new Entity.Configuracao()
            {
                Filial = Entity.Login.get.Filial.Codigo,
                Tela = "PRODUTO_SEARCH_GRADE",
                Config = nameof(configTela.ExibirListaZerada),
                Valor = configTela.ExibirListaZerada.ToString(),
            };
            ConfiguracaoBLL.save(config, true);
        }
    }
}
