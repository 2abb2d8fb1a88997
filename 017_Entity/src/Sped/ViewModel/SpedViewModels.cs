/*
 * Flat view models carry operation, country, production and product data for SPED and Sintegra
 * output, and their constructors fill strings with empty text, Guids with Guid.Empty and dates
 * with Tool.getDefaultDateTime. Their classification helpers compare string fields with enumerator
 * text, so stored values must match that text exactly. ProducaoSpedViewModel narrows its item list
 * through each item's isInsumo and Status. ProdutoSpedViewModel derives the name, code and EAN
 * used in output from its Tipo and SelectedGrade.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Util;
using Util.Extensions;
using Util.Enumerators;

using Entity;

using static Entity.ProducaoProduto;
using Entity.Enumerators.EstoqueEnumerators;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

namespace Entity.Sped.ViewModel
{
    #region B_Operacao

    /// <summary>
    /// Holds an operation's kind (Tipo) and its entry/exit direction (EntradaSaida) as text, which
    /// the is* helpers test.
    /// </summary>
    public class OperacaoSpedViewModel
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public string Tipo { get; set; }
        public string EntradaSaida { get; set; }
        public string ObsNFCe { get; set; }
        public string ObsFiscais { get; set; }

        public OperacaoSpedViewModel()
        {
            Codigo = 0;
            Nome = string.Empty;
            Tipo = string.Empty;
            EntradaSaida = string.Empty;
            ObsNFCe = string.Empty;
            ObsFiscais = string.Empty;
        }

        /// <summary>
        /// Exact, case-sensitive match against the enumerator's toString text; a new instance has
        /// empty EntradaSaida, so neither isSaida nor isEntrada is true until it is set.
        /// </summary>
        public bool isSaida() => EntradaSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.Saida.toString());

        public bool isEntrada() => EntradaSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.Entrada.toString());

        /// <summary>
        /// Unlike the direction checks, this compares against the description text of
        /// Operacao.TIPO.DEVOLUCAO_CLIENTE, so Tipo must hold the description form.
        /// </summary>
        public bool isDevolucaoCliente() => Tipo.Equals(Operacao.TIPO.DEVOLUCAO_CLIENTE.toStringDescription());
    }

    #endregion

    #region D_Pais

    public class PaisSpedViewModel
    {
        public const string getCodigoBrasil = "1058";

        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public string Codigo__Pais { get; set; }

        public PaisSpedViewModel()
        {
            Ide = Guid.Empty;
            Codigo = 0;
            Codigo__Pais = string.Empty;
        }

        /// <summary>
        /// Copies Ide, Codigo and Codigo__Pais from the entity; a null pais throws
        /// NullReferenceException.
        /// </summary>
        public PaisSpedViewModel(Pais pais)
        {
            Ide = pais.Ide;
            Codigo = pais.Codigo;
            Codigo__Pais = pais.Codigo__Pais;
        }
    }

    #endregion

    #region E_Producao

    /// <summary>
    /// One line of a production: its Tipo and Status decide whether
    /// ProducaoSpedViewModel.InsumoOnly includes it.
    /// </summary>
    public class ProducaoProdutoSpedViewModel
    {
        public Guid Ide { get; set; }
        public Guid Producao__Ide { get; set; }
        public string ProducaoProduto__Codigo { get; set; }
        public string Tipo { get; set; }
        public decimal Qtde { get; set; }

        public int Status { get; set; }

        public ProducaoProdutoSpedViewModel()
        {
            Ide = Guid.Empty;
            Producao__Ide = Guid.Empty;
            ProducaoProduto__Codigo = string.Empty;
            Tipo = string.Empty;
            Qtde = decimal.Zero;
            // Status is kept as the int form of Registro.Status, which InsumoOnly tests with
            // isNotApagado.
            Status = Registro.Status.Ativo.toInt();

            Produto = new ProdutoSpedViewModel();
        }

        /// <summary>
        /// TIPO here resolves to ProducaoProduto.TIPO through the using static import; the empty
        /// default Tipo never matches, so a new item is not an insumo.
        /// </summary>
        public bool isInsumo() => Tipo.Equals(TIPO.INSUMO.toStringDescription());

        public ProdutoSpedViewModel Produto { get; set; }
    }

    public class ProducaoSpedViewModel
    {
        public Guid Ide { get; set; }
        public int Sequencia { get; set; }
        public decimal Qtde { get; set; }
        public DateTime DataProducao { get; set; }
        public Boolean Efetivado { get; set; }
        public DateTime EfetivadoData { get; set; }
        public decimal QtdeProduzida { get; set; }

        public ProducaoSpedViewModel()
        {
            Ide = Guid.Empty;
            Sequencia = 0;
            Qtde = decimal.Zero;
            DataProducao = Tool.getDefaultDateTime();
            Efetivado = false;
            EfetivadoData = Tool.getDefaultDateTime();
            QtdeProduzida = decimal.Zero;

            ProducaoProduto = new List<ProducaoProdutoSpedViewModel>();

            Produto = new ProdutoSpedViewModel();
        }

        public List<ProducaoProdutoSpedViewModel> ProducaoProduto { get; set; }

        public ProdutoSpedViewModel Produto { get; set; }

        /// <summary>
        /// Builds a new list on every read, so adding to or removing from the result leaves
        /// ProducaoProduto unchanged, though the items themselves are shared.
        /// </summary>
        public List<ProducaoProdutoSpedViewModel> InsumoOnly => ProducaoProduto.Where(i => i.isInsumo() && i.Status.isNotApagado()).ToList();
    }

    #endregion

    #region P_Produto

    public class ProdutoComposicaoSpedViewModel
    {
        public Guid Ide { get; set; }
        public bool BaixarEstoque { get; set; } // Baixar Estoque da Composicao ?
        /// <summary>ProdutoComposicao.TIPO_BAIXA: its inputs per unit of the product, or once.</summary>
        public int TipoBaixaComposicao { get; set; }

        /// <summary>
        /// TipoBaixaComposicao is not set here and stays at the int default 0.
        /// </summary>
        public ProdutoComposicaoSpedViewModel()
        {
            Ide = Guid.Empty;
            BaixarEstoque = false;
        }
    }

    public class ProdutoGradeSpedViewModel
    {
        public Guid Ide { get; set; }
        public string Codigo { get; set; }
        public string CodigoEan { get; set; } // GTIN_gradePrincipal

        public ProdutoGradeSpedViewModel()
        {
            Ide = Guid.Empty;
            Codigo = string.Empty;
            CodigoEan = string.Empty;

            Tamanho = new TamanhoSpedViewModel();
            Cor = new CorSpedViewModel();
        }

        public TamanhoSpedViewModel Tamanho { get; set; }

        public CorSpedViewModel Cor { get; set; }
    }

    /// <summary>
    /// Product data for fiscal output; the get* members choose between the product's own values and
    /// those of SelectedGrade.
    /// </summary>
    public class ProdutoSpedViewModel
    {
        #region Public Static

        /// <summary>
        /// Text returned by getCodigo_EAN__NF when neither the grade nor the product has an EAN.
        /// </summary>
        public const string SemGTIN = "SEM GTIN";

        #endregion

        public Guid Ide { get; set; }
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public string Tipo { get; set; }
        public decimal Custo1 { get; set; }
        public string CodigoEan { get; set; } // GTIN_gradePrincipal
        public string Ncm { get; set; }

        /// <summary>
        /// Proxies ClasseImposto.Ide, creating an empty ClasseImposto first when it is null, so
        /// reads and writes never dereference null.
        /// </summary>
        public Guid ClasseImposto__Ide
        {
            get
            {
                if (ClasseImposto == null)
                    ClasseImposto = new ClasseImpostoSpedViewModel();

                return ClasseImposto.Ide;
            }
            set
            {
                if (ClasseImposto == null)
                    ClasseImposto = new ClasseImpostoSpedViewModel();

                ClasseImposto.Ide = value;
            }
        }

        public decimal Fator { get; set; }

        public int ProdutoEspecifico { get; set; }

        public int TipoMercadoria { get; set; }

        public string CProdANP { get; set; } // CodigoNaturezaProduto

        /// <summary>
        /// Same lazy proxy as ClasseImposto__Ide, over FatorUnidade.
        /// </summary>
        public Guid FatorUnidade__Ide
        {
            get
            {
                if (FatorUnidade == null)
                    FatorUnidade = new UnidadeMedidaSpedViewModel();

                return FatorUnidade.Ide;
            }
            set
            {
                if (FatorUnidade == null)
                    FatorUnidade = new UnidadeMedidaSpedViewModel();

                FatorUnidade.Ide = value;
            }
        }

        public int OrigemMercadoria { get; set; }

        public Boolean Fabricado { get; set; }

        public decimal PercentualBiodiesel { get; set; } // PercentualGLP

        public string BeneficioUf { get; set; }

        /// <summary>
        /// The assignment to ClasseImposto__Ide creates a ClasseImposto that the later
        /// ClasseImposto assignment replaces with a fresh instance; all nested objects are created
        /// here so the get* members find them.
        /// </summary>
        public ProdutoSpedViewModel()
        {
            Ide = Guid.Empty;
            Codigo = string.Empty;
            Nome = string.Empty;
            Tipo = Produto.TIPO.NORMAL.toStringDescription();
            Custo1 = decimal.Zero;
            CodigoEan = string.Empty;
            Ncm = string.Empty;
            ClasseImposto__Ide = Guid.Empty;
            Fator = 0.00m;
            ProdutoEspecifico = 0;
            TipoMercadoria = TipoMercadoriaProduto.MercadoriaRevenda.toInt();
            CProdANP = string.Empty;
            OrigemMercadoria = 0;
            Fabricado = false;
            EstoqueAtual = decimal.Zero;
            EstoqueAtualBlocoK = decimal.Zero;

            Unidade = new UnidadeMedidaSpedViewModel();
            ClasseImposto = new ClasseImpostoSpedViewModel();
            SelectedGrade = new ProdutoGradeSpedViewModel();
            FatorUnidade = new UnidadeMedidaSpedViewModel();
            CestObj = new CestSpedViewModel();

            PercentualBiodiesel = decimal.Zero; //PercentualGLP

            BeneficioUf = string.Empty;
        }

        public decimal EstoqueAtual { get; set; }

        public decimal EstoqueAtualBlocoK { get; set; }

        public UnidadeMedidaSpedViewModel Unidade { get; set; }

        public ClasseImpostoSpedViewModel ClasseImposto { get; set; }

        public UnidadeMedidaSpedViewModel FatorUnidade { get; set; }

        public CestSpedViewModel CestObj { get; set; }

        public ProdutoGradeSpedViewModel SelectedGrade { get; set; }

        public string getNome => getNomeWithGrade(Nome);

        /// <summary>
        /// Appends size and colour only for grade products with a SelectedGrade; e.g. "Camisa" with
        /// Tamanho "M" and Cor "Azul" gives "Camisa M Azul". Other products get nomeBase back
        /// unchanged.
        /// </summary>
        public string getNomeWithGrade(string nomeBase)
        {
            if (isGrade() && SelectedGrade != null)
            {
                if (SelectedGrade.Tamanho != null)
                    nomeBase += " " + SelectedGrade.Tamanho.Nome;

                if (SelectedGrade.Cor != null)
                    nomeBase += " " + SelectedGrade.Cor.Nome;

                return nomeBase;
            }
            else
                return nomeBase;
        }

        /// <summary>
        /// Order of choice: a grade product's non-empty grade EAN, then the product's own
        /// CodigoEan, then SemGTIN when that is empty.
        /// </summary>
        public string getCodigo_EAN__NF 
        {
            get
            {
                return (isGrade() && SelectedGrade.CodigoEan.isNotEmpty()) 
                     ? SelectedGrade.CodigoEan 
                     : CodigoEan.isEmpty() ? SemGTIN : CodigoEan;
            }
        }

        /// <summary>
        /// Matches the description text of Produto.TIPO.GRADE; the constructor's NORMAL default
        /// makes this false for new instances.
        /// </summary>
        public bool isGrade() => Tipo.Equals(Produto.TIPO.GRADE.toStringDescription());

        /// <summary>
        /// The grade code is used only when the grade is fully loaded, meaning SelectedGrade,
        /// Tamanho and Cor are present and SelectedGrade.Ide is non-empty. The constructor's
        /// SelectedGrade has Guid.Empty, so a new grade product still returns Codigo.
        /// </summary>
        public string getCodigo
        {
            get
            {
                if (isGrade() && SelectedGrade != null && SelectedGrade.Tamanho != null &&
                    SelectedGrade.Cor != null && SelectedGrade.Ide.isNotEmpty())
                    return SelectedGrade.Codigo;
                else
                    return Codigo;
            }
            // The empty private setter discards any assignment made inside the class.
            private set { }
        }

        public string getCodigoForSintegra
        {
            get
            {
                // `SelectedGrade?.Codigo.isEmpty() != false` is true when SelectedGrade is null
                // (null != false) or its Codigo is empty. In that case a non-empty CodigoEan wins;
                // e.g. grade code "" and EAN "E1" give "E1", while grade code "A1" falls through
                // to getCodigo.
                return (SelectedGrade?.Codigo.isEmpty() != false && CodigoEan.isNotEmpty()) ? CodigoEan : getCodigo;
            }
        }
    }

    public class TamanhoSpedViewModel
    {
        public string Nome { get; set; }

        public TamanhoSpedViewModel()
        {
            Nome = string.Empty;
        }
    }

    public class UnidadeMedidaSpedViewModel
    {
        public Guid Ide { get; set; }
        public string Codigo { get; set; }
        public string Nome { get; set; }

        public UnidadeMedidaSpedViewModel()
        {
            Ide = Guid.Empty;
            Codigo = string.Empty;
            Nome = string.Empty;
        }
    }

    #endregion
}
