/*
 * Employee record that carries identity, address, personal documents, commissions, payroll data
 * and per-user interface preferences. The constructor gives most string fields empty values and
 * creates the related objects (cash register, vehicle, permission group, role, sector, work
 * schedule, photo, setor), because many `X__Ide` and `X__Codigo` wrappers read through those
 * references without a null check. The integer `Theme` drives a family of read-only colour getters
 * that return a dark or light hex string. `checkFilial` checks the permission group's branch list
 * and throws when the current or given branch is not allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Entity.Enumerators.ConfiguracaoEnumerators;
using System.Runtime.Serialization;
using ConfiguracaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators;

namespace Entity
{
    /// <summary>
    /// With `[DataContract]` present, a data-contract serializer writes only the members marked
    /// `[DataMember]`: `Ide`, `Codigo`, `Nome` and `Apelido`. Every other property, including
    /// `Senha`, is left out of that format.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Funcionario
    {
        /// <summary>
        /// Colour strings are `#AARRGGBB` hex, except the `*Tile` background and foreground pairs,
        /// which use six-digit `#RRGGBB`. The theme getters below choose one member of each
        /// Dark/White pair.
        /// </summary>
        public const String DarkAlternativeRowBackgroundColor = "#FF2D2D30";
        public const String WhiteAlternativeRowBackgroundColor = "#FFEFF0EF";
        public const String WhiteBackgroundColor = "#FFeeedf2";
        public const String WhiteBackgroundHeaderColor = "#FF007acd";
        public const String WhiteBackgroundThemedWindowColor = "#FFEEEDF2";
        public const String DarkBackgroundColorLinha = "#FF434346";
        public const String WhiteBackgroundColorLinha = "#00FFFFFF";
        public const String DarkBackgroundBrushColorLinha = "#FF434346";
        public const String WhiteBackgroundBrushColorLinha = "#FFD9D9D9";
        public const String DarkBackgroundBrushColorSearch = "#FF434346";
        public const String WhiteBackgroundBrushColorSearch = "#FFABABAB";
        public const String WhiteColorForTitle = "#FF000000";
        public const String DarkColorForTitle = "#FFFAD71D";
        public const String GreyColorForCalendar = "#FFD3D3D3";
        public const String DarkBackgroundTile = "#181016";
        public const String WhiteBackgroundTile = "#FFFFFF";
        public const String DarkForegroundColorTile = "#FFFFFF";
        public const String WhiteForegroundColorTile = "#02111B";
        public const String DarkBackgroundBrushColorLinhaTile = "#FF434346";

        [DataMember]
        public Guid Ide { get; set; }

        [DataMember]
        public int Codigo { get; set; }

        [DataMember]
        public String Nome { get; set; }

        [DataMember]
        public String Apelido { get; set; }
        /// <summary>
        /// Holds the encrypted password. Read and write the plain text through `CryptoSenha`.
        /// </summary>
        public String Senha { get; set; }
        public String Endereco { get; set; }
        public String Num { get; set; }
        public String Comp { get; set; }
        public String Bairro { get; set; }
        public String Cidade { get; set; }
        public String UF { get; set; }
        public String CEP { get; set; }
        public String CPF { get; set; }
        public String RG { get; set; }
        public String Telefone { get; set; }
        public String Cargo { get; set; }
        public Boolean Liberado { get; set; }
        public Boolean Vendedor { get; set; }
        public Boolean Tecnico { get; set; }
        public Boolean Inativo { get; set; }
        public Decimal ComissaoVenda { get; set; }
        public Decimal ComissaoServico { get; set; }
        public Decimal DescontoMaximo { get; set; }
        public Boolean AutorizaDesconto { get; set; }
        /// <summary>
        /// The getter reads `CaixaPadrao.Codigo` directly, so it relies on `CaixaPadrao` being
        /// non-null, which the constructor ensures. The setter recreates a `Caixa` if the reference
        /// was cleared, so assigning a code always lands on an object.
        /// </summary>
        public int Caixa_Padrao
        {
            get
            {
                return CaixaPadrao.Codigo;
            }
            set
            {
                if (CaixaPadrao == null)
                    CaixaPadrao = new Caixa();
                CaixaPadrao.Codigo = value;
            }
        }
        public Caixa CaixaPadrao { get; set; }
        public Boolean Garcom { get; set; }
        public Boolean Caixa { get; set; }
        public DateTime DataAlteracao { get; set; }

        /// <summary>
        /// Both accessors create a `Veiculo` when the reference is null. As a result, even reading
        /// the id can populate `Veiculo`.
        /// </summary>
        public Guid Veiculo__Ide
        {
            get
            {
                if (Veiculo == null)
                    Veiculo = new Veiculo();
                return Veiculo.Ide;
            }
            set
            {
                if (Veiculo == null)
                    Veiculo = new Veiculo();
                Veiculo.Ide = value;
            }
        }
        public Veiculo Veiculo { get; set; }
        public Boolean Entregador { get; set; }
        public Permissao_Grupo Permissao_Grupo { get; set; }
        /// <summary>
        /// Stored as an int in `FormaPagamentoSalario`. `None` is the constructor default.
        /// </summary>
        public enum FormaPagamentoFuncionario
        {
            [System.ComponentModel.Description("")]
            None,
            [System.ComponentModel.Description("Conta")]
            Conta,
            [System.ComponentModel.Description("Dinheiro")]
            Dinheiro,
            [System.ComponentModel.Description("Cheque")]
            Cheque
        }

        /// <summary>
        /// Stored as an int in `TipoContaSalario`. The description attributes hold the
        /// single-letter codes C and P for the two account kinds.
        /// </summary>
        public enum TipoContaFuncionario
        {
            [System.ComponentModel.Description("")]
            None,
            [System.ComponentModel.Description("C")]
            Corrente,
            [System.ComponentModel.Description("P")]
            Poupanca
        }

        public int Id { get; set; }

        /// <summary>
        /// Like `Veiculo__Ide`, both accessors create an empty `Permissao_Grupo` on demand, so
        /// reading or writing the id never hits a null group.
        /// </summary>
        public Guid Permissao_Grupo__Ide
        {
            get
            {
                if(Permissao_Grupo == null)
                    Permissao_Grupo = new Permissao_Grupo();

                return Permissao_Grupo.Ide;
            }
            set
            {
                if (Permissao_Grupo == null)
                    Permissao_Grupo = new Permissao_Grupo();
                Permissao_Grupo.Ide = value;
            }
        }
        public int Status { get; set; }
        public int Linhas { get; set; }
        public int Theme { get; set; }
        public int DefaultShortcutData { get; set; }
        public int NumeroEntregas { get; set; }
        [Obsolete("Campo obsoleto, use o permissão grupo para isso.")]
        public Boolean Superusuario { get; set; }
        public Boolean ExibirAgendaInicial { get; set; }
        public String TemplateDigital { get; set; }
        /// <summary>
        /// Unlike `Permissao_Grupo__Ide`, this getter has no lazy creation. It depends on
        /// `Permissao_Grupo` already being set.
        /// </summary>
        public int Permissao_Grupo__Codigo { get { return Permissao_Grupo.Codigo; } }
        public int IdMercos { get; set; }
        public String UserMercos { get; set; }

        [Obsolete("Campo obsoleto, use o permissão grupo para isso.")]
        public List<FuncionarioPermissao> Permissoes { get; set; }

        /// <summary>
        /// The getter skips decryption and returns an empty string when `Senha` is empty, which is
        /// the constructor default. The setter always encrypts, even an empty value, so `Senha` is
        /// then no longer the empty string.
        /// </summary>
        public string CryptoSenha
        {
            get { return Senha.isNotEmpty() ? Crypto.Descriptografar(Senha) : String.Empty; }
            set { Senha = Crypto.Criptografar(value); }
        }

        [Obsolete("Campo obsoleto, use o permissão grupo para isso.")]
        public Boolean Acessa_Todas_Filiais { get; set; }

        [Obsolete("Campo obsoleto, use o permissão grupo para isso.")]
        public List<Funcionario_Filial> PermissaoFilial { get; set; }

        [Obsolete("Campo obsoleto, use o permissão grupo para isso.")]
        public List<Funcionario_Operacao> PermissaoOperacao { get; set; }

        /// <summary>
        /// A cash-register code of 0 counts as no default register.
        /// </summary>
        public bool hasCaixaPadrao() { return Caixa_Padrao != 0; }

        public Boolean isValidCPF
        {
            // The check is delegated to `Tool.valCPF_CNPJ` with the stored `CPF` as-is, including
            // the empty string the constructor sets.
            get { return Tool.valCPF_CNPJ(CPF); }
        }
        public DateTime Nascimento { get; set; }
        public int Sexo { get; set; }
        public String Pis { get; set; }
        public String TituloEleitor { get; set; }
        public String Cnh { get; set; }
        public String CnhCategoria { get; set; }
        public DateTime CnhValidade { get; set; }
        public String Ctps { get; set; }
        public String CtpsSerie { get; set; }
        public String CtpsUf { get; set; }
        public String Email { get; set; }
        public int FormaPagamentoSalario { get; set; }
        public String BancoSalario { get; set; }
        public int TipoContaSalario { get; set; }
        public String AgenciaSalario { get; set; }
        public String ContaSalario { get; set; }
        public String CartaoPonto { get; set; }
        public FuncionarioFuncao FuncionarioFuncao { get; set; }

        /// <summary>
        /// This wrapper, and the setor, schedule, photo and cash-register ones further down,
        /// dereference their object without a guard. They rely on the instances the constructor
        /// creates.
        /// </summary>
        public Guid FuncionarioFuncao__Ide
        {
            get { return FuncionarioFuncao.Ide; }
            set { FuncionarioFuncao.Ide = value; }
        }
        public FuncionarioSetor FuncionarioSetor { get; set; }

        public Guid FuncionarioSetor__Ide
        {
            get { return FuncionarioSetor.Ide; }
            set { FuncionarioSetor.Ide = value; }
        }
        public JornadaTrabalho JornadaTrabalho { get; set; }

        public Guid JornadaTrabalho__Ide
        {
            get { return JornadaTrabalho.Ide; }
            set { JornadaTrabalho.Ide = value; }
        }
        public Guid PrivateTokenGalnoVia { get; set; }
        public Boolean SaveWeb { get; set; }
        public Foto Foto { get; set; }

        public Guid Foto__RelacionadoIde
        {
            get { return Foto.RelacionadoIde; }
            set { Foto.RelacionadoIde = value; }
        }
        public decimal ComissaoVendaVendedor2 { get; set; }
        public decimal ComissaoServicoVendedor2 { get; set; }
        public Guid Vendedor2Preferencial__Ide { get; set; }
        
        /// <summary>
        /// Returns an empty string while `Ide` is empty, meaning the record is not yet identified.
        /// Otherwise it formats code and name, e.g. Codigo 12 and Nome "ABC" give "12 - ABC".
        /// </summary>
        public String getStrCodigoWithNome()
        {
            return Ide.isEmpty() ? String.Empty : String.Format("{0} - {1}", Codigo, Nome);
        }

        public string getNumeroEntregasStr
        {
            get
            {
                // For example, 3 gives "3 - entregas". Zero or a negative count gives an empty
                // string.
                return NumeroEntregas > 0 ? NumeroEntregas.ToString() + " - entregas" : String.Empty;
            }
        }

        /// <summary>
        /// The int is cast straight to the enum, so a value outside the enum still yields whatever
        /// `toStringDescription` returns for it.
        /// </summary>
        public string getTheme()
        {
            return ((ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario)Theme).toStringDescription();
        }

        /// <summary>
        /// Every theme getter below compares `Theme` with `Dark` only. `Light` or any unrecognised
        /// value falls through to the White variant.
        /// </summary>
        public String getAlternateRowBackgroundColor
        {
            get
            {
                return Theme.Equals((int)ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark) ? DarkAlternativeRowBackgroundColor : WhiteAlternativeRowBackgroundColor;
            }
        }

        public string getColorForTitle
        {
            get
            {
                return Theme.Equals((int)ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark) ? DarkColorForTitle : WhiteColorForTitle;
            }
        }

        public String getBackgroundColor
        {
            get
            {
                return Theme.Equals((int)ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark) ? DarkAlternativeRowBackgroundColor : WhiteBackgroundColor;
            }
        }

        public String getBackgroundHeaderColor
        {
            get
            {
                return Theme.Equals((int)ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark) ? DarkAlternativeRowBackgroundColor : WhiteBackgroundHeaderColor;
            }
        }

        public String getTileBackgroundColor
        {
            get
            {
                return Theme.Equals((int)ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark) ? DarkBackgroundTile : WhiteBackgroundTile;
            }
        }

        public String getTileForegroundColor
        {
            get
            {
                return Theme.Equals((int)ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark) ? DarkForegroundColorTile : WhiteForegroundColorTile;
            }
        }

        public String getBackgroundColorThemed
        {
            get
            {
                return Theme.Equals((int)ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark) ? DarkAlternativeRowBackgroundColor : WhiteBackgroundThemedWindowColor;
            }
        }

        public String getBackgroundColorLinha
        {
            get
            {
                return Theme.Equals((int)ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark) ? DarkBackgroundColorLinha : WhiteBackgroundColorLinha;
            }
        }

        public String getBorderBrushColorLinha
        {
            get
            {
                return Theme.Equals((int)ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark) ? DarkBackgroundBrushColorLinha : WhiteBackgroundBrushColorLinha;
            }
        }

        public String getBorderBrushColorSearch
        {
            get
            {
                return Theme.Equals((int)ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark) ? DarkBackgroundBrushColorSearch : WhiteBackgroundBrushColorSearch;
            }
        }

        public String getBackgroundSplashScreenColor
        {
            get
            {
                return Theme.Equals((int)ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark) ? DarkAlternativeRowBackgroundColor : WhiteBackgroundColor;
            }
        }

        /// <summary>
        /// The splash border is inverted: the dark theme gets the light background colour, and any
        /// other theme gets the dark one.
        /// </summary>
        public String getBackgroundSplashScreenBorderColor
        {
            get
            {
                return Theme.Equals((int)ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark) ? WhiteBackgroundColor : DarkAlternativeRowBackgroundColor;
            }
        }

        /// <summary>
        /// Also inverted, so the splash foreground contrasts with the border chosen above.
        /// </summary>
        public String getForegroundSplashScreenBorderColor
        {
            get
            {
                return Theme.Equals((int)ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark) ? WhiteAlternativeRowBackgroundColor : DarkAlternativeRowBackgroundColor;
            }
        }

        /// <summary>
        /// Non-dark themes use the grey calendar colour instead of the light row colour.
        /// </summary>
        public String getBackgroundLinhaCalendarioColor
        {
            get
            {
                return Theme.Equals((int)ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark) ? DarkBackgroundColorLinha : GreyColorForCalendar;
            }
        }

        /// <summary>
        /// When no branch is passed, it uses the logged-in session's branch from
        /// `Login.get.Filial`. Only the permission group is consulted, not the obsolete
        /// per-employee lists. A group-level superuser flag or all-branches flag skips the list
        /// check in both modes.
        /// </summary>
        public void checkFilial(Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators.PermissaoAcessoFilial permissao, Filial filial = null)
        {
            filial = filial == null ? Login.get.Filial : filial;
            // Entering a branch needs an entry for that branch code that is not report-only and
            // whose `Status` is not -1. Report access accepts report-only entries too. For
            // example, a single report-only entry for branch 2 makes an `Acessar` check on branch
            // 2 throw, while the report check passes.
            if (permissao == Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators.PermissaoAcessoFilial.Acessar)
            {
                if (!Permissao_Grupo.Superusuario && 
                    !Permissao_Grupo.Acessa_Todas_Filiais && 
                    !Permissao_Grupo.Filiais.Where(i => i.Filial__Codigo == filial.Codigo && !i.Apenas_Relatorio && !i.Status.Equals(-1)).Any())
                    throw new ExceptionFP("Funcionário não tem permissão para entrar nessa filial");
            }
            else
            {/*relatorio*/
                if (!Permissao_Grupo.Superusuario && 
                    !Permissao_Grupo.Acessa_Todas_Filiais && 
                    !Permissao_Grupo.Filiais.Where(i => i.Filial__Codigo == filial.Codigo && !i.Status.Equals(-1)).Any())
                    throw new ExceptionFP("Funcionário não tem permissão para relatórios desta filial");
            }
        }

        public String getSejaBemVindo()
        {
            return "Seja bem-vindo, " + Apelido + "!";
        }

        public String getCodigoOrIde()
        {
            // A code of 0 falls back to the GUID text, so a record without a numeric code still
            // yields an identifier.
            return Codigo.isZero() ? Ide.ToString() : Codigo.ToString();
        }

        /// <summary>
        /// Defaults worth knowing: `Liberado`, `Vendedor` and the obsolete `Acessa_Todas_Filiais`
        /// start true, `Linhas` starts at 50, and the theme starts as `Light`. `DataAlteracao` gets
        /// a fixed sentinel date, while the birth and licence dates use
        /// `Tool.getDefaultDateTime()`.
        /// </summary>
        public Funcionario ()
        {
            Ide = System.Guid.Empty;
            Codigo = 0;
            Nome = String.Empty;
            Apelido = String.Empty;
            Endereco = String.Empty;
            Num = String.Empty;
            Comp = String.Empty;
            Bairro = String.Empty;
            Cidade = String.Empty;
            UF = String.Empty;
            CEP = String.Empty;
            CPF = String.Empty;
            RG = String.Empty;
            Telefone = String.Empty;
            Cargo = String.Empty;
            Liberado = true;
            Vendedor = true;
            Tecnico = false;
            Inativo = false;
            ComissaoVenda = 0;
            ComissaoServico = 0;
            DescontoMaximo = 0;
            AutorizaDesconto = false;
            CaixaPadrao = new Caixa();
            DataAlteracao = new DateTime(1900, 1, 1);
            // `Veiculo` is created before `Veiculo__Ide` is assigned. The setter would create one
            // anyway, but this keeps the order explicit.
            Veiculo = new Veiculo();
            Veiculo__Ide = Guid.Empty;
            Entregador = false;
            NumeroEntregas = 0;
            Id = 0;
            Permissao_Grupo = new Permissao_Grupo();
            Status = 0;
            Linhas = 50;
            Theme = (Int32)Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Light;
            DefaultShortcutData = (int)Entity.Enumerators.AtalhoData.Hoje;
            Senha = String.Empty;
            ExibirAgendaInicial = false;
            TemplateDigital = String.Empty;
            IdMercos = 0;
            UserMercos = String.Empty;
            Nascimento = Tool.getDefaultDateTime();
            Sexo = (int)Util.Enumerators.Sexo.None;
            Pis = String.Empty;
            TituloEleitor = String.Empty;
            Cnh = String.Empty;
            CnhCategoria = String.Empty;
            CnhValidade = Tool.getDefaultDateTime();
            Ctps = String.Empty;
            CtpsSerie = String.Empty;
            CtpsUf = String.Empty;
            Email = String.Empty;
            FormaPagamentoSalario = Funcionario.FormaPagamentoFuncionario.None.toInt();
            BancoSalario = String.Empty;
            TipoContaSalario = Funcionario.TipoContaFuncionario.None.toInt();
            AgenciaSalario = String.Empty;
            ContaSalario = String.Empty;
            CartaoPonto = String.Empty;
            FuncionarioFuncao = new FuncionarioFuncao();
            FuncionarioSetor = new FuncionarioSetor();
            JornadaTrabalho = new JornadaTrabalho();
            PrivateTokenGalnoVia = Guid.Empty;
            SaveWeb = false;
            Foto = new Foto();
            ComissaoServicoVendedor2 = default(decimal);;
            ComissaoVendaVendedor2 = default(decimal);
            Vendedor2Preferencial__Ide = Guid.Empty;
            // `Setor` must be set here because `Setor__Ide` reads it without a null check.
            Setor = new Setor();
            Superusuario = false;
            Permissoes = new List<FuncionarioPermissao>();
            Acessa_Todas_Filiais = true;
            PermissaoFilial = new List<Funcionario_Filial>();
            PermissaoOperacao = new List<Funcionario_Operacao>();
        }

        /// <summary>
        /// Reads and writes the id on the same `CaixaPadrao` object whose code `Caixa_Padrao`
        /// exposes.
        /// </summary>
        public Guid Caixa__Ide
        {
            get { return CaixaPadrao.Ide; }
            set { CaixaPadrao.Ide = value; }
        }

        public Guid Setor__Ide
        {
            get { return Setor.Ide; }
            set { Setor.Ide = value; }
        }

        public Setor Setor { get; set; }
    }
}
