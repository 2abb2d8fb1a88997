/*
 * Plain record of one price seen on a movement line: movement and line Guids, date, price,
 * quantity, Filial, sequence and operation type. The constructor uses chained assignments to start
 * each of them at empty, zero or the default date.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity
{
    public class ProdutoPrecoHistorico
    {
        public Guid Movimento__Ide { get; set; }

        public Guid Movimento_Produto__Ide { get; set; }

        public DateTime Data { get; set; }

        public decimal Preco { get; set; }
        
        public int Filial { get; set; }

        public int Sequencia { get; set; }

        public string TipoOperacao { get; set; }

        public decimal Qtde { get; set; }

        public ProdutoPrecoHistorico()
        {
            Movimento__Ide = Movimento_Produto__Ide = Guid.Empty;
            Data = Tool.getDefaultDateTime();
            Qtde = Preco = decimal.Zero;
            Filial = Sequencia = 0;
            TipoOperacao = string.Empty;
        }
    }
}
