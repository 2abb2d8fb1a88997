/*
 * After the report prints, a watermark built from the document's situation is stamped onto every
 * page unless the document is authorized, in contingency or FS-DA emission; disposal also releases
 * designer components.
 */
using System;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using Util;
using BLL;
using DAL;
using Entity;

namespace MibeVio.Comercial
{
    public partial class NFe_Report: XtraReport
    {
        #region Events

        private void NFe_Report_AfterPrint(object sender, EventArgs e)
        {
            // All three checks must fail for the watermark to be applied.
            if (!selObj.Dados_NFe.isAutorizada() && !selObj.Dados_NFe.isContingencia() && !selObj.Dados_NFe.isTipoEmissaoFSDA)
            {
                DevExpress.XtraPrinting.Drawing.Watermark watermark = EtiquetaBLL.CriarMarcaDagua(selObj.Movimento_NFe__getNFe_Situacao);
                // Pages are filled by this point, so each page gets the same watermark instance.
                for (int i = 0; i < Pages.Count; i++)
                    this.Pages[i].AssignWatermark(watermark);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // components stays null when the designer added none.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
