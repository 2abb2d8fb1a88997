/*
 * Represents one product line on a preparation monitor: product name, quantity text, notes,
 * extras, table or order number, preparation time and a StatusProduto that moves among Ativo,
 * Pronto, Entregue and Cancelado. The static methods return sets of StatusProduto ints for
 * queries, and getStatusParaBusca chooses between two of them. The instance properties format
 * values for display and test StatusProduto against single enum values.
 */
using System;

using System.Collections.Generic;
using Util.Extensions;
using Util.Enumerators;

using Entity.Enumerators;
using MovimentoProdutoKdsEnumerators = Entity.Enumerators.MovimentoProdutoKdsEnumerators;

namespace Entity
{
    public class MovimentoProdutoKds
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Movimento__Ide { get; set; }
        public Guid MovimentoProduto__Ide { get; set; }
        public int Sequencia { get; set; }
        public int Filial { get; set; }
        public DateTime DataLancamento { get; set; }
        /// <summary>
        /// Kept as text rather than a number; getQtdeFormat appends " x" to it unchanged.
        /// </summary>
        public String Qtde { get; set; }
        public String FuncionarioApelido { get; set; }
        public int TempoPreparo { get; set; }
        public String ProdutoNome { get; set; }
        public String Observacao { get; set; }
        public String AdicionalKitCombinado { get; set; }
        public String Insumos { get; set; }
        public int TipoMesa { get; set; }
        public int NumeroMesa { get; set; }
        public int Pedido { get; set; }
        public DateTime DataPronto { get; set; }
        public DateTime DataEntregue { get; set; }
        public int StatusProduto { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Guid AreaImpressao__Ide { get; set; }
        public Guid Setor__Ide { get; set; }
        public int Status { get; set; }

        public MovimentoProdutoKds()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.MovimentoProduto__Ide = this.Movimento__Ide = Guid.Empty;
            this.Sequencia = 0;
            this.Filial = 0;
            this.DataLancamento = Util.Tool.getDefaultDateTime();
            this.FuncionarioApelido = this.Qtde = string.Empty;
            this.TempoPreparo = 0;
            this.ProdutoNome = string.Empty;
            this.AdicionalKitCombinado = this.Insumos = this.Observacao = string.Empty;
            // New lines default to the MESA table type.
            this.TipoMesa = Mesa.TIPO_MESA.MESA.toInt();
            this.NumeroMesa = this.Pedido = 0;
            this.DataPronto = Util.Tool.getDefaultDateTime();
            this.DataEntregue = Util.Tool.getDefaultDateTime();
            // StatusProduto, not Status, carries the monitor workflow. It starts at Ativo.
            this.StatusProduto = MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Ativo.toInt();
            this.DataAlteracao = Util.Tool.getDefaultDateTime();
            this.Setor__Ide = this.AreaImpressao__Ide = Guid.Empty;

            // Set to the literal 0 rather than to Registro.Status.Ativo as the other entities here
            // do.
            this.Status = 0;
        }

        /// <summary>
        /// Ativo, Pronto and Cancelado, leaving out Entregue. Each call builds a new list, so
        /// callers may modify the result.
        /// </summary>
        public static List<int> statusAtivosInMonitor()
        {
            return new List<int>()
            {
                MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Ativo.toInt(),
                MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Pronto.toInt(),
                MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Cancelado.toInt()
            };
        }

        /// <summary>
        /// Status que estão visíveis dependendo do filtro aplicado como todo dia
        /// </summary>
        public static List<int> statusVisibleInMonitor()
        {
            // Same as statusAtivosInMonitor plus Entregue.
            return new List<int>()
            {
                MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Ativo.toInt(),
                MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Pronto.toInt(),
                MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Cancelado.toInt(),
                MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Entregue.toInt()
            };
        }

        public static List<int> statusValido()
        {
            // Only Ativo and Pronto; cancelled and delivered lines are excluded.
            return new List<int>()
            {
                MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Ativo.toInt(),
                MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Pronto.toInt()
            };
        }

        public static List<int> getStatusParaBusca(Boolean buscaPadrao)
        {
            // When buscaPadrao is false, only delivered lines are returned. When it is true, the
            // three statuses from statusAtivosInMonitor are returned.
            return 
                !buscaPadrao 
                ? new List<int>(){ MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Entregue.toInt()}
                : statusAtivosInMonitor();
        }
        
        /// <summary>
        /// Elapsed time is measured from DataLancamento, the launch time of the line.
        /// </summary>
        public String getTempoPedido => DataLancamento.toStringIntervaloTempo();
        public String getQtdeFormat => Qtde + " x";
        /// <summary>
        /// TempoPreparo 15 gives "Tempo: 15 min"; 0 gives an empty string.
        /// </summary>
        public String getStrTempoDePreparo => TempoPreparo.isNotZero() ? String.Format("Tempo: {0} min", TempoPreparo) : String.Empty;
        /// <summary>
        /// Also true for Ativo, Cancelado and Entregue lines, not only for lines still being
        /// prepared.
        /// </summary>
        public Boolean isNotPronto => !isPronto;
        public Boolean isPronto => StatusProduto.Equals(MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Pronto.toInt());
        public Boolean isAtivo => StatusProduto.Equals(MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Ativo.toInt());
        public Boolean isCancelado => StatusProduto.Equals(MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Cancelado.toInt());
        public Boolean isNotCancelado => !isCancelado;
        /// <summary>
        /// True for every status except Entregue, including Cancelado.
        /// </summary>
        public Boolean isNotEntregue => !StatusProduto.Equals(MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Entregue.toInt());
    }
}
