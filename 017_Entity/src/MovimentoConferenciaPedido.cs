/*
 * Records the margins and tax calculation type used when checking an order (Pedido__Ide) against a
 * movement (Movimento__Ide), and who did the check. New records start active, with zero margins
 * and an empty checker.
 */
using System;
using Util.Extensions;
using Util.Enumerators;

namespace Entity
{
    [Serializable]
    public class MovimentoConferenciaPedido
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Movimento__Ide { get; set; }
        public Guid Pedido__Ide { get; set; }
        public int TipoCalculoImposto { get; set; }
        public Decimal MargemQtde { get; set; }
        public Decimal MargemValor { get; set; }
        public Decimal MargemFracionado { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public Funcionario ConferidoPor { get; set; }
        /// <summary>
        /// Reads and writes straight through to ConferidoPor, so ConferidoPor must not be null.
        /// Assigning a new Funcionario afterwards discards any Ide set through this property.
        /// </summary>
        public Guid ConferidoPor__Ide { get => ConferidoPor.Ide; set => ConferidoPor.Ide = value; }

        public MovimentoConferenciaPedido()
        {
            this.Ide = System.Guid.Empty;
            this.Id = 0;
            this.Movimento__Ide = System.Guid.Empty;
            this.Pedido__Ide = System.Guid.Empty;
            this.TipoCalculoImposto = 0;
            this.MargemQtde = 0;
            this.MargemValor = 0;
            this.DataAlteracao = Util.Tool.getDefaultDateTime();
            this.Status = Registro.Status.Ativo.toInt();
            // Created here so ConferidoPor__Ide works immediately after construction.
            this.ConferidoPor = new Funcionario();
        }
    }
}
