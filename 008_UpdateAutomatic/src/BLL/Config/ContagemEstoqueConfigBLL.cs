/*
 * Moves the Contagem_Config settings, stored as one row per setting, into one object per Filial.
 * Rows for the screen are grouped by Filial, each group's recognised names are copied or converted
 * into a new Contagem_Config, and the result is saved with the group's key. Names are matched
 * ordinally against property names, unmatched rows are ignored, and a repeated name keeps its last
 * value.
 */
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace UpdateAutomatic.BLL.Config {
    class ContagemEstoqueConfigBLL {
        internal static void ajuste() {

            // Used to read the screen name; each branch starts from a fresh instance below.
            Contagem_Config cfg = new Contagem_Config();
            List<Configuracao> list = Configuracao_UABLL.listConfiguracao(cfg.Tela);

            var result = list.GroupBy(i => i.Filial);

            foreach (var r in result) {
                cfg = new Contagem_Config();

                foreach (var i in r) {
                    if (i.Config.Equals(nameof(cfg.UltimaEfetivacao))) cfg.UltimaEfetivacao = i.Valor;
                    else if (i.Config.Equals(nameof(cfg.UltimoCaminhoSalvo))) cfg.UltimoCaminhoSalvo = i.Valor;
                    else if (i.Config.Equals(nameof(cfg.BloquearEdicaoLancamentoEfetivacao))) cfg.BloquearEdicaoLancamentoEfetivacao = i.Valor.toBool();
                    else if (i.Config.Equals(nameof(cfg.EfetivacaoPadrao))) cfg.EfetivacaoPadrao = i.Valor;
                    else if (i.Config.Equals(nameof(cfg.LancamentoPadrao))) cfg.LancamentoPadrao = i.Valor.toInt();
                    else if (i.Config.Equals(nameof(cfg.ExibirValorUnitario))) cfg.ExibirValorUnitario = i.Valor.toBool();
                }

                Configuracao_UABLL.saveJson(cfg, r.Key);

            }
        }
    }
}
