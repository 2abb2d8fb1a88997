using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// An iFood event that the system received (polling) and has to acknowledge: its id, the
    /// order it belongs to (CorrelationId), the event type (TIPO_EVENTO) and the courier data.
    /// </summary>
    [Serializable]
    public class MovimentoDeliveryIfoodConhecimento
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string IdIfood { get; set; }
        public string CorrelationId { get; set; }
        public int Tipo { get; set; }
        public DateTime DataCriacao { get; set; }
        public string NomeEntregadorIfood { get; set; }
        public string CodigoEntrega { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        /// <summary>
        /// Shown with an event that failed: the event's description and the order it belongs to,
        /// read from iFood; not stored.
        /// </summary>
        public string getTipoEventoDescription { get; set; }
        public string NumPedidoIFood { get; set; }
        public decimal ValorPedido { get; set; }
        public string NomeCliente { get; set; }

        public MovimentoDeliveryIfoodConhecimento()
        {
            Ide = Guid.Empty;
            IdIfood = string.Empty;
            CorrelationId = string.Empty;
            DataCriacao = Tool.getDefaultDateTime();
            NomeEntregadorIfood = string.Empty;
            CodigoEntrega = string.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Normal.toInt();
        }
    }
}
