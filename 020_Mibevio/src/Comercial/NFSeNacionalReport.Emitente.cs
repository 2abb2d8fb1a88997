/*
 * Sets the layout, fonts and sample text for the report's taker, issuer and document-data fields,
 * in tenths of a millimetre (254 dpi).
 */
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Classe representando o relatório da NFS-e Nacional
    /// </summary>
    public partial class NFSeNacionalReport : DevExpress.XtraReports.UI.XtraReport
    {

        #region Métodos
        /// <summary>
        /// Needs every referenced control already constructed, because it only assigns properties
        /// to them.
        /// </summary>
        private void InitializeComponentPart3()
        {
            this.lblNomeTomador.StylePriority.UseFont = false;
            this.lblNomeTomador.StylePriority.UsePadding = false;
            this.lblNomeTomador.StylePriority.UseTextAlignment = false;
            this.lblNomeTomador.Text = "12312312";
            this.lblNomeTomador.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblNomeTomador.WordWrap = false;
            this.lblCnpjTomador.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblCnpjTomador.CanGrow = false;
            this.lblCnpjTomador.Dpi = 254F;
            this.lblCnpjTomador.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblCnpjTomador.LocationFloat = new DevExpress.Utils.PointFloat(538.9998F, 0F);
            this.lblCnpjTomador.Name = "lblCnpjTomador";
            this.lblCnpjTomador.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblCnpjTomador.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.lblCnpjTomador.StylePriority.UseBorders = false;
            this.lblCnpjTomador.StylePriority.UseFont = false;
            this.lblCnpjTomador.StylePriority.UsePadding = false;
            this.lblCnpjTomador.StylePriority.UseTextAlignment = false;
            this.lblCnpjTomador.Text = "00.000.000/0000-00";
            this.lblCnpjTomador.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblCnpjTomador.WordWrap = false;
            this.xrLabel8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.xrLabel8.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel8.Dpi = 254F;
            this.xrLabel8.Font = new DevExpress.Drawing.DXFont("Arial", 7F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel8.LocationFloat = new DevExpress.Utils.PointFloat(0.9997559F, 0F);
            this.xrLabel8.Multiline = true;
            this.xrLabel8.Name = "xrLabel8";
            this.xrLabel8.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel8.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel8.StylePriority.UseBackColor = false;
            this.xrLabel8.StylePriority.UseBorders = false;
            this.xrLabel8.StylePriority.UseFont = false;
            this.xrLabel8.Text = "TOMADOR / ADQUIRENTE";
            // 
            // xrLabel64
            // 
            this.xrLabel64.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel64.Dpi = 254F;
            this.xrLabel64.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel64.LocationFloat = new DevExpress.Utils.PointFloat(1049F, 0F);
            this.xrLabel64.Name = "xrLabel64";
            this.xrLabel64.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel64.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel64.StylePriority.UseBorders = false;
            this.xrLabel64.StylePriority.UseFont = false;
            this.xrLabel64.StylePriority.UseTextAlignment = false;
            this.xrLabel64.Text = "Indicador Municipal (Inscrição)";
            this.xrLabel64.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel52
            // 
            this.xrLabel52.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel52.Dpi = 254F;
            this.xrLabel52.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel52.LocationFloat = new DevExpress.Utils.PointFloat(1560F, 6.103516E-05F);
            this.xrLabel52.Name = "xrLabel52";
            this.xrLabel52.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel52.SizeF = new System.Drawing.SizeF(502.7085F, 63F);
            this.xrLabel52.StylePriority.UseBorders = false;
            this.xrLabel52.StylePriority.UseFont = false;
            this.xrLabel52.StylePriority.UseTextAlignment = false;
            this.xrLabel52.Text = "Telefone";
            this.xrLabel52.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel48
            // 
            this.xrLabel48.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel48.Dpi = 254F;
            this.xrLabel48.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel48.LocationFloat = new DevExpress.Utils.PointFloat(1560F, 64.00006F);
            this.xrLabel48.Name = "xrLabel48";
            this.xrLabel48.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel48.SizeF = new System.Drawing.SizeF(502.7085F, 62.99994F);
            this.xrLabel48.StylePriority.UseBorders = false;
            this.xrLabel48.StylePriority.UseFont = false;
            this.xrLabel48.StylePriority.UseTextAlignment = false;
            this.xrLabel48.Text = "Código IBGE / CEP";
            this.xrLabel48.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel68
            // 
            this.xrLabel68.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel68.Dpi = 254F;
            this.xrLabel68.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel68.LocationFloat = new DevExpress.Utils.PointFloat(1049F, 64F);
            this.xrLabel68.Name = "xrLabel68";
            this.xrLabel68.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel68.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel68.StylePriority.UseBorders = false;
            this.xrLabel68.StylePriority.UseFont = false;
            this.xrLabel68.StylePriority.UseTextAlignment = false;
            this.xrLabel68.Text = "Município";
            this.xrLabel68.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel62
            // 
            this.xrLabel62.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel62.Dpi = 254F;
            this.xrLabel62.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel62.LocationFloat = new DevExpress.Utils.PointFloat(1049F, 130F);
            this.xrLabel62.Name = "xrLabel62";
            this.xrLabel62.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel62.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel62.StylePriority.UseBorders = false;
            this.xrLabel62.StylePriority.UseFont = false;
            this.xrLabel62.StylePriority.UseTextAlignment = false;
            this.xrLabel62.Text = "E-mail";
            this.xrLabel62.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel70
            // 
            this.xrLabel70.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel70.Dpi = 254F;
            this.xrLabel70.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel70.LocationFloat = new DevExpress.Utils.PointFloat(0.9997559F, 130F);
            this.xrLabel70.Name = "xrLabel70";
            this.xrLabel70.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel70.SizeF = new System.Drawing.SizeF(1019F, 63F);
            this.xrLabel70.StylePriority.UseBorders = false;
            this.xrLabel70.StylePriority.UseFont = false;
            this.xrLabel70.StylePriority.UseTextAlignment = false;
            this.xrLabel70.Text = "Endereço";
            this.xrLabel70.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel73
            // 
            this.xrLabel73.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel73.Dpi = 254F;
            this.xrLabel73.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel73.LocationFloat = new DevExpress.Utils.PointFloat(0.9997559F, 64F);
            this.xrLabel73.Name = "xrLabel73";
            this.xrLabel73.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel73.SizeF = new System.Drawing.SizeF(1019F, 63F);
            this.xrLabel73.StylePriority.UseBorders = false;
            this.xrLabel73.StylePriority.UseFont = false;
            this.xrLabel73.StylePriority.UseTextAlignment = false;
            this.xrLabel73.Text = "Nome / Nome Empresarial";
            this.xrLabel73.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel59
            // 
            this.xrLabel59.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel59.Dpi = 254F;
            this.xrLabel59.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel59.LocationFloat = new DevExpress.Utils.PointFloat(538.9998F, 0F);
            this.xrLabel59.Name = "xrLabel59";
            this.xrLabel59.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel59.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel59.StylePriority.UseBorders = false;
            this.xrLabel59.StylePriority.UseFont = false;
            this.xrLabel59.StylePriority.UsePadding = false;
            this.xrLabel59.StylePriority.UseTextAlignment = false;
            this.xrLabel59.Text = "CNPJ / CPF / NIF";
            this.xrLabel59.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrPanel6
            // 
            this.xrPanel6.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            this.xrPanel6.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrPanel6.BorderWidth = 0.5F;
            this.xrPanel6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblTelefoneEmitente,
            this.lblInscricaoMunicipalEmitente,
            this.lblMunicipioEmitente,
            this.xrLabel19,
            this.lblCnpjEmitente,
            this.lblNomeEmitente,
            this.lblEnderecoEmitente,
            this.xrLabel23,
            this.xrLabel32,
            this.xrLabel15,
            this.xrLabel40,
            this.xrLabel44,
            this.xrLabel22,
            this.xrLabel26,
            this.xrLabel24,
            this.xrLabel11,
            this.lblRegimeApuracaoTributariaSnEmitente,
            this.lblSimplesNacionalDataCompetencia,
            this.xrLabel36,
            this.lblEmailEmitente,
            this.lblCepEmitente});
            this.xrPanel6.Dpi = 254F;
            this.xrPanel6.LocationFloat = new DevExpress.Utils.PointFloat(5.20932E-05F, 435.2825F);
            this.xrPanel6.Name = "xrPanel6";
            this.xrPanel6.SizeF = new System.Drawing.SizeF(2066.354F, 257.7478F);
            this.xrPanel6.StylePriority.UseBorderDashStyle = false;
            this.xrPanel6.StylePriority.UseBorders = false;
            this.xrPanel6.StylePriority.UseBorderWidth = false;
            // 
            // lblCepEmitente
            // 
            this.lblCepEmitente.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblCepEmitente.CanGrow = false;
            this.lblCepEmitente.Dpi = 254F;
            this.lblCepEmitente.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblCepEmitente.LocationFloat = new DevExpress.Utils.PointFloat(1561F, 63.99997F);
            this.lblCepEmitente.Name = "lblCepEmitente";
            this.lblCepEmitente.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblCepEmitente.SizeF = new System.Drawing.SizeF(502.7083F, 62.99994F);
            this.lblCepEmitente.StylePriority.UseBorders = false;
            this.lblCepEmitente.StylePriority.UseFont = false;
            this.lblCepEmitente.StylePriority.UsePadding = false;
            this.lblCepEmitente.StylePriority.UseTextAlignment = false;
            this.lblCepEmitente.Text = "cep";
            this.lblCepEmitente.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblCepEmitente.WordWrap = false;
            // 
            // lblTelefoneEmitente
            // 
            this.lblTelefoneEmitente.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblTelefoneEmitente.CanGrow = false;
            this.lblTelefoneEmitente.Dpi = 254F;
            this.lblTelefoneEmitente.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblTelefoneEmitente.LocationFloat = new DevExpress.Utils.PointFloat(1561F, 0F);
            this.lblTelefoneEmitente.Name = "lblTelefoneEmitente";
            this.lblTelefoneEmitente.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblTelefoneEmitente.SizeF = new System.Drawing.SizeF(502.7083F, 63F);
            this.lblTelefoneEmitente.StylePriority.UseBorders = false;
            this.lblTelefoneEmitente.StylePriority.UseFont = false;
            this.lblTelefoneEmitente.StylePriority.UsePadding = false;
            this.lblTelefoneEmitente.StylePriority.UseTextAlignment = false;
            this.lblTelefoneEmitente.Text = "11 1111-1111";
            this.lblTelefoneEmitente.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblTelefoneEmitente.WordWrap = false;
            // 
            // lblInscricaoMunicipalEmitente
            // 
            this.lblInscricaoMunicipalEmitente.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblInscricaoMunicipalEmitente.CanGrow = false;
            this.lblInscricaoMunicipalEmitente.Dpi = 254F;
            this.lblInscricaoMunicipalEmitente.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblInscricaoMunicipalEmitente.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 0F);
            this.lblInscricaoMunicipalEmitente.Name = "lblInscricaoMunicipalEmitente";
            this.lblInscricaoMunicipalEmitente.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblInscricaoMunicipalEmitente.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.lblInscricaoMunicipalEmitente.StylePriority.UseBorders = false;
            this.lblInscricaoMunicipalEmitente.StylePriority.UseFont = false;
            this.lblInscricaoMunicipalEmitente.StylePriority.UsePadding = false;
            this.lblInscricaoMunicipalEmitente.StylePriority.UseTextAlignment = false;
            this.lblInscricaoMunicipalEmitente.Text = "123456";
            this.lblInscricaoMunicipalEmitente.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblInscricaoMunicipalEmitente.WordWrap = false;
            // 
            // lblEmailEmitente
            // 
            this.lblEmailEmitente.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblEmailEmitente.CanGrow = false;
            this.lblEmailEmitente.Dpi = 254F;
            this.lblEmailEmitente.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblEmailEmitente.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 128F);
            this.lblEmailEmitente.Name = "lblEmailEmitente";
            this.lblEmailEmitente.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblEmailEmitente.SizeF = new System.Drawing.SizeF(1013.708F, 63F);
            this.lblEmailEmitente.StylePriority.UseBorders = false;
            this.lblEmailEmitente.StylePriority.UseFont = false;
            this.lblEmailEmitente.StylePriority.UsePadding = false;
            this.lblEmailEmitente.StylePriority.UseTextAlignment = false;
            this.lblEmailEmitente.Text = "email";
            this.lblEmailEmitente.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblEmailEmitente.WordWrap = false;
            // 
            // lblMunicipioEmitente
            // 
            this.lblMunicipioEmitente.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblMunicipioEmitente.CanGrow = false;
            this.lblMunicipioEmitente.Dpi = 254F;
            this.lblMunicipioEmitente.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblMunicipioEmitente.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 64F);
            this.lblMunicipioEmitente.Name = "lblMunicipioEmitente";
            this.lblMunicipioEmitente.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblMunicipioEmitente.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.lblMunicipioEmitente.StylePriority.UseBorders = false;
            this.lblMunicipioEmitente.StylePriority.UseFont = false;
            this.lblMunicipioEmitente.StylePriority.UsePadding = false;
            this.lblMunicipioEmitente.StylePriority.UseTextAlignment = false;
            this.lblMunicipioEmitente.Text = "municipio";
            this.lblMunicipioEmitente.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblMunicipioEmitente.WordWrap = false;
            // 
            // xrLabel19
            // 
            this.xrLabel19.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel19.Dpi = 254F;
            this.xrLabel19.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel19.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 194F);
            this.xrLabel19.Name = "xrLabel19";
            this.xrLabel19.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel19.SizeF = new System.Drawing.SizeF(1013.708F, 63F);
            this.xrLabel19.StylePriority.UseBorders = false;
            this.xrLabel19.StylePriority.UseFont = false;
            this.xrLabel19.StylePriority.UsePadding = false;
            this.xrLabel19.StylePriority.UseTextAlignment = false;
            this.xrLabel19.Text = "Regime de Apuração Tributária pelo SN";
            this.xrLabel19.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // lblCnpjEmitente
            // 
            this.lblCnpjEmitente.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblCnpjEmitente.CanGrow = false;
            this.lblCnpjEmitente.Dpi = 254F;
            this.lblCnpjEmitente.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblCnpjEmitente.LocationFloat = new DevExpress.Utils.PointFloat(540F, 0F);
            this.lblCnpjEmitente.Name = "lblCnpjEmitente";
            this.lblCnpjEmitente.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblCnpjEmitente.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.lblCnpjEmitente.StylePriority.UseBorders = false;
            this.lblCnpjEmitente.StylePriority.UseFont = false;
            this.lblCnpjEmitente.StylePriority.UsePadding = false;
            this.lblCnpjEmitente.StylePriority.UseTextAlignment = false;
            this.lblCnpjEmitente.Text = "00.000.000/0000-00";
            this.lblCnpjEmitente.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblCnpjEmitente.WordWrap = false;
            // 
            // lblNomeEmitente
            // 
            this.lblNomeEmitente.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblNomeEmitente.CanGrow = false;
            this.lblNomeEmitente.Dpi = 254F;
            this.lblNomeEmitente.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblNomeEmitente.LocationFloat = new DevExpress.Utils.PointFloat(2F, 64F);
            this.lblNomeEmitente.Name = "lblNomeEmitente";
            this.lblNomeEmitente.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblNomeEmitente.SizeF = new System.Drawing.SizeF(1019F, 63F);
            this.lblNomeEmitente.StylePriority.UseBorders = false;
            this.lblNomeEmitente.StylePriority.UseFont = false;
            this.lblNomeEmitente.StylePriority.UsePadding = false;
            this.lblNomeEmitente.StylePriority.UseTextAlignment = false;
            this.lblNomeEmitente.Text = "nome empresarial";
            this.lblNomeEmitente.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblNomeEmitente.WordWrap = false;
            // 
            // lblEnderecoEmitente
            // 
            this.lblEnderecoEmitente.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblEnderecoEmitente.CanGrow = false;
            this.lblEnderecoEmitente.Dpi = 254F;
            this.lblEnderecoEmitente.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblEnderecoEmitente.LocationFloat = new DevExpress.Utils.PointFloat(2F, 128F);
            this.lblEnderecoEmitente.Name = "lblEnderecoEmitente";
            this.lblEnderecoEmitente.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblEnderecoEmitente.SizeF = new System.Drawing.SizeF(1019F, 63F);
            this.lblEnderecoEmitente.StylePriority.UseBorders = false;
            this.lblEnderecoEmitente.StylePriority.UseFont = false;
            this.lblEnderecoEmitente.StylePriority.UsePadding = false;
            this.lblEnderecoEmitente.StylePriority.UseTextAlignment = false;
            this.lblEnderecoEmitente.Text = "endereco";
            this.lblEnderecoEmitente.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblEnderecoEmitente.WordWrap = false;
            // 
            // xrLabel23
            // 
            this.xrLabel23.BackColor = System.Drawing.Color.WhiteSmoke;
            this.xrLabel23.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel23.Dpi = 254F;
            this.xrLabel23.Font = new DevExpress.Drawing.DXFont("Arial", 7F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel23.LocationFloat = new DevExpress.Utils.PointFloat(2F, 0F);
            this.xrLabel23.Multiline = true;
            this.xrLabel23.Name = "xrLabel23";
            this.xrLabel23.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel23.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel23.StylePriority.UseBackColor = false;
            this.xrLabel23.StylePriority.UseBorders = false;
            this.xrLabel23.StylePriority.UseFont = false;
            this.xrLabel23.Text = "PRESTADOR / FORNECEDOR";
            // 
            // xrLabel32
            // 
            this.xrLabel32.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel32.Dpi = 254F;
            this.xrLabel32.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel32.LocationFloat = new DevExpress.Utils.PointFloat(540F, 0F);
            this.xrLabel32.Name = "xrLabel32";
            this.xrLabel32.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel32.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel32.StylePriority.UseBorders = false;
            this.xrLabel32.StylePriority.UseFont = false;
            this.xrLabel32.StylePriority.UseTextAlignment = false;
            this.xrLabel32.Text = "CNPJ / CPF / NIF";
            this.xrLabel32.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel15
            // 
            this.xrLabel15.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel15.Dpi = 254F;
            this.xrLabel15.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel15.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 0F);
            this.xrLabel15.Name = "xrLabel15";
            this.xrLabel15.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel15.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel15.StylePriority.UseBorders = false;
            this.xrLabel15.StylePriority.UseFont = false;
            this.xrLabel15.StylePriority.UseTextAlignment = false;
            this.xrLabel15.Text = "Inscrição Municipal";
            this.xrLabel15.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel40
            // 
            this.xrLabel40.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel40.Dpi = 254F;
            this.xrLabel40.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel40.LocationFloat = new DevExpress.Utils.PointFloat(1561F, 0F);
            this.xrLabel40.Name = "xrLabel40";
            this.xrLabel40.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel40.SizeF = new System.Drawing.SizeF(502.7083F, 63F);
            this.xrLabel40.StylePriority.UseBorders = false;
            this.xrLabel40.StylePriority.UseFont = false;
            this.xrLabel40.StylePriority.UseTextAlignment = false;
            this.xrLabel40.Text = "Telefone";
            this.xrLabel40.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel44
            // 
            this.xrLabel44.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel44.Dpi = 254F;
            this.xrLabel44.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel44.LocationFloat = new DevExpress.Utils.PointFloat(1561F, 63.99997F);
            this.xrLabel44.Name = "xrLabel44";
            this.xrLabel44.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel44.SizeF = new System.Drawing.SizeF(502.7083F, 62.99994F);
            this.xrLabel44.StylePriority.UseBorders = false;
            this.xrLabel44.StylePriority.UseFont = false;
            this.xrLabel44.StylePriority.UseTextAlignment = false;
            this.xrLabel44.Text = "Código IBGE / CEP";
            this.xrLabel44.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel22
            // 
            this.xrLabel22.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel22.Dpi = 254F;
            this.xrLabel22.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel22.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 64F);
            this.xrLabel22.Name = "xrLabel22";
            this.xrLabel22.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel22.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel22.StylePriority.UseBorders = false;
            this.xrLabel22.StylePriority.UseFont = false;
            this.xrLabel22.StylePriority.UseTextAlignment = false;
            this.xrLabel22.Text = "Município";
            this.xrLabel22.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel26
            // 
            this.xrLabel26.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel26.Dpi = 254F;
            this.xrLabel26.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel26.LocationFloat = new DevExpress.Utils.PointFloat(2F, 64F);
            this.xrLabel26.Name = "xrLabel26";
            this.xrLabel26.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel26.SizeF = new System.Drawing.SizeF(1019F, 63F);
            this.xrLabel26.StylePriority.UseBorders = false;
            this.xrLabel26.StylePriority.UseFont = false;
            this.xrLabel26.StylePriority.UseTextAlignment = false;
            this.xrLabel26.Text = "Nome / Nome Empresarial";
            this.xrLabel26.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel24
            // 
            this.xrLabel24.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel24.Dpi = 254F;
            this.xrLabel24.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel24.LocationFloat = new DevExpress.Utils.PointFloat(2F, 128F);
            this.xrLabel24.Name = "xrLabel24";
            this.xrLabel24.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel24.SizeF = new System.Drawing.SizeF(1019F, 63F);
            this.xrLabel24.StylePriority.UseBorders = false;
            this.xrLabel24.StylePriority.UseFont = false;
            this.xrLabel24.StylePriority.UseTextAlignment = false;
            this.xrLabel24.Text = "ENDEREÇO";
            this.xrLabel24.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel11
            // 
            this.xrLabel11.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel11.Dpi = 254F;
            this.xrLabel11.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel11.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 128F);
            this.xrLabel11.Name = "xrLabel11";
            this.xrLabel11.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel11.SizeF = new System.Drawing.SizeF(1013.708F, 63F);
            this.xrLabel11.StylePriority.UseBorders = false;
            this.xrLabel11.StylePriority.UseFont = false;
            this.xrLabel11.StylePriority.UsePadding = false;
            this.xrLabel11.StylePriority.UseTextAlignment = false;
            this.xrLabel11.Text = "E-mail";
            this.xrLabel11.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // lblRegimeApuracaoTributariaSnEmitente
            // 
            this.lblRegimeApuracaoTributariaSnEmitente.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblRegimeApuracaoTributariaSnEmitente.CanGrow = false;
            this.lblRegimeApuracaoTributariaSnEmitente.Dpi = 254F;
            this.lblRegimeApuracaoTributariaSnEmitente.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblRegimeApuracaoTributariaSnEmitente.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 194F);
            this.lblRegimeApuracaoTributariaSnEmitente.Name = "lblRegimeApuracaoTributariaSnEmitente";
            this.lblRegimeApuracaoTributariaSnEmitente.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblRegimeApuracaoTributariaSnEmitente.SizeF = new System.Drawing.SizeF(1013.708F, 63F);
            this.lblRegimeApuracaoTributariaSnEmitente.StylePriority.UseBorders = false;
            this.lblRegimeApuracaoTributariaSnEmitente.StylePriority.UseFont = false;
            this.lblRegimeApuracaoTributariaSnEmitente.StylePriority.UsePadding = false;
            this.lblRegimeApuracaoTributariaSnEmitente.StylePriority.UseTextAlignment = false;
            this.lblRegimeApuracaoTributariaSnEmitente.Text = "regime apuração";
            this.lblRegimeApuracaoTributariaSnEmitente.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblRegimeApuracaoTributariaSnEmitente.WordWrap = false;
            // 
            // lblSimplesNacionalDataCompetencia
            // 
            this.lblSimplesNacionalDataCompetencia.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblSimplesNacionalDataCompetencia.CanGrow = false;
            this.lblSimplesNacionalDataCompetencia.Dpi = 254F;
            this.lblSimplesNacionalDataCompetencia.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblSimplesNacionalDataCompetencia.LocationFloat = new DevExpress.Utils.PointFloat(2F, 194F);
            this.lblSimplesNacionalDataCompetencia.Name = "lblSimplesNacionalDataCompetencia";
            this.lblSimplesNacionalDataCompetencia.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblSimplesNacionalDataCompetencia.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.lblSimplesNacionalDataCompetencia.StylePriority.UseBorders = false;
            this.lblSimplesNacionalDataCompetencia.StylePriority.UseFont = false;
            this.lblSimplesNacionalDataCompetencia.StylePriority.UsePadding = false;
            this.lblSimplesNacionalDataCompetencia.StylePriority.UseTextAlignment = false;
            this.lblSimplesNacionalDataCompetencia.Text = "sn data competencia";
            this.lblSimplesNacionalDataCompetencia.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblSimplesNacionalDataCompetencia.WordWrap = false;
            // 
            // xrLabel36
            // 
            this.xrLabel36.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabel36.Dpi = 254F;
            this.xrLabel36.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel36.LocationFloat = new DevExpress.Utils.PointFloat(2F, 194F);
            this.xrLabel36.Multiline = true;
            this.xrLabel36.Name = "xrLabel36";
            this.xrLabel36.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel36.SizeF = new System.Drawing.SizeF(509F, 63F);
            this.xrLabel36.StylePriority.UseBorders = false;
            this.xrLabel36.StylePriority.UseFont = false;
            this.xrLabel36.StylePriority.UseTextAlignment = false;
            this.xrLabel36.Text = "Simples Nacional na Data de Competência";
            this.xrLabel36.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrPanel5
            // 
            this.xrPanel5.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            this.xrPanel5.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrPanel5.BorderWidth = 0.5F;
            this.xrPanel5.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblEmitenteNfse,
            this.lblDataHoraEmissaoDps,
            this.lblDataHoraEmissaoNfse,
            this.lblCompetenciaNfse,
            this.lblSerieDps,
            this.lblNumeroNfse,
            this.lblNumeroDps,
            this.lblChaveAcesso,
            this.lblSituacaoNfse,
            this.lblFinalidadeNfse,
            this.xrBarCode1,
            this.lblComplementoQrCode,
            this.xrLabel9,
            this.xrLabel7,
            this.xrLabel6,
            this.xrLabel16,
            this.xrLabel20,
            this.xrLabel12,
            this.xrLabel3,
            this.xrLabel29,
            this.xrLabel4,
            this.xrLabel5});
            this.xrPanel5.Dpi = 254F;
            this.xrPanel5.LocationFloat = new DevExpress.Utils.PointFloat(0F, 149.5325F);
            this.xrPanel5.Name = "xrPanel5";
            this.xrPanel5.SizeF = new System.Drawing.SizeF(2068F, 285.75F);
            this.xrPanel5.StylePriority.UseBorderDashStyle = false;
            this.xrPanel5.StylePriority.UseBorders = false;
            this.xrPanel5.StylePriority.UseBorderWidth = false;
            // 
            // lblEmitenteNfse
            // 
            this.lblEmitenteNfse.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblEmitenteNfse.CanGrow = false;
            this.lblEmitenteNfse.Dpi = 254F;
            this.lblEmitenteNfse.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblEmitenteNfse.LocationFloat = new DevExpress.Utils.PointFloat(3F, 217F);
            this.lblEmitenteNfse.Name = "lblEmitenteNfse";
            this.lblEmitenteNfse.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblEmitenteNfse.SizeF = new System.Drawing.SizeF(509F, 67F);
            this.lblEmitenteNfse.StylePriority.UseBorders = false;
            this.lblEmitenteNfse.StylePriority.UseFont = false;
            this.lblEmitenteNfse.StylePriority.UsePadding = false;
            this.lblEmitenteNfse.StylePriority.UseTextAlignment = false;
            this.lblEmitenteNfse.Text = "Prestador do Serviço";
            this.lblEmitenteNfse.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblEmitenteNfse.WordWrap = false;
            // 
            // lblDataHoraEmissaoDps
            // 
            this.lblDataHoraEmissaoDps.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblDataHoraEmissaoDps.CanGrow = false;
            this.lblDataHoraEmissaoDps.Dpi = 254F;
            this.lblDataHoraEmissaoDps.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblDataHoraEmissaoDps.LocationFloat = new DevExpress.Utils.PointFloat(1051F, 148F);
            this.lblDataHoraEmissaoDps.Name = "lblDataHoraEmissaoDps";
            this.lblDataHoraEmissaoDps.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblDataHoraEmissaoDps.SizeF = new System.Drawing.SizeF(509F, 67F);
            this.lblDataHoraEmissaoDps.StylePriority.UseBorders = false;
            this.lblDataHoraEmissaoDps.StylePriority.UseFont = false;
            this.lblDataHoraEmissaoDps.StylePriority.UsePadding = false;
            this.lblDataHoraEmissaoDps.StylePriority.UseTextAlignment = false;
            this.lblDataHoraEmissaoDps.Text = "01-01-1900 00:00:00";
            this.lblDataHoraEmissaoDps.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblDataHoraEmissaoDps.WordWrap = false;
            // 
            // lblDataHoraEmissaoNfse
            // 
            this.lblDataHoraEmissaoNfse.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblDataHoraEmissaoNfse.CanGrow = false;
            this.lblDataHoraEmissaoNfse.Dpi = 254F;
            this.lblDataHoraEmissaoNfse.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblDataHoraEmissaoNfse.LocationFloat = new DevExpress.Utils.PointFloat(1051F, 79F);
            this.lblDataHoraEmissaoNfse.Name = "lblDataHoraEmissaoNfse";
            this.lblDataHoraEmissaoNfse.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblDataHoraEmissaoNfse.SizeF = new System.Drawing.SizeF(509F, 67F);
            this.lblDataHoraEmissaoNfse.StylePriority.UseBorders = false;
            this.lblDataHoraEmissaoNfse.StylePriority.UseFont = false;
            this.lblDataHoraEmissaoNfse.StylePriority.UsePadding = false;
            this.lblDataHoraEmissaoNfse.StylePriority.UseTextAlignment = false;
            this.lblDataHoraEmissaoNfse.Text = "01-01-1900 00:00:00";
            this.lblDataHoraEmissaoNfse.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.lblDataHoraEmissaoNfse.WordWrap = false;
            // 
            // lblCompetenciaNfse
            // 
            this.lblCompetenciaNfse.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lblCompetenciaNfse.CanGrow = false;
            this.lblCompetenciaNfse.Dpi = 254F;
            this.lblCompetenciaNfse.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            this.lblCompetenciaNfse.LocationFloat = new DevExpress.Utils.PointFloat(541F, 79F);
            this.lblCompetenciaNfse.Name = "lblCompetenciaNfse";
            this.lblCompetenciaNfse.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            this.lblCompetenciaNfse.SizeF = new System.Drawing.SizeF(509F, 67F);
            this.lblCompetenciaNfse.StylePriority.UseBorders = false;
            this.lblCompetenciaNfse.StylePriority.UseFont = false;
            this.lblCompetenciaNfse.StylePriority.UsePadding = false;
            this.lblCompetenciaNfse.StylePriority.UseTextAlignment = false;
            this.lblCompetenciaNfse.Text = "01-01-1900";
        }
        #endregion
    }
}
