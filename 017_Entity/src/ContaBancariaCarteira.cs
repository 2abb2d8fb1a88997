/*
 * Holds one wallet's agreement data as plain text and numbers. The constructor sets every text
 * field to empty, the counters to 0 and the status to active, and creates the owning account, so a
 * new wallet has no null members.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// A billing portfolio (carteira) of a bank account: the agreement data that bank slips and CNAB files carry.
    /// </summary>
    [Serializable]
    public class ContaBancariaCarteira
    {
        public ContaBancaria ContaBancaria { get; set; }
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        /// <summary>
        /// Reads and writes the Ide of the ContaBancaria object, so it throws if ContaBancaria was
        /// set to null. Setting it changes the referenced account object itself.
        /// </summary>
        public Guid ContaBancaria__Ide { get { return ContaBancaria.Ide; } set { ContaBancaria.Ide = value; } }
        public string Carteira { get; set; }
        public string CarteiraVariacao { get; set; }
        public string CarteiraRemessa { get; set; }
        public string CodTransmissao { get; set; }
        public string Convenio { get; set; }
        public string ConvenioDigito { get; set; }
        public string Cedente { get; set; }
        public int UltimaRemessa { get; set; }
        public string NossoNumero { get; set; }
        public string CCM { get; set; }
        public string MensagemBoleto1 { get; set; }
        public string MensagemBoleto2 { get; set; }
        public string MensagemBoleto3 { get; set; }
        public bool Inativo { get; set; }
        public int Status { get; set; }
        public DateTime DataAlteracao { get; set; }
        /// <summary>
        /// Holds a CnabRemessa.LayoutCnab value as an int: 1 for the 240 layout and 2 for 400.
        /// </summary>
        public int LayoutCnab { get; set; }
        public bool SaveWeb { get; set; }

        public ContaBancariaCarteira()
        {
            // A new account, whose Ide is Guid.Empty, lets ContaBancaria__Ide be read on a fresh
            // wallet.
            ContaBancaria = new ContaBancaria();
            Ide = Guid.Empty;
            Id = 0;
            Codigo = 0;
            Carteira = string.Empty;
            CarteiraVariacao = string.Empty;
            CarteiraRemessa = string.Empty;
            CodTransmissao = string.Empty;
            Convenio = string.Empty;
            ConvenioDigito = string.Empty;
            Cedente = string.Empty;
            UltimaRemessa = 0;
            NossoNumero = string.Empty;
            CCM = string.Empty;
            MensagemBoleto1 = string.Empty;
            MensagemBoleto2 = string.Empty;
            MensagemBoleto3 = string.Empty;
            Inativo = false;
            Status = Registro.Status.Ativo.toInt();
            DataAlteracao = Tool.getDefaultDateTime();
            // 0 matches neither layout value, so a new wallet has no layout until one is chosen.
            LayoutCnab = 0;
            SaveWeb = false;
        }

        /// <summary>
        /// The wallet as the bank screens show it: its code, wallet and account name.
        /// </summary>
        public string getNomeFormat => $"{Codigo} - {Carteira} - {ContaBancaria?.Nome}";
    }
}
