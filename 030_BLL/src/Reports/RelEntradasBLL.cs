/*
 * Builds parameterized SQL queries for entry (purchase) reports over movements, their lines,
 * products, stock, prices, grades, colours, sizes, suppliers and employees, and returns
 * RelEntradas or RelDesempenhoDeCompras lists. Each static method creates its own RelEntradasDAL,
 * so no state is shared between calls. A method fills the DAL's select, join, where and parameter
 * list (and grouping and ordering where needed), then calls one DAL list method to run and map the
 * query. Every filter fragment is paired with a parameter created from the same field expression.
 * Optional filters are appended only when their argument is set, and some results are then
 * filtered or sorted in memory.
 */
using DAL;
using Entity.Reports;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using DALCore.Databases.SqlRecords;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlJoin;
using Entity;
using Util.Extensions;
using static Entity.Movimento_Produto;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlDbParameter;
using Entity.Parameters.Reports.Estoque;
using DALCore.DataRecords;
using static Entity.TabelaPreco;
using static Entity.Produto;
using static Entity.Reports.RelEntradas;

namespace BLL.Reports
{
    /// <summary>
    /// Holds only static query builders; each call gets its own data access object, so concurrent
    /// calls do not share query text or parameters.
    /// </summary>
    public class RelEntradasBLL
    {
        /// <summary>
        /// Returns the entry lines of one movement, each with its product, the current stock for
        /// the movement's branch and the line's grade, the price in the given price table, and the
        /// grade's colour and size. Because the movement is inner-joined to its lines, a movement
        /// with no entry lines yields an empty list.
        /// </summary>
        public static List<RelEntradas> getContagem(Movimento mov, TabelaPreco tabelaPreco)
        {
            RelEntradasDAL db = new RelEntradasDAL();

            // Each table whose columns are selected here must also be joined below; otherwise the
            // query names an alias that is not in the FROM clause.
            db.select = db.tbl.MovimentoDR.allFields() + ", " + db.tbl.Movimento_ProdutoDR.allFields() + ", " + db.tbl.ProdutoDR.allFields()
                           + ", " + db.tbl.Estoque_AtualDR.allFields() + ", \r\n                           " +
                           db.tbl.Produto_PrecoDR.allFields() + ", " + db.tbl.ProdutoGradeDR.allFields() + ", " + db.tbl.CorDR.allFields() + ", " + db.tbl.TamanhoDR.allFields();

            // The lines are inner-joined to the movement, and every other table is left-joined, so
            // a line is kept even when its product, stock, price, grade, colour or size row is
            // missing; those columns then come back null. The status checks and the price-table
            // condition sit in the ON clauses rather than in WHERE, so a row that fails them
            // becomes nulls instead of removing the line. Stock matches on three columns at once:
            // product, branch and grade.
            db.join = join(TIPO_JOIN.INNER, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Ide, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, db.tbl.MovimentoDR.TABLE_ALIAS)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide) +
                          "  AND " + notEqual(() => db.tbl.ProdutoDR.Status) +
                         "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.Estoque_AtualDR.TABLE_ALIAS,
                         new List<System.Linq.Expressions.Expression<System.Func<int>>> { () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.MovimentoDR.Filial__Codigo , () => db.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide },
                         new List<System.Linq.Expressions.Expression<System.Func<int>>> { () => db.tbl.Estoque_AtualDR.Produto__Ide, () => db.tbl.Estoque_AtualDR.Filial, () => db.tbl.Estoque_AtualDR.ProdutoGrade__Ide }) + " AND " + notEqual(() => db.tbl.Estoque_AtualDR.Status) +
                         "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.Produto_PrecoDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Ide, () => db.tbl.Produto_PrecoDR.Produto__Ide) + " \r\n                         AND " + equal(() => db.tbl.Produto_PrecoDR.TabelaPreco__Ide)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.ProdutoGradeDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide, () => db.tbl.ProdutoGradeDR.Ide)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.CorDR.TABLE_ALIAS, () => db.tbl.ProdutoGradeDR.Cor__Ide, () => db.tbl.CorDR.Ide) + " AND " + notEqual(() => db.tbl.CorDR.Status)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.TamanhoDR.TABLE_ALIAS, () => db.tbl.ProdutoGradeDR.Tamanho__Ide, () => db.tbl.TamanhoDR.Ide) + " AND " + notEqual(() => db.tbl.TamanhoDR.Status);

            // Restricts the result to the single movement passed in and to lines whose type
            // parameter is the entry description set below.
            db.where = equal(() => db.tbl.MovimentoDR.Ide)
                + " AND \r\n                          " + equal(() => db.tbl.Movimento_ProdutoDR.Tipo);

            db.param = new List<SqlParameter>
            {
                create(get(() => db.tbl.MovimentoDR.Ide), SqlDbType.UniqueIdentifier, mov.Ide),
                create(get(() => db.tbl.Movimento_ProdutoDR.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.ENTRADA.toStringDescription()),
                create(get(() => db.tbl.Produto_PrecoDR.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, tabelaPreco.Ide),
                create(get(() => db.tbl.Estoque_AtualDR.Status), SqlDbType.Int, Registro.Status.Todos.toInt()),
                create(get(() => db.tbl.ProdutoDR.Status), SqlDbType.Int, Registro.Status.Todos.toInt()),
                create(get(() => db.tbl.CorDR.Status), SqlDbType.Int, Registro.Status.Todos.toInt()),
                create(get(() => db.tbl.TamanhoDR.Status), SqlDbType.Int, Registro.Status.Todos.toInt())
            };

            // listContagens runs the assembled query and maps each row to a RelEntradas.
            return db.listContagens();
        }

        /// <summary>
        /// Returns the same rows as getContagem, further restricted by a comparison of the line
        /// quantity against a parameter of 0. For example, a line with quantity 3 matches DIFERENTE
        /// and SOBRA but not FALTA, and a line with quantity 0 matches none of the three.
        /// </summary>
        public static List<RelEntradas> getContagemComDiferenca(Movimento mov, TabelaPreco tabelaPreco, TipoDiferencaContagem tipoDiferencaContagem)
        {
            RelEntradasDAL db = new RelEntradasDAL();

            // The verbatim strings only add line breaks and spaces between the same eight column
            // lists that getContagem selects.
            db.select = db.tbl.MovimentoDR.allFields() + @"
                            , " + db.tbl.Movimento_ProdutoDR.allFields() + @"
                            , " + db.tbl.ProdutoDR.allFields() + @"
                            , " + db.tbl.Estoque_AtualDR.allFields() + @"
                            , " + db.tbl.Produto_PrecoDR.allFields() + @"
                            , " + db.tbl.ProdutoGradeDR.allFields() + @"
                            , " + db.tbl.CorDR.allFields() + @"
                            , " + db.tbl.TamanhoDR.allFields();

            // Same join chain as getContagem: inner join from movement to lines, left joins for
            // the rest, and status and price-table conditions kept inside the ON clauses.
            db.join = join(TIPO_JOIN.INNER, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Ide, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, db.tbl.MovimentoDR.TABLE_ALIAS)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide) + " AND " + notEqual(() => db.tbl.ProdutoDR.Status)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.Estoque_AtualDR.TABLE_ALIAS,
                         new List<System.Linq.Expressions.Expression<System.Func<int>>> { () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.MovimentoDR.Filial__Codigo , () => db.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide},
                         new List<System.Linq.Expressions.Expression<System.Func<int>>> { () => db.tbl.Estoque_AtualDR.Produto__Ide, () => db.tbl.Estoque_AtualDR.Filial, () => db.tbl.Estoque_AtualDR.ProdutoGrade__Ide }) + " AND " + notEqual(() => db.tbl.Estoque_AtualDR.Status) +
                         "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.Produto_PrecoDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Ide, () => db.tbl.Produto_PrecoDR.Produto__Ide) + @" 
                         AND " + equal(() => db.tbl.Produto_PrecoDR.TabelaPreco__Ide)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.ProdutoGradeDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide, () => db.tbl.ProdutoGradeDR.Ide)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.CorDR.TABLE_ALIAS, () => db.tbl.ProdutoGradeDR.Cor__Ide, () => db.tbl.CorDR.Ide) + " AND " + notEqual(() => db.tbl.CorDR.Status)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.TamanhoDR.TABLE_ALIAS, () => db.tbl.ProdutoGradeDR.Tamanho__Ide, () => db.tbl.TamanhoDR.Ide) + " AND " + notEqual(() => db.tbl.TamanhoDR.Status);

            // The where text ends with a trailing AND, which the quantity condition chosen below
            // completes.
            db.where = equal(() => db.tbl.MovimentoDR.Ide)
                + " AND \r\n                          " + equal(() => db.tbl.Movimento_ProdutoDR.Tipo) + " AND ";

            // DIFERENTE appends a not-equal test, SOBRA a greater-than test and FALTA a less-than
            // test, each against the quantity parameter.
            if (tipoDiferencaContagem.Equals(TipoDiferencaContagem.DIFERENTE))
                db.where += notEqual(() => db.tbl.Movimento_ProdutoDR.Qtde);
            else if (tipoDiferencaContagem.Equals(TipoDiferencaContagem.SOBRA))
                db.where += greater(() => db.tbl.Movimento_ProdutoDR.Qtde);
            else if (tipoDiferencaContagem.Equals(TipoDiferencaContagem.FALTA))
                db.where += less(() => db.tbl.Movimento_ProdutoDR.Qtde);

            // The quantity parameter is always added with value 0; it is the comparison base for
            // whichever of the three conditions was appended.
            db.param = new List<SqlParameter>
            {
                create(get(() => db.tbl.MovimentoDR.Ide), SqlDbType.UniqueIdentifier, mov.Ide),
                create(get(() => db.tbl.Movimento_ProdutoDR.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.ENTRADA.toStringDescription()),
                create(get(() => db.tbl.Movimento_ProdutoDR.Qtde), SqlDbType.Int, 0),
                create(get(() => db.tbl.Produto_PrecoDR.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, tabelaPreco.Ide),
                create(get(() => db.tbl.Estoque_AtualDR.Status), SqlDbType.Int, Registro.Status.Todos.toInt()),
                create(get(() => db.tbl.ProdutoDR.Status), SqlDbType.Int, Registro.Status.Todos.toInt()),
                create(get(() => db.tbl.CorDR.Status), SqlDbType.Int, Registro.Status.Todos.toInt()),
                create(get(() => db.tbl.TamanhoDR.Status), SqlDbType.Int, Registro.Status.Todos.toInt())
            };

            return db.listContagens();
        }

        /// <summary>
        /// Returns the detailed entry report. It takes posted, not reversed entry movements and
        /// their entry lines, and adds the product, current stock, supplier, employee and brand,
        /// plus the product's price in the chosen price table. Optional branch, date, operation,
        /// supplier, sequence, classification, product and employee filters apply, and the rows are
        /// sorted in memory.
        /// </summary>
        public static List<RelEntradas> list(RelEntradaParameter parameter)
        {
            RelEntradasDAL db = new RelEntradasDAL();

            // Correlated scalar subquery that reads a price from the chosen price table for the
            // current product row, excluding the status given in the parameters, and exposes it
            // under the ProdutoPreco alias. TOP 1 keeps it scalar, so each line still yields one
            // row even when several price rows match. Its parameters live in db.param because this
            // text ends up in the select clause.
            var joinProdPreco = " (SELECT TOP 1 " + SqlField.get(() => db.tbl.Produto_PrecoDR.Preco)
                                  + "\r\n                                  FROM " + db.tbl.Produto_PrecoDR.TABLE_ALIAS
                                  + "\r\n                                  WHERE " + equal(() => db.tbl.Produto_PrecoDR.TabelaPreco__Ide)
                                  + "\r\n                                  AND " + tableAndField(() => db.tbl.Produto_PrecoDR.Produto__Ide) + " = " + tableAndField(() => db.tbl.ProdutoDR.Ide)
                                  + "\r\n                                  AND " + notEqual(() => db.tbl.Produto_PrecoDR.Status)
                                  +@"
                                  ) AS "+onlyAlias(()=>db.tbl.ProdutoPreco)+@"
                                  ";
            // The price subquery comes last in the select, so no comma follows it.
            db.select = db.tbl.MovimentoDR.allFields() + ", " 
                           + "\r\n                           " + db.tbl.Movimento_ProdutoDR.allFields() + ", " 
                           + "\r\n                           " + db.tbl.ProdutoDR.allFields() + ", "
                           + "\r\n                           " + db.tbl.Estoque_AtualDR.allFields() + ", "
                           + "\r\n                           " + db.tbl.FornecedorDR.allFields() + ", "
                           + "\r\n                           " + db.tbl.FuncionarioDR.allFields() + ", "
                           + "\r\n                           " + ((ProdutoCoreDR)db.tbl.ProdutoDR).MarcaDR.allFields() + ", " 
                           + "\r\n                           " + joinProdPreco;

            // Only the movement-to-line join is inner; product, supplier (via Cli_For__Ide),
            // employee (via Vendedor__Ide), brand and stock are left joins, so missing rows give
            // nulls rather than dropping lines. Unlike getContagem there is no price-table, grade,
            // colour or size join; the price comes from the subquery.
            db.join = join(TIPO_JOIN.INNER, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.MovimentoDR.TABLE_ALIAS)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, ((MovimentoCoreDR)db.tbl.MovimentoDR).Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () => db.tbl.MovimentoDR.Cli_ForDR.Ide)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Vendedor__Ide, () => db.tbl.FuncionarioDR.Ide)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, ((ProdutoCoreDR)db.tbl.ProdutoDR).MarcaDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.MarcaDR.Ide, () => db.tbl.ProdutoDR.Marca)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.Estoque_AtualDR.TABLE_ALIAS,
                         new List<System.Linq.Expressions.Expression<System.Func<int>>> { () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.MovimentoDR.Filial__Codigo, () => db.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide },
                         new List<System.Linq.Expressions.Expression<System.Func<int>>> { () => db.tbl.Estoque_AtualDR.Produto__Ide, () => db.tbl.Estoque_AtualDR.Filial, () => db.tbl.Estoque_AtualDR.ProdutoGrade__Ide }) + " AND " + notEqual(() => db.tbl.Estoque_AtualDR.Status);

            // An entry is included only when it has been posted and not reversed. Its movement
            // type must be an entry, and its lines entry lines.
            db.where = equal(() => db.tbl.MovimentoDR.Tipo) + @"  
                    AND (" + inForString(()=>db.tbl.Movimento_ProdutoDR.Tipo, new List<string> { Movimento_Produto.TIPO.ENTRADA.toStringDescription() })
                   + @")
                    AND " + equal(()=>db.tbl.MovimentoDR.Efetivado)
                    + @"
                    AND " + equal(()=>db.tbl.MovimentoDR.Desefetivado)
                    + @"
                    AND " + notEqual(() => db.tbl.MovimentoDR.Status);

            // Base parameters for the fixed conditions, plus the two parameters that only the
            // price subquery in the select uses.
            db.param = new List<SqlParameter>
            {
                create(get(()=>db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()),
                create(get(()=>db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                create(get(()=>db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                create(get(()=>db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.Todos.toInt()),
                create(get(()=>db.tbl.Produto_PrecoDR.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, parameter.TabelaPreco.Ide),
                create(get(()=>db.tbl.Produto_PrecoDR.Status), SqlDbType.Int, Registro.Status.Todos.toInt()),
                create(get(() => db.tbl.Estoque_AtualDR.Status), SqlDbType.Int, Registro.Status.Todos.toInt())
            };

            // A branch code of zero means every branch, so no branch condition or parameter is
            // added.
            if (parameter.ReportBase.Filial.Codigo.isNotZero()) 
            {
                db.where += @" AND " + equal(()=>db.tbl.MovimentoDR.Filial__Codigo);
                db.param.Add(create(get(()=>db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo));
            }
            
            // TipoData picks the date column for the range: emission date, movement date or
            // receipt date. If it matches none of the three, no date condition is added. The
            // dataIN and dataFN suffixes give the start and end parameters distinct names for the
            // same field.
            if (parameter.TipoData.Equals(TIPO_DATA.DATA_EMISSAO)) 
            {
                db.where += @" AND (" + betweenOnlyDate(()=>db.tbl.MovimentoDR.Nota_Entrada_Emissao, null, "dataIN", "dataFN")+ @")";
                db.param.Add(create(SqlFilter.get(()=>db.tbl.MovimentoDR.Nota_Entrada_Emissao, "dataIN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(create(SqlFilter.get(()=>db.tbl.MovimentoDR.Nota_Entrada_Emissao, "dataFN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            }
            else if (parameter.TipoData.Equals(TIPO_DATA.DATA_MOVIMENTO))
            {
                db.where += @" AND (" + betweenOnlyDate(()=>db.tbl.MovimentoDR.Data, null, "dataIN", "dataFN")+ @")";
                
                db.param.Add(create(SqlFilter.get(()=>db.tbl.MovimentoDR.Data, "dataIN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(create(SqlFilter.get(()=>db.tbl.MovimentoDR.Data, "dataFN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            }
            else if (parameter.TipoData.Equals(TIPO_DATA.DATA_RECEBIMENTO))
            {
                db.where += @" AND (" + betweenOnlyDate(()=>db.tbl.MovimentoDR.NotaEntradaRecebimento, null, "dataIN", "dataFN")+ @")";
                         
                db.param.Add(create(SqlFilter.get(()=>db.tbl.MovimentoDR.NotaEntradaRecebimento, "dataIN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(create(SqlFilter.get(()=>db.tbl.MovimentoDR.NotaEntradaRecebimento, "dataFN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));        
            }

            // An operation code of zero leaves every operation included.
            if (parameter.Operacao.Codigo.isNotZero())
            {
                db.where += @" AND " + equal(()=> db.tbl.MovimentoDR.Operacao__Codigo);
                db.param.Add(create(get(()=>db.tbl.MovimentoDR.Operacao__Codigo), SqlDbType.Int, parameter.Operacao.Codigo));
            }
                        
            // An empty supplier id means all suppliers; otherwise the movement's Cli_For__Ide must
            // match.
            if (parameter.Fornecedor.Ide.isNotEmpty())
            {
                db.where += @" AND " + equal(()=>db.tbl.MovimentoDR.Cli_For__Ide);
                db.param.Add(create(get(()=>db.tbl.MovimentoDR.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Fornecedor.Ide));
            }

            // Sequencia arrives as a string and is converted with toInt for an Int parameter; an
            // empty string adds no filter.
            if (parameter.Sequencia.isNotEmpty())
            {
                db.where += @" AND " + equal(()=>db.tbl.MovimentoDR.Sequencia);
                db.param.Add(create(get(()=>db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, parameter.Sequencia.toInt()));
            }

            // Each classification level (class, subclass, group, family, brand) is checked
            // independently, and the ones that are set are combined with AND. For example, class 2
            // with group 5 keeps only products whose class is 2 and whose group is 5.
            if (parameter.Classificacao.Classe.Codigo.isNotZero()) 
            {
                db.where += @" AND " + equal(()=>db.tbl.ProdutoDR.Classe);
                db.param.Add(create(get(()=>db.tbl.ProdutoDR.Classe), SqlDbType.Int, parameter.Classificacao.Classe.Codigo));
            }

            if (parameter.Classificacao.Subclasse.Codigo.isNotZero()) 
            {
                db.where += @" AND " + equal(()=>db.tbl.ProdutoDR.Subclasse);
                db.param.Add(create(get(()=>db.tbl.ProdutoDR.Subclasse), SqlDbType.Int, parameter.Classificacao.Subclasse.Codigo));
            }

            if (parameter.Classificacao.Grupo.Codigo.isNotZero()) {
                db.where += @" AND " + equal(()=>db.tbl.ProdutoDR.Grupo);
                db.param.Add(create(get(()=>db.tbl.ProdutoDR.Grupo), SqlDbType.Int, parameter.Classificacao.Grupo.Codigo));
            }

            if (parameter.Classificacao.Familia.Codigo.isNotZero()) {
                db.where += @" AND " + equal(()=>db.tbl.ProdutoDR.Familia);
                db.param.Add(create(get(()=>db.tbl.ProdutoDR.Familia), SqlDbType.Int, parameter.Classificacao.Familia.Codigo));
            }

            if (parameter.Classificacao.Marca.Ide.isNotEmpty()) {
                db.where += @" AND " + equal(()=>db.tbl.ProdutoDR.Marca);
                db.param.Add(create(get(()=>db.tbl.ProdutoDR.Marca), SqlDbType.UniqueIdentifier, parameter.Classificacao.Marca.Ide));
            }

            // The product is matched by its code as a VarChar, not by its id.
            if (parameter.Produto.getCodigo.isNotEmpty())
            {
                db.where += @" AND " + equal(()=>db.tbl.ProdutoDR.Codigo);
                db.param.Add(create(get(()=>db.tbl.ProdutoDR.Codigo), SqlDbType.VarChar, parameter.Produto.getCodigo));
            }

            // The employee filter matches the movement's Vendedor__Ide column.
            if (parameter.Funcionario.Ide.isNotEmpty()) 
            {
                db.where += @" AND " + equal(()=>db.tbl.MovimentoDR.Vendedor__Ide);
                db.param.Add(create(get(()=>db.tbl.MovimentoDR.Vendedor__Ide), SqlDbType.UniqueIdentifier, parameter.Funcionario.Ide));
            }

            // listJoinRelatorio runs the query; the SQL sets no ORDER BY, so any ordering comes
            // from the in-memory sorts below.
            var listResult = db.listJoinRelatorio();

            // The three supplier orderings all sort by supplier name and then date. They differ
            // only in the last tiebreak: the product's branch-default code, the line number, or
            // the product name. An OrderBy not listed here returns the rows in the order the query
            // produced them.
            if (parameter.OrderBy.Equals(RelEntradaParameter.ORDENACAO.POR_FORNECEDOR))
                listResult = listResult.OrderBy(i => i.Fornecedor.Nome).ThenBy(i=>i.Data).ThenBy(i=>i.Produto.getCodigo_PadraoFilial).ToList();
            else if (parameter.OrderBy.Equals(RelEntradaParameter.ORDENACAO.POR_FORNECEDOR_RECEBIMENTO))
                listResult = listResult.OrderBy(i => i.Fornecedor.Nome).ThenBy(i => i.Data).ThenBy(i => i.Movimento_Produto.Linha).ToList();
            else if (parameter.OrderBy.Equals(RelEntradaParameter.ORDENACAO.POR_FORNECEDOR_ORD_NOME_PRODUTO))
                listResult = listResult.OrderBy(i => i.Fornecedor.Nome).ThenBy(i => i.Data).ThenBy(i => i.Produto.Nome).ToList();
            else if (parameter.OrderBy.Equals(RelEntradaParameter.ORDENACAO.POR_DATA))
                listResult = listResult.OrderBy(i => i.Movimento.Data).ToList();
            else if(parameter.OrderBy.Equals(RelEntradaParameter.ORDENACAO.POR_DATA_EMISSAO))
                listResult = listResult.OrderBy(i => i.Movimento.Nota_Entrada_Emissao).ToList();
            else if (parameter.OrderBy.Equals(RelEntradaParameter.ORDENACAO.POR_FORNECEDOR_COD))
                listResult = listResult.OrderBy(i => i.Fornecedor.Codigo).ToList();

            return listResult;
        }

        /// <summary>
        /// Returns one summary row per entry movement: branch, sequence, invoice, supplier code,
        /// name and trade name, the three dates and the movement total. Lines are joined only so
        /// the line-type, line-status and product filters can apply. Grouping by every selected
        /// column collapses a movement's lines, so a movement with five matching lines yields one
        /// row whose total is the header's Total_Final, not a sum.
        /// </summary>
        public static List<RelEntradas> listResumido(RelEntradaParameter parameter)
        {
            RelEntradasDAL db = new RelEntradasDAL();

            // These columns must stay identical to the groupby list below; a column selected but
            // not grouped makes the query invalid.
            db.select = SqlField.get(() => db.tbl.MovimentoDR.Filial__Codigo) + @",
                           " + SqlField.get(() => db.tbl.MovimentoDR.Sequencia) + @", 
                           " + SqlField.get(() => db.tbl.MovimentoDR.Nota_Entrada) + @", 
                           " + SqlField.get(() => db.tbl.FornecedorDR.Codigo) + @", 
                           " + SqlField.get(() => db.tbl.FornecedorDR.Nome) + @", 
                           " + SqlField.get(() => db.tbl.FornecedorDR.Fantasia) + @", 
                           " + SqlField.get(() => db.tbl.MovimentoDR.Nota_Entrada_Emissao) + @", 
                           " + SqlField.get(() => db.tbl.MovimentoDR.NotaEntradaRecebimento) + @", 
                           " + SqlField.get(() => db.tbl.MovimentoDR.Data) + @", 
                           " + SqlField.get(() => db.tbl.MovimentoDR.Total_Final);

            // Only the joins the filters and columns need: lines (inner), product and supplier
            // (left).
            db.join = join(TIPO_JOIN.INNER, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.MovimentoDR.TABLE_ALIAS)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide)
                         + "\r\n                         " + join(TIPO_JOIN.LEFT, ((MovimentoCoreDR)db.tbl.MovimentoDR).Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () => db.tbl.MovimentoDR.Cli_ForDR.Ide)
                         + "\r\n                         ";

            // Unlike list, this also applies a status condition to the movement lines, so lines
            // excluded by that parameter do not contribute a movement to the summary.
            db.where = equal(() => db.tbl.MovimentoDR.Tipo) + @"  
                    AND " + equal(()=>db.tbl.MovimentoDR.Efetivado)
                    + @"
                    AND " + equal(()=>db.tbl.MovimentoDR.Desefetivado)
                    + @"
                    AND (" + inForString(()=>db.tbl.Movimento_ProdutoDR.Tipo, new List<string> { Movimento_Produto.TIPO.ENTRADA.toStringDescription() })
                   + @")
                    AND " + notEqual(() => db.tbl.MovimentoDR.Status)
                    + @"
                    AND " + notEqual(() => db.tbl.Movimento_ProdutoDR.Status);

            db.groupby = tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo) + @",
                            " + tableAndField(() => db.tbl.MovimentoDR.Sequencia) + @", 
                            " + tableAndField(() => db.tbl.MovimentoDR.Nota_Entrada) + @", 
                            " + tableAndField(() => db.tbl.FornecedorDR.Codigo) + @", 
                            " + tableAndField(() => db.tbl.FornecedorDR.Nome) + @", 
                            " + tableAndField(() => db.tbl.FornecedorDR.Fantasia) + @", 
                            " + tableAndField(() => db.tbl.MovimentoDR.Nota_Entrada_Emissao) + @", 
                            " + tableAndField(() => db.tbl.MovimentoDR.NotaEntradaRecebimento) + @", 
                            " + tableAndField(() => db.tbl.MovimentoDR.Data) + @", 
                            " + tableAndField(() => db.tbl.MovimentoDR.Total_Final);

            // The base parameters cover movement type, posted and reversed flags, and the two
            // status conditions; the optional filters below append their own.
            db.param = new List<SqlParameter>
            {
                create(get(()=>db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()),
                create(get(()=>db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                create(get(()=>db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                create(get(()=>db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.Todos.toInt()),
                create(get(()=>db.tbl.Movimento_ProdutoDR.Status), SqlDbType.Int, Registro.Status.Todos.toInt())
            };

            // Same optional branch, date, operation, supplier, sequence and classification filters
            // as list, added under the same zero or empty rules.
            if (parameter.ReportBase.Filial.Codigo.isNotZero())
            {
                db.where += " AND " + equal(() => db.tbl.MovimentoDR.Filial__Codigo);
                db.param.Add(create(get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo));
            }

            if (parameter.TipoData.Equals(TIPO_DATA.DATA_EMISSAO))
            {
                db.where += " AND (" + betweenOnlyDate(() => db.tbl.MovimentoDR.Nota_Entrada_Emissao, null, "dataIN", "dataFN") + ")";
                db.param.Add(create(SqlFilter.get(() => db.tbl.MovimentoDR.Nota_Entrada_Emissao, "dataIN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(create(SqlFilter.get(() => db.tbl.MovimentoDR.Nota_Entrada_Emissao, "dataFN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            }
            else if (parameter.TipoData.Equals(TIPO_DATA.DATA_MOVIMENTO))
            {
                db.where += " AND (" + betweenOnlyDate(() => db.tbl.MovimentoDR.Data, null, "dataIN", "dataFN") + ")";

                db.param.Add(create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "dataIN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "dataFN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            }
            else if (parameter.TipoData.Equals(TIPO_DATA.DATA_RECEBIMENTO))
            {
                db.where += " AND (" + betweenOnlyDate(() => db.tbl.MovimentoDR.NotaEntradaRecebimento, null, "dataIN", "dataFN") + ")";

                db.param.Add(create(SqlFilter.get(() => db.tbl.MovimentoDR.NotaEntradaRecebimento, "dataIN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(create(SqlFilter.get(() => db.tbl.MovimentoDR.NotaEntradaRecebimento, "dataFN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            }

            if (parameter.Operacao.Codigo.isNotZero())
            {
                db.where += " AND " + equal(() => db.tbl.MovimentoDR.Operacao__Codigo);
                db.param.Add(create(get(() => db.tbl.MovimentoDR.Operacao__Codigo), SqlDbType.Int, parameter.Operacao.Codigo));
            }

            if (parameter.Fornecedor.Ide.isNotEmpty())
            {
                db.where += " AND " + equal(() => db.tbl.MovimentoDR.Cli_For__Ide);
                db.param.Add(create(get(() => db.tbl.MovimentoDR.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Fornecedor.Ide));
            }

            if (parameter.Sequencia.isNotEmpty())
            {
                db.where += " AND " + equal(() => db.tbl.MovimentoDR.Sequencia);
                db.param.Add(create(get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, parameter.Sequencia.toInt()));
            }

            if (parameter.Classificacao.Classe.Codigo.isNotZero())
            {
                db.where += " AND " + equal(() => db.tbl.ProdutoDR.Classe);
                db.param.Add(create(get(() => db.tbl.ProdutoDR.Classe), SqlDbType.Int, parameter.Classificacao.Classe.Codigo));
            }

            if (parameter.Classificacao.Subclasse.Codigo.isNotZero())
            {
                db.where += " AND " + equal(() => db.tbl.ProdutoDR.Subclasse);
                db.param.Add(create(get(() => db.tbl.ProdutoDR.Subclasse), SqlDbType.Int, parameter.Classificacao.Subclasse.Codigo));
            }

            if (parameter.Classificacao.Grupo.Codigo.isNotZero())
            {
                db.where += " AND " + equal(() => db.tbl.ProdutoDR.Grupo);
                db.param.Add(create(get(() => db.tbl.ProdutoDR.Grupo), SqlDbType.Int, parameter.Classificacao.Grupo.Codigo));
            }

            if (parameter.Classificacao.Familia.Codigo.isNotZero())
            {
                db.where += " AND " + equal(() => db.tbl.ProdutoDR.Familia);
                db.param.Add(create(get(() => db.tbl.ProdutoDR.Familia), SqlDbType.Int, parameter.Classificacao.Familia.Codigo));
            }

            if (parameter.Classificacao.Marca.Ide.isNotEmpty())
            {
                db.where += " AND " + equal(() => db.tbl.ProdutoDR.Marca);
                db.param.Add(create(get(() => db.tbl.ProdutoDR.Marca), SqlDbType.UniqueIdentifier, parameter.Classificacao.Marca.Ide));
            }

            // Here the product is matched by id as a UniqueIdentifier, whereas list matches it by
            // code.
            if (parameter.Produto.Ide.isNotEmpty())
            {
                db.where += " AND " + equal(() => db.tbl.ProdutoDR.Ide);
                db.param.Add(create(get(() => db.tbl.ProdutoDR.Ide), SqlDbType.UniqueIdentifier, parameter.Produto.Ide));
            }

            // listEntreadaResumido runs the grouped query and maps the summary rows.
            var listResult = db.listEntreadaResumido();

            // The date orderings break ties by supplier trade name and then by sequence;
            // supplier-code ordering breaks ties by sequence. Any other OrderBy keeps the query's
            // row order.
            if (parameter.OrderBy.Equals(RelEntradaParameter.ORDENACAO.POR_DATA))
                listResult = listResult.OrderBy(i => i.Movimento.Data).ThenBy(i => i.Fornecedor.Fantasia).ThenBy(i => i.Movimento.Sequencia).ToList();
            else if (parameter.OrderBy.Equals(RelEntradaParameter.ORDENACAO.POR_DATA_EMISSAO))
                listResult = listResult.OrderBy(i => i.Movimento.Nota_Entrada_Emissao).ThenBy(i => i.Fornecedor.Fantasia).ThenBy(i => i.Movimento.Sequencia).ToList();
            else if (parameter.OrderBy.Equals(RelEntradaParameter.ORDENACAO.POR_FORNECEDOR_COD))
                listResult = listResult.OrderBy(i => i.Fornecedor.Codigo).ThenBy(i => i.Movimento.Sequencia).ToList();

            return listResult;
        }

        /// <summary>
        /// The purchase performance report (RelEntradaUI): per product, the posted purchases of the
        /// branch in the period (by entry, issue or receipt date; of the entry, supplier, product
        /// and classification chosen), with the product's posted sales at the branch in the same
        /// period and its stock there now; the products without sales only when asked; in the
        /// chosen order.
        /// </summary>
        public static List<RelDesempenhoDeCompras> listDesempenhoDeCompras(RelDesempenhoDeComprasParameter parameter)
        {
            // The local aliases below are captured by the field lambdas, which SqlField and
            // SqlFilter read to build column and parameter names.
            RelEntradasDAL db = new RelEntradasDAL();
            var mov = db.tbl.MovimentoDR;
            var mp = db.tbl.Movimento_ProdutoDR;
            var estoque = db.tbl.Estoque_AtualDR;
            // Chooses the date column that bounds the purchases: emission for EMISSAO, receipt for
            // RECEBIMENTO, and the movement date otherwise. The cast gives the conditional
            // expression a type so the lambda branches can convert to it. The sales subquery
            // always uses the movement date, whichever column is chosen here.
            var data = parameter.TipoDeData.Equals(RelDesempenhoDeComprasParameter.TIPO_DATA.EMISSAO) ? (System.Linq.Expressions.Expression<System.Func<int>>)(() => mov.Nota_Entrada_Emissao)
                : parameter.TipoDeData.Equals(RelDesempenhoDeComprasParameter.TIPO_DATA.RECEBIMENTO) ? () => mov.NotaEntradaRecebimento : () => mov.Data;
            // The product's sales: the sale lines of its posted sales of the branch in the period,
            // under the alias "Vnd".
            string venda(System.Linq.Expressions.Expression<System.Func<int>> campo) => $@"(SELECT COALESCE(SUM({tableAndField(campo, "Vnd")}), 0)
                FROM {mp.TABLE_ALIAS}Vnd {join(TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => mp.Movimento__Ide, () => mov.Ide, "", "Vnd", "Vnd")}
                WHERE {tableAndField(() => mp.Produto__Ide, "Vnd")} = {tableAndField(() => db.tbl.ProdutoDR.Ide)} AND {tableAndField(() => mov.Filial__Codigo, "Vnd")} = {tableAndField(() => mov.Filial__Codigo)}
                AND {betweenOnlyDate(() => mov.Data, "Vnd")} AND {equal(() => mov.Tipo_Operacao, "Vnd")} AND {equal(() => mov.Efetivado, "Vnd")} AND {equal(() => mov.Desefetivado, "Vnd")} AND {equal(() => mp.Tipo, "Vnd")})";
            // Per product, QtdeCompra and TotalCusto sum the grouped purchase lines, while the
            // sales and stock columns come from correlated subqueries keyed on the product and the
            // movement's branch; COALESCE turns a product with no matching rows into 0. For
            // example, purchases of 4 and 6 units and sales of 7 units in the period give
            // QtdeCompra 10 and QtdeVenda 7. These subqueries can reference the branch column
            // because it is in the group by.
            db.select = $@"{SqlField.get(() => db.tbl.ProdutoDR.Codigo)}, {SqlField.get(() => db.tbl.ProdutoDR.Nome)}, {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Ordenacao)},
                           SUM({tableAndField(() => mp.Qtde)}) AS {onlyAlias(() => db.tbl.QtdeCompra)}, SUM({tableAndField(() => mp.Valor_Final)}) AS {onlyAlias(() => db.tbl.TotalCusto)},
                           {venda(() => mp.Qtde)} AS {onlyAlias(() => db.tbl.QtdeVenda)}, {venda(() => mp.Valor_Final)} AS {onlyAlias(() => db.tbl.TotalVenda)},
                           (SELECT COALESCE(SUM({tableAndField(() => estoque.Qtde)}), 0) FROM {estoque.TABLE_ALIAS} WHERE {tableAndField(() => estoque.Produto__Ide)} = {tableAndField(() => db.tbl.ProdutoDR.Ide)}
                            AND {tableAndField(() => estoque.Filial)} = {tableAndField(() => mov.Filial__Codigo)} AND {notEqual(() => estoque.Status)}) AS {onlyAlias(() => db.tbl.Estoque_Atual)}";
            // Both joins are inner, so a purchase line whose product row does not exist is left
            // out.
            db.join = join(TIPO_JOIN.INNER, mp.TABLE_ALIAS, () => mp.Movimento__Ide, () => mov.Ide, mov.TABLE_ALIAS)
                      + join(TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => mp.Produto__Ide, () => db.tbl.ProdutoDR.Ide);
            // Unlike list, the branch condition is always applied here, with no check for a zero
            // code, and the purchase must also have the purchase operation type.
            db.where = $@"{equal(() => mov.Tipo)} AND {equal(() => mov.Tipo_Operacao)} AND {equal(() => mp.Tipo)} AND {equal(() => mov.Efetivado)} AND {equal(() => mov.Desefetivado)} AND {notEqual(() => mov.Status)}
                          AND {equal(() => mov.Filial__Codigo)} AND {betweenOnlyDate(data)}";
            // Outer conditions use the plain field names, and the sales subquery's use the Vnd
            // prefix, so the same fields carry different values without name clashes. Purchases
            // match ENTRADA lines of COMPRA operations, while sales match SAIDA lines of VENDA
            // operations. Both date ranges use the same start and end dates. Both status
            // conditions carry Registro.Status.Apagado.
            db.param = new List<SqlParameter>
            {
                create(SqlFilter.get(() => mov.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()),
                create(SqlFilter.get(() => mov.Tipo_Operacao), SqlDbType.VarChar, Operacao.TIPO.COMPRA.toStringDescription()),
                create(SqlFilter.get(() => mp.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.ENTRADA.toStringDescription()),
                create(SqlFilter.get(() => mov.Efetivado), SqlDbType.Bit, true),
                create(SqlFilter.get(() => mov.Desefetivado), SqlDbType.Bit, false),
                create(SqlFilter.get(() => mov.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                create(SqlFilter.get(() => mov.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                create(SqlFilter.get(data, "IN"), SqlDbType.Date, parameter.ReportBase.DateRange.StartDate),
                create(SqlFilter.get(data, "FN"), SqlDbType.Date, parameter.ReportBase.DateRange.EndDate),
                create(SqlFilter.get(() => mov.Data, "VndIN"), SqlDbType.Date, parameter.ReportBase.DateRange.StartDate),
                create(SqlFilter.get(() => mov.Data, "VndFN"), SqlDbType.Date, parameter.ReportBase.DateRange.EndDate),
                create(SqlFilter.get(() => mov.Tipo_Operacao, "Vnd"), SqlDbType.VarChar, Operacao.TIPO.VENDA.toStringDescription()),
                create(SqlFilter.get(() => mov.Efetivado, "Vnd"), SqlDbType.Bit, true),
                create(SqlFilter.get(() => mov.Desefetivado, "Vnd"), SqlDbType.Bit, false),
                create(SqlFilter.get(() => mp.Tipo, "Vnd"), SqlDbType.VarChar, Movimento_Produto.TIPO.SAIDA.toStringDescription()),
                create(SqlFilter.get(() => estoque.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            // RelFiltroProduto.where receives db.param, so this call must run after the parameter
            // list has been created; otherwise the list it gets would be the one replaced above.
            db.where += global::BLL.Reports.RelFiltroProduto.where(db.tbl.ProdutoDR, parameter.Classificacao, new Classificacao_Mercadologica(), db.param);
            // Sequencia is numeric here and tested with isNotZero, unlike the string sequence in
            // list and listResumido.
            if (parameter.Sequencia.isNotZero())
            {
                db.where += " AND " + equal(() => mov.Sequencia);
                db.param.Add(create(SqlFilter.get(() => mov.Sequencia), SqlDbType.Int, parameter.Sequencia));
            }
            if (parameter.Fornecedor.Ide.isNotEmpty())
            {
                db.where += " AND " + equal(() => mov.Cli_For__Ide);
                db.param.Add(create(SqlFilter.get(() => mov.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Fornecedor.Ide));
            }
            if (parameter.Produto.Ide.isNotEmpty())
            {
                db.where += " AND " + equal(() => db.tbl.ProdutoDR.Ide);
                db.param.Add(create(SqlFilter.get(() => db.tbl.ProdutoDR.Ide), SqlDbType.UniqueIdentifier, parameter.Produto.Ide));
            }
            // Grouping includes the product id, so two products that share a code or name stay in
            // separate rows, and it includes the branch column that the subqueries reference.
            db.groupby = $"{tableAndField(() => db.tbl.ProdutoDR.Ide)}, {tableAndField(() => db.tbl.ProdutoDR.Codigo)}, {tableAndField(() => db.tbl.ProdutoDR.Nome)}, {tableAndField(() => db.tbl.ProdutoDR.Codigo_Ordenacao)}, {tableAndField(() => mov.Filial__Codigo)}";
            // The SQL order by sort code is the starting order; the in-memory sort below reorders
            // by the chosen key.
            db.orderby = tableAndField(() => db.tbl.ProdutoDR.Codigo_Ordenacao);

            // Products with QtdeVenda of zero are dropped unless ShowProdutosSemSaidas is set; for
            // example, a product bought but never sold in the period appears only when that flag
            // is true.
            var lista = db.listJoinGroupOrderBy(db.tbl.buildIndexDesempenhoDeCompras, db.tbl.fillDesempenhoDeCompras).Where(i => parameter.ShowProdutosSemSaidas || i.QtdeVenda.isNotZero());
            // Maps each ordering choice to its sort key; Lucro is read from the mapped entity
            // rather than computed by the query. The keys are boxed as object, and an Ordem
            // missing from this map throws KeyNotFoundException at the lookup below.
            var ordem = new Dictionary<RelDesempenhoDeComprasParameter.ORDENACAO, System.Func<RelDesempenhoDeCompras, object>>
            {
                { RelDesempenhoDeComprasParameter.ORDENACAO.CODIGO, i => i.Produto.Codigo_Ordenacao }, { RelDesempenhoDeComprasParameter.ORDENACAO.LUCRO, i => i.Lucro },
                { RelDesempenhoDeComprasParameter.ORDENACAO.NOME, i => i.Produto.Nome }, { RelDesempenhoDeComprasParameter.ORDENACAO.QTDE_COMPRA, i => i.QtdeCompra },
                { RelDesempenhoDeComprasParameter.ORDENACAO.QTDE_VENDA, i => i.QtdeVenda }, { RelDesempenhoDeComprasParameter.ORDENACAO.QTDE_ESTOQUE, i => i.QtdeEstoque },
                { RelDesempenhoDeComprasParameter.ORDENACAO.TOTAL_CUSTO, i => i.TotalCusto }, { RelDesempenhoDeComprasParameter.ORDENACAO.TOTAL_VENDA, i => i.TotalVenda }
            };
            // OrderBy is a stable sort, so products with equal keys keep the sort-code order the
            // SQL returned.
            return lista.OrderBy(ordem[parameter.Ordem]).ToList();
        }
    }
}
