/*
 * Builds, signs and sends the driver-inclusion event for one MDF-e driver, writing each step to
 * lblHistorico as it goes. The driver object comes from the caller and is changed in place. On the
 * registered-event status, its pending flag is cleared, the movement's drivers are saved and the
 * send button is disabled, so further clicks cannot resend it.
 */
using System;
using System.Windows;
using BLL;
using BLL.NFe.XML;
using DevExpress.Xpf.Core;
using Entity;
using Util.Extensions;
using static Entity.Enumerators.DfeEnumerators;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Sends the inclusion of a pending driver in an authorized MDF-e; once the event is
    /// registered the driver is no longer pending and the drivers are saved.
    /// </summary>
    public partial class SaidaUI_AdicionarCondutorMDFe : ThemedWindow
    {
        private readonly Movimento mov;
        private readonly MovimentoMDFe condutor;

        public SaidaUI_AdicionarCondutorMDFe(Movimento movimento, MovimentoMDFe mdfeCondutor)
        {
            InitializeComponent();
            mov = movimento;
            condutor = mdfeCondutor;
            txtCondutor.Text = condutor.CondutorNome;
            txtCpf.Text = condutor.CondutorCPF;
        }

        private void enviar()
        {
            lblHistorico.Text = "1>   Gerando XML de inclusão do condutor" + Environment.NewLine;
            string xml = NfCondutorBLL.getXMLCondutor(mov, condutor);

            lblHistorico.Text += "2>   Assinando XML" + Environment.NewLine;
            // The unsigned XML is signed with the logged-in branch before it is sent; sending uses
            // only the signed text.
            string xmlAssinado = NfCondutorBLL.AssinarXML(Login.get.Filial, xml, mov, true);

            lblHistorico.Text += "3>   Enviando inclusão do condutor" + Environment.NewLine;
            Movimento_NFe retorno = NfCondutorBLL.NFeEnviarCondutor(xmlAssinado);
            // The returned code and description are shown whatever the outcome, so a rejection is
            // visible in the history.
            lblHistorico.Text += string.Format("4>   {0} - {1}{2}", retorno.Codigo_Status, retorno.Descricao_Status, Environment.NewLine);

            // Any other status leaves the driver pending and saves nothing, so the send can be
            // retried.
            if (retorno.Codigo_Status.Equals(RetornoRecepcaoEventoEnumerator.EventoRegistradoVinculadoNfe.toInt()))
            {
                condutor.CondutorPendente = false;
                MovimentoBLL.saveMDFeCondutoresTransaction(mov);
                btnEnviar.IsEnabled = false;
            }
        }

        private void btnEnviar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                enviar();
            }
            catch (Exception ex)
            {
                // An exception stops the sequence at the step that threw, and the history shows
                // the last step reached.
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
