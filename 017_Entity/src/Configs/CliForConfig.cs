/*
 * Customer and supplier registration settings: flags marking fields as required, SPC and credit
 * values, and the default person type. The class derives from BaseConfig and passes its TELA value
 * through the overridden Tela property. getLimiteCredito chooses between the configured default
 * credit limit and the record's own limit, depending on whether the record has an identifier.
 */
using Util.Extensions;

namespace Entity.Configs
{
    public class CliForConfig : BaseConfig<CliForConfig>
    {
        /// <summary>
        /// Returns the TELA field, so the base class gets CLI_FOR_CONFIG unless TELA is reassigned
        /// on the instance.
        /// </summary>
        public override string Tela => TELA;

    public bool ObrigatorioFantasia { get; set; }
    public bool ObrigatorioEnderecoAndNumero { get; set; }
    public bool ObrigatorioComplemento { get; set; }
    public bool ObrigatorioBairro { get; set; }
    public bool ObrigatorioReferencia { get; set; }
    public bool ObrigatorioCidade { get; set; }
    public bool ObrigatorioUf { get; set; }
    public bool ObrigatorioCep { get; set; }
    public bool ObrigatorioCpfOrCnpj { get; set; }
    public bool ObrigatorioInscricao { get; set; }
    public bool ObrigatorioSexo { get; set; }
    public bool ObrigatorioTelefone { get; set; }
    public bool ObrigatorioEmail { get; set; }
    public bool ObrigatorioContato { get; set; }
    public bool ObrigatorioNascimento { get; set; }
    public bool ObrigatorioCelular { get; set; }    
    public bool ObrigatorioDiaBase { get; set; }
    public bool ObrigatorioLimiteCredito { get; set; }
    public bool ObrigatorioInformacoesSpc { get; set; }
    public int ValidadeConsultaSpc { get; set; }
    public int PercentualSalario { get; set; }
    public bool HabilitarReceituario { get; set; }
    public string PadraoFisicaJuridica { get; set; }
    public bool PermiteCnpjRepetido { get; set; }
    public bool ReceituarioHabilitarPreenchimentoAutomatico { get; set; }
    public bool BloquearGeradorCodigo { get; set; }
    public bool SolicitaContatoSaida { get; set; }
    public bool ObrigatorioPreenchimentoComissao { get; set; }
    public bool UtilizaMascaraDddParaFone1 { get; set; }
    public decimal LimiteCreditoPadrao { get; set; }
    public string TELA = "CLI_FOR_CONFIG";

        public CliForConfig()
        {
            // The chained assignment covers every boolean property of the class, so all
            // required-field flags and optional behaviours start off.
            this.HabilitarReceituario = this.UtilizaMascaraDddParaFone1 = this.ObrigatorioPreenchimentoComissao = this.SolicitaContatoSaida = this.BloquearGeradorCodigo = this.ReceituarioHabilitarPreenchimentoAutomatico = this.PermiteCnpjRepetido = this.ObrigatorioInformacoesSpc = this.ObrigatorioLimiteCredito = this.ObrigatorioDiaBase = this.ObrigatorioCelular = this.ObrigatorioNascimento = this.ObrigatorioContato = this.ObrigatorioEmail = this.ObrigatorioTelefone = this.ObrigatorioSexo = this.ObrigatorioInscricao = this.ObrigatorioCpfOrCnpj = this.ObrigatorioCep = this.ObrigatorioUf = this.ObrigatorioCidade = this.ObrigatorioReferencia = this.ObrigatorioBairro = this.ObrigatorioComplemento = this.ObrigatorioEnderecoAndNumero = this.ObrigatorioFantasia = false;
            this.ValidadeConsultaSpc = this.PercentualSalario = 0;
            this.LimiteCreditoPadrao = 0;
            // The default person type is stored as the description text of FISICA, not as its
            // number.
            this.PadraoFisicaJuridica = Cli_For.FISICA_JURIDICA.FISICA.toStringDescription();
        }
        /// <summary>
        /// A record whose Ide isEmpty() reports as empty gets LimiteCreditoPadrao; any other record
        /// gets its own Limite_Credito, even zero. Example: default 500, record with empty Ide
        /// gives 500, while a record with an Ide and limit 0 gives 0.
        /// </summary>
        public decimal getLimiteCredito(Cli_For cliente)
        {
            if (cliente.Ide.isEmpty())
            {
                return this.LimiteCreditoPadrao;
            }
            return cliente.Limite_Credito;
        }
    }
}
