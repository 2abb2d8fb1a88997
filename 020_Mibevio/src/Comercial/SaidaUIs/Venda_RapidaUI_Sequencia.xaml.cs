/*
 * A dialog that asks for a sale reference and loads the matching Movimento, which the caller reads
 * from the public movimento field. In OS mode the input is a service-order number. Otherwise it is
 * read as a sequence number, an internal code prefixed with "*", a GUID, or a decimal number whose
 * bytes form the GUID. A found movement is recalculated, and the user is told if some item prices
 * had to be updated.
 */
using BLL;
using Entity;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;
using DevExpress.Xpf.Core;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System.ComponentModel;
using System.Numerics;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class Venda_RapidaUI_Sequencia : DXWindow
    {
        public Movimento movimento = new Movimento();
        private TabelaPreco selTabelaPreco = null;
        private bool recalcula = false;
        /// <summary>
        /// Chooses the lookup path and the wording of the prompt and error message.
        /// </summary>
        private TIPO_BUSCA_SEQUENCIA tipoBusca;

        public enum TIPO_BUSCA_SEQUENCIA
        {
            [Description("Mibevio")]
            MIBEVIO = 1,
            [Description("PDV")]
            PDV = 2,
            [Description("OS")]
            OS = 3,
            // The names the PDV's callers use
            [System.ComponentModel.Description("PDV")] EFETIVADO = PDV
        }

        #region CONSTRUTOR
        public Venda_RapidaUI_Sequencia(TIPO_BUSCA_SEQUENCIA tipo , TabelaPreco selTabela = null, bool recalculaMovimento = false)
        {
            InitializeComponent();

            // Runs before anything else, so a user who is denied NaoPermiteLerSequencia never gets
            // a usable dialog; OS mode adds a second check.
            PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteLerSequencia, TipoPermissionEnumerator.Permitir);

            this.tipoBusca = tipo;

            selTabelaPreco = selTabela;
            recalcula = recalculaMovimento;

            if (this.tipoBusca.Equals(TIPO_BUSCA_SEQUENCIA.OS))
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteLerCodigoOS, TipoPermissionEnumerator.Permitir);
                this.Title = "Informe o número da OS";
                txtSeq.NullText = "Número OS";
            }

            txtSeq.EditValue = string.Empty;
            txtSeq.Focus();
        }
        #endregion CONSTRUTOR

        #region CONFIRMAR FORM
        private void isValid()
        {
            if (txtSeq.getStringValue().isEmpty())
                throw new ExceptionFP(this.tipoBusca.Equals(TIPO_BUSCA_SEQUENCIA.OS) ? "Informe um código de OS" : "Informe uma Sequência ou Ide");
        }
        /// <summary>
        /// The splash screen is closed in both catch and finally, each time guarded by IsActive.
        /// The recalculation notice is shown only if a movement was actually loaded.
        /// </summary>
        private void confirmForm()
        {
            bool existeItensDivergentes = false;
            try
            {

                isValid();
                this.DialogResult = true;

                if (!DXSplashScreen.IsActive)
                {
                    DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen);
                    DXSplashScreen.SetState("Carregando movimento...");
                }

                if (tipoBusca.Equals(TIPO_BUSCA_SEQUENCIA.OS))
                    searchByNumeroOS();
                else
                    searchBySequenciaOrIde();

                // A movement without an Ide counts as not found and is replaced by a fresh
                // Movimento, so callers can test movimento.Ide.
                if (movimento.Ide.isEmpty())
                    movimento = new Movimento();
                else
                    existeItensDivergentes = MovimentoBLL.recalcularProdutosMovimento(movimento, recalcula);

            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive) DXSplashScreen.Close();
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
            finally
            {
                if (DXSplashScreen.IsActive) DXSplashScreen.Close();

                if (existeItensDivergentes && movimento.Ide.isNotEmpty())
                    System.Windows.MessageBox.Show("Itens foram recalculados pois ultrapassou a data de validade dos preços.", "Movimento recalculado", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        private void searchByNumeroOS()
        {
            // Only numbers shorter than 9 characters and nonzero are looked up; otherwise
            // movimento keeps its previous value.
            if (txtSeq.getStringValue().Length < 9 && txtSeq.getIntValue().isNotZero())
                movimento = MovimentoBLL.getByNumeroOS(txtSeq.getIntValue());
        }
        private void searchBySequenciaOrIde()
        {

            int cod = 0;
            int codInterno = 0;
            Guid ide = Guid.Empty;
            // Checks run in order, and the first that fits wins: nonzero with at most 9 characters
            // is a sequence; "*123" is internal code 123; more than 9 characters that parse as a
            // GUID is an Ide; otherwise a decimal number is tried.
            if (txtSeq.getIntValue().isNotZero()  && txtSeq.getStringValue().Length <= 9)
                cod = txtSeq.getIntValue(); //SE DIGITAR APENAS UM CÓDIGO SEQ.
            else if (txtSeq.getStringValue().StartsWith("*"))
                codInterno = txtSeq.getStringValue().Substring(1).toInt(); //CODIGO DO MOVIMENTO INTERNO
            else if (txtSeq.getStringValue().Length > 9 && txtSeq.getGuidValue().isNotEmpty())
                ide = txtSeq.getGuidValue(); //SE DIGITAR O CÓDIGO IDE
            else if (txtSeq.EditValue != null && BigInteger.TryParse(txtSeq.getStringValue(), out BigInteger result) && result.ToByteArray().Length <= 16)
            {
                // The code is the IDE's 16 bytes read as a signed number; a shorter byte form is sign-extended back to 16.
                byte[] bytes = Enumerable.Repeat(result.Sign < 0 ? (byte)0xFF : (byte)0, 16).ToArray();
                // Example: "-1" gives the single byte 0xFF, so all 16 bytes are 0xFF; "1" gives
                // byte 0x01 followed by fifteen zero bytes.
                result.ToByteArray().CopyTo(bytes, 0);
                ide = new Guid(bytes);
            }

            // If no branch matched, ide is still Guid.Empty and the lookup is made by that value.
            if (cod.isGreaterThanZero())
                this.movimento = MovimentoBLL.get(Entity.Login.get.Filial.Codigo, txtSeq.getIntValue());
            else if (codInterno.isGreaterThanZero())
                this.movimento = MovimentoBLL.getSaidaById(codInterno, Entity.Login.get.Filial.Codigo);
            else
                this.movimento = MovimentoBLL.get(ide, Entity.Login.get.Filial.Codigo);
        }
        private void txtSeq_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                confirmForm();
            else if (e.Key.Equals(Key.Escape))
            {
                e.Handled = true;
                this.Close();
            }
        }
        #endregion
    }
}
