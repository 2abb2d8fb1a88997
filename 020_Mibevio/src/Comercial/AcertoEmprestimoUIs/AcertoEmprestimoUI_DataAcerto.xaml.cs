/*
 * Lets the user pick the settlement date of a loan movement and writes it straight into the given
 * Movimento and its entry/exit products. Both constructors validate the movement, store it and run
 * InitializeWindow, which rejects movements that are not loans before fillForm preloads any date
 * already set. Confirming checks the date and copies it over; on any error the message goes to the
 * status bar and the window stays open.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Entity;
using System;
using System.Windows;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial.AcertoEmprestimoUIs
{
    /// <summary>
    /// Interaction logic for AcertoEmprestimoUI_DataAcerto.xaml
    /// </summary>
    public partial class AcertoEmprestimoUI_DataAcerto : ThemedWindow
    {
        #region Declarations

        public Movimento selObject;
        /// <summary>
        /// Extra operation that can satisfy the loan check when the movement's own operation is not
        /// a loan; the one-argument constructor leaves it as a new Operacao.
        /// </summary>
        private Operacao operacao = new Operacao();

        #endregion

        public AcertoEmprestimoUI_DataAcerto(Movimento mov)
        {
            BLL.MovimentoBLL.isValidOperacoesBridge(mov, false);
            selObject = mov;

            InitializeWindow();
        }

        public AcertoEmprestimoUI_DataAcerto(Movimento mov, Operacao operacao)
        {
            BLL.MovimentoBLL.isValidOperacoesBridge(mov, false);
            selObject = mov;
            this.operacao = operacao;

            InitializeWindow();
        }

        private void InitializeWindow()
        {
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User?.getTheme() ?? Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.NORMAL.toStringDescription());

            InitializeComponent();

            // The window is usable only if at least one of the two operations is a loan; otherwise
            // the exception escapes the constructor to the caller.
            if (!selObject.Operacao.isEmprestimo() && !operacao.isEmprestimo())
                throw new ExceptionFP("Só é necessário preencher a data de acerto para movimentos do tipo empréstimo");

            fillForm();
        }

        private void fillForm()
        {
            // A default date means none was set yet, so the editor is left blank.
            if (selObject.DataAcerto.isNotDefaultDate()) txtDataAcerto.EditValue = selObject.DataAcerto;

            if (selObject.isNotEditable) stkButtons.Visibility = Visibility.Collapsed;
            txtDataAcerto.Focus();
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DateTime _dt = txtDataAcerto.getDateTimeValue();

                if (_dt.isDefaultDate()) throw new ExceptionFP("Insira uma data válida.");
                // Only the date parts are compared, so today is accepted and any earlier day is
                // rejected.
                if (DateTime.Now.Date > _dt.Date) throw new ExceptionFP("A data não pode ser menor que a data atual."); 

                selObject.DataAcerto = _dt;

                // Each entry/exit product gets the same date as the movement.
                foreach (Movimento_Produto mp in selObject.ProdutosOnlyEntradaSaida)
                    mp.DataAcerto = _dt;

                this.Close();
            }

            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        private void btnDataAcerto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtDataAcerto.EditValue = DateTime.Now.Date;
            }

            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
