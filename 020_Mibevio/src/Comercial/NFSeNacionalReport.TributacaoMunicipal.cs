/*
 * Lays out the ISSQN tax grid and service-taker panel labels with placeholder text.
 */
using DevExpress.XtraReports.UI;

namespace MibeVio.Comercial
{
	public partial class NFSeNacionalReport : XtraReport
	{
		#region Partial Methods

		/// <summary>
		/// Dpi 254 makes every size and position here tenths of a millimetre.
		/// </summary>
		private void InitializeComponentPart2()
		{
			// 1. Alíquota Aplicada no Serviço
			lblAliquotaAplicadaServico.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblAliquotaAplicadaServico.SizeF = new System.Drawing.SizeF(509F, 63F);
			lblAliquotaAplicadaServico.StylePriority.UseBorders = false;
			lblAliquotaAplicadaServico.StylePriority.UseFont = false;
			lblAliquotaAplicadaServico.StylePriority.UsePadding = false;
			lblAliquotaAplicadaServico.StylePriority.UseTextAlignment = false;
			lblAliquotaAplicadaServico.Text = "123123";
			lblAliquotaAplicadaServico.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblAliquotaAplicadaServico.WordWrap = false;

			// 2. Desconto Incondicionado
			lblDescontoIncondServico.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblDescontoIncondServico.CanGrow = false;
			lblDescontoIncondServico.Dpi = 254F;
			lblDescontoIncondServico.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblDescontoIncondServico.LocationFloat = new DevExpress.Utils.PointFloat(1559F, 130F);
			lblDescontoIncondServico.Name = "lblDescontoIncondServico";
			lblDescontoIncondServico.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblDescontoIncondServico.SizeF = new System.Drawing.SizeF(501.7083F, 63F);
			lblDescontoIncondServico.StylePriority.UseBorders = false;
			lblDescontoIncondServico.StylePriority.UseFont = false;
			lblDescontoIncondServico.StylePriority.UsePadding = false;
			lblDescontoIncondServico.StylePriority.UseTextAlignment = false;
			lblDescontoIncondServico.Text = "123123123";
			lblDescontoIncondServico.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblDescontoIncondServico.WordWrap = false;

			// 3. Suspensão do ISSQN
			lblSuspencaoIssqn.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblSuspencaoIssqn.CanGrow = false;
			lblSuspencaoIssqn.Dpi = 254F;
			lblSuspencaoIssqn.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblSuspencaoIssqn.LocationFloat = new DevExpress.Utils.PointFloat(1048F, 65F);
			lblSuspencaoIssqn.Name = "lblSuspencaoIssqn";
			lblSuspencaoIssqn.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblSuspencaoIssqn.SizeF = new System.Drawing.SizeF(509F, 63F);
			lblSuspencaoIssqn.StylePriority.UseBorders = false;
			lblSuspencaoIssqn.StylePriority.UseFont = false;
			lblSuspencaoIssqn.StylePriority.UsePadding = false;
			lblSuspencaoIssqn.StylePriority.UseTextAlignment = false;
			lblSuspencaoIssqn.Text = "123123123";
			lblSuspencaoIssqn.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblSuspencaoIssqn.WordWrap = false;

			// 4. ISSQN Apurado
			lblIssqnApurado.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblIssqnApurado.CanGrow = false;
			lblIssqnApurado.Dpi = 254F;
			lblIssqnApurado.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblIssqnApurado.LocationFloat = new DevExpress.Utils.PointFloat(1559F, 195F);
			lblIssqnApurado.Name = "lblIssqnApurado";
			lblIssqnApurado.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblIssqnApurado.SizeF = new System.Drawing.SizeF(501.7083F, 63F);
			lblIssqnApurado.StylePriority.UseBorders = false;
			lblIssqnApurado.StylePriority.UseFont = false;
			lblIssqnApurado.StylePriority.UsePadding = false;
			lblIssqnApurado.StylePriority.UseTextAlignment = false;
			lblIssqnApurado.Text = "123123123";
			lblIssqnApurado.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblIssqnApurado.WordWrap = false;

			// 5. Cálculo do BM
			lblCalculoBeneficioMunicipal.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblCalculoBeneficioMunicipal.CanGrow = false;
			lblCalculoBeneficioMunicipal.Dpi = 254F;
			lblCalculoBeneficioMunicipal.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblCalculoBeneficioMunicipal.LocationFloat = new DevExpress.Utils.PointFloat(538F, 130F);
			lblCalculoBeneficioMunicipal.Name = "lblCalculoBeneficioMunicipal";
			lblCalculoBeneficioMunicipal.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblCalculoBeneficioMunicipal.SizeF = new System.Drawing.SizeF(509F, 63F);
			lblCalculoBeneficioMunicipal.StylePriority.UseBorders = false;
			lblCalculoBeneficioMunicipal.StylePriority.UseFont = false;
			lblCalculoBeneficioMunicipal.StylePriority.UsePadding = false;
			lblCalculoBeneficioMunicipal.StylePriority.UseTextAlignment = false;
			lblCalculoBeneficioMunicipal.Text = "12312312";
			lblCalculoBeneficioMunicipal.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblCalculoBeneficioMunicipal.WordWrap = false;

			// 6. Benefício Municipal
			lblBeneficioMunicipal.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblBeneficioMunicipal.CanGrow = false;
			lblBeneficioMunicipal.Dpi = 254F;
			lblBeneficioMunicipal.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblBeneficioMunicipal.LocationFloat = new DevExpress.Utils.PointFloat(0F, 130F);
			lblBeneficioMunicipal.Name = "lblBeneficioMunicipal";
			lblBeneficioMunicipal.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblBeneficioMunicipal.SizeF = new System.Drawing.SizeF(509F, 63F);
			lblBeneficioMunicipal.StylePriority.UseBorders = false;
			lblBeneficioMunicipal.StylePriority.UseFont = false;
			lblBeneficioMunicipal.StylePriority.UsePadding = false;
			lblBeneficioMunicipal.StylePriority.UseTextAlignment = false;
			lblBeneficioMunicipal.Text = "123123";
			lblBeneficioMunicipal.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblBeneficioMunicipal.WordWrap = false;

			// 7. Regime Especial de Tributação
			lblRegimeEspecial.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblRegimeEspecial.CanGrow = false;
			lblRegimeEspecial.Dpi = 254F;
			lblRegimeEspecial.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblRegimeEspecial.LocationFloat = new DevExpress.Utils.PointFloat(0F, 65F);
			lblRegimeEspecial.Name = "lblRegimeEspecial";
			lblRegimeEspecial.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblRegimeEspecial.SizeF = new System.Drawing.SizeF(509F, 63F);
			lblRegimeEspecial.StylePriority.UseBorders = false;
			lblRegimeEspecial.StylePriority.UseFont = false;
			lblRegimeEspecial.StylePriority.UsePadding = false;
			lblRegimeEspecial.StylePriority.UseTextAlignment = false;
			lblRegimeEspecial.Text = "123123";
			lblRegimeEspecial.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblRegimeEspecial.WordWrap = false;

			// 8. BC ISSQN
			lblBcIssqn.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblBcIssqn.CanGrow = false;
			lblBcIssqn.Dpi = 254F;
			lblBcIssqn.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblBcIssqn.LocationFloat = new DevExpress.Utils.PointFloat(0F, 195F);
			lblBcIssqn.Name = "lblBcIssqn";
			lblBcIssqn.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblBcIssqn.SizeF = new System.Drawing.SizeF(509F, 63F);
			lblBcIssqn.StylePriority.UseBorders = false;
			lblBcIssqn.StylePriority.UseFont = false;
			lblBcIssqn.StylePriority.UsePadding = false;
			lblBcIssqn.StylePriority.UseTextAlignment = false;
			lblBcIssqn.Text = "123123";
			lblBcIssqn.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblBcIssqn.WordWrap = false;

			// 9. Número do Processo
			lblNumeroProcessoSuspensao.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblNumeroProcessoSuspensao.CanGrow = false;
			lblNumeroProcessoSuspensao.Dpi = 254F;
			lblNumeroProcessoSuspensao.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblNumeroProcessoSuspensao.LocationFloat = new DevExpress.Utils.PointFloat(1559F, 65F);
			lblNumeroProcessoSuspensao.Name = "lblNumeroProcessoSuspensao";
			lblNumeroProcessoSuspensao.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 5, 0, 254F);
			lblNumeroProcessoSuspensao.SizeF = new System.Drawing.SizeF(501.7083F, 63F);
			lblNumeroProcessoSuspensao.StylePriority.UseBorders = false;
			lblNumeroProcessoSuspensao.StylePriority.UseFont = false;
			lblNumeroProcessoSuspensao.StylePriority.UsePadding = false;
			lblNumeroProcessoSuspensao.StylePriority.UseTextAlignment = false;
			lblNumeroProcessoSuspensao.Text = "123123123";
			lblNumeroProcessoSuspensao.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblNumeroProcessoSuspensao.WordWrap = false;

			// 10. Retenção do ISSQN
			lblRetencaoIssqn.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblRetencaoIssqn.CanGrow = false;
			lblRetencaoIssqn.Dpi = 254F;
			lblRetencaoIssqn.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblRetencaoIssqn.LocationFloat = new DevExpress.Utils.PointFloat(1048F, 195F);
			lblRetencaoIssqn.Name = "lblRetencaoIssqn";
			lblRetencaoIssqn.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblRetencaoIssqn.SizeF = new System.Drawing.SizeF(509F, 63F);
			lblRetencaoIssqn.StylePriority.UseBorders = false;
			lblRetencaoIssqn.StylePriority.UseFont = false;
			lblRetencaoIssqn.StylePriority.UsePadding = false;
			lblRetencaoIssqn.StylePriority.UseTextAlignment = false;
			lblRetencaoIssqn.Text = "12312312";
			lblRetencaoIssqn.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblRetencaoIssqn.WordWrap = false;

			// 11. Total Deduções
			lblTotalDeducaoReducao.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblTotalDeducaoReducao.CanGrow = false;
			lblTotalDeducaoReducao.Dpi = 254F;
			lblTotalDeducaoReducao.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblTotalDeducaoReducao.LocationFloat = new DevExpress.Utils.PointFloat(1048F, 130F);
			lblTotalDeducaoReducao.Name = "lblTotalDeducaoReducao";
			lblTotalDeducaoReducao.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblTotalDeducaoReducao.SizeF = new System.Drawing.SizeF(509F, 63F);
			lblTotalDeducaoReducao.StylePriority.UseBorders = false;
			lblTotalDeducaoReducao.StylePriority.UseFont = false;
			lblTotalDeducaoReducao.StylePriority.UsePadding = false;
			lblTotalDeducaoReducao.StylePriority.UseTextAlignment = false;
			lblTotalDeducaoReducao.Text = "123123123";
			lblTotalDeducaoReducao.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblTotalDeducaoReducao.WordWrap = false;

			// 12. Tipo de Imunidade
			lblTipoImunidade.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblTipoImunidade.CanGrow = false;
			lblTipoImunidade.Dpi = 254F;
			lblTipoImunidade.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblTipoImunidade.LocationFloat = new DevExpress.Utils.PointFloat(538F, 65F);
			lblTipoImunidade.Name = "lblTipoImunidade";
			lblTipoImunidade.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblTipoImunidade.SizeF = new System.Drawing.SizeF(509F, 63F);
			lblTipoImunidade.StylePriority.UseBorders = false;
			lblTipoImunidade.StylePriority.UseFont = false;
			lblTipoImunidade.StylePriority.UsePadding = false;
			lblTipoImunidade.StylePriority.UseTextAlignment = false;
			lblTipoImunidade.Text = "123123";
			lblTipoImunidade.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblTipoImunidade.WordWrap = false;

			// 13. Título e Legendas
			xrLabel18.BackColor = System.Drawing.Color.WhiteSmoke;
			xrLabel18.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel18.Dpi = 254F;
			xrLabel18.Font = new DevExpress.Drawing.DXFont("Arial", 7F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel18.LocationFloat = new DevExpress.Utils.PointFloat(3.194809E-05F, 0F);
			xrLabel18.Multiline = true;
			xrLabel18.Name = "xrLabel18";
			xrLabel18.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel18.SizeF = new System.Drawing.SizeF(509F, 63F);
			xrLabel18.StylePriority.UseBackColor = false;
			xrLabel18.StylePriority.UseBorders = false;
			xrLabel18.StylePriority.UseFont = false;
			xrLabel18.Text = "TRIBUTAÇÃO NACIONAL (ISSQN)";

			xrLabel96.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel96.Dpi = 254F;
			xrLabel96.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel96.LocationFloat = new DevExpress.Utils.PointFloat(538F, 195F);
			xrLabel96.Name = "xrLabel96";
			xrLabel96.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel96.SizeF = new System.Drawing.SizeF(509F, 63F);
			xrLabel96.StylePriority.UseBorders = false;
			xrLabel96.StylePriority.UseFont = false;
			xrLabel96.StylePriority.UseTextAlignment = false;
			xrLabel96.Text = "Alíquota Aplicada";
			xrLabel96.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			xrLabel55.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel55.Dpi = 254F;
			xrLabel55.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel55.LocationFloat = new DevExpress.Utils.PointFloat(1048F, 195F);
			xrLabel55.Name = "xrLabel55";
			xrLabel55.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel55.SizeF = new System.Drawing.SizeF(509F, 63F);
			xrLabel55.StylePriority.UseBorders = false;
			xrLabel55.StylePriority.UseFont = false;
			xrLabel55.StylePriority.UseTextAlignment = false;
			xrLabel55.Text = "Retenção do ISSQN";
			xrLabel55.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			xrLabel86.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel86.Dpi = 254F;
			xrLabel86.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel86.LocationFloat = new DevExpress.Utils.PointFloat(1559F, 195F);
			xrLabel86.Name = "xrLabel86";
			xrLabel86.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel86.SizeF = new System.Drawing.SizeF(501.7083F, 63F);
			xrLabel86.StylePriority.UseBorders = false;
			xrLabel86.StylePriority.UseFont = false;
			xrLabel86.StylePriority.UseTextAlignment = false;
			xrLabel86.Text = "ISSQN Apurado";
			xrLabel86.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			xrLabel94.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel94.Dpi = 254F;
			xrLabel94.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel94.LocationFloat = new DevExpress.Utils.PointFloat(1559F, 130F);
			xrLabel94.Name = "xrLabel94";
			xrLabel94.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel94.SizeF = new System.Drawing.SizeF(501.7083F, 63F);
			xrLabel94.StylePriority.UseBorders = false;
			xrLabel94.StylePriority.UseFont = false;
			xrLabel94.StylePriority.UseTextAlignment = false;
			xrLabel94.Text = "Desconto Incondicionado";
			xrLabel94.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			xrLabel60.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel60.Dpi = 254F;
			xrLabel60.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel60.LocationFloat = new DevExpress.Utils.PointFloat(1048F, 130F);
			xrLabel60.Name = "xrLabel60";
			xrLabel60.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel60.SizeF = new System.Drawing.SizeF(509F, 63F);
			xrLabel60.StylePriority.UseBorders = false;
			xrLabel60.StylePriority.UseFont = false;
			xrLabel60.StylePriority.UseTextAlignment = false;
			xrLabel60.Text = "Total Deduções/Reduções";
			xrLabel60.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			xrLabel83.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel83.Dpi = 254F;
			xrLabel83.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel83.LocationFloat = new DevExpress.Utils.PointFloat(538F, 130F);
			xrLabel83.Name = "xrLabel83";
			xrLabel83.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel83.SizeF = new System.Drawing.SizeF(509F, 63F);
			xrLabel83.StylePriority.UseBorders = false;
			xrLabel83.StylePriority.UseFont = false;
			xrLabel83.StylePriority.UseTextAlignment = false;
			xrLabel83.Text = "Cálculo do BM";
			xrLabel83.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			xrLabel30.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel30.Dpi = 254F;
			xrLabel30.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel30.LocationFloat = new DevExpress.Utils.PointFloat(0F, 130F);
			xrLabel30.Name = "xrLabel30";
			xrLabel30.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel30.SizeF = new System.Drawing.SizeF(509F, 63F);
			xrLabel30.StylePriority.UseBorders = false;
			xrLabel30.StylePriority.UseFont = false;
			xrLabel30.StylePriority.UseTextAlignment = false;
			xrLabel30.Text = "Benefício Municipal";
			xrLabel30.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			xrLabel39.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel39.Dpi = 254F;
			xrLabel39.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel39.LocationFloat = new DevExpress.Utils.PointFloat(0F, 195F);
			xrLabel39.Name = "xrLabel39";
			xrLabel39.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel39.SizeF = new System.Drawing.SizeF(509F, 63F);
			xrLabel39.StylePriority.UseBorders = false;
			xrLabel39.StylePriority.UseFont = false;
			xrLabel39.StylePriority.UseTextAlignment = false;
			xrLabel39.Text = "BC ISSQN";
			xrLabel39.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			xrLabel35.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel35.Dpi = 254F;
			xrLabel35.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel35.LocationFloat = new DevExpress.Utils.PointFloat(0F, 65F);
			xrLabel35.Name = "xrLabel35";
			xrLabel35.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel35.SizeF = new System.Drawing.SizeF(509F, 63F);
			xrLabel35.StylePriority.UseBorders = false;
			xrLabel35.StylePriority.UseFont = false;
			xrLabel35.StylePriority.UseTextAlignment = false;
			xrLabel35.Text = "Regime Especial de Tributação do ISSQN";
			xrLabel35.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			xrLabel78.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel78.Dpi = 254F;
			xrLabel78.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel78.LocationFloat = new DevExpress.Utils.PointFloat(538F, 65F);
			xrLabel78.Name = "xrLabel78";
			xrLabel78.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel78.SizeF = new System.Drawing.SizeF(509F, 63F);
			xrLabel78.StylePriority.UseBorders = false;
			xrLabel78.StylePriority.UseFont = false;
			xrLabel78.StylePriority.UseTextAlignment = false;
			xrLabel78.Text = "Tipo de Imunidade do ISSQN";
			xrLabel78.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			xrLabel92.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel92.Dpi = 254F;
			xrLabel92.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel92.LocationFloat = new DevExpress.Utils.PointFloat(1048F, 65F);
			xrLabel92.Name = "xrLabel92";
			xrLabel92.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel92.SizeF = new System.Drawing.SizeF(509F, 63F);
			xrLabel92.StylePriority.UseBorders = false;
			xrLabel92.StylePriority.UseFont = false;
			xrLabel92.StylePriority.UseTextAlignment = false;
			xrLabel92.Text = "Suspensão da Exigibilidade do ISSQN";
			xrLabel92.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			xrLabel47.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel47.Dpi = 254F;
			xrLabel47.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel47.LocationFloat = new DevExpress.Utils.PointFloat(1559F, 65F);
			xrLabel47.Name = "xrLabel47";
			xrLabel47.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel47.SizeF = new System.Drawing.SizeF(501.7083F, 63F);
			xrLabel47.StylePriority.UseBorders = false;
			xrLabel47.StylePriority.UseFont = false;
			xrLabel47.StylePriority.UseTextAlignment = false;
			xrLabel47.Text = "Número Processo Suspensão";
			xrLabel47.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			// 14. Linha Superior (Tributação, País, Tipo)
			lblTributacaoIssqn.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblTributacaoIssqn.CanGrow = false;
			lblTributacaoIssqn.Dpi = 254F;
			lblTributacaoIssqn.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblTributacaoIssqn.LocationFloat = new DevExpress.Utils.PointFloat(538F, 0F);
			lblTributacaoIssqn.Name = "lblTributacaoIssqn";
			lblTributacaoIssqn.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblTributacaoIssqn.SizeF = new System.Drawing.SizeF(509F, 63F);
			lblTributacaoIssqn.StylePriority.UseBorders = false;
			lblTributacaoIssqn.StylePriority.UseFont = false;
			lblTributacaoIssqn.StylePriority.UsePadding = false;
			lblTributacaoIssqn.StylePriority.UseTextAlignment = false;
			lblTributacaoIssqn.Text = "123132";
			lblTributacaoIssqn.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblTributacaoIssqn.WordWrap = false;

			lblPaisResultadoPrestacaoServico.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblPaisResultadoPrestacaoServico.CanGrow = false;
			lblPaisResultadoPrestacaoServico.Dpi = 254F;
			lblPaisResultadoPrestacaoServico.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblPaisResultadoPrestacaoServico.LocationFloat = new DevExpress.Utils.PointFloat(1048F, 0F);
			lblPaisResultadoPrestacaoServico.Name = "lblPaisResultadoPrestacaoServico";
			lblPaisResultadoPrestacaoServico.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblPaisResultadoPrestacaoServico.SizeF = new System.Drawing.SizeF(1011.708F, 63F);
			lblPaisResultadoPrestacaoServico.StylePriority.UseBorders = false;
			lblPaisResultadoPrestacaoServico.StylePriority.UseFont = false;
			lblPaisResultadoPrestacaoServico.StylePriority.UsePadding = false;
			lblPaisResultadoPrestacaoServico.StylePriority.UseTextAlignment = false;
			lblPaisResultadoPrestacaoServico.Text = "123123";
			lblPaisResultadoPrestacaoServico.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblPaisResultadoPrestacaoServico.WordWrap = false;

			xrLabel43.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel43.Dpi = 254F;
			xrLabel43.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel43.LocationFloat = new DevExpress.Utils.PointFloat(1048F, 0F);
			xrLabel43.Name = "xrLabel43";
			xrLabel43.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel43.SizeF = new System.Drawing.SizeF(1011.708F, 63F);
			xrLabel43.StylePriority.UseBorders = false;
			xrLabel43.StylePriority.UseFont = false;
			xrLabel43.StylePriority.UseTextAlignment = false;
			xrLabel43.Text = "Município / Sigla UF / País da Incidência do ISSQN";
			xrLabel43.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			xrLabel80.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrLabel80.Dpi = 254F;
			xrLabel80.Font = new DevExpress.Drawing.DXFont("Arial", 6F, DevExpress.Drawing.DXFontStyle.Bold);
			xrLabel80.LocationFloat = new DevExpress.Utils.PointFloat(538F, 0F);
			xrLabel80.Name = "xrLabel80";
			xrLabel80.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
			xrLabel80.SizeF = new System.Drawing.SizeF(509F, 63F);
			xrLabel80.StylePriority.UseBorders = false;
			xrLabel80.StylePriority.UseFont = false;
			xrLabel80.StylePriority.UsePadding = false;
			xrLabel80.StylePriority.UseTextAlignment = false;
			xrLabel80.Text = "Tipo de Tributação do ISSQN";
			xrLabel80.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

			// 15. Tomador do Serviço (Layout/Textos)
			xrPanel7.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
			xrPanel7.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
			xrPanel7.BorderWidth = 0.5F;
			xrPanel7.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
			lblCepTomador, lblTelefoneTomador, lblMunicipioTomador, lblEmailTomador, lblInscricaoMunicipalTomador, lblEnderecoTomador,
			lblNomeTomador, lblCnpjTomador, xrLabel8, xrLabel64, xrLabel52, xrLabel48, xrLabel68, xrLabel62, xrLabel70, xrLabel73, xrLabel59});
			xrPanel7.Dpi = 254F;
			xrPanel7.LocationFloat = new DevExpress.Utils.PointFloat(0F, 693.0303F);
			xrPanel7.Name = "xrPanel7";
			xrPanel7.SizeF = new System.Drawing.SizeF(2066.354F, 194.2253F);
			xrPanel7.StylePriority.UseBorderDashStyle = false;
			xrPanel7.StylePriority.UseBorders = false;
			xrPanel7.StylePriority.UseBorderWidth = false;

			lblCepTomador.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblCepTomador.CanGrow = false;
			lblCepTomador.Dpi = 254F;
			lblCepTomador.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblCepTomador.LocationFloat = new DevExpress.Utils.PointFloat(1560F, 64.00006F);
			lblCepTomador.Name = "lblCepTomador";
			lblCepTomador.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblCepTomador.SizeF = new System.Drawing.SizeF(502.7085F, 62.99994F);
			lblCepTomador.StylePriority.UseBorders = false;
			lblCepTomador.StylePriority.UseFont = false;
			lblCepTomador.StylePriority.UsePadding = false;
			lblCepTomador.StylePriority.UseTextAlignment = false;
			lblCepTomador.Text = "123123";
			lblCepTomador.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblCepTomador.WordWrap = false;

			lblTelefoneTomador.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblTelefoneTomador.CanGrow = false;
			lblTelefoneTomador.Dpi = 254F;
			lblTelefoneTomador.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblTelefoneTomador.LocationFloat = new DevExpress.Utils.PointFloat(1560F, 6.103516E-05F);
			lblTelefoneTomador.Name = "lblTelefoneTomador";
			lblTelefoneTomador.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblTelefoneTomador.SizeF = new System.Drawing.SizeF(502.7085F, 63F);
			lblTelefoneTomador.StylePriority.UseBorders = false;
			lblTelefoneTomador.StylePriority.UseFont = false;
			lblTelefoneTomador.StylePriority.UsePadding = false;
			lblTelefoneTomador.StylePriority.UseTextAlignment = false;
			lblTelefoneTomador.Text = "12345";
			lblTelefoneTomador.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblTelefoneTomador.WordWrap = false;

			lblMunicipioTomador.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblMunicipioTomador.CanGrow = false;
			lblMunicipioTomador.Dpi = 254F;
			lblMunicipioTomador.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblMunicipioTomador.LocationFloat = new DevExpress.Utils.PointFloat(1049F, 64F);
			lblMunicipioTomador.Name = "lblMunicipioTomador";
			lblMunicipioTomador.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblMunicipioTomador.SizeF = new System.Drawing.SizeF(509F, 63F);
			lblMunicipioTomador.StylePriority.UseBorders = false;
			lblMunicipioTomador.StylePriority.UseFont = false;
			lblMunicipioTomador.StylePriority.UsePadding = false;
			lblMunicipioTomador.StylePriority.UseTextAlignment = false;
			lblMunicipioTomador.Text = "12345";
			lblMunicipioTomador.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblMunicipioTomador.WordWrap = false;

			lblEmailTomador.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblEmailTomador.CanGrow = false;
			lblEmailTomador.Dpi = 254F;
			lblEmailTomador.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblEmailTomador.LocationFloat = new DevExpress.Utils.PointFloat(1049F, 130F);
			lblEmailTomador.Name = "lblEmailTomador";
			lblEmailTomador.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblEmailTomador.SizeF = new System.Drawing.SizeF(509F, 63F);
			lblEmailTomador.StylePriority.UseBorders = false;
			lblEmailTomador.StylePriority.UseFont = false;
			lblEmailTomador.StylePriority.UsePadding = false;
			lblEmailTomador.StylePriority.UseTextAlignment = false;
			lblEmailTomador.Text = "123123123";
			lblEmailTomador.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblEmailTomador.WordWrap = false;

			lblInscricaoMunicipalTomador.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblInscricaoMunicipalTomador.CanGrow = false;
			lblInscricaoMunicipalTomador.Dpi = 254F;
			lblInscricaoMunicipalTomador.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblInscricaoMunicipalTomador.LocationFloat = new DevExpress.Utils.PointFloat(1049F, 0F);
			lblInscricaoMunicipalTomador.Name = "lblInscricaoMunicipalTomador";
			lblInscricaoMunicipalTomador.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblInscricaoMunicipalTomador.SizeF = new System.Drawing.SizeF(509F, 63F);
			lblInscricaoMunicipalTomador.StylePriority.UseBorders = false;
			lblInscricaoMunicipalTomador.StylePriority.UseFont = false;
			lblInscricaoMunicipalTomador.StylePriority.UsePadding = false;
			lblInscricaoMunicipalTomador.StylePriority.UseTextAlignment = false;
			lblInscricaoMunicipalTomador.Text = "12345";
			lblInscricaoMunicipalTomador.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblInscricaoMunicipalTomador.WordWrap = false;

			lblEnderecoTomador.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblEnderecoTomador.CanGrow = false;
			lblEnderecoTomador.Dpi = 254F;
			lblEnderecoTomador.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblEnderecoTomador.LocationFloat = new DevExpress.Utils.PointFloat(0.9997559F, 130F);
			lblEnderecoTomador.Multiline = true;
			lblEnderecoTomador.Name = "lblEnderecoTomador";
			lblEnderecoTomador.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblEnderecoTomador.SizeF = new System.Drawing.SizeF(1019F, 63F);
			lblEnderecoTomador.StylePriority.UseBorders = false;
			lblEnderecoTomador.StylePriority.UseFont = false;
			lblEnderecoTomador.StylePriority.UsePadding = false;
			lblEnderecoTomador.StylePriority.UseTextAlignment = false;
			lblEnderecoTomador.Text = "12312312";
			lblEnderecoTomador.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			lblEnderecoTomador.WordWrap = false;

			lblNomeTomador.Borders = DevExpress.XtraPrinting.BorderSide.None;
			lblNomeTomador.CanGrow = false;
			lblNomeTomador.Dpi = 254F;
			lblNomeTomador.Font = new DevExpress.Drawing.DXFont("Microsoft Sans Serif", 7F);
			lblNomeTomador.LocationFloat = new DevExpress.Utils.PointFloat(0.9997559F, 64F);
			lblNomeTomador.Name = "lblNomeTomador";
			lblNomeTomador.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 10, 0, 254F);
			lblNomeTomador.SizeF = new System.Drawing.SizeF(1019F, 63F);
			lblNomeTomador.StylePriority.UseBorders = false;
		}
		#endregion
	}
}
