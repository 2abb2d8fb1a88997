/*
 * Shows a Classificacao_Mercadologica picked in a modal search dialog: the search button opens the
 * dialog with an empty filter, and the selection is stored in the public field and its name shown
 * in the label.
 */
using System.Windows;
using System.Windows.Controls;

namespace MibeVio.Configuracoes.Components
{
    /// <summary>
    /// Interaction logic for ClassificacaoMercadologicaComponent.xaml
    /// </summary>
    public partial class ClassificacaoMercadologicaComponent : UserControl
    {
        public Entity.Classificacao_Mercadologica classificacaoMercadologica;

        public ClassificacaoMercadologicaComponent()
        {
            InitializeComponent();
            // Starts with a new empty record rather than null, so the field holds an object before
            // any search has run.
            classificacaoMercadologica = new Entity.Classificacao_Mercadologica();
        }

        private void searchClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            callSearchClassificao_Mercadologica(string.Empty);
        }
        private void callSearchClassificao_Mercadologica(string start_filtro)
        {
            using (MibeVio.Estoque.Classificacao_MercadologicaUIs.Classificacao_Mercadologica_SearchUI c =
                new MibeVio.Estoque.Classificacao_MercadologicaUIs.Classificacao_Mercadologica_SearchUI(start_filtro, false))
            {
                bool? result = c.ShowDialog();

                // Once the dialog has closed, its selectedObject replaces the stored record.
                classificacaoMercadologica = c.selectedObject;
                fillClassificao_Mercadologica();
            }
        }
        private void fillClassificao_Mercadologica()
        {
            lbltxtClassificacao_Mecadologica_Nome.Label = classificacaoMercadologica.getNome;
        }
    }
}
