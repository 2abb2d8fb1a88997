/*
 * Search filter for the entry view, holding client, employee and record ids, ranges for the own
 * and supplier note numbers, situation, date range, branch, config, sequence, ordering and paging.
 */
using System;
using Util.Collections;
using Entity.Configs;
using static Entity.Movimento;

namespace Entity.Parameter
{
    public class SuperBuscaEntradaViewParameter
    {
        public Guid ClienteIde { get; set; }
        public Guid FuncionarioIde { get; set; }
        public Guid Ide { get; set; }
        public int OperacaoCodigo { get; set; }
        public IntRangeVr RangeNumeroNota { get; set; }
        public IntRangeVr RangeNumeroNotaFornecedor { get; set; }
        public int Situacao { get; set; }
        public DateRangeVr DateRange { get; set; }
        public TIPO_BUSCA_MOVIMENTO Efetivacao { get; set; }
        public MovimentoConfig ConfigFields { get; set; }
        public int Filial { get; set; }
        public int Sequencia { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }
        public string OrderBy { get; set; }
        public string Complemento { get; set; }
        public string Pedido { get; set; }

        public SuperBuscaEntradaViewParameter()
        {
            // default(Guid) is Guid.Empty, so all three ids start empty.
            this.ClienteIde = this.FuncionarioIde = this.Ide = default(Guid);
            this.OperacaoCodigo = 0;
            this.RangeNumeroNota = new IntRangeVr();
            this.RangeNumeroNotaFornecedor = new IntRangeVr();
            this.Situacao = 0;
            this.DateRange = new DateRangeVr();
            this.Filial = Login.get.Filial.Codigo;
            // ConfigFields is built for the EntradaView window, and Filial above takes the current
            // login branch's Codigo.
            this.ConfigFields = new MovimentoConfig(MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.EntradaView);
            this.Sequencia = 0;
            // Efetivacao, Skip, Take and OrderBy are not set here, so they keep their type
            // defaults: the enum's zero value, 0, 0 and null.
            this.Complemento = Pedido = string.Empty;
        }
    }//End class
}//End namespace
