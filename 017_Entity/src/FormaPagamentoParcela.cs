using System;
using System.ComponentModel;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// An installment option of a payment method: the number of installments and the interest
    /// (or discount) it carries. The PDV shows one button per option, with the texts that
    /// FormaPagamento fills in (PrimeiraParcela, DemaisParcela, TotalFormat, Shortcut), and keeps
    /// the payment being entered for the option in DetalheParcela.
    /// </summary>
    [Serializable]
    public class FormaPagamentoParcela
    {
        public enum JUROS_TIPO
        {
            [Description("Nenhum")]
            NONE = 0,
            [Description("Nenhum")] Nenhum = NONE,
            [Description("Nenhum")] NAO_UTILIZAR = NONE,
            [Description("Nenhum")] SEM_JUROS_DESCONTO = NONE,
            [Description("Desconto")]
            DESCONTO = 1,
            [Description("Desconto")] Desconto = DESCONTO,
            [Description("Desconto")] DESCONTO_CONDICAO_PAGAMENTO = DESCONTO,
            [Description("Juros simples")]
            SIMPLES = 2,
            [Description("Juros compostos")]
            COMPOSTO = 3,
            [Description("Juros compostos amortizados")]
            COMPOSTO_AMORTIZADO = 4
        }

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

        public Movimento_Financeiro DetalheParcela { get; set; }
        public string PrimeiraParcela { get; set; }
        public string DemaisParcela { get; set; }
        public string TotalFormat { get; set; }
        public decimal ValorTotal { get; set; }
        public string Shortcut { get; set; }
        public bool IsShowMore { get; set; }

        /// <summary>
        /// The number of installments, one when none is set.
        /// </summary>
        public int getParcelaNotZero => Parcela.isZero() ? 1 : Parcela;

        public FormaPagamentoParcela()
        {
            DetalheParcela = new Movimento_Financeiro();
            Ide = Guid.Empty;
            FormaPagamento__Ide = Guid.Empty;
            Parcela = 0;
            JurosTipo = JUROS_TIPO.NONE.toInt();
            JurosPerc = 0;
            JurosValor = 0;
            ImprimirResumoTicket = false;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
            SaveWeb = false;
            PrimeiraParcela = string.Empty;
            DemaisParcela = string.Empty;
            TotalFormat = string.Empty;
            Shortcut = string.Empty;
        }

        /// <summary>
        /// The interest kinds as combo items, each value once.
        /// </summary>
        public static System.Collections.Generic.List<Util.CustomClasses.ItemCombobox> createEnumTipoJuros() => Util.Enum<JUROS_TIPO>.toItemCombobox;
    }
}
