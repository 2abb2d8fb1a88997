/*
 * Adds one Guid field, initially empty, to the partial window class.
 */
using System;
using DevExpress.Xpf.Core;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class OrdemServicoUI : ThemedWindow
    {
        /// <summary>
        /// Static, so every window instance shares one value.
        /// </summary>
        private static System.Guid ideMovimentoProdutoParaAtualizar = System.Guid.Empty;
    }
}
