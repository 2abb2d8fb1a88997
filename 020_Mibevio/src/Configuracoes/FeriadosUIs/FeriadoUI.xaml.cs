/*
 * Edits one holiday record: a date, a name, a branch code where 0 stands for all branches, and a
 * recurrence flag. Both constructors call initializeWindow, which checks the Feriados screen
 * permission, logs the access and fills the branch combo. The edit constructor then copies the
 * given Feriado into the controls. saveForm writes the controls back into the shared selObject,
 * validates it per branch and saves it. clearForm swaps in a fresh Feriado, so the F2/F3/F5 keys
 * and the ribbon buttons always act on whatever selObject currently holds.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators;
using Entity.Models.View.FeriadosViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Util;
using Util.CustomClasses;

namespace MibeVio.Configuracoes.FeriadosUIs
{
    /// <summary>
    /// Interaction logic for FeriadosUI.xaml
    /// </summary>
    public partial class FeriadoUI : ThemedWindow
    {
        /// <summary>
        /// Record bound to the form; saveForm writes into it and clearForm replaces it, so after a
        /// save-and-continue it still holds the instance just saved.
        /// </summary>
        public Feriado selObject;
        private InfiniteAsyncSource source;
        public FeriadoView formPai;
        public List<Filial> Filiais { get; set; }
        private List<Feriado> selFeriados = new List<Feriado>();
        private DateTime dataIn = Tool.getDefaultDateTime();
        private DateTime dataFn = Tool.getDefaultDateTime();
        private bool anoInformado = false;
        /// <summary>
        /// Starts with 0, the "all branches" code offered by the combo, followed by the logged-in
        /// user's branch code.
        /// </summary>
        public List<int> listFiliais = new List<int> { 0, Login.get.Filial.Codigo };

        public FeriadoUI(FeriadoView pai)
        {
            selObject = new Feriado();
            formPai = pai;
            initializeWindow();
            txtData.Focus();
        }

        public FeriadoUI(Feriado obj, FeriadoView pai)
        {
            selObject = obj;
            formPai = pai;
            initializeWindow();
            fillForm(selObject);

        }

        private void fillForm(Feriado obj){

            txtData.EditValue = obj.Data;
            txtFeriadoNome.EditValue = obj.Nome;
            cbFilialCodigo.selectIndexFromIntValue(obj.Filial__Codigo);
            chkFeriado.EditValue = obj.Recorrencia;
            txtData.Focus();
        }

        private void initializeWindow()
        {
            // Must run first, since every later line here uses controls created from the XAML.
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.Feriados, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Feriados.logAcessou(), Tela.Feriados, false);

            // Added before the branch list so it sits at index 0, which is what SelectedIndex = 0
            // here and in clearForm pick as the default.
            cbFilialCodigo.Items.Add(new ItemCombobox { Text = "0 - Todas", Value = "0" });
            cbFilialCodigo.Items.AddRange(FilialBLL.convertFilialToItemComboBox());
            cbFilialCodigo.SelectedIndex = 0;

        }

        private void clearForm(){
            txtFeriadoNome.Clear();
            txtData.Clear();
            cbFilialCodigo.SelectedIndex = 0;
            chkFeriado.IsChecked = false;
            bStatus.resetContent();
            selObject = new Feriado();
        }

        private void saveForm(bool close)
        {
            try
            {

                bStatus.resetContent();

                // Fields are copied into selObject before validation, so if validaFeriadoPorFilial
                // or save throws, the object keeps the edited values while bStatus shows the
                // error.
                selObject.Data = txtData.getDateTimeValue();
                selObject.Nome = txtFeriadoNome.getStringValue();
                selObject.Filial__Codigo = cbFilialCodigo.getIntValue(false);
                selObject.Recorrencia = chkFeriado.IsChecked.Value;

                FeriadoBLL.validaFeriadoPorFilial(selObject);
                FeriadoBLL.save(selObject);

                bStatus.Content = "Gravado com sucesso!";
                // Reached only after save returns without throwing; a failed save leaves
                // Login.get.Feriados and the window as they were.
                Login.get.Feriados = null;
                
                if(close)this.Close();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }



        /// <summary>
        /// Reloads the controls from selObject and drops unsaved edits; after a save-and-continue
        /// it shows the values just saved.
        /// </summary>
        private void callEdit()
        {

            txtData.EditValue = selObject.Data;
            txtFeriadoNome.EditValue = selObject.Nome;
            cbFilialCodigo.selectIndexFromIntValue(selObject.Filial__Codigo);
            chkFeriado.IsChecked = selObject.Recorrencia;
            bStatus.resetContent();
        }

        /// <summary>
        /// F2 saves and closes, F3 saves and keeps the window open, and F5 starts a blank record,
        /// matching the Salvar, SalvarContinue and Novo ribbon items.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2)) saveForm(true);
            else if (e.Key.Equals(Key.F3)) saveForm(false);
            else if (e.Key.Equals(Key.F5)) clearForm();
        }

        private void cgFeriados_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callEdit();
        }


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

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e)
        {
            AbrirNavegador.padrao("https://help.example/publico/post/feriados-em-construcao/a4eab9bc-77bc-4d6c-a24b-4a5eb256a710");
        }
    }
}
