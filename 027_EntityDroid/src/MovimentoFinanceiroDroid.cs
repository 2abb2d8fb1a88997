/*
 * One payment line of a movement: value, due date, line number and status, with a nested payment
 * method, TEF record and card administrator that the constructor creates so none start null.
 * Display strings for the method and value are stored separately from the numeric Valor.
 */
using EntityDroid.Util;
using System;

namespace EntityDroid
{
    public class MovimentoFinanceiroDroid
    {
        public Guid Ide { get; set; }
        public string getFormaPgto { get; set; }
        public string getValor { get; set; }
        public int Linha { get; set; }
        public decimal Valor { get; set; }
        public DateTime Vencimento { get; set; }
        public FormaPagamentoWrapperDroid Forma_Pagamento { get; set; }
        public MovimentoTefDroid Movimento_TEF { get; set; }
        public AdministradoraCartaoDroid AdministradoraCartao { get; set; }
        public int Status { get; set; }

        public MovimentoFinanceiroDroid()
        {
            this.Ide = Guid.Empty;
            this.getFormaPgto = this.getValor = string.Empty;
            this.Linha = 0;
            this.Valor = 0.00m;
            this.Vencimento = Tool.getDefaultDateTime();
            this.Forma_Pagamento = new FormaPagamentoWrapperDroid();
            this.Movimento_TEF = new MovimentoTefDroid();
            this.AdministradoraCartao = new AdministradoraCartaoDroid();
        }

        /// <summary>
        /// Active only when a TEF record is attached (its Ide not empty) and its
        /// Arq_Confirmacao_Cancelamento is empty; once that field holds content the TEF counts as
        /// inactive.
        /// </summary>
        public bool isTefAtivo() => this.Movimento_TEF.Ide.isNotEmpty() && Movimento_TEF.Arq_Confirmacao_Cancelamento.isEmpty();
    }
}
