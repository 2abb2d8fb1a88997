/*
 * Lays out a printed Brazilian NF-e invoice for one Movimento. The constructor copies values from
 * that object into fixed labels: issuer, recipient, optional delivery address, tax totals, carrier
 * data and complementary information. It also sets the access-key barcode and the branch logo,
 * then binds the movement's product list as the report data source, so the detail band repeats
 * once per item. The only per-row logic is xrTable1_BeforePrint, which reads the current item's
 * additional-information column and keeps at most one extra row under the item row to show it.
 */
using BLL;
using Entity;
using System;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using System.Drawing;
using System.Windows;
using Util.Extensions;

namespace MibeVio.Comercial
{
    public partial class NFe_Report : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// The movement passed to the constructor; after assignment it is the same reference as the
        /// selObject parameter, so the constructor reads through either name interchangeably.
        /// </summary>
        Movimento selObj;

        /// <summary>
        /// The bands, styles, parameters and controls below are read and written by the constructor
        /// right after InitializeComponent, so they must already exist by then or the first Text
        /// assignment fails.
        /// </summary>
        private DetailBand Detail;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;
        private PageHeaderBand pageHeaderBand1;
        private PageFooterBand pageFooterBand1;
        private ReportHeaderBand reportHeaderBand1;
        private XRControlStyle Title;
        private XRControlStyle FieldCaption;
        private XRControlStyle PageInfo;
        private XRControlStyle DataField;
        /// <summary>
        /// Report parameters; of these, only ExigeImpostoDevol receives a value in the constructor.
        /// </summary>
        private DevExpress.XtraReports.Parameters.Parameter Emitente__Nome;
        private DevExpress.XtraReports.Parameters.Parameter Emitente__IE;
        private DevExpress.XtraReports.Parameters.Parameter Emitente__CNPJ;
        private DevExpress.XtraReports.Parameters.Parameter NFe_Num;
        private DevExpress.XtraReports.Parameters.Parameter NFe_Serie;
        private XRPanel xrPanel1;
        private XRLabel lblRecebemos;
        private XRPanel xrPanel2;
        private XRLabel lblNFe_Num;
        private XRLabel lblNFe_Serie;
        private XRPanel xrPanel3;
        private XRLabel xrLabel61;
        private XRPanel xrPanel4;
        private XRLabel xrLabel62;
        private XRLine xrLine1;
        private XRPanel xrPanel5;
        private XRLabel lblEmitente__Nome;
        private DevExpress.XtraReports.Parameters.Parameter NFe_Num__Header;
        private DevExpress.XtraReports.Parameters.Parameter NFe_Serie__Header;
        private XRLabel lblEmitente__Endereco;
        private XRPanel xrPanel9;
        private XRLabel xrLabel8;
        private XRLabel lblProtocolo_Autorizacao;
        private XRPanel xrPanel8;
        private XRLabel xrLabel9;
        private XRLabel lblOperacao__Nome;
        private XRPanel xrPanel6;
        private XRLabel xrLabel7;
        private XRPanel xrPanel7;
        private XRLabel lblChave_Acesso;
        private XRLabel xrLabel6;
        private XRLabel xrLabel5;
        private XRLabel lblNFe_Serie2;
        private XRLabel lblNFe_Numero;
        private XRLabel lblTipo_NF;
        private XRLabel xrLabel4;
        private XRLabel xrLabel3;
        private XRLabel xrLabel2;
        private XRPageInfo xrPageInfo2;
        private XRPanel xrPanel10;
        private XRLabel xrLabel10;
        private XRLabel lblEmitente__IE;
        private XRPanel xrPanel12;
        private XRLabel xrLabel12;
        private XRLabel lblEmitente__CNPJ;
        private XRPanel xrPanel11;
        private XRLabel xrLabel11;
        private XRLabel lblEmitente_IE_ST;
        private XRPanel xrPanel13;
        private XRLabel xrLabel14;
        private XRLabel lblCliente__Nome;
        private XRLabel xrLabel13;
        private XRPanel xrPanel14;
        private XRLabel xrLabel15;
        private XRLabel lblCliente__CNPJ;
        private XRPanel xrPanel15;
        private XRLabel xrLabel16;
        private XRLabel lblData_Emissao;
        private XRPanel xrPanel18;
        private XRLabel xrLabel19;
        private XRLabel lblData_Saida;
        private XRPanel xrPanel16;
        private XRLabel xrLabel17;
        private XRLabel lblCliente__Endereco;
        private XRPanel xrPanel17;
        private XRLabel xrLabel18;
        private XRLabel lblCliente__CEP;
        private XRPanel xrPanel24;
        private XRLabel xrLabel25;
        private XRLabel lblHora_Saida;
        private XRPanel xrPanel19;
        private XRLabel xrLabel20;
        private XRLabel lblCliente__Bairro;
        private XRPanel xrPanel20;
        private XRLabel xrLabel21;
        private XRLabel lblCliente__Cidade;
        private XRPanel xrPanel21;
        private XRLabel xrLabel22;
        private XRLabel lblCliente__Fone;
        private XRPanel xrPanel22;
        private XRLabel xrLabel23;
        private XRLabel lblCliente__UF;
        private XRPanel xrPanel23;
        private XRLabel xrLabel24;
        private XRLabel lblCliente__IE;
        private XRPanel xrPanel54;
        private XRLabel xrLabel60;
        private XRPanel xrPanel53;
        private XRLabel xrLabel56;
        private XRLabel lblInfo_Comp;
        private XRLabel xrLabel54;
        private XRTable xrTable1;
        private XRTableRow xrTableRow1;
        private XRTableCell xrTableCell1;
        private XRTableCell xrTableCell2;
        private XRTableCell xrTableCell3;
        private XRTableCell xrTableCell4;
        private XRTableCell xrTableCell5;
        private XRTableCell xrTableCell6;
        private XRTableCell xrTableCell13;
        private XRTableCell xrTableCell14;
        private XRTableCell xrTableCell15;
        private XRTableCell xrTableCell16;
        private XRTableCell xrTableCell25;
        private XRTableCell xrTableCell26;
        private XRTableCell xrTableCell27;
        private XRTableCell xrTableCell28;
        private XRBarCode barCode;
        private XRPictureBox imgLogo;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource1;
        private XRLabel lblInfoFisco;
        private GroupHeaderBand GroupHeader1;
        private XRPanel xrPanel52;
        private XRLabel xrLabel63;
        private XRLabel lblTransp_Peso_Liq;
        private XRPanel xrPanel48;
        private XRLabel xrLabel52;
        private XRLabel lblTransp_Especie;
        private XRPanel xrPanel46;
        private XRLabel xrLabel53;
        private XRLabel lblTransp_IE;
        private XRPanel xrPanel45;
        private XRLabel xrLabel51;
        private XRLabel lblTransp_UF;
        private XRPanel xrPanel41;
        private XRLabel xrLabel44;
        private XRLabel lblPlaca_UF;
        private XRPanel xrPanel39;
        private XRLabel xrLabel45;
        private XRLabel lblCodigo_ANTT;
        private XRPanel xrPanel36;
        private XRLabel xrLabel40;
        private XRLabel lblValor_Total_Nota;
        private XRPanel xrPanel35;
        private XRLabel xrLabel39;
        private XRLabel lblValor_IPI;
        private XRPanel xrPanel33;
        private XRLabel xrLabel34;
        private XRLabel lblValor_Desconto;
        private XRPanel xrPanel32;
        private XRLabel xrLabel32;
        private XRLabel lblValor_Seguro;
        private XRPanel xrPanel29;
        private XRLabel xrLabel35;
        private XRLabel lblValor_ICMS_ST;
        private XRPanel xrPanel28;
        private XRLabel xrLabel33;
        private XRLabel lblBase_ICMS_ST;
        private XRLabel xrLabel26;
        private XRPanel xrPanel25;
        private XRLabel lblFatura;
        private XRLabel xrLabel27;
        private XRPanel xrPanel26;
        private XRLabel xrLabel28;
        private XRLabel lblBase_ICMS;
        private XRPanel xrPanel27;
        private XRLabel xrLabel30;
        private XRLabel lblValor_ICMS;
        private XRPanel xrPanel30;
        private XRLabel xrLabel37;
        private XRLabel lblTotal_Produtos;
        private XRPanel xrPanel31;
        private XRLabel xrLabel29;
        private XRLabel lblValor_Frete;
        private XRPanel xrPanel34;
        private XRLabel xrLabel36;
        private XRLabel lblValor_Desp_Acessoriais;
        private XRLabel xrLabel38;
        private XRPanel xrPanel37;
        private XRLabel xrLabel41;
        private XRLabel lblTransp_Razao;
        private XRPanel xrPanel38;
        private XRLabel xrLabel43;
        private XRLabel lblFrete_Tipo;
        private XRPanel xrPanel40;
        private XRLabel xrLabel42;
        private XRLabel lblPlaca_Veiculo;
        private XRPanel xrPanel42;
        private XRLabel xrLabel46;
        private XRLabel lblTransp_CNPJ;
        private XRPanel xrPanel43;
        private XRLabel xrLabel47;
        private XRLabel lblTransp_Endereco;
        private XRPanel xrPanel44;
        private XRLabel xrLabel49;
        private XRLabel lblTransp_Cidade;
        private XRPanel xrPanel47;
        private XRLabel xrLabel48;
        private XRLabel lblTransp_Qtde;
        private XRPanel xrPanel49;
        private XRLabel xrLabel55;
        private XRLabel lblTransp_Marca;
        private XRPanel xrPanel50;
        private XRLabel xrLabel57;
        private XRLabel lblTransp_Numeracao;
        private XRPanel xrPanel51;
        private XRLabel xrLabel59;
        private XRLabel lblTransp_Peso_Bruto;
        private XRLabel xrLabel50;
        private XRTable xrTable2;
        private XRTableRow xrTableRow2;
        private XRTableCell xrTableCell7;
        private XRTableCell xrTableCell8;
        private XRTableCell xrTableCell9;
        private XRTableCell xrTableCell10;
        private XRTableCell xrTableCell11;
        private XRTableCell xrTableCell12;
        private XRTableCell xrTableCell17;
        private XRTableCell xrTableCell18;
        private XRTableCell xrTableCell19;
        private XRTableCell xrTableCell20;
        private XRTableCell xrTableCell21;
        private XRTableCell xrTableCell22;
        private XRTableCell xrTableCell23;
        private XRTableCell xrTableCell24;
        /// <summary>
        /// Group header holding the delivery-address panel; it is shown or hidden per movement
        /// depending on whether a delivery address identifier is present.
        /// </summary>
        private GroupHeaderBand ghdEntrega;
        private XRPanel panelEnderecoEntrega;
        private XRPanel xrPanel57;
        private XRLabel xrLabel65;
        private XRLabel lblRecebedorFone;
        private XRPanel xrPanel56;
        private XRLabel xrLabel58;
        private XRLabel lblEntregaUf;
        private XRPanel xrPanel58;
        private XRLabel xrLabel67;
        private XRLabel lblEntregaCidade;
        private XRPanel xrPanel59;
        private XRLabel xrLabel69;
        private XRLabel lblEntregaCep;
        private XRPanel xrPanel60;
        private XRLabel xrLabel71;
        private XRLabel lblInscricaoEstadual;
        private XRPanel xrPanel61;
        private XRLabel xrLabel73;
        private XRLabel lblRecebedorCnpj;
        private XRLabel xrLabel75;
        private XRPanel xrPanel62;
        private XRLabel xrLabel76;
        private XRLabel lblRecebedorNome;
        private XRPanel xrPanel63;
        private XRLabel xrLabel78;
        private XRLabel lblEntregaLogradouro;
        private XRPanel xrPanel65;
        private XRLabel xrLabel82;
        private XRLabel lblEntregaBairro;
        /// <summary>
        /// Receives the result of checkExigeImpostoDevol when the report is built.
        /// </summary>
        private DevExpress.XtraReports.Parameters.Parameter ExigeImpostoDevol;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Fills every header and footer field from the movement in one pass and binds the item
        /// list last. Because all values are read eagerly, a movement missing Filial, Cli_For,
        /// Dados_NFe, EnderecoEntrega or EnderecoPrincipal stops construction with an exception
        /// rather than printing blanks.
        /// </summary>
        public NFe_Report(Movimento selObject)
        {
            // Must run first so the label fields exist before any Text is assigned below.
            InitializeComponent();

            selObj = selObject;

            // Builds the receipt-stub text. Being a verbatim string, the line breaks and leading
            // spaces of the continuation lines become part of the label text. The recipient
            // address here comes from the Cli_For fields directly, while the recipient block
            // further down uses Cli_For.EnderecoPrincipal, so the two can differ. The total uses
            // the "n" format, e.g. 1234.5 prints as 1,234.50 under an en-US culture.
            this.lblRecebemos.Text = string.Format(@"RECEBEMOS DE {0} OS PRODUTOS/SERVIÇOS CONSTANTES NA NOTA FISCAL: {1} SÉRIE: {2}
                                , DESTINATÁRIO: {3} - {4}, {5} - {6} -  
                                {7}, {8} - {9} , EMISSÃO: {10} , 
                                VALOR TOTAL: R$ {11}.", selObject.Filial.Nome.ToUpper(), selObject.NFe__Numero_Nota, selObject.NFe__Serie, selObject.Cli_For.Nome, selObject.Cli_For.Endereco, selObject.Cli_For.Numero, selObject.Cli_For.Complemento, selObject.Cli_For.Bairro, selObject.Cli_For.Cidade, selObject.Cli_For.UF, selObject.Dados_NFe.Data_Emissao.ToShortDateString(), selObject.Total_Final.ToString("n"));

            // The stub shows the number unpadded, e.g. 1234 prints as "Nº 1234", whereas the main
            // header pads it.
            this.lblNFe_Num.Text = "Nº " + selObject.Dados_NFe.Numero_Nota.ToString();
            this.lblNFe_Serie.Text = "SÉRIE: " + selObject.Dados_NFe.Serie.ToString();

            this.lblEmitente__Nome.Text = selObject.Filial.Nome;
            this.lblEmitente__Endereco.Text = selObject.Filial.Endereco + ", " + selObject.Filial.Num + " - " + selObject.Filial.Comp + " - " + selObject.Filial.Bairro + ", " + selObject.Filial.Cidade + ", " + selObject.Filial.UF + " - CEP: " + selObject.Filial.CEP + " - Fone/Fax: " + selObject.Filial.Telefone;

            this.lblTipo_NF.Text = selObject.Dados_NFe.Tipo_Documento.ToString();
            // The custom format pads to nine digits with group separators of the current culture,
            // e.g. 1234 becomes 000,001,234 under en-US and 000.001.234 under pt-BR.
            this.lblNFe_Numero.Text = "Nº " + selObject.Dados_NFe.Numero_Nota.ToString("000,000,000");
            this.lblNFe_Serie2.Text = "SÉRIE: " + selObject.Dados_NFe.Serie.ToString();
            // Human-readable access key; the barcode further down uses the unformatted
            // Chave_Acesso.
            this.lblChave_Acesso.Text = selObject.Dados_NFe.getChave_Acesso_Formatada;
            this.lblOperacao__Nome.Text = selObject.getDescricao;
            // Authorization protocol followed by its date and time in day/month/year hours:minutes
            // form, independent of culture.
            this.lblProtocolo_Autorizacao.Text = selObject.Dados_NFe.Protocolo_Autorizacao + " - " + selObject.Dados_NFe.Data_Autorizacao.ToString("dd/MM/yyyy HH:mm");

            this.lblEmitente__IE.Text = selObject.Filial.Inscricao_Estadual;
            this.lblEmitente__CNPJ.Text = selObject.Filial.CNPJ;

            this.lblCliente__Nome.Text = selObject.Cli_For.Nome;
            this.lblCliente__CNPJ.Text = selObject.Cli_For.CNPJ;
            this.lblData_Emissao.Text = selObject.Dados_NFe.Data_Emissao.ToShortDateString();
            this.lblCliente__Endereco.Text = selObject.Cli_For.EnderecoPrincipal.getLogradouroCompleto();
            this.lblCliente__CEP.Text = selObject.Cli_For.EnderecoPrincipal.Cep;
            this.lblCliente__Bairro.Text = selObject.Cli_For.EnderecoPrincipal.Bairro;
            // Departure date stays blank when isDefaultDate reports the value as unset, rather
            // than printing a placeholder date.
            this.lblData_Saida.Text = selObject.Dados_NFe.Data_Saida.isDefaultDate() ? string.Empty : selObject.Dados_NFe.Data_Saida.ToShortDateString();
            this.lblCliente__Cidade.Text = selObject.Cli_For.EnderecoPrincipal.Cidade;
            this.lblCliente__Fone.Text = selObject.Cli_For.Fone1;
            this.lblCliente__UF.Text = selObject.Cli_For.EnderecoPrincipal.Uf;
            this.lblCliente__IE.Text = selObject.Cli_For.getFormatInscricaoEstadual;
            // Same rule as the departure date: the time is blank when the date is unset; otherwise
            // it uses the culture's long time pattern.
            this.lblHora_Saida.Text = selObject.Dados_NFe.Data_Saida.isDefaultDate() ? string.Empty : selObject.Dados_NFe.Data_Saida.ToLongTimeString();

            // The delivery block is visible only when the delivery address has an identifier, and
            // the same test below decides whether its labels are filled. Keeping both conditions
            // identical avoids filling hidden labels or showing empty ones.
            this.ghdEntrega.Visible = selObject.EnderecoEntrega.Ide.isNotEmpty();

            if (selObject.EnderecoEntrega.Ide.isNotEmpty())
            {
                this.lblRecebedorNome.Text = selObject.Recebedor.Nome;
                // The CNPJ comes from a movement method rather than from Recebedor directly,
                // unlike the name, phone and state registration read next to it.
                this.lblRecebedorCnpj.Text = selObj.getRecebedorOrClienteCnpj();
                this.lblRecebedorFone.Text = selObject.Recebedor.Telefone;
                this.lblInscricaoEstadual.Text = selObject.Recebedor.InscricaoEstadual;
                this.lblEntregaLogradouro.Text = selObj.EnderecoEntrega.getLogradouroAndNumero();
                this.lblEntregaBairro.Text = selObj.EnderecoEntrega.Bairro;
                this.lblEntregaCep.Text = selObj.EnderecoEntrega.Cep;
                this.lblEntregaCidade.Text = selObj.EnderecoEntrega.Cidade;
                this.lblEntregaUf.Text = selObj.EnderecoEntrega.Uf;
            }

            this.lblFatura.Text = selObject.Fatura;
            // All monetary totals below use the "n" format, which groups thousands and shows the
            // culture's default decimal places.
            this.lblBase_ICMS.Text = selObject.Base_ICMS.ToString("n");
            this.lblValor_ICMS.Text = selObject.Valor_ICMS.ToString("n");
            this.lblBase_ICMS_ST.Text = selObject.Base_ICMS_ST.ToString("n");
            this.lblValor_ICMS_ST.Text = selObject.Valor_ICMS_ST.ToString("n");
            // The products total shown here is the value of
            // getTotalProdutosMenosServicoMenosComissao, not a raw product sum.
            this.lblTotal_Produtos.Text = selObject.getTotalProdutosMenosServicoMenosComissao.ToString("n");
            this.lblValor_Frete.Text = selObject.getValor_Frete.ToString("n");
            this.lblValor_Seguro.Text = selObject.Valor_Seguro.ToString("n");
            // The discount shown is the value of getTotalDescontoAndPromocao.
            this.lblValor_Desconto.Text = selObject.getTotalDescontoAndPromocao.ToString("n");
            this.lblValor_Desp_Acessoriais.Text = selObject.getValorOutro.ToString("n");
            this.lblValor_IPI.Text = selObject.getValor_IPINFe.ToString("n");
            this.lblValor_Total_Nota.Text = selObject.Total_Final.ToString("n");

            this.lblTransp_Razao.Text = selObject.Transp_Nome;
            this.lblFrete_Tipo.Text = selObject.getFrete_Tipo;
            this.lblCodigo_ANTT.Text = selObject.Transp_RNTC;
            this.lblPlaca_Veiculo.Text = selObject.Transp_Placa;
            this.lblPlaca_UF.Text = selObject.Transp_Placa_UF;
            this.lblTransp_CNPJ.Text = selObject.Transp_CNPJ;
            this.lblTransp_Endereco.Text = selObject.getTransp_Endereco_Completo;
            this.lblTransp_Cidade.Text = selObject.Transp_Cidade;
            this.lblTransp_UF.Text = selObject.Transp_UF;
            this.lblTransp_IE.Text = selObject.Transp_IE;
            this.lblTransp_Qtde.Text = selObject.Transp_Qtde;
            this.lblTransp_Especie.Text = selObject.Transp_Especie;
            this.lblTransp_Marca.Text = selObject.Transp_Marca;
            this.lblTransp_Numeracao.Text = selObject.Transp_Numeracao;
            // A zero gross weight prints as blank instead of 0.00; any other value uses "n", e.g.
            // 12.5 gives 12.50.
            this.lblTransp_Peso_Bruto.Text = selObject.Peso_Bruto == 0 ? string.Empty : selObject.Peso_Bruto.ToString("n");
            // Net weight follows the same zero-means-blank rule as gross weight.
            this.lblTransp_Peso_Liq.Text = selObject.Peso_Liquido == 0 ? string.Empty : selObject.Peso_Liquido.ToString("n");

            this.lblInfo_Comp.Text = selObject.Informacoes_Complementares_Print;
            this.lblInfoFisco.Text = selObj.getInformacoesDoFisco;

            // The barcode encodes the raw access key so it can be scanned; the formatted version
            // is only for reading.
            this.barCode.Text = selObject.Dados_NFe.Chave_Acesso;
            // The logo is fetched by branch code through FilialBLL at construction time.
            this.imgLogo.Image = FilialBLL.getLogo(selObject.Filial.Codigo);

            // Stored in a report parameter rather than a label, so expressions in the layout can
            // read it.
            this.ExigeImpostoDevol.Value = selObj.checkExigeImpostoDevol();

            // Assigned last so every header value is in place before the detail band starts
            // iterating the products. Each element drives one pass of the detail band and one call
            // of xrTable1_BeforePrint.
            this.DataSource = selObject.ProdutosForNFe;
        }

        private void xrComplemento_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Shows a product's additional information as a second table row under the item row. Row 0
        /// is the fixed item row, and index 1 is the only row this method adds or removes. The same
        /// table object is reused for every record, so a row added for one product must be removed
        /// before the next. Example: product A with text leaves 2 rows; product B without text
        /// removes index 1, leaving 1; product C with text leaves 2 again, showing only C's text.
        /// </summary>
        private void xrTable1_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Reads the getInfAdProd column of the data record currently being printed from
            // ProdutosForNFe.
            string infAdProd = this.GetCurrentColumnValue("getInfAdProd").ToString();
            XRTable tblMaster = (XRTable)sender;

            if (!String.IsNullOrEmpty(infAdProd))
            {
                XRTableRow row = new XRTableRow();
                XRTableCell cell = new XRTableCell();
                cell.Text = infAdProd;

                // Drops the previous product's extra row so rows do not pile up across records.
                if (tblMaster.Rows.Count > 1)
                    tblMaster.Rows.RemoveAt(1);
                
                // The new row has a single cell holding the whole additional-information text.
                row.Cells.Add(cell);

                tblMaster.Rows.Add(row);
            }
            else
            {
                // With no additional text for this product, only the leftover row from an earlier
                // product is removed, leaving the item row alone.
                if (tblMaster.Rows.Count > 1)
                    tblMaster.Rows.RemoveAt(1);
            }
        }
    }
}
