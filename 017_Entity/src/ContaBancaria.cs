using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// A bank account of a branch: bank, branch office and account numbers with their check digits.
    /// </summary>
    [Serializable]
    public class ContaBancaria
    {
        public Filial Filial { get; set; }
        public Banco Banco { get; set; }
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public int Filial__Codigo { get { return Filial.Codigo; } set { Filial.Codigo = value; } }
        public string Nome { get; set; }
        public int Banco__Codigo { get { return Banco.Codigo; } set { Banco.Codigo = value; } }
        public string BancoDigito { get; set; }
        public string Agencia { get; set; }
        public string AgenciaDigito { get; set; }
        public string Conta { get; set; }
        public string ContaDigito { get; set; }
        public bool Inativo { get; set; }
        public int Status { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool SaveWeb { get; set; }
        /// <summary>
        /// The account's portfolios (ContaBancariaCarteira rows of this account), loaded and saved
        /// with it by ContaBancariaBLL; not a column of the account.
        /// </summary>
        public System.Collections.Generic.List<ContaBancariaCarteira> Carteiras { get; set; } = new System.Collections.Generic.List<ContaBancariaCarteira>();

        public string getCodigoNome() => $"{Codigo} - {Nome}";

        public ContaBancaria()
        {
            Filial = new Filial();
            Banco = new Banco();
            Ide = Guid.Empty;
            Id = 0;
            Codigo = 0;
            Nome = string.Empty;
            BancoDigito = string.Empty;
            Agencia = string.Empty;
            AgenciaDigito = string.Empty;
            Conta = string.Empty;
            ContaDigito = string.Empty;
            Inativo = false;
            Status = Registro.Status.Ativo.toInt();
            DataAlteracao = Tool.getDefaultDateTime();
            SaveWeb = false;
        }

        /// <summary>The bank code with its check digit ("001-9"), as payment data asks for it.</summary>
        public string getBanco_Completo => Banco__Codigo.ToString("000") + (BancoDigito.isNotEmpty() ? "-" + BancoDigito : string.Empty);

        /// <summary>The agency with its check digit ("1234-5").</summary>
        public string getAgencia_Completa => Agencia + (AgenciaDigito.isNotEmpty() ? "-" + AgenciaDigito : string.Empty);
    }
}
