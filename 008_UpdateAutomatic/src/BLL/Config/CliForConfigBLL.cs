/*
 * Reads every stored setting row for the CliForConfig screen, groups the rows by Filial, and for
 * each group fills a new CliForConfig by matching each row's Config text to a property name and
 * converting its Valor. Each filled object is then passed to Configuracao_UABLL.saveJson with the
 * group's key, so one object is saved per Filial value. The rows from listConfiguracao decide both
 * which groups exist and which properties change, so that read has to come first.
 */
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace UpdateAutomatic.BLL.Config {
    class CliForConfigBLL {
        public static void ajuste() {

            // This instance supplies the screen name; each branch starts from a fresh instance, so
            // a setting missing for one branch keeps the default.
            CliForConfig cfg = new CliForConfig();
            List<Configuracao> list = Configuracao_UABLL.listConfiguracao(cfg.TELA);

            // GroupBy keeps groups in the order their keys first appear and keeps each group's
            // rows in source order. No group is empty, so every Filial present in the list gets
            // exactly one save.
            var result = list.GroupBy(i => i.Filial);

            foreach (var r in result) {
                cfg = new CliForConfig();

                // Each row is compared by ordinal, case-sensitive Equals against property names
                // taken with nameof, so renaming a property changes the text it matches. A row
                // whose name matches nothing is skipped. If a name appears twice in one group, the
                // later row's value wins: rows ObrigatorioCep="True" then ObrigatorioCep="False"
                // leave ObrigatorioCep false.
                foreach (var i in r) {
                    if (i.Config.Equals(nameof(cfg.ObrigatorioFantasia))) cfg.ObrigatorioFantasia = i.Valor.toBool();
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioEnderecoAndNumero))) cfg.ObrigatorioEnderecoAndNumero = bool.Parse(i.Valor);
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioComplemento))) cfg.ObrigatorioComplemento = i.Valor.toBool();
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioBairro))) cfg.ObrigatorioBairro = bool.Parse(i.Valor);
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioReferencia))) cfg.ObrigatorioReferencia = i.Valor.toBool();
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioCidade))) cfg.ObrigatorioCidade = bool.Parse(i.Valor);
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioUf))) cfg.ObrigatorioUf = bool.Parse(i.Valor);
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioCep))) cfg.ObrigatorioCep = bool.Parse(i.Valor);
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioCpfOrCnpj))) cfg.ObrigatorioCpfOrCnpj = bool.Parse(i.Valor);
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioInscricao))) cfg.ObrigatorioInscricao = bool.Parse(i.Valor);
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioSexo))) cfg.ObrigatorioSexo = i.Valor.toBool();
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioTelefone))) cfg.ObrigatorioTelefone = bool.Parse(i.Valor);
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioEmail))) cfg.ObrigatorioEmail = bool.Parse(i.Valor);
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioContato))) cfg.ObrigatorioContato = i.Valor.toBool();
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioNascimento))) cfg.ObrigatorioNascimento = bool.Parse(i.Valor);
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioCelular))) cfg.ObrigatorioCelular = bool.Parse(i.Valor);
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioDiaBase))) cfg.ObrigatorioDiaBase = bool.Parse(i.Valor);
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioLimiteCredito))) cfg.ObrigatorioLimiteCredito = bool.Parse(i.Valor);
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioInformacoesSpc))) cfg.ObrigatorioInformacoesSpc = bool.Parse(i.Valor);
                    else if (i.Config.Equals(nameof(cfg.ValidadeConsultaSpc))) cfg.ValidadeConsultaSpc = i.Valor.toInt();
                    else if (i.Config.Equals(nameof(cfg.PercentualSalario))) cfg.PercentualSalario = i.Valor.toInt();
                    else if (i.Config.Equals(nameof(cfg.HabilitarReceituario))) cfg.HabilitarReceituario = i.Valor.toBool();
                    else if (i.Config.Equals(nameof(cfg.PadraoFisicaJuridica))) cfg.PadraoFisicaJuridica = i.Valor;
                    else if (i.Config.Equals(nameof(cfg.PermiteCnpjRepetido))) cfg.PermiteCnpjRepetido = i.Valor.toBool();
                    else if (i.Config.Equals(nameof(cfg.ReceituarioHabilitarPreenchimentoAutomatico))) cfg.ReceituarioHabilitarPreenchimentoAutomatico = i.Valor.toBool();
                    else if (i.Config.Equals(nameof(cfg.BloquearGeradorCodigo))) cfg.BloquearGeradorCodigo = i.Valor.toBool();
                    else if (i.Config.Equals(nameof(cfg.SolicitaContatoSaida))) cfg.SolicitaContatoSaida = i.Valor.toBool();
                    else if (i.Config.Equals(nameof(cfg.ObrigatorioPreenchimentoComissao))) cfg.ObrigatorioPreenchimentoComissao = i.Valor.toBool();
                    else if (i.Config.Equals(nameof(cfg.UtilizaMascaraDddParaFone1))) cfg.UtilizaMascaraDddParaFone1 = i.Valor.toBool();
                    else if (i.Config.Equals(nameof(cfg.LimiteCreditoPadrao))) cfg.LimiteCreditoPadrao = i.Valor.toDecimal();

                }

                // This runs once per group, after all of that group's rows are applied, so the
                // saved object also carries defaults for any setting that had no row.
                Configuracao_UABLL.saveJson(cfg, r.Key);

            }
        }
    }
}
