/*
 * Search filter for the Saidas view, holding date and note-number ranges, many id filters, enums
 * for search and display mode, ten free text fields, ordering, paging, and a MovimentoConfig whose
 * field list is exposed as Fields. Some defaults come from the current Login state when the object
 * is built.
 */
using System;
using System.Collections.Generic;
using Entity.Configs;
using Util.Collections;
using Util.Enumerators;
using static Entity.Movimento;
using static Entity.Movimento_NFe;

namespace Entity.Parameter
{
    public class SaidasViewSuperBuscaParameter
    {
        public DateRangeVr DateRange { get; set; }
        public IntRangeVr RangeNumeroNota { get; set; }
        public int Sequencia { get; set; }
        public String Serie { get; set; }
        public int FilialCodigo { get; set; }
        public int OperacaoCodigo { get; set; }
        public int Prioridade { get; set; }
        public MovimentoConfig ConfigFields { get; set; }
        /// <summary>
        /// Reads and writes straight through ConfigFields, which the constructor leaves null.
        /// ConfigFields must therefore be assigned before Fields is used, or a
        /// NullReferenceException follows.
        /// </summary>
        public List<LayoutImpressaoField> Fields { 
            get { return this.ConfigFields.Fields; }
            set { this.ConfigFields.Fields = value; }
        }
        public TipoData TipoData { get; set; }
        public Guid MovimentoIde { get; set; }
        public Guid ClienteIde { get; set; }
        public List<Guid> SituacaoOSIde { get; set; }
        public Guid UsuarioAberturaOSIde { get; set; }
        public Guid VendedorIde { get; set; }
        public Guid TecnicoOSIde { get; set; }
        public Guid TipoOSIde { get; set; }
        public Guid Vendedor2Ide { get; set; }
        public int NumOS { get; set; }
        public TIPO_BUSCA_MOVIMENTO TipoBuscaMovimento { get; set; }
        public TIPO_TRATAMENTO_MOVIMENTO TipoVisualizacaoMovimento { get; set; }
        public SITUACAO_MOVIMENTO SituacaoMovimento { get; set; }
        public SITUACAO_BUSCA_VENDA SituacaoNota { get; set; }
        public Cidades Cidades { get; set; }
        public String Campo1 { get; set; }
        public String Campo2 { get; set; }
        public String Campo3 { get; set; }
        public String Campo4 { get; set; }
        public String Campo5 { get; set; }
        public String Campo6 { get; set; }
        public String Campo7 { get; set; }
        public String Campo8 { get; set; }
        public String Campo9 { get; set; }
        public String Campo10 { get; set; }
        public String OrderBy { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }
        public string Complemento { get; set; }
        public string Pedido { get; set; }
        public List<Guid> ListFormaPagamentoIde { get; set; }


        /// <summary>
        /// Reads Login.get while the object is built. FilialCodigo takes the current branch's
        /// Codigo and Take takes the current user's Linhas, so the page size follows that user
        /// setting while Skip starts at 0.
        /// </summary>
        public SaidasViewSuperBuscaParameter()
        {
            this.DateRange              = new DateRangeVr();
            this.RangeNumeroNota        = new IntRangeVr();
            this.FilialCodigo           = Login.get.Filial.Codigo;
            this.Sequencia              = Prioridade = 0;
            this.OperacaoCodigo         = 0;
            this.Serie                  = String.Empty;
            this.TipoData               = TipoData.DataLancamento;
            // One chained assignment sets all seven single-id filters to Guid.Empty.
            this.TecnicoOSIde           = this.Vendedor2Ide = this.TipoOSIde = this.VendedorIde = UsuarioAberturaOSIde = MovimentoIde = ClienteIde = Guid.Empty;
            NumOS                       = 0;
            TipoBuscaMovimento          = TIPO_BUSCA_MOVIMENTO.TODOS;
            TipoVisualizacaoMovimento   = TIPO_TRATAMENTO_MOVIMENTO.SAIDAS;
            Cidades                     = new Cidades();
            SituacaoMovimento           = SITUACAO_MOVIMENTO.TODOS;
            SituacaoNota                = SITUACAO_BUSCA_VENDA.NENHUMA;
            // The chained assignment gives the two texts and ten fields the same String.Empty
            // value. Strings are immutable, so assigning one of them later does not change the
            // others.
            Complemento                 = Pedido = Campo10 = Campo9 = Campo8 = Campo7 = Campo6 = Campo5 = Campo4 = Campo3 = Campo2 = Campo1 = String.Empty;
            OrderBy                     = string.Empty;
            Skip                        = 0;
            Take                        = Login.get.User.Linhas;
            // Each property starts with its own empty List instance.
            SituacaoOSIde               = new List<Guid>();
            ListFormaPagamentoIde       = new List<Guid>();
        }
    }
}
