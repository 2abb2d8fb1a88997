using System;
using System.Linq;
using System.Windows;
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Sets by hand the situation of a movement's fiscal document (as when the tax authority's
    /// answer was lost), and saves the document.
    /// </summary>
    public partial class SaidaUIGerenciarSituacao : ThemedWindow
    {
        private readonly Movimento movimento;

        private static readonly Movimento_NFe.SITUACAO[] situacoes =
        {
            Movimento_NFe.SITUACAO.PENDENTE, Movimento_NFe.SITUACAO.AUTORIZADA, Movimento_NFe.SITUACAO.CANCELADA,
            Movimento_NFe.SITUACAO.INUTILIZADA, Movimento_NFe.SITUACAO.ENCERRADA
        };

        public SaidaUIGerenciarSituacao(Movimento mov)
        {
            InitializeComponent();
            movimento = mov;
            movimento.setTipoDfeExistente();
            txtDocumento.Text = movimento.Dados_NFe.getModelo.toStringDescription() + " " + movimento.Dados_NFe.Numero_Nota;
            txtSituacaoAtual.Text = movimento.Dados_NFe.NFe_Situacao;
            cbSituacao.ItemsSource = situacoes.Select(i => i.ToString()).ToList();
            cbSituacao.SelectedIndex = Array.FindIndex(situacoes, i => ((char)i).ToString().Equals(movimento.Dados_NFe.NFe_Situacao));
        }

        /// <summary>
        /// The situation is read from the document's flags and status code, so those are what is
        /// set: pending clears them all, authorized sets status 100 (6000 on a CF-e), the others set their flag.
        /// </summary>
        private static void setSituacao(Movimento_NFe dfe, Movimento_NFe.SITUACAO situacao)
        {
            dfe.Cancelado = situacao == Movimento_NFe.SITUACAO.CANCELADA;
            dfe.Inutilizada = situacao == Movimento_NFe.SITUACAO.INUTILIZADA;
            dfe.Encerrado = situacao == Movimento_NFe.SITUACAO.ENCERRADA;
            if (situacao == Movimento_NFe.SITUACAO.AUTORIZADA) dfe.Codigo_Status = dfe.isCfe() ? 6000 : 100;
            else if (situacao == Movimento_NFe.SITUACAO.PENDENTE) dfe.Codigo_Status = 0;
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (cbSituacao.SelectedIndex < 0)
                {
                    lblStatus.Text = "Selecione a situação";
                    return;
                }
                // Only a document already made has a situation: a new one would take the branch's next number.
                if (movimento.Dados_NFe.Ide.isEmpty())
                {
                    lblStatus.Text = "O movimento não possui documento fiscal";
                    return;
                }
                setSituacao(movimento.Dados_NFe, situacoes[cbSituacao.SelectedIndex]);
                MovimentoBLL.saveNfeTransaction(movimento, false);
                txtSituacaoAtual.Text = movimento.Dados_NFe.NFe_Situacao;
                lblStatus.Text = "Situação salva";
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.getExceptionMessage();
            }
        }
    }
}
