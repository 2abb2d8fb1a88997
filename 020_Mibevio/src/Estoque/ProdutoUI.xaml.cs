/*
 * Holds the state of a product ribbon window: the product entity it works on, one field per
 * related entity the form can hold (classification, tax class, units, branch, supplier, related
 * product and others), two configuration objects and a start/end date pair for the movement
 * history.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Utils;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using UserControl = System.Windows.Controls.UserControl;

namespace MibeVio.Estoque
{
    public partial class ProdutoUI : DXRibbonWindow, IDisposable, INotifyPropertyChanged
    {
        #region Variáveis
        /// <summary>
        /// Public, so code outside the window can read or swap the product it works on.
        /// </summary>
        public Entity.Produto obj;
        Entity.Classe selClasse;
        Entity.Subclasse selSubclasse;
        Entity.Grupo selGrupo;
        Entity.Familia selFamilia;
        Entity.Marca marca;
        Entity.ClasseImposto selClasseImposto;
        Entity.Cest selCEST;
        /// <summary>
        /// Public like obj, unlike the other selection fields.
        /// </summary>
        public Entity.ProdutoPreco selProduto_Preco;
        Entity.Classificacao_Mercadologica selClassificacao_Mercadologica;
        Entity.Classificacao_Mercadologica selCombinado_Classificacao;
        Entity.UnidadeMedida selUnidade;
        Entity.UnidadeMedida selUnidadeFator;
        Entity.UnidadeMedida selUnidadeTributavel;
        Entity.Filial selFilial;
        Entity.Cli_For selFornecedor;
        Entity.Area_Impressao selArea_Impressao;
        Entity.Produto selProdutoRelacionado;
        Entity.Configs.ProdutoConfig config;
        Entity.Configs.MovimentoConfig configHistorico;
        /// <summary>
        /// As DateTime structs, these two hold DateTime.MinValue until assigned, never null.
        /// </summary>
        DateTime dataINMovimento;
        DateTime dataFNMovimento;
        #endregion
    }
}
