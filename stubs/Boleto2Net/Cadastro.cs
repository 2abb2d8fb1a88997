// Stand-in for Boleto2Net: the parties and the account of a bank slip (ContaBancaria, Endereco,
// Cedente, Sacado) and the kinds the slip is filled with.
using System.Linq;

namespace Boleto2Net
{
    public enum TipoCarteira { CarteiraCobrancaSimples, CarteiraCobrancaVinculada, CarteiraCobrancaDescontada }

    public enum TipoImpressaoBoleto { Banco, Empresa }

    public enum TipoFormaCadastramento { ComRegistro, SemRegistro }

    public enum TipoDocumento { Tradicional, Escritural }

    /// <summary>
    /// Kind of the document the slip charges (DM: trade bill, DS: service bill, NP: promissory
    /// note, RC: receipt, OU: other).
    /// </summary>
    public enum TipoEspecieDocumento { DM, DS, NP, RC, OU }

    public class ContaBancaria
    {
        public string Agencia { get; set; } = string.Empty;
        public string DigitoAgencia { get; set; } = string.Empty;
        public string Conta { get; set; } = string.Empty;
        public string DigitoConta { get; set; } = string.Empty;
        public string OperacaoConta { get; set; } = string.Empty;
        public string CarteiraPadrao { get; set; } = string.Empty;
        public string VariacaoCarteiraPadrao { get; set; } = string.Empty;
        public TipoCarteira TipoCarteiraPadrao { get; set; }
        public int CodigoBancoCorrespondente { get; set; }
        public TipoImpressaoBoleto TipoImpressaoBoleto { get; set; }
        public TipoFormaCadastramento TipoFormaCadastramento { get; set; }
        public TipoDocumento TipoDocumento { get; set; }
    }

    public class Endereco
    {
        public string LogradouroEndereco { get; set; } = string.Empty;
        public string LogradouroNumero { get; set; } = string.Empty;
        public string LogradouroComplemento { get; set; } = string.Empty;
        public string Bairro { get; set; } = string.Empty;
        public string Cidade { get; set; } = string.Empty;
        public string CEP { get; set; } = string.Empty;
        public string UF { get; set; } = string.Empty;

        public string Linha1 => string.Join(", ", new[] { LogradouroEndereco, LogradouroNumero, LogradouroComplemento }.Where(i => !string.IsNullOrWhiteSpace(i)));
        public string Linha2 => string.Join(" - ", new[] { Bairro, Cidade, UF, CEP }.Where(i => !string.IsNullOrWhiteSpace(i)));
    }

    public abstract class Pessoa
    {
        public string Nome { get; set; } = string.Empty;
        public string CPFCNPJ { get; set; } = string.Empty;
        public Endereco Endereco { get; set; } = new Endereco();

        /// <summary>
        /// "CPF" or "CNPJ" by the number of digits of CPFCNPJ; with format "N" the full name of
        /// the kind.
        /// </summary>
        public string TipoCPFCNPJ(string formato)
        {
            bool cpf = new string((CPFCNPJ ?? string.Empty).Where(char.IsDigit).ToArray()).Length <= 11;
            if (formato == "N") return cpf ? "Cadastro de Pessoa Física" : "Cadastro Nacional de Pessoa Jurídica";
            return cpf ? "CPF" : "CNPJ";
        }
    }

    /// <summary>
    /// The beneficiary: who issues the slip and receives the payment.
    /// </summary>
    public class Cedente : Pessoa
    {
        public bool MostrarCNPJnoBoleto { get; set; }
        public string CodigoTransmissao { get; set; } = string.Empty;
        public ContaBancaria ContaBancaria { get; set; } = new ContaBancaria();
        public string Codigo { get; set; } = string.Empty;
        public string CodigoDV { get; set; } = string.Empty;
        public string Observacoes { get; set; } = string.Empty;
        public string CodigoFormatado { get; set; } = string.Empty;
    }

    /// <summary>
    /// The payer.
    /// </summary>
    public class Sacado : Pessoa
    {
    }
}
