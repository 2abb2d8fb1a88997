/*
 * Maps disaggregation settings to and from key/value configuration rows for the config's TELA
 * screen. get reads the screen's rows and converts each recognised key's string value with toInt,
 * toGuid or toBool. save writes nine rows, one per property, each stamped with the logged-in
 * branch code. save builds each key with GETNAME from a property expression, while get compares
 * against literal strings, so the two only line up while those literals equal the names GETNAME
 * produces.
 */
using DALCore.Databases;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using static Entity.Login;
using System;
using System.Linq.Expressions;
using Util.Extensions;

namespace BLL.Configs
{
    public class DesagregacaoConfigBLL
    {
        #region get
        /// <summary>
        /// Rows with an unrecognised key are ignored, and a property with no row keeps the value
        /// the constructor gave it. If two rows share a key, the later one in the list overwrites
        /// the earlier.
        /// </summary>
        public static Entity.Configs.DesagregacaoConfig get()
        {
            Entity.Configs.DesagregacaoConfig retorno = new Entity.Configs.DesagregacaoConfig();

            var list = BLL.ConfiguracaoBLL.listByTela(retorno.TELA);

            foreach (var item in list)
            {
                // Each stored string is converted to the property's type; for example, a row with
                // Config "BalancaDigitos" and Valor "5" sets BalancaDigitos to 5.
                if (item.Config.Equals("OperacaoPadraoDesagregacao")) retorno.OperacaoPadraoDesagregacao = item.Valor.toInt();
                else if (item.Config.Equals("OperacaoPadraoProdutoFinal")) retorno.OperacaoPadraoProdutoFinal = item.Valor.toInt();
                else if (item.Config.Equals("OperacaoPadraoPerdas")) retorno.OperacaoPadraoPerdas = item.Valor.toInt();
                else if (item.Config.Equals("Cliente")) retorno.Cliente = item.Valor.toGuid();
                else if (item.Config.Equals("Fornecedor")) retorno.Fornecedor = item.Valor.toGuid();
                else if (item.Config.Equals("UtilizaBalanca")) retorno.UtilizaBalanca = item.Valor.toBool();
                else if (item.Config.Equals("BalancaDigitos")) retorno.BalancaDigitos = item.Valor.toInt();
                else if (item.Config.Equals("BalancaEtiquetaRetorno")) retorno.BalancaEtiquetaRetorno = item.Valor.toInt();
                else if (item.Config.Equals("TabelaPreco")) retorno.TabelaPreco = item.Valor.toGuid();
            }

            return retorno;
        }
        #endregion

        #region save
        /// <summary>
        /// No transaction is opened here; each of the nine rows goes through its own
        /// ConfiguracaoBLL.save call, in property order.
        /// </summary>
        public static void save(Entity.Configs.DesagregacaoConfig obj)
        {
            Entity.Configuracao config = new Entity.Configuracao();

            config = new Entity.Configuracao();
            // The row is scoped to the logged-in branch, so each branch keeps its own settings.
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Util.Tool.GETNAME<int>(x => obj.OperacaoPadraoDesagregacao);
            config.Valor = obj.OperacaoPadraoDesagregacao.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Util.Tool.GETNAME<int>(x => obj.OperacaoPadraoProdutoFinal);
            config.Valor = obj.OperacaoPadraoProdutoFinal.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Util.Tool.GETNAME<int>(x => obj.OperacaoPadraoPerdas);
            config.Valor = obj.OperacaoPadraoPerdas.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            // The Guid is stored via ToString in its hyphenated form, which get reads back with
            // toGuid.
            config.Config =Util.Tool.GETNAME<Guid>(x => obj.Cliente);
            config.Valor = obj.Cliente.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Util.Tool.GETNAME<Guid>(x => obj.Fornecedor);
            config.Valor = obj.Fornecedor.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            // bool.ToString writes "True" or "False", the text that get hands to toBool.
            config.Config = Util.Tool.GETNAME<bool>(x => obj.UtilizaBalanca);
            config.Valor = obj.UtilizaBalanca.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Util.Tool.GETNAME<int>(x => obj.BalancaDigitos);
            config.Valor = obj.BalancaDigitos.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Util.Tool.GETNAME<int>(x => obj.BalancaEtiquetaRetorno);
            config.Valor = obj.BalancaEtiquetaRetorno.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            // TabelaPreco is the last row written; a property added to the entity needs a matching
            // block here and a branch in get.
            config.Config = Util.Tool.GETNAME<Guid>(x => obj.TabelaPreco);
            config.Valor = obj.TabelaPreco.ToString();
            ConfiguracaoBLL.save(config);
        }
        #endregion
    }
}
