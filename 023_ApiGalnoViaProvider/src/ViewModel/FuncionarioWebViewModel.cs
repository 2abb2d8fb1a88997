/*
 * Holds one staff record as flat properties: personal and document data, address, role flags such
 * as Vendedor or Garcom, commission and discount limits, salary bank details and links to other
 * records by Guid. The class has no logic, so renaming any member breaks the name-based mapping,
 * and unset value-type members keep 0, false, Guid.Empty or DateTime.MinValue.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// Funcionario as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FuncionarioWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        /// <summary>
        /// Codigo is an int while Ide is a Guid; both are carried, and nothing here keeps them
        /// consistent with each other.
        /// </summary>
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public string Apelido { get; set; }
        public string Senha { get; set; }
        public string Endereco { get; set; }
        public string Num { get; set; }
        public string Comp { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string UF { get; set; }
        public string CEP { get; set; }
        public string CPF { get; set; }
        public string RG { get; set; }
        public string Telefone { get; set; }
        public string Cargo { get; set; }
        public bool Liberado { get; set; }
        public bool Vendedor { get; set; }
        public bool Tecnico { get; set; }
        public bool Inativo { get; set; }
        /// <summary>
        /// ComissaoVenda, ComissaoServico and DescontoMaximo are decimal with no range check, and
        /// the Vendedor2 commissions are separate members that are not derived from these.
        /// </summary>
        public decimal ComissaoVenda { get; set; }
        public decimal ComissaoServico { get; set; }
        public decimal DescontoMaximo { get; set; }
        public bool AutorizaDesconto { get; set; }
        public int Caixa__Codigo { get; set; }
        public bool Garcom { get; set; }
        /// <summary>
        /// Caixa is a bool while Caixa__Codigo and Caixa__Ide hold values of other types; the
        /// double underscore keeps the three names distinct for the name-based mapping.
        /// </summary>
        public bool Caixa { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Guid Veiculo__Ide { get; set; }
        public bool Entregador { get; set; }
        public int Id { get; set; }
        public Guid PermissaoGrupo__Ide { get; set; }
        public int Status { get; set; }
        public int Linhas { get; set; }
        public int Theme { get; set; }
        public int DefaultShortcutData { get; set; }
        public bool ExibirAgendaInicial { get; set; }
        public string TemplateDigital { get; set; }
        public int IdMercos { get; set; }
        public string UserMercos { get; set; }
        /// <summary>
        /// Nascimento and CnhValidade cannot be null, so a missing birth date or licence expiry
        /// shows up as DateTime.MinValue.
        /// </summary>
        public DateTime Nascimento { get; set; }
        public int Sexo { get; set; }
        public string Pis { get; set; }
        public string TituloEleitor { get; set; }
        public string Cnh { get; set; }
        public string CnhCategoria { get; set; }
        public DateTime CnhValidade { get; set; }
        public string Ctps { get; set; }
        public string CtpsSerie { get; set; }
        public string CtpsUf { get; set; }
        public string Email { get; set; }
        public int FormaPagamentoSalario { get; set; }
        /// <summary>
        /// BancoSalario is a string, unlike the int Banco__Codigo used for banks elsewhere in these
        /// view models, so its value is not read as a bank code.
        /// </summary>
        public string BancoSalario { get; set; }
        public int TipoContaSalario { get; set; }
        public string AgenciaSalario { get; set; }
        public string ContaSalario { get; set; }
        public string CartaoPonto { get; set; }
        public Guid FuncionarioFuncao__Ide { get; set; }
        public Guid FuncionarioSetor__Ide { get; set; }
        public Guid JornadaTrabalho__Ide { get; set; }
        public Guid PrivateTokenGalnoVia { get; set; }
        public bool SaveWeb { get; set; }
        public Guid Foto__RelacionadoIde { get; set; }
        public decimal ComissaoVendaVendedor2 { get; set; }
        public decimal ComissaoServicoVendedor2 { get; set; }
        public Guid Vendedor2Preferencial__Ide { get; set; }
        public Guid Caixa__Ide { get; set; }
        public Guid Setor__Ide { get; set; }
    }
}
