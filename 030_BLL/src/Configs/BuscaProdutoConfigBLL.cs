/*
 * Stores and loads a BuscaProdutosConfig as five Configuracao rows, keyed by the screen string in
 * TELA and the branch code. save rejects a zero branch through isValid before writing. get picks
 * the screen from a Produto_Search_Config.WINDOWS_PROD_SEARCH value and rebuilds the object from
 * the rows found. Three keys come from Tool.GETNAME and two from nameof, and get matches each key
 * in the same form that save wrote it.
 */
using Entity;
using Entity.Configs;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Configs
{
    public class BuscaProdutoConfigBLL
    {
        /// <summary>
        /// The only rule enforced is a non-zero branch code, since that code becomes the Filial of
        /// every row written.
        /// </summary>
        public static void isValid(BuscaProdutosConfig obj)
        {
            if (obj.Filial__Codigo.isZero())
            {
                throw new ExceptionFP("Filial é obrigatório.");
            }
        }
        public static void save(BuscaProdutosConfig obj)
        {
            isValid(obj);

            Configuracao configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaProdutosConfig>(x => obj.Filial__Codigo),
                Valor = obj.Filial__Codigo.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);

            configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaProdutosConfig>(x => obj.FieldsForSearch),
                Valor = obj.FieldsForSearchString
            };
            ConfiguracaoBLL.save(configuracao, true);

            configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaProdutosConfig>(x => obj.NaoBuscarAutomaticamente),
                Valor = obj.NaoBuscarAutomaticamente.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);

            // nameof yields the bare property name as the key, here EstoqueMinimoAbaixo, and get
            // compares against the same nameof.
            configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = nameof(BuscaProdutosConfig.EstoqueMinimoAbaixo),
                Valor = obj.EstoqueMinimoAbaixo.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);

            configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = nameof(BuscaProdutosConfig.EstoqueIdealAbaixo),
                Valor = obj.EstoqueIdealAbaixo.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);
        }

        /// <summary>
        /// With the default tela of 0, the key is the name of the enum member whose value is 0, or
        /// the text 0 if no member has that value.
        /// </summary>
        public static BuscaProdutosConfig get(int filial = 1, Produto_Search_Config.WINDOWS_PROD_SEARCH tela = 0)
        {
            // The object carries the screen key read here, so save writes under the same key.
            BuscaProdutosConfig obj = new BuscaProdutosConfig { TELA = tela.ToString() };

            System.Collections.Generic.List<Configuracao> list = ConfiguracaoBLL.listByTelaFilialPadrao(filial, tela.ToString());
            foreach (var item in list)
            {
                if (item.Config.Equals(Tool.GETNAME<BuscaProdutosConfig>(x => obj.Filial__Codigo)))
                {
                    // int.Parse throws on a non-numeric stored branch code, which fails the whole
                    // get.
                    obj.Filial__Codigo = int.Parse(item.Valor);
                }
                if (item.Config.Equals(Tool.GETNAME<BuscaProdutosConfig>(x => obj.FieldsForSearch)))
                {
                    obj.FieldsForSearchString = item.Valor;
                }
                // Independent ifs: each row is tested against every key, and a repeated key keeps
                // its last value. All three flags are parsed with toBool.
                if (item.Config.Equals(Tool.GETNAME<BuscaProdutosConfig>(x => obj.NaoBuscarAutomaticamente)))
                {
                    obj.NaoBuscarAutomaticamente = item.Valor.toBool();
                }
                if (item.Config.Equals(nameof(BuscaProdutosConfig.EstoqueMinimoAbaixo)))
                {
                    obj.EstoqueMinimoAbaixo = item.Valor.toBool();
                }
                if (item.Config.Equals(nameof(BuscaProdutosConfig.EstoqueIdealAbaixo)))
                {
                    obj.EstoqueIdealAbaixo = item.Valor.toBool();
                }
            }

            return obj;
        }
    }
}
