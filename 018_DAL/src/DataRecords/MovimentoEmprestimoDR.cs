/*
 * Builds SQL text fragments (column lists, join clauses and group-by lists) for queries centred on
 * loan movements and the sale, return, product line, settlement and measurement records linked to
 * them, and maps SqlDataReader rows of those queries into entities. Each query shape comes as a
 * set: select and join text, often a matching group-by list, a buildIndex method and a fill
 * method. The buildIndex methods find column positions in a reader and store them in members of
 * this object and of its nested record objects. The fill methods then read rows through those
 * stored positions, so buildIndex must run on a reader before its rows are filled. Several
 * buildIndex methods write the same members, such as MovimentoVendaDR.Ide, so an instance that
 * serves different queries has to be re-indexed for each reader.
 */
using System.Data.SqlClient;
using Entity;
using Util.Extensions;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;

namespace DAL.DataRecords
{
    public class MovimentoEmprestimoDR : MovimentoEmprestimoCoreDR
    {
        /// <summary>
        /// Record helper for product lines, created for each instance of this class. Its members
        /// hold the column positions used by the product-and-grade select, join, buildIndex and
        /// fill methods below.
        /// </summary>
        public Movimento_ProdutoDR MovimentoProdutoDR = new Movimento_ProdutoDR();
        /// <summary>
        /// Record helper for settlement rows. It supplies the join path from a loan to its product
        /// lines in joinToAcertoView, and the settlement columns that the MedicaoItem methods
        /// select, index and read.
        /// </summary>
        public MovimentoEmprestimoAcertoDR MovimentoEmprestimoAcertoDR = new MovimentoEmprestimoAcertoDR();
        /// <summary>
        /// Record helper for measurement items, used only by selectWithMedicaoItem,
        /// joinWithMedicaoItem and the Medicao wrapper's index and fill methods.
        /// </summary>
        public MedicaoItemDR MedicaoItemDR = new MedicaoItemDR();
        /// <summary>
        /// Person record helper for the measuring person. Every column it supplies is qualified
        /// with the "Medicao" alias, so it does not collide with the persons reached through the
        /// return and sale movements.
        /// </summary>
        public Cli_ForDR PessoaMedicaoDR = new Cli_ForDR();

        #region AcertoView
        /// <summary>
        /// Maps one row of the settlement view into a MovimentoEmprestimo. It reads the loan's own
        /// four columns, then the sequence and person of the return movement, the sequence and
        /// person of the sale movement, and the measuring person. Each read uses a position stored
        /// by buildIndexJoinToAcertoView, so that method must have run on the same reader first.
        /// </summary>
        public MovimentoEmprestimo fillJoinToAcertoView(SqlDataReader dr)
        {
            // The nested MovimentoDevolvido, MovimentoVenda, their Cli_For objects and
            // PessoaMedicao are written to directly below, so this relies on the constructor
            // having created them; a null one would throw.
            MovimentoEmprestimo mov = new MovimentoEmprestimo();

            mov.Ide = dr.toGuid(Ide);
            mov.DataAcerto = dr.toDateTime(DataAcerto);
            mov.Sequencia = dr.toInt(Sequencia);
            mov.Tipo = dr.toInt(Tipo);

            // These positions were found under the "Devolucao" alias, so they point at the return
            // movement's columns and not at the loan's own Sequencia.
            mov.MovimentoDevolvido.Sequencia = dr.toInt(MovimentoDevolucaoDR.Sequencia);
            mov.MovimentoDevolvido.Cli_For.Codigo = dr.toLong(MovimentoDevolucaoDR.Cli_ForDR.Codigo);
            mov.MovimentoDevolvido.Cli_For.Nome = dr.toString(MovimentoDevolucaoDR.Cli_ForDR.Nome);
            mov.MovimentoDevolvido.Cli_For.Ide = dr.toGuid(MovimentoDevolucaoDR.Cli_ForDR.Ide);

            mov.MovimentoVenda.Sequencia = dr.toInt(MovimentoVendaDR.Sequencia);
            mov.MovimentoVenda.Cli_For.Ide = dr.toGuid(MovimentoVendaDR.Cli_ForDR.Ide);
            mov.MovimentoVenda.Cli_For.Codigo = dr.toLong(MovimentoVendaDR.Cli_ForDR.Codigo);
            mov.MovimentoVenda.Cli_For.Nome = dr.toString(MovimentoVendaDR.Cli_ForDR.Nome);

            mov.PessoaMedicao.Codigo = dr.toLong(PessoaMedicaoDR.Codigo);
            mov.PessoaMedicao.Nome = dr.toString(PessoaMedicaoDR.Nome);
            mov.PessoaMedicao.Ide = dr.toGuid(PessoaMedicaoDR.Ide);

            return mov;
        }

        /// <summary>
        /// Finds the reader positions for every column of selectToAcertoView and stores them in the
        /// same members the select used to name them. The alias argument only qualifies the loan's
        /// own four columns. The joined columns are always looked up under the fixed aliases
        /// "Devolucao", "Venda" and "Medicao", which must match the aliases in selectToAcertoView
        /// and joinToAcertoView.
        /// </summary>
        public void buildIndexJoinToAcertoView(SqlDataReader dr, string alias = null)
        {
            // Each result is stored back into the member its lambda names, so fillJoinToAcertoView
            // can pass that same member to the reader.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            DataAcerto = SqlFunction.getIndex(() => DataAcerto, dr, alias);
            Sequencia = SqlFunction.getIndex(() => Sequencia, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);


            // These members share names with the loan's own members and are told apart only by the
            // alias. For example, Sequencia looked up with no alias and
            // MovimentoDevolucaoDR.Sequencia looked up under "Devolucao" are two different columns
            // of the row.
            MovimentoDevolucaoDR.Sequencia = SqlFunction.getIndex(() => MovimentoDevolucaoDR.Sequencia, dr, "Devolucao");
            MovimentoDevolucaoDR.Cli_ForDR.Codigo = SqlFunction.getIndex(() => MovimentoDevolucaoDR.Cli_ForDR.Codigo, dr, "Devolucao");
            MovimentoDevolucaoDR.Cli_ForDR.Nome = SqlFunction.getIndex(() => MovimentoDevolucaoDR.Cli_ForDR.Nome, dr, "Devolucao");
            MovimentoDevolucaoDR.Cli_ForDR.Ide = SqlFunction.getIndex(() => MovimentoDevolucaoDR.Cli_ForDR.Ide, dr, "Devolucao");

            MovimentoVendaDR.Sequencia = SqlFunction.getIndex(() => MovimentoVendaDR.Sequencia, dr, "Venda");
            MovimentoVendaDR.Cli_ForDR.Ide = SqlFunction.getIndex(() => MovimentoVendaDR.Cli_ForDR.Ide, dr, "Venda");
            MovimentoVendaDR.Cli_ForDR.Codigo = SqlFunction.getIndex(() => MovimentoVendaDR.Cli_ForDR.Codigo, dr, "Venda");
            MovimentoVendaDR.Cli_ForDR.Nome = SqlFunction.getIndex(() => MovimentoVendaDR.Cli_ForDR.Nome, dr, "Venda");

            PessoaMedicaoDR.Codigo = SqlFunction.getIndex(() => PessoaMedicaoDR.Codigo, dr, "Medicao");
            PessoaMedicaoDR.Nome = SqlFunction.getIndex(() => PessoaMedicaoDR.Nome, dr, "Medicao");
            PessoaMedicaoDR.Ide = SqlFunction.getIndex(() => PessoaMedicaoDR.Ide, dr, "Medicao");
        }

        /// <summary>
        /// Returns the column list for the settlement view without the SELECT keyword, so callers
        /// place it inside their own statement. groupToAcertoView lists the same fifteen columns
        /// under the same aliases, so a column added or removed here must be changed there as well.
        /// </summary>
        public string selectToAcertoView()
        {
            return $@"
                                                {SqlField.get(() => Ide)}, 
                                                {SqlField.get(() => DataAcerto)}, 
                                                {SqlField.get(() => Sequencia)},
                                                {SqlField.get(() => Tipo)},
                                                {SqlField.get(() => MovimentoDevolucaoDR.Sequencia, "Devolucao")}, 
                                                {SqlField.get(() => MovimentoDevolucaoDR.Cli_ForDR.Codigo, "Devolucao")},
                                                {SqlField.get(() => MovimentoDevolucaoDR.Cli_ForDR.Nome, "Devolucao")},
                                                {SqlField.get(() => MovimentoDevolucaoDR.Cli_ForDR.Ide, "Devolucao")}, 
                                                {SqlField.get(() => MovimentoVendaDR.Sequencia, "Venda")},
                                                {SqlField.get(() => MovimentoVendaDR.Cli_ForDR.Ide, "Venda")},
                                                {SqlField.get(() => MovimentoVendaDR.Cli_ForDR.Codigo , "Venda")},
                                                {SqlField.get(() => MovimentoVendaDR.Cli_ForDR.Nome, "Venda") },
                                                {SqlField.get(() => PessoaMedicaoDR.Codigo, "Medicao") },
                                                {SqlField.get(() => PessoaMedicaoDR.Nome, "Medicao") },
                                                {SqlField.get(() => PessoaMedicaoDR.Ide, "Medicao") }";
        }
        #endregion

        /// <summary>
        /// Every join is a LEFT join: a measurement has no settlement rows, product line or
        /// movement, a settlement may lack a sale or a return and never has a measuring person,
        /// so those come back as empty fields.
        /// </summary>
        public string joinToAcertoView()
        {
            // The chain runs from the loan to its settlement rows, from settlement rows to product
            // lines, and from product lines to their movement. The loan's own return, sale and
            // measuring-person keys then reach those records under the "Devolucao", "Venda" and
            // "Medicao" aliases. The settlement, product line and movement tables add no columns
            // to selectToAcertoView, but a loan with several settlement rows appears once per row;
            // grouping by groupToAcertoView's list collapses them. The two person joins set both
            // customFromField and customJoinField, because their foreign key lives on the aliased
            // movement table and not on the loan.
            return $@"
                                              {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, MovimentoEmprestimoAcertoDR.TABLE_ALIAS, () => Ide, () => MovimentoEmprestimoAcertoDR.MovimentoEmprestimo__Ide, TABLE_ALIAS)}
                                              {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, MovimentoProdutoDR.TABLE_ALIAS, () => MovimentoEmprestimoAcertoDR.MovimentoProduto__Ide, () => MovimentoEmprestimoAcertoDR.MovimentoProdutoDR.Ide)}
                                              {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, MovimentoEmprestimoAcertoDR.MovimentoDR.TABLE_ALIAS, () => MovimentoEmprestimoAcertoDR.MovimentoProdutoDR.Movimento__Ide, () => MovimentoEmprestimoAcertoDR.MovimentoDR.Ide)}
                                              {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, MovimentoDevolucaoDR.TABLE_ALIAS, () => MovimentoDevolvido__Ide, () => MovimentoDevolucaoDR.Ide, customJoinField: "Devolucao")}
                                              {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, MovimentoDevolucaoDR.Cli_ForDR.TABLE_ALIAS, () => MovimentoDevolucaoDR.Cli_For__Ide, () => MovimentoDevolucaoDR.Cli_ForDR.Ide, customFromField: "Devolucao", customJoinField:"Devolucao")}
                                              {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, MovimentoVendaDR.TABLE_ALIAS, () => MovimentoVenda__Ide, () => MovimentoVendaDR.Ide, customJoinField:"Venda")}
                                              {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, MovimentoVendaDR.Cli_ForDR.TABLE_ALIAS, () => MovimentoVendaDR.Cli_For__Ide, () => MovimentoVendaDR.Cli_ForDR.Ide, customFromField: "Venda", customJoinField: "Venda")}
                                              {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, PessoaMedicaoDR.TABLE_ALIAS, () => PessoaMedicao__Ide, () => PessoaMedicaoDR.Ide, customJoinField: "Medicao")}
                                              ";
        }
        /// <summary>
        /// Lists the same fifteen columns as selectToAcertoView as table-qualified fields, for
        /// grouping the rows that the LEFT joins to settlement rows multiply. The alias argument
        /// qualifies only the loan's own four columns; the others keep their fixed aliases.
        /// </summary>
        public string groupToAcertoView(string alias = null)
        {
            return $@"
                                                                  {SqlField.tableAndField(() => Ide, alias)},
                                                                  {SqlField.tableAndField(() => DataAcerto, alias)},
                                                                  {SqlField.tableAndField(() => Sequencia, alias)},
                                                                  {SqlField.tableAndField(() => Tipo, alias)},
                                                                  {SqlField.tableAndField(() => MovimentoDevolucaoDR.Sequencia,"Devolucao")},
                                                                  {SqlField.tableAndField(() => MovimentoDevolucaoDR.Cli_ForDR.Codigo , "Devolucao")},
                                                                  {SqlField.tableAndField(() => MovimentoDevolucaoDR.Cli_ForDR.Nome, "Devolucao")},
                                                                  {SqlField.tableAndField(() => MovimentoDevolucaoDR.Cli_ForDR.Ide, "Devolucao")},
                                                                  {SqlField.tableAndField(() => MovimentoVendaDR.Sequencia, "Venda")},
                                                                  {SqlField.tableAndField(() => MovimentoVendaDR.Cli_ForDR.Ide, "Venda")},
                                                                  {SqlField.tableAndField(() => MovimentoVendaDR.Cli_ForDR.Codigo, "Venda")},
                                                                  {SqlField.tableAndField(() => MovimentoVendaDR.Cli_ForDR.Nome, "Venda")},
                                                                  {SqlField.tableAndField(() => PessoaMedicaoDR.Codigo, "Medicao") },
                                                                  {SqlField.tableAndField(() => PessoaMedicaoDR.Nome, "Medicao") },
                                                                  {SqlField.tableAndField(() => PessoaMedicaoDR.Ide, "Medicao") }
                                                                  ";
        }

        /// <summary>
        /// Sale-movement columns for the settlement query: Ide, date, settlement date, sequence and
        /// final total. No alias is used, which matches buildIndexMovimentoToAcerto and
        /// groupByMovimentoToAcerto.
        /// </summary>
        public string selectMovimentoToAcerto()
        {
            return $@"
                                                     {SqlField.get(() => MovimentoVendaDR.Ide)}, 
                                                     {SqlField.get(() => MovimentoVendaDR.Data)}, 
                                                     {SqlField.get(() => MovimentoVendaDR.DataAcerto)}, 
                                                     {SqlField.get(() => MovimentoVendaDR.Sequencia)}, 
                                                     {SqlField.get(() => MovimentoVendaDR.Total_Final)}
                                                     ";
        }
        /// <summary>
        /// The first join links the sale movement to its product lines. The second reaches the
        /// settlement table by matching each product line's Ide against the settlement's product
        /// line Ide. Each product line of a settled sale therefore repeats once per matching
        /// settlement row.
        /// </summary>
        public string joinMovimentoToMedicao()
        {
            // Both joins are INNER, so a sale with no product line, or whose product lines have no
            // settlement row, yields no rows at all.
            return $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, MovimentoVendaDR.Movimento_ProdutoDR.TABLE_ALIAS, () => MovimentoVendaDR.Ide, () => MovimentoVendaDR.Movimento_ProdutoDR.Movimento__Ide, MovimentoVendaDR.TABLE_ALIAS)}
                                                    {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, MovimentoEmprestimoAcertoDR.TABLE_ALIAS, () => MovimentoVendaDR.Movimento_ProdutoDR.Ide, () => MovimentoEmprestimoAcertoDR.MovimentoProduto__Ide)}
                                                    ";
        }
        /// <summary>
        /// Joins the sale movement to its product lines only. Because the join is INNER, sales
        /// without product lines drop out, and a sale with three product lines comes back three
        /// times unless the caller groups by groupByMovimentoToAcerto.
        /// </summary>
        public string joinMovimentoToAcerto()
        {
            // SqlJoin.join's result is returned directly here rather than interpolated, so the
            // coalesce turns a null result into an empty string for callers that concatenate it.
            return SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, MovimentoVendaDR.Movimento_ProdutoDR.TABLE_ALIAS, () => MovimentoVendaDR.Ide, () => MovimentoVendaDR.Movimento_ProdutoDR.Movimento__Ide, MovimentoVendaDR.TABLE_ALIAS) ?? "";
        }
        /// <summary>
        /// The same five sale columns as selectMovimentoToAcerto, table-qualified with the optional
        /// alias, so rows repeated once per product line collapse to one per sale.
        /// </summary>
        public string groupByMovimentoToAcerto(string alias = null)
        {
            return $@"
                                                                         {SqlField.tableAndField(() => MovimentoVendaDR.Ide, alias)},
                                                                         {SqlField.tableAndField(() => MovimentoVendaDR.Data, alias)},
                                                                         {SqlField.tableAndField(() => MovimentoVendaDR.DataAcerto, alias)},
                                                                         {SqlField.tableAndField(() => MovimentoVendaDR.Sequencia, alias)},
                                                                         {SqlField.tableAndField(() => MovimentoVendaDR.Total_Final, alias)}
                                                                         ";
        }
        /// <summary>
        /// Builds a Movimento from the five sale columns. buildIndexMovimentoToAcerto must run on
        /// this reader first, because buildIndexMedicaoItem and buildIndexMovProdWrapper overwrite
        /// the same MovimentoVendaDR members with positions from their own readers.
        /// </summary>
        public Movimento fillMovimentoToAcerto(SqlDataReader dr)
        {
            Movimento mov = new Movimento();

            mov.Ide = dr.toGuid(MovimentoVendaDR.Ide);
            mov.Sequencia = dr.toInt(MovimentoVendaDR.Sequencia);
            mov.Data = dr.toDateTime(MovimentoVendaDR.Data);
            mov.DataAcerto = dr.toDateTime(MovimentoVendaDR.DataAcerto);
            mov.Total_Final = dr.toDecimal(MovimentoVendaDR.Total_Final);

            return mov;
        }

        /// <summary>
        /// Takes no alias, so the five sale columns are looked up exactly as
        /// selectMovimentoToAcerto names them.
        /// </summary>
        public void buildIndexMovimentoToAcerto(SqlDataReader dr)
        {
            MovimentoVendaDR.Ide = SqlFunction.getIndex(() => MovimentoVendaDR.Ide, dr);
            MovimentoVendaDR.Sequencia = SqlFunction.getIndex(() => MovimentoVendaDR.Sequencia, dr);
            MovimentoVendaDR.Data = SqlFunction.getIndex(() => MovimentoVendaDR.Data, dr);
            MovimentoVendaDR.DataAcerto = SqlFunction.getIndex(() => MovimentoVendaDR.DataAcerto, dr);
            MovimentoVendaDR.Total_Final = SqlFunction.getIndex(() => MovimentoVendaDR.Total_Final, dr);
        }

        /// <summary>
        /// Selects the product line, product and grade columns plus every column of the product
        /// line's movement; joinWithProdutoAndMovimento supplies the matching joins.
        /// </summary>
        public string selectWithProdutoAndMovimento()
        {
            return $@"
                                                           {MovimentoProdutoDR.selectJoinProdutoAndGrade()}, 
                                                           {MovimentoProdutoDR.MovimentoDR.allFields()}
                                                           ";
        }

        /// <summary>
        /// Product and grade joins come first, then an INNER join from the product line to its
        /// movement, so only product lines whose movement row exists are returned.
        /// </summary>
        public string joinWithProdutoAndMovimento()
        {
            return $@"
                                                         {MovimentoProdutoDR.joinProdutoAndGrade()}
                                                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, MovimentoProdutoDR.MovimentoDR.TABLE_ALIAS, () => MovimentoProdutoDR.Movimento__Ide, () => MovimentoProdutoDR.MovimentoDR.Ide)}
                                                         ";
        }

        /// <summary>
        /// Extends selectWithProdutoAndMovimento with all settlement columns and all columns of the
        /// loan itself, in the order joinWithProdutoMovimentoAcerto joins them.
        /// </summary>
        public string selectWithProdutoMovimentoAcerto()
        {
            return $@"
                                                           {MovimentoProdutoDR.selectJoinProdutoAndGrade()},
                                                           {MovimentoProdutoDR.MovimentoDR.allFields()},
                                                           {MovimentoEmprestimoAcertoDR.allFields()},
                                                           {allFields()}
                                                           ";
        }

        public string joinWithProdutoMovimentoAcerto()
        {
            // Chains the product line to its movement, then to its settlement rows and on to the
            // loan. The condition attached to the settlement join keeps only settlement rows with
            // a nonzero sold or returned quantity. Because that join is INNER, product lines whose
            // settlement rows all have zero in both are dropped: Vendido 0 with Devolvido 2 is
            // kept, Vendido 0 with Devolvido 0 is not.
            return $@"
                                                         {MovimentoProdutoDR.joinProdutoAndGrade()}
                                                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, MovimentoProdutoDR.MovimentoDR.TABLE_ALIAS, () => MovimentoProdutoDR.Movimento__Ide, () => MovimentoProdutoDR.MovimentoDR.Ide)}
                                                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, MovimentoEmprestimoAcertoDR.TABLE_ALIAS, () => MovimentoProdutoDR.Ide, () => MovimentoEmprestimoAcertoDR.MovimentoProduto__Ide)} AND ({SqlField.tableAndField(() => MovimentoEmprestimoAcertoDR.Vendido)} <> 0 OR {SqlField.tableAndField(() => MovimentoEmprestimoAcertoDR.Devolvido)} <> 0)
                                                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, TABLE_ALIAS, () => MovimentoEmprestimoAcertoDR.MovimentoEmprestimo__Ide, () => Ide)}
                                                         ";
        }

        /// <summary>
        /// The same product, grade and movement columns as selectWithProdutoAndMovimento, plus all
        /// measurement-item and loan columns, in the order joinWithMedicaoItem joins them.
        /// </summary>
        public string selectWithMedicaoItem()
        {
            return $@"
                                                {MovimentoProdutoDR.selectJoinProdutoAndGrade()},
                                                {MovimentoProdutoDR.MovimentoDR.allFields()},
                                                {MedicaoItemDR.allFields()},
                                                {allFields()}
                                                ";
        }

        public string joinWithMedicaoItem()
        {
            // Joins the product line to its movement, then to its measurement items, then to the
            // loan each item belongs to. All four joins are INNER, so only product lines with a
            // measurement item tied to an existing loan are returned, once per item.
            return $@"
                                                {MovimentoProdutoDR.joinProdutoAndGrade()}
                                                {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, MovimentoProdutoDR.MovimentoDR.TABLE_ALIAS, () => MovimentoProdutoDR.Movimento__Ide, () => MovimentoProdutoDR.MovimentoDR.Ide)}
                                                {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, MedicaoItemDR.TABLE_ALIAS, () => MovimentoProdutoDR.Ide, () => MedicaoItemDR.MovimentoProduto__Ide)}
                                                {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, TABLE_ALIAS, () => MedicaoItemDR.MovimentoEmprestimo__Ide, () => MedicaoItemDR.MovimentoEmprestimoDR.Ide)}
                                                ";
        }


        /// <summary>
        /// Indexes the columns that fillMovProdWrapper reads, all under the same alias: the product
        /// line with product and grade, and the movement columns found through MovimentoVendaDR.
        /// </summary>
        public void buildIndexMovProdWrapper(SqlDataReader dr, string alias = null)
        {
            MovimentoProdutoDR.buildIndexJoinProdutoAndGrade(dr, alias);
            MovimentoVendaDR.buildIndex(dr, alias);
        }

        /// <summary>
        /// Pairs a product line with its movement from one row; both reads rely on
        /// buildIndexMovProdWrapper having run on this reader.
        /// </summary>
        public Movimento_ProdutoWrapper fillMovProdWrapper(SqlDataReader dr)
        {
            Movimento_ProdutoWrapper mov = new Movimento_ProdutoWrapper();

            mov.Movimento_Produto = MovimentoProdutoDR.fillJoinProdutoAndGrade(dr);
            mov.Movimento = MovimentoVendaDR.fill(dr);

            return mov;
        }

        /// <summary>
        /// Finds positions for the product line, the sale movement, the settlement row and the
        /// loan's own columns, all under one alias.
        /// </summary>
        public void buildIndexMovimentoProdutoUnidadeWrapper(SqlDataReader dr, string alias = null)
        {
            MovimentoProdutoDR.buildIndexJoinProdutoAndGrade(dr, alias);
            MovimentoVendaDR.buildIndex(dr, alias);

            MovimentoEmprestimoAcertoDR.buildIndex(dr, alias);
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Returns a wrapper that carries only the product line; its Movimento and other members
        /// stay as a new Movimento_ProdutoWrapper leaves them.
        /// </summary>
        public Movimento_ProdutoWrapper fillMovimentoProdutoUnidadeWrapper(SqlDataReader dr)
        {
            Movimento_ProdutoWrapper mov = new Movimento_ProdutoWrapper();

            mov.Movimento_Produto = MovimentoProdutoDR.fillJoinProdutoAndGrade(dr);

            // Replaces whatever branch code fillJoinProdutoAndGrade left on the product line with
            // the reader's Filial__Codigo column.
            mov.Movimento_Produto.Filial__Codigo = dr.toInt(MovimentoProdutoDR.Filial__Codigo);

            return mov;
        }

        /// <summary>
        /// Indexes the four parts that filllistProdutoWrapperMedicao reads: the product line with
        /// product and grade, the movement, the loan, and the measurement item.
        /// </summary>
        public void buildIndexlistProdutoWrapperMedicao(SqlDataReader dr, string alias = null)
        {
            MovimentoProdutoDR.buildIndexJoinProdutoAndGrade(dr, alias);
            MovimentoVendaDR.buildIndex(dr, alias);

            buildIndex(dr, alias);
            MedicaoItemDR.buildIndex(dr, alias);
        }

        /// <summary>
        /// Fills every wrapper member from one row. The loan part comes from this class's own fill
        /// and the movement part from MovimentoVendaDR, so buildIndexlistProdutoWrapperMedicao must
        /// have set both on this reader.
        /// </summary>
        public Movimento_ProdutoWrapper filllistProdutoWrapperMedicao(SqlDataReader dr)
        {
            Movimento_ProdutoWrapper mov = new Movimento_ProdutoWrapper();

            mov.Movimento_Produto = MovimentoProdutoDR.fillJoinProdutoAndGrade(dr);
            mov.Movimento = MovimentoVendaDR.fill(dr);
            mov.MovimentoEmprestimo = fill(dr);
            mov.MedicaoItem = MedicaoItemDR.fill(dr);

            return mov;
        }

        /// <summary>
        /// Column list for the measurement-item row. It covers the sale movement's identity,
        /// effective date, sequence and internal reference, and the product line with product code
        /// and name, quantity, values, line, type, and grade code with colour and size names. It
        /// ends with the settlement quantities and dates. No alias is applied, matching
        /// buildIndexMedicaoItem, which looks up the same twenty-one members.
        /// </summary>
        public string selectPadraoParaMedicaoItem()
        {
            return $@"
                               {SqlField.get(() => MovimentoVendaDR.Ide)},
                               {SqlField.get(() => MovimentoVendaDR.Efetivado_Data)},
                               {SqlField.get(() => MovimentoVendaDR.Sequencia)},
                               {SqlField.get(() => MovimentoVendaDR.Ref_Interna)},
                               {SqlField.get(() => MovimentoProdutoDR.ProdutoDR.Codigo)},
                               {SqlField.get(() => MovimentoProdutoDR.ProdutoDR.Nome)}, 
                               {SqlField.get(() => MovimentoProdutoDR.Qtde)},
                               {SqlField.get(() => MovimentoProdutoDR.Ide)},
                               {SqlField.get(() => MovimentoProdutoDR.Valor_Unit)},
                               {SqlField.get(() => MovimentoProdutoDR.Valor_Total)},
                               {SqlField.get(() => MovimentoProdutoDR.Valor_Final)},
                               {SqlField.get(() => MovimentoProdutoDR.Linha)},
                               {SqlField.get(() => MovimentoProdutoDR.Tipo)},
                               {SqlField.get(() => MovimentoProdutoDR.Produto__Codigo_Grade)},
                               {SqlField.get(() => MovimentoProdutoDR.ProdutoGradeDR.CorDR.Nome)},
                               {SqlField.get(() => MovimentoProdutoDR.ProdutoGradeDR.TamanhoDR.Nome)},
                               {SqlField.get(() => MovimentoEmprestimoAcertoDR.Qtde)},
                               {SqlField.get(() => MovimentoEmprestimoAcertoDR.Vendido)},
                               {SqlField.get(() => MovimentoEmprestimoAcertoDR.Devolvido)},
                               {SqlField.get(() => MovimentoEmprestimoAcertoDR.DataAcerto)},
                               {SqlField.get(() => MovimentoEmprestimoAcertoDR.DataAlteracao)}
                               ";
        }
        /// <summary>
        /// Finds positions for the twenty-one columns of selectPadraoParaMedicaoItem, with no
        /// alias. It overwrites MovimentoVendaDR and MovimentoProdutoDR members that other index
        /// methods also set, so it must be the last index call before fillMedicaoItem on that
        /// reader.
        /// </summary>
        public void buildIndexMedicaoItem(SqlDataReader dr)
        {
            MovimentoVendaDR.Ide = SqlFunction.getIndex(() => MovimentoVendaDR.Ide, dr);
            MovimentoVendaDR.Efetivado_Data = SqlFunction.getIndex(() => MovimentoVendaDR.Efetivado_Data, dr);
            MovimentoVendaDR.Sequencia = SqlFunction.getIndex(() => MovimentoVendaDR.Sequencia, dr);
            MovimentoVendaDR.Ref_Interna = SqlFunction.getIndex(() => MovimentoVendaDR.Ref_Interna, dr);
            MovimentoProdutoDR.ProdutoDR.Codigo = SqlFunction.getIndex(() => MovimentoProdutoDR.ProdutoDR.Codigo, dr);
            MovimentoProdutoDR.ProdutoDR.Nome = SqlFunction.getIndex(() => MovimentoProdutoDR.ProdutoDR.Nome, dr);
            MovimentoProdutoDR.Qtde = SqlFunction.getIndex(() => MovimentoProdutoDR.Qtde, dr);
            MovimentoProdutoDR.Ide = SqlFunction.getIndex(() => MovimentoProdutoDR.Ide, dr);
            MovimentoProdutoDR.Valor_Unit = SqlFunction.getIndex(() => MovimentoProdutoDR.Valor_Unit, dr);
            MovimentoProdutoDR.Valor_Total = SqlFunction.getIndex(() => MovimentoProdutoDR.Valor_Total, dr);
            MovimentoProdutoDR.Valor_Final = SqlFunction.getIndex(() => MovimentoProdutoDR.Valor_Final, dr);
            MovimentoProdutoDR.Linha = SqlFunction.getIndex(() => MovimentoProdutoDR.Linha, dr);
            MovimentoProdutoDR.Tipo = SqlFunction.getIndex(() => MovimentoProdutoDR.Tipo, dr);
            MovimentoProdutoDR.Produto__Codigo_Grade = SqlFunction.getIndex(() => MovimentoProdutoDR.Produto__Codigo_Grade, dr);
            MovimentoProdutoDR.ProdutoGradeDR.CorDR.Nome = SqlFunction.getIndex(() => MovimentoProdutoDR.ProdutoGradeDR.CorDR.Nome, dr);
            MovimentoProdutoDR.ProdutoGradeDR.TamanhoDR.Nome = SqlFunction.getIndex(() => MovimentoProdutoDR.ProdutoGradeDR.TamanhoDR.Nome, dr);
            MovimentoEmprestimoAcertoDR.Qtde = SqlFunction.getIndex(() => MovimentoEmprestimoAcertoDR.Qtde, dr);
            MovimentoEmprestimoAcertoDR.Vendido = SqlFunction.getIndex(() => MovimentoEmprestimoAcertoDR.Vendido, dr);
            MovimentoEmprestimoAcertoDR.Devolvido = SqlFunction.getIndex(() => MovimentoEmprestimoAcertoDR.Devolvido, dr);
            MovimentoEmprestimoAcertoDR.DataAcerto = SqlFunction.getIndex(() => MovimentoEmprestimoAcertoDR.DataAcerto, dr);
            MovimentoEmprestimoAcertoDR.DataAlteracao = SqlFunction.getIndex(() => MovimentoEmprestimoAcertoDR.DataAlteracao, dr);
        }

        /// <summary>
        /// Flattens one row into a MedicaoItem: sale data, product line values, grade colour and
        /// size, and the settlement quantity, sold and returned amounts and dates. Quantities and
        /// values are read as decimals, the line number as an int, and product and grade codes as
        /// strings.
        /// </summary>
        public MedicaoItem fillMedicaoItem(SqlDataReader dr)
        {
            MedicaoItem mov = new MedicaoItem();

            mov.MovimentoEfetivadoData = dr.toDateTime(MovimentoVendaDR.Efetivado_Data);
            mov.MovimentoSequencia = dr.toInt(MovimentoVendaDR.Sequencia);
            mov.MovimentoReferenciaInterna = dr.toString(MovimentoVendaDR.Ref_Interna);
            mov.ProdutoCodigo = dr.toString(MovimentoProdutoDR.ProdutoDR.Codigo);
            mov.ProdutoNome = dr.toString(MovimentoProdutoDR.ProdutoDR.Nome);
            mov.Qtde = dr.toDecimal(MovimentoProdutoDR.Qtde);
            mov.MovimentoProduto__Ide = dr.toGuid(MovimentoProdutoDR.Ide);
            mov.ValorUnitario = dr.toDecimal(MovimentoProdutoDR.Valor_Unit);
            mov.ValorTotal = dr.toDecimal(MovimentoProdutoDR.Valor_Total);
            mov.ValorFinal = dr.toDecimal(MovimentoProdutoDR.Valor_Final);
            mov.MovimentoProdutoLinha = dr.toInt(MovimentoProdutoDR.Linha);
            mov.MovimentoProdutoTipo = dr.toString(MovimentoProdutoDR.Tipo);
            mov.ProdutoCodigoGrade = dr.toString(MovimentoProdutoDR.Produto__Codigo_Grade);
            mov.CorNome = dr.toString(MovimentoProdutoDR.ProdutoGradeDR.CorDR.Nome);
            mov.TamanhoNome = dr.toString(MovimentoProdutoDR.ProdutoGradeDR.TamanhoDR.Nome);
            mov.MovimentoEmprestimoAcertoQtde = dr.toDecimal(MovimentoEmprestimoAcertoDR.Qtde);
            mov.MovimentoEmprestimoAcertoVendido = dr.toDecimal(MovimentoEmprestimoAcertoDR.Vendido);
            mov.MovimentoEmprestimoAcertoDevolvido = dr.toDecimal(MovimentoEmprestimoAcertoDR.Devolvido);
            mov.MovimentoEmprestimoAcertoDataAcerto = dr.toDateTime(MovimentoEmprestimoAcertoDR.DataAcerto);
            mov.MovimentoEmprestimoAcertoDataAlteracao = dr.toDateTime(MovimentoEmprestimoAcertoDR.DataAlteracao);

            return mov;
        }
    }
}
