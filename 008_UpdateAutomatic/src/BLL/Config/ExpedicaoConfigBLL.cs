/*
 * Builds one ExpedicaoConfig per Filial from the screen's setting rows and saves it with saveJson
 * under that Filial.
 */
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace UpdateAutomatic.BLL.Config {
    class ExpedicaoConfigBLL {

        internal static void ajuste() {

            // This instance is shared by every group, and each group overwrites both properties
            // set below, so no group's values carry into the next.
            ExpedicaoConfig cfg = new ExpedicaoConfig();
            List<Configuracao> list = Configuracao_UABLL.listConfiguracao(cfg.Tela);

            var result = list.GroupBy(i => i.Filial);

            foreach (var r in result) {

                foreach (var item in r) {
                    // The first matching row wins. When there is none, ?? supplies a new
                    // Configuracao, so Valor is read from that object rather than from null.
                    cfg.QuantidadeManual = (r.FirstOrDefault(i => i.Config.Equals(nameof(cfg.QuantidadeManual))) ?? new Configuracao()).Valor.toBool();
                    cfg.Modo = (r.FirstOrDefault(i => i.Config.Equals(nameof(cfg.Modo))) ?? new Configuracao()).Valor.toInt();
                }

                Configuracao_UABLL.saveJson(cfg, r.Key);

            }
        }
    }
}
