/*
 * Renders a national NFS-e (DANFSe) as a DevExpress report from one Movimento. The constructor
 * parses the authorization XML stored on the movement with DanfseParserBLL and copies each parsed
 * section into a label. Many labels fall back to the movement's own Filial or Cli_For data, or to
 * "-", and text is capped to a per-label length. The movement is kept in a field so that
 * NFe_Report_AfterPrint can later read its NFS-e status and stamp a matching watermark on every
 * printed page.
 */
using System;
using System.Linq;
using DevExpress.XtraReports.UI;
using System.Drawing;
using Entity;
using Util;
using Util.Extensions;

using Entity.Models.View.DfeViewModels;
using BLL.NFe.XML.NFSe;

namespace MibeVio.Comercial
{
    public partial class NFSeNacionalReport : XtraReport
    {
        /// <summary>
        /// Builds the whole report in one pass. The code dereferences selObject.Dados_NFe, its
        /// XML_Autorizacao, Filial, Filial.Cidades and Cli_For without checks, so all of them must
        /// be present.
        /// </summary>
        public NFSeNacionalReport(Movimento selObject)
        {
            // The designer-created labels assigned below exist only after this call, so it has to
            // run first.
            InitializeComponent();

            // Stored in the field that NFe_Report_AfterPrint reads once printing is over.
            movimento = selObject;

            // Nearly every label value below comes from this parsed object rather than from the
            // database entities, so the report shows what was authorized.
            var danfse = new DanfseParserBLL().Parse(movimento.Dados_NFe.XML_Autorizacao);
            Movimento_NFe nfe = movimento.Dados_NFe;
            Filial fil = movimento.Filial;
            Cli_For cli = movimento.Cli_For;
            Movimento_Produto item = movimento.ServicosOnlyEntradaSaida.FirstOrDefault();

            // ===== DADOS PRINCIPAIS DA NFS-e =====
            lblChaveAcesso.Text = nfe.Chave_Acesso;
            lblNumeroNfse.Text = danfse.DadosNfse.NumeroNfse;
            lblNumeroDps.Text = danfse.DadosNfse.NumeroDps;
            lblCompetenciaNfse.Text = danfse.DadosNfse.Competencia;
            lblSerieDps.Text = danfse.DadosNfse.SerieDps;
            lblDataHoraEmissaoNfse.Text = danfse.DadosNfse.DataHoraEmissaoNfse;
            lblDataHoraEmissaoDps.Text = danfse.DadosNfse.DataHoraEmissaoDps;
            lblEmitenteNfse.Text = danfse.DadosNfse.Emitente;
            // The number passed to formatMaxLenghtWithEllipsis differs per label: 40 here, 80 for
            // names and addresses, 2000 for the notes.
            lblSituacaoNfse.Text = danfse.DadosNfse.Situacao.formatMaxLenghtWithEllipsis(40);
            lblFinalidadeNfse.Text = danfse.DadosNfse.Finalidade.formatMaxLenghtWithEllipsis(40);

            // ===== CABEÇALHO =====
            lblMunicipio.Text = $"Município: {fil.Cidade} - {fil.UF}";
            lblAmbienteGerador.Text = $"Ambiente gerador: {danfse.Cabecalho.AmbienteGerador}";
            lblTipoAmbiente.Text = $"Tipo de Ambiente: {danfse.Cabecalho.TipoAmbiente}";
            // The "no legal validity" notice is visible only when the document was issued in the
            // homologação environment.
            lblNfseSemValidadeJuridica.Visible = movimento.Dados_NFe.isHomologacao();

            // ===== CÓDIGO DE BARRAS =====
            xrBarCode1.Text = "https://www.nfse.gov.br/ConsultaPublica/?tpc=1&chave=" + nfe.Chave_Acesso;

            // ===== DADOS DO EMITENTE =====
            lblCnpjEmitente.Text = danfse.Prestador.CnpjCpfNif.formatCpfCnpj().whenDefaultReturn(fil.CNPJ);
            // Fallbacks chain left to right and truncation comes last. When the XML name is
            // default, the Filial name is used and is capped at 80 characters too.
            lblNomeEmitente.Text = danfse.Prestador.NomeEmpresarial.whenDefaultReturn(fil.Nome)
                .formatMaxLenghtWithEllipsis(80);
            // Three levels: the XML address, then the Filial's full address, then "-" if both are
            // default.
            lblEnderecoEmitente.Text = danfse.Prestador.EnderecoCompleto.whenDefaultReturn(fil.getEndereco_Completo).whenDefaultReturn("-")
                .formatMaxLenghtWithEllipsis(80);
            lblSimplesNacionalDataCompetencia.Text = danfse.Prestador.SimplesNacionalCompetencia.formatMaxLenghtWithEllipsis(40);
            // The fallback comes from the invoice's own Filial, not from the logged-in branch.
            lblInscricaoMunicipalEmitente.Text = danfse.Prestador.IndicadorMunicipal.whenDefaultReturn(fil.Inscricao_Municipal).whenDefaultReturn("-");
            lblEmailEmitente.Text = danfse.Prestador.Email.whenDefaultReturn("-").formatMaxLenghtWithEllipsis(80);
            lblMunicipioEmitente.Text = $"{fil.Cidade} / {fil.UF}"
              .formatMaxLenghtWithEllipsis(37);
            lblRegimeApuracaoTributariaSnEmitente.Text = danfse.Prestador.RegimeApuracaoSn.whenDefaultReturn("-").formatMaxLenghtWithEllipsis(80);
            lblTelefoneEmitente.Text = danfse.Prestador.Telefone.whenDefaultReturn(fil.Telefone).whenDefaultReturn("-")
                .formatMaxLenghtWithEllipsis(20);
            // The interpolated fallback is built before the call, so fil.Cidades is read even when
            // the XML supplies the CEP.
            lblCepEmitente.Text = danfse.Prestador.CodigoIbgeCep.whenDefaultReturn($"{fil.Cidades.Cod_Cidade} / {fil.CEP}")
                .formatMaxLenghtWithEllipsis(21);

            // ===== DADOS DO TOMADOR =====
            lblCnpjTomador.Text = danfse.Tomador.CnpjCpfNif.formatCpfCnpj();
            lblNomeTomador.Text = danfse.Tomador.NomeEmpresarial;
            // Here ?? is used, so the client's address replaces the XML value only when it is
            // null, not on any other default. Whatever results then falls back to "-".
            lblEnderecoTomador.Text = (danfse.Tomador.EnderecoCompleto ?? cli.getEndereco_Completo).whenDefaultReturn("-")
                .formatMaxLenghtWithEllipsis(80);
            lblInscricaoMunicipalTomador.Text = danfse.Tomador.IndicadorMunicipal;
            lblEmailTomador.Text = danfse.Tomador.Email.whenDefaultReturn("-").formatMaxLenghtWithEllipsis(80);
            // City and state come from Cli_For, not from the XML.
            lblMunicipioTomador.Text = $"{cli.Cidade} / {cli.UF}"
                .formatMaxLenghtWithEllipsis(37);
            lblTelefoneTomador.Text = danfse.Tomador.Telefone.whenDefaultReturn("-").formatMaxLenghtWithEllipsis(20);
            lblCepTomador.Text = danfse.Tomador.CodigoIbgeCep.formatMaxLenghtWithEllipsis(21);

            // ===== DADOS DO SERVIÇO =====
            lblCodigoTributacaoNacionalServico.Text = danfse.ServicoPrestado.CodigoTributacaoNacMun.formatMaxLenghtWithEllipsis(14);
            lblCodigoNbs.Text = danfse.ServicoPrestado.CodigoNbs.whenDefaultReturn("-").formatMaxLenghtWithEllipsis(12);
            // The service location is always the invoice branch's city and state, whatever the XML
            // holds.
            lblLocalPrestacaoServico.Text = $"{fil.Cidade} / {fil.UF} / BR";
            lblDescrCodigoMunicipal.Text = danfse.ServicoPrestado.DescricaoCodigoTributacao.formatMaxLenghtWithEllipsis(170);
            lblNomeServico.Text = danfse.ServicoPrestado.DescricaoServico.formatMaxLenghtWithEllipsis(1300);
            lblTributacaoIssqn.Text = danfse.TributacaoMunicipal.TipoTributacao.formatMaxLenghtWithEllipsis(21);
            // Same text as the service location above, but capped at 42 characters.
            lblPaisResultadoPrestacaoServico.Text = $"{fil.Cidade} / {fil.UF} / BR"
                .formatMaxLenghtWithEllipsis(42);
            lblRegimeEspecial.Text = danfse.TributacaoMunicipal.RegimeEspecialTributacao.formatMaxLenghtWithEllipsis(27);
            lblTipoImunidade.Text = danfse.TributacaoMunicipal.TipoImunidade.formatMaxLenghtWithEllipsis(40);
            lblSuspencaoIssqn.Text = danfse.TributacaoMunicipal.SuspensaoExigibilidade.whenDefaultReturn("-").formatMaxLenghtWithEllipsis(40);
            lblNumeroProcessoSuspensao.Text = danfse.TributacaoMunicipal.NumeroProcessoSuspensao.whenDefaultReturn("-").formatMaxLenghtWithEllipsis(30);
            lblBeneficioMunicipal.Text = danfse.TributacaoMunicipal.BeneficioMunicipal.whenDefaultReturn("-").formatMaxLenghtWithEllipsis(40);
            lblCalculoBeneficioMunicipal.Text = danfse.TributacaoMunicipal.CalculoBm.whenDefaultReturn("-");

            // ===== VALORES TRIBUTÁVEIS =====
            lblTotalDeducaoReducao.Text = danfse.TributacaoMunicipal.TotalDeducoesReducoes.whenDefaultReturn("-");
            lblDescontoIncondServico.Text = danfse.TributacaoMunicipal.DescontoIncondicionado.whenDefaultReturn("-");
            lblBcIssqn.Text = danfse.TributacaoMunicipal.BcIssqn.whenDefaultReturn("-");
            lblAliquotaAplicadaServico.Text = danfse.TributacaoMunicipal.AliquotaAplicada.whenDefaultReturn("-");
            lblRetencaoIssqn.Text = danfse.TributacaoMunicipal.RetencaoIssqn.whenDefaultReturn("-");
            lblIssqnApurado.Text = danfse.TributacaoMunicipal.IssqnApurado.whenDefaultReturn("-");

            // ===== TRIBUTOS FEDERAIS RETIDOS =====
            lblIrrf.Text = danfse.TributacaoFederal.Irrf.whenDefaultReturn("-");
            lblCpRetido.Text = danfse.TributacaoFederal.ContribuicaoPrevidenciaria.whenDefaultReturn("-");
            lblCsllRetido.Text = danfse.TributacaoFederal.ContribuicoesSociaisRetidas.whenDefaultReturn("-");
            lblPisDebitoApuracaoPropria.Text = danfse.TributacaoFederal.PisDebitoProprio.whenDefaultReturn("-");
            lblCofinsDebitoApuracaoPropria.Text = danfse.TributacaoFederal.CofinsDebitoProprio.whenDefaultReturn("-");
            lblDescricaoContribuicaoSocialRetida.Text = danfse.TributacaoFederal.DescricaoContribuicoesSociais.whenDefaultReturn("-");

            // ===== TRIBUTAÇÃO IBS/CBS =====
            lblCstCclassTribIbsCbs.Text = danfse.TributacaoIbsCbs.CstCClassTrib.whenDefaultReturn("-");
            lblIndOpIbsCbs.Text = danfse.TributacaoIbsCbs.IndicadorOperacaoIbgeMunicipioUf.whenDefaultReturn("-");
            lblExclusoesReducoesBcIbsCbs.Text = danfse.TributacaoIbsCbs.ExclusoesReducoes.whenDefaultReturn("-");
            lblBcAposExclusoesIbsCbs.Text = danfse.TributacaoIbsCbs.BaseCalculoAposExclusoes.whenDefaultReturn("-");
            lblRedAliqIbsCbs.Text = danfse.TributacaoIbsCbs.ReducaoAliquotaIbsCbs.whenDefaultReturn("-");
            lblAliqIbsCbs.Text = danfse.TributacaoIbsCbs.AliquotaIbsUfMun.whenDefaultReturn("-");
            lblAliqEfetIbsMun.Text = danfse.TributacaoIbsCbs.AliqEfetivaMunIbs.whenDefaultReturn("-");
            lblValorApuradoMunicipalIbs.Text = danfse.TributacaoIbsCbs.ValorApuradoMunIbs.whenDefaultReturn("-");
            lblAliqEfetIbsUf.Text = danfse.TributacaoIbsCbs.AliqEfetivaEstIbs.whenDefaultReturn("-");
            lblValorApuradoEstadualIbs.Text = danfse.TributacaoIbsCbs.ValorApuradoEstIbs.whenDefaultReturn("-");
            lblValorTotalApuradoIbs.Text = danfse.TributacaoIbsCbs.ValorTotalApuradoIbs.whenDefaultReturn("-");
            lblAliquotaCbs.Text = danfse.TributacaoIbsCbs.AliquotaCbs.whenDefaultReturn("-");
            lblAliquotaEfetivaCbs.Text = danfse.TributacaoIbsCbs.AliquotaEfetivaCbs.whenDefaultReturn("-");
            lblTotalApuradoCbs.Text = danfse.TributacaoIbsCbs.ValorTotalApuradoCbs.whenDefaultReturn("-");

            // ===== VALORES TOTAIS =====
            lblValorOperacaoServico.Text = danfse.ValoresTotais.ValorOperacao;
            lblTotalDescIncondicionado.Text = danfse.ValoresTotais.DescontoIncondicionado;
            lblTotalDescCondicionado.Text = danfse.ValoresTotais.DescontoCondicionado;
            lblTotalRetencoes.Text = danfse.ValoresTotais.TotalRetencoes;
            lblValorLiquidoNfse.Text = danfse.ValoresTotais.ValorLiquidoNfse;
            lblTotalIbsCbs.Text = danfse.ValoresTotais.TotalIbsCbs;
            // When the net value including IBS/CBS is default, the plain net NFS-e value is
            // repeated instead.
            lblValorLiquidoNfseIbsCbs.Text = danfse.ValoresTotais.ValorLiquidoNfseIbsCbs.whenDefaultReturn(danfse.ValoresTotais.ValorLiquidoNfse);

            // ===== INFORMAÇÕES COMPLEMENTARES =====
            lblInfoComplementar.Text = movimento.Observacao.formatMaxLenghtWithEllipsis(2000);

            // The detail band iterates over the service items of the movement.
            this.DataSource = selObject.ServicosOnlyEntradaSaida;
        }

        /// <summary>
        /// Returns a new watermark on each call: diagonal gray Arial 60 text drawn behind the page
        /// content with transparency 180.
        /// </summary>
        private DevExpress.XtraPrinting.Drawing.Watermark CriarMarcaDagua(string watermark)
        {
            var markforWatermark = new DevExpress.XtraPrinting.Drawing.Watermark();
            markforWatermark.Text = watermark;
            markforWatermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
            markforWatermark.Font = new Font("Arial", 60, FontStyle.Regular);
            markforWatermark.ForeColor = Color.Gray;
            markforWatermark.TextTransparency = 180;
            markforWatermark.ShowBehind = true;
            return markforWatermark;
        }

        /// <summary>
        /// Chooses the watermark from the stored movement's status after the document has printed.
        /// Cancellation is checked first, so a cancelled note always reads "CANCELADA". Otherwise,
        /// any status other than "A" or "T" gets the two-line preview text; for example "X", if
        /// isCancelada rejects it, gets "Pré-visualização / Sem valor fiscal". For "A" or "T" the
        /// variable stays null. NFe_Situacao must not be null, because Equals is called on it.
        /// </summary>
        private void NFe_Report_AfterPrint(object sender, EventArgs e)
        {
            DevExpress.XtraPrinting.Drawing.Watermark markForWatermark = null;
            if (movimento.Dados_NFe.isCancelada())
                markForWatermark = CriarMarcaDagua("CANCELADA");
            else
                if (!movimento.Dados_NFe.NFe_Situacao.Equals('A'.ToString()) &&
                    !movimento.Dados_NFe.NFe_Situacao.Equals('T'.ToString()))
                {
                    // Environment.NewLine splits the text across two lines of the watermark.
                    markForWatermark = CriarMarcaDagua("Pré-visualização" + Environment.NewLine + "Sem valor fiscal");
                }

            // The same watermark instance, or null for "A" and "T", is assigned to every generated
            // page.
            for (int i = 0; i < this.Pages.Count; i++)
                this.Pages[i].AssignWatermark(markForWatermark);
        }
    }
}
