/*
 * Row for the transfer grid: identifier, date, sequence, employee, description, origin and
 * destination branches, three state flags and a numeric situation, which alone picks the status
 * icon.
 */
using System;
using Util.Extensions;

namespace Entity.Models.View.TransferenciaViewModels
{
    public class TransferenciaGridViewModel
    {
        public Guid Ide { get; set; }
        public DateTime Data { get; set; }
        public int Sequencia { get; set; }
        public string Funcionario { get; set; }
        public string Descricao { get; set; }        
        public string FilialOrigem { get; set; }
        public string FilialDestino { get; set; }
        public bool Efetivado { get; set; }
        public bool Desefetivado { get; set; }
        public bool Recebido { get; set; }
        public int Situacao { get; set; }
        public String getImageSituacaoSource
        {
            get
            {
                // Checks Situacao against each SITUACAO member in turn and returns that member's
                // icon path under /Resources/img/icons; any other value returns an empty string.
                // Efetivado, Desefetivado and Recebido play no part in the choice.
                if (this.Situacao.Equals(Transferencia.SITUACAO.ANDAMENTO.toInt())) return "/Resources/img/icons/andamento.png";
                else if (this.Situacao.Equals(Transferencia.SITUACAO.SEPARACAO.toInt())) return "/Resources/img/icons/separacao.png";
                else if (this.Situacao.Equals(Transferencia.SITUACAO.TRANSPORTE.toInt())) return "/Resources/img/icons/transporte.png";
                else if (this.Situacao.Equals(Transferencia.SITUACAO.CONFERENCIA.toInt())) return "/Resources/img/icons/conferencia.png";
                else if (this.Situacao.Equals(Transferencia.SITUACAO.CONCLUIDA.toInt())) return "/Resources/img/icons/concluida.png";
                else if (this.Situacao.Equals(Transferencia.SITUACAO.Cancelada.toInt())) return "/Resources/img/icons/cart_not.png";
                else return string.Empty;
            }
        }
    }
}
