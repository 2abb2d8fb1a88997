/*
 * Builds a fixed catalogue of screens and permission switches as static Tela instances, each with
 * an integer code, a name, four Mostrar flags and a menu module plus sub-menu. The protected
 * eight-argument constructor registers each instance in the values dictionary under its code and
 * appends it to the Telas list, so initialising the class's static fields builds both lookups. A
 * second, name-only constructor puts its instances in telasBridgeEPrincipal instead. Implicit
 * conversions move between a Tela, its int code and its name, and resolve codes and names through
 * values. Static fields initialise in textual order, so each collection must stay declared above
 * the first instance that adds to it.
 */
using Entity.Reports.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// Serializable allows binary round-tripping. A deserialized Tela is a new object that is not
    /// added to values or Telas, so compare a restored screen by Codigo, not by reference to the
    /// static fields.
    /// </summary>
    [Serializable]
    public class Tela
    {
        /// <summary>
        /// Key under which the eight-argument constructor files the instance in values. The int
        /// conversions read and resolve it. The name-only and parameterless constructors leave it
        /// at 0.
        /// </summary>
        public int Codigo { get; set; }
        /// <summary>
        /// Label matched case-insensitively by the string-to-Tela conversion and used as the sort
        /// key of TelasOrderByNome. getCodigoNome appends it after the code prefix.
        /// </summary>
        public string Nome { get; set; }
        /// <summary>
        /// Copied from the acessar argument. Entries built with the name-only or parameterless
        /// constructor keep all four Mostrar flags at false.
        /// </summary>
        public bool MostrarAcessar { get; set; }
        /// <summary>
        /// Copied from gravar. A few entries set it without MostrarAcessar, for example Cliente
        /// (389) and Lote (550).
        /// </summary>
        public bool MostrarGravar { get; set; }
        /// <summary>
        /// Copied from apagar. Filial (2) and Saida (18) set gravar true with this flag false.
        /// </summary>
        public bool MostrarApagar { get; set; }
        /// <summary>
        /// Copied from permitir. Most entries that set it leave the other three flags false, as
        /// Cancelar_NFe (24) does, while TransferenciaContaBancaria (533) pairs it with
        /// MostrarAcessar.
        /// </summary>
        public bool MostrarPermitir { get; set; }
        /// <summary>
        /// Top-level grouping. Many entries share each module value, so it groups entries and does
        /// not identify one.
        /// </summary>
        public MenuModuloTela MenuModuloTela { get; set; }
        /// <summary>
        /// Finer grouping inside the module, such as EstoqueProdutos under Estoque. It is stored
        /// exactly as passed.
        /// </summary>
        public MenuModuloSubTela MenuModuloSubTela { get; set; }
        /// <summary>
        /// Sets nothing and registers nothing. The object has Codigo 0, a null Nome and all flags
        /// false, and it is absent from values, Telas and telasBridgeEPrincipal, so neither lookup
        /// conversion can return it.
        /// </summary>
        public Tela() { }

        // O construtor agora é protected
        protected Tela(int codigo, string nome, bool acessar, bool gravar, bool apagar, bool permitir, MenuModuloTela menuModuloTela, MenuModuloSubTela menuModuloSubTela)
        {
            // The arguments are copied with no checks. The public setters can change Codigo later,
            // but the values key stays the code passed here, so the int-to-Tela lookup would still
            // use the old number.
            this.Codigo = codigo;
            this.Nome = nome;
            this.MostrarAcessar = acessar;
            this.MostrarGravar = gravar;
            this.MostrarApagar = apagar;
            this.MostrarPermitir = permitir;
            this.MenuModuloTela = menuModuloTela;
            this.MenuModuloSubTela = menuModuloSubTela;

            // Dictionary.Add throws ArgumentException when the code is already present. Two
            // entries with the same codigo would therefore make static initialisation fail,
            // surfacing as a TypeInitializationException on first use of Tela.
            values.Add(codigo, this);
            // Telas keeps declaration order, not code order: Forma_Pagamento (72) is appended
            // before OrdemProducao (71). Both registrations run after every property is assigned,
            // so a registered instance is already fully populated.
            Telas.Add(this);
        }

        // Implicit convert Tela to int
        public static implicit operator int(Tela tela) => tela.Codigo;
     
        // Implicit convert int to class Tela
        public static implicit operator Tela(int codigo)

        {
            // Looks the code up in values, which holds only entries built by the eight-argument
            // constructor. (Tela)5 gives RelatorioLog, while an unused code such as 4 or 38 leaves
            // c at null.
            values.TryGetValue(codigo, out Tela c);
            // A miss returns null rather than throwing, so callers must null-check. Converting 0
            // also yields null, because the name-only entries with Codigo 0 are not in values. The
            // Tela-to-int conversion above reads tela.Codigo directly, so it needs a non-null
            // argument.
            return c;
        }

        // Implicit convert Tela to string
        public static implicit operator string(Tela tela) => (tela == null) ? null : tela.ToString();

        // Implicit convert string to class Tela
        public static implicit operator Tela(string nome)
        {
            // A null name short-circuits to null before any lookup. The Tela-to-string conversion
            // above likewise maps null to null, and otherwise returns tela.ToString() rather than
            // Nome.
            if (nome == null)
                return null;

            // Scans values.Values and compares Nome using CurrentCultureIgnoreCase, so "cfop"
            // finds CFOP (14), and a miss returns null. telasBridgeEPrincipal is not searched. If
            // two names compared equal, the enumeration order of the dictionary would decide which
            // one is returned.
            return values.Values.FirstOrDefault(item => nome.Equals(item.Nome, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Builds a new list on every read, so a caller can reorder or modify the result without
        /// affecting Telas. Entries in telasBridgeEPrincipal are not included.
        /// </summary>
        public static List<Tela> TelasOrderByNome
        {
            get
            {
                // OrderBy uses the default, culture-sensitive string comparer and is stable. For
                // example, "Adicional de Classificação Mercadológica" (83) comes before "Adicional
                // de Produto" (82) although its code is higher.
                return Telas.OrderBy(o => o.Nome).ToList();
            }
        }

        // Log
        public string logAcessou() { return "Entrou na tela"; }
        /// <summary>
        /// These log helpers read no instance state. Here a null codigo makes codigo.ToString()
        /// throw NullReferenceException, so pass the record code as a non-null string.
        /// </summary>
        public string logGravou(string codigo) { return "Gravou registro: " + codigo.ToString(); }
        /// <summary>
        /// logApagou("15") returns "Apagou registro: 15". A null argument throws for the same
        /// reason as in logGravou.
        /// </summary>
        public string logApagou(string codigo) { return "Apagou registro: " + codigo.ToString(); }
        /// <summary>
        /// Concatenation calls the Guid's default ToString, so the text after "Apagou registro: "
        /// is the hyphenated 32-hex-digit form.
        /// </summary>
        public string logApagou(Guid ide) { return "Apagou registro: " + ide; }
        /// <summary>
        /// Returns the description unchanged, including null.
        /// </summary>
        public string logPermitiu(String desc) { return desc; }
        /// <summary>
        /// Wraps the button name in single quotes: logClicou("Salvar") yields Clicou em 'Salvar'. A
        /// null name gives empty quotes, because string concatenation treats null as empty.
        /// </summary>
        public string logClicou(string nomeBotao) => "Clicou em '" + nomeBotao + "'";


        /// <summary>
        /// Display label built from code and name. It works for catalogue entries and for name-only
        /// entries alike.
        /// </summary>
        public string getCodigoNome
        {
            get
            {
                // When isZero holds for Codigo the prefix is empty. Otherwise D3 pads the code to
                // at least three digits and " -" is added, so code 5 gives "005 - Relatório de
                // log" and code 146 gives "146 - Cadastro de Veículo". A zero code leaves a single
                // space before Nome, and a null Nome adds nothing after it.
                return (Codigo.isZero() ? string.Empty : Codigo.ToString("D3") + " -") + " " + Nome;
            }
        }

        /// <summary>
        /// Members take 0 to 3 in declaration order. This class never reads them, and inserting a
        /// member in the middle would renumber those after it.
        /// </summary>
        public enum CONFIGS
        {
            EXPORT_XML,
            BOT_VERIFICAR_PENDENCIAS,
            UltimoAjusteCredito,
            /// <summary>
            /// Value 3. A new member appended after it leaves the existing integer values
            /// unchanged.
            /// </summary>
            InicioAjusteCredito
        }

        /// <summary>
        /// Numbering is independent of Tela codes. Casting the second member (value 1) to int and
        /// then to Tela resolves Funcionario, because the lookup only sees the number.
        /// </summary>
        public enum TELA
        {
            /// <summary>
            /// Value 0, the same integer as the Codigo of the name-only entries, which the
            /// int-to-Tela conversion does not resolve.
            /// </summary>
            GERAL,
            /// <summary>
            /// Implicitly 1, one after GERAL. A member inserted above it would move it to 2, while
            /// FINANCEIRO_CONTA keeps its explicit 1000.
            /// </summary>
            TELA_GALNOVIA,
            // The names callers also use for these values.
            FINANCEIRO_CONTA = 1000
        }

       
        // Protected constructor
        protected Tela(string nome)
        {
            // Assigns only Nome. Codigo stays 0, every Mostrar flag stays false and both menu
            // properties keep their default values.
            this.Nome = nome;
            // Registers in telasBridgeEPrincipal only, never in values or Telas. These entries are
            // therefore invisible to the int and string conversions and to TelasOrderByNome.
            telasBridgeEPrincipal.Add(this);
        }

        /// <summary>
        /// Must stay above the name-only entries that follow. Static fields initialise in textual
        /// order, and below them this list would still be null when the constructor calls Add,
        /// which would fail type initialisation.
        /// </summary>
        public static List<Tela> telasBridgeEPrincipal = new List<Tela>();
       
        /// <summary>
        /// First name-only entry. If isZero holds for its 0 code, getCodigoNome gives " Principal"
        /// with a leading space, and converting it to int yields 0.
        /// </summary>
        public static readonly Tela TelaPrincipal = new Tela("Principal");
        /// <summary>
        /// Codigo is 0, and (Tela)0 returns null rather than this object, because only the
        /// eight-argument constructor fills values.
        /// </summary>
        public static readonly Tela TelaErroBridge = new Tela("Bridge");
        /// <summary>
        /// Third element of telasBridgeEPrincipal. That list keeps the order of these declarations.
        /// </summary>
        public static readonly Tela TelaErroMultiNF = new Tela("MultiNF");
        /// <summary>
        /// TelasOrderByNome never returns this entry, because it reads Telas, which the name-only
        /// constructor does not touch.
        /// </summary>
        public static readonly Tela TelaErroIfood = new Tela("Ifood");
        /// <summary>
        /// Converting this entry to int gives 0, the same value as every name-only entry, so the
        /// code cannot tell them apart.
        /// </summary>
        public static readonly Tela TelaErroMercos = new Tela("Mercos");
        /// <summary>
        /// Both menu properties keep their default values, since the name-only constructor assigns
        /// only Nome.
        /// </summary>
        public static readonly Tela TelaErroScanntech = new Tela("Scanntech");
        /// <summary>
        /// The string lookup searches values only, so passing this entry's Nome back through the
        /// string conversion returns null.
        /// </summary>
        public static readonly Tela TelaErroCcm = new Tela("Ccm");
        /// <summary>
        /// Every Mostrar flag is false here, because the name-only constructor assigns none of
        /// them.
        /// </summary>
        public static readonly Tela TelaErroTelriBex = new Tela("TelriBex");
        /// <summary>
        /// Distinguishable from its neighbours only by Nome or by reference, since Codigo is 0 for
        /// all of them.
        /// </summary>
        public static readonly Tela TelaErroMDe = new Tela("MDe");
        public static readonly Tela TelaErroNuvemShop = new Tela("NuvemShop");
        /// <summary>
        /// Only the list position and Nome identify this entry. Reordering these declarations
        /// changes the order of telasBridgeEPrincipal.
        /// </summary>
        public static readonly Tela TelaErroGalnoVia = new Tela("GalnoVia");
        public static readonly Tela TelaErroImendes = new Tela("Imendes");
        public static readonly Tela TelaErroBotXml = new Tela("BotXml");
        public static readonly Tela TelaErroCalvaTro = new Tela("CalvaTro");
        /// <summary>
        /// Last name-only entry. values is declared after it, which works only because this
        /// constructor never calls values.Add.
        /// </summary>
        public static readonly Tela TelaErroCresceVendas = new Tela("Cresce Vendas");



        /// <summary>
        /// Code-to-instance index filled by the eight-argument constructor. It must be declared
        /// before Funcionario, the first entry that calls values.Add, or that call would hit a null
        /// field. Because it is protected, derived classes can read it.
        /// </summary>
        protected static readonly IDictionary<int, Tela> values = new Dictionary<int, Tela>();
        
        #region Static telas

        /// <summary>
        /// Declaration-ordered list of every catalogue entry. Like values, it has to stay above the
        /// first eight-argument entry because static initialisers run top to bottom.
        /// </summary>
        public static List<Tela> Telas = new List<Tela>();

        /// <summary>
        /// First entry to register, after which values holds code 1 and Telas one element.
        /// getCodigoNome gives "001 - Cadastro de Funcionários". MostrarAcessar, MostrarGravar and
        /// MostrarApagar are set.
        /// </summary>
        public static readonly Tela Funcionario = new Tela(
                codigo: 1,
                nome: "Cadastro de Funcionários",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
        );

        /// <summary>
        /// Code 2, "002 - Cadastro de Filiais". The access and save flags are set but MostrarApagar
        /// is false.
        /// </summary>
        public static readonly Tela Filial = new Tela(
                codigo: 2,
                nome: "Cadastro de Filiais",
                acessar: true,
                gravar: true,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
        );

        /// <summary>
        /// Code 3, with the access, save and delete flags set. (Tela)3 resolves to this instance.
        /// </summary>
        public static readonly Tela Operacao = new Tela(
                codigo: 3,
                nome: "Gerenciar Operações",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesOperacao
        );

        /// <summary>
        /// Code 4 is skipped, so (Tela)4 returns null. This entry takes code 5, sets only
        /// MostrarAcessar and renders as "005 - Relatório de log".
        /// </summary>
        public static readonly Tela RelatorioLog = new Tela(
                codigo: 5,
                nome: "Relatório de log",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
        );

        /// <summary>
        /// Code 6 sets only MostrarAcessar. It shares the CRMClienteFornecedor sub-menu with
        /// Cliente (389) and Fornecedor (390).
        /// </summary>
        public static readonly Tela ClienteFornecedor = new Tela(
                codigo: 6,
                nome: "Cadastro de clientes ou fornecedores",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.CRM,
                menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 7 opens a run of Estoque entries, codes 7 to 15, all setting the access, save and
        /// delete flags.
        /// </summary>
        public static readonly Tela Classe = new Tela(
                codigo: 7,
                nome: "Classes",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 8. The string conversion of "subclasses" finds this entry because the comparison
        /// ignores case.
        /// </summary>
        public static readonly Tela Subclasse = new Tela(
                codigo: 8,
                nome: "Subclasses",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 9, the last single-digit code, which getCodigoNome pads to "009 - Grupos".
        /// </summary>
        public static readonly Tela Grupo = new Tela(
                codigo: 9,
                nome: "Grupos",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 10, the first two-digit code. D3 pads it with one zero, giving "010 - Famílias".
        /// </summary>
        public static readonly Tela Familia = new Tela(
                codigo: 10,
                nome: "Famílias",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 11. (Tela)11 returns this instance, and converting it back to int gives 11.
        /// </summary>
        public static readonly Tela Tamanho = new Tela(
                codigo: 11,
                nome: "Tamanhos",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 12. Converting the string "CORES" finds it, since the lookup ignores case.
        /// </summary>
        public static readonly Tela Cor = new Tela(
                codigo: 12,
                nome: "Cores",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 13, "013 - Classe de Imposto", with the same flags as its Estoque neighbours.
        /// </summary>
        public static readonly Tela ClasseImposto = new Tela(
                codigo: 13,
                nome: "Classe de Imposto",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 14. The lookup "cfop" matches this Nome and not "Não permite visualizar CFOP"
        /// (288), because the comparison needs whole-string equality.
        /// </summary>
        public static readonly Tela CFOP = new Tela(
                codigo: 14,
                nome: "CFOP",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 15, the last entry of the 7-to-15 Estoque run, under EstoqueProdutos.
        /// </summary>
        public static readonly Tela Produto = new Tela(
                codigo: 15,
                nome: "Produtos",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 16 moves to the EstoqueEntradas sub-menu, with all three main flags set.
        /// </summary>
        public static readonly Tela Entrada = new Tela(
                codigo: 16,
                nome: "Entradas",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 17, filed under Configuracoes and ConfiguracoesFilial, with the access, save and
        /// delete flags.
        /// </summary>
        public static readonly Tela NFe_WebServices = new Tela(
                codigo: 17,
                nome: "NFe WebServices",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
        );

        /// <summary>
        /// Code 18 sets access and save but not delete. getCodigoNome gives "018 - Saídas".
        /// </summary>
        public static readonly Tela Saida = new Tela(
                codigo: 18,
                nome: "Saídas",
                acessar: true,
                gravar: true,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 19 opens the FinanceiroCaixa sub-menu, with all three main flags set.
        /// </summary>
        public static readonly Tela Caixa = new Tela(
                codigo: 19,
                nome: "Cadastro de Caixa",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroCaixa
        );

        /// <summary>
        /// Code 20, "020 - Banco", under FinanceiroContasBancarias.
        /// </summary>
        public static readonly Tela Banco = new Tela(
                codigo: 20,
                nome: "Banco",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroContasBancarias
        );

        /// <summary>
        /// Code 21 under FinanceiroRecebiveis. (Tela)21 resolves here.
        /// </summary>
        public static readonly Tela AdministradoraCartao = new Tela(
                codigo: 21,
                nome: "Administradora de Cartão",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
        );

        /// <summary>
        /// Code 22 under ConfiguracoesImpressaoEmail, with the access, save and delete flags.
        /// </summary>
        public static readonly Tela Servidor_Email = new Tela(
                codigo: 22,
                nome: "Servidor de E-mail",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesImpressaoEmail
        );

        /// <summary>
        /// Code 23 sets only MostrarAcessar, unlike code 22 beside it in the same sub-menu.
        /// </summary>
        public static readonly Tela Configurar_Impressora = new Tela(
                codigo: 23,
                nome: "Configurar impressora",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesImpressaoEmail
        );

        /// <summary>
        /// Code 24 is the first entry that sets only MostrarPermitir. Codes 24 to 27 all follow
        /// that pattern under ComercialSaidas.
        /// </summary>
        public static readonly Tela Cancelar_NFe = new Tela(
                codigo: 24,
                nome: "Cancelar NF-e",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 25, "025 - Cancelar NFC-e". MostrarAcessar, MostrarGravar and MostrarApagar stay
        /// false.
        /// </summary>
        public static readonly Tela Cancelar_NFCe = new Tela(
                codigo: 25,
                nome: "Cancelar NFC-e",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 26, permission-only under ComercialSaidas. (Tela)26 returns it.
        /// </summary>
        public static readonly Tela Desefetivar_Saida = new Tela(
                codigo: 26,
                nome: "Desefetivar Saída",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 27 ends the four-entry permission-only run that began at 24.
        /// </summary>
        public static readonly Tela Apagar_Saida = new Tela(
                codigo: 27,
                nome: "Apagar Saída",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 28 starts three chart-of-accounts levels, codes 28 to 30, which share flags and the
        /// FinanceiroContasPagar sub-menu.
        /// </summary>
        public static readonly Tela PlanoConta1 = new Tela(
                codigo: 28,
                nome: "Plano de Contas - Nível 1",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroContasPagar
        );

        /// <summary>
        /// Code 29. TelasOrderByNome orders the three levels by the digit that ends each Nome.
        /// </summary>
        public static readonly Tela PlanoConta2 = new Tela(
                codigo: 29,
                nome: "Plano de Contas - Nível 2",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroContasPagar
        );

        /// <summary>
        /// Code 30, "030 - Plano de Contas - Nível 3".
        /// </summary>
        public static readonly Tela PlanoConta3 = new Tela(
                codigo: 30,
                nome: "Plano de Contas - Nível 3",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroContasPagar
        );

        /// <summary>
        /// Code 31 sets access and save only, like Saida (18) in the same sub-menu.
        /// </summary>
        public static readonly Tela Saida_Config = new Tela(
                codigo: 31,
                nome: "Configurar tela de saída",
                acessar: true,
                gravar: true,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 32 sets only MostrarAcessar under FinanceiroCaixa.
        /// </summary>
        public static readonly Tela Caixa_Mov = new Tela(
                codigo: 32,
                nome: "Movimentação de caixa",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroCaixa
        );

        /// <summary>
        /// Code 33 is the first entry under Relatorios and RelatoriosFinanceiro, access only.
        /// </summary>
        public static readonly Tela RelatorioCaixaDiario = new Tela(
                codigo: 33,
                nome: "Relatório de caixa diário",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosFinanceiro
        );

        /// <summary>
        /// Code 34, "034 - Lançar Contas a Pagar", with all three main flags.
        /// </summary>
        public static readonly Tela Conta_Pagar = new Tela(
                codigo: 34,
                nome: "Lançar Contas a Pagar",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroContasPagar
        );

        /// <summary>
        /// Code 35 sets only MostrarAcessar, and its sub-menu is FinanceiroRecebiveis.
        /// </summary>
        public static readonly Tela Conta_Pagar_Manutencao = new Tela(
				codigo: 35,
				nome: "Manutenção contas a pagar e recebíveis",
				acessar: true,
				gravar: false,
				apagar: false,
				permitir: false,
				menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
        );

        /// <summary>
        /// Code 36, access only, under RelatoriosFinanceiro like code 33.
        /// </summary>
        public static readonly Tela Conta_Pagar_Rel = new Tela(
                codigo: 36,
                nome: "Relatórios Contas a Pagar",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosFinanceiro
        );

        /// <summary>
        /// Code 37, with access, save and delete under FinanceiroRecebiveis.
        /// </summary>
        public static readonly Tela Recebiveis_Lanc = new Tela(
                codigo: 37,
                nome: "Lançar Recebíveis",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
        );


        /// <summary>
        /// Code 38 is never registered, so (Tela)38 returns null. This entry jumps to 39 and sets
        /// only MostrarAcessar.
        /// </summary>
        public static readonly Tela Recebiveis_Rel = new Tela(
                codigo: 39,
                nome: "Relatórios Recebíveis",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosFinanceiro
        );

        /// <summary>
        /// Code 40 is unused. This entry takes 41, giving "041 - Tabela Preço".
        /// </summary>
        public static readonly Tela Tabela_Preco = new Tela(
                codigo: 41,
                nome: "Tabela Preço",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Codes 42 and 43 are unused and resolve to null. This report entry is 44, access only.
        /// </summary>
        public static readonly Tela Relatorio_Estoque = new Tela(
                codigo: 44,
                nome: "Relatórios de estoque",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosEstoque
        );

        /// <summary>
        /// Code 45 under RelatoriosComercial, access only.
        /// </summary>
        public static readonly Tela Relatorio_NFe = new Tela(
                codigo: 45,
                nome: "Relatórios de Notas Fiscais",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosComercial
        );

        /// <summary>
        /// Code 46 sets only MostrarPermitir under ComercialSaidas. getCodigoNome gives "046 -
        /// Exportar XML".
        /// </summary>
        public static readonly Tela NFe_ExportXML = new Tela(
                codigo: 46,
                nome: "Exportar XML",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 47 sets only MostrarAcessar. Its Nome ends in "no fechamento", which keeps it
        /// distinct from code 90 in the string lookup.
        /// </summary>
        public static readonly Tela RelatorioResumoCaixaPdvGourmetNoFechamento = new Tela(
                codigo: 47,
                nome: "Relatório de Resumo de Caixa (PDV/Gourmet) no fechamento",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 48, access only under RelatoriosComercial.
        /// </summary>
        public static readonly Tela Saida_Rel_Vendas = new Tela(
                codigo: 48,
                nome: "Relatórios de vendas por produtos",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosComercial
        );

        /// <summary>
        /// Code 49 is permission-only although its Nome is phrased as a restriction. The flag is
        /// the same MostrarPermitir that entries phrased as grants use.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarLayoutCarne = new Tela(
                codigo: 49,
                nome: "Não permite visualizar layout carnê",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesImpressaoEmail
        );

        /// <summary>
        /// Code 50, permission-only under ComercialSaidas.
        /// </summary>
        public static readonly Tela Permite_Retirar_Item_Saida = new Tela(
                codigo: 50,
                nome: "Permite retirar itens adicionados nas telas de saídas",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 51 is permission-only and joins code 47 under OutrosPDV.
        /// </summary>
        public static readonly Tela Permite_Fechar_Saida = new Tela(
                codigo: 51,
                nome: "PDV - Permite fechar telas de saídas (não funciona com Delivery)",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 52, "052 - Permite liberar vendas", permission-only.
        /// </summary>
        public static readonly Tela Liberar_Venda = new Tela(
                codigo: 52,
                nome: "Permite liberar vendas",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 53, access only under RelatoriosComercial.
        /// </summary>
        public static readonly Tela Saida_Rel_Vendas_Cliente = new Tela(
                codigo: 53,
                nome: "Relatórios de vendas por cliente",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosComercial
        );

        /// <summary>
        /// Code 54 sets access and save under EstoqueEntradas, the same flag pair as Saida_Config
        /// (31).
        /// </summary>
        public static readonly Tela EntradaConfig = new Tela(
                codigo: 54,
                nome: "Configurar tela de entrada",
                acessar: true,
                gravar: true,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 55, access only under RelatoriosComercial.
        /// </summary>
        public static readonly Tela Rel_Comissoes = new Tela(
                codigo: 55,
                nome: "Relatórios de comissões",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosComercial
        );

        /// <summary>
        /// Code 56, access only. (Tela)56 resolves here.
        /// </summary>
        public static readonly Tela Saida_Rel_Lucratividade = new Tela(
                codigo: 56,
                nome: "Relatórios de lucratividade",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosComercial
        );

        /// <summary>
        /// Code 57, with access, save and delete under EstoqueProdutos. The case-insensitive lookup
        /// "cest" finds it.
        /// </summary>
        public static readonly Tela Cest = new Tela(
                codigo: 57,
                nome: "CEST",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 58 sets only MostrarAcessar under FinanceiroRecebiveis.
        /// </summary>
        public static readonly Tela Carne_Rapido = new Tela(
                codigo: 58,
                nome: "Manutenção Recebíveis - Carnê Rápido",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
        );

        /// <summary>
        /// Code 59, access only, beside code 58 in the same sub-menu.
        /// </summary>
        public static readonly Tela Carne_Rapido_Config = new Tela(
                codigo: 59,
                nome: "Configurar tela de Carnê Rápido",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
        );

        /// <summary>
        /// Code 60, with all three main flags under CRMClienteFornecedor.
        /// </summary>
        public static readonly Tela Grupo_Mala_Direta = new Tela(
                codigo: 60,
                nome: "Grupo Mala Direta",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.CRM,
                menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 61 under ConfiguracoesImpressaoEmail, with all three main flags.
        /// </summary>
        public static readonly Tela Config_Etiq_Mala_Direta = new Tela(
                codigo: 61,
                nome: "Configuração de etiquetas de mala direta",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesImpressaoEmail
        );

        /// <summary>
        /// Code 62, access only, back under CRM.
        /// </summary>
        public static readonly Tela Print_Etiquetas_MalaDireta = new Tela(
                codigo: 62,
                nome: "Impressão etiquetas mala direta",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.CRM,
                menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 63, access only under CRMClienteFornecedor.
        /// </summary>
        public static readonly Tela Rel_Cad_Cliente = new Tela(
                codigo: 63,
                nome: "Relatório cadastro de clientes ou fornecedores",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.CRM,
                menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 64 sets access and save without delete.
        /// </summary>
        public static readonly Tela Tabela_Preco_Config_Custo = new Tela(
                codigo: 64,
                nome: "Configuração tabela de custo padrão",
                acessar: true,
                gravar: true,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 65 is the first entry under FinanceiroCredito, with all three main flags.
        /// </summary>
        public static readonly Tela Credito_Cliente = new Tela(
                codigo: 65,
                nome: "Lançamento de crédito clientes ou fornecedores",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroCredito
        );

        /// <summary>
        /// Code 66, access only under RelatoriosFinanceiro.
        /// </summary>
        public static readonly Tela Rel_Credito_Cliente = new Tela(
                codigo: 66,
                nome: "Relatórios de crédito clientes ou fornecedores",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosFinanceiro
        );

        /// <summary>
        /// Code 67, with all three main flags under EstoqueProdutos.
        /// </summary>
        public static readonly Tela ICMS_UFs = new Tela(
                codigo: 67,
                nome: "Cadastro ICMS de UF dos destinatários",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 68 is permission-only, next to the code 67 entry in the same sub-menu.
        /// </summary>
        public static readonly Tela ICMS_UFs_Import = new Tela(
                codigo: 68,
                nome: "Importar ICMS de UF dos destinatários",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 69 under CRMClienteFornecedor, with access, save and delete.
        /// </summary>
        public static readonly Tela Cidades = new Tela(
                codigo: 69,
                nome: "Cadastro de cidades",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.CRM,
                menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 70 is the first entry under EstoqueProducao.
        /// </summary>
        public static readonly Tela Composicao = new Tela(
                codigo: 70,
                nome: "Cadastro de composição",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProducao
        );

        /// <summary>
        /// Declared before code 71, so Telas holds 72 ahead of 71. values and the int conversion
        /// are unaffected because they key on the code.
        /// </summary>
        public static readonly Tela Forma_Pagamento = new Tela(
                codigo: 72,
                nome: "Cadastro de Forma Pagamento",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
        );

        /// <summary>
        /// Code 71 comes after 72 in declaration order. TelasOrderByNome does not depend on that,
        /// since it sorts by Nome.
        /// </summary>
        public static readonly Tela OrdemProducao = new Tela(
                codigo: 71,
                nome: "Ordem de produção",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProducao
        );

        /// <summary>
        /// Code 73, access only under OutrosPDV.
        /// </summary>
        public static readonly Tela Venda_Rapida_PDV_Config = new Tela(
                codigo: 73,
                nome: "Configurar tela de Venda Rápida PDV",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 74, with access, save and delete under the Outros module.
        /// </summary>
        public static readonly Tela Setor = new Tela(
                codigo: 74,
                nome: "Cadastro de setor",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 75, permission-only under ComercialSaidas.
        /// </summary>
        public static readonly Tela Transformar_Orc_Vnd = new Tela(
                codigo: 75,
                nome: "Permite transformar orçamento em venda",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 76, with all three main flags. Its Nome is a prefix of code 216's, but the lookup
        /// needs whole-name equality, so "Cadastro de Mesa" finds only this entry.
        /// </summary>
        public static readonly Tela Mesa = new Tela(
                codigo: 76,
                nome: "Cadastro de Mesa",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 77, "077 - Cadastro de Marcas".
        /// </summary>
        public static readonly Tela Marca = new Tela(
                codigo: 77,
                nome: "Cadastro de Marcas",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 78, with all three main flags under EstoqueProdutos.
        /// </summary>
        public static readonly Tela Unidade = new Tela(
                codigo: 78,
                nome: "Cadastro de Unidade medida",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 79. The lookup ignores case, so an all-lowercase copy of its Nome also resolves
        /// here.
        /// </summary>
        public static readonly Tela Classificacao_Mercadologica = new Tela(
                codigo: 79,
                nome: "Cadastro de Classificação Mercadológica",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 80, access only under FinanceiroCaixa.
        /// </summary>
        public static readonly Tela Caixas_Abertos = new Tela(
                codigo: 80,
                nome: "Consulta de caixas abertos",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroCaixa
        );

        /// <summary>
        /// Code 81, access only, filed under OutrosPDV.
        /// </summary>
        public static readonly Tela Fechamento_Caixa = new Tela(
                codigo: 81,
                nome: "Fechamento de caixa",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 82. TelasOrderByNome puts code 83 before it, because "Adicional de C" sorts ahead
        /// of "Adicional de P".
        /// </summary>
        public static readonly Tela Adicional_Produto = new Tela(
                codigo: 82,
                nome: "Adicional de Produto",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 83, with the same flags as code 82 beside it.
        /// </summary>
        public static readonly Tela Adicional_C_Mercadologica = new Tela(
                codigo: 83,
                nome: "Adicional de Classificação Mercadológica",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 84 is permission-only. The similarly named entry further down has its own code,
        /// 464.
        /// </summary>
        public static readonly Tela ExcluirUltimoProdutoLancadoPdv = new Tela(
                codigo: 84,
                nome: "PDV - Permite excluir o último item lançado",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 85 sets access and save without delete.
        /// </summary>
        public static readonly Tela Favorito = new Tela(
                codigo: 85,
                nome: "Produtos favoritos",
                acessar: true,
                gravar: true,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 86, access only.
        /// </summary>
        public static readonly Tela Config_Gourmet = new Tela(
                codigo: 86,
                nome: "Gourmet - Configuração",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 87, permission-only under OutrosPDV.
        /// </summary>
        public static readonly Tela Permite_Abrir_Gaveta_PDV = new Tela(
                codigo: 87,
                nome: "PDV - Permite abrir gaveta",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 88 is permission-only and filed under Estoque, as is code 548 with a related Nome.
        /// </summary>
        public static readonly Tela NaoPermiteConsultaProdutos = new Tela(
                codigo: 88,
                nome: "PDV/Gourmet - Não permite consultar produtos",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 89, access only under OutrosPDV.
        /// </summary>
        public static readonly Tela Rel_Gerencial_PDV = new Tela(
                codigo: 89,
                nome: "PDV - Relatório gerencial",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 90, access only. Its Nome is code 47's without the trailing words.
        /// </summary>
        public static readonly Tela RelatorioResumoCaixaPdvGourmet = new Tela(
                codigo: 90,
                nome: "Relatório de Resumo de Caixa (PDV/Gourmet)",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 91, permission-only under ComercialSaidas.
        /// </summary>
        public static readonly Tela Enviar_Contingencia_NFCe = new Tela(
                codigo: 91,
                nome: "Gerenciar notas em contingência PDV e Gourmet",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 92, permission-only, paired with code 93 in the same sub-menu.
        /// </summary>
        public static readonly Tela Retirada_Caixa = new Tela(
                codigo: 92,
                nome: "Permitir retirada do caixa",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 93, permission-only under OutrosPDV.
        /// </summary>
        public static readonly Tela Creditar_Caixa = new Tela(
                codigo: 93,
                nome: "Permitir creditar caixa",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 94, "094 - Inutilizar Notas Fiscais", permission-only.
        /// </summary>
        public static readonly Tela InutilizarNF = new Tela(
                codigo: 94,
                nome: "Inutilizar Notas Fiscais",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 95, permission-only under ConfiguracoesFilial.
        /// </summary>
        public static readonly Tela Nao_Permite_Gerar_XML_Automatico = new Tela(
                codigo: 95,
                nome: "Não permite executar Bot para procedimento de Exportação dos XML",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
        );

        /// <summary>
        /// Code 96, with access, save and delete under EstoqueProdutos.
        /// </summary>
        public static readonly Tela Carga_Tributaria = new Tela(
                codigo: 96,
                nome: "Cadastro de Cargas Tributarias",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 97, permission-only under OutrosPDV.
        /// </summary>
        public static readonly Tela Nao_Permite_Recebimento = new Tela(
                codigo: 97,
                nome: "Não permite recebimento de vendas",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 98 sets access and save but not delete.
        /// </summary>
        public static readonly Tela Analise_lucratividade = new Tela(
                codigo: 98,
                nome: "Análise de lucratividade",
                acessar: true,
                gravar: true,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 99, the last code that D3 pads, rendered as "099".
        /// </summary>
        public static readonly Tela Cancela_Recebimento_Gourmet = new Tela(
                codigo: 99,
                nome: "Gourmet - Cancelar Recebimento no PDV",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 100 is the first code that D3 leaves unpadded, so the prefix is "100 -". This entry
        /// sets only MostrarAcessar.
        /// </summary>
        public static readonly Tela Modulo_Gourmet = new Tela(
                codigo: 100,
                nome: "Gourmet - Módulo",
				acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 101, permission-only, sharing its sub-menu with codes 102 and 103.
        /// </summary>
        public static readonly Tela Cancelar_Ultimo_Item_Gourmet_Mesa = new Tela(
                codigo: 101,
                nome: "Gourmet - Permite cancelar último item adicionado - Mesa",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 102, permission-only. (Tela)102 resolves here.
        /// </summary>
        public static readonly Tela Fecha_Mesa_Nao_Efetivada_Gourmet = new Tela(
                codigo: 102,
                nome: "Gourmet - Permite cancelar mesa",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 103, permission-only. The string lookup tells it apart from code 170 by the last
        /// word of Nome.
        /// </summary>
        public static readonly Tela Cancelar_Qualquer_Item_Gourmet_Mesa = new Tela(
                codigo: 103,
                nome: "Gourmet - Permite cancelar qualquer item - Mesa",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );


        /// <summary>
        /// Code 104, permission-only under OutrosPDV.
        /// </summary>
        public static readonly Tela NaoPermiteInformarVendedorPDV = new Tela(
                codigo: 104,
                nome: "Não permite informar vendedor no PDV",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 105, permission-only under EstoqueEntradas.
        /// </summary>
        public static readonly Tela Reajustar_Preco_Entrada = new Tela(
                codigo: 105,
                nome: "Pode abrir tela de reajuste de preços nas Entradas",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 106, permission-only under ComercialSaidas.
        /// </summary>
        public static readonly Tela Visualizar_Estoque_Produtos_Na_Lista = new Tela(
                codigo: 106,
                nome: "Exibir estoque na consulta de produtos",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 107, permission-only.
        /// </summary>
        public static readonly Tela CancelarComissao = new Tela(
                codigo: 107,
                nome: "Cancelar comissão",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 108, with all three main flags under FinanceiroContasBancarias.
        /// </summary>
        public static readonly Tela ContaBancaria = new Tela(
                codigo: 108,
                nome: "Conta bancária",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroContasBancarias
        );

        /// <summary>
        /// Code 109, access only, the first of three OutrosPDV report entries, codes 109 to 111.
        /// </summary>
        public static readonly Tela RelResumo_NotasEmitidas = new Tela(
                codigo: 109,
                nome: "PDV - Relatório - Resumo de NFC-e",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 110, access only, between 109 and 111.
        /// </summary>
        public static readonly Tela RelResumo_NotasPorPagamento = new Tela(
                codigo: 110,
                nome: "PDV - Relatório - Resumo de NFC-e por pagamento",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 111 ends that run. (Tela)111 resolves here.
        /// </summary>
        public static readonly Tela RelResumo_NotasPorPagamentoDiario = new Tela(
            codigo: 111,
            nome: "PDV - Relatório - Resumo de NFC-e por pagamento diário",
            acessar: true,
            gravar: false,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 112, with access, save and delete under FinanceiroContasBancarias.
        /// </summary>
        public static readonly Tela ContaBancariaMov = new Tela(
                codigo: 112,
                nome: "Movimentação bancária",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroContasBancarias
        );

        /// <summary>
        /// Code 113, with all three main flags.
        /// </summary>
        public static readonly Tela Area_Impressao = new Tela(
                codigo: 113,
                nome: "Cadastro de Área de Impressão",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 114 sets both MostrarAcessar and MostrarPermitir, a combination also used by codes
        /// 224 and 533.
        /// </summary>
        public static readonly Tela Configuracao_Bridge = new Tela(
                codigo: 114,
                nome: "Configuração Bridge",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosBridge
        );

        /// <summary>
        /// Code 115, permission-only under ComercialSaidas.
        /// </summary>
        public static readonly Tela Widget_Comercial = new Tela(
                codigo: 115,
                nome: "Não pode visualizar widget comercial",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 116, permission-only. Code 264 has a similar Nome but its own code.
        /// </summary>
        public static readonly Tela MotivoCancelamentoItem = new Tela(
                codigo: 116,
                nome: "Obriga o preenchimento de motivo ao cancelar um item",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 117, access only under RelatoriosEstoque.
        /// </summary>
        public static readonly Tela Rel_Alteracao_Preco = new Tela(
                codigo: 117,
                nome: "Relatório Alterações de Preços",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosEstoque
        );

        /// <summary>
        /// Code 118, permission-only. Code 119 beside it uses the same flags.
        /// </summary>
        public static readonly Tela Habilita_Couvert_Gourmet = new Tela(
                codigo: 118,
                nome: "Gourmet - Habilita cobrança de Couvert",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 119, permission-only.
        /// </summary>
        public static readonly Tela Desabilita_Couvert_Gourmet = new Tela(
                codigo: 119,
                nome: "Gourmet - Desabilita cobrança de Couvert",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 120, access only under ComercialSaidas.
        /// </summary>
        public static readonly Tela BuscaVendas = new Tela(
                codigo: 120,
                nome: "Buscar movimentos",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 121, permission-only.
        /// </summary>
        public static readonly Tela Juntar_Mesas = new Tela(
                codigo: 121,
                nome: "Gourmet - Juntar Mesas",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 122, permission-only under OutrosPDV.
        /// </summary>
        public static readonly Tela Gerar_Credito_Via_Entrada_PDV = new Tela(
                codigo: 122,
                nome: "Gerar Crédito Cliente nas Entradas de Caixa",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 123 sets only MostrarAcessar, although its Nome reads like a permission.
        /// </summary>
        public static readonly Tela Acessar_Caixa_Bloqueado = new Tela(
                codigo: 123,
                nome: "Pode acessar caixa bloqueado",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 124, with all three main flags under FinanceiroContasPagar.
        /// </summary>
        public static readonly Tela CentroCusto = new Tela(
                codigo: 124,
                nome: "Cadastro de Centro de Custo",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroContasPagar
        );

        /// <summary>
        /// Code 125, permission-only. Codes 125 to 127 share this pattern.
        /// </summary>
        public static readonly Tela Fechar_Mesa = new Tela(
                codigo: 125,
                nome: "Gourmet - Fechamento de mesas",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 126, permission-only.
        /// </summary>
        public static readonly Tela Cancelar_Fechar_Mesa = new Tela(
                codigo: 126,
                nome: "Gourmet - Cancelar conferência de mesa",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 127, permission-only.
        /// </summary>
        public static readonly Tela Mover_Itens = new Tela(
                codigo: 127,
                nome: "Gourmet - Mover itens para outras mesas",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 128 opens EstoqueTransferencia, with access, save and delete.
        /// </summary>
        public static readonly Tela Transferencia = new Tela(
                codigo: 128,
                nome: "Cadastro de transferência de estoque",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueTransferencia
        );

        /// <summary>
        /// Code 129, permission-only. Codes 129 to 131 follow the code 128 entry in the same
        /// sub-menu.
        /// </summary>
        public static readonly Tela Efetivar_Transferencia = new Tela(
                codigo: 129,
                nome: "Efetivar transferência de estoque",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueTransferencia
        );

        /// <summary>
        /// Code 130, permission-only.
        /// </summary>
        public static readonly Tela Receber_Transferencia = new Tela(
                codigo: 130,
                nome: "Receber transferência de estoque",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueTransferencia
        );

        /// <summary>
        /// Code 131 is permission-only even though its Nome begins "Tela configurar".
        /// </summary>
        public static readonly Tela Transferencia_Config = new Tela(
                codigo: 131,
                nome: "Tela configurar transferência de estoque",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueTransferencia
        );

        /// <summary>
        /// Code 132, with all three main flags under EstoqueProdutos.
        /// </summary>
        public static readonly Tela Etiqueta = new Tela(
                codigo: 132,
                nome: "Gerenciamento de etiquetas",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 133 under ConfiguracoesImpressaoEmail, with all three main flags.
        /// </summary>
        public static readonly Tela Layout_Ticket = new Tela(
                codigo: 133,
                nome: "Cadastro Layout de Ticket",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesImpressaoEmail
        );

        /// <summary>
        /// Code 134, permission-only. Its Nome begins "Acessar", yet MostrarAcessar is false.
        /// </summary>
        public static readonly Tela AcessarTelaEdicaoEmLote = new Tela(
                codigo: 134,
                nome: "Acessar a tela de edição em lote",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 135, access only under ConfiguracoesFuncionario.
        /// </summary>
        public static readonly Tela LogAvancado = new Tela(
                codigo: 135,
                nome: "Log avançado",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
        );

        /// <summary>
        /// Code 136, permission-only.
        /// </summary>
        public static readonly Tela Reimpressao_Item = new Tela(
                codigo: 136,
                nome: "Reimpressão item",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 137, permission-only under EstoqueProdutos.
        /// </summary>
        public static readonly Tela Configurar_Busca_Produto = new Tela(
                codigo: 137,
                nome: "Configurar busca de produtos",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 138, access only under FinanceiroContasBancarias. Code 140 sits in the same
        /// sub-menu with all three main flags.
        /// </summary>
        public static readonly Tela Exportar_Cnab = new Tela(
                codigo: 138,
                nome: "Exportar arquivo de Remessa de Boletos",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroContasBancarias
        );

        /// <summary>
        /// Code 139, permission-only under EstoqueEntradas.
        /// </summary>
        public static readonly Tela Configurar_Pedido = new Tela(
                codigo: 139,
                nome: "Configurar pedido de compra",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 140, with access, save and delete.
        /// </summary>
        public static readonly Tela Importar_Cnab = new Tela(
                codigo: 140,
                nome: "Importar arquivo de Retorno de Boletos",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroContasBancarias
        );

        /// <summary>
        /// Code 141, with all three main flags.
        /// </summary>
        public static readonly Tela AreaEntrega = new Tela(
                codigo: 141,
                nome: "Cadastro de áreas de entrega",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 142, permission-only under EstoqueEntradas. Code 26 is the ComercialSaidas entry
        /// with the parallel Nome.
        /// </summary>
        public static readonly Tela Desefetivar_Entrada = new Tela(
                codigo: 142,
                nome: "Desefetivar Entrada",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 143, permission-only under FinanceiroCaixa.
        /// </summary>
        public static readonly Tela NaoPodeAbrirCaixaPdv = new Tela(
                codigo: 143,
                nome: "Não pode abrir caixa",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Financeiro,
                menuModuloSubTela: MenuModuloSubTela.FinanceiroCaixa
        );

        /// <summary>
        /// Code 144, access only, the only entry under OutrosFuel.
        /// </summary>
        public static readonly Tela Tela_Abastecimento = new Tela(
                codigo: 144,
                nome: "PDV - Tela de abastecimentos",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosFuel
        );

        /// <summary>
        /// Code 145, access only under RelatoriosEstoque.
        /// </summary>
        public static readonly Tela Relatorio_Entradas = new Tela(
                codigo: 145,
                nome: "Relatório de Entradas",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosEstoque
        );

        /// <summary>
        /// Code 146 is the first entry under ComercialTransporte, with all three main flags.
        /// getCodigoNome gives "146 - Cadastro de Veículo".
        /// </summary>
        public static readonly Tela Veiculo = new Tela(
                codigo: 146,
                nome: "Cadastro de Veículo",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
        );

        /// <summary>
        /// Code 147, permission-only.
        /// </summary>
        public static readonly Tela Cancelar_Taxa_Delivery = new Tela(
                codigo: 147,
                nome: "Gourmet - Cancelar taxa de delivery",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 148, permission-only, next to 147 in the same sub-menu.
        /// </summary>
        public static readonly Tela Cancelar_Delivery = new Tela(
                codigo: 148,
                nome: "Gourmet - Cancelar delivery",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 149, access only under RelatoriosFinanceiro.
        /// </summary>
        public static readonly Tela Relatorio_Analise_Financ = new Tela(
                codigo: 149,
                nome: "Relatórios de análise financeira",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosFinanceiro
        );

        /// <summary>
        /// Code 150, permission-only.
        /// </summary>
        public static readonly Tela Gerar_Entrega_Pedidos_Em_Preparacao = new Tela(
                codigo: 150,
                nome: "Gourmet - Gerar entrega de pedidos em fase de preparação",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 151, access only under OutrosPDV.
        /// </summary>
        public static readonly Tela Rel_Item_Cancelado_PDV = new Tela(
                codigo: 151,
                nome: "PDV - Relatório gerencial de itens cancelados",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 152, access only under ConfiguracoesImpressaoEmail.
        /// </summary>
        public static readonly Tela Log_Email = new Tela(
                codigo: 152,
                nome: "Log e-mail enviado",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesImpressaoEmail
        );

        /// <summary>
        /// Code 153, access only. Code 154 beside it is the permission-only companion.
        /// </summary>
        public static readonly Tela Contagem_Estoque = new Tela(
                codigo: 153,
                nome: "Contagem de estoque",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 154, permission-only under EstoqueProdutos.
        /// </summary>
        public static readonly Tela Contagem_Estoque_Efetivar = new Tela(
                codigo: 154,
                nome: "Contagem - Efetivar contagem de estoque",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 155, permission-only, paired with code 156.
        /// </summary>
        public static readonly Tela Liberar_Edicao_Servidor = new Tela(
                codigo: 155,
                nome: "Liberar edição dos movimentos do bridge no servidor",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 156, permission-only under ComercialSaidas.
        /// </summary>
        public static readonly Tela Cancelar_Edicao_Servidor = new Tela(
                codigo: 156,
                nome: "Cancelar edição dos movimentos do bridge no servidor",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 157, with all three main flags under ConfiguracoesImpressaoEmail.
        /// </summary>
        public static readonly Tela Etiqueta_Report = new Tela(
                codigo: 157,
                nome: "Cadastro de etiquetas de produtos",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesImpressaoEmail
        );

        /// <summary>
        /// Code 158, with access, save and delete under ConfiguracoesFuncionario.
        /// </summary>
        public static readonly Tela Grupo_Permissoes = new Tela(
                codigo: 158,
                nome: "Cadastro de grupos de permissões",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.Configuracoes,
                menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
        );

        /// <summary>
        /// Code 159, permission-only under OutrosPDV.
        /// </summary>
        public static readonly Tela Cancelar_TEF = new Tela(
                codigo: 159,
                nome: "Abortar operação TEF",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 160, access only under RelatoriosEstoque.
        /// </summary>
        public static readonly Tela Relatorio_Transferencia = new Tela(
                codigo: 160,
                nome: "Relatório de Transferências",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosEstoque
        );

        /// <summary>
        /// Code 161, with all three main flags under CRMClienteFornecedor.
        /// </summary>
        public static readonly Tela Pais = new Tela(
                codigo: 161,
                nome: "Cadastro de Países",
                acessar: true,
                gravar: true,
                apagar: true,
                permitir: false,
                menuModuloTela: MenuModuloTela.CRM,
                menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 162, access only under RelatoriosFinanceiro.
        /// </summary>
        public static readonly Tela RelatorioContaBAncaria = new Tela(
				codigo: 162,
				nome: "Relatório de conta bancária",
				acessar: true,
				gravar: false,
				apagar: false,
				permitir: false,
				menuModuloTela: MenuModuloTela.Relatorios,
                menuModuloSubTela: MenuModuloSubTela.RelatoriosFinanceiro
        );

        /// <summary>
        /// Code 163, permission-only under ComercialSaidas.
        /// </summary>
        public static readonly Tela Permite_Imprimir_PreVisualizacaoNF = new Tela(
				codigo: 163,
				nome: "Permite imprimir pré-visualização de nota",
				acessar: false,
				gravar: false,
				apagar: false,
				permitir: true,
				menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 164, access only. Code 165 is the detailed counterpart.
        /// </summary>
        public static readonly Tela RelEntregaResumido = new Tela(
                codigo: 164,
                nome: "PDV - Relatório - Relatório de entregas resumido",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 165, access only.
        /// </summary>
        public static readonly Tela RelEntregaDetalhado = new Tela(
                codigo: 165,
                nome: "PDV - Relatório - Relatório de entregas detalhado",
                acessar: true,
                gravar: false,
                apagar: false,
                permitir: false,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 166, permission-only. Code 530 covers a related case under its own code.
        /// </summary>
        public static readonly Tela ImportarProdutosMovimento = new Tela(
                codigo: 166,
                nome: "Importar produtos de outro movimento",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Comercial,
                menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 167, permission-only under EstoqueProdutos.
        /// </summary>
        public static readonly Tela ProdutoClonar = new Tela(
                codigo: 167,
                nome: "Produtos - Clonar um produto do cadastro",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Estoque,
                menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 168, permission-only under OutrosPDV.
        /// </summary>
        public static readonly Tela Permite_Acessar_Cadastro_Cliente_No_PDV = new Tela(
                codigo: 168,
                nome: "PDV - Pode acessar a tela de cadastro de cliente do MibeVio",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 169, permission-only. Its Nome differs from code 101's only in the last word.
        /// </summary>
        public static readonly Tela Cancelar_Ultimo_Item_Gourmet_Pedido = new Tela(
                codigo: 169,
                nome: "Gourmet - Permite cancelar último item adicionado - Pedido",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 170, permission-only. Its Nome differs from code 103's only in the last word.
        /// </summary>
        public static readonly Tela Cancelar_Qualquer_Item_Gourmet_Pedido = new Tela(
                codigo: 170,
                nome: "Gourmet - Permite cancelar qualquer item - Pedido",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 171, permission-only.
        /// </summary>
        public static readonly Tela Fecha_Pedido_Nao_Efetivado_Gourmet = new Tela(
                codigo: 171,
                nome: "Gourmet - Permite fechar pedido não efetivado",
                acessar: false,
                gravar: false,
                apagar: false,
                permitir: true,
                menuModuloTela: MenuModuloTela.Outros,
                menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 172, permission-only under ComercialSaidas.
        /// </summary>
        public static readonly Tela Permite_Aplicar_Acrescimo_Na_Venda = new Tela(
            codigo: 172,
            nome: "Permite aplicar acréscimo na venda",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 173, permission-only, paired with 174.
        /// </summary>
        public static readonly Tela Nao_Permite_Abrir_Mesa = new Tela(
            codigo: 173,
            nome: "Gourmet - Não permite abrir mesa",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 174, permission-only.
        /// </summary>
        public static readonly Tela Nao_Permite_Abrir_Pedido = new Tela(
            codigo: 174,
            nome: "Gourmet - Não permite abrir pedido",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 175, permission-only.
        /// </summary>
        public static readonly Tela Altera_Vendedor_Obrigatorio_Cliente = new Tela(
            codigo: 175,
            nome: "Permite alterar vendedor para clientes que possuem vendedor obrigatório",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 176, permission-only under FinanceiroRecebiveis. Code 177 follows with the same
        /// flags.
        /// </summary>
        public static readonly Tela Cancelar_Juros = new Tela(
            codigo: 176,
            nome: "Carnê Rápido - Cancelar juros, multa e desconto",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
        );

        /// <summary>
        /// Code 177, permission-only.
        /// </summary>
        public static readonly Tela Alterar_Juros = new Tela(
            codigo: 177,
            nome: "Carnê Rápido - Alterar juros, multa e desconto",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
        );

        /// <summary>
        /// Code 178, permission-only. Code 492 is the parallel entry under FinanceiroContasPagar.
        /// </summary>
        public static readonly Tela Imprimir_Contas = new Tela(
            codigo: 178,
            nome: "Imprimir contas a receber",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
        );

        /// <summary>
        /// Code 179, access only under OutrosPDV.
        /// </summary>
        public static readonly Tela RelResumo_ProdutosVendidos = new Tela(
            codigo: 179,
            nome: "PDV - Relatório - Resumo de produtos vendidos",
            acessar: true,
            gravar: false,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 180 is the first entry under the Inicio module, permission-only.
        /// </summary>
        public static readonly Tela Permite_Data_Anterior_Ultima_Movimentacao = new Tela(
            codigo: 180,
            nome: "Liberar entrar no sistema com data anterior à ultima movimentação",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Inicio,
            menuModuloSubTela: MenuModuloSubTela.InicioTelaInicial
        );

        /// <summary>
        /// Code 181, permission-only under ComercialSaidas.
        /// </summary>
        public static readonly Tela Permite_ImportarProdutosXML_Saida = new Tela(
            codigo: 181,
            nome: "Permite importar produtos de um XML na tela de Saídas",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 182, access only.
        /// </summary>
        public static readonly Tela Consulta_Detalhes_Produtos = new Tela(
            codigo: 182,
            nome: "Consultar detalhes de produtos",
            acessar: true,
            gravar: false,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 183 opens ComercialOrdemDeServico, with all three main flags.
        /// </summary>
        public static readonly Tela Tipo_OS = new Tela(
            codigo: 183,
            nome: "Cadastro de Tipos de OS",
            acessar: true,
            gravar: true,
            apagar: true,
            permitir: false,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialOrdemDeServico
        );

        /// <summary>
        /// Code 184, with all three main flags.
        /// </summary>
        public static readonly Tela Situacao_OS = new Tela(
            codigo: 184,
            nome: "Cadastro de situação de OS",
            acessar: true,
            gravar: true,
            apagar: true,
            permitir: false,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialOrdemDeServico
        );

        /// <summary>
        /// Code 185, permission-only under EstoqueProdutos.
        /// </summary>
        public static readonly Tela Permite_Retirar_Item_Contagem = new Tela(
            codigo: 185,
            nome: "Contagem - Permite excluir itens contados",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 186 sets access and save only, under ConfiguracoesFilial.
        /// </summary>
        public static readonly Tela Partner = new Tela(
            codigo: 186,
            nome: "Partner",
            acessar: true,
            gravar: true,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
        );

        /// <summary>
        /// Code 187, permission-only under InicioTelaInicial.
        /// </summary>
        public static readonly Tela Nao_Exibir_Aviso_Vencimento = new Tela(
            codigo: 187,
            nome: "Não exibir tela de aviso quando o sistema está vencendo",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Inicio,
            menuModuloSubTela: MenuModuloSubTela.InicioTelaInicial
        );

        /// <summary>
        /// Code 188, permission-only.
        /// </summary>
        public static readonly Tela Troca_Simplificada = new Tela(
            codigo: 188,
            nome: "Permite troca simplificada",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 189, permission-only.
        /// </summary>
        public static readonly Tela Trocar_Operacao = new Tela(
            codigo: 189,
            nome: "Permite trocar operação",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 190, permission-only under ConfiguracoesFuncionario.
        /// </summary>
        public static readonly Tela Clonar_Grupo_Permissao = new Tela(
            codigo: 190,
            nome: "Permite clonar grupo permissão",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
        );

        /// <summary>
        /// Code 191, permission-only under EstoqueTransferencia.
        /// </summary>
        public static readonly Tela Imprimir_Transferencia = new Tela(
            codigo: 191,
            nome: "Imprimir transferência",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueTransferencia
        );

        /// <summary>
        /// Code 192, permission-only. Code 193 beside it uses the same flags.
        /// </summary>
        public static readonly Tela Fechar_OS = new Tela(
            codigo: 192,
            nome: "Fechar O.S.",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialOrdemDeServico
        );

        /// <summary>
        /// Code 193, permission-only.
        /// </summary>
        public static readonly Tela Reabrir_OS = new Tela(
            codigo: 193,
            nome: "Reabrir O.S.",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialOrdemDeServico
        );

        /// <summary>
        /// Code 194, permission-only.
        /// </summary>
        public static readonly Tela Conferencia_Transf_Visualizar_Produtos = new Tela(
            codigo: 194,
            nome: "Visualizar produtos durante conferência de transferência",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueTransferencia
        );

        /// <summary>
        /// Code 195, permission-only.
        /// </summary>
        public static readonly Tela Exigir_Conferencia_Transf = new Tela(
            codigo: 195,
            nome: "Não permitir confirmar transferência com divergência na conferência",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueTransferencia
        );

        /// <summary>
        /// Code 196, permission-only.
        /// </summary>
        public static readonly Tela MesaReserva = new Tela(
            codigo: 196,
            nome: "Gourmet - Permite reservar mesas",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 197, permission-only under OutrosPDV. Code 521 has a related Nome.
        /// </summary>
        public static readonly Tela ExigirEfetivacaoImpressaoTicketVenda = new Tela(
            codigo: 197,
            nome: "Exigir efetivação para imprimir ticket de venda, exceto em delivery",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 198 is unused, so (Tela)198 returns null. This entry takes 199.
        /// </summary>
        public static readonly Tela PermiteAlterarFechamentoCaixa = new Tela(
            codigo: 199,
            nome: "Permite alterar conferência do fechamento de caixa",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroCaixa
        );

        /// <summary>
        /// Code 200, permission-only, which D3 renders as "200".
        /// </summary>
        public static readonly Tela NaoPodeAlterarLimite = new Tela(
           codigo: 200,
           nome: "Não permite alterar limite de crédito",
           acessar: false,
           gravar: false,
           apagar: false,
           permitir: true,
           menuModuloTela: MenuModuloTela.CRM,
           menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 201, with all three main flags.
        /// </summary>
        public static readonly Tela Cadastrar_Kit = new Tela(
            codigo: 201,
            nome: "Gourmet - Cadastro de kit",
            acessar: true,
            gravar: true,
            apagar: true,
            permitir: false,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 202, with all three main flags under ComercialSaidas. "mdf-e" matches it
        /// case-insensitively.
        /// </summary>
        public static readonly Tela MDFe= new Tela(
			codigo: 202,
			nome: "MDF-e",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 203, permission-only.
        /// </summary>
        public static readonly Tela EncerrarMDFe = new Tela(
            codigo: 203,
            nome: "Pode encerrar MDF-e",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 204, permission-only.
        /// </summary>
        public static readonly Tela CancelarMDFe = new Tela(
            codigo: 204,
            nome: "Pode cancelar MDF-e",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 205, access only under ComercialTransporte.
        /// </summary>
        public static readonly Tela Busca_MDFe = new Tela(
            codigo: 205,
            nome: "Buscar MDF-e",
            acessar: true,
            gravar: false,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
        );

        /// <summary>
        /// Code 206, permission-only.
        /// </summary>
        public static readonly Tela AdicionarCondutorMDFe = new Tela(
            codigo: 206,
            nome: "Pode adicionar um condutor à MDF-e",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
        );

        /// <summary>
        /// Code 207, access and save without delete.
        /// </summary>
        public static readonly Tela CliForConfig = new Tela(
            codigo: 207,
            nome: "Configurar tela de cliente e fornecedor",
            acessar: true,
            gravar: true,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );
    
        /// <summary>
        /// Code 208, access only under RelatoriosComercial.
        /// </summary>
        public static readonly Tela Saida_Rel_Movimentos = new Tela(
            codigo: 208,
            nome: "Relatórios de movimentos",
            acessar: true,
            gravar: false,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Relatorios,
            menuModuloSubTela: MenuModuloSubTela.RelatoriosComercial
        );

        /// <summary>
        /// Code 209, permission-only, like cancellation entries 24 and 25.
        /// </summary>
        public static readonly Tela Cancelar_CFe = new Tela(
            codigo: 209,
            nome: "Cancelar CF-e",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 210, permission-only under CRMClienteFornecedor.
        /// </summary>
        public static readonly Tela ObrigaDigitarTodosDadosCliente = new Tela(
            codigo: 210,
            nome: "Obriga o funcionário a digitar todos os dados cadastrais no cadastro de cliente",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 211, with all three main flags. "cadastro de ncm" resolves here.
        /// </summary>
        public static readonly Tela Ncm = new Tela(
            codigo: 211,
            nome: "Cadastro de NCM",
            acessar: true,
            gravar: true,
            apagar: true,
            permitir: false,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 212 sets access and save only.
        /// </summary>
        public static readonly Tela ReajustePrecoProduto = new Tela(
            codigo: 212,
            nome: "Reajuste de preço dos produtos",
            acessar: true,
            gravar: true,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 213, permission-only.
        /// </summary>
        public static readonly Tela ReajusteVisualizarCusto = new Tela(
            codigo: 213,
            nome: "Reajuste - Permite visualizar custo",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 214, access only under RelatoriosFinanceiro.
        /// </summary>
        public static readonly Tela Caixa_RelFechamento = new Tela(
            codigo: 214,
            nome: "Relatório de fechamento caixa",
            acessar: true,
            gravar: false,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Relatorios,
            menuModuloSubTela: MenuModuloSubTela.RelatoriosFinanceiro
        );

        /// <summary>
        /// Code 215, access and save without delete.
        /// </summary>
        public static readonly Tela ConfigurarBuscaCliFor = new Tela(
            codigo: 215,
            nome: "Configurar busca de clientes e fornecedores",
            acessar: true,
            gravar: true,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 216, permission-only. Its Nome extends code 76's, and the whole-string lookup keeps
        /// the two apart.
        /// </summary>
        public static readonly Tela PermiteCadastrarSequenciaMesas = new Tela(
			codigo: 216,
			nome: "Cadastro de Mesa em sequência",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
		);
        
        /// <summary>
        /// Code 217, with all three main flags under ComercialTransporte.
        /// </summary>
        public static readonly Tela Romaneio = new Tela(
            codigo: 217,
            nome: "Romaneio",
            acessar: true,
            gravar: true,
            apagar: true,
            permitir: false,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
        );

        /// <summary>
        /// Code 218, permission-only.
        /// </summary>
        public static readonly Tela RomaneioAssociarMovimento = new Tela(
            codigo: 218,
            nome: "Permite associação movimento no romaneio",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
        );

        /// <summary>
        /// Code 219, permission-only, the counterpart of 218.
        /// </summary>
        public static readonly Tela RomaneioRemoverAssociarMovimento = new Tela(
            codigo: 219,
            nome: "Permite remover associação movimento no romaneio",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
        );

        /// <summary>
        /// Code 220, access and save only.
        /// </summary>
        public static readonly Tela ProdutoConfig = new Tela(
            codigo: 220,
            nome: "Configurar tela de Produtos",
            acessar: true,
            gravar: true,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 221, permission-only under InicioAgendaInicial.
        /// </summary>
        public static readonly Tela NaoPermiteCarregarPendenciaNaInicializacao = new Tela(
			codigo: 221,
			nome: "Não permite auto carregar pendências na inicialização (deixa inicialização mais rápida)",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Inicio,
            menuModuloSubTela: MenuModuloSubTela.InicioAgendaInicial
		);

        /// <summary>
        /// Code 222, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarPendenciasNaInicializacao = new Tela(
			codigo: 222,
			nome: "Não permite visualizar pendências na inicialização",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Inicio,
            menuModuloSubTela: MenuModuloSubTela.InicioAgendaInicial
		);

        /// <summary>
        /// Code 223, permission-only.
        /// </summary>
        public static readonly Tela PermiteImprimirTransferencenciaSemConferir = new Tela(
			codigo: 223,
			nome: "Permite imprimir transferência antes de conferir",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueTransferencia
		);

        /// <summary>
        /// Code 224 sets MostrarAcessar and MostrarPermitir together, like codes 114 and 533.
        /// </summary>
        public static readonly Tela Configuracao_Droid = new Tela(
			codigo: 224,
			nome: "Configuração GourmetDroid",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosGourmetDroid
		);

        /// <summary>
        /// Code 225, permission-only.
        /// </summary>
        public static readonly Tela NaoPermitirUtilizarCaixaDiaAnterior = new Tela(
			codigo: 225,
			nome: "Não permite trabalhar com caixa do dia anterior",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Inicio,
            menuModuloSubTela: MenuModuloSubTela.InicioTelaInicial
		);

        /// <summary>
        /// Code 226, permission-only under EstoqueEntradas.
        /// </summary>
        public static readonly Tela ManifestoDestinatario = new Tela(
			codigo: 226,
			nome: "Pode abrir tela de manifesto do destinatário",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
		);

        /// <summary>
        /// Code 227, permission-only.
        /// </summary>
        public static readonly Tela CliForNaoAlteraAbaFinanceira = new Tela(
			codigo: 227,
			nome: "Não permite alterar aba financeira do cadastro de cliente",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
		);

        /// <summary>
        /// Code 228, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteEfetivarFinanceiroMovimento = new Tela(
			codigo: 228,
			nome: "Não permite efetivar financeiro do movimento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 229, permission-only under OutrosPDV.
        /// </summary>
        public static readonly Tela NaoPermiteCancelarModoRecebimento = new Tela(
			codigo: 229,
			nome: "PDV - Não permite cancelar o Modo Recebimento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 230, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteRemoverPagamento = new Tela(
			codigo: 230,
			nome: "PDV - Não permite remover forma de pagamento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 231 opens EstoqueEmprestimo, with access and save.
        /// </summary>
        public static readonly Tela AcertoEmprestimo = new Tela(
			codigo: 231,
			nome: "Acerto de empréstimo",
			acessar: true,
			gravar: true,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEmprestimo
        );

        /// <summary>
        /// Code 232, access only under RelatoriosEstoque.
        /// </summary>
        public static readonly Tela AcessarRelatorioEmprestimoMedicao = new Tela(
			codigo: 232,
			nome: "Relatórios de empréstimos e medições",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Relatorios,
            menuModuloSubTela: MenuModuloSubTela.RelatoriosEstoque
		);

        /// <summary>
        /// Code 233, permission-only.
        /// </summary>
        public static readonly Tela PermiteImprimirResumoEmprestimo = new Tela(
			codigo: 233,
			nome: "Permite a impressão do resumo de empréstimo",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEmprestimo
        );

        /// <summary>
        /// Code 234, permission-only.
        /// </summary>
        public static readonly Tela PermiteEfetivarEmprestimo = new Tela(
			codigo: 234,
			nome: "Permite efetivar empréstimo",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEmprestimo
        );

        /// <summary>
        /// Code 235, with all three main flags under EstoqueProducao.
        /// </summary>
        public static readonly Tela Desagregacao = new Tela(
			codigo: 235,
			nome: "Desagregação",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.EstoqueProducao
        );

        /// <summary>
        /// Code 236, access and save only.
        /// </summary>
        public static readonly Tela Desagregacao_Config = new Tela(
			codigo: 236,
			nome: "Configurar tela de desagregação",
			acessar: true,
			gravar: true,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.EstoqueProducao
        );

        /// <summary>
        /// Code 237, permission-only.
        /// </summary>
        public static readonly Tela PermiteDesagregacaoParcial = new Tela(
			codigo: 237,
			nome: "Permite efetivar desagregação parcial",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProducao
        );

        /// <summary>
        /// Code 238, permission-only under EstoqueProdutos.
        /// </summary>
        public static readonly Tela NaoPermiteVerPrecoDeCustoProduto = new Tela(
			codigo: 238,
			nome: "Não permite ver o preço de custo",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 239, with all three main flags under FinanceiroRecebiveis.
        /// </summary>
        public static readonly Tela Moeda = new Tela(
			codigo: 239,
			nome: "Cadastro de moedas",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
		);

        /// <summary>
        /// Code 240, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarDiaDeOntemNaAgenda = new Tela(
			codigo: 240,
			nome: "Agenda - Não permite visualizar dia de ontem",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Inicio,
            menuModuloSubTela: MenuModuloSubTela.InicioAgendaInicial
		);

        /// <summary>
        /// Code 241, with all three main flags.
        /// </summary>
        public static readonly Tela MoedaCotacao = new Tela(
			codigo: 241,
			nome: "Cotação de moedas",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
		);

        /// <summary>
        /// Code 242, access only.
        /// </summary>
        public static readonly Tela ConfigurarGridMovimentos = new Tela(
			codigo: 242,
			nome: "Configurar grid de movimentos",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 243, permission-only.
        /// </summary>
        public static readonly Tela ImpressaoTicket = new Tela(
			codigo: 243,
			nome: "Impressão do ticket",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);
        
        /// <summary>
        /// Code 244, permission-only. Its Nome extends the wording of code 188.
        /// </summary>
        public static readonly Tela TrocaAvulsa = new Tela(
			codigo: 244,
			nome: "Permite fazer troca simplificada avulsa (sem precisar de informar o movimento)",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 245, access only.
        /// </summary>
        public static readonly Tela AcessarPedidosEmEsperaGourmet = new Tela(
			codigo: 245,
			nome: "Gourmet - Pedidos em espera",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
		);

        /// <summary>
        /// Code 246, access only.
        /// </summary>
        public static readonly Tela ConfigurarCamposOS = new Tela(
			codigo: 246,
			nome: "Configurar campos customizados da OS",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialOrdemDeServico
		);

        /// <summary>
        /// Code 247, permission-only.
        /// </summary>
        public static readonly Tela MoverBalcaoParaMesa = new Tela(
			codigo: 247,
			nome: "Gourmet - Pode mover pedidos balcão para mesa",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
		);

        /// <summary>
        /// Code 248, with all three main flags.
        /// </summary>
        public static readonly Tela ObrigacaoIcms = new Tela(
			codigo: 248,
			nome: "Obrigações ICMS",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 249, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAlterarTipoClienteNasPesquisas = new Tela(
			codigo: 249,
			nome: "Não permite alterar tipo nas pesquisas de cliente/fornecedores",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
		);

        /// <summary>
        /// Code 250, permission-only. The Nome starts "Permite acessar", but MostrarAcessar is
        /// false.
        /// </summary>
        public static readonly Tela AgendaInicial = new Tela(
			codigo: 250,
			nome: "Permite acessar agenda inicial",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Inicio,
            menuModuloSubTela: MenuModuloSubTela.InicioAgendaInicial
		);

        /// <summary>
        /// Code 251. The field name contains accented letters, which C# identifiers allow.
        /// </summary>
        public static readonly Tela DesmarcarOpçãoImprimirPDV = new Tela(
            codigo: 251,
            nome: "PDV - Permite desmarcar opção de imprimir",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 252, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAlterarDetalhesNoRecebimento = new Tela(
			codigo: 252,
			nome: "Não permite alterar detalhes no recebimento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 253, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteReceberFormasComAutorizacao = new Tela(
			codigo: 253,
			nome: "Não permite receber em formas que solicita autorização",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 254, permission-only.
        /// </summary>
        public static readonly Tela PodeVerSaldoNoFechamentoCaixa = new Tela(
			codigo: 254,
			nome: "PDV - Pode ver saldo no fechamento de caixa",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 255. The field name has an accented letter, and getCodigoNome gives "255 -
        /// Gráficos".
        /// </summary>
        public static readonly Tela SaidaRelGráficos = new Tela(
			codigo: 255,
			nome: "Gráficos",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 256 opens FinanceiroBudget, access only.
        /// </summary>
        public static readonly Tela Budget = new Tela(
			codigo: 256,
			nome: "Budget - Orçamento",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroBudget
        );

        /// <summary>
        /// Code 257, permission-only.
        /// </summary>
        public static readonly Tela BudgetConfig = new Tela(
			codigo: 257,
			nome: "Budget - Configurar tela",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroBudget
        );

        /// <summary>
        /// Code 258, permission-only.
        /// </summary>
        public static readonly Tela TransformarReservaVenda = new Tela(
			codigo: 258,
			nome: "Permite transformar reserva em venda",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 259, permission-only.
        /// </summary>
        public static readonly Tela MovimentoDocumentoReferenciado = new Tela(
			codigo: 259,
			nome: "Informar documentos fiscais referenciados",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 260, with all three main flags under CRMClienteFornecedor.
        /// </summary>
        public static readonly Tela PessoaReceituario = new Tela(
			codigo: 260,
			nome: "Cadastro de receituários",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
		);

        /// <summary>
        /// Codes 261 and 262 are unused and convert to null. This entry is 263.
        /// </summary>
        public static readonly Tela PermiteEntradaNotaDuplicada = new Tela(
            codigo: 263,
            nome: "Permite a entrada de notas duplicadas",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 264, permission-only.
        /// </summary>
        public static readonly Tela ObsCancelamento = new Tela(
            codigo: 264,
            nome: "Obriga o preenchimento de obs ao cancelar um item",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 265, access and save only.
        /// </summary>
        public static readonly Tela SaidasViewConfig = new Tela(
            codigo: 265,
            nome: "Configurar busca de saídas",
            acessar: true,
            gravar: true,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 266, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteTrocarTabela = new Tela(
            codigo: 266,
            nome: "Não permite trocar tabela na consulta de produtos",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 267, permission-only.
        /// </summary>
        public static readonly Tela MovimentoNFeCartaCorrecao = new Tela(
            codigo: 267,
            nome: "Enviar carta de correção para NF-e",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 268, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteZerarCaixaRetarguardaAbertura = new Tela(
            codigo: 268,
            nome: "PDV / Gourmet - Não permite zerar caixa do retaguarda na abertura de caixa",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 269, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteLancarProdutosPDV = new Tela(
            codigo: 269,
            nome: "PDV - Não permite lançar produtos no PDV",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 270, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteLerSequencia = new Tela(
            codigo: 270,
            nome: "Não permite ler sequência",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 271 starts a run of permission-only OutrosPDV entries, codes 271 to 276.
        /// </summary>
        public static readonly Tela NaoPermiteInformarClientePDV = new Tela(
			codigo: 271,
			nome: "PDV - Não permite informar cliente",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 272, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteTrocarTabelaPrecoPDV = new Tela(
			codigo: 272,
			nome: "PDV - Não permite trocar tabela de preço",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 273, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAtivarModoRecebimentoPDV = new Tela(
			codigo: 273,
			nome: "PDV - Não permite ativar o modo recebimento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 274, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAtivarModoContingenciaPDV = new Tela(
			codigo: 274,
			nome: "PDV - Não permite ativar o modo contingência",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 275, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirMonitorDeliveryPDV = new Tela(
			codigo: 275,
			nome: "PDV - Não permite abrir o monitor de delivery",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 276 ends the OutrosPDV run.
        /// </summary>
        public static readonly Tela NaoPermiteDefinirVendaDeliveryPDV = new Tela(
			codigo: 276,
			nome: "PDV - Não permite definir venda como delivery",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 277 starts a run of restriction entries, codes 277 to 325, all permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarProdutos = new Tela(
			codigo: 277,
			nome: "Não permite visualizar produtos",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 278, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarClassificacaoMercadologica = new Tela(
			codigo: 278,
			nome: "Não permite visualizar classificação mercadológica",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 279, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarClasse = new Tela(
			codigo: 279,
			nome: "Não permite visualizar classe",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 280, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarSubClasse = new Tela(
			codigo: 280,
			nome: "Não permite visualizar subclasse",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 281, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarGrupo = new Tela(
			codigo: 281,
			nome: "Não permite visualizar grupo",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 282, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarFamilia = new Tela(
			codigo: 282,
			nome: "Não permite visualizar familia",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 283, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarMarca = new Tela(
			codigo: 283,
			nome: "Não permite visualizar marca",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 284, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarUnidade = new Tela(
			codigo: 284,
			nome: "Não permite visualizar unidade",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 285, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarTamanho = new Tela(
			codigo: 285,
			nome: "Não permite visualizar tamanho",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 286, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarCor = new Tela(
			codigo: 286,
			nome: "Não permite visualizar cor",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 287, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarClasseImposto = new Tela(
			codigo: 287,
			nome: "Não permite visualizar classe de imposto",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 288. "Não permite visualizar CFOP" must be matched in full; "cfop" alone finds code
        /// 14.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarCfop = new Tela(
			codigo: 288,
			nome: "Não permite visualizar CFOP",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 289, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarCest = new Tela(
			codigo: 289,
			nome: "Não permite visualizar CEST",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 290, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarNcm = new Tela(
			codigo: 290,
			nome: "Não permite visualizar NCM",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 291, permission-only under EstoqueEntradas.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarEntradas = new Tela(
			codigo: 291,
			nome: "Não permite visualizar entradas",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
		);

        /// <summary>
        /// Code 292, permission-only.
        /// </summary>
        public static readonly Tela NaoPermitePedidoCompra = new Tela(
			codigo: 292,
			nome: "Não permite abrir tela de pedido de compra",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
		);

        /// <summary>
        /// Code 293, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteReajusteAgendado = new Tela(
			codigo: 293,
			nome: "Não permite abrir tela de reajuste agendado",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 294, permission-only under EstoqueProducao.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarProducao = new Tela(
			codigo: 294,
			nome: "Não permite visualizar produção",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProducao
        );

        /// <summary>
        /// Code 295, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarDesagregacao = new Tela(
			codigo: 295,
			nome: "Não permite visualizar desagregação",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProducao
        );

        /// <summary>
        /// Code 296, permission-only under EstoqueTransferencia.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarTransferencia = new Tela(
			codigo: 296,
			nome: "Não permite visualizar transferências",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueTransferencia
		);

        /// <summary>
        /// Code 297, permission-only under EstoqueEmprestimo.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarEmprestimo = new Tela(
			codigo: 297,
			nome: "Não permite visualizar empréstimos",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEmprestimo
        );

        /// <summary>
        /// Code 298, permission-only under ComercialSaidas.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarNotasContingencia = new Tela(
			codigo: 298,
			nome: "Não permite visualizar notas em contingência (exceto ao sair)",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 299, permission-only under ComercialOrdemDeServico.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarTipoOs = new Tela(
			codigo: 299,
			nome: "Não permite visualizar tipos de OS",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialOrdemDeServico
		);

        /// <summary>
        /// Code 300, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarSituacaoOs = new Tela(
			codigo: 300,
			nome: "Não permite visualizar situações de OS",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialOrdemDeServico
		);

        /// <summary>
        /// Code 301, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarRelatorioOs = new Tela(
			codigo: 301,
			nome: "Não permite visualizar relatório de OS",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialOrdemDeServico
		);

        /// <summary>
        /// Code 302, permission-only under ComercialTransporte.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarRomaneio = new Tela(
			codigo: 302,
			nome: "Não permite visualizar romaneio",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
		);

        /// <summary>
        /// Code 303, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarVeiculo = new Tela(
			codigo: 303,
			nome: "Não permite visualizar veículos",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
		);

        /// <summary>
        /// Code 304, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarAreaEntrega = new Tela(
			codigo: 304,
			nome: "Não permite visualizar áreas de entrega",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
		);

        /// <summary>
        /// Code 305, permission-only under ConfiguracoesFuncionario.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarFuncionario = new Tela(
			codigo: 305,
			nome: "Não permite visualizar funcionários",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
		);

        /// <summary>
        /// Code 306, permission-only under FinanceiroCaixa.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarCaixa = new Tela(
			codigo: 306,
			nome: "Não permite visualizar caixas",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroCaixa
		);

        /// <summary>
        /// Code 307, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarRecebiveis = new Tela(
			codigo: 307,
			nome: "Não permite visualizar recebíveis",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
		);

        /// <summary>
        /// Code 308, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarContasPagar = new Tela(
			codigo: 308,
			nome: "Não permite visualizar contas a pagar",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroContasPagar
		);

        /// <summary>
        /// Code 309, permission-only under FinanceiroCredito.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarCredito = new Tela(
			codigo: 309,
			nome: "Não permite visualizar crédito",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroCredito
		);

        /// <summary>
        /// Code 310, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarHistoricoMovimento = new Tela(
			codigo: 310,
			nome: "Não permite visualizar o histórico do movimento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 311, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarFormaPagamento = new Tela(
			codigo: 311,
			nome: "Não permite visualizar formas de pagamento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
		);

        /// <summary>
        /// Code 312, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarAdministradoraCartao = new Tela(
			codigo: 312,
			nome: "Não permite visualizar administradoras de cartão",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
		);

        /// <summary>
        /// Code 313, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarBanco = new Tela(
			codigo: 313,
			nome: "Não permite visualizar bancos",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroContasBancarias
        );

        /// <summary>
        /// Code 314, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarMoeda = new Tela(
			codigo: 314,
			nome: "Não permite visualizar moedas",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
        );

        /// <summary>
        /// Code 315, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarCotacaoMoeda = new Tela(
			codigo: 315,
			nome: "Não permite visualizar cotações de moeda",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
		);

        /// <summary>
        /// Code 316, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarNiveisPlanoConta = new Tela(
			codigo: 316,
			nome: "Não permite visualizar níveis do plano de contas",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroContasPagar
		);

        /// <summary>
        /// Code 317, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarContaBancaria = new Tela(
			codigo: 317,
			nome: "Não permite visualizar contas bancárias",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroContasBancarias
        );

        /// <summary>
        /// Code 318, permission-only under CRMClienteFornecedor.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarCliente = new Tela(
			codigo: 318,
			nome: "Não permite visualizar cliente",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 319, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarGrupoMalaDireta = new Tela(
			codigo: 319,
			nome: "Não permite visualizar grupos de mala direta",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
		);

        /// <summary>
        /// Code 320, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarCidade = new Tela(
			codigo: 320,
			nome: "Não permite visualizar cidades",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 321, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarPais = new Tela(
			codigo: 321,
			nome: "Não permite visualizar países",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 322, permission-only under ConfiguracoesFilial.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarFilial = new Tela(
			codigo: 322,
			nome: "Não permite visualizar filiais",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
        );

        /// <summary>
        /// Code 323, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteInformarSerie = new Tela(
			codigo: 323,
			nome: "Não permite abrir tela de série",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
		);

        /// <summary>
        /// Code 324, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteInformarLicenca = new Tela(
			codigo: 324,
			nome: "Não permite abrir tela de licença",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
		);

        /// <summary>
        /// Code 325 ends the 277-to-325 run of restriction entries.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarMotivoCancelamento = new Tela(
			codigo: 325,
			nome: "Não permite visualizar motivos de cancelamento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
		);

        /// <summary>
        /// Code 326 breaks the permission-only run with all three main flags.
        /// </summary>
        public static readonly Tela MotivoCancelamento = new Tela(
			codigo: 326,
			nome: "Motivos de cancelamento",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
		);

        /// <summary>
        /// Code 327, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarGrupoPermissao = new Tela(
			codigo: 327,
			nome: "Não permite visualizar grupos de permissão",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
		);

        /// <summary>
        /// Code 328, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteSincronizarDigitais = new Tela(
			codigo: 328,
			nome: "Não permite sincronizar digitais",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
		);

        /// <summary>
        /// Code 329, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarLayoutImpressao = new Tela(
			codigo: 329,
			nome: "Não permite visualizar layouts de impressão",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesImpressaoEmail
		);

        /// <summary>
        /// Code 330, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarServidorEmail = new Tela(
			codigo: 330,
			nome: "Não permite visualizar servidores de email",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesImpressaoEmail
		);

        /// <summary>
        /// Code 331, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarEtiqueta = new Tela(
			codigo: 331,
			nome: "Não permite visualizar etiquetas",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesImpressaoEmail
		);

        /// <summary>
        /// Code 332, permission-only under ConfiguracoesOperacao.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarOperacao = new Tela(
			codigo: 332,
			nome: "Não permite visualizar operações",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesOperacao
        );

        /// <summary>
        /// Code 333, permission-only, the only entry under OutrosBackup.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirBackup = new Tela(
			codigo: 333,
			nome: "Não permite abrir Backup (somente pelo Mibevio)",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosBackup
		);

        /// <summary>
        /// Code 334, permission-only, the only entry under OutrosBuscaPreco.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirBuscaPreco = new Tela(
			codigo: 334,
			nome: "Não permite abrir Busca Preço (somente pelo Mibevio)",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosBuscaPreco
		);

        /// <summary>
        /// Code 335, permission-only under OutrosBridge, which it shares with code 114.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirBridge = new Tela(
			codigo: 335,
			nome: "Não permite abrir Bridge (somente pelo Mibevio)",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosBridge
		);

        /// <summary>
        /// Code 336, permission-only under FinanceiroCaixa.
        /// </summary>
        public static readonly Tela PermiteAbrirCaixaComSaldoDiferenteDoEsperado = new Tela(
			codigo: 336,
			nome: "Permite abrir caixa com valor diferente do valor esperado",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroCaixa
		);

        /// <summary>
        /// Code 337, permission-only.
        /// </summary>
        public static readonly Tela PermiteVisualizarValorEsperadoNaAbertura = new Tela(
			codigo: 337,
			nome: "Permite visualizar valor esperado na abertura de caixa",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroCaixa
		);

        /// <summary>
        /// Code 338 is unused and converts to null. This entry is 339, under OutrosImportaTexto.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirImportarArquivoTexto = new Tela(
			codigo: 339,
			nome: "Não permite abrir Importar arquivo texto (somente pelo Mibevio)",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosImportaTexto
		);

        /// <summary>
        /// Code 340, permission-only under OutrosPDV.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirPDV = new Tela(
			codigo: 340,
			nome: "Não permite abrir PDV (somente pelo Mibevio)",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 341, permission-only under OutrosUtilitariosBanco.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirUtilitarioBanco = new Tela(
			codigo: 341,
			nome: "Não permite abrir Utilitário de banco (somente pelo Mibevio)",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosUtilitariosBanco
		);

        /// <summary>
        /// Code 342, permission-only under OutrosSped.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirSped = new Tela(
			codigo: 342,
			nome: "Não permite abrir SPED (somente pelo Mibevio)",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosSped
		);

        /// <summary>
        /// Code 343, permission-only under OutrosSintegra.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirSintegra = new Tela(
			codigo: 343,
			nome: "Não permite abrir Sintegra (somente pelo Mibevio)",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosSintegra
		);

        /// <summary>
        /// Code 344, permission-only under FinanceiroContasPagar.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarCentroCusto = new Tela(
			codigo: 344,
			nome: "Não permite visualizar centro de custos",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroContasPagar
		);

        /// <summary>
        /// Code 345, permission-only under EstoqueProducao.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarComposicao = new Tela(
			codigo: 345,
			nome: "Não permite visualizar composições",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProducao
		);

        /// <summary>
        /// Code 346, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteImportarUnidade = new Tela(
			codigo: 346,
			nome: "Não permite importar unidade de medida",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 347, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarIcmsUfs = new Tela(
			codigo: 347,
			nome: "Não permite visualizar ICMS dos estados",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 348, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteReajustarCustoMedio = new Tela(
			codigo: 348,
			nome: "Não permite reajustar o custo médio",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 349 is unused. This entry takes 350.
        /// </summary>
        public static readonly Tela LiberarConfirmacaoPeso = new Tela(
			codigo: 350,
			nome: "PDV - Liberar confirmação de peso",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 351, permission-only under EstoqueEntradas.
        /// </summary>
        public static readonly Tela PermiteAlterarXmlEntrada = new Tela(
			codigo: 351,
			nome: "Permite alterar XML de entrada",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 352, permission-only.
        /// </summary>
        public static readonly Tela LancarImpostoManualmente = new Tela(
			codigo: 352,
			nome: "Permite alterar impostos manualmente",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 353, permission-only under CRMClienteFornecedor.
        /// </summary>
        public static readonly Tela NaoPermiteInativarClienteFornecedor = new Tela(
            codigo: 353,
            nome: "Não permite inativar clientes/fornecedores",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 354, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteBloquearClienteFornecedor = new Tela(
            codigo: 354,
            nome: "Não permite bloquear clientes/fornecedores",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 355, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteRemoverClienteFornecedorMalaDireta = new Tela(
            codigo: 355,
            nome: "Não permite remover clientes/fornecedores da mala direta",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 356, permission-only under OutrosPDV.
        /// </summary>
        public static readonly Tela MotivoCancelamentoMovimento = new Tela(
			codigo: 356,
			nome: "Obriga o preenchimento de motivo ao desefetivar um movimento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 357, permission-only.
        /// </summary>
        public static readonly Tela PermiteBuscarMovimentoOutrosCaixasPDV = new Tela(
			codigo: 357,
			nome: "Permite buscar movimento de outro caixa no PDV",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 358, with all three main flags under EstoqueProdutos.
        /// </summary>
        public static readonly Tela TabelaSimplesNacional = new Tela(
			codigo: 358,
			nome: "Tabela do Simples Nacional",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 359, with all three main flags. Its Nome extends code 358's, so each needs an exact
        /// match.
        /// </summary>
        public static readonly Tela TabelaSimplesNacionalFaturamento = new Tela(
			codigo: 359,
			nome: "Tabela do Simples Nacional Faturamento",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 360, with all three main flags under ConfiguracoesImpressaoEmail.
        /// </summary>
        public static readonly Tela CustomReport = new Tela(
			codigo: 360,
			nome: "Personalização de relatórios",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesImpressaoEmail
		);

        /// <summary>
        /// Code 361, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteFinalizarVendaSemCpfCnpj = new Tela(
			codigo: 361,
			nome: "PDV - Não permite finalizar venda sem cpf/cnpj",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 362, permission-only under InicioTelaInicial.
        /// </summary>
        public static readonly Tela NaoPermitirEntradaMibevio = new Tela(
			codigo: 362,
			nome: "Não permite entrar no Mibevio",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Inicio,
            menuModuloSubTela: MenuModuloSubTela.InicioTelaInicial
		);

        /// <summary>
        /// Code 363, permission-only.
        /// </summary>
        public static readonly Tela AlterarComissao = new Tela(
			codigo: 363,
			nome: "Permite alterar a comissão da venda",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
		);

        /// <summary>
        /// Code 364, permission-only under EstoqueProdutos.
        /// </summary>
        public static readonly Tela AjusteIdMercos = new Tela(
			codigo: 364,
			nome: "Permite realizar o ajuste Id Mercos",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 365, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteReimpressaoTicket = new Tela(
			codigo: 365,
			nome: "Não permite reimprimir ticket",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 366, access only under FinanceiroCaixa.
        /// </summary>
        public static readonly Tela FechamentoCaixaPeloCaixasAbertos = new Tela(
			codigo: 366,
			nome: "Fechamento de caixa - Consulta de caixas abertos",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroCaixa
		);

        /// <summary>
        /// Code 367, permission-only.
        /// </summary>
        public static readonly Tela CaixaClonar = new Tela(
			codigo: 367,
			nome: "Permite clonar o cadastro do caixa",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroCaixa
		);

        /// <summary>
        /// Code 368, access only, the only entry under RelatoriosPersonalizados.
        /// </summary>
        public static readonly Tela PermiteAcessarModuloRelatorio = new Tela(
			codigo: 368,
			nome: "Permite acessar o módulo de Relatórios",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Relatorios,
            menuModuloSubTela: MenuModuloSubTela.RelatoriosPersonalizados
		);

        /// <summary>
        /// Code 369, with all three main flags under ConfiguracoesFuncionario.
        /// </summary>
        public static readonly Tela FuncionarioFuncao = new Tela(
			codigo: 369,
			nome: "Função de Funcionários",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
		);

        /// <summary>
        /// Code 370, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarFuncionarioFuncao = new Tela(
			codigo: 370,
			nome: "Não permite visualizar função do funcionário",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
		);

        /// <summary>
        /// Code 371, access only under EstoqueProdutos.
        /// </summary>
        public static readonly Tela RelatorioProdutos = new Tela(
			codigo: 371,
			nome: "Relatório de produtos",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 372, with all three main flags.
        /// </summary>
        public static readonly Tela FuncionarioSetor = new Tela(
			codigo: 372,
			nome: "Setor de Funcionários",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
		);

        /// <summary>
        /// Code 373, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarFuncionarioSetor = new Tela(
			codigo: 373,
			nome: "Não permite visualizar setor do funcionário",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
		);

        /// <summary>
        /// Code 374, permission-only. Its Nome extends code 212's.
        /// </summary>
        public static readonly Tela ReajustePrecoProdutoSomenteParaCima = new Tela(
			codigo: 374,
			nome: "Reajuste de preço dos produtos somente para cima",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 375, permission-only.
        /// </summary>
        public static readonly Tela MotivoDescontoItem = new Tela(
			codigo: 375,
			nome: "Obriga o preenchimento de motivo ao dar desconto a um item",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 376, permission-only.
        /// </summary>
        public static readonly Tela MotivoDescontoMovimento = new Tela(
			codigo: 376,
			nome: "Obriga o preenchimento de motivo ao dar desconto no movimento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
			menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

		/// <summary>
		/// Code 377, access only under RelatoriosComercial.
		/// </summary>
		public static readonly Tela RelatorioVendaPlataforma = new Tela(
			codigo: 377,
			nome: "Relatórios de vendas por plataforma",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Relatorios,
			menuModuloSubTela: MenuModuloSubTela.RelatoriosComercial
		);

		/// <summary>
		/// Code 378, with all three main flags under ConfiguracoesFilial.
		/// </summary>
		public static readonly Tela FilialSocio = new Tela(
			codigo: 378,
			nome: "Sócio da Filial",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Configuracoes,
			menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
		);

		/// <summary>
		/// Code 379, permission-only.
		/// </summary>
		public static readonly Tela PermiteImprimirFicha = new Tela(
			codigo: 379,
			nome: "Permite imprimir ficha de cadastro",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
			menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
		);


        /// <summary>
        /// Code 380, with all three main flags.
        /// </summary>
        public static readonly Tela JornadaTrabalho = new Tela(
			codigo: 380,
			nome: "Jornada de trabalho",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
		);

        /// <summary>
        /// Code 381, with all three main flags. Its Nome extends code 380's.
        /// </summary>
        public static readonly Tela TipoJornadaTrabalho = new Tela(
			codigo: 381,
			nome: "Tipo de jornada de trabalho",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
		);

        /// <summary>
        /// Code 382, access and save only.
        /// </summary>
        public static readonly Tela CfopCstConfig = new Tela(
			codigo: 382,
			nome: "Configuração de CFOP/CST (SPED e Sintegra)",
			acessar: true,
			gravar: true,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
		);

        /// <summary>
        /// Code 383, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarLayoutNFe = new Tela(
			codigo: 383,
			nome: "Não permite visualizar layout nf-e",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesImpressaoEmail
		);

        /// <summary>
        /// Code 384, with all three main flags under ComercialSaidas.
        /// </summary>
        public static readonly Tela MedicoesEmprestimo = new Tela(
			codigo: 384,
			nome: "Medições de empréstimo",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 385 is unused. This entry is 386, with access and save.
        /// </summary>
        public static readonly Tela RecebiveisViewConfig = new Tela(
            codigo: 386,
            nome: "Configurar busca de recebíveis",
            acessar: true,
            gravar: true,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
        );

        /// <summary>
        /// Code 387, access and save only.
        /// </summary>
        public static readonly Tela ContaPagarViewConfig = new Tela(
            codigo: 387,
            nome: "Configurar busca de contas a pagar",
            acessar: true,
            gravar: true,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroContasPagar
        );

        /// <summary>
        /// Code 388, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteLerCodigoOS = new Tela(
			codigo: 388,
			nome: "Não permite ler código OS",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialOrdemDeServico
		);

        /// <summary>
        /// Code 389 sets MostrarGravar and MostrarApagar but not MostrarAcessar, a pattern repeated
        /// by codes 390 and 392 to 394.
        /// </summary>
        public static readonly Tela Cliente = new Tela(
			codigo: 389,
			nome: "Cadastro de clientes",
			acessar: false,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
		);

        /// <summary>
        /// Code 390, save and delete flags without access.
        /// </summary>
        public static readonly Tela Fornecedor = new Tela(
			codigo: 390,
			nome: "Cadastro de fornecedores",
			acessar: false,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 391, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarFornecedor = new Tela(
			codigo: 391,
			nome: "Não permite visualizar fornecedor",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 392, save and delete without access.
        /// </summary>
        public static readonly Tela Comissionado = new Tela(
			codigo: 392,
			nome: "Cadastro de comissionado",
			acessar: false,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
		);

        /// <summary>
        /// Code 393, save and delete without access.
        /// </summary>
        public static readonly Tela Transportadora = new Tela(
			codigo: 393,
			nome: "Cadastro de transportadora",
			acessar: false,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
		);

        /// <summary>
        /// Code 394, save and delete without access.
        /// </summary>
        public static readonly Tela Socio = new Tela(
			codigo: 394,
			nome: "Cadastro de sócio",
			acessar: false,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 395, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarComissionado = new Tela(
			codigo: 395,
			nome: "Não permite visualizar comissionado",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 396, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarTransportadora = new Tela(
			codigo: 396,
			nome: "Não permite visualizar transportadora",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 397, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarSocio = new Tela(
			codigo: 397,
			nome: "Não permite visualizar sócio",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 398, permission-only. Its Nome ends in a period, which an exact string lookup must
        /// include.
        /// </summary>
        public static readonly Tela NaoPermiteRecebimentoClienteSPCVencido = new Tela(
			codigo: 398,
			nome: "Não permite recebimento de vendas com clientes que tenham a consulta do SPC vencida.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
        );

        /// <summary>
        /// Code 399, with all three main flags.
        /// </summary>
        public static readonly Tela TipoVariacao = new Tela(
			codigo: 399,
			nome: "Tipo variante",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 400, with all three main flags.
        /// </summary>
        public static readonly Tela Variacao = new Tela(
			codigo: 400,
			nome: "Variação",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 401, with all three main flags.
        /// </summary>
        public static readonly Tela ProdutoVariacao = new Tela(
			codigo: 401,
			nome: "Variante",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 402, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarTipoVariacao = new Tela(
			codigo: 402,
			nome: "Não permite visualizar tipo de variação",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 403, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarVariacao = new Tela(
			codigo: 403,
			nome: "Não permite visualizar variação",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 404, permission-only under EstoqueEntradas.
        /// </summary>
        public static readonly Tela NaoPermiteEfetivarSemConferenciaRealizadaComSucesso = new Tela(
			codigo: 404,
			nome: "Não permite efetivar sem conferência realizada com sucesso.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 405, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVerItensNaConferenciaDaEntrada = new Tela(
			codigo: 405,
			nome: "Não permite ver itens na conferência da entrada.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 406, permission-only.
        /// </summary>
        public static readonly Tela PermiteFinalizarConferenciaDeOutroUsuario = new Tela(
			codigo: 406,
			nome: "Permite finalizar conferências de outro usuário.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 407, permission-only.
        /// </summary>
        public static readonly Tela PermiteRefazerConferenciaFinalizada = new Tela(
			codigo: 407,
			nome: "Permite refazer conferências finalizadas.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 408, access only. The trailing period is part of Nome.
        /// </summary>
        public static readonly Tela ConferenciaEntrada = new Tela(
			codigo: 408,
			nome: "Acessar a tela de conferência de entrada.",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 409, permission-only.
        /// </summary>
        public static readonly Tela PermiteFazerConferenciaDeMovimentoEfetivado = new Tela(
			codigo: 409,
			nome: "Permite fazer conferência de movimento efetivado.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 410, permission-only.
        /// </summary>
        public static readonly Tela PermiteDarBaixaNoPedidoSemDespachar = new Tela(
			codigo: 410,
			nome: "Permite dar baixa em um pedido antes de sair para entrega.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 411, with all three main flags under FinanceiroRecebiveis.
        /// </summary>
        public static readonly Tela BandeiraCartao = new Tela(
			codigo: 411,
			nome: "Cadastro de bandeiras de cartão",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
        );

        /// <summary>
        /// Code 412, permission-only under EstoqueTransferencia.
        /// </summary>
        public static readonly Tela DesefetivarTransferencia = new Tela(
			codigo: 412,
			nome: "Desefetivar Transferência",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueTransferencia
        );

        /// <summary>
        /// Code 413, access only.
        /// </summary>
        public static readonly Tela AcessarExportarConfiguracoes = new Tela(
			codigo: 413,
			nome: "Exportar configurações",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
		);

        /// <summary>
        /// Code 414. The field name is Benchmark, but the Nome is a restriction and only
        /// MostrarPermitir is set.
        /// </summary>
        public static readonly Tela Benchmark = new Tela(
			codigo: 414,
			nome: "Não permite acessar o Benchmark",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Inicio,
            menuModuloSubTela: MenuModuloSubTela.InicioBenchmark
		);

        /// <summary>
        /// Code 415, permission-only.
        /// </summary>
        public static readonly Tela PermiteImprimirDivergenciaDetalhada = new Tela(
			codigo: 415,
			nome: "Permite imprimir as divergências de forma detalhada na conferência de entrada",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 416, permission-only.
        /// </summary>
        public static readonly Tela PermiteImprimirItensDivergentes = new Tela(
			codigo: 416,
			nome: "Permite imprimir os itens divergentes na conferência de entrada",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 417, permission-only.
        /// </summary>
        public static readonly Tela EstornarFinanceiroConta = new Tela(
			codigo: 417,
			nome: "Permite fazer o estorno do financeiro conta",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
        );

        /// <summary>
        /// Code 418, access only under EstoqueEntradas.
        /// </summary>
        public static readonly Tela ConferenciaPedido = new Tela(
			codigo: 418,
			nome: "Acessar a tela de conferência de pedido.",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 419, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirConferenciaPedidoEfetivado = new Tela(
			codigo: 419,
			nome: "Não permite abrir conferência de pedido com entrada já efetivada.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 420, permission-only. Codes 420 to 427 all follow this pattern.
        /// </summary>
        public static readonly Tela ConcluirConferenciaPedido = new Tela(
			codigo: 420,
			nome: "Permite concluir conferência de pedido com qualquer diferença.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 421, permission-only.
        /// </summary>
        public static readonly Tela ConcluirConferenciaPedidoItensNaoEncontrado = new Tela(
			codigo: 421,
			nome: "Permite concluir conferência de pedido com itens não encontrados.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 422, permission-only.
        /// </summary>
        public static readonly Tela ConcluirConferenciaPedidoItensFaltando = new Tela(
			codigo: 422,
			nome: "Permite concluir conferência de pedido com itens faltando.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 423, permission-only.
        /// </summary>
        public static readonly Tela ConcluirConferenciaPedidoItensMenorPreco = new Tela(
			codigo: 423,
			nome: "Permite concluir conferência de pedido com itens com menor preço.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 424, permission-only.
        /// </summary>
        public static readonly Tela PermitirVisualizarDiferencasPedido = new Tela(
			codigo: 424,
			nome: "Permite ver diferenças na conferência de pedido.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 425, permission-only.
        /// </summary>
        public static readonly Tela EfetivarEntradaSemConferenciaPedido = new Tela(
			codigo: 425,
			nome: "Não permite efetivar entrada sem conferência de pedido.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 426, permission-only.
        /// </summary>
        public static readonly Tela SalvarConfiguracaoPadraoConferenciaPedido = new Tela(
			codigo: 426,
			nome: "Permite salvar configuração padrão na tela de conferência de pedido.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 427, permission-only.
        /// </summary>
        public static readonly Tela RelatorioDivergenciaConferenciaPedido = new Tela(
			codigo: 427,
			nome: "Permite visualizar relatório de divergência na conferência de pedido.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 428 opens FinanceiroContratos, with all three main flags.
        /// </summary>
        public static readonly Tela AcessarTelaDeContratos = new Tela(
            codigo: 428,
            nome: "Acessar tela de contratos",
            acessar: true,
            gravar: true,
            apagar: true,
            permitir: false,
            menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroContratos
        );

        /// <summary>
        /// Code 429, with all three main flags.
        /// </summary>
        public static readonly Tela AcessarTelaDoGeradorDeRecebiveis = new Tela(
            codigo: 429,
            nome: "Acessar tela do gerador de recebíveis",
            acessar: true,
            gravar: true,
            apagar: true,
            permitir: false,
            menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroContratos
        );

        /// <summary>
        /// Code 430, permission-only. Codes 430 to 437 share this pattern under ComercialSaidas.
        /// </summary>
        public static readonly Tela PermiteAcessarTelaDeExpedicao = new Tela(
			codigo: 430,
			nome: "Permite acessar a tela de expedição.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 431, permission-only.
        /// </summary>
        public static readonly Tela PermiteRealizarExpedicao = new Tela(
			codigo: 431,
			nome: "Permite realizar expedição.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 432, permission-only.
        /// </summary>
        public static readonly Tela PermiteReiniciarExpedicao = new Tela(
			codigo: 432,
			nome: "Permite reiniciar uma expedição.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 433, permission-only.
        /// </summary>
        public static readonly Tela PermiteReiniciarExpedicaoDeOutroFuncionario = new Tela(
			codigo: 433,
			nome: "Permite refazer uma expedição de outro funcionário.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 434, permission-only.
        /// </summary>
        public static readonly Tela PermiteRealizarExpedicaoRapida = new Tela(
			codigo: 434,
			nome: "Permite realizar expedição rápida.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 435, permission-only.
        /// </summary>
        public static readonly Tela PermiteVerDivergenciaNaExpedicao = new Tela(
			codigo: 435,
			nome: "Permite enxergar os itens na expedição.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 436, permission-only.
        /// </summary>
        public static readonly Tela PermiteFinalizarExpedicaoComDivergencias = new Tela(
			codigo: 436,
			nome: "Permite finalizar expedições com divergências.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 437, permission-only.
        /// </summary>
        public static readonly Tela PermiteImprimirExpedicaoSemEstarFinalizada = new Tela(
			codigo: 437,
			nome: "Permite imprimir expedição sem estar finalizada.",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 438, permission-only.
        /// </summary>
        public static readonly Tela PermiteEditarItensMovimento = new Tela(
			codigo: 438,
			nome: "Permite editar itens lançados no movimento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 439, permission-only under FinanceiroRecebiveis.
        /// </summary>
        public static readonly Tela PermiteAlterarFilialSuperBuscaCarneRapido = new Tela(
			codigo: 439,
			nome: "Permite alterar filial no superbusca do carnê rápido",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
			menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
		);

        /// <summary>
        /// Code 440, access and save only.
        /// </summary>
        public static readonly Tela AjusteComplementar = new Tela(
			codigo: 440,
			nome: "Permite acessar tela ajuste/complementar",
			acessar: true,
			gravar: true,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 441, permission-only.
        /// </summary>
        public static readonly Tela DesafetivarAjusteComplementar = new Tela(
			codigo: 441,
			nome: "Desefetivar ajuste/complementar",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 442, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarDiferencaEstoqueNaContagem = new Tela(
			codigo: 442,
			nome: "Não permite visualizar estoque atual e diferença na contagem de estoque",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 443, access only, the only entry under FinanceiroCalendario.
        /// </summary>
        public static readonly Tela AcessarTelaCalendarioContas = new Tela(
            codigo: 443,
            nome: "Acessar tela de calendário de contas",
            acessar: true,
            gravar: false,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroCalendario
        );

        /// <summary>
        /// Code 444, access only.
        /// </summary>
        public static readonly Tela AcessarTelaAjustarEanInvalido = new Tela(
			codigo: 444,
			nome: "Acessar tela ajustar ean inválido.",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 445, permission-only.
        /// </summary>
        public static readonly Tela SalvarConfiguracaoPadraoConferenciaTransferencia = new Tela(
			codigo: 445,
			nome: "Permite salvar configuração padrão na tela de conferência de transferência",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.EstoqueTransferencia
		);

        /// <summary>
        /// Code 446, access only under RelatoriosFinanceiro.
        /// </summary>
        public static readonly Tela ResumoDeMovimento = new Tela(
			codigo: 446,
			nome: "Relatório gráfico resumo de movimento",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Relatorios,
            menuModuloSubTela: MenuModuloSubTela.RelatoriosFinanceiro
		);

        /// <summary>
        /// Code 447, permission-only.
        /// </summary>
        public static readonly Tela PodeAjustarCustosMovimentoSemEfetivar = new Tela(
			codigo: 447,
			nome: "Pode usar botão de ajustar custo na tela de Entrada",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
		);

        /// <summary>
        /// Code 448. The "1" in Nome is text only, not a Tela code; (Tela)1 resolves to
        /// Funcionario.
        /// </summary>
        public static readonly Tela NaoPermiteEditarClientePadrao = new Tela(
			codigo: 448,
			nome: "Não permite editar cliente padrão (código 1)",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
		);

        /// <summary>
        /// Code 449, access and save only.
        /// </summary>
        public static readonly Tela AcessarTelaDeEncomenda = new Tela(
			codigo: 449,
			nome: "Tela de encomenda",
			acessar: true,
			gravar: true,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 450, permission-only.
        /// </summary>
        public static readonly Tela VisualizarProdutosEncomendadosNaEntrada = new Tela(
			codigo: 450,
			nome: "Permite visualizar produtos encomendados na entrada",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
		);

        /// <summary>
        /// Code 451, permission-only under OutrosMonitorKds.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirMonitorKds = new Tela(
			codigo: 451,
			nome: "Não permite abrir monitor Kds (somente pelo Mibevio)",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosMonitorKds
		);

        /// <summary>
        /// Code 452, access and save only.
        /// </summary>
        public static readonly Tela OrdemServicoConfig = new Tela(
			codigo: 452,
			nome: "Configurar tela de ordem serviço",
			acessar: true,
			gravar: true,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 453, access and save only.
        /// </summary>
        public static readonly Tela TelaOrdemServico = new Tela(
			codigo: 453,
			nome: "Tela de ordem serviço",
			acessar: true,
			gravar: true,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 454, access and save only.
        /// </summary>
        public static readonly Tela OrdemServicoViewConfig = new Tela(
			codigo: 454,
			nome: "Configurar busca de ordem de serviço",
			acessar: true,
			gravar: true,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialOrdemDeServico
		);

        /// <summary>
        /// Code 455, access only.
        /// </summary>
        public static readonly Tela BuscarOrdemServico = new Tela(
			codigo: 455,
			nome: "Buscar ordens de serviço",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 456, access only.
        /// </summary>
        public static readonly Tela AcessarTelaDeContagemConfig = new Tela(
			codigo: 456,
			nome: "Tela de configuração de contagem de estoque",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
		);

        /// <summary>
        /// Code 457, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteLancarKitSemSelecionarTodosOsProdutos = new Tela(
			codigo: 457,
			nome: "Não permite lançar kit sem selecionar todos os itens",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 458, permission-only.
        /// </summary>
        public static readonly Tela NaoPodeLancarQtdeAsteriscoPdv = new Tela(
			codigo: 458,
			nome: "PDV - Não pode lançar qtde com asterisco",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 459. The quotes in Nome are part of the string the lookup compares.
        /// </summary>
        public static readonly Tela NaoPermiteAlterarCaixasCom = new Tela(
			codigo: 459,
			nome: "Não permite alterar 'caixas com' na entrada de produtos",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
		);

        /// <summary>
        /// Code 460. The 30-minute figure exists only in the Nome text; nothing here measures time.
        /// </summary>
        public static readonly Tela NaoPermiteDesefetivarMovimentoAposLimiteTempoEfetivado = new Tela(
			codigo: 460,
			nome: "Não permite desefetivar movimento efetivado a mais de 30 minutos",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 461, permission-only under OutrosCatraca.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirCatraca = new Tela(
			codigo: 461,
			nome: "Não permite abrir Catraca (somente pelo Mibevio)",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
			menuModuloSubTela: MenuModuloSubTela.OutrosCatraca
		);

        /// <summary>
        /// Code 462, access only.
        /// </summary>
        public static readonly Tela CriptografarArqId = new Tela(
			codigo: 462,
			nome: "Acessar tela de criptografia do ArqId",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Outros,
			menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
		);

        /// <summary>
        /// Code 463, permission-only.
        /// </summary>
        public static readonly Tela PermiteAtivarLoginAutomatico = new Tela(
			codigo: 463,
			nome: "Permite utilizar login automático",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
			menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
		);

        /// <summary>
        /// Code 464, permission-only. It is distinct from code 84 despite the similar Nome.
        /// </summary>
        public static readonly Tela ExcluirUltimoProdutoMovimentoPdv = new Tela(
           codigo: 464,
           nome: "PDV - Permite excluir o último item do movimento",
           acessar: false,
           gravar: false,
           apagar: false,
           permitir: true,
           menuModuloTela: MenuModuloTela.Outros,
           menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 465, access only.
        /// </summary>
        public static readonly Tela VisualizarPromocaoNosDetalhes = new Tela(
           codigo: 465,
           nome: "Visualizar promoção no detalhe dos produtos",
           acessar: true,
           gravar: false,
           apagar: false,
           permitir: false,
           menuModuloTela: MenuModuloTela.Comercial,
           menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 466, access only.
        /// </summary>
        public static readonly Tela ReajustePrecoEntradaConfig = new Tela(
           codigo: 466,
           nome: "Tela de configuração do Reajuste de Preço",
           acessar: true,
           gravar: false,
           apagar: false,
           permitir: false,
           menuModuloTela: MenuModuloTela.Estoque,
           menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 467, access and save only.
        /// </summary>
        public static readonly Tela CampanhaPromocional = new Tela(
            codigo: 467,
            nome: "Campanha promocional",
            acessar: true,
            gravar: true,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 468, permission-only.
        /// </summary>
        public static readonly Tela EncerrarCampanhaPromocional = new Tela(
            codigo: 468,
            nome: "Encerrar campanha promocional",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 469, permission-only.
        /// </summary>
        public static readonly Tela ClonarCampanhaPromocional = new Tela(
            codigo: 469,
            nome: "Clonar campanha promocional",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 470, access only.
        /// </summary>
        public static readonly Tela GarcomNotificacaoMesa = new Tela(
           codigo: 470,
		   nome: "Tela de notificação garçom nas mesas",
           acessar: true,
           gravar: false,
           apagar: false,
           permitir: false,
           menuModuloTela: MenuModuloTela.Outros,
		   menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
		);

        /// <summary>
        /// Code 471, permission-only.
        /// </summary>
        public static readonly Tela NaoEmitirNfe = new Tela(
            codigo: 471,
            nome: "Não emitir NF-e",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 472, permission-only.
        /// </summary>
        public static readonly Tela NaoEmitirNfceCfe = new Tela(
            codigo: 472,
            nome: "Não emitir NFC-e / CF-e",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 473, permission-only.
        /// </summary>
        public static readonly Tela CancelarProdutoNaoImpresso = new Tela(
            codigo: 473,
            nome: "Permite cancelar produto não impresso",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
        );

        /// <summary>
        /// Code 474, permission-only.
        /// </summary>
        public static readonly Tela PodeUsarAjusteRapidoEstoque = new Tela(
            codigo: 474,
            nome: "Pode usar ajuste rápido de estoque",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 475 sets only MostrarAcessar, although its field name begins "Permite".
        /// </summary>
        public static readonly Tela PermiteClonarMovimento = new Tela(
           codigo: 475,
           nome: "Clonar movimento",
           acessar: true,
           gravar: false,
           apagar: false,
           permitir: false,
           menuModuloTela: MenuModuloTela.Comercial,
           menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 476, permission-only.
        /// </summary>
        public static readonly Tela PermiteAlterarFilialDoClone = new Tela(
            codigo: 476,
            nome: "Alterar filial do clone",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 477, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteReimprimirNfe = new Tela(
            codigo: 477,
            nome: "Não permite reimprimir de NF-e",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 478, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteReimprimirNfce = new Tela(
            codigo: 478,
            nome: "Não permite reimprimir de NFC-e",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 479, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteReimprimirCfe = new Tela(
            codigo: 479,
            nome: "Não permite reimprimir de CF-e",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 480, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteApagarMovimentosComDfe = new Tela(
            codigo: 480,
            nome: "Não permite apagar movimentos com DF-e",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 481, access only.
        /// </summary>
        public static readonly Tela ClubCotacao = new Tela(
           codigo: 481,
           nome: "Club da cotação",
           acessar: true,
           gravar: false,
           apagar: false,
           permitir: false,
           menuModuloTela: MenuModuloTela.Estoque,
           menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 482, permission-only.
        /// </summary>
        public static readonly Tela PermiteEnviarCotacao = new Tela(
           codigo: 482,
           nome: "Enviar cotação",
           acessar: false,
           gravar: false,
           apagar: false,
           permitir: true,
           menuModuloTela: MenuModuloTela.Comercial,
           menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 483, permission-only.
        /// </summary>
        public static readonly Tela PermiteImportarCotacao = new Tela(
           codigo: 483,
           nome: "Importar cotação",
           acessar: false,
           gravar: false,
           apagar: false,
           permitir: true,
           menuModuloTela: MenuModuloTela.Comercial,
           menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 484, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAlterarDataPagamentoContaPagar = new Tela(
            codigo: 484,
            nome: "Não permite alterar data de pagamento das contas a pagar",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroContasPagar
        );

        /// <summary>
        /// Code 485, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAlterarDataPagamentoRecebiveis = new Tela(
            codigo: 485,
            nome: "Não permite alterar data de pagamento dos recebíveis",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroRecebiveis
        );

        /// <summary>
        /// Code 486, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirMenuAdministrativo = new Tela(
            codigo: 486,
            nome: "Não permite abrir menu administrativo TEF",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 487, permission-only.
        /// </summary>
        public static readonly Tela NaoPermitiVisualizarHistoricoProduto = new Tela(
            codigo: 487,
            nome: "Não permite visualizar histórico do produto",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 488, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirOutrasOpcoesPdv = new Tela(
            codigo: 488,
            nome: "PDV - Não permite abrir a tela de outras opções",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 489, access only under RelatoriosFinanceiro.
        /// </summary>
        public static readonly Tela GraficoFinanceiro = new Tela(
            codigo: 489,
            nome: "Gráficos financeiro",
            acessar: true,
            gravar: false,
            apagar: false,
            permitir: false,
            menuModuloTela: MenuModuloTela.Relatorios,
            menuModuloSubTela: MenuModuloSubTela.RelatoriosFinanceiro
        );

        /// <summary>
        /// Code 490, permission-only under EstoqueEmprestimo.
        /// </summary>
        public static readonly Tela NaoPermiteEfetivarAcertoEmprestimoComProdutoPendente = new Tela(
			codigo: 490,
			nome: "Não permite efetivar acerto de empréstimo com produtos pendentes",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.EstoqueEmprestimo
		);

        /// <summary>
        /// Code 491, permission-only.
        /// </summary>
        public static readonly Tela LiberarProdutoComSenha = new Tela(
			codigo: 491,
			nome: "Liberar movimento de produto com senha",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 492, permission-only, parallel to code 178.
        /// </summary>
        public static readonly Tela ImprimirContaPagar = new Tela(
			codigo: 492,
			nome: "Imprimir contas a pagar",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
			menuModuloSubTela: MenuModuloSubTela.FinanceiroContasPagar
		);

        /// <summary>
        /// Code 493, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirMaisDeUmCaixaNoMesmoComputador = new Tela(
			codigo: 493,
			nome: "Não permite abrir mais de um caixa no mesmo computador",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroCaixa
		);

        /// <summary>
        /// Code 494, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAlterarVendedorTrocaRapida = new Tela(
			codigo: 494,
			nome: "Não permite alterar vendedor da troca avulsa",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 495, access only.
        /// </summary>
        public static readonly Tela Certificado = new Tela(
			codigo: 495,
			nome: "Certificado",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Configuracoes,
            menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
		);

        /// <summary>
        /// Code 496, permission-only, the only entry under OutrosWeb.
        /// </summary>
        public static readonly Tela NaoPermiteVisualizarResumoVendas = new Tela(
			codigo: 496,
			nome: "Não permite visualizar resumo de vendas",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosWeb
		);

        /// <summary>
        /// Code 497, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteEfetivarMovimentoSemFrete = new Tela(
			codigo: 497,
			nome: "Não permite efetivar movimento sem frete",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 498, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAlterarValorFrete = new Tela(
			codigo: 498,
			nome: "Não permite alterar o valor do frete",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 499, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAlterarTipoFrete = new Tela(
			codigo: 499,
			nome: "Não permite alterar o tipo do frete",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 500, permission-only. getCodigoNome gives "500 - Liberar movimento sem senha do
        /// cliente".
        /// </summary>
        public static readonly Tela PermiteLiberarClienteSenhaVenda = new Tela(
			codigo: 500,
			nome: "Liberar movimento sem senha do cliente",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 501, permission-only.
        /// </summary>
        public static readonly Tela PermiteVisualizarSenha = new Tela(
			codigo: 501,
			nome: "Permite visualizar senha",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
			menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
		);

        /// <summary>
        /// Code 502, permission-only.
        /// </summary>
        public static readonly Tela PermiteApagarFinanceiroLancadoMovimento = new Tela(
			codigo: 502,
			nome: "Permite apagar financeiro lançado na tela de saídas/O.S.",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 503, permission-only.
        /// </summary>
        public static readonly Tela NaoFiltrarFormaPagamentoBuscaMovimento = new Tela(
			codigo: 503,
			nome: "Não permite filtrar por forma de pagamento na busca de movimentos",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 504, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteFecharTelaDeNotasEmContigencia = new Tela(
			codigo: 504,
			nome: "Não permite fechar a tela de notas em contingência",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 505, access and save only.
        /// </summary>
        public static readonly Tela MesclarProduto = new Tela(
			codigo: 505,
			nome: "Mesclar produtos",
			acessar: true,
			gravar: true,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 506, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteEfetivarOrdemProducaoComEstoqueZeradoNegativo = new Tela(
			codigo: 506,
			nome: "Não permite efetivar ordem de produção com insumos com estoque zerado ou negativo",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.EstoqueProducao
		);

		/// <summary>
		/// Code 507, permission-only.
		/// </summary>
		public static readonly Tela FuncionarioClonar = new Tela(
			codigo: 507,
			nome: "Permite clonar o cadastro de funcionário",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
			menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFuncionario
		);

        /// <summary>
        /// Code 508, access only. Codes 509 to 514 follow in the same sub-menu.
        /// </summary>
        public static readonly Tela EntregaProgramada = new Tela(
			codigo: 508,
			nome: "Entrega Programada",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
		);

        /// <summary>
        /// Code 509, permission-only.
        /// </summary>
        public static readonly Tela PermitirAlterarDadosEntregaProgramada = new Tela(
			codigo: 509,
			nome: "Entrega Programada - Permite alterar dados de entrega",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
		);

        /// <summary>
        /// Code 510, permission-only.
        /// </summary>
        public static readonly Tela PermitirRetornarItemEntregaProgramada = new Tela(
			codigo: 510,
			nome: "Entrega Programada - Permite retornar item para o estoque",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
		);

        /// <summary>
        /// Code 511, permission-only.
        /// </summary>
        public static readonly Tela PermitrBaixarPendenciaEntregaProgramada = new Tela(
			codigo: 511,
			nome: "Entrega Programada - Permite baixar pendência",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
		);

        /// <summary>
        /// Code 512, permission-only.
        /// </summary>
        public static readonly Tela PermitirAlteraraPendenciaEntregaProgramada = new Tela(
			codigo: 512,
			nome: "Entrega Programada - Permite alterar qtde pendência sem afetar estoque",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
		);

        /// <summary>
        /// Code 513, permission-only.
        /// </summary>
        public static readonly Tela PermitirAlteraraEntregaEntregaProgramada = new Tela(
			codigo: 513,
			nome: "Entrega Programada - Permite alterar qtde entregue sem gerar movimento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
		);

        /// <summary>
        /// Code 514, permission-only.
        /// </summary>
        public static readonly Tela PermiteVisualizarPendenciaNaEntrada = new Tela(
			codigo: 514,
			nome: "Entrega Programada - Permite visualizar pendências na entrada",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
		);

        /// <summary>
        /// Code 515, access only.
        /// </summary>
        public static readonly Tela CalcularEstoqueMinimoIdealProduto = new Tela(
			codigo: 515,
			nome: "Calcular demanda por IA",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 516, access only.
        /// </summary>
        public static readonly Tela CalcularEstoqueMinimoIdealLote = new Tela(
			codigo: 516,
			nome: "Calcular demanda em lote por IA",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 517, permission-only.
        /// </summary>
        public static readonly Tela NaoPermitirAlterarSenhaCliente = new Tela(
			codigo: 517,
			nome: "Não permite alterar senha do cliente",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
            menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
		);

        /// <summary>
        /// Code 518, permission-only.
        /// </summary>
        public static readonly Tela PermiteAdicionarFormaDePagamentoSemAdministradora = new Tela(
			codigo: 518,
			nome: "Recebimento - Permite adicionar forma de pagamento sem administradora",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 519, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAbrirSuperBuscaClienteFornecedor = new Tela(
			codigo: 519,
			nome: "Não permite abrir super busca do cliente ou fornecedor",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.CRM,
			menuModuloSubTela: MenuModuloSubTela.CRMClienteFornecedor
		);

        /// <summary>
        /// Code 520, permission-only.
        /// </summary>
        public static readonly Tela ImpressaoDav = new Tela(
			codigo: 520,
			nome: "Impressão DAV",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 521, permission-only.
        /// </summary>
        public static readonly Tela ExigirEfetivacaoImpressaoDavMovimento = new Tela(
			codigo: 521,
			nome: "Exigir efetivação para impressão do DAV do movimento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
			menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 522, permission-only.
        /// </summary>
        public static readonly Tela PermiteAlterarDavPadrao = new Tela(
			codigo: 522,
			nome: "Permite alterar DAV padrão",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 523, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteReimprimirDav = new Tela(
			codigo: 523,
			nome: "Não permite reimprimir DAV",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
			menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 524, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteEditarViasDav = new Tela(
			codigo: 524,
			nome: "Não permite alterar a quantidade de vias na impressão de DAV",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
			menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 525, permission-only.
        /// </summary>
        public static readonly Tela EntregaProgramadaPermiteTrocarGrade = new Tela(
			codigo: 525,
			nome: "Entrega Programada - Permite trocar grade",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
			menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 526, permission-only.
        /// </summary>
        public static readonly Tela PermiteAlterarFuncionarioResponsavelExpedicao = new Tela(
			codigo: 526,
			nome: "Permite alterar o funcionário responsável pela expedição",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);
        
        /// <summary>
        /// Code 527, permission-only.
        /// </summary>
        public static readonly Tela PermiteAlterarDataRomaneio = new Tela(
			codigo: 527,
			nome: "Permite alterar data do romaneio",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
		);

        /// <summary>
        /// Code 528, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteVenderAbaixoDoCusto = new Tela(
            codigo: 528,
            nome: "Não permite vender abaixo do preço de custo",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 529, permission-only.
        /// </summary>
        public static readonly Tela PermiteAlterarDataRecebimentoNaTelaDeEntrada = new Tela(
            codigo: 529,
            nome: "Permite alterar data de recebimento na tela de entrada",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueEntradas
        );

        /// <summary>
        /// Code 530, permission-only.
        /// </summary>
        public static readonly Tela PermiteImportarProdutosDoMesmoMovimento = new Tela(
            codigo: 530,
            nome: "Permitir importar produtos do mesmo movimento",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
        );

        /// <summary>
        /// Code 531, permission-only.
        /// </summary>
        public static readonly Tela PermiteDesativarAutoatendimento = new Tela(
			codigo: 531,
			nome: "Desativar ou reativar autoatendimento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
			menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
		);

        /// <summary>
        /// Code 532, permission-only.
        /// </summary>
        public static readonly Tela PermiteConfirmarRecebimentoPixIntegracao = new Tela(
			codigo: 532,
			nome: "Permite confirmar recebimento de pix em integrações",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 533 sets MostrarAcessar and MostrarPermitir, like codes 114 and 224.
        /// </summary>
        public static readonly Tela TransferenciaContaBancaria = new Tela(
			codigo: 533,
			nome: "Transferência entre contas bancárias",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Financeiro,
			menuModuloSubTela: MenuModuloSubTela.FinanceiroContasBancarias
		);

        /// <summary>
        /// Code 534, access and save only.
        /// </summary>
        public static readonly Tela Encarte = new Tela(
			codigo: 534,
			nome: "Encarte",
			acessar: true,
			gravar: true,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 535, permission-only.
        /// </summary>
        public static readonly Tela AtivarDesativarEncarte = new Tela(
			codigo: 535,
			nome: "Permite ativar e desativar encarte",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 536, permission-only.
        /// </summary>
        public static readonly Tela ClonarEncarte = new Tela(
			codigo: 536,
			nome: "Clonar encarte",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
			menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 537, with all three main flags.
        /// </summary>
        public static readonly Tela Feriados = new Tela(
			codigo: 537,
			nome: "Feriados",
			acessar: true,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Configuracoes,
			menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
		);

        /// <summary>
        /// Code 538, access and save only.
        /// </summary>
        public static readonly Tela AjustarCfopCstDoItem = new Tela(
			codigo: 538,
			nome: "Ajustar CFOP/CST do item",
			acessar: true,
			gravar: true,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 539, permission-only.
        /// </summary>
        public static readonly Tela CancelarNfse = new Tela(
			codigo: 539,
			nome: "Cancelar NFS-e",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 540, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteReimprimirNfse = new Tela(
			codigo: 540,
			nome: "Não permite reimprimir de NFS-e",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 541, permission-only.
        /// </summary>
        public static readonly Tela NaoEmitirNfse = new Tela(
			codigo: 541,
			nome: "Não emitir NFS-e",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 542, permission-only.
        /// </summary>
        public static readonly Tela PermiteLiberarFormaPagamentoCliente = new Tela(
			codigo: 542,
			nome: "Liberar recebimento na atual forma de pagamento",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 543, access only.
        /// </summary>
        public static readonly Tela PermiteAcessarTelaDeConexoes = new Tela(
			codigo: 543,
			nome: "Acessar tela de conexões",
			acessar: true,
			gravar: false,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Configuracoes,
			menuModuloSubTela: MenuModuloSubTela.ConfiguracoesFilial
		);

        /// <summary>
        /// Code 544, access and save only.
        /// </summary>
        public static readonly Tela Sorteio = new Tela(
			codigo: 544,
			nome: "Sorteio",
			acessar: true,
			gravar: true,
			apagar: false,
			permitir: false,
			menuModuloTela: MenuModuloTela.Outros,
			menuModuloSubTela: MenuModuloSubTela.OutrosPDV
		);

        /// <summary>
        /// Code 545, permission-only.
        /// </summary>
        public static readonly Tela AlterarQtdeItem = new Tela(
			codigo: 545,
			nome: "Alterar quantidade do item",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
			menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
		);

        /// <summary>
        /// Code 546, permission-only. Its Nome differs from code 545's.
        /// </summary>
        public static readonly Tela AlterarQtdeItemNaoImpresso = new Tela(
			codigo: 546,
			nome: "Alterar quantidade de item não impresso",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
			menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
		);

        /// <summary>
        /// Code 547, permission-only.
        /// </summary>
        public static readonly Tela ReimpressaoMesaCozinha = new Tela(
			codigo: 547,
			nome: "Impressão de mesa na cozinha",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Outros,
			menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
		);

        /// <summary>
        /// Code 548, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteConsultaProdutosTotem = new Tela(
			codigo: 548,
			nome: "PDV - Não permite consultar produtos via totem",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 549, permission-only.
        /// </summary>
        public static readonly Tela TabelaPrecoClonar = new Tela(
			codigo: 549,
			nome: "Permite clonar tabela de preço",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
		);

        /// <summary>
        /// Code 550 sets MostrarGravar and MostrarApagar without MostrarAcessar.
        /// </summary>
        public static readonly Tela Lote = new Tela(
			codigo: 550,
			nome: "Gerenciamento de lote",
			acessar: false,
			gravar: true,
			apagar: true,
			permitir: false,
			menuModuloTela: MenuModuloTela.Outros,
			menuModuloSubTela: MenuModuloSubTela.OutrosGourmet
		);

        /// <summary>
        /// Code 551, permission-only.
        /// </summary>
        public static readonly Tela AcessarTelaEdicaoLoteContaPagar = new Tela(
            codigo: 551,
            nome: "Permite acessar tela de edição em lote de contas a pagar",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Financeiro,
            menuModuloSubTela: MenuModuloSubTela.FinanceiroContasPagar
        );

        /// <summary>
        /// Code 552, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteEmitirNfceComNfe = new Tela(
			codigo: 552,
			nome: "Não permite emitir NFC-e caso tenha NF-e autorizada (vice-versa)",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Comercial,
			menuModuloSubTela: MenuModuloSubTela.ComercialSaidas
		);

        /// <summary>
        /// Code 553, permission-only.
        /// </summary>
        public static readonly Tela PermiteClonarOperacao = new Tela(
			codigo: 553,
			nome: "Permite clonar operação",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Configuracoes,
			menuModuloSubTela: MenuModuloSubTela.ConfiguracoesOperacao
		);

        /// <summary>
        /// Code 554, permission-only.
        /// </summary>
        public static readonly Tela PermiteRealizarPixSaque = new Tela(
            codigo: 554,
            nome: "Permite realizar PIX saque",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 555, permission-only.
        /// </summary>
        public static readonly Tela PermiteAlterarValorCreditadoPixSaque = new Tela(
            codigo: 555,
            nome: "Permite alterar valor creditado no PIX saque",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Outros,
            menuModuloSubTela: MenuModuloSubTela.OutrosPDV
        );

        /// <summary>
        /// Code 556, permission-only.
        /// </summary>
        public static readonly Tela PermiteDesefetivarContagemDeEstoque = new Tela(
            codigo: 556,
            nome: "Permite desefetivar contagem de estoque",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueProdutos
        );

        /// <summary>
        /// Code 557, permission-only.
        /// </summary>
        public static readonly Tela NaoPermiteAlterarTabelaPrecoTransferencia = new Tela(
			codigo: 557,
			nome: "Não permite alterar tabela de preço da transferência",
			acessar: false,
			gravar: false,
			apagar: false,
			permitir: true,
			menuModuloTela: MenuModuloTela.Estoque,
            menuModuloSubTela: MenuModuloSubTela.EstoqueTransferencia
		);

        /// <summary>
        /// Code 558, the highest here. A new entry needs an unused code, since values.Add rejects
        /// duplicates, and it should go before the region end so it stays below values and Telas.
        /// </summary>
        public static readonly Tela NaoPermiteAlterarTipoEntregaProgramada = new Tela(
            codigo: 558,
            nome: "Não permite alterar tipo entrega na entrega programada sem valor de frete",
            acessar: false,
            gravar: false,
            apagar: false,
            permitir: true,
            menuModuloTela: MenuModuloTela.Comercial,
            menuModuloSubTela: MenuModuloSubTela.ComercialTransporte
        );

        #endregion


    }
}
