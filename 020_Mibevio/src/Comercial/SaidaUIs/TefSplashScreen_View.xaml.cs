using System.Windows.Controls;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// The content of the wait windows (TEF, long sale operations): the text of its data context
    /// over a running bar.
    /// </summary>
    public partial class TefSplashScreen_View : UserControl
    {
        public TefSplashScreen_View()
        {
            InitializeComponent();
        }
    }

    /// <summary>The text a wait window shows.</summary>
    public class ProcessamentoTextoWaitIndicatorVM
    {
        public string Texto { get; set; }

        public ProcessamentoTextoWaitIndicatorVM(string texto)
        {
            Texto = texto;
        }
    }
}
