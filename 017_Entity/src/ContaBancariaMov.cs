using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// An entry of a bank account statement, typed in or imported from an OFX file (the Ofx fields).
    /// </summary>
    [Serializable]
    public class ContaBancariaMov : INotifyPropertyChanged
    {
        public ContaBancaria ContaBancaria { get; set; }
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid ContaBancaria__Ide { get { return ContaBancaria.Ide; } set { ContaBancaria.Ide = value; } }
        public DateTime Data { get; set; }
        public decimal Valor { get; set; }
        public string Descricao { get; set; }
        public string Referencia { get; set; }
        public string TransactionID { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public DateTime OfxData { get; set; }
        public decimal OfxValor { get; set; }
        public string OfxMemo { get; set; }
        public string OfxCheckNum { get; set; }
        public string OfxTransactionId { get; set; }
        public string OfxReferenceNumber { get; set; }
        public string OfxSic { get; set; }
        public string OfxPayeeId { get; set; }
        public bool Importado { get; set; }
        public bool SaveWeb { get; set; }
        public int Tipo { get; set; }

        /// <summary>What the entry is linked to: the accounts it settled, the register entries, the related bank entries.</summary>
        public List<ContaBancariaMovLink> ContaBancariaMovLink { get; set; } = new List<ContaBancariaMovLink>();
        /// <summary>The links to payables/receivables.</summary>
        public List<ContaBancariaMovLink> ContaBancariaMovFinanceiroConta => ContaBancariaMovLink.Where(i => i.FinanceiroConta.Ide.isNotEmpty()).ToList();
        /// <summary>The account's balance before and after this entry (in the statement's order).</summary>
        public decimal SaldoAnterior { get; set; }
        public decimal SaldoFinal { get; set; }
        public decimal ValorAwaysPositivo => Valor.toPositiveValue();
        /// <summary>The part of the entry no linked account covers (the entry's amount less the accounts' values).</summary>
        public decimal DiferencaForFinanceiroConta => ValorAwaysPositivo - ContaBancariaMovFinanceiroConta.Sum(i => i.FinanceiroConta.Valor);

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public ContaBancariaMov()
        {
            ContaBancaria = new ContaBancaria();
            Ide = Guid.Empty;
            Id = 0;
            Data = Tool.getDefaultDateTime();
            Valor = 0;
            Descricao = string.Empty;
            Referencia = string.Empty;
            TransactionID = string.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
            OfxData = Tool.getDefaultDateTime();
            OfxValor = 0;
            OfxMemo = string.Empty;
            OfxCheckNum = string.Empty;
            OfxTransactionId = string.Empty;
            OfxReferenceNumber = string.Empty;
            OfxSic = string.Empty;
            OfxPayeeId = string.Empty;
            Importado = false;
            SaveWeb = false;
            Tipo = 0;
        }
    }
}
