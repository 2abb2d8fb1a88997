/*
 * Sets up report labels as a panel grid, each value label overlapping its bold caption.
 */
using System.Drawing;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;

namespace MibeVio.Comercial
{
    public partial class NFSeNacionalReport : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Dpi 254 makes coordinates 1/254 inch; grid rows step 65 apart.
        /// </summary>
        private void InitializeComponentPart5()
        {
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel99)).Text = "Total das Retenções (ISSQN / Federais)";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel99)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel93)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel93)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel93)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel93)).LocationFloat = new DevExpress.Utils.PointFloat(539.9998F, 64F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel93)).Name = "xrLabel93";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel93)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel93)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel93)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel93)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel93)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel93)).Text = "VALOR LIQUIDO DA NFS-e";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel93)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel101)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel101)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel101)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel101)).LocationFloat = new DevExpress.Utils.PointFloat(1051F, 64F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel101)).Name = "xrLabel101";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel101)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel101)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel101)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel101)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel101)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel101)).Text = "Total do IBS/CBS";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel101)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).LocationFloat = new DevExpress.Utils.PointFloat(1561F, 64F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).Name = "lblValorLiquidoNfseIbsCbs";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).SizeF = new System.Drawing.SizeF(501.7085F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).Text = "sfdsf";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorLiquidoNfseIbsCbs)).WordWrap = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel97)).BackColor = System.Drawing.Color.WhiteSmoke;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel97)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel97)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel97)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel97)).LocationFloat = new DevExpress.Utils.PointFloat(1561F, 64F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel97)).Name = "xrLabel97";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel97)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel97)).SizeF = new System.Drawing.SizeF(501.7085F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel97)).StylePriority.UseBackColor = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel97)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel97)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel97)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel97)).Text = "VALOR LÍQUIDO DA NFS-e + IBS/CBS";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel97)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrPanel1
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrPanel1)).BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrPanel1)).Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrPanel1)).BorderWidth = 0.5F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrPanel1)).Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
                this.xrLabel76,
                this.lblCstCclassTribIbsCbs,
                this.lblIndOpIbsCbs,
                this.lblExclusoesReducoesBcIbsCbs,
                this.lblBcAposExclusoesIbsCbs,
                this.lblRedAliqIbsCbs,
                this.lblAliqIbsCbs,
                this.lblAliqEfetIbsMun,
                this.lblValorApuradoMunicipalIbs,
                this.lblAliqEfetIbsUf,
                this.lblValorApuradoEstadualIbs,
                this.lblValorTotalApuradoIbs,
                this.lblAliquotaCbs,
                this.lblAliquotaEfetivaCbs,
                this.lblTotalApuradoCbs,
                this.xrLabel75,
                this.xrLabel57,
                this.xrLabel51,
                this.xrLabel72,
                this.xrLabel37,
                this.xrLabel61,
                this.xrLabel49,
                this.xrLabel45,
                this.xrLabel69,
                this.xrLabel33,
                this.xrLabel54,
                this.xrLabel28,
                this.xrLabel66,
                this.xrLabel41});
            ((DevExpress.XtraReports.UI.XRControl)(this.xrPanel1)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrPanel1)).LocationFloat = new DevExpress.Utils.PointFloat(2.999978F, 1600.787F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrPanel1)).Name = "xrPanel1";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrPanel1)).SizeF = new System.Drawing.SizeF(2063.354F, 262.9119F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrPanel1)).StylePriority.UseBorderDashStyle = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrPanel1)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrPanel1)).StylePriority.UseBorderWidth = false;
            // 
            // xrLabel76
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel76)).BackColor = System.Drawing.Color.WhiteSmoke;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel76)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel76)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel76)).Font = new DevExpress.Drawing.DXFont("Arial", 7F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel76)).LocationFloat = new DevExpress.Utils.PointFloat(3.194809E-05F, 0F);
            this.xrLabel76.Multiline = true;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel76)).Name = "xrLabel76";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel76)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel76)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel76)).StylePriority.UseBackColor = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel76)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel76)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel76)).Text = "TRIBUTAÇÃO IBS / CBS";
            // 
            // lblCstCclassTribIbsCbs
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.lblCstCclassTribIbsCbs)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblCstCclassTribIbsCbs)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblCstCclassTribIbsCbs)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblCstCclassTribIbsCbs)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblCstCclassTribIbsCbs)).LocationFloat = new DevExpress.Utils.PointFloat(538F, 0F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblCstCclassTribIbsCbs)).Name = "lblCstCclassTribIbsCbs";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblCstCclassTribIbsCbs)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblCstCclassTribIbsCbs)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblCstCclassTribIbsCbs)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblCstCclassTribIbsCbs)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblCstCclassTribIbsCbs)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblCstCclassTribIbsCbs)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblCstCclassTribIbsCbs)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblCstCclassTribIbsCbs)).WordWrap = false;
            // 
            // lblIndOpIbsCbs
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.lblIndOpIbsCbs)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblIndOpIbsCbs)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblIndOpIbsCbs)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblIndOpIbsCbs)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblIndOpIbsCbs)).LocationFloat = new DevExpress.Utils.PointFloat(1048F, 0F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblIndOpIbsCbs)).Name = "lblIndOpIbsCbs";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblIndOpIbsCbs)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblIndOpIbsCbs)).SizeF = new System.Drawing.SizeF(1012.708F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblIndOpIbsCbs)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblIndOpIbsCbs)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblIndOpIbsCbs)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblIndOpIbsCbs)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblIndOpIbsCbs)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblIndOpIbsCbs)).WordWrap = false;
            // 
            // lblExclusoesReducoesBcIbsCbs
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.lblExclusoesReducoesBcIbsCbs)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblExclusoesReducoesBcIbsCbs)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblExclusoesReducoesBcIbsCbs)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblExclusoesReducoesBcIbsCbs)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblExclusoesReducoesBcIbsCbs)).LocationFloat = new DevExpress.Utils.PointFloat(0F, 65F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblExclusoesReducoesBcIbsCbs)).Name = "lblExclusoesReducoesBcIbsCbs";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblExclusoesReducoesBcIbsCbs)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblExclusoesReducoesBcIbsCbs)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblExclusoesReducoesBcIbsCbs)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblExclusoesReducoesBcIbsCbs)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblExclusoesReducoesBcIbsCbs)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblExclusoesReducoesBcIbsCbs)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblExclusoesReducoesBcIbsCbs)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblExclusoesReducoesBcIbsCbs)).WordWrap = false;
            // 
            // lblBcAposExclusoesIbsCbs
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.lblBcAposExclusoesIbsCbs)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblBcAposExclusoesIbsCbs)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblBcAposExclusoesIbsCbs)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblBcAposExclusoesIbsCbs)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblBcAposExclusoesIbsCbs)).LocationFloat = new DevExpress.Utils.PointFloat(538F, 65F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblBcAposExclusoesIbsCbs)).Name = "lblBcAposExclusoesIbsCbs";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblBcAposExclusoesIbsCbs)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblBcAposExclusoesIbsCbs)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblBcAposExclusoesIbsCbs)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblBcAposExclusoesIbsCbs)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblBcAposExclusoesIbsCbs)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblBcAposExclusoesIbsCbs)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblBcAposExclusoesIbsCbs)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblBcAposExclusoesIbsCbs)).WordWrap = false;
            // 
            // lblRedAliqIbsCbs
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.lblRedAliqIbsCbs)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblRedAliqIbsCbs)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblRedAliqIbsCbs)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblRedAliqIbsCbs)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblRedAliqIbsCbs)).LocationFloat = new DevExpress.Utils.PointFloat(1048F, 65F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblRedAliqIbsCbs)).Name = "lblRedAliqIbsCbs";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblRedAliqIbsCbs)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblRedAliqIbsCbs)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblRedAliqIbsCbs)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblRedAliqIbsCbs)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblRedAliqIbsCbs)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblRedAliqIbsCbs)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblRedAliqIbsCbs)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblRedAliqIbsCbs)).WordWrap = false;
            // 
            // lblAliqIbsCbs
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqIbsCbs)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqIbsCbs)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqIbsCbs)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqIbsCbs)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqIbsCbs)).LocationFloat = new DevExpress.Utils.PointFloat(1559F, 65.00012F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqIbsCbs)).Name = "lblAliqIbsCbs";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqIbsCbs)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqIbsCbs)).SizeF = new System.Drawing.SizeF(501.7085F, 63.00012F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqIbsCbs)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqIbsCbs)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqIbsCbs)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqIbsCbs)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqIbsCbs)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqIbsCbs)).WordWrap = false;
            // 
            // lblAliqEfetIbsMun
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).LocationFloat = new DevExpress.Utils.PointFloat(0F, 130F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).Name = "lblAliqEfetIbsMun";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).Text = "R$";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsMun)).WordWrap = false;
            // 
            // lblValorApuradoMunicipalIbs
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).LocationFloat = new DevExpress.Utils.PointFloat(538F, 130F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).Name = "lblValorApuradoMunicipalIbs";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).Text = "R$";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoMunicipalIbs)).WordWrap = false;
            // 
            // lblAliqEfetIbsUf
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).LocationFloat = new DevExpress.Utils.PointFloat(1048F, 130F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).Name = "lblAliqEfetIbsUf";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).Text = "R$";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliqEfetIbsUf)).WordWrap = false;
            // 
            // lblValorApuradoEstadualIbs
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).LocationFloat = new DevExpress.Utils.PointFloat(1559F, 130.0001F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).Name = "lblValorApuradoEstadualIbs";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).SizeF = new System.Drawing.SizeF(501.7085F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).Text = "R$";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorApuradoEstadualIbs)).WordWrap = false;
            // 
            // lblValorTotalApuradoIbs
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).LocationFloat = new DevExpress.Utils.PointFloat(0F, 195F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).Name = "lblValorTotalApuradoIbs";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).Text = "R$";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblValorTotalApuradoIbs)).WordWrap = false;
            // 
            // lblAliquotaCbs
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).LocationFloat = new DevExpress.Utils.PointFloat(538F, 195F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).Name = "lblAliquotaCbs";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).Text = "R$";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaCbs)).WordWrap = false;
            // 
            // lblAliquotaEfetivaCbs
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).LocationFloat = new DevExpress.Utils.PointFloat(1048F, 195F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).Name = "lblAliquotaEfetivaCbs";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).Text = "R$";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblAliquotaEfetivaCbs)).WordWrap = false;
            // 
            // lblTotalApuradoCbs
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).CanGrow = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).LocationFloat = new DevExpress.Utils.PointFloat(1559F, 195F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).Name = "lblTotalApuradoCbs";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).SizeF = new System.Drawing.SizeF(501.7085F, 63.00012F);
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).StylePriority.UsePadding = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).Text = "R$";
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTotalApuradoCbs)).WordWrap = false;
            // 
            // xrLabel75
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel75)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel75)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel75)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel75)).LocationFloat = new DevExpress.Utils.PointFloat(538F, 0F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel75)).Name = "xrLabel75";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel75)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel75)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel75)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel75)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel75)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel75)).Text = "CST / cClassTrib";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel75)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel57
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel57)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel57)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel57)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel57)).LocationFloat = new DevExpress.Utils.PointFloat(1048F, 0F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel57)).Name = "xrLabel57";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel57)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel57)).SizeF = new System.Drawing.SizeF(1012.708F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel57)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel57)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel57)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel57)).Text = "Indicador de Operação / Código IBGE Incidência / Município Incidência / Sigla UF";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel57)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel51
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel51)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel51)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel51)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel51)).LocationFloat = new DevExpress.Utils.PointFloat(0F, 65F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel51)).Name = "xrLabel51";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel51)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel51)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel51)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel51)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel51)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel51)).Text = "Exclusões e Reduções da Base de Cálculo";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel51)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel72
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel72)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel72)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel72)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel72)).LocationFloat = new DevExpress.Utils.PointFloat(538F, 65F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel72)).Name = "xrLabel72";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel72)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel72)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel72)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel72)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel72)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel72)).Text = "Base de Cálculo Após Exclusões e Reduções";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel72)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel37
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel37)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel37)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel37)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel37)).LocationFloat = new DevExpress.Utils.PointFloat(1048F, 65F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel37)).Name = "xrLabel37";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel37)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel37)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel37)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel37)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel37)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel37)).Text = "Red. Alíquota IBS / Red. Alíquota CBS";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel37)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel61
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel61)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel61)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel61)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel61)).LocationFloat = new DevExpress.Utils.PointFloat(1559F, 65.00012F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel61)).Name = "xrLabel61";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel61)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel61)).SizeF = new System.Drawing.SizeF(501.7085F, 63.00012F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel61)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel61)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel61)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel61)).Text = "Alíquota - IBS UF / IBS Mun";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel61)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel49
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel49)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel49)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel49)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel49)).LocationFloat = new DevExpress.Utils.PointFloat(0F, 130F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel49)).Name = "xrLabel49";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel49)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel49)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel49)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel49)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel49)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel49)).Text = "Aliq. Efetiva Municipal - IBS";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel49)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel45
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel45)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel45)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel45)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel45)).LocationFloat = new DevExpress.Utils.PointFloat(538F, 130F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel45)).Name = "xrLabel45";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel45)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel45)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel45)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel45)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel45)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel45)).Text = "Valor Apurado Municipal - IBS";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel45)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel69
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel69)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel69)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel69)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel69)).LocationFloat = new DevExpress.Utils.PointFloat(1048F, 130F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel69)).Name = "xrLabel69";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel69)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel69)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel69)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel69)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel69)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel69)).Text = "Aliq. Efetiva Estadual - IBS";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel69)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel33
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel33)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel33)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel33)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel33)).LocationFloat = new DevExpress.Utils.PointFloat(1559F, 130.0001F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel33)).Name = "xrLabel33";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel33)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel33)).SizeF = new System.Drawing.SizeF(501.7085F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel33)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel33)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel33)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel33)).Text = "Valor Apurado Estadual - IBS";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel33)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel54
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel54)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel54)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel54)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel54)).LocationFloat = new DevExpress.Utils.PointFloat(0F, 195F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel54)).Name = "xrLabel54";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel54)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel54)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel54)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel54)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel54)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel54)).Text = "Valor Total Apurado - IBS";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel54)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel28
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel28)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel28)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel28)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel28)).LocationFloat = new DevExpress.Utils.PointFloat(538F, 195F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel28)).Name = "xrLabel28";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel28)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel28)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel28)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel28)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel28)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel28)).Text = "Aliquota - CBS";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel28)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel66
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel66)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel66)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel66)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel66)).LocationFloat = new DevExpress.Utils.PointFloat(1048F, 195F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel66)).Name = "xrLabel66";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel66)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel66)).SizeF = new System.Drawing.SizeF(509F, 63F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel66)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel66)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel66)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel66)).Text = "Aliquota Efetiva - CBS";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel66)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel41
            // 
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel41)).Borders = DevExpress.XtraPrinting.BorderSide.None;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel41)).Dpi = 254F;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel41)).Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel41)).LocationFloat = new DevExpress.Utils.PointFloat(1559F, 195F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel41)).Name = "xrLabel41";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel41)).Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel41)).SizeF = new System.Drawing.SizeF(501.7085F, 63.00012F);
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel41)).StylePriority.UseBorders = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel41)).StylePriority.UseFont = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel41)).StylePriority.UseTextAlignment = false;
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel41)).Text = "Valor Total Apurado - CBS";
            ((DevExpress.XtraReports.UI.XRControl)(this.xrLabel41)).TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            ((DevExpress.XtraReports.UI.XRControl)(this.lblTribNaoSujeitaAoIssqn)).Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
        }
    }
}
