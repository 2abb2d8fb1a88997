/*
 * Validates, saves and reloads the SPED export settings of the logged-in branch, storing each
 * setting as its own configuration row keyed by screen and property name. save first runs isValid,
 * then writes thirteen rows one by one. get rebuilds a SPED_Config from whatever rows exist. Keys
 * come from Tool.GETNAME on each property, so a property persists only if both save and get handle
 * it.
 */
using Entity;
using Entity.Configs;
using static Entity.Movimento;
using System;
using System.Collections.Generic;
using Util;
using Util.Extensions;
using Util.Exceptions;
using System.Linq;

namespace BLL.Configs
{
    public class SPED_ConfigBLL
    {
        /// <summary>
        /// Screen key used by get. save writes under obj.TELA instead, so the two must name the
        /// same screen for saved rows to be read back.
        /// </summary>
        public static string TELA = "SPED_CONFIG";

        /// <summary>
        /// Throws ExceptionFP on the first invalid date filter and returns normally otherwise. It
        /// changes nothing on obj.
        /// </summary>
        public static void isValid(SPED_Config obj)
        {
            // For either date filter, the only accepted values are the three
            // FiltroDataEntradaSpedSintegraEnumerator members CHAVE_ACESSO, DATA_ENTRADA and
            // DATA_EMISSAO, converted to int.
            List<int> lstValoresFiltroData = new List<int> { FiltroDataEntradaSpedSintegraEnumerator.CHAVE_ACESSO.toInt(), FiltroDataEntradaSpedSintegraEnumerator.DATA_ENTRADA.toInt(), FiltroDataEntradaSpedSintegraEnumerator.DATA_EMISSAO.toInt() };

            // The entry and exit filters are checked separately, so the message names which one is
            // wrong.
            if (!lstValoresFiltroData.Contains(obj.FiltroDataEntrada))
                throw new ExceptionFP("Filtro de data para as entradas inválido.");

            if (!lstValoresFiltroData.Contains(obj.FiltroDataSaida))
                throw new ExceptionFP("Filtro de data para as saídas inválido.");
        }

        /// <summary>
        /// Persists every setting of obj for the logged-in branch, passing true to each save call.
        /// </summary>
        public static void save(SPED_Config obj)
        {
            // Validation runs before the first row is written, so an invalid filter saves nothing.
            isValid(obj);

            // Each string property goes through ToString, which throws NullReferenceException on
            // null. No transaction is opened here, so a null in a later string property leaves the
            // rows before it already saved.
            Configuracao config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<string>(x => obj.CaminhoPadrao),
                Valor = obj.CaminhoPadrao.ToString()
            };

            ConfiguracaoBLL.save(config, true);

            // Numbers are stored as decimal text, so an OperacaoPadrao of 5 becomes "5", and get
            // parses it back with toInt.
            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<int>(x => obj.OperacaoPadrao),
                Valor = obj.OperacaoPadrao.ToString()
            };

            ConfiguracaoBLL.save(config, true);

            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<int>(x => obj.ClassificacaoContribuinteIpi),
                Valor = obj.ClassificacaoContribuinteIpi.ToString()
            };

            // isValid applies no range check to ClassificacaoContribuinteIpi, so any int is
            // stored.
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<int>(x => obj.FiltroDataEntrada),
                Valor = obj.FiltroDataEntrada.ToString()
            };

            ConfiguracaoBLL.save(config, true);

            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<int>(x => obj.FiltroDataSaida),
                Valor = obj.FiltroDataSaida.ToString()
            };

            ConfiguracaoBLL.save(config, true);

            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<string>(x => obj.ConfiguracaoDeCfop),
                Valor = obj.ConfiguracaoDeCfop.ToString()
            };

            ConfiguracaoBLL.save(config, true);

            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<string>(x => obj.ConfiguracaoDeIcmsCst),
                Valor = obj.ConfiguracaoDeIcmsCst.ToString()
            };

            ConfiguracaoBLL.save(config, true);

            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<string>(x => obj.ConfiguracaoDePisCst),
                Valor = obj.ConfiguracaoDePisCst.ToString()
            };

            ConfiguracaoBLL.save(config, true);

            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<string>(x => obj.ConfiguracaoDeCofinsCst),
                Valor = obj.ConfiguracaoDeCofinsCst.ToString()
            };

            ConfiguracaoBLL.save(config, true);

            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<string>(x => obj.ConfiguracaoDeIpiCst),
                Valor = obj.ConfiguracaoDeIpiCst.ToString()
            };

            ConfiguracaoBLL.save(config, true);

            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<string>(x => obj.ConfiguracaoDeIssCst),
                Valor = obj.ConfiguracaoDeIssCst.ToString()
            };

            ConfiguracaoBLL.save(config, true);

            // The two credit flags are stored as "True" or "False" and read back through toBool.
            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<bool>(x => obj.ApropriarCreditoIcmsSt),
                Valor = obj.ApropriarCreditoIcmsSt.ToString()
            };

            ConfiguracaoBLL.save(config, true);

            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<bool>(x => obj.ApropriarCreditoIpi),
                Valor = obj.ApropriarCreditoIpi.ToString()
            };

            ConfiguracaoBLL.save(config, true);
        }

        /// <summary>
        /// Starts from the defaults of a new SPED_Config and overwrites only the properties that
        /// have a stored row for the logged-in branch.
        /// </summary>
        public static SPED_Config get()
        {
            SPED_Config obj = new SPED_Config();
            // Rows are fetched by branch code and the static TELA through listByTelaFilialPadrao,
            // not through the listByTela used by the simpler configs.
            List<Configuracao> configuracoes = ConfiguracaoBLL.listByTelaFilialPadrao(Login.get.Filial.Codigo, TELA);
            foreach (Configuracao item in configuracoes)
            {
                // The else-if chain assigns at most one property per row. A row whose key matches
                // none is ignored, and if two rows share a key the later one overwrites the
                // earlier.
                if (item.Config.Equals(Tool.GETNAME<string>(x => obj.CaminhoPadrao)))
                    obj.CaminhoPadrao = item.Valor;
                else if (item.Config.Equals(Tool.GETNAME<int>(x => obj.OperacaoPadrao)))
                    obj.OperacaoPadrao = item.Valor.toInt();
                else if (item.Config.Equals(Tool.GETNAME<int>(x => obj.ClassificacaoContribuinteIpi)))
                    obj.ClassificacaoContribuinteIpi = item.Valor.toInt();
                else if (item.Config.Equals(Tool.GETNAME<int>(x => obj.FiltroDataEntrada)))
                    obj.FiltroDataEntrada = item.Valor.toInt();
                else if (item.Config.Equals(Tool.GETNAME<int>(x => obj.FiltroDataSaida)))
                    obj.FiltroDataSaida = item.Valor.toInt();
                else if (item.Config.Equals(Tool.GETNAME<string>(x => obj.ConfiguracaoDeCfop)))
                    obj.ConfiguracaoDeCfop = item.Valor;
                else if (item.Config.Equals(Tool.GETNAME<string>(x => obj.ConfiguracaoDeIcmsCst)))
                    obj.ConfiguracaoDeIcmsCst = item.Valor;
                else if (item.Config.Equals(Tool.GETNAME<string>(x => obj.ConfiguracaoDePisCst)))
                    obj.ConfiguracaoDePisCst = item.Valor;
                else if (item.Config.Equals(Tool.GETNAME<string>(x => obj.ConfiguracaoDeCofinsCst)))
                    obj.ConfiguracaoDeCofinsCst = item.Valor;
                else if (item.Config.Equals(Tool.GETNAME<string>(x => obj.ConfiguracaoDeIpiCst)))
                    obj.ConfiguracaoDeIpiCst = item.Valor;
                else if (item.Config.Equals(Tool.GETNAME<string>(x => obj.ConfiguracaoDeIssCst)))
                    obj.ConfiguracaoDeIssCst = item.Valor;
                else if (item.Config.Equals(Tool.GETNAME<bool>(x => obj.ApropriarCreditoIcmsSt)))
                    obj.ApropriarCreditoIcmsSt = item.Valor.toBool();
                else if (item.Config.Equals(Tool.GETNAME<bool>(x => obj.ApropriarCreditoIpi)))
                    obj.ApropriarCreditoIpi = item.Valor.toBool();
            }
            // The returned object is not validated. A stored filter outside the allowed three
            // comes back as it is and fails only on the next save.
            return obj;
        }

    }
}
