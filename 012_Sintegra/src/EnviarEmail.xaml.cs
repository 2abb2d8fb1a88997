/*
 * Fills the address and a server list headed by a default entry, then sends on click and closes
 * only when the send does not throw.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using Util.Collections;

namespace Sintegra {
    /// <summary>
    /// Sends the last generated Sintegra file of the period to the accountant through
    /// SintegraBLL.enviarEmailEmissao, by the system's server or one of the branch's own.
    /// </summary>
    public partial class EnviarEmail : ThemedWindow {
        private readonly string caminho;
        private readonly DateRangeVr periodo;

        public EnviarEmail(string caminho, string email, DateRangeVr periodo) {
            InitializeComponent();
            this.caminho = caminho;
            this.periodo = periodo;

            txtEmail.Text = email;
            List<Servidor_Email> listServidorEmail = Servidor_EmailBLL.listServidorEmail();
            // The Codigo 0 entry stands for the system's default server and is selected first, so
            // a choice exists even when the branch has no server of its own.
            listServidorEmail.Insert(0, new Servidor_Email() { Codigo = 0, Configuracao = "Padrão do MibeVio" });
            cbServidorEmail.ItemsSource = listServidorEmail;
            cbServidorEmail.SelectedIndex = 0;
        }

        private void btnEnviar_Click(object sender, RoutedEventArgs e) {
            try {
                // The Codigo 0 entry is passed like any other server; the address goes as typed.
                SintegraBLL.enviarEmailEmissao(caminho, txtEmail.Text, (Servidor_Email)cbServidorEmail.SelectedItem, periodo);
                MessageBox.Show("E-mail enviado!");
                Close();
            } catch (Exception ex) {
                // The window stays open, so the address or server can be changed and the send
                // retried.
                MessageBox.Show("Erro: " + ex.getExceptionMessage());
            }
        }
    }
}
