using System;
using System.Windows;

using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using System.Data.Linq;
using DAL;
using Util.Exceptions;
using Util.Data;
using Util.Extensions;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PES;
using System.Xml.Serialization;
using Entity.nfse_alto82;

using Entity.NFe.SPED.NfeProc;
using DevExpress.Xpf.Core;
using Entity.NFe.SPED.TEnviNFe;
using Entity.SalaAnatomia;
using Entity.NFe.SPED.NfeRetAutorizacao;
using DevExpress.Xpf.Editors;
using Entity.Comanda;
using DevExpress.Xpf.Bars;
using Util.Uteis;
using Entity.SAT;
using DevExpress.Data.Filtering;
using DevExpress.XtraReports.UI;

namespace MibeVio.Comercial
{
    public partial class SaidaUI : ThemedWindow
    {
        /// <summary>
        /// Parameterless delegate type, usable to marshal a method call with no arguments.
        /// </summary>
        private delegate void SimpleDelegate();
        private static Guid ideMovimentoProdutoParaAtualizar = Guid.Empty;

    /// <summary>
    /// Both predicates compare the table's Ide against configTela.TabelaPadrao, so they return the
    /// same result for the same item.
    /// </summary>
    private bool isTabelaPadrao(Entity.TabelaPreco i) => i.Ide.Equals(configTela.TabelaPadrao);
    private bool isTabelaPadraoSelecionada(Entity.TabelaPreco i) => i.Ide.Equals(configTela.TabelaPadrao);
  }




}
