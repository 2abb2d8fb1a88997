/*
 * A dialog that turns the text typed or scanned into txtSeq into a Mesa and, when
 * carregarMovimento is set, joins that table's open Movimento to the sale held by the parent
 * window pdv. Enter runs confirmForm and Escape cancels. confirmForm changes pdv.selObject and
 * pdv.listMesas directly, so the caller sees the new sale and table list as soon as the dialog
 * closes. The Closing handler can refuse to close while the PDV requires a tab and neither this
 * dialog nor the current sale has a table.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using MibeVio;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;
using static System.Windows.Visibility;

namespace PDV
{
    /// <summary>
    /// Lógica interna para Venda_Rapida_SearchComandaUI.xaml
    /// </summary>
    public partial class Venda_Rapida_SearchComandaUI
    {
        public Venda_RapidaUI pdv;
        public Movimento movimento = new Movimento();
        public Mesa mesa = new Mesa();
        private bool carregarMovimento;
        private bool habilitaAutoatendimento;
        public bool naoQuerAdicionarMaisComandas = true;

        public Venda_Rapida_SearchComandaUI(Venda_RapidaUI v, bool loadMovimento = true, bool habilitaAutoatendimento = false)
        {
            InitializeComponent();
            pdv = v;
            this.habilitaAutoatendimento = habilitaAutoatendimento;
            carregarMovimento = loadMovimento;
            bStatus.Content = string.Empty;
            txtSeq.Text = string.Empty;
            txtSeq.Focus();
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            // In self-service mode this starts false, so only btnFecharSemAdicionarMaisComanda
            // sets it to true; in other modes it stays true.
            naoQuerAdicionarMaisComandas = Login.get.PDV.isNotModoAutoatendimento();
            lblTitulo.Visibility = btnFecharSemAdicionarMaisComanda.Visibility = Login.get.PDV.isModoAutoatendimento().toVisibility();
            // The self-service layout shows the title and the extra button, so it needs the taller
            // window.
            this.Height = Login.get.PDV.isModoAutoatendimento() ? 310 : 180;
        }

        private void isValid()
        {
            if (string.IsNullOrEmpty(txtSeq.DisplayText.ToString()) || txtSeq.DisplayText.Equals("Mesa...")) throw new ExceptionFP("Informe uma mesa");
        }

        private void confirmForm()
        {
            try
            {
                Guid id_mesa_comanda = Guid.Empty;
                int seq_comanda_mesa = 0;

                isValid();

                if (!DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                {
                    DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen);
                    CommonVr.setSplashScreenState("Carregando mesa ou comanda.");
                }

                // Up to 9 digits always fits an int, because 999999999 is below int.MaxValue. For
                // example, "42" gives table sequence 42.
                if (txtSeq.DisplayText != null && txtSeq.DisplayText.ToString().Length <= 9 && int.TryParse(txtSeq.DisplayText.ToString(), out int teste2))
                {
                    seq_comanda_mesa = txtSeq.getIntValue();
                    mesa = MesaBLL.get(seq_comanda_mesa);
                }
                else if ((txtSeq.DisplayText) != null && txtSeq.DisplayText.ToString().Length.Equals(13) && int.TryParse(txtSeq.DisplayText.Substring(3, txtSeq.DisplayText.Length - 4).ToString(), out int tstLeitura))
                {
                    // For a 13-character code, Substring(3, 9) drops the first 3 characters and
                    // the last one. For example, "7890000000425" gives "000000042", which parses
                    // as 42.
                    seq_comanda_mesa = tstLeitura;
                    mesa = MesaBLL.get(seq_comanda_mesa);
                }
                else if (txtSeq.DisplayText != null && txtSeq.DisplayText.ToString().Length > 9 && Guid.TryParse(txtSeq.DisplayText.ToString(), out Guid teste))
                {
                    // Longer text that parses as a Guid looks up the table by id. If no branch
                    // matched, mesa is not reloaded and the check below decides.
                    id_mesa_comanda = txtSeq.getGuidValue();
                    mesa = MesaBLL.get(id_mesa_comanda);
                }

                if (mesa.Ide.isEmpty()) throw new Exception("Não foi possível identificar a mesa/comanda selecionada.");

                if (carregarMovimento)
                {
                    Mesa primeira_mesa = pdv.selObject.Movimento_Mesa.Mesa;
                    // The sale's first table is skipped, so typing it again is not rejected here
                    // and reaches the same-movement refresh below.
                    foreach (Mesa m in pdv.listMesas.Where(i => !i.Ide.Equals(primeira_mesa.Ide)))
                    {
                        if (m.Ide.Equals(mesa.Ide)) throw new Exception("A mesa informada já foi adicionada.");
                    }

                    movimento = MovimentoBLL.getLastByMesaOnlyIfOpen(mesa);
                    CommonVr.hideSplashScreen();

                    // If the table has no open movement, the dialog still returns true and pdv is
                    // left unchanged.
                    if (movimento.Ide.isEmpty())
                    {
                        movimento = new Movimento();
                    }
                    else
                    {
                        // It is the same movement already on screen, so it is only reloaded.
                        if (pdv.selObject.Ide.Equals(movimento.Ide))
                        {
                            pdv.selObject = movimento;
                            pdv.principal.setResult("Movimento atualizado");
                        }
                        else
                        {
                            // If the current sale already has a table, the two are merged in one
                            // transaction and the merged result becomes the sale. Otherwise the
                            // table's movement is taken as it is and the table is attached to it.
                            if (pdv.selObject.Movimento_Mesa.Mesa.Ide.isNotEmpty())
                                pdv.selObject = Movimento_MesaBLL.juntarMesasTransaction(movimento, pdv.selVendedor, pdv.selObject.Movimento_Mesa.Mesa); //junta mesas
                            else
                            {
                                pdv.selObject = movimento;
                                pdv.selObject.Movimento_Mesa.Mesa = mesa;
                            }

                            pdv.principal.setResult(string.Format("{0} produto(s) adicionado(s) à venda", movimento.ProdutosOnlySaidaToGourmet.Count));
                            // Recording the table here lets the loop above reject it the next time
                            // it is entered.
                            pdv.listMesas.Add(mesa);
                        }
                    }
                    DialogResult = true;
                }
                else DialogResult = true;
            }
            catch (Exception x)
            {
                // Resetting mesa keeps the caller and the Closing check from seeing the table that
                // failed.
                mesa = new Mesa();
                CommonVr.hideSplashScreen();
                MessageBox.Show(x.getCompleteExceptionMessage());
                // Focus is queued at Render priority so it runs after the MessageBox has closed
                // and the window is active again.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() =>
                {
                    txtSeq.selectAllAndFocus();
                }));
            }
            finally { CommonVr.hideSplashScreen(); }
        }

        private void txtSeq_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                confirmForm();
                // Marked handled only after confirmForm, which may already have closed the window
                // by setting DialogResult.
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                e.Handled = true;
                DialogResult = false;
                Close();
            }
        }
        private void btnFecharSemAdicionarMaisComanda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Tells the caller to stop asking for more tabs.
                naoQuerAdicionarMaisComandas = true;
                DialogResult = true;
                Close();
            }
            catch (Exception x)
            {
                Entity.Extensions.setExceptionMessage(bStatus, x);
            }
        }

        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Setting DialogResult or pressing Escape also raises this event. Cancel is set
                // before the throw, so the close stays blocked and the catch shows the message in
                // bStatus.
                if (Login.get.PDV?.Solicita_Leitura_Comanda == true && mesa.Ide.isEmpty() && pdv.selObject.Movimento_Mesa.Mesa__Ide.isEmpty())
                {
                    e.Cancel = true;
                    throw new ExceptionFP("Informe uma mesa ou comanda!");
                }
            }
            catch (Exception x)
            {
                CommonVr.hideSplashScreen();
                Entity.Extensions.setExceptionMessage(bStatus, x);
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() =>
                {
                    txtSeq.selectAllAndFocus();
                }));
            }
        }
    }
}
