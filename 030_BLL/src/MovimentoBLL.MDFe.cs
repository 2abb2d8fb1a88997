/*
 * Loads, lists and saves MDF-e movements and finds the sales an MDF-e can carry, all through the
 * DAL helpers that build SQL text and parameters. Both save methods run inside a transaction on
 * the shared DbHelper.instance: header first, then rows through saveMDFeLinhas, committing only
 * when every write succeeded. Reads filter by the logged-in branch from Login.get and exclude
 * records with status EXCLUIDO. The list sorting is fed by getCustomOrderByMDFe, which turns a
 * grid binding into a column name for listMDFe's orderBy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Data.SqlClient;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Collections;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Saves an MDF-e movement: its header (a new one takes the branch's next sequence) and
        /// every row of its trip (cities, routes, notes, drivers, ANTT data), in one transaction.
        /// </summary>
        public static Movimento saveMDFeTransaction(Movimento movimento)
        {
            try
            {
                // Header and rows share one transaction, so an exception in either leaves neither
                // written.
                DbHelper.instance.BeginTransaction();
                // A zero sequence marks a new movement and asks for the next sequence to be
                // generated; any other value keeps its number.
                saveOnlyMovimentoWithGenSeq(movimento, movimento.Sequencia.isZero());
                // Rows come after the header because each row is linked to movimento.Ide as it
                // stands once the header is saved.
                saveMDFeLinhas(movimento, movimento.MovMDFe);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                // The bare throw after the rollback rethrows the original exception with its stack
                // trace intact.
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Saves the header and the drivers of an MDF-e, as after its authorization or a driver's
        /// inclusion event marks them no longer pending.
        /// </summary>
        public static Movimento saveMDFeCondutoresTransaction(Movimento movimento)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                // Passing false never generates a sequence here, whatever Sequencia holds.
                saveOnlyMovimentoWithGenSeq(movimento, false);
                // Only the MDFeCondutor rows are written, so the movement's other trip rows are
                // left as stored.
                saveMDFeLinhas(movimento, movimento.MDFeCondutor);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The MDF-e movement with the rows of its trip, each with its loading and unloading cities
        /// and its document (the movement with its customer and NF-e).
        /// </summary>
        public static Movimento getMDFe(Guid ide)
        {
            // The header comes from get; its MovMDFe list is then replaced by the joined query
            // below.
            Movimento movimento = get(ide);
            var db = new MovimentoMDFeDAL();
            var rel = db.tbl.MovimentoRelacionadoDR;
            // These two relation names alias the loading and unloading city records, which are the
            // same kind of record, so their fields and joins stay distinct in one query.
            string carrega = SqlField.onlyField(() => db.tbl.CidadeCarregamentoDR), descarrega = SqlField.onlyField(() => db.tbl.CidadeDescarregamentoDR);
            string select = $"{db.tbl.allFields()}, {rel.allFields()}, {rel.Cli_ForDR.allFields()}, {rel.Cli_ForDR.CidadesDR.allFields()}, {rel.NFeDR.allFields()}, {db.tbl.CidadeCarregamentoDR.allFields(carrega)}, {db.tbl.CidadeDescarregamentoDR.allFields(descarrega)}";
            // Every join is LEFT, so a trip row lacking a related movement, customer, city or NF-e
            // is still returned with those parts empty; city joins match on the pair UF plus
            // Cidade.
            string join = $@"{SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, rel.TABLE_ALIAS, () => db.tbl.MovimentoRelacionado__Ide, () => rel.Ide, db.tbl.TABLE_ALIAS)}
                {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, rel.Cli_ForDR.TABLE_ALIAS, () => rel.Cli_For__Ide, () => rel.Cli_ForDR.Ide)}
                {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, rel.Cli_ForDR.CidadesDR.TABLE_ALIAS, new List<Expression<Func<int>>> { () => rel.Cli_ForDR.UF, () => rel.Cli_ForDR.Cidade }, new List<Expression<Func<int>>> { () => rel.Cli_ForDR.CidadesDR.UF, () => rel.Cli_ForDR.CidadesDR.Cidade })}
                {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, rel.NFeDR.TABLE_ALIAS, () => rel.NFe_Identificador, () => rel.NFeDR.Ide)}
                {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.CidadeCarregamentoDR.TABLE_ALIAS, new List<Expression<Func<int>>> { () => db.tbl.UFCarregamento, () => db.tbl.CidadeNomeCarregamento }, new List<Expression<Func<int>>> { () => db.tbl.CidadeCarregamentoDR.UF, () => db.tbl.CidadeCarregamentoDR.Cidade }, "", null, carrega)}
                {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.CidadeDescarregamentoDR.TABLE_ALIAS, new List<Expression<Func<int>>> { () => db.tbl.UFDescarregamento, () => db.tbl.CidadeNomeDescarregamento }, new List<Expression<Func<int>>> { () => db.tbl.CidadeDescarregamentoDR.UF, () => db.tbl.CidadeDescarregamentoDR.Cidade }, "", null, descarrega)}";
            // Only rows of this movement, leaving out rows whose status is EXCLUIDO.
            string where = SqlFilter.equal(() => db.tbl.Movimento__Ide) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            movimento.MovMDFe = db.listJoinMovimentos(select, join, where, new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            });
            return movimento;
        }

        /// <summary>Refuses to open, on the MDF-e screen, a movement that is not an MDF-e.</summary>
        public static void isValidCarregarMovimentoTipoMdfe(Movimento movimento)
        {
            // Tipo is stored as a one-character string, so the enum value is cast to char and
            // turned into a string before comparing.
            if (!movimento.Tipo.Equals(((char)Movimento.TIPO_MOVIMENTO.MDFE).ToString()))
                throw new ExceptionFP("A sequência informada não é uma MDF-e");
        }

        /// <summary>
        /// One page of the logged-in branch's MDF-e of the period (by emission date), with their
        /// vehicle and document, optionally within a note number range.
        /// </summary>
        public static List<Movimento> listMDFe(int skip, int take, DateTime dataIN, DateTime dataFN, int notaInicial, int notaFinal, string orderBy)
        {
            var db = new MovimentoDAL();
            db.select = $"{db.tbl.allFields()}, {db.tbl.VeiculoDR.allFields()}, {db.tbl.MDFeDR.allFields()}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.VeiculoDR.TABLE_ALIAS, () => db.tbl.Veiculo__Ide, () => db.tbl.VeiculoDR.Ide, db.tbl.TABLE_ALIAS) + " " +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MDFeDR.TABLE_ALIAS, () => db.tbl.MDFeIdentificador, () => db.tbl.MDFeDR.Ide);
            // Base filter: the logged-in branch, type MDFE and status other than EXCLUIDO; the
            // date and note filters below append with AND.
            db.where = SqlFilter.equal(() => db.tbl.Filial__Codigo) + " AND " + SqlFilter.equal(() => db.tbl.Tipo) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, ((char)Movimento.TIPO_MOVIMENTO.MDFE).ToString()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            };
            // The period is applied to the emission date.
            filterDatas(db, TipoData.Emissao, new DateRangeVr(dataIN, dataFN));
            // A bound of zero or less leaves that side open, e.g. notaInicial 0 and notaFinal 50
            // gives only Numero_Nota <= 50.
            if (notaInicial.isGreaterThanZero())
            {
                // The "IN" suffix is passed both to the filter and to the parameter's name so they
                // match, and the "FN" bound uses its own suffix on the same column.
                db.where += " AND " + SqlFilter.greaterEqual(() => db.tbl.MDFeDR.Numero_Nota, null, "IN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MDFeDR.Numero_Nota, null, "IN"), SqlDbType.Int, notaInicial));
            }
            if (notaFinal.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.lessEqual(() => db.tbl.MDFeDR.Numero_Nota, null, "FN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MDFeDR.Numero_Nota, null, "FN"), SqlDbType.Int, notaFinal));
            }
            // An empty orderBy falls back to newest date first; otherwise the caller's text is
            // used as given, e.g. from getCustomOrderByMDFe.
            db.orderby = orderBy.isEmpty() ? SqlOrderBy.descending(() => db.tbl.Data) : orderBy;
            db.skip = skip;
            db.take = take;
            // Skip and take select the page from the ordered result.
            var list = db.listJoinOrderByPagination(dr => db.tbl.buildIndexListMDFe(dr), db.tbl.fillJoinListMDFe);
            // The list's number column reads the document as the movement's NFe.
            list.ForEach(i => i.NFe = i.MDFe);
            return list;
        }

        /// <summary>The column of the MDF-e list that a grid column (by its binding) sorts on.</summary>
        public static string getCustomOrderByMDFe(string field)
        {
            DAL.DataRecords.MovimentoDR tbl = new DAL.DataRecords.MovimentoDR();
            // A binding such as "Veiculo.Placa" maps to the vehicle join column and
            // "MDFe.Numero_Nota" to the document number; anything else is prefixed, so "Data"
            // becomes "MovimentoCoreDR.Data".
            if (field.StartsWith("Veiculo.") && field.EndsWith("Placa")) return SqlField.tableAndField<Int32>(() => tbl.VeiculoDR.Placa);
            if (field.StartsWith("MDFe.") && field.EndsWith("Numero_Nota")) return SqlField.tableAndField<Int32>(() => tbl.MDFeDR.Numero_Nota);
            return "MovimentoCoreDR." + field;
        }

        /// <summary>
        /// The branch's sales that can be carried by an MDF-e: by date (of the kind given), and
        /// optionally by sequence, NF-e number range and vehicle plate.
        /// </summary>
        public static List<Movimento> listSearchMovByMDFe(int tipoData, DateTime dataIN, DateTime dataFN, int sequencia, int notaInicial, int notaFinal, string placa)
        {
            var db = new MovimentoDAL();
            db.select = db.tbl.allFieldsForJoinSearch();
            // Fields and joins come from the table's search helpers, built for the
            // TESOURARIA_DETALHADO treatment.
            db.join = db.tbl.joinForSearch(Movimento.TIPO_TRATAMENTO_MOVIMENTO.TESOURARIA_DETALHADO);
            db.where = SqlFilter.equal(() => db.tbl.Filial__Codigo) + " AND " + SqlFilter.equal(() => db.tbl.Tipo) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, ((char)Movimento.TIPO_MOVIMENTO.SAIDA).ToString()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            };
            // tipoData is cast to TipoData and chooses which date the range applies to.
            filterDatas(db, (TipoData)tipoData, new DateRangeVr(dataIN, dataFN));
            if (sequencia.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Sequencia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sequencia), SqlDbType.Int, sequencia));
            }
            if (notaInicial.isGreaterThanZero())
            {
                // The note range applies to the joined NF-e, addressed through aliasNFe, rather
                // than to an MDF-e document.
                db.where += " AND " + SqlFilter.greaterEqual(() => db.tbl.NFeDR.Numero_Nota, DAL.DataRecords.MovimentoDR.aliasNFe, "IN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Numero_Nota, DAL.DataRecords.MovimentoDR.aliasNFe, "IN"), SqlDbType.Int, notaInicial));
            }
            if (notaFinal.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.lessEqual(() => db.tbl.NFeDR.Numero_Nota, DAL.DataRecords.MovimentoDR.aliasNFe, "FN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Numero_Nota, DAL.DataRecords.MovimentoDR.aliasNFe, "FN"), SqlDbType.Int, notaFinal));
            }
            if (placa.isNotEmpty())
            {
                // The plate is matched through a subquery on Veiculo, trimmed and compared for
                // equality.
                db.where += " AND " + SqlField.tableAndField<int>(() => db.tbl.Veiculo__Ide) + " IN (SELECT Ide FROM Veiculo WHERE Placa = @PlacaMDFe)";
                db.param.Add(new SqlParameter("@PlacaMDFe", SqlDbType.VarChar) { Value = placa.Trim() });
            }
            // Oldest first, the reverse of listMDFe's default.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Data);
            return db.listJoinOrderBy(db.tbl.buildIndexJoinSearch, db.tbl.fillJoinSearch);
        }

        /// <summary>
        /// Gives each row with an empty Ide a new Guid and links it to the movement before saving;
        /// an empty list writes nothing, and a null list throws on the foreach.
        /// </summary>
        private static void saveMDFeLinhas(Movimento movimento, System.Collections.Generic.List<MovimentoMDFe> linhas)
        {
            var repository = new MovimentoMDFeDAL();
            foreach (MovimentoMDFe linha in linhas)
            {
                linha.Ide = linha.Ide.genGuidIfEmpty();
                linha.Movimento__Ide = movimento.Ide;
                repository.save(linha);
            }
        }
    }
}
