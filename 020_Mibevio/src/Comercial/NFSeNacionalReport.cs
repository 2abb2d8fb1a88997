/*
 * Declares a DevExpress report class that holds references to its page bands, named styles,
 * formatting rules, an object data source, and many labels, panels, a picture box and a barcode.
 * Together these make up a printed layout. The constructor calls InitializeComponent first. It
 * then creates a default Movimento entity and assigns that entity's ServicosOnlyEntradaSaida
 * member as the report's DataSource, so every data-bound control resolves its fields against that
 * value. Anything that needs different data must assign DataSource again after construction.
 */
using DevExpress.XtraReports.UI;

namespace MibeVio.Comercial
{
    public partial class NFSeNacionalReport : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Created in the constructor and kept for the report's lifetime. The report is not bound
        /// to this entity itself but to its ServicosOnlyEntradaSaida member, read once when the
        /// constructor assigns DataSource.
        /// </summary>
        private Entity.Movimento movimento;

        /// <summary>
        /// The report engine prints the detail band's contents once per record of the data source.
        /// Controls placed here repeat for each element the bound value yields, while controls in
        /// the header and footer bands do not.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand Detail;

        /// <summary>
        /// The top margin band occupies the page's top margin and prints on every page. Content
        /// placed here is outside the area that detail rows flow through.
        /// </summary>
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;

        /// <summary>
        /// The bottom margin band is the counterpart of TopMargin. It prints on every page inside
        /// the bottom margin, below the page footer band.
        /// </summary>
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;

        /// <summary>
        /// A named style that controls pick up by setting their StyleName to it. Editing a style's
        /// font, colors or borders changes every control that references it, so a change here is
        /// not local to one label.
        /// </summary>
        private DevExpress.XtraReports.UI.XRControlStyle Title;

        private DevExpress.XtraReports.UI.XRControlStyle FieldCaption;

        private DevExpress.XtraReports.UI.XRControlStyle PageInfo;

        private DevExpress.XtraReports.UI.XRControlStyle DataField;

        /// <summary>
        /// A formatting rule changes a control's appearance or visibility only while its condition
        /// is true for the record being printed. It affects a control only when the rule is added
        /// to that control's FormattingRules collection.
        /// </summary>
        private DevExpress.XtraReports.UI.FormattingRule formattingRule1;

        private DevExpress.XtraReports.UI.FormattingRule formattingRule2;

        /// <summary>
        /// ObjectDataSource describes a .NET type so its members can be picked in the designer. The
        /// constructor later assigns DataSource directly, and that assignment replaces whatever
        /// source was set before it, including this component if it had been assigned.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource1;

        private DevExpress.XtraReports.UI.XRLabel xrLabel10;

        private DevExpress.XtraReports.UI.XRLabel xrLabel13;

        private DevExpress.XtraReports.UI.XRLabel lblTribNaoSujeitaAoIssqn;

        /// <summary>
        /// A panel is a container. Its child labels are positioned relative to the panel and move
        /// with it, so moving or resizing a panel shifts a whole block of labels without editing
        /// each one.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPanel xrPanel1;

        private DevExpress.XtraReports.UI.XRLabel lblAliquotaCbs;

        private DevExpress.XtraReports.UI.XRLabel xrLabel28;

        private DevExpress.XtraReports.UI.XRLabel lblValorApuradoEstadualIbs;

        private DevExpress.XtraReports.UI.XRLabel xrLabel33;

        private DevExpress.XtraReports.UI.XRLabel lblRedAliqIbsCbs;

        private DevExpress.XtraReports.UI.XRLabel xrLabel37;

        private DevExpress.XtraReports.UI.XRLabel lblTotalApuradoCbs;

        private DevExpress.XtraReports.UI.XRLabel xrLabel41;

        private DevExpress.XtraReports.UI.XRLabel lblValorApuradoMunicipalIbs;

        private DevExpress.XtraReports.UI.XRLabel xrLabel45;

        private DevExpress.XtraReports.UI.XRLabel lblAliqEfetIbsMun;

        private DevExpress.XtraReports.UI.XRLabel xrLabel49;

        private DevExpress.XtraReports.UI.XRLabel xrLabel51;

        private DevExpress.XtraReports.UI.XRLabel lblValorTotalApuradoIbs;

        private DevExpress.XtraReports.UI.XRLabel xrLabel54;

        private DevExpress.XtraReports.UI.XRLabel xrLabel57;

        private DevExpress.XtraReports.UI.XRLabel lblAliqIbsCbs;

        private DevExpress.XtraReports.UI.XRLabel xrLabel61;

        private DevExpress.XtraReports.UI.XRLabel lblAliquotaEfetivaCbs;

        private DevExpress.XtraReports.UI.XRLabel xrLabel66;

        private DevExpress.XtraReports.UI.XRLabel lblAliqEfetIbsUf;

        private DevExpress.XtraReports.UI.XRLabel xrLabel69;

        private DevExpress.XtraReports.UI.XRLabel xrLabel72;

        private DevExpress.XtraReports.UI.XRLabel xrLabel75;

        private DevExpress.XtraReports.UI.XRLabel xrLabel76;

        private DevExpress.XtraReports.UI.XRLabel lblCstCclassTribIbsCbs;

        private DevExpress.XtraReports.UI.XRLabel lblIndOpIbsCbs;

        private DevExpress.XtraReports.UI.XRLabel lblExclusoesReducoesBcIbsCbs;

        private DevExpress.XtraReports.UI.XRLabel lblBcAposExclusoesIbsCbs;

        private DevExpress.XtraReports.UI.XRPanel xrPanel2;

        private DevExpress.XtraReports.UI.XRLabel lblValorLiquidoNfse;

        private DevExpress.XtraReports.UI.XRLabel xrLabel93;

        private DevExpress.XtraReports.UI.XRLabel lblValorLiquidoNfseIbsCbs;

        private DevExpress.XtraReports.UI.XRLabel xrLabel97;

        private DevExpress.XtraReports.UI.XRLabel xrLabel99;

        private DevExpress.XtraReports.UI.XRLabel lblTotalIbsCbs;

        private DevExpress.XtraReports.UI.XRLabel xrLabel101;

        private DevExpress.XtraReports.UI.XRLabel xrLabel82;

        private DevExpress.XtraReports.UI.XRLabel xrLabel85;

        private DevExpress.XtraReports.UI.XRLabel xrLabel88;

        private DevExpress.XtraReports.UI.XRLabel lblValorOperacaoServico;

        private DevExpress.XtraReports.UI.XRLabel xrLabel79;

        private DevExpress.XtraReports.UI.XRLabel lblTotalDescIncondicionado;

        private DevExpress.XtraReports.UI.XRLabel lblTotalDescCondicionado;

        private DevExpress.XtraReports.UI.XRLabel lblTotalRetencoes;

        private DevExpress.XtraReports.UI.XRPanel xrPanel3;

        private DevExpress.XtraReports.UI.XRLabel lblInfoComplementar;

        private DevExpress.XtraReports.UI.XRLabel xrLabel103;

        private DevExpress.XtraReports.UI.XRPanel xrPanel4;

        /// <summary>
        /// A picture box prints an image from its ImageSource, ImageUrl or a data binding. How the
        /// image fits the box depends on its Sizing setting.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBox1;

        private DevExpress.XtraReports.UI.XRLabel xrLabel2;

        private DevExpress.XtraReports.UI.XRLabel lblMunicipio;

        private DevExpress.XtraReports.UI.XRLabel lblAmbienteGerador;

        private DevExpress.XtraReports.UI.XRLabel lblTipoAmbiente;

        private DevExpress.XtraReports.UI.XRPanel xrPanel5;

        private DevExpress.XtraReports.UI.XRLabel xrLabel16;

        private DevExpress.XtraReports.UI.XRLabel xrLabel20;

        private DevExpress.XtraReports.UI.XRLabel xrLabel29;

        private DevExpress.XtraReports.UI.XRLabel lblEmitenteNfse;

        private DevExpress.XtraReports.UI.XRLabel xrLabel7;

        private DevExpress.XtraReports.UI.XRLabel xrLabel5;

        private DevExpress.XtraReports.UI.XRLabel xrLabel4;

        private DevExpress.XtraReports.UI.XRLabel lblDataHoraEmissaoDps;

        private DevExpress.XtraReports.UI.XRLabel lblDataHoraEmissaoNfse;

        private DevExpress.XtraReports.UI.XRLabel xrLabel6;

        private DevExpress.XtraReports.UI.XRLabel lblCompetenciaNfse;

        private DevExpress.XtraReports.UI.XRLabel xrLabel12;

        private DevExpress.XtraReports.UI.XRLabel lblSerieDps;

        private DevExpress.XtraReports.UI.XRLabel lblNumeroNfse;

        private DevExpress.XtraReports.UI.XRLabel xrLabel3;

        private DevExpress.XtraReports.UI.XRLabel lblNumeroDps;

        private DevExpress.XtraReports.UI.XRLabel xrLabel9;

        private DevExpress.XtraReports.UI.XRLabel lblChaveAcesso;

        private DevExpress.XtraReports.UI.XRLabel lblSituacaoNfse;

        private DevExpress.XtraReports.UI.XRLabel lblFinalidadeNfse;

        /// <summary>
        /// The barcode control encodes the text it receives, from its Text property or a binding,
        /// with the symbology set in Symbology. If that text is not valid for the chosen symbology,
        /// the barcode cannot be drawn as intended.
        /// </summary>
        private DevExpress.XtraReports.UI.XRBarCode xrBarCode1;

        private DevExpress.XtraReports.UI.XRLabel lblComplementoQrCode;

        private DevExpress.XtraReports.UI.XRPanel xrPanel7;

        private DevExpress.XtraReports.UI.XRLabel xrLabel70;

        private DevExpress.XtraReports.UI.XRLabel xrLabel73;

        private DevExpress.XtraReports.UI.XRLabel xrLabel48;

        private DevExpress.XtraReports.UI.XRLabel xrLabel68;

        private DevExpress.XtraReports.UI.XRLabel xrLabel52;

        private DevExpress.XtraReports.UI.XRLabel xrLabel64;

        private DevExpress.XtraReports.UI.XRLabel xrLabel59;

        private DevExpress.XtraReports.UI.XRLabel lblCepTomador;

        private DevExpress.XtraReports.UI.XRLabel lblTelefoneTomador;

        private DevExpress.XtraReports.UI.XRLabel lblMunicipioTomador;

        private DevExpress.XtraReports.UI.XRLabel xrLabel62;

        private DevExpress.XtraReports.UI.XRLabel lblEmailTomador;

        private DevExpress.XtraReports.UI.XRLabel lblInscricaoMunicipalTomador;

        private DevExpress.XtraReports.UI.XRLabel lblEnderecoTomador;

        private DevExpress.XtraReports.UI.XRLabel lblNomeTomador;

        private DevExpress.XtraReports.UI.XRLabel lblCnpjTomador;

        private DevExpress.XtraReports.UI.XRLabel xrLabel8;

        private DevExpress.XtraReports.UI.XRPanel xrPanel9;

        private DevExpress.XtraReports.UI.XRLabel xrLabel65;

        private DevExpress.XtraReports.UI.XRLabel xrLabel77;

        private DevExpress.XtraReports.UI.XRLabel lblLocalPrestacaoServico;

        private DevExpress.XtraReports.UI.XRLabel lblCodigoNbs;

        private DevExpress.XtraReports.UI.XRLabel xrLabel89;

        private DevExpress.XtraReports.UI.XRLabel lblCodigoTributacaoNacionalServico;

        private DevExpress.XtraReports.UI.XRLabel xrLabel87;

        private DevExpress.XtraReports.UI.XRLabel lblNomeServico;

        private DevExpress.XtraReports.UI.XRLabel xrLabel14;

        private DevExpress.XtraReports.UI.XRLabel lblDescrCodigoMunicipal;

        private DevExpress.XtraReports.UI.XRPanel xrPanel8;

        private DevExpress.XtraReports.UI.XRLabel xrLabel55;

        private DevExpress.XtraReports.UI.XRLabel xrLabel86;

        private DevExpress.XtraReports.UI.XRLabel xrLabel94;

        private DevExpress.XtraReports.UI.XRLabel xrLabel47;

        private DevExpress.XtraReports.UI.XRLabel xrLabel92;

        private DevExpress.XtraReports.UI.XRLabel xrLabel60;

        private DevExpress.XtraReports.UI.XRLabel xrLabel83;

        private DevExpress.XtraReports.UI.XRLabel xrLabel96;

        private DevExpress.XtraReports.UI.XRLabel xrLabel39;

        private DevExpress.XtraReports.UI.XRLabel xrLabel30;

        private DevExpress.XtraReports.UI.XRLabel xrLabel35;

        private DevExpress.XtraReports.UI.XRLabel xrLabel78;

        private DevExpress.XtraReports.UI.XRLabel xrLabel43;

        private DevExpress.XtraReports.UI.XRLabel xrLabel80;

        private DevExpress.XtraReports.UI.XRLabel lblAliquotaAplicadaServico;

        private DevExpress.XtraReports.UI.XRLabel lblDescontoIncondServico;

        private DevExpress.XtraReports.UI.XRLabel lblSuspencaoIssqn;

        private DevExpress.XtraReports.UI.XRLabel lblIssqnApurado;

        private DevExpress.XtraReports.UI.XRLabel lblCalculoBeneficioMunicipal;

        private DevExpress.XtraReports.UI.XRLabel lblBeneficioMunicipal;

        private DevExpress.XtraReports.UI.XRLabel lblRegimeEspecial;

        private DevExpress.XtraReports.UI.XRLabel lblBcIssqn;

        private DevExpress.XtraReports.UI.XRLabel lblPaisResultadoPrestacaoServico;

        private DevExpress.XtraReports.UI.XRLabel lblNumeroProcessoSuspensao;

        private DevExpress.XtraReports.UI.XRLabel lblRetencaoIssqn;

        private DevExpress.XtraReports.UI.XRLabel lblTotalDeducaoReducao;

        private DevExpress.XtraReports.UI.XRLabel lblTipoImunidade;

        private DevExpress.XtraReports.UI.XRLabel lblTributacaoIssqn;

        private DevExpress.XtraReports.UI.XRLabel xrLabel18;

        private DevExpress.XtraReports.UI.XRPanel xrPanel10;

        private DevExpress.XtraReports.UI.XRLabel lblCsllRetido;

        private DevExpress.XtraReports.UI.XRLabel lblCofinsDebitoApuracaoPropria;

        private DevExpress.XtraReports.UI.XRLabel lblCpRetido;

        private DevExpress.XtraReports.UI.XRLabel lblDescricaoContribuicaoSocialRetida;

        private DevExpress.XtraReports.UI.XRLabel lblPisDebitoApuracaoPropria;

        private DevExpress.XtraReports.UI.XRLabel lblIrrf;

        private DevExpress.XtraReports.UI.XRLabel xrLabel25;

        private DevExpress.XtraReports.UI.XRLabel xrLabel117;

        private DevExpress.XtraReports.UI.XRLabel xrLabel102;

        private DevExpress.XtraReports.UI.XRLabel xrLabel127;

        private DevExpress.XtraReports.UI.XRLabel xrLabel119;

        private DevExpress.XtraReports.UI.XRLabel xrLabel115;

        private DevExpress.XtraReports.UI.XRLabel xrLabel129;

        private DevExpress.XtraReports.UI.XRLabel lblNfseSemValidadeJuridica;

        /// <summary>
        /// The report header band prints once, before the first detail record, and not on every
        /// page. Content that must repeat on each page belongs in a page band instead.
        /// </summary>
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;

        /// <summary>
        /// The page footer band prints at the bottom of every page, above the bottom margin. This
        /// differs from ReportFooter, which appears only once.
        /// </summary>
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;

        /// <summary>
        /// A cross-band box draws a single rectangle whose top edge lies in its StartBand and
        /// bottom edge in its EndBand. It can frame content spanning several bands and is continued
        /// across page breaks.
        /// </summary>
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox1;

        /// <summary>
        /// This panel groups its labels into one block that moves as a unit inside its band.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPanel xrPanel6;

        private DevExpress.XtraReports.UI.XRLabel lblCepEmitente;

        private DevExpress.XtraReports.UI.XRLabel lblTelefoneEmitente;

        private DevExpress.XtraReports.UI.XRLabel lblInscricaoMunicipalEmitente;

        private DevExpress.XtraReports.UI.XRLabel lblEmailEmitente;

        private DevExpress.XtraReports.UI.XRLabel lblMunicipioEmitente;

        private DevExpress.XtraReports.UI.XRLabel xrLabel19;

        private DevExpress.XtraReports.UI.XRLabel lblCnpjEmitente;

        private DevExpress.XtraReports.UI.XRLabel lblNomeEmitente;

        private DevExpress.XtraReports.UI.XRLabel lblEnderecoEmitente;

        private DevExpress.XtraReports.UI.XRLabel xrLabel23;

        private DevExpress.XtraReports.UI.XRLabel xrLabel32;

        private DevExpress.XtraReports.UI.XRLabel xrLabel15;

        private DevExpress.XtraReports.UI.XRLabel xrLabel40;

        private DevExpress.XtraReports.UI.XRLabel xrLabel44;

        private DevExpress.XtraReports.UI.XRLabel xrLabel22;

        private DevExpress.XtraReports.UI.XRLabel xrLabel26;

        private DevExpress.XtraReports.UI.XRLabel xrLabel24;

        private DevExpress.XtraReports.UI.XRLabel xrLabel11;

        /// <summary>
        /// Like the other lbl fields, this label is a plain XRLabel reference. Its printed text
        /// comes from its Text or a binding expression evaluated against the current record of the
        /// DataSource set in the constructor.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel lblRegimeApuracaoTributariaSnEmitente;

        private DevExpress.XtraReports.UI.XRLabel lblSimplesNacionalDataCompetencia;

        private DevExpress.XtraReports.UI.XRLabel xrLabel36;

        /// <summary>
        /// The report footer band prints once, after the last detail record. Totals and closing
        /// text placed here are printed a single time at the end of the report.
        /// </summary>
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;

        /// <summary>
        /// The constructor's order matters: controls are initialized before data is attached.
        /// Because the report creates its own Movimento rather than taking one from a caller,
        /// callers that print different data have to replace DataSource after construction.
        /// </summary>
        public NFSeNacionalReport()
        {
            // This call runs before the assignment below, so any DataSource it sets is
            // overwritten. The bound value is therefore the one taken from the new Movimento, not
            // a designer-time source.
            this.InitializeComponent();
            // This is a fresh, default-constructed entity. Whatever ServicosOnlyEntradaSaida
            // returns for a newly created Movimento is what the report prints unless the data
            // source is reassigned.
            this.movimento = new Entity.Movimento();
            // This assigns the value of ServicosOnlyEntradaSaida, read once at this point, as the
            // report's data source. Bound expressions in the bands look up field names on the
            // items of that value, so renaming a member there breaks those bindings.
            base.DataSource = this.movimento.ServicosOnlyEntradaSaida;
        }
    }
}
