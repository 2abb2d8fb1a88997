using BLL;
using Conversor.FacilDAL;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Util.Exceptions;
using Util.Extensions;

namespace Conversor
{
    /// <summary>
    /// Runs each conversion from the old system's database: counts the rows, reads them a page at
    /// a time through the FacilDAL classes and saves each record through the BLL. What was saved
    /// and what failed is shown in ResultStory.
    /// </summary>
    public partial class ConversorUI : DXWindow
    {
        /// <summary>
        /// Rows read from the old database per page.
        /// </summary>
        private const int PAGINA = 500;

        public ConversorUI()
        {
            InitializeComponent();
        }

        private void executar(Action<List<string>> conversao)
        {
            List<string> story = new List<string>();
            StatusBarPageInfo.Content = "Convertendo...";
            try
            {
                conversao(story);
            }
            catch (Exception ex)
            {
                story.Add(ex.getExceptionMessage());
            }
            StatusBarPageInfo.Content = string.Empty;
            new ResultStory(story).ShowDialog();
        }

        /// <summary>
        /// Saves every record of one conversion, page by page. A record that fails is reported with
        /// its message and the others go on.
        /// </summary>
        private static void converter<T>(List<string> story, string nome, int total, Func<int, IList> pagina, Action<T> gravar, Func<T, string> descricao)
        {
            int gravados = 0;
            for (int inicio = 0; inicio < total; inicio += PAGINA)
            {
                foreach (T obj in pagina(inicio))
                {
                    try
                    {
                        gravar(obj);
                        gravados++;
                    }
                    catch (Exception ex)
                    {
                        story.Add(nome + " " + descricao(obj) + ": " + ex.getExceptionMessage());
                    }
                }
            }
            story.Add(nome + ": " + gravados + " de " + total + " gravados.");
        }

        public static void converterClientes(List<string> story) =>
            converter<Cli_For>(story, "Clientes", ClienteFacilDAL.count(), i => ClienteFacilDAL.listAll(i, PAGINA),
                o => Cli_ForBLL.saveTransaction(o), o => o.Codigo + " " + o.Nome);

        /// <summary>
        /// Creditors have no code in the old database: each gets the next customer code.
        /// </summary>
        public static void converterCredores(List<string> story) =>
            converter<Cli_For>(story, "Credores", CredorFacilDAL.count(), i => CredorFacilDAL.listAll(i, PAGINA),
                o => { if (o.Codigo.isZero()) o.Codigo = Cli_ForBLL.nextCodigo(); Cli_ForBLL.saveTransaction(o); }, o => o.Nome);

        public static void converterEstoque(List<string> story) =>
            converter<Estoque_Atual>(story, "Estoque", EstoqueFacilDAL.count(), i => EstoqueFacilDAL.listAll(i, PAGINA),
                o =>
                {
                    // A second run updates the branch's row of the product.
                    o.Filial = Login.get.Filial.Codigo; o.Produto__Ide = ProdutoBLL.getIdeProduto(o.Produto);
                    o.Ide = Estoque_AtualBLL.get(o.Filial, o.objProduto).Ide;
                    Estoque_AtualBLL.save(o);
                }, o => o.Produto);

        public static void converterClassesImposto(List<string> story) =>
            converter<ClasseImposto>(story, "Classes de imposto", ClassesImpostoFacilDAL.count(), i => ClassesImpostoFacilDAL.listAll(i, PAGINA),
                o => ClasseImpostoBLL.saveTransaction(o), o => o.Codigo + " " + o.Nome);

        /// <summary>
        /// The four category tables of the old database (code column Cod_CategN, as the
        /// classifications name it; description column ctNDescricao), then the classifications
        /// that join them.
        /// </summary>
        public static void converterClassificacao(List<string> story)
        {
            converter<Classe>(story, "Classes", ClassMercFacilDAL.count("categoria1"), i => ClassMercFacilDAL.listAll(i, PAGINA, "categoria1", "Cod_Categ1", "ct1Descricao"),
                o => ClasseBLL.saveTransaction(o), o => o.Codigo + " " + o.Nome);
            converter<Subclasse>(story, "Subclasses", ClassMercFacilDAL.count("categoria2"), i => ClassMercFacilDAL.listAll(i, PAGINA, "categoria2", "Cod_Categ2", "ct2Descricao"),
                o => SubclasseBLL.saveTransaction(o), o => o.Codigo + " " + o.Nome);
            converter<Grupo>(story, "Grupos", ClassMercFacilDAL.count("categoria3"), i => ClassMercFacilDAL.listAll(i, PAGINA, "categoria3", "Cod_Categ3", "ct3Descricao"),
                o => GrupoBLL.saveTransaction(o), o => o.Codigo + " " + o.Nome);
            converter<Familia>(story, "Famílias", ClassMercFacilDAL.count("categoria4"), i => ClassMercFacilDAL.listAll(i, PAGINA, "categoria4", "Cod_Categ4", "ct4Descricao"),
                o => FamiliaBLL.saveTransaction(o), o => o.Codigo + " " + o.Nome);
            converter<Classificacao_Mercadologica>(story, "Classificações mercadológicas", ClassMercFacilDAL.count("classificacao_mercadologica"),
                i => ClassMercFacilDAL.listAll(i, PAGINA, "classificacao_mercadologica", "Cod_Categ1", string.Empty),
                o =>
                {
                    // A level the conversions did not save is reported with the old codes.
                    var (classe, subclasse, grupo, familia) = (ClasseBLL.get(o.Classe.Codigo), SubclasseBLL.get(o.Subclasse.Codigo), GrupoBLL.get(o.Grupo.Codigo), FamiliaBLL.get(o.Familia.Codigo));
                    string falta = classe.Codigo != o.Classe.Codigo ? "Classe" : subclasse.Codigo != o.Subclasse.Codigo ? "Subclasse"
                        : grupo.Codigo != o.Grupo.Codigo ? "Grupo" : familia.Codigo != o.Familia.Codigo ? "Família" : null;
                    if (falta != null) throw new ExceptionFP(falta + " não encontrado(a).");
                    (o.Classe, o.Subclasse, o.Grupo, o.Familia) = (classe, subclasse, grupo, familia);
                    Classificacao_MercadologicaBLL.saveTransaction(o);
                }, o => o.Classe.Codigo + "." + o.Subclasse.Codigo + "." + o.Grupo.Codigo + "." + o.Familia.Codigo);
        }

        private void btnClassificacao_Click(object sender, RoutedEventArgs e) => executar(converterClassificacao);

        private void btnClassesImposto_Click(object sender, RoutedEventArgs e) => executar(converterClassesImposto);

        private void btnClientes_Click(object sender, RoutedEventArgs e) => executar(converterClientes);

        private void btnCredores_Click(object sender, RoutedEventArgs e) => executar(converterCredores);

        private void btnEstoque_Click(object sender, RoutedEventArgs e) => executar(converterEstoque);
    }
}
