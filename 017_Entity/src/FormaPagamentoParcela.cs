using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// The interest a payment method charges for a number of installments.
    /// </summary>
    [Serializable]
    public class FormaPagamentoParcela
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid FormaPagamento__Ide { get; set; }
        public int Parcela { get; set; }
        public int JurosTipo { get; set; }
        public decimal JurosPerc { get; set; }
        public decimal JurosValor { get; set; }
        public bool ImprimirResumoTicket { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        public FormaPagamentoParcela()
        {
            Ide = Guid.Empty;
            Id = 0;
            FormaPagamento__Ide = Guid.Empty;
            Parcela = 0;
            JurosTipo = 0;
            JurosPerc = 0;
            JurosValor = 0;
            ImprimirResumoTicket = false;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
            SaveWeb = false;
        }
    }
}
