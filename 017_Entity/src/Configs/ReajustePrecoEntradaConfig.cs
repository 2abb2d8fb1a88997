/*
 * Holds price-readjustment settings for entries under a Tela key: price tables to show, rounding
 * type and rounding value as ints, and the NaoReajustarPrecoCasoMarkupZerado flag, which is off by
 * default.
 */
using System;
using System.Collections.Generic;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;
using Util.Extensions;
using Util.Enumerators;
using Util;

namespace Entity.Configs
{
    public class ReajustePrecoEntradaConfig : BaseConfig<ReajustePrecoEntradaConfig>
    {
        public override string Tela { get { return "REAJUSTE_PRECO_ENTRADA_CONFIG"; } }
        public List<Guid> TabelaPrecoExibicao { get; set; }

        public int TipoArredondamento { get; set; }
        public int ValorArredondamento { get; set; }
        public Boolean NaoReajustarPrecoCasoMarkupZerado { get; set; }

        public ReajustePrecoEntradaConfig()
        {
            TabelaPrecoExibicao = new List<Guid>();
            // The enum is fully qualified because, inside this class, TipoArredondamento names the
            // int property.
            TipoArredondamento = Util.Enumerators.TipoArredondamento.Normal.toInt();
            ValorArredondamento = ValorArredondamentoEnumerator.None.toInt();
            NaoReajustarPrecoCasoMarkupZerado = false;
        }
    }
}
