/*
 * Takes payment of a sale from customer credit through one input field that works in two modes:
 * with an empty mask it reads voucher barcodes whose values add up in lblValorCredito, and with
 * the "n2" numeric mask the operator types the amount. configValorCredito switches between the
 * modes, and getValorCredito reads the label or the field to match the mode. confirmForm validates
 * through validForm and the finance classes, then works out the credit paid and the change from
 * the sale totals. It then closes with true. Errors raised by the shortcut and confirm paths end
 * up as text in bStatus.
 */
using BLL;
using BLL.Configs;
using DevExpress.XtraPrinting;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.GourmetEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class Venda_RapidaUI_CreditoCliente : IDisposable, IBuildable
    {
        /// <summary>
        /// Sale being paid; its Cli_For, Total_Final, Recebido_Total and Troca__Ide feed the
        /// validation and the change calculation.
        /// </summary>
        public Movimento mov;
        /// <summary>
        /// Results set by confirmForm just before Close(true): valorPago is the credit applied and
        /// valorTroco the change owed.
        /// </summary>
        public decimal valorPago = 0;
        public decimal valorTroco = 0;
        /// <summary>
        /// Comes from valorInicial; it prefills the numeric mode and is passed to the barcode
        /// check.
        /// </summary>
        public decimal valorFormaPag = 0;
        /// <summary>
        /// Barcodes already accepted in this dialog; passed to the barcode check and to the
        /// credit-value validation, and grows by one per accepted scan.
        /// </summary>
        private List<string> listHistoryCodes = new List<string>();
        /// <summary>
        /// Passed through to the barcode check on each scan.
        /// </summary>
        private bool validValorAReceberIgualValorCredito;

        /// <summary>
        /// Focus and select-all at the end let the operator type or scan straight away.
        /// </summary>
        public Venda_RapidaUI_CreditoCliente(Movimento movimento, decimal valorInicial = 0, bool validValorAReceberIgualValorCredito=true)
        {
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            mov = movimento;
            valorPago = 0;
            this.validValorAReceberIgualValorCredito = validValorAReceberIgualValorCredito;
            valorFormaPag = valorInicial;
            txtValorCredito.Focus();
            txtValorCredito.SelectAll();
        }

        #region "DXWindow Properties"
        public WindowStartupLocation WindowStartupLocation
        {
            get { return windowStartupLocation; }
            private set { windowStartupLocation = value; }
        }
        private WindowStartupLocation windowStartupLocation = WindowStartupLocation.CenterScreen;

        public WindowStyle WindowStyle
        {
            get { return windowStyle; }
            private set { windowStyle = value; }
        }
        private WindowStyle windowStyle = WindowStyle.None;

        public ResizeMode ResizeMode
        {
            get { return resizeMode; }
            private set { resizeMode = value; }
        }
        private ResizeMode resizeMode = ResizeMode.NoResize;

        public bool ShowIcon
        {
            get { return showIcon; }
            set { showIcon = value; }
        }
        private bool showIcon = false;

        public string Title
        {
            get { return title; }
            private set { title = value; }
        }
        private string title = "Desconto PDV";

        public double WindowWidth
        {
            get { return windowWidth; }
            private set { windowWidth = value; }
        }
        private double windowWidth = 400;

        public double WindowHeight
        {
            get { return windowHeight; }
            private set { windowHeight = value; }
        }
        private double windowHeight = 330;

        #endregion "DXWindow Properties"

        public void Dispose()
        {
            //Empty
        }

        #region "XAML Procedures"
        /// <summary>
        /// Runs after any scanned barcode has been added, so in barcode mode it checks the
        /// accumulated label total, not the single scan.
        /// </summary>
        private void validForm()
        {
            decimal valorcredito = getValorCredito();

            if (valorcredito <= 0)
                throw new ExceptionFP("Valor de crédito inválido");

            // The single-customer code may only use barcode mode, so a non-empty mask (typed
            // amount) is rejected here as well as in configValorCredito.
            if (mov.Cli_For.Codigo.Equals((long)ClienteForncedorEnumerator.ClienteUnico) && txtValorCredito.Mask.isNotEmpty())
                throw new ExceptionFP("Cliente 1 só permite utilizar crédito pelo código de barras");

            Financeiro_ContaBLL.isValidRecebimentoCreditoValor(mov, valorcredito, txtValorCredito.Mask.isEmpty(), txtValorCredito.DisplayText, listHistoryCodes, false);
        }

        private decimal getValorCredito()
        {
            // An empty mask means barcode mode, where the total lives in the label and the field
            // holds only the last scanned code.
            return string.IsNullOrEmpty(txtValorCredito.Mask) ? lblValorCredito.getDecimalValue() : txtValorCredito.getDecimalValue();
        }

        public void confirmForm()
        {
            try
            {
                decimal troco = 0;

                // Barcode mode: the code is checked, recorded in the history and its value added
                // to the label before validation runs.
                if (txtValorCredito.Mask.isEmpty())
                {
                    Financeiro_Conta.validCreditoClienteDuplicidadeCodigoBarra(txtValorCredito.DisplayText, mov.Cli_For, listHistoryCodes, valorFormaPag, validValorAReceberIgualValorCredito);
                    listHistoryCodes.Add(txtValorCredito.DisplayText);
                    // Accumulates scans, e.g. a label of 0 and a code worth 25 gives 25.00, and a
                    // second code worth 15 gives 40.00.
                    lblValorCredito.Content = (valorPago = lblValorCredito.getDecimalValue() + Financeiro_Conta.getValor_Codebar_Credito(txtValorCredito.DisplayText)).ToString("n");
                }

                validForm();
                valorPago = getValorCredito();

                // A linked trade-in sale, fetched even if deleted, counts toward the total; with
                // no trade-in this is 0.
                decimal valorTroca = mov.Troca__Ide.Equals(Guid.Empty) ? 0 : MovimentoBLL.getOnlyMovimentoMesmoApagado(mov.Troca__Ide).Total_Final;
                troco = mov.Total_Final - valorTroca - (mov.Recebido_Total + valorPago);
                // Worked example: Total_Final 100, no trade-in, Recebido_Total 30, valorPago 80
                // gives troco -10, so valorTroco is 10; when troco is not negative the change is
                // valorPago if the trade-in exceeds the total, else 0.
                valorTroco = troco < 0 ? troco * -1 : valorTroca > mov.Total_Final ? valorPago : 0;

                this.Close(true);
            }
            catch (Exception)
            {
                // Rethrown so the calling event handler shows the message in bStatus.
                throw;
            }
        }
        #endregion

        #region "Eventos Específicos"

        /// <summary>
        /// Toggles the input mode; numeric mode is prefilled with valorFormaPag and allows 10
        /// characters, barcode mode clears the field and allows 23.
        /// </summary>
        public void configValorCredito()
        {
            if (txtValorCredito.Mask.isEmpty())
            {
                // Checked before any change, so the single customer stays in barcode mode.
                if (mov.Cli_For.Codigo.Equals((long)ClienteForncedorEnumerator.ClienteUnico))
                    throw new ExceptionFP("Essa opção está desabilitada para o cliente 1. Utilize processar por código de barras.");

                txtValorCredito.Mask = "n2";
                txtValorCredito.EditValue = valorFormaPag;
                txtValorCredito.MaxLength = 10;
                txtValorCredito.MaskType = DevExpress.Xpf.Editors.MaskType.Numeric;
            }
            else
            {
                txtValorCredito.Mask = "";
                txtValorCredito.EditValue = string.Empty;
                txtValorCredito.MaxLength = 23;
                txtValorCredito.MaskType = DevExpress.Xpf.Editors.MaskType.None;
            }

            txtValorCredito.Focus();
            txtValorCredito.SelectAll();
        }

        public void atalhosTxtValorCredito(Key key)
        {
            try
            {
                // Keys on an empty field do nothing, so Enter or plus needs some input first.
                if (!string.IsNullOrEmpty(txtValorCredito.DisplayText))
                {
                    if (key.Equals(Key.Enter))
                        confirmForm();
                    else if (key == Key.OemPlus || key == Key.Add)
                        configValorCredito();
                }
            }
            catch (Exception)
            {
                // Focus returns to the field before the rethrow so the operator can correct the
                // input after the message appears.
                txtValorCredito.Focus();
                txtValorCredito.SelectAll();
                throw;
            }
        }

        #endregion

        #region "Eventos Automáticos XAML"
        public void txtValorCredito_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                atalhosTxtValorCredito(e.Key);
            }
            catch (Exception ex)
            {
                // Every failure from the shortcuts, including validation, becomes the status text
                // and leaves the dialog open.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnConfirmar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                confirmForm();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
                txtValorCredito.Focus();
                txtValorCredito.SelectAll();
            }
        }

        private void btnCancelar_Click(object sender, System.Windows.RoutedEventArgs e) => this.Close(false);

        /// <summary>
        /// F2 confirms and Escape closes with false, whichever control has focus.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.F2)
                    confirmForm();
                else if (e.Key == Key.Escape)
                    this.Close(false);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
                txtValorCredito.Focus();
                txtValorCredito.SelectAll();
            }
        }
        #endregion "Eventos Automáticos XAML"
    }
}
