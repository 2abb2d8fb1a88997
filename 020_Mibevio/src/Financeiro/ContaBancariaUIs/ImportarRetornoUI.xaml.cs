/*
 * Lets the user pick a CNAB return file, shows the titles it reports as settled, and settles their
 * accounts in the same click. The file is parsed into a list and the grid is bound to it; that
 * same list is then passed to the settlement call, and both counts go into the status line.
 */
using System;
using System.IO;
using System.Windows;
using BLL.Cnab.Cnab240;
using DevExpress.Xpf.Core;
using Microsoft.Win32;
using Entity;
using Util.Extensions;

namespace MibeVio.Financeiro.ContaBancariaUIs
{
    /// <summary>
    /// Reads a bank's CNAB 240 return file, lists the slips it settles
    /// (Cnab240RetornoBLL.processarRetornoCnab240) and settles their accounts
    /// (Cnab240RetornoBLL.baixarRetornoTransaction).
    /// </summary>
    public partial class ImportarRetornoUI : ThemedWindow
    {
        public ImportarRetornoUI()
        {
            InitializeComponent();
        }

        private void btnArquivo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dialog = new OpenFileDialog { Filter = "Retorno CNAB (*.ret;*.txt)|*.ret;*.txt|Todos (*.*)|*.*" };
                // Cancelling the dialog returns before any file is read.
                if (dialog.ShowDialog() != true) return;
                // The reader is closed when the block ends, including when parsing or settlement
                // throws into the catch below.
                using (var file = new StreamReader(dialog.FileName))
                {
                    var retornos = Cnab240RetornoBLL.processarRetornoCnab240(file);
                    gridControl.ItemsSource = retornos;
                    // Settlement runs while the status text is built, after the grid is bound;
                    // e.g. 12 titles in the file and 10 accounts settled give "12 título(s)
                    // liquidado(s) no retorno, 10 conta(s) baixada(s).". If settlement throws, the
                    // grid keeps the parsed list and the status shows the error.
                    bStatus.Text = retornos.Count + " título(s) liquidado(s) no retorno, " + Cnab240RetornoBLL.baixarRetornoTransaction(retornos).Count + " conta(s) baixada(s).";
                }
            }
            catch (Exception ex)
            {
                bStatus.Text = ex.getExceptionMessage();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
