/*
 * Shows the error messages of an import, one per line, in a text box that the constructor fills
 * from the list it is given.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ImportarArquivoTexto
{
    public partial class ResultStory
    {
        public ResultStory(List<string> story)
        {
            InitializeComponent();
            foreach (string scErro in story)
            {
                txtHistory.Text += scErro + Environment.NewLine;
            }
        }
    }
}
