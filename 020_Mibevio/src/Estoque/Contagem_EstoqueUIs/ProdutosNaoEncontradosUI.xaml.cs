/*
 * Shows the code strings passed to the constructor, bound directly as the list's ItemsSource.
 * Dispose is empty, so the window can sit in a using block without releasing anything.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MibeVio.Estoque.Contagem_EstoqueUIs
{
    /// <summary>
    /// Interaction logic for ProdutosNaoEncontradosUI.xaml
    /// </summary>
    public partial class ProdutosNaoEncontradosUI : ThemedWindow, IDisposable
    {
        public void Dispose()
        {
        }

        public ProdutosNaoEncontradosUI(List<string> codigos)
        {
            InitializeComponent();

            listCodigos.ItemsSource = codigos;
        }
    }
}
