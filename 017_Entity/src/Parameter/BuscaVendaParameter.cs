/*
 * Carries the filters of a sale search: paging (Skip, Take, OrderBy), three integer ranges, status
 * and note-model choices, a date range, seller, customer, operation codes, payment-form ids, an
 * observation text and a totals holder. The constructor gives non-null defaults: empty nested
 * objects and lists, "all" choices, the NFCe model and a range covering only today. isValid hands
 * each range to its own check. The two Ide properties read through to the nested objects on every
 * access.
 */
using System;
using System.Collections.Generic;
using Entity.Interfaces;
using Entity.Models.View.MovimentoViewModels;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;
using static Entity.Movimento;

namespace Entity.Parameter
{
    public class BuscaVendaParameter : IBaseCollection
    {
        public Financeiro_Caixa_Mov CaixaMov { get; set; }
        /// <summary>
        /// Skip and Take both start at 0 in the constructor.
        /// </summary>
        public int Skip { get; set; }
        public int Take { get; set; }
        public string OrderBy { get; set; }
        public IntRangeVr NfCodigoRange { get; set; }
        public IntRangeVr SequenciaRange { get; set; }
        public IntRangeVr MesaCodigoRange { get; set; }
        public int StatusMesa { get; set; }
        public TIPO_BUSCA_MOVIMENTO Situacao { get; set; }
        public Movimento_NFe.SITUACAO_BUSCA_VENDA StatusNf { get; set; }
        public Movimento_NFe.MODELO ModeloNf { get; set; }
        public DateRangeVr DataMovimentoRange { get; set; }
        public Funcionario Vendedor { get; set; }
        public Cli_For Cliente { get; set; }
        public List<int> OperacaoCodigo { get; set; }
        public List<Guid> FormaPagamentoIde { get; set; }
        public bool ReloadTotalizadores { get; set; }
        public TotalizadoresMovimentoForBuscaVendaViewModel TotalizadorMovimentos { get; set; }
        public string Observacao { get; set; }

        public BuscaVendaParameter()
        {
            CaixaMov = new Financeiro_Caixa_Mov();
            Skip = 0;
            Take = 0;
            OrderBy = string.Empty;
            NfCodigoRange = new IntRangeVr();
            SequenciaRange = new IntRangeVr();
            MesaCodigoRange = new IntRangeVr();
            StatusMesa = (Registro.Status.TODOS).toInt();
            Situacao = TIPO_BUSCA_MOVIMENTO.TODOS;
            StatusNf = Movimento_NFe.SITUACAO_BUSCA_VENDA.NENHUMA;
            ModeloNf = Movimento_NFe.MODELO.NFCe;
            // Both bounds come from DateTime.Now.Date, which is midnight of the current day. An
            // untouched parameter therefore searches only today's movements.
            DataMovimentoRange = new DateRangeVr(DateTime.Now.Date, DateTime.Now.Date);

            Vendedor = new Funcionario();
            Cliente = new Cli_For();
            OperacaoCodigo = new List<int>();
            FormaPagamentoIde = new List<Guid>();
            ReloadTotalizadores = false;
            TotalizadorMovimentos = new TotalizadoresMovimentoForBuscaVendaViewModel();
            Observacao = string.Empty;
        }

        /// <summary>
        /// Expression-bodied, so it follows whatever Cliente currently holds; replacing Cliente
        /// changes the returned Ide.
        /// </summary>
        public Guid Cliente__Ide => Cliente.Ide;
        public Guid CaixaMov__Ide => CaixaMov.Ide;


        /// <summary>
        /// Checks the ranges of the search; each throws on a start above its end.
        /// </summary>
        public void isValid()
        {
            // The date range is checked first, then sequence, note code and table code. When one
            // of them throws, the ranges after it are not checked.
            DataMovimentoRange.isValid();
            SequenciaRange.isValid();
            NfCodigoRange.isValid();
            MesaCodigoRange.isValid();
        }
    }
}
