using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Extensions;
using Entity.Enumerators.MovimentoEnumerators.TefEnumerators.PaygoEnumerators;
using System.ComponentModel;

namespace Entity
{
    [Serializable]
    public class AdministradoraCartao
    {
        /// <summary>
        /// The enum values are the character codes of 'D' and 'C', and Tipo stores the one-letter
        /// Description string, not the number.
        /// </summary>
        public enum TIPO_CARTAO { [Description("D")] DEBITO = 'D', [Description("C")] CREDITO = 'C', [Description("C")] CRÉDITO = CREDITO,
            // The names the SPED and SINTEGRA code uses for the same values.
            [Description("C")]
            Credito = CREDITO,
            [Description("D")]
            Debito = DEBITO, }

        public int Codigo { get; set; }
        public string Nome { get; set; }
        public BandeiraCartao BandeiraCartao { get; set; }
        public Guid Bandeira__Ide { get => BandeiraCartao.Ide; set => BandeiraCartao.Ide = value; }

        public string Tipo { get; set; }
        public bool Inativo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Dias { get; set; }
        public decimal Taxa { get; set; }
        public int Status { get; set; }
        public bool DebitoPreDatado { get; set; }
        public bool Voucher { get; set; }
        public bool Pix { get; set; }
        public Guid Cli_For__Ide
        {
            get
            {
                // The Ide accessors create Cli_For on demand, so setting Cli_For to null later
                // does not make them throw.
                if (Cli_For == null) Cli_For = new Cli_For();
                return Cli_For.Ide;
            }
            set
            {
                if (Cli_For == null) Cli_For = new Cli_For();
                Cli_For.Ide = value;
            }
        }
        public string Adquirente { get; set; }
        public string CodigoMarketPlace { get; set; }
        public bool Intermediador { get; set; }
        public decimal TaxaFixa { get; set; }
        public ContaBancaria ContaBancaria { get; set; }
        /// <summary>
        /// Unlike Cli_For__Ide, these pass-through properties need ContaBancaria and PlanoConta1 to
        /// be non-null, as the constructor leaves them.
        /// </summary>
        public Guid ContaBancaria__Ide { get => ContaBancaria.Ide; set => ContaBancaria.Ide = value; }
        public Guid Ide { get; set; }
        public bool SaveWeb { get; set; }
        public int DiasDemaisParcelas { get; set; }
        public int TipoPosIntegrado { get; set; }
        public string ChaveUnicaEmpresaPos { get; set; }
        public string SerialPos { get; set; }
        public PlanoConta1 PlanoConta1 { get; set; }
        public int PlanoConta1__Codigo { get => PlanoConta1.Codigo; set => PlanoConta1.Codigo = value; }
        public Guid PlanoConta1__Ide { get => PlanoConta1.Ide; set => PlanoConta1.Ide = value; }
        public string ShipayPixDict { get; set; }
        public string IdentificadorTef { get; set; }

        public AdministradoraCartao()
        {
            Codigo = 0;
            Nome = string.Empty;
            Tipo = TIPO_CARTAO.DEBITO.toStringDescription();
            Inativo = false;
            Dias = 0;
            Taxa = 0;
            Status = (int)Registro.Status.Atual;
            DataAlteracao = Tool.getDefaultDateTime();
            DebitoPreDatado = false;
            Voucher = false;
            Pix = false;
            Cli_For__Ide = Guid.Empty;
            Adquirente = string.Empty;
            BandeiraCartao = new BandeiraCartao();
            Intermediador = false;
            CodigoMarketPlace = string.Empty;
            // This is zero with scale 2, so the value keeps two decimal places (0.00) when
            // formatted.
            TaxaFixa = new Decimal(0, 0, 0, false, 2);
            ContaBancaria = new ContaBancaria();
            DiasDemaisParcelas = 0;
            ParcelaSelecionada = new AdministradoraCartaoParcela();
            Parcela = new List<AdministradoraCartaoParcela>();
            TipoPosIntegrado = 0;
            ChaveUnicaEmpresaPos = string.Empty;
            SerialPos = string.Empty;
            Ide = Guid.Empty;
            SaveWeb = false;
            PlanoConta1 = new PlanoConta1();
            ShipayPixDict = IdentificadorTef = string.Empty;
        }

        public Cli_For Cli_For { get; set; }

        public List<AdministradoraCartaoParcela> Parcela { get; set; }
        public List<AdministradoraCartaoParcela> ParcelaOnlyActive => Parcela.Where(i => i.Status.isNotApagado()).ToList();

        public AdministradoraCartaoParcela ParcelaSelecionada { get; set; }

        public bool isCredito() => Tipo.Equals(TIPO_CARTAO.CREDITO.toStringDescription());

        public bool isDebito() => Tipo.Equals(TIPO_CARTAO.DEBITO.toStringDescription());

        public string getTipo
        {
            get
            {
                // This compares against the raw enum characters; a Tipo other than "C" or "D"
                // gives an empty string.
                return Tipo == $"{(char)TIPO_CARTAO.CREDITO}" ? "Crédito" : Tipo == $"{(char)TIPO_CARTAO.DEBITO}" ? "Débito" : string.Empty;
            }
        }

        public int getFormaPagamentoPaygo() => Pix ? (int)FormaDePagamento.CarteiraDigital : (int)FormaDePagamento.Cartao;

        /// <summary>
        /// When several active ranges contain the instalment, a rule for a specific branch wins
        /// over a higher-numbered or general one, then the range ending highest; with no match an
        /// empty parcel with zero fees is returned, never null.
        /// </summary>
        public AdministradoraCartaoParcela getParcela(int parcela) => ParcelaOnlyActive.Where(i => i.ParcelaRange.isBetween(parcela)).OrderByDescending(i => i.Filial__Codigo).ThenByDescending(i => i.ParcelaRange.EndInt).FirstOrDefault() ?? new AdministradoraCartaoParcela();

        /// <summary>
        /// The first instalment settles after Dias and each later one after DiasDemaisParcelas
        /// more, e.g. Dias 30 and DiasDemaisParcelas 30 give 90 days for instalment 3; parcela 0
        /// subtracts one step.
        /// </summary>
        public int getDiasByParcela(int parcela) => Dias + ((parcela - 1) * DiasDemaisParcelas);

        public bool hasCliForAndPlanoConta() => Cli_For__Ide.isNotEmpty() && PlanoConta1__Codigo.isNotZero();

        /// <summary>
        /// Automatic fee settlement needs a fee on the selected instalment plus both a counterpart
        /// and an account plan code.
        /// </summary>
        public bool isGerarBaixaAutomaticaDaTaxa() => ParcelaSelecionada.hasTaxas() && hasCliForAndPlanoConta();
    }
}
