/*
 * Lets the user pick one Operacao by typing its code, pressing Down or clicking search to open a
 * search dialog, or creating one in an add dialog. Every path stores the result in the operacao
 * field and then calls fillOperacao, which writes the code and name into the text box and label.
 * The search dialog and the typed-code lookup are both filtered by tipoEntradaSaida and the
 * optional tipoOperacaoForSeach. On Loaded the control captures its host window, and every caught
 * exception is sent to that window's "setStatus" member. Loaded also checks that tipoEntradaSaida
 * is ENTRADA or SAIDA.
 */
using BLL;
using DevExpress.Xpf.Editors;
using MibeVio.Configuracoes.OperacaoUIs;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Configuracoes.Components
{
    public partial class OperacaoComponent : UserControl
    {
		/// <summary>
		/// Current selection, read by fillOperacao, so any code that replaces it must redraw
		/// afterward.
		/// </summary>
		private Operacao operacao;
		/// <summary>
		/// Host window captured in UserControl_Loaded; every catch block sends its message to this
		/// window's "setStatus".
		/// </summary>
		private Window owner;

		public OperacaoComponent()
        {
			InitializeComponent();
            // Goes through the property setter so the text box and label are filled as soon as the
            // control is built.
            Operacao = new Operacao();
		}

        #region Propriedades
        /// <summary>
        /// Required filter: validRequiredProperties rejects any value other than ENTRADA or SAIDA.
        /// The search dialog receives its description text, while OperacaoBLL.get receives the enum
        /// value itself.
        /// </summary>
        public OperacaoTipoEntradaSaidaEnumerator tipoEntradaSaida { get; set; }
        /// <summary>
        /// Optional filter: when it is null, both the search dialog and the lookup receive an empty
        /// string in place of a description.
        /// </summary>
        public Operacao.TIPO? tipoOperacaoForSeach { get; set; }
        public static readonly DependencyProperty buttonEditWidthProperty =
            DependencyProperty.Register("buttonEditWidth",
                typeof(double),
                typeof(OperacaoComponent),
                new FrameworkPropertyMetadata(0.00));
        public double buttonEditWidth
        {
            get { return (double)GetValue(buttonEditWidthProperty); }
            set { SetValue(buttonEditWidthProperty, value); }
        }

        public static readonly DependencyProperty addButtonVisibilityProperty =
            DependencyProperty.Register("addButtonVisibility",
                typeof(Visibility),
                typeof(OperacaoComponent),
                new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// Defaults to Collapsed, so the add button stays hidden unless the host sets it.
        /// </summary>
        public Visibility addButtonVisibility
        {
            get { return (Visibility)GetValue(addButtonVisibilityProperty); }
            set { SetValue(addButtonVisibilityProperty, value); }
        }

        public Operacao Operacao
        {
            get { return operacao; }
            set { operacao = value; fillOperacao(); }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// start_filtro is the text already typed. The dialog's selectedObject is taken whenever
        /// the dialog closes, with no check on how it was closed.
        /// </summary>
        private void callSearchOperacao(string start_filtro)
        {
            try
            {
                using (OperacaoSearchUI form = new OperacaoSearchUI(start_filtro, tipoEntradaSaida.toStringDescription(), !tipoOperacaoForSeach.HasValue ? string.Empty : tipoOperacaoForSeach.toStringDescription()))
                {
                    form.ShowDialog();
                    operacao = form.selectedObject;
                    fillOperacao();
                }
            }
            catch (System.Exception ex)
            {
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }

        }

        /// <summary>
        /// The new Operacao is taken only when the dialog returns true, so cancelling keeps the
        /// current selection.
        /// </summary>
        private void callAddOperacao()
        {
            try
            {
                using (OperacaoUI form = new OperacaoUI())
                {
                    if (form.ShowDialog().Value)
                        Operacao = form.selObject;
                }
            }
            catch (System.Exception ex)
            {
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// A zero code shows as an empty box: Codigo 0 gives "", Codigo 12 gives "12".
        /// </summary>
        public void fillOperacao()
        {
            txtOperacao.Text = operacao.Codigo.isZero() ? string.Empty : operacao.Codigo.ToString();
            lblOperacao__Nome.Label = operacao.Nome;
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Evento executado no carregamento da página.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Captured before validation so that a validation failure can be reported to the
            // window.
            owner = Window.GetWindow(this);

            validRequiredProperties(sender, e);

        }

        /// <summary>
        /// Verifica se as propriedades obrigatórias estão consistentes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void validRequiredProperties(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    // Any other value, including the enum's default if it is neither, raises
                    // ExceptionFP. Design mode skips this check.
                    if (!tipoEntradaSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.ENTRADA) && !tipoEntradaSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.SAIDA))
                        throw new ExceptionFP("A propriedade tipoEntradaSaida é obrigatória!");
                }
            }
            catch (System.Exception ex)
            {
                // Marks the Loaded event handled after reporting the failure.
                e.Handled = true;
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperacao(txtOperacao.Text);
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            callAddOperacao();
        }

        private void TxtOperacao_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchOperacao(txtOperacao.Text);
        }

        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {

                // The typed text is read as an int and looked up with the same filters the search
                // dialog uses.
                operacao = OperacaoBLL.get(txtOperacao.getIntValue(), tipoEntradaSaida, !tipoOperacaoForSeach.HasValue ? string.Empty : tipoOperacaoForSeach.toStringDescription());
                fillOperacao();
            }
            catch (System.Exception ex)
            {
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }

        #endregion
    }
}
