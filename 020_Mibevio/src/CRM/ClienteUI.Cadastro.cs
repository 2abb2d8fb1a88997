/*
 * Drives the client registration window: keyboard shortcuts, loading a record from its code, the
 * CPF/CNPJ input modes, in-memory lists of mailing groups and contacts, vehicle selection, and the
 * client's movement history with drill-down into the entry and exit screens. Handlers share the
 * window's fields: selectedObject for the loaded record, selCidade and selVeiculo for lookups,
 * selGrupos and selGruposAdd for groups, and selContatos with contatoSelecionado for contacts.
 * Most handlers catch their own exceptions and write the message to bStatus instead of
 * propagating. Group and contact changes stay in these lists and are only marked by Status until
 * the form is saved.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Entity;
using BLL;
using Util;
using BLL.Configs;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using MibeVio.Comercial;
using DevExpress.Xpf.Printing;
using MibeVio.Comercial.SaidaUIs;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Util.Enumerators;
using DevExpress.Xpf.Core;
using MibeVio.Estoque;
using DevExpress.Xpf.Bars;
using MibeVio.Estoque.ProdutoUIs;
using DevExpress.Xpf.Grid;
using MibeVio.Estoque.EntradaUIs;
using MibeVio.Outros.GourmetUIs.VeiculoUIs;
using OperacaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

namespace MibeVio.CRM
{
    /// <summary>
    /// Interaction logic for ClienteUI.xaml
    /// </summary>
    public partial class ClienteUI : ThemedWindow
    {

        /// <summary>
        /// The shortcuts form one if/else-if chain, so each key release runs at most one action; F8
        /// acts only while the plate import panel rpgApiPlacas is visible, otherwise the key does
        /// nothing.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                saveForm(true);
            else if (e.Key.Equals(Key.F3))
                saveForm(false);
            else if (e.Key.Equals(Key.F4))
                printFicha();
            else if (e.Key.Equals(Key.F5))
                clearForm();
            else if (e.Key.Equals(Key.F6))
                searchInformacaoClienteCnpjReceita();
            else if (e.Key.Equals(Key.F7))
                searchInformacaoClienteIeSefaz();
            else if (e.Key == Key.G && Keyboard.Modifiers == ModifierKeys.Control)
                callConfig();
            else if (e.Key.Equals(Key.F8)&& rpgApiPlacas.IsVisible)
                importarPlaca();
            // F9 sits outside the else-if chain, but no earlier branch matches F9, so it still
            // runs alone.
            if (e.Key.Equals(Key.F9))
                searchEnderecoByCep();
        }

        private void win_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// When the code field already holds text at load time, focus skips to the name field; the
        /// history tab is set up in both cases.
        /// </summary>
        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (txtCodigo.getStringValue().Length > 0)
                txtNome.Focus();
            habilitaTabHistory();
        }

        private void txtCidade_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Down arrow opens the city search, using the text typed so far as its filter.
                if (e.Key.Equals(Key.Down))
                    callSearchCidade(txtCidade.DisplayText);
            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getExceptionMessage();
            }
        }

        /// <summary>
        /// The search dialog is modal, so its selObj is read only after it closes and then becomes
        /// selCidade; any failure, including in fillItemConf, is shown in the status bar.
        /// </summary>
        private void callSearchCidade(string filtro)
        {
            try
            {
                using (CidadesUIs.CidadesSearch com = new CidadesUIs.CidadesSearch(filtro))
                {
                    com.ShowDialog();
                    selCidade = com.selObj;
                    fillItemConf();
                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }

        }

        /// <summary>
        /// Copies both city and state from the chosen city, then reselects the city text so typing
        /// replaces it.
        /// </summary>
        private void fillItemConf()
        {
            txtCidade.EditValue = selCidade.Cidade;
            txtUF.EditValue = selCidade.UF;
            txtCidade.focusAndSelectAll();
        }

        /// <summary>
        /// Two paths depending on addExterno. Normally a record is fetched only when none is loaded
        /// yet (empty Ide) and a code was typed. With addExterno, the record is refetched on every
        /// focus loss that has a code, except in bridge mode.
        /// </summary>
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!addExterno)
            {
                // A record already in memory is never replaced here, so retyping the code of a
                // loaded client does not reload it.
                if (selectedObject.Ide.isEmpty() && txtCodigo.getStringValue().isNotEmpty())
                    selectedObject = Cli_ForBLL.getWithFoto(txtCodigo.getLongValue());

                // Codigo above zero is what marks the fetched record as existing; a zero code
                // leaves the form as it is.
                if (selectedObject.Codigo > 0)
                {
                    bStatus.Content = string.Empty;
                    fillForm();
                }
                // In bridge mode, a typed code that matched no saved record is cleared with a
                // message, so no code is kept for a record the database has not numbered.
                if (txtCodigo.getStringValue().isNotEmpty() && Login.get.ModoBridge && selectedObject.Codigo.Equals(0))
                {
                    bStatus.Content = "Código não gerado enquanto em modo bridge";
                    txtCodigo.EditValue = string.Empty;
                }

            }
            else
            {
                // With addExterno, a typed code always replaces selectedObject with a fresh fetch,
                // and the form is refilled only when that fetch finds a record.
                if (txtCodigo.getStringValue().isNotEmpty() && Login.get.ModoBridge != true)
                {
                    selectedObject = Cli_ForBLL.getWithFoto(txtCodigo.getLongValue());
                    if(selectedObject.Codigo > 0)
                        fillForm();
                }
            }


        }

        /// <summary>
        /// Switches the document inputs between individual ("F") and company modes. A missing
        /// selection is compared through an empty ItemCombobox. The document field is cleared
        /// before its mask changes, so an old number is not reinterpreted under the other format.
        /// </summary>
        private void fillCbFisica()
        {
            if (((ItemCombobox)cbeFisicaJuridica.SelectedItem ?? new ItemCombobox()).Value.Equals("F"))
            {
                lblCNPJ.Label = "CPF";
                lblRG.Label = "RG";
                txtInscricao.IsEnabled = true;
                txtCNPJ.EditValue = string.Empty;
                txtCNPJ.Mask = "###.###.###-##";
                // Individuals get the third IE-type item and companies the first; these indexes
                // depend on the combo's item order.
                cbTipo_IE.SelectedIndex = 2;
                lblTipo_IE.Visibility = Visibility.Collapsed;
                // The state-registry lookup button and the IE type label are only offered in
                // company mode, and the RG detail group only in individual mode.
                btnSearchInfoSefaz.Visibility = Visibility.Collapsed;
                grpRgDetalhe.Visibility = Visibility.Visible;
            }
            else
            {
                lblCNPJ.Label = "CNPJ";
                lblRG.Label = "IE";
                txtCNPJ.EditValue = string.Empty;
                txtCNPJ.Mask = ">AA.AAA.AAA/AAAA-00";
                cbTipo_IE.SelectedIndex = 0;
                lblTipo_IE.Visibility = Visibility.Visible;
                btnSearchInfoSefaz.Visibility = Visibility.Visible;
                grpRgDetalhe.Visibility = Visibility.Collapsed;
            }
        }

        private void cbFisica_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillCbFisica();
        }

        /// <summary>
        /// Both save buttons call saveForm with the same argument as the F2 (true) and F3 (false)
        /// keys.
        /// </summary>
        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e)
        {
            saveForm(true);
        }

        private void biSalvarContinue_ItemClick(object sender, ItemClickEventArgs e)
        {
            saveForm(false);
        }

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e)
        {
            clearForm();
        }

        /// <summary>
        /// Changing the IE type discards the typed inscription, so a value entered for one type is
        /// not kept under another.
        /// </summary>
        private void cbTipo_IE_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            txtInscricao.EditValue = string.Empty;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reads the chosen group's code, or the code of an empty group when nothing is
                // selected, for the duplicate checks below.
                var codgmd = ((Grupo_Mala_Direta)cbGrupo.SelectedItem ?? new Grupo_Mala_Direta()).Codigo;
                var cligrupo = new Cli_For_Grupo_Mala_Direta();
                // Nothing happens while the group list is empty.
                if (selGrupos.Any())
                {
                    cligrupo.Grupo_Mala_DiretaObj = (Grupo_Mala_Direta)cbGrupo.SelectedItem;
                    // A group is added only once by code. Choosing a group whose entry was removed
                    // restores that entry rather than adding a duplicate.
                    if (!selGruposAdd.Any(i => i.Grupo_Mala_DiretaObj.Codigo == codgmd))
                    {
                        selGruposAdd.Add(cligrupo);
                        bStatus.Content = string.Empty;
                    }
                    else if (selGruposAdd.Any(i => i.Grupo_Mala_DiretaObj.Codigo == codgmd && i.Status == (int)Registro.Status.EXCLUIDO))
                    {
                        int index = selGruposAdd.FindIndex(i => i.Grupo_Mala_DiretaObj.Codigo == codgmd && i.Status == (int)Registro.Status.EXCLUIDO);
                        if (index != -1)
                            selGruposAdd[index].Status = cligrupo.Status;
                        bStatus.Content = string.Empty;
                    }
                    else
                        bStatus.Content = "Grupo já adicionado";

                    // The grid is refreshed because selGruposAdd was changed in place.
                    gridGrupos.RefreshData();
                }
            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getExceptionMessage();
            }
        }

        /// <summary>
        /// Each selected link is marked EXCLUIDO. Links that were already saved (non-empty Ide)
        /// stay in selGruposAdd with that status. Links not yet saved are matched by reference,
        /// since they have no Ide, and are removed from the list.
        /// </summary>
        private void btnRemoverGrupo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (tableView1.Grid.GetSelectedRowHandles().Count() > 0)
                {
                    foreach (int row in tableView1.Grid.GetSelectedRowHandles())
                    {
                        Cli_For_Grupo_Mala_Direta grupomd = (Cli_For_Grupo_Mala_Direta)gridGrupos.GetRow(row);
                        grupomd.Status = (int)Registro.Status.EXCLUIDO;

                        int index = selGruposAdd.FindIndex(i => grupomd.Ide.isEmpty() ? ReferenceEquals(i, grupomd) : i.Ide.Equals(grupomd.Ide));
                        if (index != -1 && !grupomd.Ide.isEmpty())
                            selGruposAdd[index] = grupomd;
                        else
                            selGruposAdd.RemoveAt(index);
                    }
                    gridGrupos.RefreshData();
                }
                else
                    throw new ExceptionFP("Selecione as grades que deseja remover");
            }
            catch (ExceptionFP erro)
            {
                bStatus.Content = erro.getExceptionMessage();

            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getExceptionMessage();
            }
        }

        private void txtCNPJ_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The check runs on selectedObject rather than the field text, and
                // configTela.PermiteCnpjRepetido decides whether a repeated CPF/CNPJ is accepted;
                // a failure only sets the status text and does not keep focus in the field.
                Cli_ForBLL.validCpfCnpjRepetidoAndValido(selectedObject, configTela.PermiteCnpjRepetido);
            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getExceptionMessage();
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The group screen is modal. Whatever its result, the full group list is reloaded
                // and rebound, so groups created there appear in the combo.
                using (Grupo_Mala_DiretaUI gmdui = new Grupo_Mala_DiretaUI(true))
                {
                    var r = gmdui.ShowDialog();
                    selGrupos = Grupo_Mala_DiretaBLL.listAll();
                    cbGrupo.ItemsSource = selGrupos;
                    cbGrupo.RefreshData();
                }

            }
            catch (Exception e1)
            {
                bStatus.Content = e1.getExceptionMessage();
            }

        }

        /// <summary>
        /// Validation errors (ExceptionFP) go to the status bar, while any other error is shown in
        /// a message box.
        /// </summary>
        private void txtVeiculo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Down)
                    callSearchVeiculo();
            }
            catch (ExceptionFP ee)
            {
                bStatus.Content = ee.getExceptionMessage();
            }
            catch (Exception ee)
            {
                System.Windows.MessageBox.Show(ee.getExceptionMessage());
            }
        }

        /// <summary>
        /// The search opens prefiltered by the typed text; errors are rethrown so each caller
        /// chooses how to report them.
        /// </summary>
        private void callSearchVeiculo()
        {
            try
            {
                using (VeiculoUI_Search screen = new VeiculoUI_Search(txtVeiculo.getStringValue(), false))
                {
                    var r = screen.ShowDialog();
                    selVeiculo = screen.SelObject;
                    fillVeiculo();
                }
            }
            catch (Exception)
            { throw; }
        }

        private void txtVeiculo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The vehicle is looked up by the field's integer value, and fillVeiculo then
                // rewrites the field from the loaded vehicle.
                selVeiculo = VeiculoBLL.get(txtVeiculo.getIntValue());
                fillVeiculo();
            }
            catch (Exception ee)
            {
                System.Windows.MessageBox.Show(ee.Message);
            }
        }

        private void fillVeiculo()
        {
            // A code of zero is shown as an empty field instead of "0".
            txtVeiculo.EditValue = selVeiculo.Codigo.emptyIfZero();
            lblVeiculo__Nome.Label = selVeiculo.getNome;
        }

        private void searchVeiculo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchVeiculo();
            }
            catch (Exception ee)
            {
                bStatus.Content = ee.getExceptionMessage();
            }
        }

        private void newVeiculo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Whatever obj the vehicle screen holds when it closes becomes the selected
                // vehicle.
                using (VeiculoUI screen = new VeiculoUI())
                {
                    screen.ShowDialog();
                    selVeiculo = screen.obj;
                    fillVeiculo();
                }
            }
            catch (ExceptionFP ee)
            {
                bStatus.Content = ee.getExceptionMessage();
            }
            catch (Exception ee)
            {
                System.Windows.MessageBox.Show(ee.getExceptionMessage());
            }
        }

        /// <summary>
        /// Saves the contact editor into selContatos. When contatoSelecionado matches a contact,
        /// that object is edited in place; otherwise a new contact gets a generated Guid. All
        /// fields are written before isValid runs, so a failed validation leaves an existing
        /// contact holding the edited values.
        /// </summary>
        private void btnContatosOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Cli_For_Contato contato = selContatos.FirstOrDefault(i => i.Ide == contatoSelecionado) ?? new Cli_For_Contato();

                contato.Ide = contato.Ide.genGuidIfEmpty();
                contato.Tipo = cbTipo_Contato.getIntValue(false);
                contato.Nome = txtContatoNome.DisplayText;
                contato.TipoFisicaOuJuridica = cbeContatoTipoFisicaOuJuridica.getIntValue(false);
                contato.Cnpj = txtContatoCnpj.DisplayText;
                contato.InscricaoEstadual = txtContatoInscricaoEstadual.DisplayText;
                contato.Telefone = txtContatoTelefone.DisplayText;
                contato.Email = txtContatoEmail.DisplayText;

                contato.NascimentoDependente = txtNascimentoDependente.getDateTimeValue();
                contato.Parentesco = cbTipoParentesco.getIntValue(false);

                Cli_For_ContatoBLL.isValid(contato);

                // The contact is added only when its Ide is not in the list yet, so editing never
                // creates a duplicate.
                if (!selContatos.Any(i => i.Ide.Equals(contato.Ide)))
                    selContatos.Add(contato);

                // The grid is rebound to contacts with Status of zero or more, a new list each
                // time.
                gridContatos.ItemsSource = selContatos.Where(i => i.Status >= 0).ToList();
                gridContatos.RefreshData();
                // Resetting the selection puts the editor back in add mode.
                contatoSelecionado = Guid.Empty;
                clearContato();
            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getCompleteExceptionMessage();
            }
        }

        private void tableContatos_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // The row's Ide is validated and kept as the contact being edited, then loaded into
            // the editor.
            contatoSelecionado = gridContatos.getIdeFromSelectedItemAndValidateRow("Ide");
            editContato();
        }

        private void gridContatos_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the selected contact. Escape only clears the editor while a contact
            // is being edited.
            if (e.Key == Key.Delete)
            {
                try
                {
                    delContato();
                }
                catch (Exception erro)
                {
                    bStatus.Content = erro.Message;
                }
            }
            else if (e.Key == Key.Escape)
            {
                if (contatoSelecionado != Guid.Empty)
                {
                    contatoSelecionado = Guid.Empty;
                    clearContato();
                }
            }
        }

        private void editContato()
        {
            // If no contact has the selected Ide, the editor is left unchanged.
            var i = selContatos.FirstOrDefault(c => c.Ide.Equals(contatoSelecionado));
            if (i != null)
            {
                cbTipo_Contato.selectIndexFromStringValue(i.Tipo.ToString());
                cbeContatoTipoFisicaOuJuridica.selectIndexFromStringValue(i.TipoFisicaOuJuridica.ToString());
                txtContatoNome.EditValue = i.Nome;
                txtContatoInscricaoEstadual.EditValue = i.InscricaoEstadual;
                txtContatoCnpj.EditValue = i.Cnpj;
                txtContatoTelefone.EditValue = i.Telefone;
                txtContatoEmail.EditValue = i.Email;
                txtNascimentoDependente.EditValue = i.NascimentoDependente;
                cbTipoParentesco.EditValue = i.Parentesco.ToString();
            }
        }

        private void delContato()
        {
            // Deletion and its checks are done on the shared list by the selected row's Ide; the
            // grid is then rebound to contacts that are not deleted.
            Cli_For_ContatoBLL.delAndValidar(selContatos, gridContatos.getIdeFromSelectedItemAndValidateRow("Ide"));
            gridContatos.ItemsSource = selContatos.Where(i => i.Status.isNotApagado()).ToList();
            gridContatos.RefreshData();
        }

        private void clearContato()
        {
            // Every combo is set back to its first item and every text field cleared, then the
            // document mask is reapplied for that first type.
            cbTipoParentesco.SelectedIndex = cbeContatoTipoFisicaOuJuridica.SelectedIndex = cbTipo_Contato.SelectedIndex = 0; ;
            txtContatoNome.EditValue = txtContatoInscricaoEstadual.EditValue = txtContatoCnpj.EditValue = txtContatoTelefone.EditValue = txtContatoEmail.EditValue = txtNascimentoDependente.EditValue = string.Empty;
            fillContatoTipoFisicaOuJuridica();
        }

        private void cbeContatoTipoFisicaOuJuridica_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillContatoTipoFisicaOuJuridica();
        }

        private void fillContatoTipoFisicaOuJuridica()
        {
            try
            {
                // The individual case is detected by comparing the item's Value with the FISICA
                // enum's integer as text; any other value is treated as a company.
                if (((ItemCombobox)cbeContatoTipoFisicaOuJuridica.SelectedItem ?? new ItemCombobox()).Value.Equals(Cli_For.FISICA_JURIDICA.FISICA.toInt().ToString()))
                {
                    lblContatoCnpj.Label = "CPF";
                    lblContatoInscricaoEstadual.Label = "RG";
                    txtContatoCnpj.EditValue = string.Empty;
                    txtContatoCnpj.Mask = "###.###.###-##";
                }
                else
                {
                    lblContatoCnpj.Label = "CNPJ";
                    lblContatoInscricaoEstadual.Label = "IE";
                    txtContatoCnpj.EditValue = string.Empty;
                    txtContatoCnpj.Mask = ">AA.AAA.AAA/AAAA-00";
                }
            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getCompleteExceptionMessage();
            }
        }

        private void btnVisualizarMovimento_Click(object sender, RoutedEventArgs e)
        {
            visualizarMovimento();
        }

        /// <summary>
        /// Requires a loaded client. It copies the date range and movement type into the fields
        /// setGrid reads, then refreshes rows and summaries.
        /// </summary>
        private void visualizarMovimento()
        {
            try
            {
                bStatus.resetContent();
                validClienteCarregado();
                dateRange.StartDate = txtDataINMovimento.getDateTimeValue();
                dateRange.EndDate = txtDataFNMovimento.getDateTimeValue();
                tipoMovimento = ((DevExpress.Xpf.Editors.TextEdit)cbTipoMovimento).getStringEditValue();
                setGrid();
                // The source is bound only the first time; later calls reuse the existing binding.
                if (gcMovimento.ItemsSource == null)
                    gcMovimento.ItemsSource = source;
                source.RefreshRows();
                source.UpdateSummaries();
            }
            catch (Exception ee)
            {
                bStatus.setExceptionMessage(ee);
            }
        }

        private void validClienteCarregado()
        {
            if (selectedObject.Ide.isEmpty())
                throw new ExceptionFP("Selecione um registro");
        }

        private void tableViewMovimento_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            callDetailHistorico();
        }

        private void validSelectedMovRow()
        {
            // Anything other than exactly one selected row is rejected.
            if (!(tableViewMovimento.Grid.GetSelectedRowHandles().Length == 1))
                throw new Exception("Selecione um registro.");
        }

        private void callDetailHistorico()
        {
            try
            {
                // Without history permission the double-click is silently ignored.
                if (!permiteHistorico)
                    return;
                validSelectedMovRow();
                // The Ide column's display text of the single selected row is parsed as a Guid, so
                // text that is not a Guid ends in the status bar.
                var id = gcMovimento.GetCellDisplayText(int.Parse(tableViewMovimento.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableViewMovimento.Grid.Columns["Ide"]).ToString();
                var m = MovimentoBLL.get(Guid.Parse(id), 0);
                // Type "S" opens the exit screens and "E" the entry screen; any other type has no
                // detail view.
                if (m.Tipo.Equals('S'.ToString()))
                {
                    openMovimentoSaida(m);
                }
                else if (m.Tipo.Equals('E'.ToString()))
                {
                    var s = new MibeVio.Estoque.EntradaUIs.EntradaUI(m, false);
                    s.Show();
                }
                else
                    throw new ExceptionFP("Movimento não possui detalhamento");
            }
            catch (Exception ee)
            {
                bStatus.Content = ee.getExceptionMessage();
            }
        }

        /// <summary>
        /// Picks the screen for an exit movement in this order: adjustment or complementary note
        /// first, then service order, otherwise the sale screen. Each opens without blocking.
        /// </summary>
        public static void openMovimentoSaida(Movimento movimento)
        {
            if (movimento.isAjusteOuComplementarSaida())
            {
                var screen = new NotaAjusteComplementarUI(movimento, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Saida);
                screen.Show();
            }
            else if (movimento.isOrdemServico())
            {
                // Service orders use the service-order setting to decide whether expired item
                // prices are recalculated, and ordinary exits use the exit setting; a message
                // appears when items were recalculated.
                if (MovimentoBLL.checkAndRecalculaProdutoInMovimento(movimento, OrdemServicoConfigBLL.get().RecalcularProdutosMovimento))
                    System.Windows.MessageBox.Show("Itens foram recalculados pois ultrapassou a data de validade dos preços.");

                var screen = new OrdemServicoUI(movimento);
                screen.Show();
            }
            else
            {
                if (MovimentoBLL.checkAndRecalculaProdutoInMovimento(movimento, BLL.Configs.Saida_ConfigBLL.get().Recalcular_Produtos_Movimento))
                    System.Windows.MessageBox.Show("Itens foram recalculados pois ultrapassou a data de validade dos preços.");

                var screen = new SaidaUI(movimento, false);
                screen.Show();
            }
        }

        private void gcMovimento_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Ctrl+C copies the Ide of the selected movement, and only when exactly one row is
                // selected.
                if (e.Key == Key.C && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (tableViewMovimento.Grid.GetSelectedRowHandles().Length == 1)
                    {
                        var id = gcMovimento.GetCellDisplayText(int.Parse(tableViewMovimento.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableViewMovimento.Grid.Columns["Ide"]).ToString();
                        CommonBLL.enviarClipboard(id);
                    }
                }
            }
            catch (Exception erro)
            {
                bStatus.Content = erro.getExceptionMessage();
            }
        }
    }
}
