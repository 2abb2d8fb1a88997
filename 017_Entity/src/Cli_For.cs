/*
 * Holds one party record whose Tipo letter from TIPO marks it as client, supplier, carrier,
 * commissioned party or partner, along with its registration, fiscal, credit, SPC and address
 * data. The constructor assigns empty strings, fixed default dates, empty lists and new nested
 * objects. Many scalar properties are views onto nested objects such as EnderecoPrincipal,
 * Funcionario_Cadastro or ClasseObj, and several of them create the nested object on first access.
 * Derived getters reshape the stored strings for NF-e, Sintegra, delivery and display use.
 * isValid_NFe, with validaEnderecoNFe, throws ExceptionFP when the record cannot go on an NF-e,
 * and fromDroid builds a client from a ClienteDroidInputModel on top of the defaults.
 */
using System;
using Util.Extensions;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.ComponentModel;
using System.Data;
using Newtonsoft.Json;
using Util;
using System.Runtime.Serialization;
using static Entity.Movimento;
using Entity.Configs;
using Entity.Models.Input.DroidInputModels;
using Util.Exceptions;
using Util.Enumerators;
using Entity.Enumerators;
using MovimentoEnumerators = Entity.Enumerators.MovimentoEnumerators;

namespace Entity
{
    /// <summary>
    /// With DataContract on the class, DataContractSerializer and Json.NET both serialize only the
    /// members marked DataMember, which here are Ide, Nome and CNPJ. DataContractSerializer also
    /// skips constructors and field initializers, so on an instance it creates, nested members such
    /// as EnderecoPrincipal stay null and the address pass-through properties throw when read.
    /// </summary>
    [Serializable]
    [DataContract()]
    public class Cli_For
    {
        /// <summary>
        /// Assignment order matters here. EnderecoPrincipal, Veiculo, Vendedor_Obrigatorio, Funcao
        /// and Foto must exist before any property that writes through them runs. The Funcionario
        /// fields are already set by their initializers before this body starts, because C# runs
        /// field initializers first.
        /// </summary>
        public Cli_For()
        {
            this.Codigo = 0;
            this.Ide = Guid.Empty;
            this.Tipo = TIPO.CLIENTE.toStringDescription();
            this.Nome = string.Empty;
            this.Fantasia = string.Empty;
            // Created before the Cidades assignment further down, because that setter writes into
            // EnderecoPrincipal.Cidades and would throw on a null address.
            this.EnderecoPrincipal = new EnderecoPessoa();
            this.FisicaJuridica = FISICA_JURIDICA.FISICA.toStringDescription();
            this.CNPJ = string.Empty;
            this.Inscricao = string.Empty;
            this.Obs = string.Empty;
            this.Fone1 = string.Empty;
            this.Fone2 = string.Empty;
            this.Fax = string.Empty;
            this.Email = string.Empty;
            this.EmailNFe = string.Empty;
            this.Contato = string.Empty;
            // Dates in this block use a fixed 1 January 1900, while RgEmissao, the CNH dates and
            // Admissao below use Tool.getDefaultDateTime(). Code comparing against a "no date"
            // value has to match the one that field was given.
            this.Nascimento = new DateTime(1900, 1, 1);
            this.Inativo = false;
            this.Bloqueado = false;
            this.DataCadastro = new DateTime(1900, 1, 1);
            this.DataLembrete = new DateTime(1900, 1, 1);
            // CadastradoPor writes Funcionario_Cadastro.Codigo, which works here because the field
            // initializer has already created that Funcionario.
            this.CadastradoPor = 0;
            this.DataAlteracao = new DateTime(1900, 1, 1);
            this.AlteradoPor = 0;
            // Goes through the Cidades property, so the new Cidades object lands in
            // EnderecoPrincipal.Cidades, where validaEnderecoNFe reads Cod_Cidade.
            this.Cidades = new Cidades();
            // Tipo_IE is compared against DfeEnumerators.TipoIe descriptions in getTipo_IE__NFe,
            // getTipo_IE and the Sintegra getter. A value matching none of them makes getTipo_IE
            // return empty and getTipo_IE__NFe fall back to CONTRIBUINTE_ICMS.
            this.Tipo_IE = "N";
            this.Nao_Mala_Direta = false;
            this.Limite_Credito = 0.00M;
            this.Dia_Base = 0;
            // These lists start empty rather than null because ContatosOnlyAtivo and the address
            // filters call Where on them directly.
            this.Contatos = new List<Cli_For_Contato>();
            this.Grupos = new List<Cli_For_Grupo_Mala_Direta>();
            this.Grupos_Remover = new List<Cli_For_Grupo_Mala_Direta>();
            this.pessoaReceituarios = new List<PessoaReceituario>();
            this.NomeContador = string.Empty;
            this.EmailContador = string.Empty;
            this.Tabela_Obrigatoria = new TabelaPreco();
            this.Passaporte = string.Empty;
            // Veiculo is assigned first so that the following Veiculo__Ide assignment writes into
            // this object rather than one the lazy setter would create.
            this.Veiculo = new Veiculo();
            this.Veiculo__Ide = Guid.Empty;
            this.Codigo = 0;
            // Replaces the Funcionario built by the field initializer, so the Codigo written
            // earlier through CadastradoPor is not kept. From here on, CadastradoPor and
            // Cadastrado_Por__Ide read this new object; the same applies to Funcionario_Alteracao
            // and AlteradoPor.
            this.Funcionario_Cadastro = new Funcionario();
            this.Funcionario_Alteracao = new Funcionario();
            this.Desc_Percentual = 0.00M;
            this.Vendedor_Obrigatorio = new Funcionario();
            this.Vendedor_Obrigatorio__Ide = Guid.Empty;
            // Starting at SemFrete makes isSemFrete() return true for a freshly built record.
            this.Frete_Conta = MovimentoEnumerators.TipoFreteEnumerator.SemFrete.toInt();
            this.Frete_Valor = 0;
            this.Frete_Perc = 0;
            this.Status = 0;
            this.Raca = TipoRaca.None.toInt();
            this.GrauInstrucao = TipoGrauInstrucao.None.toInt();
            this.SituacaoEstadoCivil = TipoSituacaoEstadoCivil.None.toInt();
            this.RegimeComunhao = TipoRegimeComunhao.None.toInt();
            this.NumeroDependentes = 0;
            this.RgOrgaoExpeditor = string.Empty;
            this.RgUfExpeditor = string.Empty;
            this.RgEmissao = Tool.getDefaultDateTime();
            this.CnhNumero = string.Empty;
            this.CnhOrgaoExpeditor = string.Empty;
            this.CnhEmissao = Tool.getDefaultDateTime();
            this.CnhValidade = Tool.getDefaultDateTime();
            this.CnhCategoria = string.Empty;
            this.CtpsSerie = string.Empty;
            this.CtpsNumero = string.Empty;
            this.CtpsUf = string.Empty;
            this.ClasseObj = new Classe();
            this.SubclasseObj = new Subclasse();
            this.GrupoObj = new Grupo();
            this.FamiliaObj = new Familia();
            this.MarcaObj = new Marca();
            this.Area_ImpressaoObj = new Area_Impressao();
            this.Classificacao_MercadologicaObj = new Classificacao_Mercadologica();
            this.Classe_ImpostoObj = new ClasseImposto();
            this.Indicador_Escala = string.Empty;
            this.TabelaPrecoPadrao = new List<CliForTabelaPrecoPadrao>();
            // NAO_CONSULTADO is 0, so Situacao_Spc on a new record returns that member's
            // description.
            this.SituacaoSpc = SITUACAO_SPC.NAO_CONSULTADO.toInt();
            this.CodigoConsultaSpc = string.Empty;
            this.DataConsultaSpc = new DateTime(1900, 1, 1);
            this.DataValidadeConsultaSpc = new DateTime(1900, 1, 1);
            this.Salario = 0;
            this.InscricaoEstadualPf = string.Empty;
            this.ObsFinanceiro = string.Empty;
            this.IdIfood = Guid.Empty;
            // A chained assignment that runs right to left: IdMercos is set to 0, then
            // CodigoTelriBex takes that value, then CodigoCcmPedido does, leaving all three at 0.
            this.CodigoCcmPedido = this.CodigoTelriBex = this.IdMercos = 0;
            this.InscricaoMunicipal = this.FiliacaoMae = this.OsIdentificador1 = this.FiliacaoPai = string.Empty;
            this.Comissao = 0.00M;
            // Foto must be non-null before Foto__RelacionadoIde is read or written, since that
            // property has no lazy creation.
            this.Foto = new Foto();
            this.Enderecos = new List<EnderecoPessoa>();
            this.Sexo = Util.Enumerators.Sexo.Masculino.toInt();
            this.Profissao = this.EmpresaTrabalho = this.Cargo = string.Empty;
            this.Admissao = Tool.getDefaultDateTime();
            // Same chained pattern as above: every OsIdentificador from 2 to 10 ends up as
            // string.Empty.
            this.OsIdentificador2 = this.OsIdentificador3 = this.OsIdentificador4 = this.OsIdentificador5 = this.OsIdentificador6 =
            this.OsIdentificador7 = this.OsIdentificador8 = this.OsIdentificador9 = this.OsIdentificador10 = string.Empty;
            this.AcrescimoPercentual = 0;
            this.IdNuvemShop = 0;
            this.SolicitaContatoSaida = false;
            // Funcao__Ide reads and writes Funcao.Ide with no null check, so this instance must
            // exist before that property is used.
            this.Funcao = new FuncionarioFuncao();
            this.TipoFator = 0;
            this.ValorFator = 0.00M;
            // Stored as the string "0", so ClienteForSyncIntVirgula on a new record returns a list
            // holding the single value 0.
            this.ClienteFilialCodigo = 0.ToString();
            this.SaveWeb = false;
            this.TipoRegimeTributario = DfeEnumerators.RegimeTributarioEnumerator.None.toInt();
            this.PercAproveitamentoCreditoIcms = 0;

            this.ClienteComissionadoPadrao__Ide = Guid.Empty;
            // Assigned through the SenhaVenda setter, which trims the value. Trimming string.Empty
            // gives string.Empty, so verificaSenha can compare against it.
            this.SenhaVenda = string.Empty;
            this.Suframa = string.Empty;
            // An empty FormasPagamento makes getListFormaPagamento return a new empty list without
            // parsing.
            this.FormasPagamento = string.Empty;
        }

        public enum TIPO
        {
            [Description("S")]
            TODOS = 'S',
            [Description("C")]
            CLIENTE = 'C',
            [Description("F")]
            FORNECEDOR = 'F',
            [Description("T")]
            TRANSPORTADORA = 'T',
            [Description("A")]
            COMISSIONADO = 'A',
            [Description("O")]
            SOCIO = 'O',
            [System.ComponentModel.Description("S")] Todos = TODOS,
            [System.ComponentModel.Description("C")] Gourmet = CLIENTE,
            [System.ComponentModel.Description("C")] Cliente = CLIENTE,
            [System.ComponentModel.Description("S")] FornecedorAmbos = TODOS,
            [System.ComponentModel.Description("F")] FornecedorVarejo = FORNECEDOR,
            [System.ComponentModel.Description("F")] FornecedorVenda = FORNECEDOR,
            /// <summary>
            /// NULL is 0 and carries no Description, unlike every other member of this enum.
            /// </summary>
            NULL = 0,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("S")] CLIENTESEFORNECEDOR = TODOS,
            [System.ComponentModel.Description("F")] ENTRADA_XML_WINDOW_SEARCH = FORNECEDOR,
            [System.ComponentModel.Description("F")] FornPro = FORNECEDOR,
            [System.ComponentModel.Description("F")] Fornecedor = FORNECEDOR,
            [System.ComponentModel.Description("S")] CLIENTE_FORNECEDOR = TODOS,
            [System.ComponentModel.Description("T")] TRANSPORTE = TRANSPORTADORA,
            [System.ComponentModel.Description("C")] EMPRESTIMO = CLIENTE,
            [System.ComponentModel.Description("C")] EXTERNO = CLIENTE,
            [System.ComponentModel.Description("C")] CLIENT = CLIENTE,
            [System.ComponentModel.Description("S")] OTHERS = TODOS,
            [System.ComponentModel.Description("F")] SUPPLIER = FORNECEDOR,
            [System.ComponentModel.Description("A")] PARTINER = COMISSIONADO,
            [System.ComponentModel.Description("T")] CARRIER = TRANSPORTADORA,
            [System.ComponentModel.Description("O")] MEMBER = SOCIO,
            [System.ComponentModel.Description("C")] CLIENTES = CLIENTE,
            [System.ComponentModel.Description("T")] CodigoTransportadora = TRANSPORTADORA,
            [System.ComponentModel.Description("S")] FISICA_JURIDICA = TODOS,
            [System.ComponentModel.Description("S")] FIS_JUR = TODOS,
            // The names the Gourmet's callers use
            [System.ComponentModel.Description("C")] C = CLIENTE,
            // The names the PDV's callers use
            [System.ComponentModel.Description("S")] Ambos = TODOS
        }

        public enum FISICA_JURIDICA
        {
            [Description("")]
            NONE,
            [Description("F")]
            FISICA,
            [Description("J")]
            JURIDICA,
            [System.ComponentModel.Description("F")] Fisica = FISICA,
            [System.ComponentModel.Description("J")] Juridica = JURIDICA,
            [System.ComponentModel.Description("")] TODOS = NONE,
            // The names the Gourmet's callers use
            [System.ComponentModel.Description("F")] F = FISICA,
            [System.ComponentModel.Description("J")] JURIDICO = JURIDICA
        }

        public enum FILTRO_BLOQUEADO
        {
            TODOS = 0,
            SOMENTE_BLOQUEADOS = 1,
            SOMENTE_DESBLOQUEADOS = 2,
            Todos = TODOS,
            Bloqueados = SOMENTE_BLOQUEADOS,
            Desbloqueados = SOMENTE_DESBLOQUEADOS,
            AMBOS = TODOS,
            NAO_BLOQUEADOS = SOMENTE_DESBLOQUEADOS,
            aBloquearVendaDelivery = TODOS
        }

        /// <summary>
        /// Same three-value scheme as FILTRO_BLOQUEADO, applied to Inativo. mostraSomenteAtivo and
        /// ATIVOS both equal SOMENTE_ATIVOS (2).
        /// </summary>
        public enum FILTRO_INATIVO
        {
            TODOS = 0,
            SOMENTE_INATIVOS = 1,
            SOMENTE_ATIVOS = 2,
            Todos = TODOS,
            Inativos = SOMENTE_INATIVOS,
            Ativos = SOMENTE_ATIVOS,
            mostraSomenteAtivo = SOMENTE_ATIVOS,
            ATIVOS = SOMENTE_ATIVOS,
            AMBOS = TODOS
        }

        /// <summary>
        /// The values run from 0 to 27 without gaps. PADRAO equals BASICA (0) and DELIVERY equals
        /// DELIVERY_GOURMET (8), so those pairs cannot be told apart once converted to int.
        /// </summary>
        public enum VALIDACAO_CADASTRO_CLIENTE
        {
            BASICA = 0,
            SIMPLES = 1,
            COMPLETA = 2,
            PDV = 3,
            GOURMET = 4,
            OBRIGA_SOMENTE_CNPJ = 5,
            PDV_OBRIGA_CNPJ = 6,
            GOURMET_OBRIGA_CNPJ = 7,
            DELIVERY_GOURMET = 8,
            IFood = 9,
            ObrigaCpfCnpjOuTelefone = 10,
            PADRAO = BASICA,
            DELIVERY = DELIVERY_GOURMET,
            MODULO_ESTOQUE = 11,
            OS = 12,
            DROID = 13,
            TEF = 14,
            SERIE_PEDIDO_BIS = 15,
            FINANCEIRO_RECEBIMENTO = 16,
            GALNOVIA = 17,
            ESPACO_TRABALHO = 18,
            CADASTRO_PDV = 19,
            CRIACAO_CONFIGURACAO_POR_FORNECEDOR = 20,
            INCLUIR = 21,
            MODEL_DROID_WS = 22,
            ModuloVendasPos = 23,
            NPC_BLOQUEAR = 24,
            NaoValidarDuplicidade = 25,
            SOMENTE_APELIDO_E_TIPO_CADASTRO = 26,
            VENDA_RAPIDA = 27
        }

        /// <summary>
        /// Reflete o index dos campos no componente combobox de pesquisa
        /// </summary>
        public enum FIELDS_FOR_SEARCH
        {
            [Description("Código")]
            CODIGO = 1,
            [Description("Nome")]
            NOME = 2,
            [Description("Fantasia")]
            FANTASIA = 3,
            [Description("CPF/CNPJ")]
            CNPJ = 4,
            [Description("Endereço")]
            ENDERECO = 5,
            [Description("Inscrição estadual")]
            INSCRICAO = 6,
            [Description("Bairro")]
            BAIRRO = 7,
            [Description("UF")]
            UF = 8,
            [Description("Cidade")]
            CIDADE = 9,
            [Description("RG")]
            RG = 10,
            [Description("CEP")]
            CEP = 11,
            [Description("Contato")]
            CONTATO = 12,
            [Description("Email")]
            EMAIL = 13,
            [Description("Telefone")]
            TELEFONE = 14,
            [Description("Observações financeiras")]
            ObservacaoFinanceiro = 15,
            [System.ComponentModel.Description("Nome")] Nome = NOME,
            [System.ComponentModel.Description("Fantasia")] Fantasia = FANTASIA,
            [System.ComponentModel.Description("CPF/CNPJ")] Cnpj = CNPJ,
            [System.ComponentModel.Description("Endereço")] Endereco = ENDERECO,
            [System.ComponentModel.Description("Inscrição estadual")] InscricaoEstadual = INSCRICAO,
            [System.ComponentModel.Description("Bairro")] Bairro = BAIRRO,
            [System.ComponentModel.Description("UF")] Estado = UF,
            [System.ComponentModel.Description("Cidade")] Cidade = CIDADE,
            [System.ComponentModel.Description("CEP")] Cep = CEP,
            [System.ComponentModel.Description("Email")] Email = EMAIL,
            [System.ComponentModel.Description("Telefone")] Telefone = TELEFONE,
            [System.ComponentModel.Description("Contato")] Contatos = CONTATO,
            [System.ComponentModel.Description("Código")] Codigo = CODIGO,
            [System.ComponentModel.Description("Observações financeiras")] Observacoes = ObservacaoFinanceiro
        }

        /// <summary>
        /// Numbered implicitly from 0 to 3. getTipoIdDest returns the Description strings "", "1",
        /// "2" and "3" rather than the numbers.
        /// </summary>
        public enum TipoIdDest
        {
            [Description("")]
            None,
            [Description("1")]
            CNPJ, //caso o destinatário da operação seja pessoa jurídica, preencher com o CNPJ da empresa;
            [Description("2")]
            CPF, //caso o destinatário da operação seja pessoa física, preencher com o CPF;
            [Description("3")]
            idEstrangeiro //caso o destinatário da operação seja estrangeiro, preencher com o código designado pelo tomador conforme manual de orientação;	
        }

        /// <summary>
        /// Stored on the record as an int in SituacaoSpc. Situacao_Spc casts it back to this enum,
        /// so an int outside 0 to 4 gives a value with no named member.
        /// </summary>
        public enum SITUACAO_SPC
        {
            [Description("Não consultado")]
            NAO_CONSULTADO = 0,
            [Description("Nada consta")]
            NADA_CONSTA = 1,
            [Description("Passagem")]
            PASSAGEM = 2,
            [Description("Registro no SPC")]
            REGISTRO_NO_SPC = 3,
            [Description("Ocorrência no Banco Central")]
            OCORRENCIA_BANCO_CENTRAL = 4,
            [System.ComponentModel.Description("Nada consta")] sem_restricao = NADA_CONSTA
        }

        [DataMember]
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public long Codigo { get; set; }
        [DataMember]
        public string Nome { get; set; }
        public string Tipo { get; set; }
        public string Fantasia { get; set; }

        public EnderecoPessoa EnderecoPrincipal { get; set; }
        /// <summary>
        /// These pass-through properties read and write EnderecoPrincipal directly, with no null
        /// guard. If EnderecoPrincipal is ever set to null, every one of them throws
        /// NullReferenceException.
        /// </summary>
        public string Endereco { get { return this.EnderecoPrincipal.Logradouro; } set { this.EnderecoPrincipal.Logradouro = value; } }
        public string Numero { get { return this.EnderecoPrincipal.Numero; } set { this.EnderecoPrincipal.Numero = value; } }
        public string Complemento { get { return this.EnderecoPrincipal.Complemento; } set { this.EnderecoPrincipal.Complemento = value; } }
        public string Bairro { get { return this.EnderecoPrincipal.Bairro; } set { this.EnderecoPrincipal.Bairro = value; } }
        public string Cidade { get { return this.EnderecoPrincipal.Cidade; } set { this.EnderecoPrincipal.Cidade = value; } }
        public string UF { get { return this.EnderecoPrincipal.Uf; } set { this.EnderecoPrincipal.Uf = value; } }
        public string CEP { get { return this.EnderecoPrincipal.Cep; } set { this.EnderecoPrincipal.Cep = value; } }
        public string PontoReferencia { get { return this.EnderecoPrincipal.PontoReferencia; } set { this.EnderecoPrincipal.PontoReferencia = value; } }

        public string FisicaJuridica { get; set; }
        [DataMember]
        public string CNPJ { get; set; }
        public string Inscricao { get; set; }
        public string Obs { get; set; }
        public string Fone1 { get; set; }
        public string Fone2 { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string EmailNFe { get; set; }
        public string Contato { get; set; }
        public DateTime Nascimento { get; set; }
        public bool Inativo { get; set; }
        public bool Bloqueado { get; set; }
        public DateTime DataCadastro { get; set; }
        public DateTime DataAlteracao { get; set; }
        public string Tipo_IE { get; set; }
        public bool Nao_Mala_Direta { get; set; }
        public DateTime DataLembrete { get; set; }
        public decimal Limite_Credito { get; set; }
        public int Dia_Base { get; set; }
        public decimal Desc_Percentual { get; set; }
        public List<Cli_For_Contato> Contatos { get; set; }
        public List<Cli_For_Grupo_Mala_Direta> Grupos { get; set; }
        public List<Cli_For_Grupo_Mala_Direta> Grupos_Remover { get; set; }

        /// <summary>
        /// Lista de pessoas atendidas pelo funcionario
        /// </summary>
        public List<PessoaReceituario> pessoaReceituarios { get; set; }

        public string NomeContador { get; set; }
        public string EmailContador { get; set; }
        public TabelaPreco Tabela_Obrigatoria { get; set; }
        public string Passaporte { get; set; }
        public int Frete_Conta { get; set; }
        public decimal Frete_Valor { get; set; }
        public decimal Frete_Perc { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// Both Pais and Pais__Ide depend on EnderecoPrincipal being non-null. Pais__Ide also needs
        /// EnderecoPrincipal.Pais to be non-null, because it dereferences it without creating one.
        /// </summary>
        public Pais Pais { get { return this.EnderecoPrincipal.Pais; } set { this.EnderecoPrincipal.Pais = value; } }

        public Guid Pais__Ide { get { return this.EnderecoPrincipal.Pais.Ide; } set { this.EnderecoPrincipal.Pais.Ide = value; } }

        /// <summary>
        /// Usado no MDFe quando for locação
        /// </summary>
        public Veiculo Veiculo { get; set; }

        /// <summary>
        /// Usado no MDFe quando for locação
        /// </summary>
        public Guid Veiculo__Ide { get { if (this.Veiculo == null) { this.Veiculo = new Veiculo(); } return this.Veiculo.Ide; } set { if (this.Veiculo == null) { this.Veiculo = new Veiculo(); } this.Veiculo.Ide = value; } }

        /// <summary>
        /// Lazy pattern also used by the Funcionario, Veiculo and classification properties: a null
        /// Tabela_Obrigatoria is replaced by a new TabelaPreco before its Ide is read or written.
        /// Even reading the getter therefore changes the object's state.
        /// </summary>
        public Guid Tabela_Obrigatoria__Ide
        {
            get { if (this.Tabela_Obrigatoria == null) { this.Tabela_Obrigatoria = new TabelaPreco(); } return this.Tabela_Obrigatoria.Ide; }
            set { if (this.Tabela_Obrigatoria == null) { this.Tabela_Obrigatoria = new TabelaPreco(); } this.Tabela_Obrigatoria.Ide = value; }
        }

        /// <summary>
        /// CadastradoPor and Cadastrado_Por__Ide both live on the same Funcionario_Cadastro object,
        /// so replacing that object changes both at once.
        /// </summary>
        public int CadastradoPor { get { if (this.Funcionario_Cadastro == null) { this.Funcionario_Cadastro = new Funcionario(); } return this.Funcionario_Cadastro.Codigo; } set { if (this.Funcionario_Cadastro == null) { this.Funcionario_Cadastro = new Funcionario(); } this.Funcionario_Cadastro.Codigo = value; } }
        public Guid Cadastrado_Por__Ide { get { if (this.Funcionario_Cadastro == null) { this.Funcionario_Cadastro = new Funcionario(); } return this.Funcionario_Cadastro.Ide; } set { if (this.Funcionario_Cadastro == null) { this.Funcionario_Cadastro = new Funcionario(); } this.Funcionario_Cadastro.Ide = value; } }

        public int AlteradoPor { get { if (this.Funcionario_Alteracao == null) { this.Funcionario_Alteracao = new Funcionario(); } return this.Funcionario_Alteracao.Codigo; } set { if (this.Funcionario_Alteracao == null) { this.Funcionario_Alteracao = new Funcionario(); } this.Funcionario_Alteracao.Codigo = value; } }
        public Guid Alterado_Por__Ide { get { if (this.Funcionario_Alteracao == null) { this.Funcionario_Alteracao = new Funcionario(); } return this.Funcionario_Alteracao.Ide; } set { if (this.Funcionario_Alteracao == null) { this.Funcionario_Alteracao = new Funcionario(); } this.Funcionario_Alteracao.Ide = value; } }

        /// <summary>
        /// Vendedor_Obrigatorio__Ide is a view of this object's Ide. Assigning a different
        /// Funcionario here changes what that Ide property returns.
        /// </summary>
        public Funcionario Vendedor_Obrigatorio { get; set; }
        public Guid Vendedor_Obrigatorio__Ide { get { if (this.Vendedor_Obrigatorio == null) { this.Vendedor_Obrigatorio = new Funcionario(); } return this.Vendedor_Obrigatorio.Ide; } set { if (this.Vendedor_Obrigatorio == null) { this.Vendedor_Obrigatorio = new Funcionario(); } this.Vendedor_Obrigatorio.Ide = value; } }

        #region #Nfe

        #region #ENUM

        /// <summary>
        /// None is 0 and the remaining members count up from 1. Raca stores this number as an int,
        /// and naoInformado is another name for 0.
        /// </summary>
        public enum TipoRaca
        {
            [Description("")]
            None = 0,
            [Description("Amarela")]
            Amarela,
            [Description("Branca")]
            Branca,
            [Description("Indígena")]
            Indigena,
            [Description("Parda")]
            Parda,
            [Description("Preta")]
            Preta,
            [System.ComponentModel.Description("")] naoInformado = None
        }

        /// <summary>
        /// Stored in GrauInstrucao as an int, with None and naoInformado both at 0 and the levels
        /// at 1 to 5.
        /// </summary>
        public enum TipoGrauInstrucao
        {
            [Description("")]
            None = 0,
            [Description("Sem instrução")]
            Analfabeto,
            [Description("Fundamental")]
            Primario,
            [Description("Médio")]
            Ginasio,
            [Description("Superior incompleto")]
            Colegial,
            [Description("Superior completo")]
            Superior,
            [System.ComponentModel.Description("")] naoInformado = None
        }

        /// <summary>
        /// Stored in SituacaoEstadoCivil as an int. Outros is 5, and None and naoInformado are 0.
        /// </summary>
        public enum TipoSituacaoEstadoCivil
        {
            [Description("")]
            None = 0,
            [Description("Casado")]
            Casado,
            [Description("Solteiro")]
            Solteiro,
            [Description("Viúvo")]
            Viuvo,
            [Description("União estável")]
            UniaoEstavel,
            [Description("Outros")]
            Outros,
            [System.ComponentModel.Description("")] naoInformado = None
        }

        /// <summary>
        /// Stored in RegimeComunhao as an int, with None and naoInformado at 0 and the three
        /// regimes at 1 to 3.
        /// </summary>
        public enum TipoRegimeComunhao
        {
            [Description("")]
            None = 0,
            [Description("Comunhão parcial de bens")]
            ComunhaoParcial,
            [Description("Comunhão total de bens")]
            ComunhaoTota,
            [Description("Separação total de bens")]
            SeparacaoTotal,
            [System.ComponentModel.Description("")] naoInformado = None
        }

        #endregion

        /// <summary>
        /// Each *Obj property holds a related object, and its companion (Classe, Subclasse, Grupo
        /// and so on) exposes that object's Codigo or Ide. The companion recreates the object when
        /// it is null.
        /// </summary>
        public Classe ClasseObj { get; set; }
        public int Classe { get { if (this.ClasseObj == null) { this.ClasseObj = new Classe(); } return this.ClasseObj.Codigo; } set { if (this.ClasseObj == null) { this.ClasseObj = new Classe(); } this.ClasseObj.Codigo = value; } }

        public Subclasse SubclasseObj { get; set; }
        public int Subclasse { get { if (this.SubclasseObj == null) { this.SubclasseObj = new Subclasse(); } return this.SubclasseObj.Codigo; } set { if (this.SubclasseObj == null) { this.SubclasseObj = new Subclasse(); } this.SubclasseObj.Codigo = value; } }

        public Grupo GrupoObj { get; set; }
        public int Grupo { get { if (this.GrupoObj == null) { this.GrupoObj = new Grupo(); } return this.GrupoObj.Codigo; } set { if (this.GrupoObj == null) { this.GrupoObj = new Grupo(); } this.GrupoObj.Codigo = value; } }

        public Familia FamiliaObj { get; set; }
        public int Familia { get { if (this.FamiliaObj == null) { this.FamiliaObj = new Familia(); } return this.FamiliaObj.Codigo; } set { if (this.FamiliaObj == null) { this.FamiliaObj = new Familia(); } this.FamiliaObj.Codigo = value; } }

        public Marca MarcaObj { get; set; }
        /// <summary>
        /// Unlike Classe, Grupo and the others, Marca, Area_Impressao and
        /// Classificacao_Mercadologica expose a Guid Ide rather than an int Codigo.
        /// </summary>
        public Guid Marca { get { if (this.MarcaObj == null) { this.MarcaObj = new Marca(); } return this.MarcaObj.Ide; } set { if (this.MarcaObj == null) { this.MarcaObj = new Marca(); } this.MarcaObj.Ide = value; } }

        public Area_Impressao Area_ImpressaoObj { get; set; }
        public Guid Area_Impressao { get { if (this.Area_ImpressaoObj == null) { this.Area_ImpressaoObj = new Area_Impressao(); } return this.Area_ImpressaoObj.Ide; } set { if (this.Area_ImpressaoObj == null) { this.Area_ImpressaoObj = new Area_Impressao(); } this.Area_ImpressaoObj.Ide = value; } }

        public Classificacao_Mercadologica Classificacao_MercadologicaObj { get; set; }
        public Guid Classificacao_Mercadologica { get { if (this.Classificacao_MercadologicaObj == null) { this.Classificacao_MercadologicaObj = new Classificacao_Mercadologica(); } return this.Classificacao_MercadologicaObj.Ide; } set { if (this.Classificacao_MercadologicaObj == null) { this.Classificacao_MercadologicaObj = new Classificacao_Mercadologica(); } this.Classificacao_MercadologicaObj.Ide = value; } }

        public ClasseImposto Classe_ImpostoObj { get; set; }
        public int Classe_Imposto { get { if (this.Classe_ImpostoObj == null) { this.Classe_ImpostoObj = new ClasseImposto(); } return this.Classe_ImpostoObj.Codigo; } set { if (this.Classe_ImpostoObj == null) { this.Classe_ImpostoObj = new ClasseImposto(); } this.Classe_ImpostoObj.Codigo = value; } }
        /// <summary>
        /// Not assigned before the constructor reaches it, but the constructor creates it as an
        /// empty list. EnderecosOnlyAtivo and EnderecosOnlyEntrega filter it without a null check.
        /// </summary>
        public List<EnderecoPessoa> Enderecos { get; set; }
        public string Indicador_Escala { get; set; }
        public List<CliForTabelaPrecoPadrao> TabelaPrecoPadrao { get; set; }
        /// <summary>
        /// Existe um atalho razoável entre esta propriedade e a propriedade Cidade presente conforme o 
        /// endereço principal da pessoa, sempre que o objeto Pessoa for submetido a update com o
        /// flavored isUpdateFromNFe como true é recomendado que para proceder o update utilizando este atalho
        /// </summary>
        public Cidades Cidades
        {
            // Has no null guard: it reads EnderecoPrincipal.Cidades directly, so it throws if
            // EnderecoPrincipal is null and returns whatever the address currently holds.
            get
            {
                return EnderecoPrincipal.Cidades;
            }
            set
            {
                EnderecoPrincipal.Cidades = value;
            }
        }
        /// <summary>
        /// The constructor never assigns this property or ValorArredondamento, so both stay at the
        /// int default of 0.
        /// </summary>
        public int TipoArredondamento { get; set; }
        public int ValorArredondamento { get; set; }
        public int SituacaoSpc { get; set; }
        public string CodigoConsultaSpc { get; set; }
        public DateTime DataConsultaSpc { get; set; }
        public DateTime DataValidadeConsultaSpc { get; set; }
        public decimal Salario { get; set; }
        public string InscricaoEstadualPf { get; set; }
        public string ObsFinanceiro { get; set; }
        public int IdMercos { get; set; }
        public Guid IdIfood { get; set; }
        public int CodigoCcmPedido { get; set; }
        public string InscricaoMunicipal { get; set; }
        public decimal Comissao { get; set; }
        public string FiliacaoPai { get; set; }
        public string FiliacaoMae { get; set; }
        public string OsIdentificador1 { get; set; }
        /// <summary>
        /// Reads and writes through Foto without creating it, so Foto must be non-null.
        /// </summary>
        public Guid Foto__RelacionadoIde { get { return this.Foto.RelacionadoIde; } set { this.Foto.RelacionadoIde = value; } }
        public Foto Foto { get; set; }
        public int Sexo { get; set; }
        public string Profissao { get; set; }
        public string EmpresaTrabalho { get; set; }
        public string Cargo { get; set; }
        public DateTime Admissao { get; set; }

        public int Raca { get; set; }
        public int GrauInstrucao { get; set; }
        public int SituacaoEstadoCivil { get; set; }
        public int RegimeComunhao { get; set; }
        public int NumeroDependentes { get; set; }
        public string RgOrgaoExpeditor { get; set; }
        public string RgUfExpeditor { get; set; }
        public DateTime RgEmissao { get; set; }
        public string CnhNumero { get; set; }
        public string CnhOrgaoExpeditor { get; set; }
        public DateTime CnhEmissao { get; set; }
        public DateTime CnhValidade { get; set; }
        public string CnhCategoria { get; set; }
        public string CtpsNumero { get; set; }
        public string CtpsSerie { get; set; }
        public string CtpsUf { get; set; }
        public string OsIdentificador2 { get; set; }
        public string OsIdentificador3 { get; set; }
        public string OsIdentificador4 { get; set; }
        public string OsIdentificador5 { get; set; }
        public string OsIdentificador6 { get; set; }
        public string OsIdentificador7 { get; set; }
        public string OsIdentificador8 { get; set; }
        public string OsIdentificador9 { get; set; }
        public string OsIdentificador10 { get; set; }
        public decimal AcrescimoPercentual { get; set; }
        public FuncionarioFuncao Funcao { get; set; }
        /// <summary>
        /// Needs a non-null Funcao, since neither accessor creates one.
        /// </summary>
        public Guid Funcao__Ide { get { return Funcao.Ide; } set { Funcao.Ide = value; } }
        public long IdNuvemShop { get; set; }

        #endregion

        public bool SolicitaContatoSaida { get; set; }
        public int TipoFator { get; set; }
        public decimal ValorFator { get; set; }
        public string ClienteFilialCodigo { get; set; }
        public bool SaveWeb { get; set; }
        public int TipoRegimeTributario { get; set; }
        public decimal PercAproveitamentoCreditoIcms { get; set; }
        public int CodigoTelriBex { get; set; }


        #region #MDFe
        public Guid ClienteComissionadoPadrao__Ide { get; set; }
        /// <summary>The walk-in customer (code 1), who needs no credit checks.</summary>
        public const long clienteAvulsoCodigo = 1;

        /// <summary>
        /// Backing field for SenhaVenda. Because it is only written through the trimming setter,
        /// verificaSenha can compare it directly against a trimmed input.
        /// </summary>
        private string senhaVenda;

        public string SenhaVenda
        {
            get { return senhaVenda; }
            // Trim removes leading and trailing whitespace, so "  1234 " is stored as "1234". A
            // null value throws NullReferenceException here.
            set { senhaVenda = value.Trim(); }
        }

        #endregion

        /// <summary>
        /// Tag do NFe -> suframa
        /// </summary>
        public string Suframa { get; set; }
        public string FormasPagamento { get; set; }

        #region Funcionario

        /// <summary>
        /// These initializers run before the constructor body, which then replaces both objects
        /// with fresh Funcionario instances.
        /// </summary>
        public Funcionario Funcionario_Cadastro = new Funcionario();
        public Funcionario Funcionario_Alteracao = new Funcionario();

        #endregion

        /// <summary>
        /// Metodo usado para indicar se o Cliente ou Fornecedor é Fisica ou Juridica
        /// </summary>
        /// <returns></returns>
        public bool isTipoJuridica() => this.FisicaJuridica.Equals(FISICA_JURIDICA.JURIDICA.toStringDescription());

        /// <summary>
        /// Usado para retornar somente os enderecos que nao foram apagados
        /// </summary>
        /// <returns></returns>
        public List<EnderecoPessoa> EnderecosOnlyAtivo() => this.Enderecos.Where(i => i.Status.isNotApagado()).ToList();
        /// <summary>
        /// Only the street, number and neighbourhood count. An address with just city, UF or CEP
        /// filled returns false.
        /// </summary>
        public bool hasEnderecoPrincipalPreenchido() => (EnderecoPrincipal.Logradouro.isNotEmpty() || EnderecoPrincipal.Numero.isNotEmpty() || EnderecoPrincipal.Bairro.isNotEmpty()) ? true : false;

        /// <summary>
        /// Usado para retornar somente os enderecos que nao foram apagados e somente de entrega
        /// </summary>
        /// <returns></returns>
        public List<EnderecoPessoa> EnderecosOnlyEntrega() => this.EnderecosOnlyAtivo().Where(i => i.isNotTipoCobranca()).ToList();
        /// <summary>
        /// Filters on each contact's Status, as EnderecosOnlyAtivo does for addresses. The result
        /// is a new list, so adding to it does not change Contatos.
        /// </summary>
        public List<Cli_For_Contato> ContatosOnlyAtivo() => this.Contatos.Where(i => i.Status.isNotApagado()).ToList();


        /// <summary>
        /// The checks are tried in order and the first match wins. A filled Passaporte always gives
        /// the idEstrangeiro description "3", even when CNPJ is also filled. A physical person
        /// ("F") with a non-empty CNPJ field gives "2", and a legal person ("J") gives "1". Any
        /// other combination, such as "J" with an empty CNPJ, gives the None description "".
        /// </summary>
        public string getTipoIdDest
        {
            get
            {
                if (this.Passaporte.isNotEmpty())
                    return TipoIdDest.idEstrangeiro.toStringDescription();
                else
                if (this.FisicaJuridica.Equals(FISICA_JURIDICA.FISICA.toStringDescription()) && this.CNPJ.isNotEmpty())
                    return TipoIdDest.CPF.toStringDescription();
                else
                if (this.FisicaJuridica.Equals(FISICA_JURIDICA.JURIDICA.toStringDescription()) && this.CNPJ.isNotEmpty())
                    return TipoIdDest.CNPJ.toStringDescription();
                else
                    return TipoIdDest.None.toStringDescription();
            }
        }


        public string Situacao_Spc { get { return ((SITUACAO_SPC)this.SituacaoSpc).toStringDescription(); } }

        /// <summary>
        /// Returns a Movimento.INDICADOR_IE number. A physical person with a state registration in
        /// InscricaoEstadualPf counts as CONTRIBUINTE_ICMS whatever Tipo_IE says. Otherwise Tipo_IE
        /// is matched against the three TipoIe descriptions, and any unmatched value, including the
        /// constructor's "N" when it matches none, falls back to CONTRIBUINTE_ICMS.
        /// </summary>
        public int getTipo_IE__NFe
        {
            get
            {
                if (this.FisicaJuridica.Equals(FISICA_JURIDICA.FISICA.toStringDescription()) && this.InscricaoEstadualPf.isNotEmpty())
                    return Movimento.INDICADOR_IE.CONTRIBUINTE_ICMS.toInt();
                else
                if (this.Tipo_IE.Equals(DfeEnumerators.TipoIe.CONTRIBUINTE.toStringDescription()))
                    return Movimento.INDICADOR_IE.CONTRIBUINTE_ICMS.toInt();
                else
                if (this.Tipo_IE.Equals(DfeEnumerators.TipoIe.ISENTO.toStringDescription()))
                    return Movimento.INDICADOR_IE.CONTRIBUINTE_ISENTO.toInt();
                else
                if (this.Tipo_IE.Equals(DfeEnumerators.TipoIe.NAO_CONTRIBUINTE.toStringDescription()))
                    return Movimento.INDICADOR_IE.NAO_CONTRIBUINTE.toInt();
                else
                    return Movimento.INDICADOR_IE.CONTRIBUINTE_ICMS.toInt();

            }
        }

        /// <summary>
        /// Delegates to removeCaracteresEspeciais. Unlike the other getFormat properties, it has no
        /// explicit list of characters to strip.
        /// </summary>
        public string getFormatCNPJ { get { return CNPJ.removeCaracteresEspeciais(); } }

        #region ·   Inscricao Municipal

        /// <summary>
        /// Method para formatar a Inscrição Municipal do cliente
        /// </summary>
        /// <returns></returns>
        public string getFormatInscricaoMunicipal() => this.InscricaoMunicipal.Replace(".", "").Replace("-", "").Replace("/", "").Replace(",", "").Replace("_", "").Replace(" ", "");

        #endregion

        #region ·   Inscricao Estadual

        /// <summary>
        /// A legal person always uses Inscricao. A physical person uses InscricaoEstadualPf only
        /// when it is filled, and every other case returns empty. isContribuinteIcms relies on this
        /// result, so a physical person without InscricaoEstadualPf is never a contributor there.
        /// </summary>
        public string getFormatInscricaoEstadual
        {
            get
            {
                if (this.FisicaJuridica.Equals(FISICA_JURIDICA.JURIDICA.toStringDescription()))
                    return this.Inscricao.formatInscricaoEstadual();
                else if (this.FisicaJuridica.Equals(FISICA_JURIDICA.FISICA.toStringDescription()) && this.InscricaoEstadualPf.isNotEmpty())
                    return this.InscricaoEstadualPf.formatInscricaoEstadual();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the literal "ISENTO" for every physical person and for any Tipo_IE matching the
        /// isento or não-contribuinte descriptions. Only a legal person with another Tipo_IE gets
        /// Inscricao passed through filterChar.
        /// </summary>
        public string getInscricaoEstadualForSintegra
        {
            get
            {
                var tipos = new List<string>() { DfeEnumerators.TipoIe.ISENTO.toStringDescription(), DfeEnumerators.TipoIe.NAO_CONTRIBUINTE.toStringDescription() };

                if (tipos.Contains(this.Tipo_IE) || this.FisicaJuridica.Equals(FISICA_JURIDICA.FISICA.toStringDescription()))
                    return "ISENTO";
                else
                    return this.Inscricao.filterChar();
            }
        }

        /// <summary>
        /// UF is reported when no country is linked (empty Ide) or its code is "1058".
        /// Otherwise the result is the EX description. Reading Pais requires EnderecoPrincipal and
        /// its Pais to be non-null.
        /// </summary>
        public string getUfForSintegra => (this.Pais.Ide.isEmpty() || this.Pais.Codigo__Pais.Equals("1058")) ? (this.UF.ToUpper()) : Util.Enumerators.UF.EX.toStringDescription();

        #endregion

        /// <summary>
        /// Strips brackets, spaces, hyphens and underscores, so "(11) 98765-4321" becomes
        /// "11987654321". Other characters, such as dots or a plus sign, remain.
        /// </summary>
        public string getFormatFone1
        {
            get
            {
                return Fone1
                    .Replace("(", "")
                    .Replace(")", "")
                    .Replace(" ", "")
                    .Replace("-", "")
                    .Replace("_", "");
            }
        }

        /// <summary>
        /// With Codigo 12, Nome "ABC" and Fantasia "Loja", the result is "12 - ABC - Loja". With an
        /// empty Fantasia it is "12 - ABC", without a trailing separator.
        /// </summary>
        public string getCodigoNomeFantasia
        {
            get
            {
                return string.Format("{0} - {1}{2}", this.Codigo, this.Nome, this.Fantasia.isEmpty() ? string.Empty : " - " + this.Fantasia);
            }
        }

        /// <summary>
        /// The result depends on Ide, not on Codigo: a record with a code but an empty Ide yields
        /// string.Empty.
        /// </summary>
        public string getCodigoNome => this.Ide.isNotEmpty() ? string.Format("{0} - {1}", this.Codigo, this.Nome) : string.Empty;

        public string getFormatFone2
        {
            get
            {
                return Fone2
                    .Replace("(", "")
                    .Replace(")", "")
                    .Replace(" ", "")
                    .Replace("-", "")
                    .Replace("_", "");
            }
        }

        /// <summary>
        /// Removes only hyphens and underscores, so "12345-678" becomes "12345678", while dots or
        /// spaces stay.
        /// </summary>
        public string getFormatCEP
        {
            get
            {
                return this.CEP
                    .Replace("-", "")
                    .Replace("_", "");
            }
        }

        /// <summary>
        /// With Endereco "Rua A", Numero "10" and Complemento "Fundos", the result is "Rua A, 10 -
        /// Fundos". Empty parts drop their separator, but Endereco is always used as is, even when
        /// empty.
        /// </summary>
        public string getEndereco_Completo
        {
            get
            {
                return this.Endereco + (string.IsNullOrEmpty(Numero) ? string.Empty : ", " + Numero) + (string.IsNullOrEmpty(Complemento) ? string.Empty : " - " + Complemento);
            }
        }

        /// <summary>
        /// Joins the trimmed parts with single spaces and always appends " BRASIL". For example,
        /// "Rua A", "10", "Centro", "Cidade", "SP" and "12345-678" give "Rua A 10 Centro Cidade SP
        /// 12345678 BRASIL". With every part empty the result is " BRASIL". Endereco is trimmed
        /// without a null check.
        /// </summary>
        public string getEnderecoCompletoForDelivery => this.Endereco.Trim() + (string.IsNullOrEmpty(Numero) ? string.Empty : " " + Numero.Trim()) + (string.IsNullOrEmpty(Bairro) ? string.Empty : " " + Bairro.Trim()) + (string.IsNullOrEmpty(Cidade) ? string.Empty : " " + Cidade.Trim()) + (string.IsNullOrEmpty(UF) ? string.Empty : " " + UF.Trim()) + (string.IsNullOrEmpty(getFormatCEP) ? string.Empty : " " + getFormatCEP.Trim()) + " BRASIL";
        /// <summary>
        /// Falls back from Fone1 to Fone2, then to the literal "S/N" when both are empty.
        /// </summary>
        public string getFone => this.Fone1.isEmpty() ? this.Fone2.isEmpty() ? "S/N" : this.Fone2 : this.Fone1;

        /// <summary>
        /// Each non-empty part is added after " - ", and the separator is skipped while the result
        /// is still empty. Empty Endereco with Bairro "Centro" and UF "SP" gives "Centro - SP".
        /// </summary>
        public string getEnderecoWithCidadeAndUf
        {
            get
            {
                var result = string.Empty;

                if (this.getEndereco_Completo.isNotEmpty())
                    result += getEndereco_Completo;

                if (this.Bairro.isNotEmpty())
                    result += (result.isEmpty() ? "" : " - ") + Bairro;

                if (this.Cidade.isNotEmpty())
                    result += (result.isEmpty() ? "" : " - ") + Cidade;

                if (this.UF.isNotEmpty())
                    result += (result.isEmpty() ? "" : " - ") + UF;

                return result;
            }
        }

        /// <summary>
        /// Same joining rule as getEnderecoWithCidadeAndUf, but with " / ": Fone1 empty, Fone2
        /// "123" and Fax "456" give "123 / 456".
        /// </summary>
        public string getTelefones
        {
            get
            {
                var result = string.Empty;

                if (this.Fone1.isNotEmpty())
                    result += this.Fone1;

                if (this.Fone2.isNotEmpty())
                    result += (result.isEmpty() ? "" : " / ") + this.Fone2;

                if (this.Fax.isNotEmpty())
                    result += (result.isEmpty() ? "" : " / ") + this.Fax;

                return result;
            }
        }

        /// <summary>
        /// Metodo criado para retornar a data minima para vencer o cliente
        /// tendo como parametro principal a data base da tabela do cliente/fornecedor
        /// </summary>
        /// <returns></returns>
        public DateTime getDataVencimentoBase
        {
            get
            {
                // DateTime.Today carries no time of day, so the returned date is always at
                // midnight local time.
                var date = DateTime.Today;
                // Works out the next due day from Dia_Base. If today's day is before Dia_Base, the
                // date falls in this month; otherwise it falls in next month. For example, on the
                // 10th with Dia_Base 15 the result is the 15th of this month. On the 20th, or on
                // the 15th itself, the result is the 15th of next month. With Dia_Base 0 the
                // comparison is never true, so the result is the day before the first of next
                // month: on March 20 that gives April 1 minus 1 day, which is March 31.
                var first_day = new DateTime(date.Year, date.Month, 1);
                // When Dia_Base is larger than the month's length, AddDays carries over into the
                // following month. For example, Dia_Base 31 on 10 February in a 28-day February
                // gives 1 February plus 30 days, which is 3 March.
                var next_month = (date.Day < this.Dia_Base) ? first_day : first_day.AddMonths(1);

                // Dia_Base minus one is added to the first day of the chosen month.
                return next_month.AddDays(this.Dia_Base - 1);
            }
        }

        public bool isValidConsultaSpc(Saida_Config saidaConfig = null)
        {
            // A null argument falls back to the logged-in PDV configuration. If that is also null,
            // the method returns false instead of throwing.
            if (saidaConfig == null)
                saidaConfig = Login.@get.PDV;

            // True only when all of these hold: a configuration exists, this record is not the
            // configuration's ClientePadrao, ExibirAlertaSpc is on, and the SPC check has either
            // never been made (DataConsultaSpc still default) or DataValidadeConsultaSpc falls
            // before today.
            return saidaConfig != null && Ide != saidaConfig.ClientePadrao && saidaConfig.ExibirAlertaSpc && (this.DataConsultaSpc.isDefaultDate() || DataValidadeConsultaSpc < DateTime.Today);
        }

        /// <summary>
        /// Validates whatever is in CNPJ through Tool.valCPF_CNPJ, so the same field holds a CPF
        /// for physical persons.
        /// </summary>
        public bool validCPF_CNPJ { get { return Tool.valCPF_CNPJ(this.CNPJ); } }

        /// <summary>
        /// Compares Tipo with the SOCIO description "O". The other is* methods below use the same
        /// direct comparison, so a null Tipo makes them throw.
        /// </summary>
        public bool IsSocio() => this.Tipo.Equals(TIPO.SOCIO.toStringDescription());

        public bool IsNotSocio() => !this.IsSocio();

        /// <summary>
        /// Metodo criado inicialmente para verificar se o modo Cli/For é ou não valido
        /// para a criação de movimento do tipo NFe
        /// </summary>
        public void isValid_NFe(string objeto, Movimento_NFe.MODELO modelo, bool validEndereco = false)
        {
            // Only the literal "F" takes the CPF branch. "J", an empty string or any other value
            // is checked as a CNPJ. In both branches, a filled Passaporte lets an invalid document
            // number pass.
            if (this.FisicaJuridica.Equals("F"))
            {
                if (!this.validCPF_CNPJ && this.Passaporte.isEmpty())
                    throw new ExceptionFP("CPF do " + objeto + " inválido");
            }
            else
            {
                if (!this.validCPF_CNPJ && this.Passaporte.isEmpty())
                    throw new ExceptionFP("CNPJ do " + objeto + " inválido");

                // The state registration is required only for the NFe model with Tipo_IE equal to
                // the CONTRIBUINTE description. Other models, and isento or não-contribuinte
                // parties, skip this check.
                if (modelo.Equals(Movimento_NFe.MODELO.NFe) && this.Tipo_IE.Equals(DfeEnumerators.TipoIe.CONTRIBUINTE.toStringDescription()))
                    if (Inscricao.isEmpty())
                        throw new ExceptionFP("Inscrição Estadual do " + objeto + " inválido");
            }

            // The address is always validated for the NFe model. For any other model, it is
            // validated only when the caller passes validEndereco true.
            if (modelo.Equals(Movimento_NFe.MODELO.NFe) || validEndereco)
                this.validaEnderecoNFe(objeto, modelo);

            // An empty phone is accepted. A filled one must still have at least 6 characters after
            // getFormatFone1 and filterChar, otherwise the method throws.
            var fone = this.getFormatFone1;

            if (!fone.isEmpty() && fone.filterChar().Length < 6)
                throw new ExceptionFP("O telefone do cliente é inválido!");
        }

        /// <summary>
        /// Compares the stored int with the SemFrete value set in the constructor, so a record
        /// keeps reporting sem frete until Frete_Conta changes.
        /// </summary>
        public bool isSemFrete() => this.Frete_Conta.Equals(MovimentoEnumerators.TipoFreteEnumerator.SemFrete.toInt());

        /// <summary>
        /// The checks run in a fixed order and throw on the first gap, so only one missing field is
        /// reported per call. Everything is read from EnderecoPrincipal through the pass-through
        /// properties.
        /// </summary>
        private void validaEnderecoNFe(string objeto, Movimento_NFe.MODELO modelo)
        {
            if (this.Endereco.isEmpty())
                throw new ExceptionFP("Endereço do " + objeto + " inválido");

            if (this.Numero.isEmpty())
                throw new ExceptionFP("Número do endereço do " + objeto + " inválido");

            if (this.Bairro.isEmpty())
                throw new ExceptionFP("Bairro do " + objeto + " inválido");

            if (this.Cidade.isEmpty())
                throw new ExceptionFP("Cidade do " + objeto + " inválido");

            if (this.UF.isEmpty())
                throw new ExceptionFP("UF do " + objeto + " inválido");

            // A city name alone is not enough: Cidades.Cod_Cidade must be non-zero, except when UF
            // is "EX". An address with Cidade "Cidade" but Cod_Cidade 0 fails here even though the
            // earlier Cidade check passed.
            if (this.Cidades.Cod_Cidade == 0 && !this.UF.Equals("EX"))
                throw new ExceptionFP("Cidade do " + objeto + " inválido");
        }

        /// <summary>
        /// Returns display labels for the three known Tipo_IE descriptions and string.Empty for any
        /// other value, unlike getTipo_IE__NFe, which falls back to contributor.
        /// </summary>
        public string getTipo_IE
        {
            get
            {
                if (this.Tipo_IE.Equals(DfeEnumerators.TipoIe.CONTRIBUINTE.toStringDescription()))
                    return "Contribuinte";
                else if (this.Tipo_IE.Equals(DfeEnumerators.TipoIe.ISENTO.toStringDescription()))
                    return "ISENTO";
                else if (this.Tipo_IE.Equals(DfeEnumerators.TipoIe.NAO_CONTRIBUINTE.toStringDescription()))
                    return "Não contribuinte";
                return string.Empty;
            }
        }

        /// <summary>
        /// Maps a Tipo letter to its label: "C" gives "Cliente", "O" gives "Sócio", and any
        /// unmatched letter gives string.Empty. A null argument throws on the first Equals call.
        /// </summary>
        public static string getStrTipoDescricao(string tipoCliente)
        {
            if (tipoCliente.Equals(TIPO.TODOS.toStringDescription()))
                return "Todos";
            else if (tipoCliente.Equals(TIPO.CLIENTE.toStringDescription()))
                return "Cliente";
            else if (tipoCliente.Equals(TIPO.COMISSIONADO.toStringDescription()))
                return "Comissionado";
            else if (tipoCliente.Equals(TIPO.FORNECEDOR.toStringDescription()))
                return "Fornecedor";
            else if (tipoCliente.Equals(TIPO.TRANSPORTADORA.toStringDescription()))
                return "Transportadora";
            else if (tipoCliente.Equals(TIPO.SOCIO.toStringDescription()))
                return "Sócio";

            return string.Empty;
        }

        /// <summary>
        /// Casts the stored int to Sexo. The constructor's default is Sexo.Masculino.
        /// </summary>
        public string getSexo => ((Sexo)this.Sexo).toStringDescription();

        /// <summary>
        /// Passes Obs through removeQuebraLinhas.
        /// </summary>
        public string getObsTicket => Obs.removeQuebraLinhas();

        /// <summary>
        /// Applies getStrTipoDescricao to this record's Tipo, so an unknown letter gives
        /// string.Empty.
        /// </summary>
        public string getCurrentTipo => getStrTipoDescricao(this.Tipo) ?? "";

        /// <summary>
        /// Prefers EmailNFe, falls back to Email, and returns string.Empty when both are empty.
        /// </summary>
        public string getEmailNFe => EmailNFe.isNotEmpty() ? EmailNFe : (Email.isNotEmpty() ? Email : string.Empty);

        public bool isCliente() => Tipo.Equals(TIPO.CLIENTE.toStringDescription());

        public bool isFornecedor() => Tipo.Equals(TIPO.FORNECEDOR.toStringDescription());

        public bool isPessoaFisica() => FisicaJuridica.Equals(FISICA_JURIDICA.FISICA.toStringDescription());

        public bool isPessoaJuridica() => FisicaJuridica.Equals(FISICA_JURIDICA.JURIDICA.toStringDescription());

        public bool isComissionado() => Tipo.Equals(TIPO.COMISSIONADO.toStringDescription());

        public bool isTransportadora() => Tipo.Equals(TIPO.TRANSPORTADORA.toStringDescription());

        /// <summary>
        /// True when either percentage is above zero. Zero or negative values on both count as no
        /// discount or surcharge.
        /// </summary>
        public bool hasDescontoOrAcrescimo() => this.Desc_Percentual.isGreaterThanZero() || this.AcrescimoPercentual.isGreaterThanZero();

        public bool hasNoDescontoOrAcrescimo() => !this.hasDescontoOrAcrescimo();

        /// <summary>
        /// Depends entirely on getFormatInscricaoEstadual, so a legal person counts as a
        /// contributor whenever that formatting of Inscricao is non-empty.
        /// </summary>
        public bool isContribuinteIcms() => this.getFormatInscricaoEstadual.isNotEmpty();

        /// <summary>
        /// Both sides are trimmed and compared with string.Equals, which is case-sensitive. A null
        /// senhaDigitada throws.
        /// </summary>
        public bool verificaSenha(string senhaDigitada) => this.senhaVenda.Equals(senhaDigitada.Trim());

        /// <summary>
        /// Clients, commissioned parties, carriers and partners get their own screen. Every other
        /// Tipo, including "F" and "S", falls through to the supplier screen.
        /// </summary>
        public Tela getTipoTelaAcessar
        {
            get
            {
                if (this.isCliente()) return Tela.NaoPermiteVisualizarCliente;
                else if (this.isComissionado()) return Tela.NaoPermiteVisualizarComissionado;
                else if (this.isTransportadora()) return Tela.NaoPermiteVisualizarTransportadora;
                else if (this.IsSocio()) return Tela.NaoPermiteVisualizarSocio;
                else return Tela.NaoPermiteVisualizarFornecedor;
            }
        }

        /// <summary>
        /// Same mapping as getTipoTelaAcessar, returning the edit screens instead, with supplier as
        /// the fallback for any other Tipo.
        /// </summary>
        public Tela getTipoTelaGravarApagar
        {
            get
            {
                if (this.isCliente()) return Tela.Cliente;
                else if (this.isComissionado()) return Tela.Comissionado;
                else if (this.isTransportadora()) return Tela.Transportadora;
                else if (this.IsSocio()) return Tela.Socio;
                else return Tela.Fornecedor;
            }
        }

        /// <summary>
        /// Ignores whether a check was ever made. The constructor's 1900 validity date makes this
        /// true for a new record.
        /// </summary>
        public bool consultaSPCVencida => this.DataValidadeConsultaSpc < DateTime.Today;

        /// <summary>
        /// Treats ClienteFilialCodigo as a comma-separated list of ints.
        /// </summary>
        public List<int> ClienteForSyncIntVirgula
        {
            // Empty pieces are dropped before conversion, so "3,,5" gives [3, 5] and "0" gives
            // [0].
            get { return ClienteFilialCodigo.Split(',').Where(i => i.isNotEmpty()).Select(i => i.toInt()).ToList(); }
            // Overwrites ClienteFilialCodigo with the text form produced by
            // convertToStringWithVirgulas.
            set { ClienteFilialCodigo = value.convertToStringWithVirgulas(true); }
        }

        public static Cli_For fromDroid(ClienteDroidInputModel inputModel)
        {
            // Starts from the constructor defaults, so every field the input model does not
            // provide keeps its empty or default value.
            var i = new Cli_For();
            i.Ide = inputModel.Ide;
            i.Nome = inputModel.Nome;
            i.Codigo = inputModel.ClienteCodigo;
            // Tipo is always CLIENTE here, whatever the input model holds.
            i.Tipo = Entity.Cli_For.TIPO.CLIENTE.toStringDescription();
            // Writes straight into EnderecoPrincipal. inputModel.Endereco must be non-null, and
            // its Localidade and Referencia fill Cidade and PontoReferencia.
            i.EnderecoPrincipal.Logradouro = inputModel.Endereco.Logradouro;
            i.EnderecoPrincipal.Numero = inputModel.Endereco.Numero;
            i.EnderecoPrincipal.Complemento = inputModel.Endereco.Complemento;
            i.EnderecoPrincipal.Bairro = inputModel.Endereco.Bairro;
            i.EnderecoPrincipal.PontoReferencia = inputModel.Endereco.Referencia;
            i.EnderecoPrincipal.Cidade = inputModel.Endereco.Localidade;
            i.EnderecoPrincipal.Uf = inputModel.Endereco.Uf;
            i.EnderecoPrincipal.Cep = inputModel.Endereco.Cep;
            i.FisicaJuridica = inputModel.FisicaJuridica;
            i.CNPJ = inputModel.CNPJ;
            i.Inscricao = inputModel.Inscricao;
            i.Tipo_IE = inputModel.TipoIe;
            i.Fone1 = inputModel.Telefone;
            // The model's Nascimento is converted with toDateTime rather than copied directly.
            i.Nascimento = inputModel.Nascimento.toDateTime();
            return i;
        }

        #region  # Forma de Pagamento

        /// <summary>
        /// An empty FormasPagamento returns a new empty list. Otherwise the comma-separated text is
        /// turned into Guids by splitStringWithVirgulaToListGuid.
        /// </summary>
        public List<Guid> getListFormaPagamento() => (this.FormasPagamento.isEmpty()) ? new List<Guid>() : this.FormasPagamento.splitStringWithVirgulaToListGuid();

        #endregion

    }
}
