/*
 * Holds one row of a movement search: IDs, operation type, sequence, branch, supplier, total,
 * creation and delivery dates, city and seller. The constructor gives every member a neutral
 * starting value.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity.Models.Input.PedidoInputModels
{
    public class BuscaMovimentoViewModel
    {
        public Guid Ide { get; set; }
        public Guid IdeFornecedor { get; set; }
        public string TipoOperacao { get; set; }
        public int Sequencia { get; set; }
        public int FilialCodigo { get; set; }
        public string NomeFornecedor { get; set; }
        public decimal TotalFinal { get; set; }
        public DateTime DataCriacao { get; set; }
        public DateTime PrevisaoEntrega { get; set; }
        public string CidadeFornecedor { get; set; }
        public string NomeVendedor { get; set; }

        public BuscaMovimentoViewModel()
        {
            Ide = Guid.Empty;
            IdeFornecedor = Guid.Empty;
            TipoOperacao = EnumExtension.toString(Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Todos);
            Sequencia = 0;
            FilialCodigo = 0;
            NomeFornecedor = CidadeFornecedor = NomeVendedor = string.Empty;
            TotalFinal = 0.0m;
            // Both dates share the value from Tool.getDefaultDateTime, so a row whose dates were
            // never set can be spotted by comparing against that value.
            DataCriacao = PrevisaoEntrega = Tool.getDefaultDateTime();
        }
    }
}
