/*
 * Shows a rendered report of scheduled price adjustments. Each constructor builds a
 * ProdutoUI_ReajusteSchedule_Source report, sets its data, runs CreateDocument and hands the
 * result to DocumentPreview. The parameterless form takes Produto_RemarcaPrecoBLL.list(), and the
 * other takes only the records with the given Ides.
 */
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using Util.Extensions;
using Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using BLL;

namespace MibeVio.Estoque.ProdutoUIs
{
    public partial class ProdutoUI_ReajusteSchedule_Result : ThemedWindow
    {
        public ProdutoUI_ReajusteSchedule_Result()
        {
            InitializeComponent();

            ProdutoUI_ReajusteSchedule_Source report = new ProdutoUI_ReajusteSchedule_Source();
            report.DataSource = Produto_RemarcaPrecoBLL.list();
            report.CreateDocument();

            DocumentPreview.DocumentSource = report;
        }

        /// <summary>
        /// The schedule window uses this form when grid rows are selected, passing their Ides.
        /// </summary>
        public ProdutoUI_ReajusteSchedule_Result(List<Guid> listIde)
        {
            InitializeComponent();
            ProdutoUI_ReajusteSchedule_Source report = new ProdutoUI_ReajusteSchedule_Source();
            report.DataSource = Produto_RemarcaPrecoBLL.list(listIde);
            report.CreateDocument();

            DocumentPreview.DocumentSource = report;
        }
    }
}
