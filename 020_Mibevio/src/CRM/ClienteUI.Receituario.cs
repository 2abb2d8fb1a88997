/*
 * Runs the receituario tab and the funcao fields of ClienteUI. Receituario records live only in
 * memory, in selectedObject.pessoaReceituarios, which is the list the grid shows. The shared field
 * pessoa is the record the form is editing. inserirReceituario copies the form into pessoa and
 * adds it to the list when it is new. editReceituario points pessoa at a listed record and loads
 * it into the form. clearReceituario starts a fresh pessoa. Deleting only marks a record's Status
 * as DELETADO and filters it out of the grid. The funcao fields are filled from a dialog or a code
 * lookup and shown through fillFuncao.
 */
#region using

using MibeVio.Configuracoes.FuncionarioUIs.FuncionarioFuncaoUIs;
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Gauges;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Scheduling;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Enumerators.RelatorioEnumerators;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Util;
using Util.Extensions;
using Util.Exceptions;
using GridControl = DevExpress.Xpf.Grid.GridControl;
using Style = System.Windows.Style;
using MibeVio.Configuracoes.FuncionarioUIs.FuncionarioFuncaoUIs;

#endregion

namespace MibeVio.CRM
{
    /// <summary>
    /// Lógica interna para ClienteUI.xaml
    /// </summary>
    public partial class ClienteUI : ThemedWindow, IDisposable
    {
        #region Receituario

        /// <summary>
        /// Sets the SPC expiry as the consultation date plus configTela.ValidadeConsultaSpc days.
        /// For example, a consultation on day 10 with a setting of 30 gives day 40. Validation
        /// errors go to the status bar and any other error to a message box.
        /// </summary>
        private void btnDataValidadeConsultaSpc_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dataSPC = txtDataConsultaSpc.getDateTimeValue();

                // The field is cleared first, so when validation throws, no stale expiry date
                // stays visible.
                txtDataValidadeConsultaSpc.EditValue = string.Empty;

                if (!dataSPC.isDefaultDate() && !configTela.ValidadeConsultaSpc.Equals(0))
                {
                    txtDataValidadeConsultaSpc.EditValue = dataSPC.AddDays(configTela.ValidadeConsultaSpc);
                }
                else
                {
                    // The date is checked before the setting, so when both are missing, only the
                    // date message is shown.
                    if (dataSPC.isDefaultDate()) throw new ExceptionFP("Necessário preencher a data de consulta SPC");
                    if (configTela.ValidadeConsultaSpc.Equals(0)) throw new ExceptionFP("Necessário configurar o prazo de validade das consultas SPC");
                }

            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
        }

        /// <summary>
        /// Replaces pessoa with a new, unsaved record instead of clearing the one just edited.
        /// Because the old object may already be in selectedObject.pessoaReceituarios, the next
        /// insert then creates a new record and leaves the listed one untouched.
        /// </summary>
        private void clearReceituario()
        {
            pessoa = new PessoaReceituario();
            txtData.EditValue = string.Empty;
            txtDataEntrega.EditValue = string.Empty;
            txtNumReceituario.EditValue = string.Empty;
            cbDependenteTipo.selectIndexFromIntValue(0);
            txtDependenteNome.EditValue = string.Empty;
            txtMedicoNome.EditValue = string.Empty;
            txtObsReceituario.EditValue = string.Empty;
            txtAroHorizontal.EditValue = string.Empty;
            txtAroVertical.EditValue = string.Empty;
            txtMaiorDiagonalEd.EditValue = string.Empty;
            txtPonte.EditValue = string.Empty;
            txtArmacaoDetalhe.EditValue =string.Empty;
            txtLenteDetalhe.EditValue = string.Empty;

            // Chained assignment: string.Empty is assigned to the rightmost EditValue, and that
            // same value is passed left to each control in turn.
            txtEsfDireitoLonge.EditValue = txtCilDireitoLonge.EditValue = txtEixoDireitoLonge.EditValue = txtAdicaoDireitoLonge.EditValue =
            txtDnpDireitoLonge.EditValue = txtAltDireitoLonge.EditValue = txtEsfDireitoPerto.EditValue = txtCilDireitoPerto.EditValue =
            txtEixoDireitoPerto.EditValue = txtDnpDireitoPerto.EditValue = txtAltDireitoPerto.EditValue = string.Empty;
            txtEsfEsquerdoLonge.EditValue = txtCilEsquerdoLonge.EditValue = txtEixoEsquerdoLonge.EditValue = txtAdicaoEsquerdoLonge.EditValue =
            txtDnpEsquerdoLonge.EditValue = txtAltEsquerdoLonge.EditValue = txtCilEsquerdoPerto.EditValue = txtEixoEsquerdoPerto.EditValue =
            txtDnpEsquerdoPerto.EditValue = txtAltEsquerdoPerto.EditValue = txtEsfEsquerdoPerto.EditValue = string.Empty;
        }

        /// <summary>
        /// Swaps in a new empty list rather than clearing the old one. Any records held only in
        /// memory, including ones marked DELETADO, are dropped, and the grid is rebound to the new
        /// list.
        /// </summary>
        private void clearGridReceituario() {
            selectedObject.pessoaReceituarios = new List<PessoaReceituario>();
            gridReceituario.ItemsSource = selectedObject.pessoaReceituarios;
            gridReceituario.RefreshData();
        }

        /// <summary>
        /// The tab stays collapsed unless configTela.HabilitarReceituario is set. Records are
        /// loaded only for a client that already has an Ide; otherwise the in-memory list is left
        /// as it is.
        /// </summary>
        private void fillReceituario()
        {
            tabReceituario.Visibility = Visibility.Collapsed;

            if (configTela.HabilitarReceituario)
            {
                tabReceituario.Visibility = Visibility.Visible;
            
                // The near Esf and Cil fields are re-enabled first, so that turning auto-fill off
                // takes effect. With auto-fill on, they are locked because atualizarCamposEsquerdo
                // and atualizarCamposDireito fill them.
                txtEsfDireitoPerto.IsEnabled = txtCilDireitoPerto.IsEnabled = txtEsfEsquerdoPerto.IsEnabled = txtCilEsquerdoPerto.IsEnabled = true;
                if (configTela.ReceituarioHabilitarPreenchimentoAutomatico)txtEsfDireitoPerto.IsEnabled = txtCilDireitoPerto.IsEnabled = txtEsfEsquerdoPerto.IsEnabled = txtCilEsquerdoPerto.IsEnabled = false;

                if (selectedObject.Ide.isNotEmpty())
                {
                    selectedObject.pessoaReceituarios = PessoaReceituarioBLL.list(selectedObject.Ide);
                    gridReceituario.ItemsSource = selectedObject.pessoaReceituarios;
                    gridReceituario.RefreshData();

                    // Each row handle from 0 to VisibleRowCount - 1 is expanded so the detail rows
                    // under every record show. The same loop follows every change of ItemsSource
                    // in this region.
                    for (int i = 0; i < gridReceituario.VisibleRowCount; i++) gridReceituario.ExpandMasterRow(i);
                }
            }
        }

        /// <summary>
        /// Soft delete. The record stays in selectedObject.pessoaReceituarios with Status set to
        /// DELETADO, and only the grid source is filtered. Throws ExceptionFP when no row is
        /// selected. Callers show that message in the status bar.
        /// </summary>
        private void delReceituario()
        {
            PermissionValidatorBLL.valPermissao(Tela.PessoaReceituario, TipoPermissionEnumerator.Apagar);
            
            var selectedRow = gridReceituario.GetSelectedRowHandles();

            if (selectedRow.Any())
            {
                var removeObj = new PessoaReceituario();

                // The selected row is matched to the list by its Ide column. If no record matches,
                // nothing is marked, but the rows are still re-expanded.
                removeObj = selectedObject.pessoaReceituarios.FirstOrDefault(i => i.Ide.Equals(gridReceituario.getGuidValueFromSelectedItem("Ide")));

                if (removeObj != null)
                {
                    removeObj.Status = Util.Enumerators.Registro.Status.DELETADO.toInt();
                    gridReceituario.ItemsSource = selectedObject.pessoaReceituarios.Where(i => !i.Status.Equals(Util.Enumerators.Registro.Status.DELETADO.toInt()));
                    gridReceituario.RefreshData();
                }

                for (int i = 0; i < gridReceituario.VisibleRowCount; i++) gridReceituario.ExpandMasterRow(i);

            }
            else throw new ExceptionFP("Selecione o registro correspondente a esse receituário.");

        }

        /// <summary>
        /// Saves the form into pessoa. If pessoa came from editReceituario, it is the same object
        /// as the listed record, so that record is updated in place. A new pessoa gets an Ide and
        /// is appended. The grid is refreshed, and the form is reset at the end.
        /// </summary>
        private void inserirReceituario()
        {
            PermissionValidatorBLL.valPermissao(Tela.PessoaReceituario, TipoPermissionEnumerator.Gravar);

            var pessoaReceituarioDetalhe = new PessoaReceituarioDetalhes();
            pessoa.Data = txtData.getDateTimeValue();
            pessoa.DataEntrega = txtDataEntrega.getDateTimeValue();
            pessoa.Num = txtNumReceituario.getIntValue();
            pessoa.Obs = txtObsReceituario.getStringValue();
            pessoa.MedicoNome = txtMedicoNome.getStringValue();
            pessoa.AroHorizontal = txtAroHorizontal.getStringValue();
            pessoa.AroVertical = txtAroVertical.getStringValue();
            pessoa.MaiorDiagonalEd = txtMaiorDiagonalEd.getStringValue();
            pessoa.Ponte = txtPonte.getStringValue();
            pessoa.ArmacaoDetalhe = txtArmacaoDetalhe.getStringValue();
            pessoa.LenteDetalhe = txtLenteDetalhe.getStringValue();
            pessoa.DependenteNome = txtDependenteNome.getStringValue();
            pessoa.DependenteTipo = cbDependenteTipo.getIntValue();
            // Every save marks the record for printing again, even if btnDesmarcarTodos_Click had
            // unmarked it.
            pessoa.Imprimir = true;

            // Adicao is stored once per record, taken from the left field, and only when both
            // eyes' fields show text. If either is blank, it is saved as empty.
            if (txtAdicaoEsquerdoLonge.DisplayText.isNotEmpty() && txtAdicaoDireitoLonge.DisplayText.isNotEmpty()) pessoa.Adicao = txtAdicaoEsquerdoLonge.getStringValue();
            else pessoa.Adicao = string.Empty;

            #region Direto
            // Reuses the existing detail for this eye when there is one, so editing does not
            // create duplicates. That existing detail is updated whether or not it is valid.
            pessoaReceituarioDetalhe = pessoa.Detalhes.FirstOrDefault(i => i.Olho.Equals((int)PessoaReceituarioDetalhes.OLHO.DIREITO)) ?? new PessoaReceituarioDetalhes();

            pessoaReceituarioDetalhe.Olho = (int)PessoaReceituarioDetalhes.OLHO.DIREITO;
            pessoaReceituarioDetalhe.EsfLonge = txtEsfDireitoLonge.getStringValue();
            pessoaReceituarioDetalhe.CilLonge = txtCilDireitoLonge.getStringValue();
            pessoaReceituarioDetalhe.EsfPerto = txtEsfDireitoPerto.getStringValue();
            pessoaReceituarioDetalhe.CilPerto = txtCilDireitoPerto.getStringValue();
            pessoaReceituarioDetalhe.EixoLonge = txtEixoDireitoLonge.getStringValue();
            pessoaReceituarioDetalhe.DnpPerto = txtDnpDireitoPerto.getStringValue();
            pessoaReceituarioDetalhe.AltPerto = txtAltDireitoPerto.getStringValue();
            pessoaReceituarioDetalhe.DnpLonge = txtDnpDireitoLonge.getStringValue();
            pessoaReceituarioDetalhe.AltLonge = txtAltDireitoLonge.getStringValue();
            pessoaReceituarioDetalhe.EixoPerto = txtEixoDireitoPerto.getStringValue();

            // A new detail is attached only when it is valid and has no Ide yet. A blank or
            // invalid eye is therefore never added. An existing detail already has its Ide and is
            // not added a second time.
            if (pessoaReceituarioDetalhe.isValid() && pessoaReceituarioDetalhe.Ide.isEmpty())
            {
                pessoaReceituarioDetalhe.Ide = pessoaReceituarioDetalhe.Ide.genGuidIfEmpty();
                pessoa.Detalhes.Add(pessoaReceituarioDetalhe);
            }
            #endregion

            #region Esquerdo
            pessoaReceituarioDetalhe = pessoa.Detalhes.FirstOrDefault(i => i.Olho.Equals((int)PessoaReceituarioDetalhes.OLHO.ESQUERDO)) ?? new PessoaReceituarioDetalhes();

            pessoaReceituarioDetalhe.Olho = (int)PessoaReceituarioDetalhes.OLHO.ESQUERDO;
            pessoaReceituarioDetalhe.EsfLonge = txtEsfEsquerdoLonge.getStringValue();
            pessoaReceituarioDetalhe.EsfPerto = txtEsfEsquerdoPerto.getStringValue();
            pessoaReceituarioDetalhe.CilLonge = txtCilEsquerdoLonge.getStringValue();
            pessoaReceituarioDetalhe.CilPerto = txtCilEsquerdoPerto.getStringValue();
            pessoaReceituarioDetalhe.EixoLonge = txtEixoEsquerdoLonge.getStringValue();
            pessoaReceituarioDetalhe.DnpPerto = txtDnpEsquerdoPerto.getStringValue();
            pessoaReceituarioDetalhe.AltPerto = txtAltEsquerdoPerto.getStringValue();
            pessoaReceituarioDetalhe.DnpLonge = txtDnpEsquerdoLonge.getStringValue();
            pessoaReceituarioDetalhe.AltLonge = txtAltEsquerdoLonge.getStringValue();
            pessoaReceituarioDetalhe.EixoPerto = txtEixoEsquerdoPerto.getStringValue();

            if (pessoaReceituarioDetalhe.isValid() && pessoaReceituarioDetalhe.Ide.isEmpty())
            {
                pessoaReceituarioDetalhe.Ide = pessoaReceituarioDetalhe.Ide.genGuidIfEmpty();
                pessoa.Detalhes.Add(pessoaReceituarioDetalhe);
            }
            #endregion

            #region Validação

            // Runs after both details are built, so it sees the full record. It runs before the
            // record is added to the list, so if it throws, a new record is not added. An edited
            // record has already been changed in place by then.
            PessoaReceituarioBLL.isValid(pessoa);

            #endregion

            PermissionValidatorBLL.valPermissao(Tela.PessoaReceituario, TipoPermissionEnumerator.Gravar);
            // An empty Ide marks a record not yet in the list. An edited record keeps its Ide and
            // is not appended again.
            if (pessoa.Ide.isEmpty())
            {
                pessoa.Ide = pessoa.Ide.genGuidIfEmpty();
                selectedObject.pessoaReceituarios.Add(pessoa);
            }

            gridReceituario.ItemsSource = selectedObject.pessoaReceituarios.Where(i => !(i.Status == Util.Enumerators.Registro.Status.DELETADO.toInt()));
            gridReceituario.RefreshData();

            for (int i = 0; i < gridReceituario.VisibleRowCount; i++) gridReceituario.ExpandMasterRow(i);

            // Must come after the record is added. It replaces pessoa with a new object, so the
            // next save starts a new record.
            clearReceituario();
        }

        /// <summary>
        /// Loads the double-clicked record into the form. Fields are cleared first, so an eye with
        /// no detail shows blank fields. Any error, including no record matching the selected Ide
        /// in First, goes to the status bar.
        /// </summary>
        private void editReceituario()
        {
            try
            {
                clearReceituario();

                PessoaReceituario pessoaReceituario = selectedObject.pessoaReceituarios.First(i => i.Ide.Equals(gridReceituario.getGuidValueFromSelectedItem("Ide")));

                // pessoa now refers to the listed object itself, not a copy. Changes made through
                // inserirReceituario therefore change the record in the list.
                pessoa = pessoaReceituario;

                foreach (PessoaReceituarioDetalhes pessoaReceituarioDetalhes in pessoaReceituario.Detalhes)
                {
                    if (pessoaReceituarioDetalhes.Olho.Equals((int)PessoaReceituarioDetalhes.OLHO.DIREITO))
                    {
                        txtEsfDireitoLonge.EditValue = pessoaReceituarioDetalhes.EsfLonge;
                        txtEsfDireitoPerto.EditValue = pessoaReceituarioDetalhes.EsfPerto;
                        txtCilDireitoLonge.EditValue = pessoaReceituarioDetalhes.CilLonge;
                        txtCilDireitoPerto.EditValue = pessoaReceituarioDetalhes.CilPerto;
                        txtEixoDireitoLonge.EditValue = pessoaReceituarioDetalhes.EixoLonge;
                        txtEixoDireitoPerto.EditValue = pessoaReceituarioDetalhes.EixoPerto;
                        txtAltDireitoPerto.EditValue = pessoaReceituarioDetalhes.AltPerto;
                        txtAltDireitoLonge.EditValue = pessoaReceituarioDetalhes.AltLonge;
                        txtDnpDireitoLonge.EditValue = pessoaReceituarioDetalhes.DnpLonge;
                        txtDnpDireitoPerto.EditValue = pessoaReceituarioDetalhes.DnpPerto;
                    }
                    if (pessoaReceituarioDetalhes.Olho.Equals((int)PessoaReceituarioDetalhes.OLHO.ESQUERDO))
                    {
                        txtEsfEsquerdoLonge.EditValue = pessoaReceituarioDetalhes.EsfLonge;
                        txtEsfEsquerdoPerto.EditValue = pessoaReceituarioDetalhes.EsfPerto;
                        txtCilEsquerdoLonge.EditValue = pessoaReceituarioDetalhes.CilLonge;
                        txtCilEsquerdoPerto.EditValue = pessoaReceituarioDetalhes.CilPerto;
                        txtEixoEsquerdoLonge.EditValue = pessoaReceituarioDetalhes.EixoLonge;
                        txtEixoEsquerdoPerto.EditValue = pessoaReceituarioDetalhes.EixoPerto;
                        txtAltEsquerdoPerto.EditValue = pessoaReceituarioDetalhes.AltPerto;
                        txtAltEsquerdoLonge.EditValue = pessoaReceituarioDetalhes.AltLonge;
                        txtDnpEsquerdoPerto.EditValue = pessoaReceituarioDetalhes.DnpPerto;
                        txtDnpEsquerdoLonge.EditValue = pessoaReceituarioDetalhes.DnpLonge;
                    }
                }
                txtData.EditValue = pessoa.Data;
                // A default DataEntrega is passed through toDateTimeOrNull before it reaches the
                // editor.
                txtDataEntrega.EditValue = pessoa.DataEntrega.toDateTimeOrNull();
                txtNumReceituario.EditValue = pessoa.Num;
                cbDependenteTipo.selectIndexFromIntValue(pessoa.DependenteTipo);
                txtDependenteNome.EditValue = pessoa.DependenteNome;
                txtObsReceituario.EditValue = pessoa.Obs;
                txtMedicoNome.EditValue = pessoa.MedicoNome;
                txtAroHorizontal.EditValue = pessoa.AroHorizontal;
                txtAroVertical.EditValue = pessoa.AroVertical;
                txtMaiorDiagonalEd.EditValue = pessoa.MaiorDiagonalEd;
                txtPonte.EditValue = pessoa.Ponte;
                txtArmacaoDetalhe.EditValue = pessoa.ArmacaoDetalhe;
                txtLenteDetalhe.EditValue = pessoa.LenteDetalhe;
                // The single stored Adicao is shown in both eyes' fields, matching how
                // inserirReceituario saves it from the left field.
                txtAdicaoEsquerdoLonge.EditValue = txtAdicaoDireitoLonge.EditValue = pessoa.Adicao;
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); }
        }

        /// <summary>
        /// The Delete key removes the selected record through delReceituario. ExceptionFP messages,
        /// such as the one for no selected row, go to the status bar. Other errors open a message
        /// box.
        /// </summary>
        private void gridReceituario_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Delete))
                {
                    delReceituario();
                }
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.Message; }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage(), "Erro"); }
        }

        /// <summary>
        /// Unmarks every record in the list, including ones marked DELETADO. The grid is only
        /// refreshed because its source is built over these same objects.
        /// </summary>
        private void btnDesmarcarTodos_Click(object sender, RoutedEventArgs e)
        {
            selectedObject.pessoaReceituarios.ForEach(i => i.Imprimir = false);
            gridReceituario.RefreshData();
        }

        /// <summary>
        /// The status bar is emptied before saving, so a message from an earlier attempt does not
        /// stay after a successful save.
        /// </summary>
        private void btnOKReceituario_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = "";
                inserirReceituario();
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
        }

        private void tableViewReceituario_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            editReceituario();
        }

        /// <summary>
        /// Keeps the left eye's derived fields in step. When the left Adicao field is not focused,
        /// its value is copied to the right one. With auto-fill on, near Cil copies far Cil when
        /// far Cil has a value. Near Esf is computed by
        /// PessoaReceituarioDetalhesBLL.calcularEsfericoPerto from far Esf and Adicao, only when
        /// far Esf is not focused and both have values.
        /// </summary>
        private void atualizarCamposEsquerdo(object sender, RoutedEventArgs e){
            if (!txtAdicaoEsquerdoLonge.IsFocused) txtAdicaoDireitoLonge.EditValue = txtAdicaoEsquerdoLonge.getStringValue();

            if (configTela.ReceituarioHabilitarPreenchimentoAutomatico && txtCilEsquerdoLonge.getStringValue().isNotEmpty()) txtCilEsquerdoPerto.EditValue = txtCilEsquerdoLonge.getStringValue();

            if(configTela.ReceituarioHabilitarPreenchimentoAutomatico && !txtEsfEsquerdoLonge.IsFocused && txtAdicaoEsquerdoLonge.getStringValue().isNotEmpty() && txtEsfEsquerdoLonge.getStringValue().isNotEmpty())
                txtEsfEsquerdoPerto.EditValue = PessoaReceituarioDetalhesBLL.calcularEsfericoPerto(txtEsfEsquerdoLonge.getStringValue().toDecimal(), txtAdicaoEsquerdoLonge.getStringValue().toDecimal());
        }

        /// <summary>
        /// The right-eye mirror of atualizarCamposEsquerdo. When the right Adicao field is not
        /// focused, its value is copied to the left one. Auto-fill works as on the left, using the
        /// right eye's own far Esf, far Cil and Adicao fields.
        /// </summary>
        private void atualizarCamposDireito(object sender, RoutedEventArgs e){
            if (!txtAdicaoDireitoLonge.IsFocused) txtAdicaoEsquerdoLonge.EditValue = txtAdicaoDireitoLonge.getStringValue();

            if (configTela.ReceituarioHabilitarPreenchimentoAutomatico && txtCilDireitoLonge.getStringValue().isNotEmpty()) txtCilDireitoPerto.EditValue = txtCilDireitoLonge.getStringValue();

            if (configTela.ReceituarioHabilitarPreenchimentoAutomatico && !txtEsfDireitoLonge.IsFocused && txtAdicaoDireitoLonge.getStringValue().isNotEmpty() && txtEsfDireitoLonge.getStringValue().isNotEmpty())
                txtEsfDireitoPerto.EditValue = PessoaReceituarioDetalhesBLL.calcularEsfericoPerto(txtEsfDireitoLonge.getStringValue().toDecimal(), txtAdicaoDireitoLonge.getStringValue().toDecimal());
        }

        #endregion

        #region Funcao
        /// <summary>
        /// Shows the client's funcao. A code of 0 is displayed as an empty field through
        /// emptyIfZero.
        /// </summary>
        private void fillFuncao()
        {
            txtFuncaoCodigo.EditValue = selectedObject.Funcao.Codigo.emptyIfZero();
            lblNomeFuncao.Label = selectedObject.Funcao.Nome;
        }

        /// <summary>
        /// Opens FuncionarioFuncaoUI as a modal dialog. After it closes, whatever its funcao field
        /// holds is assigned to the client and displayed. The dialog is disposed by the using block
        /// after it has been read.
        /// </summary>
        private void newCodigoFuncao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (FuncionarioFuncaoUI funcaoUI = new FuncionarioFuncaoUI())
                {
                    funcaoUI.ShowDialog();
                    selectedObject.Funcao = funcaoUI.funcao;
                    fillFuncao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Looks up the funcao by the code typed in the field whenever the field loses focus, then
        /// redisplays it. Errors from the lookup or the display are shown in the status bar.
        /// </summary>
        private void txtCodigoFuncao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                selectedObject.Funcao = FuncionarioFuncaoBLL.get(txtFuncaoCodigo.getIntValue());
                fillFuncao();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Passes the current text of the code field to callSearchFuncao.
        /// </summary>
        private void searchFuncao_Click(object sender, RoutedEventArgs e)
        {
            callSearchFuncao(txtFuncaoCodigo.getStringValue());
        }
        #endregion
    }
}
