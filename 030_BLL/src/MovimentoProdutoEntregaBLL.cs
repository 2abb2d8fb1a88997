/*
 * Reads, validates and updates MovimentoProdutoEntrega rows tied to a Movimento and its
 * Movimento_Produto items, and turns selected rows into new Movimento records or stock contagens.
 * Each query builds its own MovimentoProdutoEntregaDAL by setting select, join, where and named
 * parameters, and every read query excludes rows whose Status is Excluido, because removal here
 * only marks Status. Grid edits (date and type, Localizacao and Obs, pendente, entregue) go
 * through targeted field updates that stamp DataAlteracao and set SaveWeb to false. The multi-step
 * operations open a DbHelper transaction around the movimento save or contagem plus the counter
 * updates, then roll back and rethrow on any exception.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using DAL.DataRecords;
using DALCore.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Enumerators;
using Entity.Parameter;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Entity.Models.View.MovimentoProdutoEntregaViewModels;
using Entity.Models.View.MovimentoProdutoViewModels;
using Entity.Models.View.ProdutoViewModel;
using MovimentoProdutoEncomendaEnumerators = Entity.Enumerators.MovimentoProdutoEncomendaEnumerators;
using MovimentoProdutoEntregaEnumerators = Entity.Enumerators.MovimentoProdutoEntregaEnumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    /// <summary>
    /// Holds no fields; every method creates its own MovimentoProdutoEntregaDAL or
    /// Movimento_ProdutoDAL, so calls share only the objects their callers pass in.
    /// </summary>
    public class MovimentoProdutoEntregaBLL
    {
        /// <summary>
        /// Throws ExceptionFP on the first failed check, in this order: Ide, MovimentoProduto__Ide,
        /// Produto__Ide, TipoEntrega equal to NaoDefinido, Qtde not above zero, default
        /// DataEntrega. The record itself is never changed. TipoEntrega is compared against the
        /// MovimentoProdutoEncomendaEnumerators value, while the grid edits further down use
        /// TipoEntregaProgramadaEnumerator.
        /// </summary>
        public static void isValid(MovimentoProdutoEntrega movimentoProdutoEntrega)
        {
            if (movimentoProdutoEntrega.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");

            if (movimentoProdutoEntrega.MovimentoProduto__Ide.isEmpty())
                throw new ExceptionFP("Registro precisa estar atrelado à um Item do Movimento");

            if (movimentoProdutoEntrega.Produto__Ide.isEmpty())
                throw new ExceptionFP("Registro precisa estar atrelado à um código de item");

            if (movimentoProdutoEntrega.TipoEntrega.Equals(MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator.NaoDefinido.toInt()))
                throw new ExceptionFP("Tipo entrega obrigatório");

            // A Qtde of exactly zero also fails, so a record cannot be saved for an item with zero
            // quantity.
            if (movimentoProdutoEntrega.Qtde.isLessThanEqualToZero())
                throw new ExceptionFP("Quantidade deve ser maior que zero");

            if (movimentoProdutoEntrega.DataEntrega.isDefaultDate())
                throw new ExceptionFP("Data entrega obrigatório");
        }

        /// <summary>
        /// Fills an empty Ide with a new Guid before validating, so the Ide check in isValid cannot
        /// fail on this path. The other checks can still throw, and then nothing is written. No
        /// transaction is opened here.
        /// </summary>
        public static void save(MovimentoProdutoEntrega movimentoProdutoEntrega)
        {
            movimentoProdutoEntrega.Ide = movimentoProdutoEntrega.Ide.genGuidIfEmpty();

            isValid(movimentoProdutoEntrega);

            // DataAlteracao is stamped only when the session is not the sync bridge. Otherwise,
            // whatever DataAlteracao the record already carries is saved unchanged.
            if (Login.get.isNotSyncBridge())
                movimentoProdutoEntrega.DataAlteracao = DateTime.Now;

            new MovimentoProdutoEntregaDAL()
                .save(movimentoProdutoEntrega);
        }

        /// <summary>
        /// Makes the stored set for a movimento match the given list. Stored records whose
        /// MovimentoProduto__Ide is absent from the list are marked Excluido, every record in the
        /// list is then saved, and finally the movimento's weights are recalculated. Example:
        /// stored records for items A and B, list holding A and C gives B's record excluded, then A
        /// and C saved. No transaction is opened here.
        /// </summary>
        public static void confirmarTela(Movimento movimento, List<MovimentoProdutoEntrega> movimentoProdutoEntregasParaSalvar)
        {
            var idesMovimentoProduto = movimentoProdutoEntregasParaSalvar
                .Select(i => i.MovimentoProduto__Ide).ToList();

            // Matching is by MovimentoProduto__Ide, not by record Ide. A stored record is
            // therefore kept whenever any record in the list points at the same item, even if its
            // own Ide is not in the list.
            var todasAsEntregaDoMovimento = list(movimento.Ide);

            var removerEntregas = todasAsEntregaDoMovimento
                .Where(i => !idesMovimentoProduto.Contains(i.MovimentoProduto__Ide)).Select(i => i.Ide).ToList();

            removerItensDoMovimento(removerEntregas);

            foreach (MovimentoProdutoEntrega movimentoProdutoEntrega in movimentoProdutoEntregasParaSalvar)
                save(movimentoProdutoEntrega);

            MovimentoBLL.updatePesoLiquidoBruto(movimento);
        }

        /// <summary>
        /// Soft-deletes by Ide: one UPDATE sets Status to Excluido and stamps DataAlteracao on
        /// every listed row. Rows are not physically removed here, which is why every read in this
        /// class filters Excluido out. An empty list returns before a DAL is built, so no UPDATE is
        /// issued at all.
        /// </summary>
        public static void removerItensDoMovimento(List<Guid> idesMovimentoProdutoEntrega)
        {
            if (idesMovimentoProdutoEntrega.isEmpty())
                return;

            var db = new MovimentoProdutoEntregaDAL();

            // db.field lists the SET columns. Their values come from the parameters added below,
            // named through SqlFilter.get for the same column.
            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.Status)},
                          {SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)}";

            db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            });

            // The ?? "" covers a null from inForGuidOnlyField; the list is already known to be
            // non-empty here.
            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, idesMovimentoProdutoEntrega) ?? "";

            db.updateField();
        }

        /// <summary>
        /// Returns the non-excluded records whose Movimento__Ide equals ideMovimento, with no ORDER
        /// BY applied. confirmarTela, fillForPrintMovimentoProdutoEntrega and
        /// toMovimentoProdutoEntrega use it as the stored state to compare against.
        /// </summary>
        public static List<MovimentoProdutoEntrega> list(Guid ideMovimento)
        {
            var db = new MovimentoProdutoEntregaDAL();

            db.where = $@"{SqlFilter.equal(() => db.tbl.Movimento__Ide)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, ideMovimento),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };

            return db.list();
        }

        /// <summary>
        /// Narrows to one product and grade inside the movimento and to TipoEntrega Venda or
        /// Disponibilidade_Estoque only. The earliest DataEntrega comes first. All three Guids must
        /// match exactly.
        /// </summary>
        public static List<MovimentoProdutoEntrega> listByExpedicaoInformarItem(Guid ideMovimento, Guid  ideProduto, Guid ideProdutoGrade)
        {
            var db = new MovimentoProdutoEntregaDAL();

            db.where = $@"{SqlFilter.equal(() => db.tbl.Movimento__Ide)} AND
                          {SqlFilter.equal(() => db.tbl.Produto__Ide)} AND
                          {SqlFilter.equal(() => db.tbl.ProdutoGrade__Ide)} AND
                          {SqlFilter.inForInt(() => db.tbl.TipoEntrega, new List<int> { MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator.Venda.toInt(), MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator.Disponibilidade_Estoque.toInt() })} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, ideMovimento),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, ideProduto),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide), System.Data.SqlDbType.UniqueIdentifier, ideProdutoGrade),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            // Ascending DataEntrega, read through listOrderBy because an ORDER BY is set on this
            // DAL.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.DataEntrega);

            return db.listOrderBy();
        }

        /// <summary>
        /// Same as list(Guid), plus a TipoEntrega IN filter built from tipoEntrega. The integers go
        /// into the filter text through inForInt, so only the movimento Ide and Status are passed
        /// as parameters.
        /// </summary>
        public static List<MovimentoProdutoEntrega> list(Guid ideMovimento, List<int> tipoEntrega)
        {
            var db = new MovimentoProdutoEntregaDAL();

            db.where = $@"{SqlFilter.equal(() => db.tbl.Movimento__Ide)} AND
                          {SqlFilter.inForInt(() => db.tbl.TipoEntrega, tipoEntrega)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, ideMovimento),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };

            return db.list();
        }

        /// <summary>
        /// Empty input returns a new empty list without querying. The Ides go into the IN filter
        /// through inForGuid. Status is the only parameter, added to the DAL's param list instead
        /// of replacing it.
        /// </summary>
        public static List<MovimentoProdutoEntrega> list(List<Guid> idesMovimentoProdutoEntrega)
        {
            if (idesMovimentoProdutoEntrega.isEmpty())
                return new List<MovimentoProdutoEntrega>();

            var db = new MovimentoProdutoEntregaDAL();

            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Ide, idesMovimentoProdutoEntrega)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()));

            return db.list();
        }

        /// <summary>
        /// Attaches a record to each entry/exit item of the movimento for printing, without saving
        /// anything. If the movimento has no stored records at all, the items are left untouched.
        /// Otherwise each item gets its first stored match by MovimentoProduto__Ide, or a fresh one
        /// from initializeByMovimentoProduto. Example: records exist only for item A, items A and
        /// B: A gets its stored record, B a newly initialized one.
        /// </summary>
        public static void fillForPrintMovimentoProdutoEntrega(Movimento movimento)
        {
            var movimentoProdutoEntregas = list(movimento.Ide);

            if (movimentoProdutoEntregas.isEmpty())
                return;

            foreach (Movimento_Produto item in movimento.ProdutosOnlyEntradaSaida)
            {
                MovimentoProdutoEntrega movimentoProdutoEntrega =
                    movimentoProdutoEntregas.FirstOrDefault(i => i.MovimentoProduto__Ide.Equals(item.Ide)) ??
                    MovimentoProdutoEntrega.initializeByMovimentoProduto(item);

                // Qtde is overwritten with the item's current Qtde, so the printed quantity
                // follows the item even if the stored record holds another value. QtdeSaldoFinal
                // is left as loaded, unlike in toMovimentoProdutoEntrega.
                movimentoProdutoEntrega.Qtde = item.Qtde;
                movimentoProdutoEntrega.setItem(item);
                item.MovimentoProdutoEntrega = movimentoProdutoEntrega;
            }
        }

        /// <summary>
        /// Builds the in-memory records for the movimento's current entry/exit items: stored
        /// records are reused where they exist, the rest are created, and each one is linked to its
        /// item. Nothing is persisted. Throws when the movimento has no Ide, because the stored
        /// records are looked up by it.
        /// </summary>
        public static List<MovimentoProdutoEntrega> toMovimentoProdutoEntrega(Movimento movimento)
        {
            if (movimento.Ide.isEmpty())
                throw new ExceptionFP("Grave o movimento antes");

            var movimentoProdutoEntregas = list(movimento.Ide);

            foreach (Movimento_Produto item in movimento.ProdutosOnlyEntradaSaida)
            {
                MovimentoProdutoEntrega movimentoProdutoEntrega =
                    movimentoProdutoEntregas.FirstOrDefault(i => i.MovimentoProduto__Ide.Equals(item.Ide)) ??
                    MovimentoProdutoEntrega.initializeByMovimentoProduto(item);

                // Qtde and QtdeSaldoFinal are both reset to the item's Qtde on every call, so a
                // QtdeSaldoFinal lowered earlier (for example by updateEntregaIncrementar) is
                // replaced in the returned object. Example: stored Qtde 10 and QtdeSaldoFinal 4,
                // item now 12, gives both as 12.
                movimentoProdutoEntrega.Qtde = movimentoProdutoEntrega.QtdeSaldoFinal = item.Qtde;
                movimentoProdutoEntrega.setItem(item);

                // Records loaded from the database are already in the list. A record with an empty
                // Ide gets a Guid here and is appended, so it is returned as well.
                if (movimentoProdutoEntrega.Ide.isEmpty())
                {
                    movimentoProdutoEntrega.Ide = Guid.NewGuid();
                    movimentoProdutoEntregas.Add(movimentoProdutoEntrega);
                }                

                item.MovimentoProdutoEntrega = movimentoProdutoEntrega;
            }

            // Drops stored records whose item is no longer on the movimento. Example: stored A and
            // B, items A and C gives a result of A and C.
            var idesMovimentoProduto = movimento.ProdutosOnlyEntradaSaida.Select(i => i.Ide).ToList();

            movimentoProdutoEntregas = movimentoProdutoEntregas.Where(i => idesMovimentoProduto.Contains(i.MovimentoProduto__Ide)).ToList();

            return movimentoProdutoEntregas;
        }

        /// <summary>
        /// Changes only the in-memory objects. A default dataEntrega leaves each date as it is, and
        /// the Selecione value leaves each TipoEntrega as it is, so either field can be changed
        /// alone. Passing both unset is allowed and changes nothing.
        /// </summary>
        public static void alterarEntrega(List<MovimentoProdutoEntrega> movimentoProdutoEntregas, DateTime dataEntrega, int tipoEntrega)
        {
            foreach (MovimentoProdutoEntrega movimentoProdutoEntrega in movimentoProdutoEntregas)
            {
                if (dataEntrega.isNotDefaultDate())
                    movimentoProdutoEntrega.DataEntrega = dataEntrega;

                if (tipoEntrega.isNotEquals(MovimentoProdutoEntregaEnumerators.TipoEntregaProgramadaEnumerator.Selecione.toInt()))
                    movimentoProdutoEntrega.TipoEntrega = tipoEntrega;
            }
        }

        /// <summary>
        /// Applies the same selective rule to the grid rows, then writes the chosen columns for all
        /// their Ides in one UPDATE. Throws before touching anything when neither a date nor a type
        /// was given. Example: a date and Selecione changes every row's DataEntrega, while
        /// TipoEntrega stays as it was, both in memory and in the table.
        /// </summary>
        public static void alterarEntregaAndSave(List<AdministrarEntregaProgramadaViewModel> movimentoProdutoEntregas, DateTime dataEntrega, int tipoEntrega)
        {
            if (dataEntrega.isDefaultDate() && tipoEntrega.Equals(MovimentoProdutoEntregaEnumerators.TipoEntregaProgramadaEnumerator.Selecione.toInt()))
                throw new ExceptionFP("Informe ao menos tipo ou data de entrega");

            foreach (AdministrarEntregaProgramadaViewModel movimentoProdutoEntrega in movimentoProdutoEntregas)
            {
                if (dataEntrega.isNotDefaultDate())
                    movimentoProdutoEntrega.DataEntrega = dataEntrega;

                if (tipoEntrega.isNotEquals(MovimentoProdutoEntregaEnumerators.TipoEntregaProgramadaEnumerator.Selecione.toInt()))
                    movimentoProdutoEntrega.TipoEntrega = tipoEntrega;
            }

            // The database write gets the same dataEntrega and tipoEntrega, and
            // updateDataAndTipoEntrega repeats the unset checks. The SET list therefore matches
            // what changed in memory.
            updateDataAndTipoEntrega(movimentoProdutoEntregas.Select(i => i.Ide).ToList(), dataEntrega, tipoEntrega);
        }

        /// <summary>
        /// For one product and grade, loads the non-excluded records with a positive QtdeSaldoFinal
        /// whose movimento belongs to one of the filiais in detalhes and is Efetivado and not
        /// Desefetivado. Each detalhe then gets the rows of its own filial. An empty detalhes list
        /// returns before any query.
        /// </summary>
        public static void fillEntregasForDetalheProduto(Produto produto, ProdutoGrade produtoGrade, List<Produto_Detalhes> detalhes)
        {
            if (detalhes.isEmpty())
                return;

            var db = new MovimentoProdutoEntregaDAL();
            // db.tbl.MovimentoDR.TABLE_ALIAS is read directly (outside a lambda) while the joins
            // are built, so MovimentoDR is assigned first to give those reads an object.
            db.tbl.MovimentoDR = new MovimentoDR();

            db.select = $@"{SqlField.get(() => db.tbl.MovimentoDR.Filial__Codigo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Data)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Sequencia)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Cli_ForDR.Nome)},
                           {SqlField.get(() => db.tbl.DataEntrega)},
                           {SqlField.get(() => db.tbl.QtdeSaldoFinal)}";

            // Movimento is a LEFT join, but the WHERE conditions on Filial__Codigo, Efetivado and
            // Desefetivado only pass when a movimento row was joined. Cli_For is an INNER join, so
            // rows whose movimento has no matching Cli_For are left out.
            db.join = $@"{SqlJoin.
                            join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.
                            join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoDR.Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () => db.tbl.MovimentoDR.Cli_ForDR.Ide)}";

            // QtdeSaldoFinal must be greater than the parameter 0, so rows with a zero or negative
            // balance are both excluded.
            db.where = $@"{SqlFilter.inForInt(() => db.tbl.MovimentoDR.Filial__Codigo, detalhes.Select(i => i.Codigo__Filial).ToList())} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND 
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)} AND
                          {SqlFilter.equal(() => db.tbl.Produto__Ide)} AND
                          {SqlFilter.equal(() => db.tbl.ProdutoGrade__Ide)} AND
                          {SqlFilter.greater(() => db.tbl.QtdeSaldoFinal)}";

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, produto.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide), System.Data.SqlDbType.UniqueIdentifier, produtoGrade.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.QtdeSaldoFinal), System.Data.SqlDbType.Decimal, 0)
            };


            // Rows are mapped through buildIndexForDetalheProduto and fillForDetalheProduto. The
            // split by filial happens in memory, so a detalhe whose filial has no rows gets an
            // empty list instead of keeping its previous value.
            List<DetalheProdutoEntregaProgramadaViewModel> entregas = db.listJoin(db.tbl.buildIndexForDetalheProduto, db.tbl.fillForDetalheProduto);

            foreach (Produto_Detalhes detalhe in detalhes)
                detalhe.EntregaProgramada = entregas.Where(i => i.Filial__Codigo.Equals(detalhe.Codigo__Filial)).ToList();
        }

        /// <summary>
        /// Builds the grid query for administering the records. The fixed filters are: not
        /// excluded, movimento Efetivado and not Desefetivado. Each optional filter from the
        /// parameter is appended to db.where together with its own parameter, and only when it is
        /// set. Rows are mapped by fillForAdminEntregas and returned in the DAL's order.
        /// </summary>
        public static List<AdministrarEntregaProgramadaViewModel> listForAdministrarEntrega(EntregaProgramadaAdministrarParameter parameter)
        {
            var db = new MovimentoProdutoEntregaDAL();
            // Movimento_ProdutoDR is reached through MovimentoDR, so the outer record is created
            // first and the inner one right after. Both are created before any expression below
            // reads through them.
            db.tbl.MovimentoDR = new MovimentoDR();
            db.tbl.MovimentoDR.Movimento_ProdutoDR = new Movimento_ProdutoDR();

            db.select = $@"{SqlField.get(() => db.tbl.Ide)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Ide)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo_Fabricante1)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo_Fabricante2)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo_EAN)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Nome)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Peso_Liquido)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Peso_Bruto)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Qtde_Decimal)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoGrade__Ide)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.CorDR.Codigo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.CorDR.Nome)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.TamanhoDR.Codigo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.TamanhoDR.Nome)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Filial__Codigo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Sequencia)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Data)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Efetivado_Data)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Cli_ForDR.Codigo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Cli_ForDR.Nome)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Cli_For__Ide)},
                           {SqlField.get(() => db.tbl.MovimentoProduto__Ide)},
                           {SqlField.get(() => db.tbl.Movimento__Ide)},
                           {SqlField.get(() => db.tbl.DataEntrega)},
                           {SqlField.get(() => db.tbl.TipoEntrega)},
                           {SqlField.get(() => db.tbl.Localizacao)},
                           {SqlField.get(() => db.tbl.AlteradoManual)},
                           {SqlField.get(() => db.tbl.Obs)},
                           {SqlField.get(() => db.tbl.Qtde)},
                           {SqlField.get(() => db.tbl.QtdeEntregue)},
                           {SqlField.get(() => db.tbl.QtdePendenteReservar)},
                           {SqlField.get(() => db.tbl.QtdeSaldoFinal)},
                           {SqlField.get(() => db.tbl.Movimento__Ide)},
                           {SqlField.get(() => db.tbl.MovimentoProduto__Ide)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Cli_ForDR.Cidade)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Cli_ForDR.Bairro)}";

            // Movimento, Movimento_Produto and Produto are INNER joins, so a record missing any of
            // them is dropped. Cli_For, ProdutoGrade, Cor and Tamanho are LEFT joins, so items
            // without a grade still appear. The grade join uses the record's own
            // ProdutoGrade__Ide, which trocarGradeTransaction rewrites.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.MovimentoDR.Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () => db.tbl.MovimentoDR.Cli_ForDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoDR.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoProduto__Ide, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.TABLE_ALIAS, () => db.tbl.Produto__Ide, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.Ide, () => db.tbl.ProdutoGrade__Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.CorDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.CorDR.Ide, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.Cor__Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.TamanhoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.TamanhoDR.Ide, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.Tamanho__Ide)}";

            db.where = $@"{SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND 
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)}";

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), System.Data.SqlDbType.Bit, false)
            };

            // TipoData picks exactly one date column: Efetivado_Data, the movimento Data, or the
            // record's DataEntrega. Any other value adds no date filter. The range runs from
            // StartDate.Date at midnight to EndDate.endOfDay(), so a one-day range covers that
            // whole day and any time on StartDate is ignored.
            if (parameter.TipoData.Equals(MovimentoProdutoEntregaEnumerators.TipoDataMovimentoProdutoEntregaEnumerator.Efetivacao.toInt()))
            {
                db.where += $@" AND {SqlFilter.between(() => db.tbl.MovimentoDR.Efetivado_Data)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data, SqlFilter.BETWEEN_INITIALIZE), System.Data.SqlDbType.DateTime, parameter.DateRangeFiltro.StartDate.Date));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data, SqlFilter.BETWEEN_END), System.Data.SqlDbType.DateTime, parameter.DateRangeFiltro.EndDate.endOfDay()));
            }
            else if (parameter.TipoData.Equals(MovimentoProdutoEntregaEnumerators.TipoDataMovimentoProdutoEntregaEnumerator.Geracao.toInt()))
            {
                db.where += $@" AND {SqlFilter.between(() => db.tbl.MovimentoDR.Data)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, SqlFilter.BETWEEN_INITIALIZE), System.Data.SqlDbType.DateTime, parameter.DateRangeFiltro.StartDate.Date));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, SqlFilter.BETWEEN_END), System.Data.SqlDbType.DateTime, parameter.DateRangeFiltro.EndDate.endOfDay()));
            }
            else if (parameter.TipoData.Equals(MovimentoProdutoEntregaEnumerators.TipoDataMovimentoProdutoEntregaEnumerator.Prevista.toInt()))
            {
                db.where += $@" AND {SqlFilter.between(() => db.tbl.DataEntrega)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataEntrega, SqlFilter.BETWEEN_INITIALIZE), System.Data.SqlDbType.DateTime, parameter.DateRangeFiltro.StartDate.Date));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataEntrega, SqlFilter.BETWEEN_END), System.Data.SqlDbType.DateTime, parameter.DateRangeFiltro.EndDate.endOfDay()));
            }

            // Zero means no filter for Sequencia and for the filial code below. An empty Guid
            // means no filter for cliente and produto.
            if (parameter.Sequencia.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), System.Data.SqlDbType.Int, parameter.Sequencia));
            }

            if (parameter.Filial.Codigo.isNotZero())
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), System.Data.SqlDbType.Int, parameter.Filial.Codigo));
            }

            if (parameter.Cliente.Ide.isNotEmpty())
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Cli_For__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Cli_For__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Cliente.Ide));
            }

            if (parameter.Produto.Ide.isNotEmpty())
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.Produto__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Produto.Ide));
            }

            // Uses not-equal rather than greater-than, so records with a negative QtdeSaldoFinal
            // still appear when zero balances are hidden.
            if (parameter.NaoBuscarSaldoFinalZero)
            {
                db.where += $@" AND {SqlFilter.notEqual(() => db.tbl.QtdeSaldoFinal)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.QtdeSaldoFinal), System.Data.SqlDbType.Decimal, 0));
            }

            var retorno = db.listJoin(db.tbl.buildIndexForAdminEntregas, db.tbl.fillForAdminEntregas);

            return retorno;
        }

        /// <summary>
        /// Writes to every listed Ide in one UPDATE. DataAlteracao (now) and SaveWeb (false) are
        /// always set. DataEntrega is set only when dataEntrega is not the default, and TipoEntrega
        /// only when tipoEntrega is not Selecione. Example: a default date and a real type gives
        /// SET DataAlteracao, SaveWeb, TipoEntrega. An empty list returns without writing.
        /// </summary>
        public static void updateDataAndTipoEntrega(List<Guid> idesParaAlterar, DateTime dataEntrega, int tipoEntrega)
        {
            if (idesParaAlterar.isEmpty())
                return;

            var db = new MovimentoProdutoEntregaDAL();

            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)},
                          {SqlFilter.equalOnlyField(() => db.tbl.SaveWeb)}";


            if (dataEntrega.isNotDefaultDate())
                db.field += $@", {SqlFilter.equalOnlyField(() => db.tbl.DataEntrega)}";

            if(tipoEntrega.isNotEquals(MovimentoProdutoEntregaEnumerators.TipoEntregaProgramadaEnumerator.Selecione.toInt()))
                db.field += $@", {SqlFilter.equalOnlyField(() => db.tbl.TipoEntrega)}";

            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, idesParaAlterar) ?? "";

            // All four parameters are supplied whatever the SET text holds. The optional columns
            // take effect only through the field text built above.
            db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataEntrega), System.Data.SqlDbType.DateTime, dataEntrega),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoEntrega), System.Data.SqlDbType.Int, tipoEntrega)
            });

            db.updateField();
        }

        /// <summary>
        /// Overwrites Localizacao and Obs of one row, found by Ide, with the view-model values as
        /// they stand, and stamps DataAlteracao and SaveWeb false. No validation runs first.
        /// </summary>
        public static void updateLocalizacaoObs(AdministrarEntregaProgramadaViewModel itemAlterado)
        {
            var db = new MovimentoProdutoEntregaDAL();

            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)},
                          {SqlFilter.equalOnlyField(() => db.tbl.SaveWeb)},
                          {SqlFilter.equalOnlyField(() => db.tbl.Localizacao)},
                          {SqlFilter.equalOnlyField(() => db.tbl.Obs)}";

            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, itemAlterado.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Localizacao), System.Data.SqlDbType.VarChar, itemAlterado.Localizacao),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Obs), System.Data.SqlDbType.VarChar, itemAlterado.Obs)
            });

            db.updateField();
        }

        /// <summary>
        /// Rejects a QtdePendenteReservar above QtdeSaldoFinal; an equal value is allowed. On
        /// rejection the view model is put back to oldValue before throwing, so the grid keeps the
        /// last accepted number. Example: saldo 5 and typed 7 resets the value and throws; typed 5
        /// is accepted.
        /// </summary>
        public static void isValidUpdateQtdePendente(AdministrarEntregaProgramadaViewModel item, decimal oldValue)
        {
            if (item.QtdePendenteReservar > item.QtdeSaldoFinal)
            {
                item.QtdePendenteReservar = oldValue;
                throw new ExceptionFP("Qtde pendente não pode ser maior que saldo final");
            }
        }

        /// <summary>
        /// Validation runs first, so an invalid value leaves both the view model flag and the table
        /// unchanged. Once it passes, AlteradoManual is set in memory and written as true together
        /// with the new QtdePendenteReservar, the DataAlteracao stamp and SaveWeb false.
        /// </summary>
        public static void updateQtdePendente(AdministrarEntregaProgramadaViewModel itemAlterado, decimal oldValue)
        {
            isValidUpdateQtdePendente(itemAlterado, oldValue);

            itemAlterado.AlteradoManual = true;

            var db = new MovimentoProdutoEntregaDAL();

            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)},
                          {SqlFilter.equalOnlyField(() => db.tbl.SaveWeb)},
                          {SqlFilter.equalOnlyField(() => db.tbl.QtdePendenteReservar)},
                          {SqlFilter.equalOnlyField(() => db.tbl.AlteradoManual)}";

            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, itemAlterado.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.AlteradoManual), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.QtdePendenteReservar), System.Data.SqlDbType.Decimal, itemAlterado.QtdePendenteReservar)
            });

            db.updateField();
        }

        /// <summary>
        /// Computes Qtde minus QtdeEntregue and rejects a negative result, restoring oldValue
        /// before throwing. Example: Qtde 10 with QtdeEntregue typed 12 gives −2, so the value is
        /// reset and ExceptionFP is thrown; typed 10 gives 0 and is accepted. The comparison uses
        /// Qtde, not the current QtdeSaldoFinal.
        /// </summary>
        public static void isValidUpdateQtdeEntregue(AdministrarEntregaProgramadaViewModel item, decimal oldValue)
        {
            decimal saldo = item.Qtde - item.QtdeEntregue;

            if (saldo.isLessThanZero())
            {
                item.QtdeEntregue = oldValue;
                throw new ExceptionFP("Qtde entregue não pode ser maior que saldo final");
            }
        }

        /// <summary>
        /// After validation, recalculeSaldoFinal updates QtdeSaldoFinal on the view model, and that
        /// value is written with QtdeEntregue. The stored balance therefore comes from the
        /// in-memory calculation, not from SQL. The order matters: recalculating before validating
        /// would leave a saldo computed from a rejected QtdeEntregue.
        /// </summary>
        public static void updateQtdeEntregue(AdministrarEntregaProgramadaViewModel itemAlterado, decimal oldValue)
        {
            isValidUpdateQtdeEntregue(itemAlterado, oldValue);

            itemAlterado.recalculeSaldoFinal();
            itemAlterado.AlteradoManual = true;

            var db = new MovimentoProdutoEntregaDAL();

            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)},
                          {SqlFilter.equalOnlyField(() => db.tbl.SaveWeb)},
                          {SqlFilter.equalOnlyField(() => db.tbl.QtdeEntregue)},
                          {SqlFilter.equalOnlyField(() => db.tbl.AlteradoManual)},
                          {SqlFilter.equalOnlyField(() => db.tbl.QtdeSaldoFinal)}";

            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, itemAlterado.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.AlteradoManual), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.QtdeEntregue), System.Data.SqlDbType.Decimal, itemAlterado.QtdeEntregue),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.QtdeSaldoFinal), System.Data.SqlDbType.Decimal, itemAlterado.QtdeSaldoFinal)
            });

            db.updateField();
        }

        /// <summary>
        /// Changes one row by Ide relative to its stored values without reading it first.
        /// QtdeEntregue goes through the appendEqualOnlyField SET form with entregaIncrementar.
        /// QtdeSaldoFinal either goes through the subtractEqualOnlyField form with the same amount
        /// or, when revertSaldo is set, is reset to the row's own Qtde column. DataAlteracao and
        /// SaveWeb are stamped as in the other updates.
        /// </summary>
        public static void updateEntregaIncrementar(Guid ide, decimal entregaIncrementar, bool revertSaldo = false)
        {
            var db = new MovimentoProdutoEntregaDAL();

            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)},
                          {SqlFilter.equalOnlyField(() => db.tbl.SaveWeb)},
                          {SqlFilter.appendEqualOnlyField(() => db.tbl.QtdeEntregue)}";

            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.QtdeEntregue), System.Data.SqlDbType.Decimal, entregaIncrementar)
            });

            // The revertSaldo branch writes a column-to-column assignment straight into the SET
            // text, so it needs no QtdeSaldoFinal parameter. The else branch adds the parameter
            // that the subtract form refers to.
            if (revertSaldo)
                db.field += $@", {SqlField.onlyField(() => db.tbl.QtdeSaldoFinal)} = {SqlField.onlyField(() => db.tbl.Qtde)}";
            else
            {
                db.field += $@", {SqlFilter.subtractEqualOnlyField(() => db.tbl.QtdeSaldoFinal)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.QtdeSaldoFinal),
                                                   System.Data.SqlDbType.Decimal,
                                                   entregaIncrementar));
            }
            
            db.updateField();
        }

        /// <summary>
        /// Same pattern as updateEntregaIncrementar for QtdePendenteReservar alone, through the
        /// append SET form; updatePendenteBaixar is the subtract counterpart.
        /// retornarItemParaEstoqueTransaction calls it inside its transaction.
        /// </summary>
        public static void updatePendenteIncrementar(Guid ide, decimal pendenteIncrementar)
        {
            var db = new MovimentoProdutoEntregaDAL();

            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)},
                          {SqlFilter.equalOnlyField(() => db.tbl.SaveWeb)},
                          {SqlFilter.appendEqualOnlyField(() => db.tbl.QtdePendenteReservar)}";

            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.QtdePendenteReservar), System.Data.SqlDbType.Decimal, pendenteIncrementar),
            });

            db.updateField();
        }

        /// <summary>
        /// Persists one grid row's current DataEntrega and TipoEntrega through the list version, so
        /// the same default-date and Selecione rules decide which columns are written.
        /// </summary>
        public static void updateDataAndTipoEntrega(AdministrarEntregaProgramadaViewModel itemAlterado)
            => updateDataAndTipoEntrega(new List<Guid> { itemAlterado.Ide }, itemAlterado.DataEntrega, itemAlterado.TipoEntrega);

        /// <summary>
        /// Creates an unsaved exit movimento for the item's client. The filial comes from the
        /// login, Cli_For is loaded by Cliente__Ide, and the operação and price table are the given
        /// ones. Transport, address, indicator, reference, commission and seller fields are copied
        /// from movimentoOriginal, and Sequencia is 0. The EnderecoEntrega and EnderecoCobranca
        /// nested initializers set Pessoa__Ide on the instances the Movimento already holds, using
        /// movimentoOriginal.Cli_For.Ide. Items, values and weights are added later by
        /// generateMovimentoTransaction.
        /// </summary>
        public static Movimento initializeMovimentoForEntrega(AdministrarEntregaProgramadaViewModel item, Operacao operacaoNovoMovimento, TabelaPreco tabelaPrecoVendaPadrao, Movimento movimentoOriginal)
        {
            var movimento = new Movimento
            {
                Filial = Login.get.copyFilial,
                Cli_For = Cli_ForBLL.get(item.Cliente__Ide, false),
                Operacao = operacaoNovoMovimento,
                Tipo_Operacao = operacaoNovoMovimento.Tipo,
                Tipo = Movimento.TIPO_MOVIMENTO.SAIDA.toString(),
                TabelaPreco = tabelaPrecoVendaPadrao,
                Observacao = movimentoOriginal.Observacao,
                Frete_Tipo = movimentoOriginal.Frete_Tipo,
                Transportadora_ID = movimentoOriginal.Transportadora_ID,
                TransportadoraCep = movimentoOriginal.TransportadoraCep,
                Transp_Bairro = movimentoOriginal.Transp_Bairro,
                Transp_Cidade = movimentoOriginal.Transp_Cidade,
                Transp_CNPJ = movimentoOriginal.Transp_CNPJ,
                Transp_Complemento = movimentoOriginal.Transp_Complemento,
                Transp_Endereco = movimentoOriginal.Transp_Endereco,
                Transp_Especie = movimentoOriginal.Transp_Especie,
                Transp_Fisica_Juridica = movimentoOriginal.Transp_Fisica_Juridica,
                Transp_IE = movimentoOriginal.Transp_IE,
                Transp_Marca = movimentoOriginal.Transp_Marca,
                Transp_Nome = movimentoOriginal.Transp_Nome,
                Transp_Numeracao = movimentoOriginal.Transp_Numeracao,
                Transp_RNTC = movimentoOriginal.Transp_RNTC,
                Transp_Numero = movimentoOriginal.Transp_Numero,
                Transp_Placa = movimentoOriginal.Transp_Placa,
                Transp_Placa_UF = movimentoOriginal.Transp_Placa_UF,
                Transp_Por = movimentoOriginal.Transp_Por,
                Transp_Qtde = movimentoOriginal.Transp_Qtde,
                Transp_Tipo_IE = movimentoOriginal.Transp_Tipo_IE,
                Transp_UF = movimentoOriginal.Transp_UF,
                EntregaEndereco__Ide = movimentoOriginal.EntregaEndereco__Ide,
                EnderecoEntrega = { Pessoa__Ide = movimentoOriginal.Cli_For.Ide },
                PessoaContatoRecebedor__Ide = movimentoOriginal.PessoaContatoRecebedor__Ide,
                CobrancaEndereco__Ide = movimentoOriginal.CobrancaEndereco__Ide,
                EnderecoCobranca = { Pessoa__Ide = movimentoOriginal.Cli_For.Ide },
                Data_Saida = movimentoOriginal.Data_Saida,
                IndicadorConsumidorFinal = movimentoOriginal.IndicadorConsumidorFinal,
                IndicadorPresenca = movimentoOriginal.IndicadorPresenca,
                Ref_Interna = movimentoOriginal.Ref_Interna,
                xNEmp = movimentoOriginal.xNEmp,
                xPed = movimentoOriginal.xPed,
                xCont = movimentoOriginal.xCont,
                ClienteComissionado1__Ide = movimentoOriginal.ClienteComissionado1__Ide,
                ClienteComissionado2__Ide = movimentoOriginal.ClienteComissionado2__Ide,
                Vendedor__Ide = movimentoOriginal.Vendedor__Ide,
                Vendedor__Codigo = movimentoOriginal.Vendedor__Codigo,
                Vendedor2__Ide = movimentoOriginal.Vendedor2__Ide,
                Sequencia = 0
            };

            return movimento;
        }

        /// <summary>
        /// Checks, in order: at least one row, a default price table with an Ide, and that no
        /// stored QtdeSaldoFinal in entregas would go negative after subtracting the matching row's
        /// QtdeMovimentar text converted to decimal. Example: stored saldo 3 with QtdeMovimentar
        /// "5" gives −2 and throws, naming that row's product code, client code and sequence. The
        /// saldo is the database value, not the grid's.
        /// </summary>
        public static void isValidGenerateMovimento(List<AdministrarEntregaProgramadaViewModel> itensParaGerarMovimento, TabelaPreco tabelaPrecoVendaPadrao, List<MovimentoProdutoEntregaSaldoFinalViewModel> entregas)
        {
            if (itensParaGerarMovimento.isEmpty())
                throw new ExceptionFP("Precisa de ao menos um item com qtde na coluna Movimentar");

            if (tabelaPrecoVendaPadrao.Ide.isEmpty())
                throw new ExceptionFP("Tabela padrão para vendas é obrigatória");

            if (entregas.Any(i => (i.QtdeSaldoFinal-itensParaGerarMovimento.FirstOrDefault(j => j.Ide.Equals(i.Ide)).QtdeMovimentar.toDecimal()).isLessThanZero()))
            {
                // The first failing entrega is searched again to find its grid row for the
                // message. If no row is found, an empty view model supplies the message fields.
                AdministrarEntregaProgramadaViewModel entregaComErro =
                    itensParaGerarMovimento.FirstOrDefault(i => i.Ide ==
                    entregas.FirstOrDefault(j => (j.QtdeSaldoFinal - itensParaGerarMovimento.FirstOrDefault(k => k.Ide.Equals(j.Ide)).QtdeMovimentar.toDecimal())
                        .isLessThanZero())
                    .Ide) ?? new AdministrarEntregaProgramadaViewModel();

                throw new ExceptionFP($"Movimentação maior que o saldo final: Item {entregaComErro.Produto.Produto__CodigoPadraoFilial} - cliente {entregaComErro.Cliente__Codigo} - sequência {entregaComErro.Sequencia}");
            }
        }

        /// <summary>
        /// Loads the product by Ide and sets SelectedGrade only when the row carries a grade Ide.
        /// Otherwise SelectedGrade stays as ProdutoBLL.get left it.
        /// </summary>
        public static Produto getProdutoComGrade(AdministrarEntregaProgramadaViewModel item)
        {
            Produto produto = ProdutoBLL.get(item.Produto.Ide);

            if (item.Produto.ProdutoGrade__Ide.isNotEmpty())
                produto.SelectedGrade = ProdutoGradeBLL.get(item.Produto.ProdutoGrade__Ide);

            return produto;
        }

        /// <summary>
        /// Turns the selected grid rows into saved exit movimentos, one per client, and records the
        /// moved quantity on each row. Phase one builds every movimento in memory: each copies its
        /// header from that client's latest original movimento, and each row adds one item whose
        /// values come from its original Movimento_Produto, scaled to QtdeMovimentar. Phase two
        /// saves each movimento in its own transaction, together with the row counter updates and
        /// the row-to-item links. A failure rolls back only the current client's transaction;
        /// movimentos committed before it stay.
        /// </summary>
        public static List<Movimento> generateMovimentoTransaction(List<AdministrarEntregaProgramadaViewModel> itensParaGerarMovimento, Operacao operacaoNovoMovimento)
        {
            TabelaPreco tabelaPrecoVendaPadrao = TabelaPrecoBLL.get(Login.get.TabelaPrecoConfig.TabelaPadraoVenda);

            // Saldo is reread from the database for the selected Ides, so validation works on
            // stored values rather than on what the grid shows.
            var entregas = listEntregasWithSaldoFinal(itensParaGerarMovimento.Select(i => i.Ide).ToList());

            isValidGenerateMovimento(itensParaGerarMovimento, tabelaPrecoVendaPadrao, entregas);

            var movimentos = new List<Movimento>();
            var relacionamentos = new List<Financeiro_Caixa_Link>();

            // The original movimentos and the value snapshot of their items are each loaded once.
            // The loop below then reads them from memory, apart from the product and client
            // lookups.
            var movimentosOriginal = MovimentoBLL
                .listMovimentoByIdes(itensParaGerarMovimento.Select(i => i.Movimento__Ide).ToList());

            var movimentoProdutoComValorFrete = listMovimentosProdutoComValorFrete(itensParaGerarMovimento.Select(i => i.MovimentoProduto__Ide).ToList());

            //FOR PARA GERAR MOVIMENTO
            foreach (AdministrarEntregaProgramadaViewModel item in itensParaGerarMovimento.OrderBy(i => i.Cliente__Ide))
            {
                // Rows are visited in Cliente__Ide order, so each client's rows are handled one
                // after another.
                Entity.CommonVr.setSplashScreenState($"Gerando movimento do cliente {item.Cliente__Codigo} para o item {item.Produto.Produto__CodigoPadraoFilial}");

                // Reuses the movimento already built for this client, so only a client's first row
                // initializes one. The header source is that client's original with the latest
                // Efetivado_Data, ties broken by the highest Sequencia; if none matches, an empty
                // Movimento is passed. Example: originals with sequence 10 and 12, effective at
                // the same moment, gives 12 as the source.
                Movimento movimento = movimentos.FirstOrDefault(i => i.Cli_For__Ide.Equals(item.Cliente__Ide)) ??
                                      initializeMovimentoForEntrega(item, operacaoNovoMovimento, tabelaPrecoVendaPadrao, 
                                      movimentosOriginal.Where(i => i.CliFor__Ide.Equals(item.Cliente__Ide))
                                                        .OrderByDescending(i => i.Efetivado_Data)
                                                        .ThenByDescending(i => i.Sequencia)
                                                        .FirstOrDefault() ?? new Movimento());

                Produto produto = getProdutoComGrade(item);

                // A row whose MovimentoProduto__Ide has no snapshot falls back to an empty view
                // model, and its calc methods then work on that empty object.
                MovimentoProdutoComValorFreteViewModel valorFrete = 
                    movimentoProdutoComValorFrete.FirstOrDefault(i => i.MovimentoProduto__Ide.Equals(item.MovimentoProduto__Ide)) ??
                    new MovimentoProdutoComValorFreteViewModel();

                // Each calc...Unitario result is passed through
                // calcularValorBaseadoNaQtdeMovimentada with this row's QtdeMovimentar.
                // Valor_Outro accumulates on the movimento across all of the client's rows.
                movimento.Valor_Outro = movimento.Valor_Outro + item.calcularValorBaseadoNaQtdeMovimentada(valorFrete.calcValorOutroUnitario());

                // Adds the item with QtdeMovimentar as quantity, the snapshot's ValorUnitario as
                // price, and the scaled desconto and outro values. The positional flags and
                // defaults are passed as they stand.
                Movimento_Produto mp = MovimentoBLL.addItemForSaida(
                    movimento, produto, movimento.Vendedor, item.QtdeMovimentar.toDecimal(),
                    movimento.TabelaPreco, Entity.Enumerators.MovimentoProdutoEnumerators.ComportamentoNovoItemEnumerator.SaidaEstoque.toString(), 
                    item.calcularValorBaseadoNaQtdeMovimentada(valorFrete.calcValorDescontoUnitario()), 
                    true, false, false, valorFrete.ValorUnitario, Movimento_Produto.TIPO.Saida, null, "", false, 0, 
                    null, true, false, false, false, false, null, 
                    item.calcularValorBaseadoNaQtdeMovimentada(valorFrete.calcValorOutroUnitario()));
                
                // The link between the grid row Ide and the new item Ide exists only in memory
                // here. It is saved later, inside the client's transaction, found by Ide_Pai equal
                // to the row Ide.
                relacionamentos.Add(Financeiro_Caixa_Link.createRelacionamentoEntrega(item.Ide, mp.Ide));

                // These assignments come after addItemForSaida, so they replace what it set on the
                // item with the scaled snapshot values. calcularTotais below then recomputes the
                // item's totals from them.
                mp.FormaPagamentoDesconto = item.calcularValorBaseadoNaQtdeMovimentada(valorFrete.calcFormaPagamentoDescontoUnitario());
                mp.FormaPagamentoJuros = item.calcularValorBaseadoNaQtdeMovimentada(valorFrete.calcFormaPagamentoJurosUnitario());
                mp.Valor_Promocao = item.calcularValorBaseadoNaQtdeMovimentada(valorFrete.calcDescontoPromocaoUnitario());
                mp.Valor_Seguro= item.calcularValorBaseadoNaQtdeMovimentada(valorFrete.calcValorSeguroUnitario());
                mp.Valor_Total = item.calcularValorBaseadoNaQtdeMovimentada(valorFrete.calcValorTotalUnitario());
                mp.Valor_Final = item.calcularValorBaseadoNaQtdeMovimentada(valorFrete.calcValorFinalUnitario()); 
                mp.Valor_Frete = item.calcularValorBaseadoNaQtdeMovimentada(valorFrete.calcValorFreteUnitario());
                // Frete and both weights accumulate on the movimento row by row. The weights are
                // scaled from the grid row's PesoLiquido and PesoBruto, with the extra false
                // argument passed to the scaling call.
                movimento.Valor_Frete  += item.calcularValorBaseadoNaQtdeMovimentada(valorFrete.calcValorFreteUnitario());
                movimento.Peso_Liquido  += item.calcularValorBaseadoNaQtdeMovimentada(item.PesoLiquido, false);
                movimento.Peso_Bruto += item.calcularValorBaseadoNaQtdeMovimentada(item.PesoBruto, false);

                new Movimento_ProdutoBLL().calcularTotais(movimento, mp, false);

                // Adds the movimento only on the client's first row; later rows found it through
                // the lookup above.
                if (!movimentos.Any(i=> i.CliFor__Ide.Equals(item.Cliente__Ide)))
                    movimentos.Add(movimento);
            }


            foreach (Movimento movimento in movimentos)
            {
                // Frete spreading, line recalculation and totals run once per movimento, after all
                // its items are in, so they include every row of the client.
                MovimentoBLL.calcFreteItens(movimento, true);
                movimento.recalculeLinhas_Produtos();
                movimento.calcTotais();
                
                // The clone is taken before the transaction so that QtdeEntregue and
                // QtdeSaldoFinal, which setEntregue changes in memory, can be restored on failure.
                // Restoring by index relies on the clone keeping the list order.
                var itensParaGerarMovimentoBackup = itensParaGerarMovimento.deepCloneByExpressionTree();

                try
                {
                    DbHelper.instance.BeginTransaction();

                    MovimentoBLL.save(movimento, true, false, true, permitirEstoqueNegativo: true);

                    // Only the rows of this movimento's client are updated here, so each
                    // transaction covers its own rows and their links.
                    foreach (AdministrarEntregaProgramadaViewModel entrega in itensParaGerarMovimento
                        .Where(i => i.Cliente__Ide.Equals(movimento.CliFor__Ide)))
                    {
                        Entity.CommonVr.setSplashScreenState($"Ajustando movimentação da entrega {entrega.Ide}");

                        // The stored counters change by QtdeMovimentar, and setEntregue then
                        // mirrors that change on the grid row.
                        updateEntregaIncrementar(entrega.Ide, entrega.QtdeMovimentar.toDecimal());

                        entrega.setEntregue();

                        Financeiro_Caixa_LinkBLL.save(relacionamentos.FirstOrDefault(i => i.Ide_Pai.Equals(entrega.Ide)));
                    }

                    DbHelper.instance.Commit();
                }
                catch
                {
                    // After Rollback, every row gets back QtdeEntregue and QtdeSaldoFinal from the
                    // backup taken before this client's transaction, and the exception is rethrown
                    // to the caller.
                    DbHelper.instance.Rollback();
                    for (int i = 0; i < itensParaGerarMovimentoBackup.Count; i++)
                    {
                        itensParaGerarMovimento[i].QtdeEntregue = itensParaGerarMovimentoBackup[i].QtdeEntregue;
                        itensParaGerarMovimento[i].QtdeSaldoFinal = itensParaGerarMovimentoBackup[i].QtdeSaldoFinal;
                    }
                    throw;
                }
            }

            return movimentos;
        }

        /// <summary>
        /// Returns only Ide and QtdeSaldoFinal of the given non-excluded records for the saldo
        /// check. An empty list returns without querying, and excluded or missing Ides are simply
        /// absent from the result.
        /// </summary>
        public static List<MovimentoProdutoEntregaSaldoFinalViewModel> listEntregasWithSaldoFinal(List<Guid> idesEntregas)
        {
            if (idesEntregas.isEmpty())
                return new List<MovimentoProdutoEntregaSaldoFinalViewModel>();

            var db = new MovimentoProdutoEntregaDAL();
            db.select = $@"{SqlField.get(() => db.tbl.Ide)},
                           {SqlField.get(() => db.tbl.QtdeSaldoFinal)}";

            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Ide, idesEntregas)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            return db.list(db.tbl.buildIndexForCalculoSaldoFinal, db.tbl.fillForCalculoSaldoFinal);
        }

        /// <summary>
        /// Points every selected movimento at the Romaneio of primeiroMovimentoAssociado: one
        /// database update covers all the Ides, then each object receives its own deep copy, so
        /// later edits to one movimento's Romaneio do not reach the others.
        /// </summary>
        public static void associarRomaneioMovimentoGerado(List<Movimento> movimentosSelecionados, Movimento primeiroMovimentoAssociado)
        {
            MovimentoBLL.updateRomaneioAssociado(movimentosSelecionados.Select(i => i.Ide).ToList(), primeiroMovimentoAssociado.Romaneio.Ide);

            foreach (Movimento movimento in movimentosSelecionados)
                movimento.Romaneio = primeiroMovimentoAssociado.Romaneio.deepCloneByExpressionTree(); //não dar NEW pq pode perder informação
        }

        #region fillPreenchimentos

        /// <summary>
        /// Loads all referenced romaneios in one call and gives each movimento its match, or a new
        /// Romaneio when its Ide was not found. Movimentos without a Romaneio__Ide keep their
        /// current Romaneio, and so do all movimentos when nothing was loaded.
        /// </summary>
        public static void fillRomaneios(List<Movimento> movimentos)
        {
            List<Romaneio> romaneios = RomaneioBLL.list(
                                            movimentos.Where(i => i.Romaneio__Ide.isNotEmpty())
                                                      .Select(i => i.Romaneio__Ide).ToList());

            if (romaneios.isNotEmpty())
            {
                foreach (Movimento movimento in movimentos.Where(i => i.Romaneio__Ide.isNotEmpty()))
                {
                    movimento.Romaneio = romaneios.FirstOrDefault(i => i.Ide.Equals(movimento.Romaneio__Ide)) ?? new Romaneio();
                }
            }
        }

        #endregion

        /// <summary>
        /// Puts each row's QtdeMovimentar back into stock through an entrada contagem and raises
        /// QtdePendenteReservar by the same amount. Every row must satisfy QtdeSaldoFinal ≥
        /// QtdeMovimentar + QtdePendenteReservar. Example: saldo 10, pendente 7 and movimentar 4
        /// gives −1 and throws for the first such row; movimentar 3 gives 0 and is allowed.
        /// </summary>
        public static void retornarItemParaEstoqueTransaction(List<AdministrarEntregaProgramadaViewModel> itensMovimentar)
        {
            if (itensMovimentar.isEmpty())
                throw new ExceptionFP("Informe a qtde na coluna Movimentar");

            if (itensMovimentar.Any(i => (i.QtdeSaldoFinal- (i.QtdeMovimentar.toDecimal() + i.QtdePendenteReservar.toDecimal(",", ".")))
                                          .isLessThanZero()))
            {
                AdministrarEntregaProgramadaViewModel entregaComErro =
                    itensMovimentar.FirstOrDefault(i => (i.QtdeSaldoFinal - (i.QtdeMovimentar.toDecimal() + i.QtdePendenteReservar.toDecimal(",", ".")))
                                          .isLessThanZero()) 
                    ??
                    new AdministrarEntregaProgramadaViewModel();

                throw new ExceptionFP($"Movimentação maior que o saldo final: Item {entregaComErro.Produto.Produto__CodigoPadraoFilial} - cliente {entregaComErro.Cliente__Codigo} - sequência {entregaComErro.Sequencia}");
            }

            // The default sales price table is passed to every inventory item added below.
            TabelaPreco tabelaPrecoVendaPadrao = TabelaPrecoBLL.get(Login.get.TabelaPrecoConfig.TabelaPadraoVenda);

            Movimento movimento =
                MovimentoBLL.newContagem(Movimento.TIPO_CONTAGEM.Entrada.toString());

            movimento.Observacao = "Voltou produto para estoque entrega programada";
            
            // Items are added and each permission log is saved before the transaction opens. Only
            // the efetivação and the counter updates run inside it.
            foreach (AdministrarEntregaProgramadaViewModel item in itensMovimentar)
            {
                Produto produto = getProdutoComGrade(item);

                // The quantity is passed positive here, while baixarPendencias passes it negated
                // with the same Soma mode.
                Movimento_Produto movimentProduto = MovimentoBLL.addInventoryItem(movimento, produto,
                    item.QtdeMovimentar.toDecimal(), 
                    Movimento.TIPO_ATUALIZACAO_ITEM.Soma,
                    tabelaPrecoVendaPadrao, true);

                LogBLL.save(
                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                    Tela.PodeUsarAjusteRapidoEstoque.logPermitiu(
                        $"Retornou estoque na entrega programada do item {item.Produto.Produto__CodigoPadraoFilial} qtde retornada {item.QtdeMovimentar} cliente {item.Cliente__Codigo}"
                        ), Tela.PermitirRetornarItemEntregaProgramada);

            }

            var itensMovimentarBackup = itensMovimentar.deepCloneByExpressionTree();

            try
            {
                DbHelper.instance.BeginTransaction();

                // efetivarContagem runs inside the transaction, so the contagem and the pendente
                // increments commit or roll back together.
                MovimentoBLL.efetivarContagem(movimento);

                foreach (AdministrarEntregaProgramadaViewModel item in itensMovimentar)
                {
                    Entity.CommonVr.setSplashScreenState($"Ajustando movimentação da entrega {item.Ide}");
                    // The stored QtdePendenteReservar is raised first, then setPendente mirrors
                    // the change on the grid row.
                    updatePendenteIncrementar(item.Ide, item.QtdeMovimentar.toDecimal());
                    item.setPendente();
                }


                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                itensMovimentar = itensMovimentarBackup;
                throw;
            }
        }

        /// <summary>
        /// Counterpart of updatePendenteIncrementar: one row's QtdePendenteReservar changes through
        /// the subtract SET form by pendenteBaixar, with the usual DataAlteracao and SaveWeb
        /// stamps. No check runs here; baixarPendencias validates before calling it.
        /// </summary>
        public static void updatePendenteBaixar(Guid ide, decimal pendenteBaixar)
        {
            var db = new MovimentoProdutoEntregaDAL();

            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)},
                          {SqlFilter.equalOnlyField(() => db.tbl.SaveWeb)},
                          {SqlFilter.subtractEqualOnlyField(() => db.tbl.QtdePendenteReservar)}";

            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.QtdePendenteReservar), System.Data.SqlDbType.Decimal, pendenteBaixar)
            });

            db.updateField();
        }

        /// <summary>
        /// Lowers QtdePendenteReservar by QtdeMovimentar for each row and records a matching
        /// negative entrada contagem. A row whose reserved quantity is below the amount is
        /// rejected. Example: pendente 4 with movimentar 5 gives −1 and throws, naming the first
        /// such row; movimentar 4 gives 0 and is allowed.
        /// </summary>
        public static void baixarPendencias(List<AdministrarEntregaProgramadaViewModel> itensMovimentar)
        {
            if (itensMovimentar.isEmpty())
                throw new ExceptionFP("Informe a qtde na coluna Movimentar");

            if (itensMovimentar.Any(i => (i.QtdePendenteReservar-i.QtdeMovimentar.toDecimal()).isLessThanZero()))
            {
                AdministrarEntregaProgramadaViewModel entregaComErro =
                    itensMovimentar.FirstOrDefault(i => (i.QtdePendenteReservar - i.QtdeMovimentar.toDecimal()).isLessThanZero());

                throw new ExceptionFP($"Movimentação maior que a Qtde Reservada: Item {entregaComErro.Produto.Produto__CodigoPadraoFilial} - cliente {entregaComErro.Cliente__Codigo} - sequência {entregaComErro.Sequencia}");
            }

            TabelaPreco tabelaPrecoVendaPadrao = TabelaPrecoBLL.get(Login.get.TabelaPrecoConfig.TabelaPadraoVenda);

            Movimento movimento =
                MovimentoBLL.newContagem(Movimento.TIPO_CONTAGEM.Entrada.toString());

            movimento.Observacao = "Baixou pendência entrega programada";

            foreach (AdministrarEntregaProgramadaViewModel item in itensMovimentar)
            {
                Produto produto = getProdutoComGrade(item);

                // toNegativeValue makes the contagem quantity negative, the opposite sign of
                // retornarItemParaEstoqueTransaction under the same Soma mode.
                Movimento_Produto movimentProduto = MovimentoBLL.addInventoryItem(movimento, produto,
                    item.QtdeMovimentar.toDecimal().toNegativeValue(),
                    Movimento.TIPO_ATUALIZACAO_ITEM.Soma,
                    tabelaPrecoVendaPadrao, true);

                LogBLL.save(
                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                    Tela.PermitrBaixarPendenciaEntregaProgramada.logPermitiu(
                        $"Ajustou pendência do item {item.Produto.Produto__CodigoPadraoFilial} qtde ajustada {item.QtdeMovimentar} cliente {item.Cliente__Codigo}"
                        ), Tela.PermitrBaixarPendenciaEntregaProgramada);
            }

            var itensMovimentarBackup = itensMovimentar.deepCloneByExpressionTree();

            try
            {
                DbHelper.instance.BeginTransaction();

                // The contagem and every pendente reduction share one transaction. baixarPendente
                // then mirrors each reduction on its grid row.
                MovimentoBLL.efetivarContagem(movimento);

                foreach (AdministrarEntregaProgramadaViewModel item in itensMovimentar)
                {
                    Entity.CommonVr.setSplashScreenState($"Ajustando movimentação da entrega {item.Ide}");
                    updatePendenteBaixar(item.Ide, item.QtdeMovimentar.toDecimal());
                    item.baixarPendente();
                }


                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                itensMovimentar = itensMovimentarBackup;
                throw;
            }
        }

        /// <summary>
        /// Fills each row's Movimentar column with its full QtdeSaldoFinal as text, formatted with
        /// the row's QtdeDecimal. Nothing is saved.
        /// </summary>
        public static void marcarParaMovimentar(List<AdministrarEntregaProgramadaViewModel> itensMovimentar)
        {
            foreach (AdministrarEntregaProgramadaViewModel item in itensMovimentar)
                item.QtdeMovimentar = item.QtdeSaldoFinal.toStringOrZeroToEmpty(item.QtdeDecimal);
        }

        /// <summary>
        /// Gets the movimento Ides linked to this row as parent through Financeiro_Caixa_Link and
        /// drops repeated Ides with GroupBy. Each movimento is then loaded by its own
        /// MovimentoBLL.get call, in the order the Ides came.
        /// </summary>
        public static List<Movimento> listMovimentosGerados(AdministrarEntregaProgramadaViewModel item)
        {
            IEnumerable<Guid> idesMovimentos = Financeiro_Caixa_LinkBLL.listIdeMovimentoByIdePai(item.Ide);

            List<Movimento> ret = new List<Movimento>();
            foreach (Guid ideDistinct in idesMovimentos.GroupBy(i => i).Select(i => i.Key))
            {
                Entity.CommonVr.setSplashScreenState($"Carregando movimento {ideDistinct}");
                ret.Add(MovimentoBLL.get(ideDistinct));
            }

            return ret;
        }

        /// <summary>
        /// Finds non-excluded records with QtdePendenteReservar above zero for the products on the
        /// given movimento. Items with a grade match by ProdutoGrade__Ide, items without one by
        /// Produto__Ide, and the two IN lists are joined with OR. Each result is then labelled with
        /// code, name and decimal count from its matching item.
        /// </summary>
        public static List<ItensPendentesEntregaOperacaoEntradaViewModel> listEntregasPendentesAoDarEntrada(Movimento movimento)
        {
            var db = new MovimentoProdutoEntregaDAL();
            db.tbl.MovimentoDR = new MovimentoDR();

            db.select = $@"{SqlField.get(() => db.tbl.Ide)},
                           {SqlField.get(() => db.tbl.ProdutoGrade__Ide)},
                           {SqlField.get(() => db.tbl.Produto__Ide)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Sequencia)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Data)},
                           {SqlField.get(() => db.tbl.QtdePendenteReservar)},
                           {SqlField.get(() => db.tbl.Qtde)},
                           {SqlField.get(() => db.tbl.QtdeSaldoFinal)},
                           {SqlField.get(() => db.tbl.DataEntrega)},
                           {SqlField.get(() => db.tbl.TipoEntrega)},
                           {SqlField.get(() => db.tbl.Localizacao)},
                           {SqlField.get(() => db.tbl.Obs)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Cli_ForDR.Codigo)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Cli_ForDR.Nome)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Cli_For__Ide)}";

            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoDR.Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () => db.tbl.MovimentoDR.Cli_ForDR.Ide)}";

            // Example: item A with grade G1 and item B without a grade gives (ProdutoGrade__Ide IN
            // (G1) OR Produto__Ide IN (B)). A record for product A under another grade is not
            // returned, because graded items match by grade only.
            string filter = string.Empty;

            if (movimento.ProdutosOnlyEntradaSaida.Any(i => i.ProdutoGrade__Ide.isNotEmpty()))
                filter = SqlFilter.inForGuid(() => db.tbl.ProdutoGrade__Ide,
                            movimento.ProdutosOnlyEntradaSaida.Where(i => i.ProdutoGrade__Ide.isNotEmpty())
                                .GroupBy(i => i.ProdutoGrade__Ide)
                                .Select(i => i.Key));

            // The OR is written only when a grade list already exists. The repeated GroupBy leaves
            // each product Ide once.
            if (movimento.ProdutosOnlyEntradaSaida.Any(i => i.ProdutoGrade__Ide.isEmpty()))
                filter += $@" { (filter.isEmpty() ? String.Empty : "OR") } {SqlFilter.inForGuid(() => db.tbl.Produto__Ide,
                            movimento.ProdutosOnlyEntradaSaida.Where(i => i.ProdutoGrade__Ide.isEmpty())
                                .GroupBy(i => i.Produto__Ide)
                                .Select(i => i.Key)
                                .GroupBy(i=> i)
                                .Select(i=> i.Key).ToList())}";

            List<ItensPendentesEntregaOperacaoEntradaViewModel> retorno;
            
            // A movimento with no entry/exit items leaves filter empty, and an empty list is
            // returned without querying.
            if (filter.isEmpty())
                return new List<ItensPendentesEntregaOperacaoEntradaViewModel>();

            // filter is wrapped in parentheses so its OR does not bind with the AND conditions
            // that follow.
            db.where = $@"({filter}) AND
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.greater(() => db.tbl.QtdePendenteReservar)}";

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.QtdePendenteReservar), System.Data.SqlDbType.Decimal, 0)
            };

            retorno = db.listJoin(db.tbl.buildIndexForEntregaPendenteMovimentoEntrada, db.tbl.fillForEntregaPendenteMovimentoEntrada);


            foreach (ItensPendentesEntregaOperacaoEntradaViewModel pendencia in retorno)
            {
                // The label source is the item with the same Produto__Ide and ProdutoGrade__Ide as
                // the pending record.
                Movimento_Produto mp = movimento.ProdutosOnlyEntradaSaida.FirstOrDefault(i => i.Produto__Ide.Equals(pendencia.Produto__Ide) && i.ProdutoGrade__Ide.Equals(pendencia.ProdutoGrade__Ide));

                pendencia.Produto__Codigo = mp.getCodigo_PadraoFilial;
                pendencia.Produto__NomeComGrade = mp.getNomeAndComplementoFull();
                pendencia.Produto__QtdeDecimal = mp.Produto.Qtde_Decimal;
            }

            return retorno;
        }

        /// <summary>
        /// Returns MovimentoProduto__Ide of the movimento's non-excluded records whose TipoEntrega
        /// is neither Entrega nor Entrega_Futura. The single column is set through db.field and
        /// read with listField.
        /// </summary>
        public static List<Guid> listApenasNaoEntrega(Guid ideMovimento)
        {
            var db = new MovimentoProdutoEntregaDAL();

            db.field = $@"{SqlField.onlyField(() => db.tbl.MovimentoProduto__Ide)}";

            db.where = $@"{SqlFilter.equal(() => db.tbl.Movimento__Ide)} AND
                          {SqlFilter.notInForInt(() => db.tbl.TipoEntrega, new List<int> { MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator.Entrega.toInt(), MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator.Entrega_Futura.toInt() })} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, ideMovimento),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            return db.listField();
        }

        /// <summary>
        /// Moves a row to another grade of the same product, after checking that it has a grade and
        /// that the new one differs. The current grade Ide and code are captured before any change,
        /// so the log names the original. When saldo minus pendente is zero or less, only the grade
        /// columns are rewritten, in the record and in its Movimento_Produto. Otherwise an entrada
        /// contagem with two lines also moves that quantity between the grades, and the same
        /// rewrites follow in one transaction.
        /// </summary>
        public static void trocarGradeTransaction(AdministrarEntregaProgramadaViewModel itemEntregaProgramada, Produto produtoGradeNovo)
        {
            if (itemEntregaProgramada.Produto.ProdutoGrade__Ide.isEmpty())
                throw new ExceptionFP("Este produto não possui grade.");

            if (itemEntregaProgramada.Produto.ProdutoGrade__Ide.Equals(produtoGradeNovo.SelectedGrade.Ide))
                throw new ExceptionFP("Selecione uma grade difetente da atual");

            Guid ideGradeOriginal = itemEntregaProgramada.Produto.ProdutoGrade__Ide;
            string codigoGradeOriginal = itemEntregaProgramada.Produto.produtoCodigoGrade();

            // getSaldoFinalMenosPendente decides whether stock has to move. Example: saldo 5 and
            // pendente 5 gives 0, so only the grade is updated; saldo 5 and pendente 2 gives 3, so
            // the contagem holds +3 on the old grade and −3 on the new one.
            if (itemEntregaProgramada.getSaldoFinalMenosPendente().isLessThanEqualToZero())
            {
                try
                {
                    DbHelper.instance.BeginTransaction();

                    LogBLL.save(
                        PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                        Tela.EntregaProgramadaPermiteTrocarGrade.logPermitiu(
                            $"Trocou grade do MovimentoProduto {itemEntregaProgramada.Ide} da grade {codigoGradeOriginal} ide {ideGradeOriginal} para {produtoGradeNovo.SelectedGrade.getCodigo} ide {produtoGradeNovo.SelectedGrade.Ide}"
                            ), Tela.EntregaProgramadaPermiteTrocarGrade);

                    // The in-memory row is changed first because both update methods read the new
                    // grade from it.
                    itemEntregaProgramada.Produto.setNewGrade(produtoGradeNovo.SelectedGrade);

                    updateGradeInformacao(itemEntregaProgramada);
                    updateGradeInformacaoNoMovimentoProduto(itemEntregaProgramada);


                    DbHelper.instance.Commit();
                }
                catch (Exception)
                {
                    DbHelper.instance.Rollback();
                    throw;
                }
                return;
            }

            TabelaPreco tabelaPrecoVendaPadrao = TabelaPrecoBLL.get(Login.get.TabelaPrecoConfig.TabelaPadraoVenda);

            Movimento movimento = MovimentoBLL.newContagem(Movimento.TIPO_CONTAGEM.Entrada.toString());

            movimento.Observacao = "Trocou grade do produto";

            // Loaded before setNewGrade below, because getProdutoComGrade reads the row's current
            // grade and would otherwise return the new one.
            Produto produtoComGradeOriginal = getProdutoComGrade(itemEntregaProgramada);

            Movimento_Produto movimentProdutoSaida = MovimentoBLL.addInventoryItem(movimento, produtoComGradeOriginal,
                                               itemEntregaProgramada.getSaldoFinalMenosPendente().toDecimal(),
                                               Movimento.TIPO_ATUALIZACAO_ITEM.Soma,
                                               tabelaPrecoVendaPadrao, true);

            movimento.Produtos.Add(movimentProdutoSaida);

            itemEntregaProgramada.Produto.setNewGrade(produtoGradeNovo.SelectedGrade);

            // The cloned product carries the original data with the new SelectedGrade, so the
            // second contagem line targets the new grade without reloading the product, and
            // produtoComGradeOriginal stays unchanged.
            Produto produtoFalsoParaReservaEntrada = produtoComGradeOriginal.deepCloneByExpressionTree();
            produtoFalsoParaReservaEntrada.SelectedGrade = produtoGradeNovo.SelectedGrade;

            Movimento_Produto movimentProdutoEntrada = MovimentoBLL.addInventoryItem(movimento, produtoFalsoParaReservaEntrada,
                                                                                     itemEntregaProgramada.getSaldoFinalMenosPendente().toDecimal().toNegativeValue(),
                                                                                     Movimento.TIPO_ATUALIZACAO_ITEM.Soma,
                                                                                     tabelaPrecoVendaPadrao, true);


            movimento.Produtos.Add(movimentProdutoEntrada);

            try
            {
                DbHelper.instance.BeginTransaction();

                LogBLL.save(
                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                    Tela.EntregaProgramadaPermiteTrocarGrade.logPermitiu(
                        $"Trocou grade do MovimentoProduto {itemEntregaProgramada.Ide} da grade {codigoGradeOriginal} ide {ideGradeOriginal} para {produtoGradeNovo.SelectedGrade.getCodigo} ide {produtoGradeNovo.SelectedGrade.Ide}"
                        ), Tela.EntregaProgramadaPermiteTrocarGrade);

                // The log, the contagem efetivação and both grade rewrites share one transaction.
                MovimentoBLL.efetivarContagem(movimento);

                updateGradeInformacao(itemEntregaProgramada);
                updateGradeInformacaoNoMovimentoProduto(itemEntregaProgramada);


                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Rewrites only ProdutoGrade__Ide of one record, found by Ide. DataAlteracao and SaveWeb
        /// are not stamped here.
        /// </summary>
        public static void updateGradeInformacao(AdministrarEntregaProgramadaViewModel itemComGradeNova)
        {
            var db = new MovimentoProdutoEntregaDAL();

            db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.ProdutoGrade__Ide)}";

            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, itemComGradeNova.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide), System.Data.SqlDbType.UniqueIdentifier, itemComGradeNova.Produto.ProdutoGrade__Ide)
            });

            db.updateField();
        }

        /// <summary>
        /// Rewrites the grade Ide, grade code, cor and tamanho on the Movimento_Produto row whose
        /// Ide is the record's MovimentoProduto__Ide, so the item shows the same grade as its
        /// record.
        /// </summary>
        public static void updateGradeInformacaoNoMovimentoProduto(AdministrarEntregaProgramadaViewModel itemComGradeNova)
        {
            var db = new Movimento_ProdutoDAL();

            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.ProdutoGrade__Ide)},
                          {SqlFilter.equalOnlyField(() => db.tbl.Produto__Codigo_Grade)},
                          {SqlFilter.equalOnlyField(() => db.tbl.Produto__Cor)},
                          {SqlFilter.equalOnlyField(() => db.tbl.Produto__Tamanho)}";

            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, itemComGradeNova.MovimentoProduto__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide), System.Data.SqlDbType.UniqueIdentifier, itemComGradeNova.Produto.ProdutoGrade__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Codigo_Grade), System.Data.SqlDbType.VarChar, itemComGradeNova.Produto.produtoCodigoGrade()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Cor), System.Data.SqlDbType.Int, itemComGradeNova.Produto.CodigoCor),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Tamanho), System.Data.SqlDbType.Int, itemComGradeNova.Produto.CodigoTamanho)
            });

            db.updateField();
        }

        /// <summary>
        /// Loads the value columns and Qtde of non-excluded Movimento_Produto rows by Ide.
        /// generateMovimentoTransaction derives its calc...Unitario figures from these. Empty input
        /// returns an empty list without querying.
        /// </summary>
        public static List<MovimentoProdutoComValorFreteViewModel> listMovimentosProdutoComValorFrete(List<Guid> idesMovimentoProduto)
        {
            if (idesMovimentoProduto.isEmpty())
                return new List<MovimentoProdutoComValorFreteViewModel>();

            var db = new Movimento_ProdutoDAL();

            db.select = $@"{SqlField.get(() => db.tbl.Ide)},
                           {SqlField.get(() => db.tbl.Movimento__Ide)},
                           {SqlField.get(() => db.tbl.Valor_Frete)},
                           {SqlField.get(() => db.tbl.Valor_Outro)},
                           {SqlField.get(() => db.tbl.Desc_Valor)},
                           {SqlField.get(() => db.tbl.Valor_Promocao)},
                           {SqlField.get(() => db.tbl.Valor_Seguro)},
                           {SqlField.get(() => db.tbl.FormaPagamentoDesconto)},
                           {SqlField.get(() => db.tbl.FormaPagamentoJuros)},
                           {SqlField.get(() => db.tbl.Valor_Unit)},
                           {SqlField.get(() => db.tbl.Valor_Total)},
                           {SqlField.get(() => db.tbl.Valor_Final)},
                           {SqlField.get(() => db.tbl.Qtde)}";

            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Ide, idesMovimentoProduto)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };

            return db.list(db.tbl.buildIndexForEntregaProgramadaParaValorFrete, db.tbl.fillForEntregaProgramadaParaValorFrete);
        }
    }
}
