/*
 * Business rules and SQL queries for card-administrator installment ranges: each row ties an
 * administrator to an installment range and a fee, either for one branch or, with branch code 0,
 * for all branches. Rows are validated in memory against the administrator's list before being
 * added, then saved one by one, with insert or update chosen by whether the Ide already exists.
 * The query methods share one pattern: build a DAL object, set its where clause, parameters and
 * optional order, then call a list or get method. Every query except the existence check skips
 * rows whose Status is Excluido. The batch helpers run one query per list and then match the
 * results to each item in memory.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class AdministradoraCartaoParcelaBLL
    { 


        /// <summary>
        /// Checks a single row before it is written. A missing Ide or administrator throws a plain
        /// Exception, while fee errors throw ExceptionFP. Taxa must lie from zero to 99.99
        /// inclusive, so 99.99 passes and 100 fails; TaxaFixa has a lower bound but no upper one.
        /// The range check is handed to ParcelaRange.isValid.
        /// </summary>
        public static void isValid(AdministradoraCartaoParcela obj)
        {
            if (obj.Ide.isEmpty()) throw new Exception("Ide é obrigatório.");
            if (obj.AdministradoraCartao__Ide.isEmpty()) throw new Exception("Administradora inválida");
            obj.ParcelaRange.isValid("");

            if (obj.Taxa.isLessThanZero() || obj.Taxa > 99.99M)
                throw new ExceptionFP("Taxa inválida");

            if (obj.TaxaFixa.isLessThanZero())
                throw new ExceptionFP("Taxa fixa inválida");
        }

        /// <summary>
        /// Screens a row from an editing grid against the administrator's in-memory list; nothing
        /// is written to the database here. Any object that is not an AdministradoraCartaoParcela,
        /// null included, is ignored and raises no error. The overlap check runs before the range
        /// bounds are checked.
        /// </summary>
        public static void validAndInsert(AdministradoraCartao administradora, object row)
        {
            if (row == null || !(row is AdministradoraCartaoParcela)) return;
            var parcela = row as AdministradoraCartaoParcela;

            if (isParcelaJaAdicionada(administradora.Parcela, parcela))
                throw new ExceptionFP("Conflito nas parcelas adicionadas");

            if (parcela.ParcelaRange.StartInt.isLessThanEqualToZero())
                throw new ExceptionFP("Primeira parcela não pode ser menor ou igual a zero");

            if (parcela.ParcelaRange.EndInt.isLessThanEqualToZero())
                throw new ExceptionFP("Demais parcelas não podem ser menores ou iguais a zero");

            // Branch code 0 means the row applies to all branches and skips the lookup; any other
            // code must resolve to a branch with a name.
            if (parcela.Filial__Codigo.isNotZero() && FilialBLL.getForComponent(parcela.Filial__Codigo).Nome.isEmpty())
                throw new ExceptionFP("Não foi possível identificar a filial selecionada");

            // Only a row with no Ide is treated as new, so it is appended exactly once. It then
            // gets a fresh Guid and the administrator's Ide. A row that already has an Ide is an
            // edit of an item already in the list and is only validated.
            if (parcela.Ide.isEmpty())
            {
                administradora.Parcela.Add(parcela);
                parcela.Ide = parcela.Ide.genGuidIfEmpty();
                parcela.AdministradoraCartao__Ide = administradora.Ide;
            }

        }

        private static bool isParcelaJaAdicionada(List<AdministradoraCartaoParcela> parcelas, AdministradoraCartaoParcela parcelaEditada)
        {
            // Two ranges conflict when they share a branch and either endpoint of the edited range
            // falls inside an existing range, or the existing range starts inside the edited range.
            // The edited row itself is excluded by Ide, so editing in place is not a conflict. A new
            // range that fully encloses an existing one, such as 1 to 12 over 3 to 5, is caught by
            // the last test.
            return parcelas.Any(i => i.Ide.isNotEquals(parcelaEditada.Ide)
                                        && i.Filial__Codigo.Equals(parcelaEditada.Filial__Codigo)
                                        && (i.ParcelaRange.isBetween(parcelaEditada.ParcelaRange.StartInt) || i.ParcelaRange.isBetween(parcelaEditada.ParcelaRange.EndInt)
                                            || parcelaEditada.ParcelaRange.isBetween(i.ParcelaRange.StartInt)));

        }


        /// <summary>
        /// Looks up the Ide alone and ignores Status, so a row marked Excluido still counts as
        /// existing; save then updates it instead of inserting a duplicate key.
        /// </summary>
        public static bool valNotExists(AdministradoraCartaoParcela obj)
        {
            var db = new AdministradoraCartaoParcelaDAL();
            db.where = $@"({SqlFilter.equal(() => db.tbl.Ide)})";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
                    {
                     SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                    };
            return db.notExists();
        }

        /// <summary>
        /// The Guid must be generated before isValid runs, or the Ide check would throw for every
        /// new row. When the session is not the sync bridge, the row gets the current time in
        /// DataAlteracao and SaveWeb set to false. A sync-bridge session keeps the values it
        /// brought. Insert or update is then chosen with valNotExists.
        /// </summary>
        public static void save(AdministradoraCartaoParcela obj)
        {
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
           

            var db = new AdministradoraCartaoParcelaDAL();
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Returns the row with this Ide only if it is not marked Excluido.
        /// </summary>
        public static AdministradoraCartaoParcela get(Guid pk)
        {
            var db = new AdministradoraCartaoParcelaDAL();
            db.where = $@"({SqlFilter.equal(() => db.tbl.Ide)}) AND 
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
                    {
                     SqlDbParameter.create(SqlFilter.get(()                     => db.tbl.Ide),           System.Data.SqlDbType.UniqueIdentifier, pk),
                     SqlDbParameter.create(SqlFilter.get(()                     => db.tbl.Status),        System.Data.SqlDbType.Int,              Util.Enumerators.Registro.Status.Excluido.toInt()),

                    };
            return db.get();
        }

        /// <summary>
        /// Returns the administrator's non-deleted rows for the given branch plus the rows with
        /// branch 0, which apply to every branch.
        /// </summary>
        internal static List<AdministradoraCartaoParcela> listByFilial(Guid administradoraCartaoIde, int filial)
        {
            var db = new AdministradoraCartaoParcelaDAL();
            db.where = $@"{SqlFilter.inForInt(() => db.tbl.Filial__Codigo, new List<int>() { 0, filial })}
                      AND {SqlFilter.notEqual(() => db.tbl.Status)}
                      AND {SqlFilter.equal(()   => db.tbl.AdministradoraCartao__Ide)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),                                    System.Data.SqlDbType.Int,              Util.Enumerators.Registro.Status.Excluido.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartao__Ide),                 System.Data.SqlDbType.UniqueIdentifier, administradoraCartaoIde));
           
            return db.list();
        }
        /// <summary>
        /// Batch form of the method above. An empty list returns an empty result without a query,
        /// so the IN filter is never built with no values.
        /// </summary>
        internal static List<AdministradoraCartaoParcela> listByFilial(List<Guid> administradorasCartaoIde, int filial)
        {
            if (administradorasCartaoIde.isEmpty())
                return new List<AdministradoraCartaoParcela>();

            var db = new AdministradoraCartaoParcelaDAL();
            db.where = $@"{SqlFilter.inForInt(() => db.tbl.Filial__Codigo, new List<int>() { 0, filial })}
                      AND {SqlFilter.notEqual(() => db.tbl.Status)}
                      AND {SqlFilter.inForGuid(()   => db.tbl.AdministradoraCartao__Ide, administradorasCartaoIde)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()));

            return db.list();
        }

        /// <summary>
        /// Orders by branch and then by first installment, so rows for all branches (code 0) come
        /// first and each branch's ranges appear in installment order.
        /// </summary>
        public static List<AdministradoraCartaoParcela> listByAdministradora(Guid ideAdministradora)
        {
            var db = new AdministradoraCartaoParcelaDAL();
            db.where = $@"{SqlFilter.equal(() => db.tbl.AdministradoraCartao__Ide)} AND
                         ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
                    {
                     SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartao__Ide),    System.Data.SqlDbType.UniqueIdentifier,  ideAdministradora),
                     SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),                       System.Data.SqlDbType.Int,               Util.Enumerators.Registro.Status.Excluido.toInt()),

            };
            db.orderby = $@"{SqlOrderBy.ascending(() => db.tbl.Filial__Codigo)},
                            {SqlOrderBy.ascending(() => db.tbl.ParcelaDe)}";

            return db.listOrderBy();
        }

        /// <summary>
        /// Finds the range that contains one installment number. The rows must have ParcelaDe at or
        /// below the number and ParcelaAte at or above it. The number passes through atLeastOne
        /// before it is used as both bounds.
        /// </summary>
        public static AdministradoraCartaoParcela getByAdministradoraComParcela(Guid administradoraIde, int parcela, int filialCodigo)
        {
            parcela = parcela.atLeastOne();

            var db = new AdministradoraCartaoParcelaDAL();
            db.where = $@"{SqlFilter.inForInt(() => db.tbl.Filial__Codigo, new List<int>() { 0, filialCodigo })} AND 
                          {SqlFilter.equal(() => db.tbl.AdministradoraCartao__Ide)} AND 
                          ({SqlFilter.lessEqual(() => db.tbl.ParcelaDe)} AND {SqlFilter.greaterEqual(() => db.tbl.ParcelaAte)}) AND 
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
                    {
                     SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo),           System.Data.SqlDbType.Int,               (filialCodigo.isZero() ? Login.get.Filial.Codigo : filialCodigo)),
                     SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartao__Ide),System.Data.SqlDbType.UniqueIdentifier,  administradoraIde),
                     SqlDbParameter.create(SqlFilter.get(() => db.tbl.ParcelaDe),                System.Data.SqlDbType.Int,               parcela),
                     SqlDbParameter.create(SqlFilter.get(() => db.tbl.ParcelaAte),               System.Data.SqlDbType.Int,               parcela),
                     SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),                   System.Data.SqlDbType.Int,               Util.Enumerators.Registro.Status.Excluido.toInt()),

            };
            // When both a branch-specific row and a branch-0 row match, sorting by branch code in
            // descending order puts the nonzero code first, so the branch's own rate wins. For
            // example, with installment 3 and ranges 1 to 12 at branch 0 and 1 to 6 at branch 5,
            // the branch 5 row is returned.
            db.orderby = $@"{SqlOrderBy.descending(() => db.tbl.Filial__Codigo)}";

            return db.getOrderBy();
        }

        /// <summary>
        /// Fills each movement's administrator with its installment rows, using one query for the
        /// whole batch and the logged-in branch.
        /// </summary>
        internal static void setParcelasForMovimentoFinanceiro(List<Movimento_Financeiro> movimentosFinanceiro)
        {
            List<Guid> administradoras = movimentosFinanceiro.Select(i => i.AdministradoraCartao.Ide).ToList();
            var parcelas = listByFilial(administradoras, Login.get.Filial.Codigo);
      
            foreach (var movimentoFinanceiro in movimentosFinanceiro)
            {
                // A movement whose administrator already has rows loaded keeps them.
                if (movimentoFinanceiro.AdministradoraCartao.Parcela.isNotEmpty()) continue;

                // The branch test here checks the movement's own Filial, not the row's. A movement
                // whose Filial is neither 0 nor the logged-in branch therefore gets an empty list.
                movimentoFinanceiro.AdministradoraCartao.Parcela = parcelas.Where(i => i.AdministradoraCartao__Ide.Equals(movimentoFinanceiro.AdministradoraCartao.Ide)
                                                                                    && new int[] { 0, Login.get.Filial.Codigo }.Contains(movimentoFinanceiro.Filial)).ToList();
            }
        }

        /// <summary>
        /// Picks, for each account entry, the one installment row that matches its Parcela_Numero,
        /// using one query for all administrators in the batch.
        /// </summary>
        internal static void setParcelasForFinanceiroConta(List<Financeiro_Conta> financeiroConta)
        {
            List<Guid> administradoras = financeiroConta.Select(i => i.AdministradoraCartao.Ide).ToList();
            var parcelas = listByFilial(administradoras, Login.get.Filial.Codigo);

            foreach (var conta in financeiroConta)
            {
                // An entry whose selected row already has an Ide is left unchanged.
                if (conta.AdministradoraCartao.ParcelaSelecionada.Ide.isNotEmpty()) continue;

                // Among the rows of the entry's administrator whose range contains the installment
                // number, the highest branch code wins, so a branch-specific row beats branch 0.
                // Ties are broken by the larger end of the range. When nothing matches, a new
                // empty object is used, so ParcelaSelecionada is never left null.
                conta.AdministradoraCartao.ParcelaSelecionada = parcelas.Where(i => i.AdministradoraCartao__Ide.Equals(conta.AdministradoraCartao.Ide)
                                                                                  && i.ParcelaRange.isBetween(conta.Parcela_Numero))
                                                                        .OrderByDescending(i => i.Filial__Codigo)
                                                                        .ThenByDescending(i => i.ParcelaRange.EndInt).FirstOrDefault() ?? new AdministradoraCartaoParcela();
            }
        }

        /// <summary>
        /// Fetches rows by a list of Ides and drops deleted ones. An empty list returns an empty
        /// result without querying.
        /// </summary>
        public static List<AdministradoraCartaoParcela> listAdministradoraCartaoParcelaByIdes(List<Guid> ideListAdministradoraCartaoParcela)
        {
            if (ideListAdministradoraCartaoParcela.isEmpty())
                return new List<AdministradoraCartaoParcela>();

            var db = new AdministradoraCartaoParcelaDAL();
            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Ide, ideListAdministradoraCartaoParcela)} AND 
                            {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.VarChar, Util.Enumerators.Registro.Status.Excluido.toInt()),
            };

            return db.list();
        }

        /// <summary>
        /// Unlike the in-memory overlap check, this database check matches only an identical range.
        /// The other row must have the same branch and administrator, a different Ide and must not
        /// be deleted. For example, 1 to 6 conflicts with 1 to 6 but not with 2 to 6.
        /// </summary>
        public static bool verifyConflictParcelaByAdmCartao(AdministradoraCartaoParcela administradoraCartaoParcela)
        {
            var db = new AdministradoraCartaoParcelaDAL();
            db.where = $@"{SqlFilter.notEqual(() => db.tbl.Ide)} AND 
                          {SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND 
                          {SqlFilter.equal(() => db.tbl.AdministradoraCartao__Ide)} AND 
                          {SqlFilter.equal(() => db.tbl.ParcelaDe)} AND 
                          {SqlFilter.equal(() => db.tbl.ParcelaAte)} AND 
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
                    {
                     SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide),                           System.Data.SqlDbType.UniqueIdentifier,  administradoraCartaoParcela.Ide),
                     SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo),                System.Data.SqlDbType.Int,               administradoraCartaoParcela.Filial__Codigo),
                     SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartao__Ide),     System.Data.SqlDbType.UniqueIdentifier,  administradoraCartaoParcela.AdministradoraCartao__Ide),
                     SqlDbParameter.create(SqlFilter.get(() => db.tbl.ParcelaDe),                     System.Data.SqlDbType.Int,               administradoraCartaoParcela.ParcelaRange.StartInt),
                     SqlDbParameter.create(SqlFilter.get(() => db.tbl.ParcelaAte),                    System.Data.SqlDbType.Int,               administradoraCartaoParcela.ParcelaRange.EndInt),
                     SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),                        System.Data.SqlDbType.Int,               Util.Enumerators.Registro.Status.Excluido.toInt()),

            };

            return db.exists();
        }
    }
}
