/*
 * For each Filial that has setting rows for the screen, reads the raw TabelaPrecoExibicao text
 * directly through Configuracao_UADAL. It then saves a fresh ReajustePrecoEntradaConfig that holds
 * this text as a list of Guids.
 */
using DAL;
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace UpdateAutomatic.BLL.Config {
    class ReajustePrecoEntradaConfigBLL {

        internal static void ajuste() {

            ReajustePrecoEntradaConfig cfg = new ReajustePrecoEntradaConfig();
            List<Configuracao> list = Configuracao_UABLL.listConfiguracao(cfg.Tela);

            var result = list.GroupBy(i => i.Filial);

            foreach (var r in result) {

                ReajustePrecoEntradaConfig cfg_aux = new ReajustePrecoEntradaConfig();

                string lista = Configuracao_UADAL.getValor(r.Key, nameof(cfg_aux.TabelaPrecoExibicao), cfg_aux.Tela);

                // Comma-separated text becomes one toGuid result per piece, so "a,b" gives two
                // entries, while empty text gives an empty list.
                cfg_aux.TabelaPrecoExibicao = lista.isNotEmpty() ? lista.Split(',').Select(i => i.toGuid()).ToList() : new List<Guid>();

                Configuracao_UABLL.saveJson(cfg_aux, r.Key);

            }
        }

    }
}
