/*
 * The shown part of EntradaUI declares a static Guid field, which starts as the default Guid, and
 * a parameterless delegate type.
 */
using System;
using DevExpress.Xpf.Editors;
using System.Windows;
using DevExpress.Xpf.Grid;
using Entity;
using System.Windows.Threading;

namespace MibeVio.Estoque.EntradaUIs
{
    public partial class EntradaUI : DevExpress.Xpf.Core.ThemedWindow
    {
        static Guid ideMovimentoProdutoParaAtualizar = new Guid();

        private delegate void SimpleDelegate();
    }
}
