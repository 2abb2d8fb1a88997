/*
 * Asks for a sale line number, a cancellation or discount reason and an observation, and returns
 * them through public fields when DialogResult is true. The constructor loads the reasons for the
 * requested type below a blank first entry. It hides the reason area for type NENHUM, and when
 * cancelaByCodigo is set it fixes Linha to the value passed in and hides the line field. On OK,
 * validCampo checks the line range and the permission rules that make the reason or the
 * observation mandatory. Only then are Linha, Obs and the reason Ide copied from the inputs.
 */
using DevExpress.Xpf.Core;
using Entity;
using Enumerators = Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Windows;
using Util.Exceptions;
using Util.Extensions;
using System.Windows.Input;

namespace PDV
{
    public partial class Cancela_ItemUI : DXWindow, IDisposable
    {
        /// <summary>
        /// When true, the line is fixed by the caller: every line check is skipped and Linha is
        /// never read from the input.
        /// </summary>
        public bool cancelaByCodigo;
        /// <summary>
        /// -1 means no specific line, that is, all lines.
        /// </summary>
        public int Linha = -1;
        public string Obs = string.Empty;
        public Funcionario selFuncionario = new Funcionario();
        public MotivoCancelamento MotivoCancelamento = new MotivoCancelamento();
        /// <summary>
        /// Starts with one empty reason, so the combo has a blank choice ahead of the loaded
        /// reasons.
        /// </summary>
        public List<MotivoCancelamento> listMotivos = new List<MotivoCancelamento>() { new MotivoCancelamento() };
        public MotivoCancelamento.TIPO_CANCELAMENTO tipoMotivo = MotivoCancelamento.TIPO_CANCELAMENTO.NENHUM;
        public Cancela_ItemUI(int maxLinhas, Funcionario Vendedor, bool selecionarProd = false, 
            MotivoCancelamento.TIPO_CANCELAMENTO tipoCancelamento = MotivoCancelamento.TIPO_CANCELAMENTO.ITEM, bool cancelaByCodigo = false)
        {
            this.InitializeComponent();

            selFuncionario = Vendedor;
            this.cancelaByCodigo = cancelaByCodigo;

            listMotivos.AddRange(BLL.MotivoCancelamentoBLL.listByTipo(tipoCancelamento.toInt()));

            cbMotivoCancelamento.ItemsSource = listMotivos;
            cbMotivoCancelamento.RefreshData();

            tipoMotivo = tipoCancelamento;

            if(tipoCancelamento.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.NENHUM))
                layMotivo.Visibility = Visibility.Hidden;

            // The line number entered must be between MinValue and maxLinhas; validCampo checks
            // both limits.
            txtLinha.MaxValue = maxLinhas;

            //Solicita a linha a ser considerada na função atualmente
            if (!cancelaByCodigo)
                Linha = -1;
            else
            {
                // With cancelaByCodigo, maxLinhas carries the chosen line itself: passing 5 makes
                // Linha 5 and hides the field.
                Linha = maxLinhas;
                liLinha.Visibility = Visibility.Hidden;
            }

            if (selecionarProd && !cancelaByCodigo)
            {
                // Only the label text changes; the validation stays the same as for cancellation.
                liLinha.Label = "Qual linha deseja selecionar?";
            }
        }
        private void click_OK()
        {
            try
            {       
                //Validação dos campos
                if (!this.txtLinha.HasValidationError)
                {
                    //Validação do Motivo
                    validCampo();

                    //Considera todos
                    if (txtLinha.DisplayText.isEmpty() && !cancelaByCodigo)
                        Linha = -1;
                    else 
                    {
                        if(!cancelaByCodigo) Linha = txtLinha.getIntValue();
                        Obs = txtObs.DisplayText;

                        // A blank combo yields Guid.Empty, and so does the blank first entry of
                        // listMotivos.
                        if (cbMotivoCancelamento.DisplayText.isNotEmpty())
                            MotivoCancelamento.Ide = ((MotivoCancelamento)cbMotivoCancelamento.SelectedItemValue).Ide;
                        else
                            MotivoCancelamento.Ide = Guid.Empty;
                    }

                    this.DialogResult = true;
                    this.Close();
                }
            }
            catch (ExceptionFP ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// Throws an ExceptionFP at the first failed rule and moves focus to the field concerned;
        /// click_OK shows the message.
        /// </summary>
        private void validCampo()
        {
            #region Validação Linha

            if (txtLinha.getIntValue().isLessThanEqualToZero() && !cancelaByCodigo)
            {
                txtLinha.focusAndSelectAll();
                throw new ExceptionFP("Digite um número de linha válido.");
            }

            if ((decimal)txtLinha.getIntValue() > txtLinha.MaxValue && !cancelaByCodigo)
            {
                txtLinha.focusAndSelectAll();
                throw new ExceptionFP("Número superior a quantidade de linhas");
            }

            if ((decimal)txtLinha.getIntValue() < txtLinha.MinValue && !cancelaByCodigo)
            {
                txtLinha.focusAndSelectAll();
                throw new ExceptionFP("Número inferior ao mínimo");
            }

            #endregion

            // Type NENHUM skips every reason and observation rule.
            if (!(tipoMotivo == MotivoCancelamento.TIPO_CANCELAMENTO.NENHUM))
            {
                //Documento cancelamento
                if (cbMotivoCancelamento.DisplayText.isEmpty() &&
                    ((tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.ITEM)
                                && BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoItem,
                        Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, selFuncionario))
                    ||
                        (tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.MOVIMENTO)
                            && BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoMovimento,
                        Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, selFuncionario))))
                {
                    cbMotivoCancelamento.focusAndSelectAll();
                    throw new ExceptionFP("É obrigatório selecionar o motivo do cancelamento.");
                }
                else if (cbMotivoCancelamento.DisplayText.isEmpty() &&
                    ((tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.DESCONTOITEM)
                    && BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoDescontoItem,
                        Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, selFuncionario))
                        ||
                        (tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.DESCONTOMOVIMENTO)
                        && BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoDescontoMovimento,
                        Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, selFuncionario))))
                {
                    cbMotivoCancelamento.focusAndSelectAll();
                    throw new ExceptionFP("É obrigatório selecionar o motivo do desconto.");
                }

                // Superusers are exempt; other users must enter an observation when the validator
                // requires it for this employee.
                if(!selFuncionario.Permissao_Grupo.Superusuario && BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.ObsCancelamento,
                        Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, selFuncionario) && txtObs.DisplayText.isEmpty())
                {
                    cbMotivoCancelamento.focusAndSelectAll();
                    throw new ExceptionFP("O campo de observação é obrigatório.");
                }
                }
        }
        private void btnOK_Click(object sender, RoutedEventArgs e) 
        {
            // Marked handled before click_OK, so the click doesn't travel further up the tree.
            e.Handled = true;
            click_OK(); 
        }
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close(); 
        }
        private void Grid_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                e.Handled = true;
                // Only hides the window, without setting DialogResult as the Cancel button does.
                Hide();
            }
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Hides the title-bar close button, so the window closes only through OK, Cancel or
            // Escape.
            if (DevExpress.Xpf.Core.Native.LayoutHelper.FindElement((sender as FrameworkElement), (FrameworkElement frameworkElement) => frameworkElement?.Name == "PART_CloseButton") is DXButton button)
            {
                button.Visibility = Visibility.Collapsed;
            }

            // Focus starts in the line field; when that field is hidden, Enter and OK still
            // validate only the reason and the observation.
            txtLinha.Focus();
        }

        #region Dispose
        public void Dispose()
        {
        }
        #endregion
    }
}
