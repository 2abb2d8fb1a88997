/*
 * Reads a table or tab code typed or scanned into txtSeq and resolves it to a Mesa. When asked to,
 * it also loads that table's open Movimento into the owning Venda_RapidaUI. Enter runs
 * confirmForm, which validates the text and picks a lookup by the input's shape: a short integer,
 * a 13-character code, or a Guid. It then either refreshes, adopts or merges the sale in
 * pdv.selObject and closes with a true DialogResult. Escape closes with false, and the Closing
 * handler can veto any close while no table is identified.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using MibeVio;
using BLL;
using Entity;
using Util.Exceptions;
using Util;
using System.ComponentModel;
using Util.Extensions;
using System.Linq;

namespace PDV
{
    /// <summary>
    /// Interação lógica para Venda_Rapida_SearchComandaUI.xaml
    /// </summary>
    public partial class Venda_Rapida_SearchComandaUI : ThemedWindow
    {
        public Venda_RapidaUI pdv;
        public Movimento movimento = new Movimento();
        public Mesa mesa = new Mesa();
        /// <summary>
        /// When false, confirmForm only resolves mesa and closes, skipping the duplicate check and
        /// leaving pdv unchanged.
        /// </summary>
        private bool carregarMovimento;

        public Venda_Rapida_SearchComandaUI(Venda_RapidaUI v, bool loadMovimento = true)
        {
            this.InitializeComponent();
            this.pdv = v;
            this.carregarMovimento = loadMovimento;
            this.bStatus.Content = string.Empty;
            this.txtSeq.Text = string.Empty;
            this.txtSeq.Focus();
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
        }

        private void isValid()
        {
            // The text "Mesa..." counts as empty, so the placeholder never reaches the lookups.
            if (string.IsNullOrEmpty(this.txtSeq.DisplayText.ToString()) || this.txtSeq.DisplayText.Equals("Mesa...")) throw new ExceptionFP("Informe uma mesa");
        }

        private void confirmForm()
        {
            Guid guid;
            int num1;
            try
            {
                guid = Guid.Empty;
                int result;
                num1 = 0;
                // Reset so that a table from an earlier failed attempt cannot pass the empty check
                // below or the Closing guard.
                this.mesa = new Mesa();
                this.isValid();
                if (!DXSplashScreen.IsActive)
                {
                    DXSplashScreen.Show<SplashScreen_View>();
                    DXSplashScreen.SetState((object) "Carregando mesa.");
                }
                int num2;
                // Text of up to nine characters fits an int, so plain numbers are looked up by
                // sequence number.
                if ((object) this.txtSeq.DisplayText != null && this.txtSeq.DisplayText.ToString().Length <= 9 && int.TryParse(this.txtSeq.DisplayText.ToString(), out num2))
                {
                    num1 = this.txtSeq.getIntValue();
                    this.mesa = MesaBLL.get(num1);
                }
                else if ((object) this.txtSeq.DisplayText != null && this.txtSeq.DisplayText.ToString().Length.Equals(13) && int.TryParse(this.txtSeq.DisplayText.Substring(3, this.txtSeq.DisplayText.Length - 4).ToString(), out result))
                {
                    // Reached for 13-character codes: Substring(3, Length - 4) drops the first
                    // three characters and the last one, keeping nine, so "ABC000000042X" yields
                    // 42.
                    num1 = result;
                    this.mesa = MesaBLL.get(num1);
                }
                else
                {
                    Guid g;
                    if ((object) this.txtSeq.DisplayText != null && this.txtSeq.DisplayText.ToString().Length > 9 && Guid.TryParse(this.txtSeq.DisplayText.ToString(), out g))
                    {
                        // Only text longer than nine characters that parses as a Guid is looked up
                        // by identifier.
                        guid = this.txtSeq.getGuidValue();
                        this.mesa = MesaBLL.get(guid);
                    }
                }
                // Input that fits none of the formats leaves mesa empty, and this
                // check then rejects it.
                if (this.mesa.Ide.Equals(Guid.Empty)) throw new Exception("Não foi possível identificar a mesa/comanda selecionada.");
                if (carregarMovimento)
                {
                    Mesa primeira_mesa = pdv.selObject.Movimento_Mesa.Mesa;

                    // The table already on the current sale is skipped, so entering it again
                    // reloads its movement instead of being rejected as a duplicate.
                    foreach (Mesa m in pdv.listMesas.Where(i => !i.Ide.Equals(primeira_mesa.Ide)))
                    {
                        if (m.Ide.Equals(mesa.Ide)) throw new Exception("A mesa informada já foi adicionada.");
                    }

                    this.movimento = MovimentoBLL.getLastByMesaOnlyIfOpen(this.mesa, true);
                    if (DXSplashScreen.IsActive) DXSplashScreen.Close();
                    // With no open movement, movimento becomes an empty instance and pdv is left
                    // untouched, though the dialog still closes with true.
                    if (this.movimento.Ide.Equals(Guid.Empty))
                        this.movimento = new Movimento();
                    else
                    {
                        // When this is the movement already being sold, it is replaced by the
                        // fresh copy and the table is not added again.
                        if (this.pdv.selObject.Ide.Equals(this.movimento.Ide))
                        {
                            this.pdv.selObject = this.movimento;
                            this.pdv.principal.setResult("Movimento atualizado");
                        }
                        else
                        {
                            // If the current sale already has a table, the new table's movement is
                            // merged into it under the selected seller; otherwise the loaded
                            // movement becomes the sale and is tied to this table.
                            if (this.pdv.selObject.Movimento_Mesa.Mesa.Ide.isNotEmpty())
                                this.pdv.selObject = Movimento_MesaBLL.juntarMesasTransaction(this.movimento, this.pdv.selVendedor, this.pdv.selObject.Movimento_Mesa.Mesa);
                            else
                            {
                                this.pdv.selObject = this.movimento;
                                this.pdv.selObject.Movimento_Mesa.Mesa = this.mesa;
                            }
                            this.pdv.principal.setResult(string.Format("{0} produto(s) adicionado(s) à venda", (object)this.movimento.ProdutosOnlySaidaToGourmet.Count));
                            this.pdv.listMesas.Add(mesa);
                        }
                    }
                    // Setting DialogResult closes the dialog, which raises DXWindow_Closing.
                    this.DialogResult = new bool?(true);
                }
                else
                    this.DialogResult = new bool?(true);
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive) DXSplashScreen.Close();
                // Any failure, including the duplicate-table and unknown-table errors, keeps the
                // window open and selects the text for another try.
                MessageBox.Show(ex.getCompleteExceptionMessage());
                this.txtSeq.selectAllAndFocus();
            }
            finally
            {
                // Closes the splash on every path, including the direct close when
                // carregarMovimento is false.
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();
            }
        }

        private void txtSeq_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.confirmForm();
                e.Handled = true;
            }

            if (e.Key == Key.Escape)
            {
                e.Handled = true;

                this.DialogResult = false;
                this.Close();
            }
        }

        private void DXWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // When the PDV settings require reading a comanda, any close is vetoed while mesa
                // is empty, including Escape. A missing PDV setting counts as not required.
                if ((Login.get.PDV?.Solicita_Leitura_Comanda ?? false) && this.mesa.Ide.isEmpty())
                {
                    e.Cancel = true;
                    throw new ExceptionFP("Informe uma mesa ou comanda!");
                }
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive) DXSplashScreen.Close();
                // The message goes to the status label instead of a message box, since the window
                // stays open.
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
    }
}
