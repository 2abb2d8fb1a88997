/*
 * Holds one flattened movement line for the movements report, mixing customer, product, seller,
 * branch and operation data in plain fields, with a single nested Produto in Prod. The constructor
 * gives every string field, both Guid fields and the date a starting value, so a row built empty
 * has no null text.
 */
using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// One movement line of the movements report: customer, product, values and the movement's state.
    /// </summary>
    [Serializable]
    public class RelMovimentos
    {
        public int Ordem { get; set; }
        public string Cliente__Nome { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }
        public string Classificacao { get; set; }
        /// <summary>
        /// Vendedor and Filial are kept as integer codes, not as nested objects.
        /// </summary>
        public int Vendedor { get; set; }
        public int Filial { get; set; }
        public decimal ValorUnitario { get; set; }
        public Guid Cli_For__Ide { get; set; }
        /// <summary>
        /// Cliente holds a long value, separate from the Guid in Cli_For__Ide.
        /// </summary>
        public long Cliente { get; set; }
        public string ClienteTelefone { get; set; }
        public string Cliente__CNPJ { get; set; }
        /// <summary>
        /// Produto here is a string; the Produto entity type is held by Prod instead.
        /// </summary>
        public string Produto { get; set; }
        public string Produto_Descricao { get; set; }
        public int Sequencia { get; set; }
        public DateTime Data { get; set; }
        public bool Efetivado { get; set; }
        public bool Desefetivado { get; set; }
        public string Tipo_Operacao { get; set; }
        public string Operacao { get; set; }
        public string Tipo { get; set; }
        public string TipoMP { get; set; }
        public decimal Desconto { get; set; }
        public int Operacao__Codigo { get; set; }
        public Guid Movimento__Ide { get; set; }
        public Produto Prod { get; set; }

        public RelMovimentos()
        {
            Cliente__Nome = string.Empty;
            Classificacao = string.Empty;
            Cli_For__Ide = Guid.Empty;
            ClienteTelefone = string.Empty;
            Cliente__CNPJ = string.Empty;
            Produto = string.Empty;
            Produto_Descricao = string.Empty;
            Data = Tool.getDefaultDateTime();
            Tipo_Operacao = string.Empty;
            Operacao = string.Empty;
            Tipo = string.Empty;
            TipoMP = string.Empty;
            Movimento__Ide = Guid.Empty;
            Prod = new Produto();
        }
    }
}
