/*
 * Builds the SQL column list and joins that bring a label (Etiqueta) together with its
 * funcionario, movimento and product, plus the product's grade, color, size, unit, classification,
 * brand and nutrition records. It also reads rows of such joined queries into Etiqueta entities.
 * There are three read shapes, each a build/fill pair: a basic join with funcionario and product,
 * a print shape with classifications and grade, and a management shape that fills every related
 * record. The nested records held here, MovimentoDR and ProdutoDR with its child records, supply
 * the aliases and column lists for the SQL and keep the positions found by the build step. One
 * EtiquetaDR instance is therefore bound to one reader layout at a time.
 */
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;
using Entity;

namespace DAL.DataRecords {
    /// <summary>
    ///  Data record da entidade de domÌnio: Etiqueta&lt;br /&gt;
    ///  Implementa o tratamento de persist√™ncia da entidade Etiqueta no banco de dados, instruindo o DataHelper em suas
    ///  opera√ß√µes de SELECT, INSERT, UPDATE e DELETE.
    ///  <p /> 
    ///  Informa√ß√µes do banco de dados da entidade Etiqueta.&lt;br /&gt;
    ///  Tabela: &lt;b&gt;Etiqueta&lt;/b&gt;&lt;br /&gt;
    ///  Chave prim√°ria:  &lt;b&gt;Ide&lt;/b&gt;&lt;br /&gt; 
    /// </summary>
    public class EtiquetaDR : EtiquetaCoreDR {
        /// <summary>
        /// Each EtiquetaDR owns its own MovimentoDR and ProdutoDR, so column positions indexed on
        /// one instance do not carry over to another.
        /// </summary>
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();

        #region EtiquetasParaImpress√£o
        /// <summary>
        /// Each record whose columns are listed here needs a matching join from
        /// joinEtiquetaParaImpressao, or its alias is unknown to the query. The CRLF-and-space
        /// pieces only lay out the generated text.
        /// </summary>
        public string selectEtiquetaParaImpressao() {
            string sSQL = allFields() +
                       ",\r\n                           " + FuncionarioDR.allFields() +
                       ",\r\n                           " + ProdutoDR.allFields() +
                       ",\r\n                           " + MovimentoDR.allFields() +
                       ",\r\n                           " + ProdutoDR.ProdutoGradeDR.allFields() +
                       ",\r\n                           " + ProdutoDR.UnidadeVendaDR.allFields() +
                       ",\r\n                           " + ProdutoDR.ProdutoGradeDR.CorDR.allFields() +
                       ",\r\n                           " + ProdutoDR.ProdutoGradeDR.TamanhoDR.allFields() +
                       ",\r\n                           " + ProdutoDR.ClasseDR.allFields() +
                       ",\r\n                           " + ProdutoDR.SubclasseDR.allFields() +
                       ",\r\n                           " + ProdutoDR.FamiliaDR.allFields() +
                       ",\r\n                           " + ProdutoDR.GrupoDR.allFields() +
                       ",\r\n                           " + ProdutoDR.MarcaDR.allFields() +
                       ",\r\n                           " + ProdutoDR.InformacaoNutricionalDR.allFields() +
                       "\r\n                          ";
            return sSQL;
        }
        public string joinEtiquetaParaImpressao() {
            // Only this first join passes the Etiqueta TABLE_ALIAS explicitly; the remaining calls
            // omit that argument.
            string sJOIN = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, MovimentoDR.TABLE_ALIAS, () => Movimento__Ide, () => MovimentoDR.Ide, TABLE_ALIAS);
            sJOIN += "\r\n                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN_OPC, ProdutoDR.TABLE_ALIAS, () => Produto__Ide, () => ProdutoDR.Ide);
            sJOIN += "\r\n                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN_OPC, FuncionarioDR.TABLE_ALIAS, () => Funcionario__Ide, () => FuncionarioDR.Ide);
            // The grade join carries an extra condition from SqlFilter.notEqual on the grade's
            // Status. It is appended with AND so it becomes part of that join's condition.
            sJOIN += "\r\n                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoDR.ProdutoGradeDR.TABLE_ALIAS, () => ProdutoGrade__Ide, () => ProdutoDR.ProdutoGradeDR.Ide) + " AND " + SqlFilter.notEqual(() => ProdutoDR.ProdutoGradeDR.Status);
            sJOIN += "\r\n                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoDR.UnidadeVendaDR.TABLE_ALIAS, () => ProdutoDR.Unidade_Venda__Ide, () => ProdutoDR.UnidadeVendaDR.Ide);
            sJOIN += "\r\n                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoDR.ProdutoGradeDR.CorDR.TABLE_ALIAS, () => ProdutoDR.ProdutoGradeDR.Cor__Ide, () => ProdutoDR.ProdutoGradeDR.CorDR.Ide);
            sJOIN += "\r\n                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoDR.ProdutoGradeDR.TamanhoDR.TABLE_ALIAS, () => ProdutoDR.ProdutoGradeDR.Tamanho__Ide, () => ProdutoDR.ProdutoGradeDR.TamanhoDR.Ide);
            sJOIN += "\r\n                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoDR.ClasseDR.TABLE_ALIAS, () => ProdutoDR.Classe__Ide, () => ProdutoDR.ClasseDR.Ide);
            sJOIN += "\r\n                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoDR.SubclasseDR.TABLE_ALIAS, () => ProdutoDR.Subclasse__Ide, () => ProdutoDR.SubclasseDR.Ide);
            sJOIN += "\r\n                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoDR.GrupoDR.TABLE_ALIAS, () => ProdutoDR.Grupo__Ide, () => ProdutoDR.GrupoDR.Ide);
            sJOIN += "\r\n                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoDR.FamiliaDR.TABLE_ALIAS, () => ProdutoDR.Familia__Ide, () => ProdutoDR.FamiliaDR.Ide);
            // The brand is joined on ProdutoDR.Marca itself rather than on a __Ide column.
            sJOIN += "\r\n                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoDR.MarcaDR.TABLE_ALIAS, () => ProdutoDR.Marca, () => ProdutoDR.MarcaDR.Ide);
            sJOIN += "\r\n                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoDR.InformacaoNutricionalDR.TABLE_ALIAS, () => ProdutoDR.InformacaoNutricional__Ide, () => ProdutoDR.InformacaoNutricionalDR.Ide);
            sJOIN += "\r\n                        ";
            return sJOIN;
        }
        #endregion

        #region JOIN
        #region Etiqueta_JoinFuncionarioAndProduto

        /// <summary>
        /// The label's own columns are indexed under the optional alias, but the funcionario and
        /// product lookups are called without passing it.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) {
            this.buildIndex(dr, alias);
            FuncionarioDR.buildIndex(dr);
            ProdutoDR.buildIndex(dr);
        }

        /// <summary>
        /// Must follow buildIndexJoin on the same reader, because the label, its funcionario and
        /// its product are all read from the current row.
        /// </summary>
        public override Etiqueta fillJoin(SqlDataReader dr) {
            Etiqueta etiqueta = this.fill(dr);
            etiqueta.Funcionario = FuncionarioDR.fill(dr);
            etiqueta.Produto = ProdutoDR.fill(dr);
            return etiqueta;
        }

        #endregion

        #region Impress√£o Etiqueta
        public void buildIndexJoinProdutoGrade(SqlDataReader dr, string alias = null) {
            this.buildIndex(dr, alias);
            FuncionarioDR.buildIndex(dr);
            // The product is indexed with its classification and grade columns. MovimentoDR is
            // indexed so that fillJoinProdutoGrade can take the sequence from it.
            ProdutoDR.buildIndexJoinClassificacoesAndGrade(dr);
            MovimentoDR.buildIndex(dr);
        }

        public Etiqueta fillJoinProdutoGrade(SqlDataReader dr) {
            Etiqueta etiqueta = this.fill(dr);
            etiqueta.Funcionario = FuncionarioDR.fill(dr);
            etiqueta.Produto = ProdutoDR.fillJoinClassificacoesAndGrade(dr);
            // Fills a whole Movimento from the row but keeps only its Sequencia, which is copied
            // onto the product. This depends on Produto having been set on the line above.
            etiqueta.Produto.Sequencia__Etiqueta = MovimentoDR.fill(dr).Sequencia;
            return etiqueta;
        }
        #endregion

        #endregion

        #region GerenciarEtiqueta
        /// <summary>
        /// Indexes the same set of records that selectEtiquetaParaImpressao lists columns for, so
        /// that select with its joins returns the columns this shape reads.
        /// </summary>
        public void buildIndexJoinGerenciarEtiqueta(SqlDataReader dr, string alias = null) {
            this.buildIndex(dr, alias);
            FuncionarioDR.buildIndex(dr);
            ProdutoDR.buildIndexJoinEtiqueta(dr);
            MovimentoDR.buildIndex(dr);
            ProdutoDR.ProdutoGradeDR.buildIndex(dr);
            ProdutoDR.UnidadeVendaDR.buildIndex(dr);
            ProdutoDR.ProdutoGradeDR.CorDR.buildIndex(dr);
            ProdutoDR.ProdutoGradeDR.TamanhoDR.buildIndex(dr);
            ProdutoDR.ClasseDR.buildIndex(dr);
            ProdutoDR.SubclasseDR.buildIndex(dr);
            ProdutoDR.GrupoDR.buildIndex(dr);
            ProdutoDR.FamiliaDR.buildIndex(dr);
            ProdutoDR.MarcaDR.buildIndex(dr);
            ProdutoDR.InformacaoNutricionalDR.buildIndex(dr);
        }

        public Etiqueta fillJoinGerenciarEtiqueta(SqlDataReader dr) {
            Etiqueta etiqueta = this.fill(dr);
            etiqueta.Funcionario = FuncionarioDR.fill(dr);
            etiqueta.Produto = ProdutoDR.fillJoinEtiqueta(dr);
            etiqueta.Movimento = MovimentoDR.fill(dr);
            // Produto must be assigned before this, and SelectedGrade before its Cor and Tamanho
            // are set two lines below. Otherwise those writes would dereference null.
            etiqueta.Produto.SelectedGrade = ProdutoDR.ProdutoGradeDR.fill(dr);
            etiqueta.Produto.Unidade = ProdutoDR.UnidadeVendaDR.fill(dr);
            etiqueta.Produto.SelectedGrade.Cor = ProdutoDR.ProdutoGradeDR.CorDR.fill(dr);
            etiqueta.Produto.SelectedGrade.Tamanho = ProdutoDR.ProdutoGradeDR.TamanhoDR.fill(dr);
            etiqueta.Produto.objClasse = ProdutoDR.ClasseDR.fill(dr);
            etiqueta.Produto.objSubclasse = ProdutoDR.SubclasseDR.fill(dr);
            etiqueta.Produto.objGrupo = ProdutoDR.GrupoDR.fill(dr);
            etiqueta.Produto.objFamilia = ProdutoDR.FamiliaDR.fill(dr);
            etiqueta.Produto.objMarca = ProdutoDR.MarcaDR.fill(dr);
            etiqueta.Produto.InformacaoNutricional = ProdutoDR.InformacaoNutricionalDR.fill(dr);
            return etiqueta;
        }
        #endregion
    }
}
