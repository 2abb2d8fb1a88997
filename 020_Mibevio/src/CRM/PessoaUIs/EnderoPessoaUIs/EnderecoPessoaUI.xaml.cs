/*
 * Edits one person's address through a dialog. The constructor gives a new address an Ide, loads
 * the type choices and copies the address into the controls. On confirmation (Gravar or F2),
 * confirmar copies every control back into SelObject, stamps DataAlteracao and closes the dialog
 * with true. Escape and Fechar close it with false and copy nothing back.
 */
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Util.CustomClasses;
using Util.Extensions;

namespace MibeVio.CRM.PessoaUIs.EnderoPessoaUIs
{
    /// <summary>
    /// Edits one additional address of a person. Nothing is saved here: on confirmation the
    /// dialog returns true and the caller takes SelObject into the person's address list.
    /// </summary>
    public partial class EnderecoPessoaUI : ThemedWindow
    {
        public EnderecoPessoa SelObject { get; private set; }

        /// <summary>
        /// The parameterless form starts from a blank address, which then receives a new Ide in the
        /// main constructor.
        /// </summary>
        public EnderecoPessoaUI() : this(new EnderecoPessoa()) { }

        public EnderecoPessoaUI(EnderecoPessoa endereco)
        {
            InitializeComponent();
            // Each item uses the type's description as both value and text, so the chosen type is
            // stored in Descricao as that description string.
            cbTipo.Items.AddRange(new[]
            {
                new ItemCombobox { Value = EnderecoPessoa.TIPO_ENDERECO.ENTREGA.toStringDescription(), Text = EnderecoPessoa.TIPO_ENDERECO.ENTREGA.toStringDescription() },
                new ItemCombobox { Value = EnderecoPessoa.TIPO_ENDERECO.COBRANCA.toStringDescription(), Text = EnderecoPessoa.TIPO_ENDERECO.COBRANCA.toStringDescription() }
            });
            SelObject = endereco;
            // A new address gets its Ide here, so the caller can tell it from the ones it holds.
            if (SelObject.Ide.isEmpty())
                SelObject.Ide = Guid.NewGuid();
            fillForm();
        }

        private void fillForm()
        {
            // When Descricao matches neither item and the index stays below zero (as with a blank
            // address), the first type, ENTREGA, is chosen.
            cbTipo.selectIndexFromStringValue(SelObject.Descricao);
            if (cbTipo.SelectedIndex < 0)
                cbTipo.SelectedIndex = 0;
            txtCep.EditValue = SelObject.Cep;
            txtLogradouro.EditValue = SelObject.Logradouro;
            txtNumero.EditValue = SelObject.Numero;
            txtComplemento.EditValue = SelObject.Complemento;
            txtBairro.EditValue = SelObject.Bairro;
            txtCidade.EditValue = SelObject.Cidade;
            txtUf.EditValue = SelObject.Uf;
            txtPontoReferencia.EditValue = SelObject.PontoReferencia;
        }

        private void confirmar()
        {
            try
            {
                // Controls are read into SelObject in this order. An exception from any read stops
                // the copy at that point, shows its message and keeps the dialog open.
                SelObject.Descricao = cbTipo.getStringValue();
                SelObject.Cep = txtCep.getStringValue();
                SelObject.Logradouro = txtLogradouro.getStringValue();
                SelObject.Numero = txtNumero.getStringValue();
                SelObject.Complemento = txtComplemento.getStringValue();
                SelObject.Bairro = txtBairro.getStringValue();
                SelObject.Cidade = txtCidade.getStringValue();
                SelObject.Uf = txtUf.getStringValue();
                SelObject.PontoReferencia = txtPontoReferencia.getStringValue();
                // Stamped with local time on every confirmation, even when no field changed.
                SelObject.DataAlteracao = DateTime.Now;
                // Reached only after every field was copied, and setting it closes the window.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnGravar_Click(object sender, RoutedEventArgs e) => confirmar();

        private void btnFechar_Click(object sender, RoutedEventArgs e) => DialogResult = false;

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 confirms just like Gravar, and Escape cancels just like Fechar.
            if (e.Key.Equals(Key.F2))
                confirmar();
            else if (e.Key.Equals(Key.Escape))
                DialogResult = false;
        }
    }
}
