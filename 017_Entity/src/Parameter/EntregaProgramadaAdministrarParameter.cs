/*
 * Filters for managing scheduled deliveries. The constructor defaults to a range covering only
 * today, the Efetivação date type stored as an int, sequence 0, and an empty customer and product.
 * It also turns on the option that skips results with a zero final balance.
 */
using System;
using Entity.Enumerators;
using Util;
using Util.Collections;
using Util.Extensions;
using MovimentoProdutoEntregaEnumerators = Entity.Enumerators.MovimentoProdutoEntregaEnumerators;

namespace Entity.Parameter
{
    public class EntregaProgramadaAdministrarParameter
    {
        public DateRangeVr DateRangeFiltro { get; set; }
        public int TipoData { get; set; }
        public int Sequencia { get; set; }
        public Cli_For Cliente { get; set; }
        public Produto Produto { get; set; }
        public Filial Filial { get; set; }
        public bool NaoBuscarSaldoFinalZero { get; set; }

        public EntregaProgramadaAdministrarParameter()
        {
            DateRangeFiltro = new DateRangeVr(DateTime.Now.Date, DateTime.Now.Date);
            TipoData = MovimentoProdutoEntregaEnumerators.TipoDataMovimentoProdutoEntregaEnumerator.Efetivação.toInt();
            Sequencia = 0;
            Cliente = new Cli_For();
            Produto = new Produto();
            // Taken from Login.get.copyFilial when the object is built, so the login state must
            // already be available at that point.
            Filial = Login.get.copyFilial;
            NaoBuscarSaldoFinalZero = true;
        }
    }
}
