namespace MibeVio.Comercial
{
    partial class NFSeNacionalReport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrPanel10 = new DevExpress.XtraReports.UI.XRPanel();
            this.lblCsllRetido = new DevExpress.XtraReports.UI.XRLabel();
            this.lblCofinsDebitoApuracaoPropria = new DevExpress.XtraReports.UI.XRLabel();
            this.lblCpRetido = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDescricaoContribuicaoSocialRetida = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPisDebitoApuracaoPropria = new DevExpress.XtraReports.UI.XRLabel();
            this.lblIrrf = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel25 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel117 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel102 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel127 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel119 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel115 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel129 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel9 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel65 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel77 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblLocalPrestacaoServico = new DevExpress.XtraReports.UI.XRLabel();
            this.lblCodigoNbs = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel89 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblCodigoTributacaoNacionalServico = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel87 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblNomeServico = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel14 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDescrCodigoMunicipal = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel8 = new DevExpress.XtraReports.UI.XRPanel();
            this.lblAliquotaAplicadaServico = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDescontoIncondServico = new DevExpress.XtraReports.UI.XRLabel();
            this.lblSuspencaoIssqn = new DevExpress.XtraReports.UI.XRLabel();
            this.lblIssqnApurado = new DevExpress.XtraReports.UI.XRLabel();
            this.lblCalculoBeneficioMunicipal = new DevExpress.XtraReports.UI.XRLabel();
            this.lblBeneficioMunicipal = new DevExpress.XtraReports.UI.XRLabel();
            this.lblRegimeEspecial = new DevExpress.XtraReports.UI.XRLabel();
            this.lblBcIssqn = new DevExpress.XtraReports.UI.XRLabel();
            this.lblNumeroProcessoSuspensao = new DevExpress.XtraReports.UI.XRLabel();
            this.lblRetencaoIssqn = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTotalDeducaoReducao = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTipoImunidade = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel18 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel96 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel55 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel86 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel94 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel60 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel83 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel30 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel39 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel35 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel78 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel92 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel47 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTributacaoIssqn = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPaisResultadoPrestacaoServico = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel43 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel80 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel7 = new DevExpress.XtraReports.UI.XRPanel();
            this.lblCepTomador = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTelefoneTomador = new DevExpress.XtraReports.UI.XRLabel();
            this.lblMunicipioTomador = new DevExpress.XtraReports.UI.XRLabel();
            this.lblEmailTomador = new DevExpress.XtraReports.UI.XRLabel();
            this.lblInscricaoMunicipalTomador = new DevExpress.XtraReports.UI.XRLabel();
            this.lblEnderecoTomador = new DevExpress.XtraReports.UI.XRLabel();
            this.lblNomeTomador = new DevExpress.XtraReports.UI.XRLabel();
            this.lblCnpjTomador = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel8 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel64 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel52 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel48 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel68 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel62 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel70 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel73 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel59 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel6 = new DevExpress.XtraReports.UI.XRPanel();
            this.lblCepEmitente = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTelefoneEmitente = new DevExpress.XtraReports.UI.XRLabel();
            this.lblInscricaoMunicipalEmitente = new DevExpress.XtraReports.UI.XRLabel();
            this.lblEmailEmitente = new DevExpress.XtraReports.UI.XRLabel();
            this.lblMunicipioEmitente = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel19 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblCnpjEmitente = new DevExpress.XtraReports.UI.XRLabel();
            this.lblNomeEmitente = new DevExpress.XtraReports.UI.XRLabel();
            this.lblEnderecoEmitente = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel23 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel32 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel15 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel40 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel44 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel22 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel26 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel24 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel11 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblRegimeApuracaoTributariaSnEmitente = new DevExpress.XtraReports.UI.XRLabel();
            this.lblSimplesNacionalDataCompetencia = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel36 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel5 = new DevExpress.XtraReports.UI.XRPanel();
            this.lblEmitenteNfse = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDataHoraEmissaoDps = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDataHoraEmissaoNfse = new DevExpress.XtraReports.UI.XRLabel();
            this.lblCompetenciaNfse = new DevExpress.XtraReports.UI.XRLabel();
            this.lblSerieDps = new DevExpress.XtraReports.UI.XRLabel();
            this.lblNumeroNfse = new DevExpress.XtraReports.UI.XRLabel();
            this.lblNumeroDps = new DevExpress.XtraReports.UI.XRLabel();
            this.lblChaveAcesso = new DevExpress.XtraReports.UI.XRLabel();
            this.lblSituacaoNfse = new DevExpress.XtraReports.UI.XRLabel();
            this.lblFinalidadeNfse = new DevExpress.XtraReports.UI.XRLabel();
            this.xrBarCode1 = new DevExpress.XtraReports.UI.XRBarCode();
            this.lblComplementoQrCode = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel9 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel7 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel6 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel16 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel20 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel12 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel3 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel29 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel4 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel5 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel4 = new DevExpress.XtraReports.UI.XRPanel();
            this.lblNfseSemValidadeJuridica = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPictureBox1 = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrLabel2 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblMunicipio = new DevExpress.XtraReports.UI.XRLabel();
            this.lblAmbienteGerador = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTipoAmbiente = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel3 = new DevExpress.XtraReports.UI.XRPanel();
            this.lblInfoComplementar = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel103 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel2 = new DevExpress.XtraReports.UI.XRPanel();
            this.lblValorOperacaoServico = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTotalDescIncondicionado = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTotalDescCondicionado = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTotalRetencoes = new DevExpress.XtraReports.UI.XRLabel();
            this.lblValorLiquidoNfse = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTotalIbsCbs = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel88 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel79 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel85 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel82 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel99 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel93 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel101 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblValorLiquidoNfseIbsCbs = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel97 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPanel1 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel76 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblCstCclassTribIbsCbs = new DevExpress.XtraReports.UI.XRLabel();
            this.lblIndOpIbsCbs = new DevExpress.XtraReports.UI.XRLabel();
            this.lblExclusoesReducoesBcIbsCbs = new DevExpress.XtraReports.UI.XRLabel();
            this.lblBcAposExclusoesIbsCbs = new DevExpress.XtraReports.UI.XRLabel();
            this.lblRedAliqIbsCbs = new DevExpress.XtraReports.UI.XRLabel();
            this.lblAliqIbsCbs = new DevExpress.XtraReports.UI.XRLabel();
            this.lblAliqEfetIbsMun = new DevExpress.XtraReports.UI.XRLabel();
            this.lblValorApuradoMunicipalIbs = new DevExpress.XtraReports.UI.XRLabel();
            this.lblAliqEfetIbsUf = new DevExpress.XtraReports.UI.XRLabel();
            this.lblValorApuradoEstadualIbs = new DevExpress.XtraReports.UI.XRLabel();
            this.lblValorTotalApuradoIbs = new DevExpress.XtraReports.UI.XRLabel();
            this.lblAliquotaCbs = new DevExpress.XtraReports.UI.XRLabel();
            this.lblAliquotaEfetivaCbs = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTotalApuradoCbs = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel75 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel57 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel51 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel72 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel37 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel61 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel49 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel45 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel69 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel33 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel54 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel28 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel66 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel41 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTribNaoSujeitaAoIssqn = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel13 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel10 = new DevExpress.XtraReports.UI.XRLabel();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.Title = new DevExpress.XtraReports.UI.XRControlStyle();
            this.FieldCaption = new DevExpress.XtraReports.UI.XRControlStyle();
            this.PageInfo = new DevExpress.XtraReports.UI.XRControlStyle();
            this.DataField = new DevExpress.XtraReports.UI.XRControlStyle();
            this.formattingRule1 = new DevExpress.XtraReports.UI.FormattingRule();
            this.formattingRule2 = new DevExpress.XtraReports.UI.FormattingRule();
            this.objectDataSource1 = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            this.ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.xrCrossBandBox1 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            this.ReportFooter = new DevExpress.XtraReports.UI.ReportFooterBand();
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.BackColor = System.Drawing.Color.Transparent;
            this.Detail.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            this.Detail.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right)));
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPanel10,
            this.xrPanel9,
            this.xrPanel8,
            this.xrPanel7,
            this.xrPanel6,
            this.xrPanel5,
            this.xrPanel4,
            this.xrPanel3,
            this.xrPanel2,
            this.xrPanel1,
            this.lblTribNaoSujeitaAoIssqn,
            this.xrLabel13,
            this.xrLabel10});
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 2187F;
            this.Detail.HierarchyPrintOptions.Indent = 50.8F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.SnapLinePadding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.StyleName = "DataField";
            this.Detail.StylePriority.UseBackColor = false;
            this.Detail.StylePriority.UseBorderDashStyle = false;
            this.Detail.StylePriority.UseBorders = false;
            this.Detail.StylePriority.UsePadding = false;
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrPanel10
            // 
            this.xrPanel10.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            this.xrPanel10.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrPanel10.BorderWidth = 0.5F;
            this.xrPanel10.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblCsllRetido,
            this.lblCofinsDebitoApuracaoPropria,
            this.lblCpRetido,
            this.lblDescricaoContribuicaoSocialRetida,
            this.lblPisDebitoApuracaoPropria,
            this.lblIrrf,
            this.xrLabel25,
            this.xrLabel117,
            this.xrLabel102,
            this.xrLabel127,
            this.xrLabel119,
            this.xrLabel115,
            this.xrLabel129});
            this.xrPanel10.Dpi = 254F;
            this.xrPanel10.LocationFloat = new DevExpress.Utils.PointFloat(2.999925F, 1470.76F);
            this.xrPanel10.Name = "xrPanel10";
            this.xrPanel10.SizeF = new System.Drawing.SizeF(2063.354F, 130.0238F);
            this.xrPanel10.StylePriority.UseBorderDashStyle = false;
            this.xrPanel10.StylePriority.UseBorders = false;
            this.xrPanel10.StylePriority.UseBorderWidth = false;
            // 
            // lblCsllRetido
            // 
            this.lblCsllRetido.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblCsllRetido.CanGrow = false;
            this.lblCsllRetido.Dpi = 254F;
            this.lblCsllRetido.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblCsllRetido.LocationFloat = new DevExpress.Utils.PointFloat(1559F, 0F);
            this.lblCsllRetido.Name = "lblCsllRetido";
            this.lblCsllRetido.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblCsllRetido.SizeF = new System.Drawing.SizeF(501.7081F, 63F);
            this.lblCsllRetido.StylePriority.UseBorders = false;
            this.lblCsllRetido.StylePriority.UseFont = false;
            this.lblCsllRetido.StylePriority.UsePadding = false;
            this.lblCsllRetido.StylePriority.UseTextAlignment = false;
            this.lblCsllRetido.Text = "123123123";
            this.lblCsllRetido.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblCsllRetido.WordWrap = false;
            // 
            // lblCofinsDebitoApuracaoPropria
            // 
            this.lblCofinsDebitoApuracaoPropria.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblCofinsDebitoApuracaoPropria.CanGrow = false;
            this.lblCofinsDebitoApuracaoPropria.Dpi = 254F;
            this.lblCofinsDebitoApuracaoPropria.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblCofinsDebitoApuracaoPropria.LocationFloat = new DevExpress.Utils.PointFloat(538F, 65F);
            this.lblCofinsDebitoApuracaoPropria.Name = "lblCofinsDebitoApuracaoPropria";
            this.lblCofinsDebitoApuracaoPropria.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblCofinsDebitoApuracaoPropria.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.lblCofinsDebitoApuracaoPropria.StylePriority.UseBorders = false;
            this.lblCofinsDebitoApuracaoPropria.StylePriority.UseFont = false;
            this.lblCofinsDebitoApuracaoPropria.StylePriority.UsePadding = false;
            this.lblCofinsDebitoApuracaoPropria.StylePriority.UseTextAlignment = false;
            this.lblCofinsDebitoApuracaoPropria.Text = "13123123";
            this.lblCofinsDebitoApuracaoPropria.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblCofinsDebitoApuracaoPropria.WordWrap = false;
            // 
            // lblCpRetido
            // 
            this.lblCpRetido.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblCpRetido.CanGrow = false;
            this.lblCpRetido.Dpi = 254F;
            this.lblCpRetido.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblCpRetido.LocationFloat = new DevExpress.Utils.PointFloat(1048F, 0F);
            this.lblCpRetido.Name = "lblCpRetido";
            this.lblCpRetido.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblCpRetido.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.lblCpRetido.StylePriority.UseBorders = false;
            this.lblCpRetido.StylePriority.UseFont = false;
            this.lblCpRetido.StylePriority.UsePadding = false;
            this.lblCpRetido.StylePriority.UseTextAlignment = false;
            this.lblCpRetido.Text = "123123123";
            this.lblCpRetido.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblCpRetido.WordWrap = false;
            // 
            // lblDescricaoContribuicaoSocialRetida
            // 
            this.lblDescricaoContribuicaoSocialRetida.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblDescricaoContribuicaoSocialRetida.CanGrow = false;
            this.lblDescricaoContribuicaoSocialRetida.Dpi = 254F;
            this.lblDescricaoContribuicaoSocialRetida.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblDescricaoContribuicaoSocialRetida.LocationFloat = new DevExpress.Utils.PointFloat(1048F, 65F);
            this.lblDescricaoContribuicaoSocialRetida.Name = "lblDescricaoContribuicaoSocialRetida";
            this.lblDescricaoContribuicaoSocialRetida.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblDescricaoContribuicaoSocialRetida.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.lblDescricaoContribuicaoSocialRetida.StylePriority.UseBorders = false;
            this.lblDescricaoContribuicaoSocialRetida.StylePriority.UseFont = false;
            this.lblDescricaoContribuicaoSocialRetida.StylePriority.UsePadding = false;
            this.lblDescricaoContribuicaoSocialRetida.StylePriority.UseTextAlignment = false;
            this.lblDescricaoContribuicaoSocialRetida.Text = "1231231";
            this.lblDescricaoContribuicaoSocialRetida.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblDescricaoContribuicaoSocialRetida.WordWrap = false;
            // 
            // lblPisDebitoApuracaoPropria
            // 
            this.lblPisDebitoApuracaoPropria.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblPisDebitoApuracaoPropria.CanGrow = false;
            this.lblPisDebitoApuracaoPropria.Dpi = 254F;
            this.lblPisDebitoApuracaoPropria.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblPisDebitoApuracaoPropria.LocationFloat = new DevExpress.Utils.PointFloat(0F, 65F);
            this.lblPisDebitoApuracaoPropria.Name = "lblPisDebitoApuracaoPropria";
            this.lblPisDebitoApuracaoPropria.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblPisDebitoApuracaoPropria.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.lblPisDebitoApuracaoPropria.StylePriority.UseBorders = false;
            this.lblPisDebitoApuracaoPropria.StylePriority.UseFont = false;
            this.lblPisDebitoApuracaoPropria.StylePriority.UsePadding = false;
            this.lblPisDebitoApuracaoPropria.StylePriority.UseTextAlignment = false;
            this.lblPisDebitoApuracaoPropria.Text = "12312312";
            this.lblPisDebitoApuracaoPropria.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblPisDebitoApuracaoPropria.WordWrap = false;
            // 
            // lblIrrf
            // 
            this.lblIrrf.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblIrrf.CanGrow = false;
            this.lblIrrf.Dpi = 254F;
            this.lblIrrf.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblIrrf.LocationFloat = new DevExpress.Utils.PointFloat(538F, 0F);
            this.lblIrrf.Multiline = true;
            this.lblIrrf.Name = "lblIrrf";
            this.lblIrrf.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblIrrf.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.lblIrrf.StylePriority.UseBorders = false;
            this.lblIrrf.StylePriority.UseFont = false;
            this.lblIrrf.StylePriority.UsePadding = false;
            this.lblIrrf.StylePriority.UseTextAlignment = false;
            this.lblIrrf.Text = "123123123";
            this.lblIrrf.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblIrrf.WordWrap = false;
            // 
            // xrLabel25
            // 
            this.xrLabel25.BackColor = System.Drawing.Color.WhiteSmoke;
            this.xrLabel25.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel25.Dpi = 254F;
            this.xrLabel25.Font = new DevExpress.Drawing.DXFont("Arial", 7F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel25.LocationFloat = new DevExpress.Utils.PointFloat(3.099442E-05F, 0F);
            this.xrLabel25.Multiline = true;
            this.xrLabel25.Name = "xrLabel25";
            this.xrLabel25.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel25.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel25.StylePriority.UseBackColor = false;
            this.xrLabel25.StylePriority.UseBorders = false;
            this.xrLabel25.StylePriority.UseFont = false;
            this.xrLabel25.Text = "TRIBUTAÇÃO FEDERAL (EXCETO CBS)";
            // 
            // xrLabel117
            // 
            this.xrLabel117.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel117.Dpi = 254F;
            this.xrLabel117.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel117.LocationFloat = new DevExpress.Utils.PointFloat(1048F, 65F);
            this.xrLabel117.Name = "xrLabel117";
            this.xrLabel117.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel117.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel117.StylePriority.UseBorders = false;
            this.xrLabel117.StylePriority.UseFont = false;
            this.xrLabel117.StylePriority.UseTextAlignment = false;
            this.xrLabel117.Text = "Descrição Contrib. Sociais - Retidas";
            this.xrLabel117.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel102
            // 
            this.xrLabel102.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel102.Dpi = 254F;
            this.xrLabel102.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel102.LocationFloat = new DevExpress.Utils.PointFloat(538F, 65F);
            this.xrLabel102.Name = "xrLabel102";
            this.xrLabel102.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel102.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel102.StylePriority.UseBorders = false;
            this.xrLabel102.StylePriority.UseFont = false;
            this.xrLabel102.StylePriority.UseTextAlignment = false;
            this.xrLabel102.Text = "COFINS - Débito Apuração Própria";
            this.xrLabel102.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel127
            // 
            this.xrLabel127.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel127.Dpi = 254F;
            this.xrLabel127.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel127.LocationFloat = new DevExpress.Utils.PointFloat(0F, 65F);
            this.xrLabel127.Name = "xrLabel127";
            this.xrLabel127.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel127.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel127.StylePriority.UseBorders = false;
            this.xrLabel127.StylePriority.UseFont = false;
            this.xrLabel127.StylePriority.UseTextAlignment = false;
            this.xrLabel127.Text = "PIS - Débito Apuração Própria";
            this.xrLabel127.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel119
            // 
            this.xrLabel119.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel119.Dpi = 254F;
            this.xrLabel119.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel119.LocationFloat = new DevExpress.Utils.PointFloat(1559F, 0F);
            this.xrLabel119.Name = "xrLabel119";
            this.xrLabel119.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel119.SizeF = new System.Drawing.SizeF(501.7081F, 63F);
            this.xrLabel119.StylePriority.UseBorders = false;
            this.xrLabel119.StylePriority.UseFont = false;
            this.xrLabel119.StylePriority.UseTextAlignment = false;
            this.xrLabel119.Text = "Contribuições Sociais - Retidas";
            this.xrLabel119.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel115
            // 
            this.xrLabel115.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel115.Dpi = 254F;
            this.xrLabel115.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel115.LocationFloat = new DevExpress.Utils.PointFloat(1048F, 0F);
            this.xrLabel115.Name = "xrLabel115";
            this.xrLabel115.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel115.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel115.StylePriority.UseBorders = false;
            this.xrLabel115.StylePriority.UseFont = false;
            this.xrLabel115.StylePriority.UseTextAlignment = false;
            this.xrLabel115.Text = "Contribuição Previdenciária - Retida";
            this.xrLabel115.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel129
            // 
            this.xrLabel129.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel129.Dpi = 254F;
            this.xrLabel129.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel129.LocationFloat = new DevExpress.Utils.PointFloat(538F, 0F);
            this.xrLabel129.Name = "xrLabel129";
            this.xrLabel129.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel129.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel129.StylePriority.UseBorders = false;
            this.xrLabel129.StylePriority.UseFont = false;
            this.xrLabel129.StylePriority.UseTextAlignment = false;
            this.xrLabel129.Text = "IRRF";
            this.xrLabel129.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrPanel9
            // 
            this.xrPanel9.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            this.xrPanel9.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrPanel9.BorderWidth = 0.5F;
            this.xrPanel9.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel65,
            this.xrLabel77,
            this.lblLocalPrestacaoServico,
            this.lblCodigoNbs,
            this.xrLabel89,
            this.lblCodigoTributacaoNacionalServico,
            this.xrLabel87,
            this.lblNomeServico,
            this.xrLabel14,
            this.lblDescrCodigoMunicipal});
            this.xrPanel9.Dpi = 254F;
            this.xrPanel9.LocationFloat = new DevExpress.Utils.PointFloat(2.000014F, 951.2557F);
            this.xrPanel9.Name = "xrPanel9";
            this.xrPanel9.SizeF = new System.Drawing.SizeF(2066F, 257.0724F);
            this.xrPanel9.StylePriority.UseBorderDashStyle = false;
            this.xrPanel9.StylePriority.UseBorders = false;
            this.xrPanel9.StylePriority.UseBorderWidth = false;
            // 
            // xrLabel65
            // 
            this.xrLabel65.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel65.Dpi = 254F;
            this.xrLabel65.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel65.LocationFloat = new DevExpress.Utils.PointFloat(1559F, 0.0001220703F);
            this.xrLabel65.Name = "xrLabel65";
            this.xrLabel65.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel65.SizeF = new System.Drawing.SizeF(502.7083F, 63F);
            this.xrLabel65.StylePriority.UseBorders = false;
            this.xrLabel65.StylePriority.UseFont = false;
            this.xrLabel65.StylePriority.UseTextAlignment = false;
            this.xrLabel65.Text = "Local da Prestação / Sigla UF / País";
            this.xrLabel65.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel77
            // 
            this.xrLabel77.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel77.Dpi = 254F;
            this.xrLabel77.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel77.LocationFloat = new DevExpress.Utils.PointFloat(1048F, 0F);
            this.xrLabel77.Name = "xrLabel77";
            this.xrLabel77.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel77.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel77.StylePriority.UseBorders = false;
            this.xrLabel77.StylePriority.UseFont = false;
            this.xrLabel77.StylePriority.UseTextAlignment = false;
            this.xrLabel77.Text = "Código da NBS";
            this.xrLabel77.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // lblLocalPrestacaoServico
            // 
            this.lblLocalPrestacaoServico.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblLocalPrestacaoServico.CanGrow = false;
            this.lblLocalPrestacaoServico.Dpi = 254F;
            this.lblLocalPrestacaoServico.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblLocalPrestacaoServico.LocationFloat = new DevExpress.Utils.PointFloat(1559F, 0.0001220703F);
            this.lblLocalPrestacaoServico.Name = "lblLocalPrestacaoServico";
            this.lblLocalPrestacaoServico.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 5, 0, 254F);
            this.lblLocalPrestacaoServico.SizeF = new System.Drawing.SizeF(502.7083F, 63F);
            this.lblLocalPrestacaoServico.StylePriority.UseBorders = false;
            this.lblLocalPrestacaoServico.StylePriority.UseFont = false;
            this.lblLocalPrestacaoServico.StylePriority.UsePadding = false;
            this.lblLocalPrestacaoServico.StylePriority.UseTextAlignment = false;
            this.lblLocalPrestacaoServico.Text = "123123123";
            this.lblLocalPrestacaoServico.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblLocalPrestacaoServico.WordWrap = false;
            // 
            // lblCodigoNbs
            // 
            this.lblCodigoNbs.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblCodigoNbs.CanGrow = false;
            this.lblCodigoNbs.Dpi = 254F;
            this.lblCodigoNbs.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblCodigoNbs.LocationFloat = new DevExpress.Utils.PointFloat(1048F, 0F);
            this.lblCodigoNbs.Name = "lblCodigoNbs";
            this.lblCodigoNbs.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 5, 0, 254F);
            this.lblCodigoNbs.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.lblCodigoNbs.StylePriority.UseBorders = false;
            this.lblCodigoNbs.StylePriority.UseFont = false;
            this.lblCodigoNbs.StylePriority.UsePadding = false;
            this.lblCodigoNbs.StylePriority.UseTextAlignment = false;
            this.lblCodigoNbs.Text = "123123";
            this.lblCodigoNbs.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblCodigoNbs.WordWrap = false;
            // 
            // xrLabel89
            // 
            this.xrLabel89.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel89.Dpi = 254F;
            this.xrLabel89.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel89.LocationFloat = new DevExpress.Utils.PointFloat(538F, 0F);
            this.xrLabel89.Name = "xrLabel89";
            this.xrLabel89.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel89.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel89.StylePriority.UseBorders = false;
            this.xrLabel89.StylePriority.UseFont = false;
            this.xrLabel89.StylePriority.UseTextAlignment = false;
            this.xrLabel89.Text = "Código de Tributação Nacional / Municipal";
            this.xrLabel89.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // lblCodigoTributacaoNacionalServico
            // 
            this.lblCodigoTributacaoNacionalServico.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblCodigoTributacaoNacionalServico.CanGrow = false;
            this.lblCodigoTributacaoNacionalServico.Dpi = 254F;
            this.lblCodigoTributacaoNacionalServico.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblCodigoTributacaoNacionalServico.LocationFloat = new DevExpress.Utils.PointFloat(538F, 0F);
            this.lblCodigoTributacaoNacionalServico.Name = "lblCodigoTributacaoNacionalServico";
            this.lblCodigoTributacaoNacionalServico.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 5, 0, 254F);
            this.lblCodigoTributacaoNacionalServico.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.lblCodigoTributacaoNacionalServico.StylePriority.UseBorders = false;
            this.lblCodigoTributacaoNacionalServico.StylePriority.UseFont = false;
            this.lblCodigoTributacaoNacionalServico.StylePriority.UsePadding = false;
            this.lblCodigoTributacaoNacionalServico.StylePriority.UseTextAlignment = false;
            this.lblCodigoTributacaoNacionalServico.Text = "123124";
            this.lblCodigoTributacaoNacionalServico.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblCodigoTributacaoNacionalServico.WordWrap = false;
            // 
            // xrLabel87
            // 
            this.xrLabel87.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel87.Dpi = 254F;
            this.xrLabel87.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel87.LocationFloat = new DevExpress.Utils.PointFloat(0F, 103F);
            this.xrLabel87.Name = "xrLabel87";
            this.xrLabel87.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel87.SizeF = new System.Drawing.SizeF(2040F, 63F);
            this.xrLabel87.StylePriority.UseBorders = false;
            this.xrLabel87.StylePriority.UseFont = false;
            this.xrLabel87.StylePriority.UseTextAlignment = false;
            this.xrLabel87.Text = "Descrição do Serviço";
            this.xrLabel87.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // lblNomeServico
            // 
            this.lblNomeServico.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblNomeServico.CanGrow = false;
            this.lblNomeServico.Dpi = 254F;
            this.lblNomeServico.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblNomeServico.LocationFloat = new DevExpress.Utils.PointFloat(0F, 103F);
            this.lblNomeServico.Name = "lblNomeServico";
            this.lblNomeServico.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 5, 0, 254F);
            this.lblNomeServico.SizeF = new System.Drawing.SizeF(2040F, 63F);
            this.lblNomeServico.StylePriority.UseBorders = false;
            this.lblNomeServico.StylePriority.UseFont = false;
            this.lblNomeServico.StylePriority.UsePadding = false;
            this.lblNomeServico.StylePriority.UseTextAlignment = false;
            this.lblNomeServico.Text = "descr servico";
            this.lblNomeServico.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblNomeServico.WordWrap = false;
            // 
            // xrLabel14
            // 
            this.xrLabel14.BackColor = System.Drawing.Color.WhiteSmoke;
            this.xrLabel14.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel14.Dpi = 254F;
            this.xrLabel14.Font = new DevExpress.Drawing.DXFont("Arial", 7F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel14.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrLabel14.Multiline = true;
            this.xrLabel14.Name = "xrLabel14";
            this.xrLabel14.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel14.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel14.StylePriority.UseBackColor = false;
            this.xrLabel14.StylePriority.UseBorders = false;
            this.xrLabel14.StylePriority.UseFont = false;
            this.xrLabel14.Text = "SERVIÇO PRESTADO";
            // 
            // lblDescrCodigoMunicipal
            // 
            this.lblDescrCodigoMunicipal.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblDescrCodigoMunicipal.CanGrow = false;
            this.lblDescrCodigoMunicipal.Dpi = 254F;
            this.lblDescrCodigoMunicipal.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblDescrCodigoMunicipal.LocationFloat = new DevExpress.Utils.PointFloat(0F, 63F);
            this.lblDescrCodigoMunicipal.Name = "lblDescrCodigoMunicipal";
            this.lblDescrCodigoMunicipal.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblDescrCodigoMunicipal.SizeF = new System.Drawing.SizeF(2040F, 38F);
            this.lblDescrCodigoMunicipal.StylePriority.UseBorders = false;
            this.lblDescrCodigoMunicipal.StylePriority.UseFont = false;
            this.lblDescrCodigoMunicipal.StylePriority.UseTextAlignment = false;
            this.lblDescrCodigoMunicipal.Text = "descrição código municipal";
            this.lblDescrCodigoMunicipal.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblDescrCodigoMunicipal.WordWrap = false;
            // 
            // xrPanel8
            // 
            this.xrPanel8.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            this.xrPanel8.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrPanel8.BorderWidth = 0.5F;
            this.xrPanel8.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblAliquotaAplicadaServico,
            this.lblDescontoIncondServico,
            this.lblSuspencaoIssqn,
            this.lblIssqnApurado,
            this.lblCalculoBeneficioMunicipal,
            this.lblBeneficioMunicipal,
            this.lblRegimeEspecial,
            this.lblBcIssqn,
            this.lblNumeroProcessoSuspensao,
            this.lblRetencaoIssqn,
            this.lblTotalDeducaoReducao,
            this.lblTipoImunidade,
            this.xrLabel18,
            this.xrLabel96,
            this.xrLabel55,
            this.xrLabel86,
            this.xrLabel94,
            this.xrLabel60,
            this.xrLabel83,
            this.xrLabel30,
            this.xrLabel39,
            this.xrLabel35,
            this.xrLabel78,
            this.xrLabel92,
            this.xrLabel47,
            this.lblTributacaoIssqn,
            this.lblPaisResultadoPrestacaoServico,
            this.xrLabel43,
            this.xrLabel80});
            this.xrPanel8.Dpi = 254F;
            this.xrPanel8.LocationFloat = new DevExpress.Utils.PointFloat(2.999978F, 1208.328F);
            this.xrPanel8.Name = "xrPanel8";
            this.xrPanel8.SizeF = new System.Drawing.SizeF(2063.354F, 262.4357F);
            this.xrPanel8.StylePriority.UseBorderDashStyle = false;
            this.xrPanel8.StylePriority.UseBorders = false;
            this.xrPanel8.StylePriority.UseBorderWidth = false;
            // 
            // lblAliquotaAplicadaServico
            // 
            this.lblAliquotaAplicadaServico.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblAliquotaAplicadaServico.CanGrow = false;
            this.lblAliquotaAplicadaServico.Dpi = 254F;
            this.lblAliquotaAplicadaServico.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblAliquotaAplicadaServico.LocationFloat = new DevExpress.Utils.PointFloat(538F, 195F);
            this.lblAliquotaAplicadaServico.Name = "lblAliquotaAplicadaServico";
            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
            this.InitializeComponentPart5();
            this.InitializeComponentPart6();
        }

        #endregion
    }
}
