/*
 * Shows a window that writes each string of the given list on its own line, in order, into the
 * history text box.
 */
using DevExpress.Xpf.Core;
using System.Collections.Generic;

namespace Conversor
{
    /// <summary>
    /// Interaction logic for ResultStory.xaml
    /// </summary>
    public partial class ResultStory : DXWindow
    {
        public ResultStory(List<string> story)
        {
            InitializeComponent();

            foreach (string s in story)
            {
                txtHistory.Text += s + System.Environment.NewLine;
            }
        }
    }
}
