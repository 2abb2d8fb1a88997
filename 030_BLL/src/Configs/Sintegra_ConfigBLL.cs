/*
 * Validates, saves and reloads the Sintegra export settings of the logged-in branch, one
 * configuration row per setting. save calls isValid first, then writes seven rows without a
 * transaction. get rebuilds a Sintegra_Config from the stored rows. NaoDestacarIcmsEntrada is
 * keyed by a literal string rather than Tool.GETNAME, so save and get must keep that literal
 * identical.
 */
using Entity;
using Entity.Configs;
using static Entity.Movimento;
using Entity.Sintegra;
using System;
using System.Collections.Generic;
using Util;
using Util.Extensions;
using Util.Exceptions;
using System.Linq;

namespace BLL.Configs
{
    public class Sintegra_ConfigBLL
    {
        public static void isValid(Sintegra_Config obj)
        {
            // The INTERESTADUAL and INTERNACIONAL natures require a UF. The date filters accept
            // only the three FiltroDataEntradaSpedSintegraEnumerator values.
            List<int> lstInterestadual = new List<int> { Sintegra.TIPO_NATUREZA_OPERACAO.INTERESTADUAL.toInt(), Sintegra.TIPO_NATUREZA_OPERACAO.INTERNACIONAL.toInt() };
            List<int> lstValoresFiltroData = new List<int> { FiltroDataEntradaSpedSintegraEnumerator.CHAVE_ACESSO.toInt(), FiltroDataEntradaSpedSintegraEnumerator.DATA_ENTRADA.toInt(), FiltroDataEntradaSpedSintegraEnumerator.DATA_EMISSAO.toInt() };

            // Checks run in this order, and the first failure throws ExceptionFP, so the user sees
            // one message at a time.
            if (obj.OperacaoPadrao.isZero())
                throw new ExceptionFP("Selecione a operação padrão nas configurações do Sintegra.");

            if (obj.NaturezaOperacao.isZero())
                throw new ExceptionFP("Necessário indicar a natureza das operação nas configurações do Sintegra.");

            // A UF is demanded only for the two natures in lstInterestadual. Other natures may
            // leave it empty.
            if (lstInterestadual.Contains(obj.NaturezaOperacao) && obj.Uf.isEmpty())
                throw new ExceptionFP("Necessário indicar a UF das movimentações de natureza interestadual.");

            // This check runs after the emptiness check. For example, "SP" passes and "S" throws.
            // No upper length limit is checked.
            if (lstInterestadual.Contains(obj.NaturezaOperacao) && obj.Uf.Length < 2)
                throw new ExceptionFP("UF inválida.");

            if (!lstValoresFiltroData.Contains(obj.FiltroDataEntrada))
                throw new ExceptionFP("Filtro de data para as entradas inválido.");

            if (!lstValoresFiltroData.Contains(obj.FiltroDataSaida))
                throw new ExceptionFP("Filtro de data para as saidas inválido.");
        }

        public static void save(Sintegra_Config obj)
        {
            // Validation runs before any write, so an invalid config stores nothing. Once it
            // passes, rows are written in sequence, and a later failure leaves the earlier rows
            // saved.
            isValid(obj);

            Configuracao config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<string>(x => obj.CaminhoPadrao),
                Valor = obj.CaminhoPadrao.ToString()
            };

            ConfiguracaoBLL.save(config, true);

            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<int>(x => obj.NaturezaOperacao),
                Valor = obj.NaturezaOperacao.ToString()
            };

            ConfiguracaoBLL.save(config, true);

            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<int>(x => obj.OperacaoPadrao),
                Valor = obj.OperacaoPadrao.ToString()
            };

            ConfiguracaoBLL.save(config, true);

            // Uf.ToString throws NullReferenceException when Uf is null, which stops the save
            // after the first three rows.
            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<string>(x => obj.Uf),
                Valor = obj.Uf.ToString()
            };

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

            // The key here is the literal "NaoDestacarIcmsEntrada", which get matches with the
            // same literal.
            ConfiguracaoBLL.save(new Configuracao { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "NaoDestacarIcmsEntrada", Valor = obj.NaoDestacarIcmsEntrada.ToString() }, true);
        }

        /// <summary>
        /// Starts from a new Sintegra_Config and overwrites only the settings that have a stored
        /// row for the logged-in branch and obj.TELA.
        /// </summary>
        public static Sintegra_Config get()
        {
            Sintegra_Config obj = new Sintegra_Config();
            List<Configuracao> configuracoes = ConfiguracaoBLL.listByTelaFilialPadrao(Login.get.Filial.Codigo, obj.TELA);
            foreach (Configuracao item in configuracoes)
            {
                // Independent if statements test each row against every key. A row matching none
                // is ignored, and a repeated key lets the later row win.
                if (item.Config.Equals(Tool.GETNAME<string>(x => obj.CaminhoPadrao)))
                    obj.CaminhoPadrao = item.Valor;
                if (item.Config.Equals(Tool.GETNAME<int>(x => obj.NaturezaOperacao)))
                    obj.NaturezaOperacao = item.Valor.toInt();
                if (item.Config.Equals(Tool.GETNAME<int>(x => obj.OperacaoPadrao)))
                    obj.OperacaoPadrao = item.Valor.toInt();
                if (item.Config.Equals(Tool.GETNAME<string>(x => obj.Uf)))
                    obj.Uf = item.Valor;
                if (item.Config.Equals(Tool.GETNAME<int>(x => obj.FiltroDataEntrada)))
                    obj.FiltroDataEntrada = item.Valor.toInt();
                if (item.Config.Equals(Tool.GETNAME<int>(x => obj.FiltroDataSaida)))
                    obj.FiltroDataSaida = item.Valor.toInt();
                if (item.Config.Equals("NaoDestacarIcmsEntrada"))
                    obj.NaoDestacarIcmsEntrada = item.Valor.toBool();
            }
            // The result is not passed through isValid, so stored values come back unchecked until
            // the next save.
            return obj;
        }
    }
}
