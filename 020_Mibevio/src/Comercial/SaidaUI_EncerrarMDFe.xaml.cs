/*
 * Builds, signs and sends the MDF-e closure event, writing the steps to lblHistorico. The
 * parameterless constructor leaves mov null and the key and protocol editable, so the XML is built
 * from the typed text. The movement constructor fills and locks both fields and builds from the
 * movement instead. The outcome is stored only when a movement is present: the closed flag is set
 * and saved through MovimentoBLL.saveNfeTransaction.
 */
using System;
using System.Windows;
using BLL;
using BLL.NFe.XML;
using DevExpress.Xpf.Core;
using Entity;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Enumerators.DfeEnumerators;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Sends the closure event of an authorized MDF-e: the movement's own (from the MDF-e screen),
    /// or one known only by its access key and protocol (from the MDF-e list).
    /// </summary>
    public partial class SaidaUI_EncerrarMDFe : ThemedWindow
    {
        /// <summary>
        /// Null when the window is opened without a movement; each branch in encerrar checks it.
        /// </summary>
        private readonly Movimento mov;

        public SaidaUI_EncerrarMDFe()
        {
            InitializeComponent();
        }

        public SaidaUI_EncerrarMDFe(Movimento movimento) : this()
        {
            mov = movimento;
            txtChave.Text = mov.Dados_NFe.getChaveAcesso;
            txtProtocolo.Text = mov.Dados_NFe.Protocolo_Autorizacao;
            // The fields are locked so the event uses the movement's stored key and protocol.
            txtChave.IsReadOnly = txtProtocolo.IsReadOnly = true;
        }

        private void encerrar()
        {
            // This check applies only in free-entry mode; with a movement the values come from
            // Dados_NFe and are not checked here.
            if (mov == null && (txtChave.Text.isEmpty() || txtProtocolo.Text.isEmpty()))
                throw new ExceptionFP("Informe a chave de acesso e o protocolo da MDF-e");

            lblHistorico.Text = "1>   Gerando XML de encerramento" + Environment.NewLine;
            string xml = mov != null ? NfEnceraramentoBLL.getXMLEncerramento(mov) : NfEnceraramentoBLL.getXMLEncerramento(txtChave.Text, txtProtocolo.Text);

            lblHistorico.Text += "2>   Assinando XML" + Environment.NewLine;
            // AssinarXML takes a movement, so a new empty one is passed when there is none.
            string xmlAssinado = NfEnceraramentoBLL.AssinarXML(Login.get.Filial, xml, mov ?? new Movimento(), true);

            lblHistorico.Text += "3>   Enviando encerramento" + Environment.NewLine;
            Movimento_NFe retorno = NfEnceraramentoBLL.NFeEnviarEncerramento(xmlAssinado);
            lblHistorico.Text += string.Format("4>   {0} - {1}{2}", retorno.Codigo_Status, retorno.Descricao_Status, Environment.NewLine);

            // Only a registered event closes the movement's MDF-e; any other answer is just shown.
            if (mov != null && retorno.Codigo_Status.Equals(RetornoRecepcaoEventoEnumerator.EventoRegistradoVinculadoNfe.toInt()))
            {
                mov.Dados_NFe.Encerrado = true;
                MovimentoBLL.saveNfeTransaction(mov, false);
                // The button stays enabled after a free-entry success, because that path stores
                // nothing and never reaches this line.
                btnEncerrar.IsEnabled = false;
            }
        }

        private void btnEncerrar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                encerrar();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
