/*
 * Product search filter whose many nullable bool flags each hold true, false or null. The
 * constructor and resetBuscaDefault set a base state. Each configBusca method resets first and
 * then sets one or a few flags for a specific kind of search. IsFilterMatriz, TabelaPrecoIde and
 * GridDefault are set by the constructor and never touched by resetBuscaDefault, so they survive a
 * reset.
 */
using Entity.Configs;
using Entity.Enumerators.ConfiguracaoEnumerators;
using System;
using System.Collections.Generic;
using Util;
using Util.Collections;

namespace Entity.Parameter
{
    public class SuperBuscaProdutoParameter
    {
        public Produto.TIPO TipoProduto { get; set; }
        public bool? Insumo { get; set; }
        public bool? Inativo { get; set; }
        public bool? Bloqueado { get; set; }
        public bool? ProdutoFracionado { get; set; }
        public bool? ExportarBalanca { get; set; }
        public bool? ProdutoFabricado { get; set; }
        public bool? Desagregado { get; set; }
        public bool? Adicional { get; set; }
        public bool? Kit { get; set; }
        public bool? Couvert { get; set; }
        public bool? ImpressaoIndividual { get; set; }
        public bool? ControlaEstoque { get; set; }
        public bool? PreCadastro { get; set; }
        public int IdMercos { get; set; }
        public ClasseImposto ClasseImposto { get; set; }
        public UnidadeMedida UnidadeVenda { get; set; }
        public Classificacao_Mercadologica ClassificacaoMercadologica { get; set; }
        public List<int> ClassesSelecionadasParaFiltro { get; set; }
        public List<int> SubclassesSelecionadasParaFiltro { get; set; }
        public List<int> GruposSelecionadasParaFiltro { get; set; }
        public List<int> FamiliasSelecionadasParaFiltro { get; set; }
        public List<Guid> MarcasSelecionadasParaFiltro { get; set; }
        public ProdutoPromocao.TIPO TipoPromocao { get; set; }
        public ProdutoImendes.StatusSinconizacaoImendes StatusSinconizacaoImendes { get; set; }
        public int IdImendes { get; set; }
        public int MotivoDevolucaoImendes { get; set; }
        public DateRangeVr DataCadastro { get; set; }
        public List<int> FiliaisCydaroFiltro { get; set; }
        public Guid TabelaPrecoIde { get; set; }
        public bool GridDefault { get; set; }
        public string Ncm { get; set; }
        public Cest Cest { get; set; }
        public Guid Fornecedor__Ide { get; set; }
        public string NaturezaPisCofins { get; set; }
        public Area_Impressao AreaImpressao { get; set; }
        /// <summary>The head-office (matriz) filter choice the kit register passes (false); no search reads it yet.</summary>
        public bool IsFilterMatriz { get; set; }

        #region Construtores

        /// <summary>
        /// With no arguments, Insumo, Inativo, Bloqueado and Couvert start false and IsFilterMatriz
        /// starts true. The other nullable flags, the five selection lists, ClasseImposto,
        /// UnidadeVenda, ClassificacaoMercadologica, DataCadastro and Ncm are not set here and stay
        /// null.
        /// </summary>
        public SuperBuscaProdutoParameter(bool? insumo = false, bool? inativo = false, bool? bloqueado = false, bool? couvert = false, bool isFilterMatriz = true)
        {
            IsFilterMatriz = isFilterMatriz;
            Insumo = insumo;
            Inativo = inativo;
            Bloqueado = bloqueado;
            Couvert = couvert;
            TipoProduto = Produto.TIPO.NONE;
            TipoPromocao = ProdutoPromocao.TIPO.NONE;
            StatusSinconizacaoImendes = ProdutoImendes.StatusSinconizacaoImendes.TODOS;
            // FiliaisCydaroFiltro starts as a one-element list holding 0, the same value
            // resetBuscaDefault restores.
            FiliaisCydaroFiltro = new List<int>() { 0 };
            Cest                    = new Cest();
            Fornecedor__Ide         = Guid.Empty;
            NaturezaPisCofins       = string.Empty;
            AreaImpressao           = new Area_Impressao();
            TabelaPrecoIde          = Guid.Empty;
            GridDefault             = true;
        }

        #endregion

        #region Métodos auxiliares

        /// <summary>
        /// Returns every filter it touches to the base state: the four constructor flags to false,
        /// the other flags and the selection lists to null, and the numeric ids to 0 or Guid.Empty.
        /// It also creates fresh DateRangeVr, Cest and Area_Impressao instances. Unlike a freshly
        /// built object, a reset one has a non-null DataCadastro range and an empty Ncm string.
        /// </summary>
        public void resetBuscaDefault()
        {
            TipoProduto = Produto.TIPO.NONE;
            Insumo = new bool?(false);
            Inativo = new bool?(false);
            Bloqueado = new bool?(false);
            Couvert = new bool?(false);
            ProdutoFracionado = null;
            ExportarBalanca = null;
            ProdutoFabricado = null;
            Desagregado = null;
            Adicional = null;
            Kit = null;
            ImpressaoIndividual = null;
            IdMercos = 0;
            ClasseImposto = null;
            ClassesSelecionadasParaFiltro = null;
            SubclassesSelecionadasParaFiltro = null;
            GruposSelecionadasParaFiltro = null;
            FamiliasSelecionadasParaFiltro = null;
            MarcasSelecionadasParaFiltro = null;
            ClassificacaoMercadologica = null;
            UnidadeVenda = null;
            TipoPromocao = ProdutoPromocao.TIPO.NONE;
            StatusSinconizacaoImendes = ProdutoImendes.StatusSinconizacaoImendes.TODOS;
            IdImendes = 0;
            MotivoDevolucaoImendes = 0;
            DataCadastro = new DateRangeVr();
            FiliaisCydaroFiltro = new List<int>() { 0 };
            Ncm = string.Empty;
            Cest = new Cest();
            PreCadastro = null;
            ControlaEstoque = null;
            Fornecedor__Ide = Guid.Empty;
            NaturezaPisCofins = string.Empty;
            AreaImpressao = new Area_Impressao();
        }

        /// <summary>
        /// Calls resetBuscaDefault first so earlier filters are cleared; reversing the two steps
        /// would let the reset put Desagregado back to null. The other configBusca methods follow
        /// the same order.
        /// </summary>
        public void configBuscaDesagregado()
        {
            resetBuscaDefault();
            this.Desagregado = new bool?(true);
        }

        public void configBuscaFabricado()
        {
            resetBuscaDefault();
            this.ProdutoFabricado = new bool?(true);
        }

        /// <summary>
        /// The reset leaves Insumo false; setting it to null here is the only change, so Insumo
        /// holds neither true nor false.
        /// </summary>
        public void configBuscaInlcuirInsumo()
        {
            //só incluir insumo para busca
            resetBuscaDefault();
            this.Insumo = null;
        }

        /// <summary>
        /// Like configBuscaInlcuirInsumo for Insumo, but it also sets ProdutoFabricado and
        /// Desagregado to false instead of the reset's null.
        /// </summary>
        public void configBuscaComInsumoSemFabricadoDesagregado()
        {
            //insumo mas sem produto fabricado e desagregado
            resetBuscaDefault();
            this.ProdutoFabricado = new bool?(false);
            this.Desagregado = new bool?(false);
            this.Insumo = null;

        }

        /// <summary>
        /// Kit becomes true, while Insumo, Inativo, Bloqueado and Couvert stay false from the
        /// reset.
        /// </summary>
        public void configBuscaKit()
        {
            resetBuscaDefault();
            this.Kit = new bool?(true);
        }

        #endregion
    }//End class
}//End namespace
