/*
 * A modal window that converts a quantity of a Produto between its own unit and its conversion
 * unit through the product's factor. Three inputs (quantity, factor and converted units) each feed
 * a "Calculado" mirror. Typing in one input zeroes the other two, then converterUnidades or
 * converterUnidadesFator recomputes the mirrors and the public qtdeConvertida. Editing the factor
 * or the converted units writes a new Fator into the Produto itself, so Cancel and Escape call
 * restaurarFator to put back the value captured in the constructor, while OK only sets
 * DialogResult.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class FatorConversaoUI : DXWindow
    {

        Produto selObject;
        decimal qtdeInicial;
        /// <summary>
        /// Closure that puts the Produto's Fator back to what it was when the window opened.
        /// </summary>
        Action restaurarFator;
        /// <summary>
        /// Public result of the conversion, last written by converterUnidades from
        /// getQtdeConvertidaViaFator.
        /// </summary>
        public decimal qtdeConvertida = 0;

        #region Form.
        public FatorConversaoUI(Produto p, decimal qtde)
        {
            InitializeComponent();
            this.selObject = p;
            // The factor is captured before fillForm runs, because later edits overwrite p.Fator
            // on this same object.
            var fatorInicial = p.Fator;
            this.restaurarFator = () => p.Fator = fatorInicial;
            this.qtdeInicial = qtde;
            fillForm();
            this.txtQtde.Focus();
        }

        private void fillForm()
        {
            try
            {
                // This chained assignment gives every quantity editor the product's quantity mask.
                txtUnidadeConvertidaCalculado.Mask = 
                txtUnidadeConvertida.Mask =
                txtQtdeVendaCalculado.Mask = 
                txtQtdeCalculado.Mask = 
                txtQtde.Mask = selObject.getMaskQtde;
                

                txtQtde.EditValue = txtQtdeCalculado.EditValue = qtdeInicial;
                lblQtde.Content = lblQtdeConvertida.Content = selObject.Unidade.Codigo;
                txtFator.IsEnabled = selObject.EditarFator;
                // The factor and converted-unit inputs start at zero, so only the quantity counts
                // as typed. Their mirrors show the current factor until converterUnidades below
                // replaces the converted value.
                txtFator.EditValue = 0m;
                txtFatorCalculado.EditValue = selObject.Fator;
                txtUnidadeConvertida.IsEnabled = selObject.EditarFator;
                txtUnidadeConvertida.EditValue = 0m;
                txtUnidadeConvertidaCalculado.EditValue = selObject.Fator;
                lblFatorConversao.Content = selObject.Fator_Unidade.Codigo;
                converterUnidades();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reads the quantity from txtQtdeCalculado. A positive qtdeDigitada is taken as the
        /// converted units; otherwise the product derives them from the quantity through
        /// getQtdeFator. Those units then go through getQtdeConvertidaViaFator to give
        /// qtdeConvertida, which is shown in txtQtdeVendaCalculado.
        /// </summary>
        private void converterUnidades(decimal qtdeDigitada = 0)
        {
            try
            {
                var qtde = txtQtdeCalculado.getDecimalValue();
                txtUnidadeConvertidaCalculado.EditValue = qtdeDigitada.isGreaterThanZero() ? qtdeDigitada : selObject.getQtdeFator(qtde);
                qtdeConvertida = (decimal)selObject.getQtdeConvertidaViaFator(txtUnidadeConvertidaCalculado.getDecimalValue());
                txtQtdeVendaCalculado.EditValue = qtdeConvertida;

            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Runs when the user types converted units. It derives a new factor from the current
        /// quantity and those units, then recomputes the rest with the units passed as
        /// qtdeDigitada.
        /// </summary>
        private void converterUnidadesFator()
        {
            try
            {
                var qtde = txtQtdeCalculado.getDecimalValue();
                // The int cast drops the fraction, so typing 2.7 uses 2. A value beyond int range
                // throws OverflowException, which reaches the KeyUp handler's catch and shows in
                // bStatus. If truncation gives 0 (e.g. 0.5), converterUnidades receives 0 and
                // falls back to getQtdeFator.
                qtdeConvertida = (decimal)(int)txtUnidadeConvertidaCalculado.getDecimalValue();
                // Writes the new fator back into the Produto passed in, so the caller's object
                // keeps the changed value after OK; Cancel restores the original fator.
                selObject.Fator = selObject.getFatorViaQtdeConvertida(qtde, qtdeConvertida);
                txtFatorCalculado.EditValue = selObject.Fator;
                converterUnidades(qtdeConvertida);

            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Eventos.

        private void txtQtde_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Tab and Shift key-ups are skipped, so moving between fields does not zero the
                // other inputs.
                var ignorarKeys = new List<Key>() { Key.Tab, Key.LeftShift, Key.RightShift, Key.F13 };
                if (!ignorarKeys.Contains(e.Key) && !txtQtde.HasValidationError)
                {
                    txtFator.EditValue = 0m;
                    txtUnidadeConvertida.EditValue = 0m;
                    // Zero or negative input still clears the other two inputs but leaves the
                    // mirrors and qtdeConvertida unchanged.
                    if (txtQtde.getDecimalValue().isGreaterThanZero())
                    {
                        txtQtdeCalculado.EditValue = txtQtde.getDecimalValue();
                        converterUnidades();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtFator_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                var ignorarKeys = new List<Key>() { Key.Tab, Key.LeftShift, Key.RightShift, Key.F13 };
                if (!ignorarKeys.Contains(e.Key) && !txtFator.HasValidationError)
                {
                    txtQtde.EditValue = 0m;
                    txtUnidadeConvertida.EditValue = 0m;
                    if (txtFator.getDecimalValue().isGreaterThanZero())
                    {
                        txtFatorCalculado.EditValue = txtFator.getDecimalValue();
                        // The factor goes into the Produto before converterUnidades runs, so
                        // getQtdeFator uses the new value. Cancel and Escape undo this.
                        selObject.Fator = txtFatorCalculado.getDecimalValue();
                        converterUnidades();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtUnidadeConvertida_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                var ignorarKeys = new List<Key>() { Key.Tab, Key.LeftShift, Key.RightShift, Key.F13 };
                if (!ignorarKeys.Contains(e.Key) && !txtUnidadeConvertida.HasValidationError)
                {
                    txtQtde.EditValue = 0m;
                    txtFator.EditValue = 0m;
                    if (txtUnidadeConvertida.getDecimalValue().isGreaterThanZero())
                    {
                        txtUnidadeConvertidaCalculado.EditValue = txtUnidadeConvertida.getDecimalValue();
                        converterUnidadesFator();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Escape acts like Cancel, restoring the factor before closing.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Escape))
                {
                    restaurarFator();
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region Botoes
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            restaurarFator();
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                confirmForm();
             }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void confirmForm()
        {
            try
            {
                // Setting DialogResult closes a window opened with ShowDialog and returns true to
                // the caller. The Produto keeps any factor changed in the form.
                DialogResult = true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Enter confirms the form the same way the OK button does.
        /// </summary>
        private void DXWindow_KeyDown(object sender, KeyEventArgs e)
        {
            //Mapear pro enter funcinar no form.
            if (e.Key.Equals(Key.Return))
                confirmForm();
        }
    }
}
