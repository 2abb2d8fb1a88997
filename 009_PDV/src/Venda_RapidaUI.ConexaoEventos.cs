/*
 * Declares the shortcut and view enums of the Venda_RapidaUI control and connects its layout
 * controls to their event handlers. conectarEventosLayout dereferences the named XAML controls, so
 * it must run after they exist. It subscribes with +=, so each call adds another subscription to
 * every event and should happen once per control.
 */
using System;
using System.Windows.Controls;

namespace PDV
{
    /// <summary>
    /// Interação lógica para Venda_Rapida.xam
    /// </summary>
    public partial class Venda_RapidaUI : UserControl, IDisposable
    {
        /// <summary>
        /// Each shortcut action is paired with a key sequence in its Description attribute. "--"
        /// and "++" are two-character sequences that begin with the single-character sequences "-"
        /// and "+".
        /// </summary>
        private enum ATALHO_PDV
        {
            [System.ComponentModel.Description("--")]
            ATIVA_MODO_TROCA = 0,

            [System.ComponentModel.Description("-")]
            REMOVE_FINANCEIRO = 1,

            [System.ComponentModel.Description("*")]
            FOCO_QTDE = 2,

            [System.ComponentModel.Description("+")]
            BUSCA_COMANDA = 3,

            [System.ComponentModel.Description("/")]
            BuscaCodigoCancelamento = 4,

            [System.ComponentModel.Description("++")]
            TrocaRapidaCliente = 5
        }

        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no view.
        /// </summary>
        public enum VISUALIZACAO
        {
            Produto = 1,
            Mesa = 2,
            ComandasAssociadas = 3
        }

        private void conectarEventosLayout()
        {
            KeyUp += UserControl_KeyUp;
            Loaded += UserControl_Loaded;

            // WPF raises PreviewKeyDown before KeyDown, so txtEan_PreviewKeyDown sees each key
            // first. This includes keys that the text box consumes itself.
            txtEan.KeyDown += txtEan_KeyDown;
            txtEan.PreviewKeyDown += txtEan_PreviewKeyDown;
            txtQtd.KeyDown += txtQtd_KeyDown;
            txtPrecoUnit.KeyDown += txtPrecoUnit_KeyDown;

            // Mouse release and touch release each have their own handler, so the image responds
            // to both kinds of input.
            imgImagem.MouseUp += imgImagem_MouseUp;
            imgImagem.TouchUp += imgImagem_TouchUp;

            btnReceberAutoatendimento.Click += btnReceberAutoatendimento_Click;
            btnAdicionarMaisComandaAutoatendimento.Click += btnAdicionarMaisComandaAutoatendimento_Click;
            btnAjudaAutoatendimento.Click += btnAjudaAutoatendimento_Click;

            btnFuncaoF9.Click += btnFuncaoF9_Click;
            btnFuncaoF10.Click += btnFuncaoF10_Click;
            btnFuncaoF6.Click += btnFuncaoF6_Click;
            btnFuncaoF11.Click += btnFuncaoF11_Click;
            btnFuncaoF7.Click += btnFuncaoF7_Click;
            btnFuncaoF4.Click += btnFuncaoF4_Click;
            btnFuncaoF8.Click += btnFuncaoF8_Click;
            btnFuncaoF12.Click += btnFuncaoF12_Click;

            imgContato.MouseDoubleClick += imgContato_MouseDoubleClick;

            tableViewProdutos.KeyDown += tableViewProdutos_KeyDown;
            tableViewProdutos.RowDoubleClick += tableViewProdutos_RowDoubleClick;

            tableViewMesas.KeyDown += tableViewMesas_KeyDown;
            tableViewMesas.RowDoubleClick += tableViewMesas_RowDoubleClick;

            // Unlike the product and table grids, which use KeyDown, the associated-comandas grid
            // listens on PreviewKeyDown, so its handler runs before the grid processes the key.
            tableViewComandasAssociadas.PreviewKeyDown += tableViewComandasAssociadas_PreviewKeyDown;
            tableViewComandasAssociadas.RowDoubleClick += tableViewComandasAssociadas_RowDoubleClick;

            // PreviewMouseDown fires on the press itself, before any Click that would only follow
            // a release.
            btnGridExceptionOk.PreviewMouseDown += btnGridExceptionOk_PreviewMouseDown;
        }
    }
}
