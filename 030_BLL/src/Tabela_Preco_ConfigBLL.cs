/*
 * Keeps the logged branch's three default price table ids as Configuracao rows, one per table,
 * keyed by branch, Tabela_Preco_Config.TELA and the property name that GETNAME gives. save writes
 * each id as text, get lists the branch's rows and turns matching values back into Guids, and the
 * two val methods call get and throw ExceptionFP when their id is empty.
 */
using Entity;
using Entity.Configs;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Configs
{
    /// <summary>
    /// The default price tables (cost, average cost and sale) of the logged branch: one
    /// Configuracao row per table and branch under Tabela_Preco_Config.TELA.
    /// </summary>
    public class Tabela_Preco_ConfigBLL
    {
        /// <summary>
        /// Read from Login on every use, so save and get work on whichever branch is logged in at
        /// that moment.
        /// </summary>
        static int FILIAL => Login.get.Filial.Codigo;

        public static void save(Tabela_Preco_Config obj)
        {
            ConfiguracaoBLL.save(new Configuracao { Filial = FILIAL, Tela = Tabela_Preco_Config.TELA, Config = Tool.GETNAME<Tabela_Preco_Config>(x => obj.Tabela_Padrao_Custo), Valor = obj.Tabela_Padrao_Custo.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao { Filial = FILIAL, Tela = Tabela_Preco_Config.TELA, Config = Tool.GETNAME<Tabela_Preco_Config>(x => obj.TabelaPadraoCustoMedio), Valor = obj.TabelaPadraoCustoMedio.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao { Filial = FILIAL, Tela = Tabela_Preco_Config.TELA, Config = Tool.GETNAME<Tabela_Preco_Config>(x => obj.TabelaPadraoVenda), Valor = obj.TabelaPadraoVenda.ToString() }, true);
        }

        public static Tabela_Preco_Config get()
        {
            var retorno = new Tabela_Preco_Config();
            foreach (var item in ConfiguracaoBLL.listByTelaFilialPadrao(FILIAL, Tabela_Preco_Config.TELA))
            {
                // Rows are matched by property name, so a row with any other name is skipped, and
                // a table with no row keeps the value that new Tabela_Preco_Config gives it.
                if (item.Config.Equals(Tool.GETNAME<Tabela_Preco_Config>(x => retorno.Tabela_Padrao_Custo))) retorno.Tabela_Padrao_Custo = item.Valor.toGuid();
                if (item.Config.Equals(Tool.GETNAME<Tabela_Preco_Config>(x => retorno.TabelaPadraoCustoMedio))) retorno.TabelaPadraoCustoMedio = item.Valor.toGuid();
                if (item.Config.Equals(Tool.GETNAME<Tabela_Preco_Config>(x => retorno.TabelaPadraoVenda))) retorno.TabelaPadraoVenda = item.Valor.toGuid();
            }
            return retorno;
        }

        public static void valTabelaCustoPadraoConfigurada()
        {
            if (get().Tabela_Padrao_Custo.isEmpty())
                throw new ExceptionFP("Configure a tabela de custo padrão antes de continuar.");
        }

        public static void valConfigTabelaCustoMedioPadrao()
        {
            if (get().TabelaPadraoCustoMedio.isEmpty())
                throw new ExceptionFP("Configure a tabela de custo médio padrão antes de continuar.");
        }
    }
}
