/*
 * Adds to the SaidaUI window two predicates that test whether a price table's Ide equals
 * configTela.TabelaPadrao, plus a private delegate type and a static Guid field.
 */
using System;
using System.Windows;

using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using System.Data.Linq;
using DAL;
using Util.Exceptions;
using Util.Extensions;
using Entity;
using Entity.Enumerators;
using System.Xml.Serialization;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Bars;
using DevExpress.Data.Filtering;
using DevExpress.XtraReports.UI;

namespace MibeVio.Comercial
{
    public partial class SaidaUI : ThemedWindow
    {
        private delegate void SimpleDelegate();
        /// <summary>
        /// Being static, this value is shared by every SaidaUI window and starts as Guid.Empty.
        /// </summary>
        private static Guid ideMovimentoProdutoParaAtualizar = Guid.Empty;

    /// <summary>
    /// Both predicates apply the same comparison against configTela.TabelaPadrao.
    /// </summary>
    private bool isTabelaPadrao(Entity.TabelaPreco i) => i.Ide.Equals(configTela.TabelaPadrao);
    private bool isTabelaPadraoSelecionada(Entity.TabelaPreco i) => i.Ide.Equals(configTela.TabelaPadrao);
  }




}
