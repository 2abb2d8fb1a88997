/*
 * Builds and previews the activity-log report entirely in the constructor. The filters are passed
 * to LogBLL.listByData to get the matching Log entries. The date range and the type and screen
 * labels are copied into the RelLog report's parameters. The report is then filled from the list,
 * rendered, and set as the preview's document source.
 */
namespace MibeVio.Configuracoes {
    #region USINGS

    #region SYSTEM

    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Xpf.Printing;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraReports.UI;

    #endregion

    #region ENTITY

    using Entity;

    #endregion

    #region BLL

    using BLL;

    #endregion

    #region OTHERS

    using DevExpress.Xpf.Core;
    using System.Windows.Threading;

    #endregion

    #endregion

    public partial class RelLogUI_Result : ThemedWindow {

        private List<Log> lo = new List<Log>();
        private DateTime dtmDataIN = new DateTime();
        private DateTime dtmDataFN = new DateTime();
        private string strTipo = string.Empty;
        private string strDescricao = string.Empty;
        private string strTela = string.Empty;
        private int intFilial = 0;

        /// <summary>
        /// The constructor is the only place that queries data, so changing the filters means
        /// opening a new window.
        /// </summary>
        public RelLogUI_Result(DateTime datain, DateTime datafn, int filial, Guid funcionario, string tipo, string tela, string descricao) {

            InitializeComponent();

            lo = LogBLL.listByData(datain, datafn, filial, funcionario, tipo, tela, descricao);
            dtmDataIN = datain;
            dtmDataFN = datafn;
            if (string.IsNullOrEmpty(tipo)) strTipo = "Todos"; else strTipo = tipo;
            if (string.IsNullOrEmpty(tela)) strTela = "Todas"; else strTela = tela;
            strDescricao = descricao;
            intFilial = filial;

            var relatorio = new RelLog();

            // The dates are passed as short-date strings rather than as DateTime values.
            relatorio.Parameters["DataIN"].Value = dtmDataIN.ToShortDateString();
            relatorio.Parameters["DataFN"].Value = dtmDataFN.ToShortDateString();
            relatorio.Parameters["Tipo"].Value = strTipo;
            relatorio.Parameters["Tela"].Value = strTela;

            // The report is filled and CreateDocument is called before it is assigned to the
            // preview.
            relatorio.fillRelatorioFromList(lo);
            relatorio.CreateDocument();
            this.DocumentPreview.DocumentSource = relatorio;
        }
    }
}
