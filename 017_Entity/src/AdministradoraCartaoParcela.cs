/*
 * Holds one fee row for a card administrator, covering a range of instalment counts, tied to a
 * branch code and optionally to its own bank account. AdministradoraCartao.getParcela chooses
 * among these rows.
 */
using System;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class AdministradoraCartaoParcela
    {
        public Guid Ide { get; set; }
        public int Filial__Codigo { get; set; }
        public int Id { get; set; }
        public Guid AdministradoraCartao__Ide { get; set; }
        public Guid ContaBancaria__Ide { get => ContaBancaria.Ide; set => ContaBancaria.Ide = value; }
        public IntRangeVr ParcelaRange { get; set; }
        public decimal Taxa { get; set; }
        public decimal TaxaFixa { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool SaveWeb { get; set; }
        public int Status { get; set; }
        public ContaBancaria ContaBancaria { get; set; }

        public AdministradoraCartaoParcela()
        {
            Ide = AdministradoraCartao__Ide = Guid.Empty;
            Status = Filial__Codigo = Id = 0;
            TaxaFixa = Taxa = 0;
            ParcelaRange = new IntRangeVr();
            SaveWeb = false;
            ContaBancaria = new ContaBancaria();
        }

        /// <summary>
        /// True when a bank account id is set.
        /// </summary>
        public bool isBaixaAutomatica() => ContaBancaria__Ide.isNotEmpty();

        /// <summary>
        /// Either fee counts. Zero or negative values do not.
        /// </summary>
        public bool hasTaxas() => Taxa.isGreaterThanZero() || TaxaFixa.isGreaterThanZero();
    }
}
