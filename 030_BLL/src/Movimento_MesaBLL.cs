/*
 * Business rules for the table and tab records of restaurant orders (Movimento_Mesa). They cover
 * opening a table, tying tabs to a table, joining tables, moving items, conference and closing,
 * couvert setup, and launching first and later items. Reads and writes go through
 * Movimento_MesaDAL or MovimentoDAL objects built per call from where, join and parameter strings,
 * while a static repository serves the LINQ queries. Joining, moving items, launching and
 * conference open their own DbHelper transaction; save, fechar, cancelar and abrirMovimentoMesa
 * write without one and run inside the caller's. Login.get supplies the branch, Gourmet settings
 * and session waiter, and the couvert setup updates it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using static Entity.Movimento;
using static Entity.Movimento_Mesa;
using static Entity.Movimento_Produto;
using static Entity.Configs.Saida_Config;
using static Entity.Tela;
using Util;
using static BLL.Catraca.CatracaIntegradaPdvBLL;
using static Util.Exceptions.ExceptionFP;
using System.Data;
using Entity;
using DAL;
using DAL.DataRecords;
using Entity.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Util.Enumerators;
using ConstantManager;
using Entity.Models.View.FuncionarioViewModels;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using Entity.Models.View.MovimentoProdutoViewModels;
using Entity.Models.View.CatracaViewModels;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    /// <summary>
    /// Every member is static and each call builds its own data objects, so calls share state only
    /// through the database, the static repository field and Login.get.
    /// </summary>
    public class Movimento_MesaBLL
    {
        /// <summary>The kind of movement a table or tab order is: a sale (S).</summary>
        private const Entity.Movimento.TIPO_MOVIMENTO TIPO_MOVIMENTO_PEDIDO = Entity.Movimento.TIPO_MOVIMENTO.SAIDA;

        /// <summary>
        /// Shared repository used only by the LINQ-based methods (get with a unit of work, list,
        /// listByBridge, countMovimentoMesa and the old_ methods); the SQL-building methods declare
        /// a local variable also named db, which hides this field inside them.
        /// </summary>
        private static DAL.Repositorys.Movimento_MesaRepository db = new DAL.Repositorys.Movimento_MesaRepository();

        // ATENÇÃO!
        // Por enquanto esse método é usado apenas nas funções do BRIDGE. Caso queira utilizar o método em outro contexto,
        // verifique o comportamento do método para essa nova necessidade.
        public static bool valNotExists(Entity.Movimento_Mesa obj)
        {
            // Builds a one-parameter filter on Ide and asks the data layer whether no row matches;
            // saveLight uses the answer to choose between insert and update.
            Movimento_MesaDAL db = new Movimento_MesaDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            };
            return db.notExists();
        }

        // ATENÇÃO!
        // Por enquanto esse método é usado apenas nas funções do BRIDGE. Caso queira utilizar o método em outro contexto,
        // verifique o comportamento do método para essa nova necessidade.
        public static Entity.Movimento_Mesa saveLight(Entity.Movimento_Mesa obj)
        {
            // The Ide is filled in when empty and the save properties stamped before the existence
            // check, so the check always runs on a real Ide; unlike save, no isValid check and no
            // liberation comparison are applied here.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            obj.setSaveProperties();
            Movimento_MesaDAL db = new Movimento_MesaDAL();
            // Insert or update is chosen by a separate existence query on Ide, so a record already
            // stored under the same Ide is overwritten in place instead of duplicated.
            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
            return obj;
        }

        /// <summary>
        /// Repository form of the save: the Ide is looked up through the given context, the record
        /// added or updated through the shared repository, and that repository committed at once,
        /// whereas save leaves committing to the caller's transaction.
        /// </summary>
        public static Entity.Movimento_Mesa old_save(Entity.Movimento_Mesa obj, DAL.dbEntities context)
        {
            if (obj.Ide.Equals(Guid.Empty))
                obj.Ide = Guid.NewGuid();
            obj.setSaveProperties();
            if (db.Find(context, obj.Ide) == null)
                db.Add(obj, context);
            else
                db.Update(obj, context);
            db.Commit();
            return obj;
        }

        // Essa função salva, mais não faz os Commit's necessários
        // Anotações: Chamar essa função apenas dentro da MovimentoBLL ou Movimento_MesaBLL

        // fromServerBridge = só passa true quando estiver no server do BRIDGE (Entity.Login.get.IsServerBridge == true)
        public static Entity.Movimento_Mesa save(Entity.Movimento_Mesa movimentoMesa, bool validarLiberacao = false, bool fromServerBridge = false, bool validMesa = true)
        {
            // The Ide and save properties are set before isValid runs, so the Ide rule there is
            // checked on the generated value; the table rule still applies when validMesa is true
            // and the session is not a sync bridge.
            movimentoMesa.Ide = movimentoMesa.Ide.genGuidIfEmpty();
            movimentoMesa.setSaveProperties();
            isValid(movimentoMesa, validMesa);

            // On a sync bridge session a liberation value of ManuseadoAsterisco is stored as plain
            // Manuseado; any other value passes unchanged.
            if (Login.get.IsSyncBridge && movimentoMesa.Liberar_Movimento.Equals(LIBERAR_MOVIMENTO.ManuseadoAsterisco.toInt()))
                movimentoMesa.Liberar_Movimento = LIBERAR_MOVIMENTO.Manuseado.toInt();

            Movimento_MesaDAL db = new Movimento_MesaDAL();
            // The stored row is read by Ide only to choose insert or update and, with
            // validarLiberacao, to compare its stored Liberar_Movimento with the incoming one; an
            // empty Ide in the result is taken as no row yet.
            Entity.Movimento_Mesa get = getOnlyMovimentoMesa(movimentoMesa.Ide);
            if (get.Ide.Equals(Guid.Empty))
                db.insert(movimentoMesa);
            else
            {
                // With validarLiberacao on, MovimentoBLL.checkLiberacaoMovimento decides from the
                // new value, the stored value and fromServerBridge whether the update is written;
                // when it answers false nothing is written and the object is still returned.
                if (validarLiberacao)
                {
                    if (MovimentoBLL.checkLiberacaoMovimento(movimentoMesa.Liberar_Movimento, get.Liberar_Movimento, fromServerBridge))
                        db.update(movimentoMesa);
                }
                else
                    db.update(movimentoMesa);
            }
            return movimentoMesa;
        }

        /// <summary>
        /// Detaches a tab from its associated table in its own transaction. The table side is
        /// settled first by count: if this tab is the last open one tied to the table record, that
        /// record is closed, otherwise the tab's people are subtracted from it. Only then is the
        /// link cleared and the tab saved, and with KDS mode on the kitchen entries of movimentoIde
        /// are pointed back to the tab's own table.
        /// </summary>
        public static Entity.Movimento_Mesa removeAssociacaoComMesa(Entity.Movimento_Mesa obj, Guid movimentoIde)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                checkFecharMesaAssociada(obj, byCountComandas: true);
                obj.Mesa_Associada = new Entity.Movimento_Mesa();
                obj.Mesa_Associada__Ide = Guid.Empty;
                save(obj, false, false, validMesa: true);
                if (MovimentoProdutoKdsBLL.modoKdsIsAtivo())
                    MovimentoProdutoKdsBLL.changeMesaAtual(obj.Mesa, movimentoIde);

                DbHelper.instance.Commit();

                return obj;
            }
            catch
            {
                // A failure in the close check, the save or the KDS update undoes the whole
                // detachment, and the exception reaches the caller.
                DbHelper.instance.Rollback();
                throw;
            }
        }

        // Atualiza FKs no DB para funcionários com código antigo e ide anterior
        public static void updateForeignKeysFuncionario(Guid ideAntigo, Guid ideNovo)
        {
            // For this table the remap of an employee Ide touches a single column, the opening
            // waiter.
            updateGarcom_Abertura__Ide(ideAntigo, ideNovo);
        }

        public static void updateGarcom_Abertura__Ide(Guid ideAntigo, Guid ideNovo)
        {
            var db = new Movimento_MesaDAL();

            // field holds the SET part of the UPDATE, fed by the parameter carrying ideNovo.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Garcom_Abertura__Ide) ?? "";

            // The WHERE side uses the "old" variant of the same field, so the two parameters for
            // one column get distinct names: rows holding ideAntigo receive ideNovo.
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Garcom_Abertura__Ide, "old")})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Garcom_Abertura__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Garcom_Abertura__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo)
            };

            // Rows are changed whatever their status or dates; an ideAntigo that matches no row
            // changes nothing.
            db.updateField();
        }

        // Funções Especificas

        public static void isValid(Entity.Movimento_Mesa o, bool validMesa)
        {
            // A record needs an Ide; it also needs a table unless validMesa is false or the
            // session is a sync bridge, which is how fechar and orders without table get past this
            // check.
            if (o.Ide.Equals(Guid.Empty)) throw new ExceptionFP("Movimento Mesa sem Ide");
            if (validMesa && !Login.get.IsSyncBridge && o.Mesa.Ide.isEmpty()) throw new ExceptionFP("Movimento sem mesa");
        }

        public static int countTotalMesasEmAberto()
        {
            var db = new Movimento_MesaDAL();
            // Counts records in Aberto or Conferencia whose Data_Fechamento still equals
            // Tool.getDefaultDateTime(), the value that fechar and cancelar replace with the
            // closing time.
            db.where = $"({SqlFilter.inForInt(() => db.tbl.StatusMesa, new List<int> { STATUS_MESA.Aberto.toInt(), STATUS_MESA.Conferencia.toInt() })}) AND " +
                       $"({SqlFilter.equal(() => db.tbl.Data_Fechamento)})"; 
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Fechamento), SqlDbType.DateTime, Tool.getDefaultDateTime())
            };
            return db.count();
        }

        public static void del(Guid ideMovimentoMesa)
        {
            // An empty Ide returns at once, so the UPDATE never runs without a key.
            if (ideMovimentoMesa.isEmpty()) return;

            var db = new Movimento_MesaDAL();

            // Soft delete: the row stays and only Status becomes ExcluidoLocal, the value
            // listMovimentoMesaByIdes filters out.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) ?? "";

            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),  SqlDbType.Int,              Registro.Status.ExcluidoLocal.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide),     SqlDbType.UniqueIdentifier, ideMovimentoMesa)
            };

            db.updateField();
        }

        /// <summary>
        /// Repository lookup by Ide, through the unit of work's context when one is given; fill
        /// then loads the Mesa through MesaBLL. A call get(ide) with one argument binds to the SQL
        /// overload below, because C# prefers the candidate that needs no omitted optional
        /// parameter, so only callers passing a unit of work reach this one.
        /// </summary>
        public static Entity.Movimento_Mesa get(Guid ide, DAL.Repositorys.UnitOfWork unitOfWork = null)
        {
            if (unitOfWork == null)
                return fill(db.First(i => i.Ide == ide), null) ?? new Entity.Movimento_Mesa();
            else
                return fill(db.First(i => i.Ide == ide, unitOfWork.Context), null) ?? new Entity.Movimento_Mesa();
        }

        /// <summary>
        /// Loads one record by Ide together with its table, that table's sector, the associated
        /// table record with its own table, and the opening waiter, in one joined query mapped by
        /// getJoin.
        /// </summary>
        public static Entity.Movimento_Mesa get(Guid ide)
        {
            try
            {
                var db = new Movimento_MesaDAL();

                // MESA ASSOCIADA
                db.tbl.Mesa_AssociadaDR = new Movimento_MesaDR();

                // The associated record and its table are read through their own aliases
                // (aliasMovMesaAssoc, aliasMesaMovMesaAssoc), since the same two tables already
                // appear in the query for the record itself.
                db.select = $"{db.tbl.allFields()}, " +
                           $"{db.tbl.MesaDR.allFields()}, " +
                           $"{db.tbl.MesaDR.SetorDR.allFields()}," +
                           $"{db.tbl.Mesa_AssociadaDR.allFields(db.tbl.aliasMovMesaAssoc)}, " +
                           $"{db.tbl.Mesa_AssociadaDR.MesaDR.allFields(db.tbl.aliasMesaMovMesaAssoc)}," +
                           $"{db.tbl.GarcomDR.allFields()}";

                // The sector and the associated table are joined LEFT (a table may have no sector, an
                // ordinary table has no associated one); a record with no opening waiter is not returned.
                db.join = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MesaDR.TABLE_ALIAS, () => db.tbl.Mesa__Ide, () => db.tbl.MesaDR.Ide, db.tbl.TABLE_ALIAS)} " +
                          $"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MesaDR.SetorDR.TABLE_ALIAS, () => db.tbl.MesaDR.SetorIde, () => db.tbl.MesaDR.SetorDR.Ide)} " +
                          $"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Mesa_AssociadaDR.TABLE_ALIAS, () => db.tbl.Mesa_Associada__Ide, () => db.tbl.Mesa_AssociadaDR.Ide, customJoinField: db.tbl.aliasMovMesaAssoc)} " +
                          $"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Mesa_AssociadaDR.MesaDR.TABLE_ALIAS, () => db.tbl.Mesa_AssociadaDR.Mesa__Ide, () => db.tbl.Mesa_AssociadaDR.MesaDR.Ide, customFromField: db.tbl.aliasMovMesaAssoc, customJoinField: db.tbl.aliasMesaMovMesaAssoc)} " +
                          $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.GarcomDR.TABLE_ALIAS, () => db.tbl.Garcom_Abertura__Ide, () => db.tbl.GarcomDR.Ide)} ";

                db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";

                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide)
                };

                return db.getJoin();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads only the record's own columns by Ide, with no joins; save relies on it to tell
        /// insert from update.
        /// </summary>
        public static Entity.Movimento_Mesa getOnlyMovimentoMesa(Guid ide)
        {
            var db = new Movimento_MesaDAL();
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide)
            };
            return db.get();
        }

        // Essa função veririca se a mesa (comanda) está associada,
        // se estiver retorna o movimento_mesa da mesa associada, caso não retorna um movimento_mesa vazio
        public static Entity.Movimento_Mesa returnMesaIfAssociada(Entity.Mesa mesa)
        {
            var statusMesaAtivas = new List<int> { STATUS_MESA.Aberto.toInt(), STATUS_MESA.Conferencia.toInt() };
            var db = new Movimento_MesaDAL();

            db.select = $"{db.tbl.allFields()}," +
                       $"{db.tbl.MesaDR.allFields()}";

            db.join = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MesaDR.TABLE_ALIAS, () => db.tbl.Mesa__Ide, () => db.tbl.MesaDR.Ide, db.tbl.TABLE_ALIAS)}" ?? "";

            // Selects a record on this table that was opened (Data_Abertura differs from the
            // default date), is not closed (Data_Fechamento still the default) and is Aberto or
            // Conferencia; getFirstJoinWithMesa keeps the first match with its Mesa filled.
            db.where = $"{SqlFilter.equal(() => db.tbl.Mesa__Ide)} AND " +
                      $"{SqlFilter.notEqual(() => db.tbl.Data_Abertura)} AND " +
                      $"{SqlFilter.equal(() => db.tbl.Data_Fechamento)} AND " +
                      $"{SqlFilter.inForInt(() => db.tbl.StatusMesa, statusMesaAtivas)}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Mesa__Ide),        SqlDbType.UniqueIdentifier, mesa.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Abertura),    SqlDbType.DateTime,         Tool.getDefaultDateTime()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Fechamento),  SqlDbType.DateTime,         Tool.getDefaultDateTime()),
            };

            Entity.Movimento_Mesa t = db.getFirstJoinWithMesa();

            // Tabs are looked up only when a record was found; their movements are loaded into
            // ListaComandasAssocidas.
            if (t.Ide.isNotEmpty())
                t.ListaComandasAssocidas = MovimentoBLL.listMovimentosWithComandas(t);

            // A table that is open but holds no tabs also yields an empty record: a table open
            // with its own order returns empty, while the same kind of record holding two tabs
            // comes back with both loaded.
            return t.HasComandasAssociadas ? t : new Entity.Movimento_Mesa();
        }

        private static Entity.Movimento_Mesa fill(Entity.Movimento_Mesa o, DAL.Repositorys.UnitOfWork unitOfWork = null)
        {
            // The Mesa is replaced by the full table from MesaBLL, or an empty Mesa when none
            // comes back, so callers can read Mesa fields without a null check.
            o.Mesa = MesaBLL.get(o.Mesa__Ide) ?? new Entity.Mesa();
            return o;
        }

        public static List<Entity.Movimento_Mesa> listByBridge()
        {
            Expression<Func<Entity.Movimento_Mesa, bool>> exp = null;

            // The Data_Alteracao window is inclusive at both ends and comes from
            // BridgeBLL.DateRangeToSync, the same window countMovimentoMesa counts.
            exp = i => i.Data_Alteracao >= BridgeBLL.DateRangeToSync.StartDate && i.Data_Alteracao <= BridgeBLL.DateRangeToSync.EndDate;

            // Ordering by Id before SKIP and TAKE gives each page a fixed position, so successive
            // pages over an unchanged set neither overlap nor skip rows.
            return db.Get(exp).OrderBy(i => i.Id).Skip(BridgeBLL.SKIP).Take(BridgeBLL.TAKE).ToList();
        }

        /// <summary>
        /// Turns a product into the active couvert in one transaction: its code is stored as the
        /// Gourmet config for the current branch, mirrored into Login.get.Gourmet (code and
        /// reloaded product) so later launches in this session use it at once, and the permission
        /// given by funcLiberacao is logged.
        /// </summary>
        public static void saveConfigsProdutoCouvert(Entity.Produto produto, Entity.Funcionario funcLiberacao)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                ConfiguracaoBLL.save(new Entity.Configuracao()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = Entity.Configs.Gourmet_Config.TELA,
                    Config = Tool.GETNAME((Entity.Configs.Gourmet_Config x) => x.Produto_Couvert_Ativo),
                    Valor = produto.Codigo
                }, true);

                Login.get.Gourmet.Produto_Couvert_Ativo = produto.Codigo;
                Login.get.Gourmet.Produto_Couvert_AtivoObj = ProdutoBLL.get(produto.Codigo);

                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                   Habilita_Couvert_Gourmet.logPermitiu($"Habilitou cobrança de couvert no Gourmet. Código do Produto: {produto.Codigo}"),
                   Habilita_Couvert_Gourmet,
                   funcLiberacao);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
            }
        }

        public static void setupCouvert(Entity.Produto produto, Entity.Funcionario funcLiberacao)
        {
            produto = ProdutoBLL.get(produto.Codigo); // Full Load
            
            // The price comes from the Gourmet default price table, the one later launches use; a
            // zero price there stops the setup before any config is written, even if another table
            // prices the product at 10.
            decimal preco = produto.getPrecoTabela(Login.get.Gourmet.TabelaPadraoObj);

            if (preco.isZero())
                throw new ExceptionFP("Preço do produto couvert não pode ser zero.");

            saveConfigsProdutoCouvert(produto, funcLiberacao);

            // With the setting to charge couvert on already open tables off, setup ends after the
            // config is stored; otherwise each open movement in the Gourmet sectors is visited.
            if (!Login.get.Gourmet.LancarCouvertEmMesasJaAbertas)
                return;

            List<Guid> listIdeMovimento = MesaBLL.listIdeMovimentoFromMesasAbertas(Login.get.Gourmet.Setores);

            foreach (Guid movIde in listIdeMovimento)
            {
                Entity.Movimento mov = MovimentoBLL.get(movIde);
                // Movements that fail to load (empty Ide) or already hold a couvert item among
                // their entry and exit products are skipped, so running the setup twice adds no
                // second couvert line.
                if (mov.Ide.isNotEmpty() && !mov.ProdutosOnlyEntradaSaida.Any(i => i.Produto.Produto_Couvert))
                {
                    // Quantity is 1 for the per-table charge, else the table's head count: 4
                    // people under per-person charging launch 4 couverts.
                    decimal qtde = Login.get.Gourmet.Tipo_Cobranca_Couvert.Equals(Entity.Configs.Gourmet_Config.TIPO_COBRANCA_COUVERT.PorMesa.toInt()) ? decimal.One : mov.Movimento_Mesa.Qtde_Pessoas;

                    // The couvert is launched with the product just placed in Login.get.Gourmet,
                    // the session waiter and second seller, and the default price table, with
                    // commission on.
                    Entity.Movimento_Produto prod = MovimentoBLL.addOutgoingItem(mov,
                                             Login.get.Gourmet.Produto_Couvert_AtivoObj,
                                             Login.get.Garcom,
                                             qtde,
                                             Login.get.Gourmet.TabelaPadraoObj,
                                             Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.Lancado.toStringDescription(),
                                             decimal.Zero,
                                             true,
                                             false,
                                             true,
                                             decimal.Zero,
                                             Entity.Movimento_Produto.TIPO.Venda,
                                             null,
                                             "",
                                             true,
                                             decimal.Zero,
                                             null,
                                             true,
                                             true,
                                             false,
                                             false,
                                             false,
                                             true,
                                             decimal.Zero,
                                             decimal.Zero,
                                             decimal.Zero,
                                             decimal.Zero,
                                             Guid.Empty,
                                             Login.get.Vendedor2,
                                             0,
                                             Guid.Empty,
                                             false);
                    // Each movement is saved on its own with saveLight; no transaction surrounds
                    // the loop in this method, so movements handled before a failure keep their
                    // couvert.
                    MovimentoBLL.saveLight(mov, prod);
                }
            }
        }

        /// <summary>
        /// Clears the couvert config to an empty string and resets the session values;
        /// addCouvertEItem tests Produto_Couvert_Ativo for emptiness, so new launches stop adding
        /// couvert right after this, while lines already launched stay.
        /// </summary>
        public static void desabilitaProdutoCouvert(Entity.Funcionario funcLiberacao)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                ConfiguracaoBLL.save(new Entity.Configuracao()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = Entity.Configs.Gourmet_Config.TELA,
                    Config = Tool.GETNAME((Entity.Configs.Gourmet_Config x) => x.Produto_Couvert_Ativo),
                    Valor = string.Empty
                }, true);

                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                   Desabilita_Couvert_Gourmet.logPermitiu($"Desabilitou cobrança de couvert no Gourmet."),
                   Desabilita_Couvert_Gourmet,
                   funcLiberacao);

                Login.get.Gourmet.Produto_Couvert_Ativo = string.Empty;
                Login.get.Gourmet.Produto_Couvert_AtivoObj = new Entity.Produto();

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
            }
        }

        public static List<Entity.Movimento_Mesa> listComandasRelacionadas(Guid movMesaAssociado)
        {
            var statusRelacionado = new List<int> { STATUS_MESA.Aberto.toInt(), STATUS_MESA.Conferencia.toInt() };
            // Lists open tabs tied to the given associated record: opened, not closed and Aberto
            // or Conferencia; checkFecharMesaAssociada counts them and setaMesaEmConferencia
            // filters them by status.
            var db = new Movimento_MesaDAL();

            db.where = $"{SqlFilter.equal(() => db.tbl.Mesa_Associada__Ide)} AND " +
                       $"{SqlFilter.notEqual(() => db.tbl.Data_Abertura)} AND " +
                       $"{SqlFilter.equal(() => db.tbl.Data_Fechamento)} AND " +
                       $"{SqlFilter.inForInt(() => db.tbl.StatusMesa, statusRelacionado)}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Mesa_Associada__Ide),  SqlDbType.UniqueIdentifier,   movMesaAssociado),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Abertura),        SqlDbType.DateTime,           Tool.getDefaultDateTime()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Fechamento),      SqlDbType.DateTime,           Tool.getDefaultDateTime())
            };
            return db.list();
        }

        public static IQueryable<Entity.Movimento_Mesa> list(string criteria)
        {
            Expression<Func<Entity.Movimento_Mesa, bool>> exp = null, exp1 = null;

            exp1 = i => i.Ide != null;

            exp = exp1;

            // With a criteria string, the first character is dropped and the rest compared as the
            // table number, so "X12" selects table 12; without one, only the base filter applies.
            if (!string.IsNullOrEmpty(criteria))
            {
                exp1 = e => e.Mesa.Numero.Equals(int.Parse(criteria.Substring(1)));

                exp = Utility.And(exp, exp1);
            }

            // The result is an IQueryable ordered by table number, so the query runs only when the
            // caller enumerates it.
            return db.Get(exp).OrderBy(e => e.Mesa.Numero);
        }

        /// <summary>
        /// Opens the table record of a movement and saves both without a transaction of its own;
        /// the callers in this class open one around it.
        /// </summary>
        public static Entity.Movimento abrirMovimentoMesa(Entity.Mesa mesa, Entity.Filial filial, Entity.Movimento mov, int pessoasNaMesa, Entity.Movimento_Mesa movMesaAssociacao = null, bool verifEstoque = true, bool permiteMovimentoSemProduto = false)
        {
            try
            {
                MovimentoBLL.validMesaEmAberto(mesa, mov);

                // Opening and original opening are both set to now; later moves in
                // juntarMesasTransaction and moverItens reset Data_Abertura but leave
                // Data_Abertura_Original.
                Entity.Movimento_Mesa movMesa = new Entity.Movimento_Mesa()
                {
                    Ide = Guid.NewGuid(),
                    Mesa = mesa,
                    Data_Abertura = DateTime.Now,
                    Data_Abertura_Original = DateTime.Now,
                    StatusMesa = STATUS_MESA.Aberto.toInt(),
                    Qtde_Pessoas = pessoasNaMesa,
                    Garcom = Login.get.Garcom
                };

                // When joining an existing associated record, the new tab's people are added to it
                // before it is saved and linked: an associated record of 4 people opening a tab of
                // 2 becomes 6.
                if (movMesaAssociacao != null)
                {
                    movMesaAssociacao.Qtde_Pessoas     += movMesa.Qtde_Pessoas;
                    movMesa.Mesa_Associada              = movMesaAssociacao;
                    movMesa.Mesa_Associada__Ide         = movMesaAssociacao.Ide;
                    save(movMesaAssociacao, validMesa: true);
                }

                mov.Movimento_Mesa = movMesa;
                // The movement is saved first with the new table record attached, then saveLight
                // writes the record by Ide, inserting or updating it, and the saved record is put
                // back on the movement.
                mov = MovimentoBLL.save(mov, true, false, true, default(LIBERAR_MOVIMENTO), verifEstoque, false, true, true, true, true, false, permiteMovimentoSemProduto);

                movMesa             = saveLight(movMesa);
                mov.Movimento_Mesa  = movMesa;

                MesaBLL.syncAbertaSemProduto(mov);

                return mov;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static Entity.Movimento abrirComandaComClienteSemProdutoTransaction(Entity.Mesa selMesa, Entity.Cli_For cliente, int qtdePessoas = 1)
        {
            // A tab opened for a client with no items takes the Gourmet default operation and
            // price table and the session waiter and second seller; it is opened with stock
            // checking off and an empty product list allowed.
            Entity.Movimento mov = new Entity.Movimento()
            {
                Tipo = TIPO_MOVIMENTO_PEDIDO.toStringDescription(),
                Filial = Login.get.copyFilial,
                Vendedor = Login.get.Garcom,
                Vendedor2 = Login.get.Vendedor2 ?? new FuncionarioForComissaoViewModel(),
                Cli_For = cliente,
                Operacao = Login.get.Gourmet.OperacaoPadraoObj,
                TabelaPreco = Login.get.Gourmet.TabelaPadraoObj,
                Tipo_Operacao = Login.get.Gourmet.OperacaoPadraoObj.Tipo,
                PessoaContato = new Cli_For_Contato(),
            };

            try
            {
                MovimentoBLL.validMesaEmAberto(selMesa, mov);

                DbHelper.instance.BeginTransaction();
                // The order number is drawn inside the transaction, just before the table is
                // opened.
                mov.SenhaPedido = gerarSenhaPedido();

                mov = abrirMovimentoMesa(selMesa, Login.get.Filial, mov, qtdePessoas, verifEstoque: false, permiteMovimentoSemProduto: true);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
            return mov;
        }

        /// <summary>A new order's number as the Gourmet's "Gerar senha do pedido" gives it.</summary>
        internal static int gerarSenhaPedido()
        {
            int tipoSenha = Login.get.Gourmet.TipoGerarSenhaPedido;
            // SEQUENCIAL takes the next number from the Gourmet config, ALEATORIA derives one from
            // the current time, and any other setting yields 0.
            return tipoSenha == Entity.Configs.Gourmet_Config.TIPO_GERAR_SENHA.SEQUENCIAL.toInt() ? Configs.Gourmet_ConfigBLL.generateNewSenhaPedido()
                : tipoSenha == Entity.Configs.Gourmet_Config.TIPO_GERAR_SENHA.ALEATORIA.toInt() ? DateTime.Now.generateRandomNumber() : 0;
        }

        public static Entity.Movimento atrelaClienteComandaTransaction(Entity.Mesa mesa, Entity.Cli_For cliente)
        {
            // With no open movement on the tab, a new empty tab is opened for the client in its
            // own transaction; otherwise the open movement is reloaded, its client changed and
            // saved with empty products allowed, and that second path opens no transaction here.
            Guid movIde = Movimento_MesaBLL.getMovimentoIdeByMesaIfOpen(mesa.Ide);
            if (movIde.isEmpty()) return abrirComandaComClienteSemProdutoTransaction(mesa, cliente);
            else
            {
                Entity.Movimento mov = MovimentoBLL.get(movIde);
                MovimentoBLL.changeClienteMovimento(mov, cliente);
                MovimentoBLL.save(mov, true, permiteMovimentoSemProduto: true);
                MesaBLL.syncAbertaSemProduto(mov);
                return mov;
            }

        }

        [Obsolete("Método substituído pelo checkAnyComandaAssociada(). Necessita refatorar as referências com UnitOwfWork")]
        public static bool old_checkAnyComandaAssociada(Guid movMesaAssociado, DAL.Repositorys.UnitOfWork unitOfWork = null)
        {
            // Repository check for any tab tied to the associated record, filtered on the years of
            // its opening and closing dates and on its status; a unit of work only picks the
            // context the query runs in.
            if (unitOfWork != null)
                return db.Get(i => i.Mesa_Associada__Ide.Equals(movMesaAssociado) && !i.Data_Abertura.Year.Equals(1900) && i.Data_Fechamento.Year.Equals(1900) && (i.StatusMesa.Equals(1) || i.StatusMesa.Equals(2)), unitOfWork.Context).Any();
            else
                return db.Get(i => i.Mesa_Associada__Ide.Equals(movMesaAssociado) && !i.Data_Abertura.Year.Equals(1900) && i.Data_Fechamento.Year.Equals(1900) && (i.StatusMesa.Equals(1) || i.StatusMesa.Equals(2))).Any();
        }

        /// <summary>
        /// True when listComandasRelacionadas finds any open tab tied to the associated record; the
        /// full list is loaded to answer.
        /// </summary>
        public static bool checkAnyComandaAssociada(Guid movMesaAssociado) => listComandasRelacionadas(movMesaAssociado).Any();

        [Obsolete("Método substituído pelo listComandasRelacionadas(). Necessita refatorar as referências com UnitOwfWork")]
        public static List<Entity.Movimento_Mesa> old_listComandasRelacionadas(Guid movMesaAssociado, DAL.Repositorys.UnitOfWork unitOfWork)
        {
            // Repository list of tabs tied to the associated record, Aberto or Conferencia and
            // filtered on the years of their opening and closing dates; unitOfWork must not be
            // null, as its Context is read directly.
            return db.Get(i => i.Mesa_Associada__Ide.Equals(movMesaAssociado) &&
                               !i.Data_Abertura.Year.Equals(1900)             &&
                                i.Data_Fechamento.Year.Equals(1900)          &&
                               (i.StatusMesa.Equals(STATUS_MESA.Aberto.toInt()) || i.StatusMesa.Equals(STATUS_MESA.Conferencia.toInt())), unitOfWork.Context).ToList();
        }

        [Obsolete("Método substituído pelo checkFecharMesaAssociada(). Necessita refatorar as referências com UnitOwfWork")]
        private static void old_checkFecharMesaAssociada(Entity.Movimento_Mesa obj, DAL.Repositorys.UnitOfWork unitOfWork, bool byCountComandas = false)
        {
            // Same decision as checkFecharMesaAssociada, but through the unit of work: the
            // associated record is read with the repository get, then closed with old_fechar or
            // reduced by this tab's people and stored with old_save, which commits the shared
            // repository.
            try
            {
                if (obj.Mesa_Associada__Ide.isNotEmpty())
                {
                    Entity.Movimento_Mesa mesaAssociada = @get(obj.Mesa_Associada__Ide, unitOfWork);

                    // Verifica se a mesa associada está SEM MOVIMENTOS ASSOCIADOS
                    if (!byCountComandas)
                    {
                        if (!old_checkAnyComandaAssociada(obj.Mesa_Associada__Ide, unitOfWork))
                            old_fechar(mesaAssociada, unitOfWork);
                        else
                        {
                            mesaAssociada.Qtde_Pessoas -= obj.Qtde_Pessoas;
                            old_save(mesaAssociada, unitOfWork.Context);
                        }
                    }
                    else
                    {
                        if (old_listComandasRelacionadas(obj.Mesa_Associada__Ide, unitOfWork).Count.Equals(1))
                            old_fechar(mesaAssociada, unitOfWork);
                        else
                        {
                            mesaAssociada.Qtde_Pessoas -= obj.Qtde_Pessoas;
                            old_save(mesaAssociada, unitOfWork.Context);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Settles the associated table record after one of its tabs leaves. Without
        /// byCountComandas the tab has already been saved closed by fechar or cancelar and is out
        /// of the open list, so the table closes when no tab remains. With byCountComandas the
        /// leaving tab is still listed, so the table closes when exactly one remains. Otherwise the
        /// tab's people are subtracted: table of 5, tabs of 2 and 3, removing the 2 leaves 3.
        /// </summary>
        private static void checkFecharMesaAssociada(Entity.Movimento_Mesa obj, bool byCountComandas = false)
        {
            try
            {
                if (obj.Mesa_Associada__Ide.isNotEmpty())
                {
                    // With one argument this binds to the joined SQL read, so the associated
                    // record comes back with its Mesa filled for fechar.
                    Entity.Movimento_Mesa mesaAssociada = Movimento_MesaBLL.get(obj.Mesa_Associada__Ide);

                    // Verifica se a mesa associada está SEM MOVIMENTOS ASSOCIADOS
                    if (!byCountComandas)
                    {
                        if (!checkAnyComandaAssociada(obj.Mesa_Associada__Ide))
                            fechar(mesaAssociada);
                        else
                        {
                            mesaAssociada.Qtde_Pessoas -= obj.Qtde_Pessoas;
                            save(mesaAssociada);
                        }
                    }
                    else
                    {
                        if (listComandasRelacionadas(obj.Mesa_Associada__Ide).Count.Equals(1))
                            fechar(mesaAssociada);
                        else
                        {
                            mesaAssociada.Qtde_Pessoas -= obj.Qtde_Pessoas;
                            save(mesaAssociada);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        [Obsolete("Método substituído pelo fechar(). Necessita refatorar as referências")]
        public static Entity.Movimento_Mesa old_fechar(Entity.Movimento_Mesa o, DAL.Repositorys.UnitOfWork unitOfWork)
        {
            o.Data_Fechamento = DateTime.Now;
            o.StatusMesa = STATUS_MESA.Fechado.toInt();
            o = old_save(o, unitOfWork.Context); // NÃO ALTERAR DE "save()" para "BLL.Movimento_MesaBLL.save()", "Movimento_MesaBLL.old_save()"

            old_checkFecharMesaAssociada(o, unitOfWork);
            return o;
        }

        /// <summary>
        /// Closes a record at the current time with status Fechado, saves it without the table
        /// rule, calls MesaBLL.updateAbertoSemProdutos with false for its table, then settles the
        /// associated table. The save must come first: the check counts open tabs, and only a tab
        /// already saved as Fechado drops out of that count.
        /// </summary>
        public static Entity.Movimento_Mesa fechar(Entity.Movimento_Mesa o)
        {
            o.Data_Fechamento = DateTime.Now;
            o.StatusMesa = STATUS_MESA.Fechado.toInt();
            o.Data_Alteracao = DateTime.Now;
            o = save(o, validMesa: false);

            MesaBLL.updateAbertoSemProdutos(o.Mesa, false);
            checkFecharMesaAssociada(o);
            if (o.Mesa.ApelidoComanda.isNotEmpty())// Limpa as informações de apelido 
                MesaBLL.limpaApelidoComanda(o.Mesa);
            return o;
        }

        /// <summary>
        /// Same flow as fechar with status Cancelado and no updateAbertoSemProdutos call;
        /// validaMesa false lets an order without table be cancelled, which isValid would otherwise
        /// reject.
        /// </summary>
        public static Entity.Movimento_Mesa cancelar(Entity.Movimento_Mesa o, bool validaMesa = true)
        {
            o.Data_Fechamento = DateTime.Now;
            o.StatusMesa = STATUS_MESA.Cancelado.toInt();
            o = save(o, validMesa: validaMesa); // NÃO ALTERAR DE "save()" para "BLL.Movimento_MesaBLL.save()", "Movimento_MesaBLL.old_save()"

            checkFecharMesaAssociada(o);
            if (o.Mesa.ApelidoComanda.isNotEmpty())// Limpa as informações de apelido 
                MesaBLL.limpaApelidoComanda(o.Mesa);
            return o;
        }

        /// <summary>
        /// Counts records in the same inclusive Data_Alteracao window that listByBridge pages
        /// through, giving the total its SKIP and TAKE pages cover.
        /// </summary>
        public static int countMovimentoMesa() => db.Get(i => i.Data_Alteracao >= BridgeBLL.DateRangeToSync.StartDate && i.Data_Alteracao <= BridgeBLL.DateRangeToSync.EndDate).Count();

        /// <summary>
        /// Rules for joining, in order: the target must be identified and differ from the origin
        /// table; an origin with products can't go to a table holding tabs; delivery orders and
        /// 'Entregador' tables are refused; and an origin table holding tabs can only go to a table
        /// whose open movement has no products. A failing rule throws ExceptionFP.
        /// </summary>
        private static void validJuntarMesa(Entity.Movimento movOrigem, Entity.Mesa mesa)
        {
            if (mesa.Ide.isEmpty()) throw new ExceptionFP("Não foi possível identificar a mesa/comanda selecionada.");
            if (movOrigem.Movimento_Mesa.Mesa.Ide.Equals(mesa.Ide)) throw new ExceptionFP("As mesas de origem e destino são as mesmas.");
            if (movOrigem.Produtos.isNotEmpty() && returnMesaIfAssociada(mesa).HasComandasAssociadas) throw new ExceptionFP("A mesa selecionada possui comandas associadas.");
            if (movOrigem.isDelivery()) throw new ExceptionFP("Operação bloqueada para movimentos em processo de delivery.");
            if (mesa.isEntregador()) throw new ExceptionFP("Não é possível juntar com mesa do tipo 'Entregador'");
            if (returnMesaIfAssociada(movOrigem.Movimento_Mesa.Mesa).HasComandasAssociadas && MovimentoBLL.getLastByMesaOnlyIfOpen(mesa, true).Produtos.Any())
                throw new ExceptionFP("A mesa selecionada possui produtos");
        }

        /// <summary>
        /// Joins or moves one table's order into another in one transaction, by one of three paths:
        /// an order going to a free table just moves its record; an order going to a table with an
        /// open movement has its items, financials and people copied there and is closed as
        /// Juntado; a table record holding tabs without a movement of its own either moves or has
        /// its tabs re-associated to the target. KDS entries follow when KDS mode is on.
        /// </summary>
        public static Entity.Movimento juntarMesasTransaction(Entity.Movimento movOrigem, Entity.Funcionario f, Entity.Mesa mesaDestino)
        {
            Entity.Movimento      juntarMesasResult = new Entity.Movimento();
            // The origin table is captured before any path sets Movimento_Mesa.Mesa to the target,
            // so the nickname cleanup and liberaComanda at the end still reach the origin.
            Entity.Mesa           mesaOrigem        = movOrigem.Movimento_Mesa.Mesa;

            try
            {
                validJuntarMesa(movOrigem, mesaDestino);

                // The target's open movement decides the path; it is read before the transaction
                // begins and must not be in conference.
                Entity.Movimento movMesaDestino = MovimentoBLL.getLastByMesaOnlyIfOpen(mesaDestino, true);
                if (movMesaDestino.Movimento_Mesa.StatusMesa.Equals(STATUS_MESA.Conferencia.toInt()))
                    throw new ExceptionFP("Não é possível juntar as mesas. A mesa destino está em conferência");

                // A zero target limit disables the check; otherwise both totals together must fit:
                // limit 100 with origin 60 and target 50 gives 110 and throws.
                if (mesaDestino.Limite.isGreaterThanZero() && movOrigem.Total_Final + movMesaDestino.Total_Final > mesaDestino.Limite)
                    throw new ExceptionFP("Limite de valor da mesa/comanda excedido.");

                DbHelper.instance.BeginTransaction();

                // An origin with an Ide is an order with its own movement; the else branch handles
                // an origin without one, a table record whose tabs are being moved.
                if (movOrigem.Ide.isNotEmpty())
                {
                    if (movMesaDestino.Ide.isEmpty())
                    {
                        // Free target: only the table record changes table and gets a fresh
                        // opening time; the movement, its items and its Ide stay as they are.
                        movOrigem.Movimento_Mesa.Mesa = mesaDestino;
                        movOrigem.Movimento_Mesa.Data_Abertura = DateTime.Now;

                        if (movOrigem.Movimento_Mesa.Mesa_Associada__Ide.isNotEmpty())
                        {
                            checkFecharMesaAssociada(movOrigem.Movimento_Mesa, true);
                            movOrigem.Movimento_Mesa.Mesa_Associada__Ide = Guid.Empty; // Desassocia a mesa e comanda da mesa associada Ex.: CMD00001 sendo movida da MESA05 para MESA20 CMD00001 será desvinculada da Mesa05
                        }

                        save(movOrigem.Movimento_Mesa, validMesa: true);
                        LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Juntar_Mesas.logPermitiu($"Transferiu os itens do movimento {movOrigem.Ide} para a mesa {movOrigem.Movimento_Mesa.Mesa.Ide}"), Tela.Juntar_Mesas, f, movOrigem.Movimento_Mesa.Ide);

                        if (MovimentoProdutoKdsBLL.modoKdsIsAtivo())
                            MovimentoProdutoKdsBLL.changeMesaAtual(mesaDestino, movOrigem.Ide);

                        juntarMesasResult = movOrigem;
                    }
                    else
                    {
                        // Target already open: the origin record points to it through
                        // Movimento_Destino__Ide and is closed now as Juntado.
                        movOrigem.Movimento_Mesa.Movimento_Destino__Ide    = movMesaDestino.Ide;
                        movOrigem.Movimento_Mesa.StatusMesa                = STATUS_MESA.Juntado.toInt();
                        movOrigem.Movimento_Mesa.Data_Fechamento           = DateTime.Now;
                        List<Entity.MovimentoProdutoKds> listMovProdKds    = null;
                        // The origin's KDS entries are loaded once, so each copied item can
                        // retarget its kitchen entry to the target table, the target movement and
                        // the copy's new Ide.
                        if (MovimentoProdutoKdsBLL.modoKdsIsAtivo())
                            listMovProdKds = MovimentoProdutoKdsBLL.getList(movOrigem.Ide);
                        foreach (var movProdDestino in movOrigem.ProdutosOnlyEntradaSaida)
                        {
                            // Related child items are collected from the origin before cloning;
                            // the clone gets a new Ide and the target's next line, and
                            // Movimento_Origem links it back to the origin.
                            List<Entity.Movimento_Produto>          relacionados = movProdDestino.getRelacionados(movOrigem);
                            Entity.Movimento_Produto                movProdOrigem = (Entity.Movimento_Produto)movProdDestino.Clone();
                            movProdOrigem.Linha = movMesaDestino.getNextLinha();
                            movProdOrigem.Ide = Guid.NewGuid();
                            movProdOrigem.Movimento_Origem = movOrigem;
                            if (listMovProdKds != null)
                                MovimentoProdutoKdsBLL.changeMesaAtualAndAdjustAssociacao(listMovProdKds.FirstOrDefault(i => i.MovimentoProduto__Ide.Equals(movProdDestino.Ide)), mesaDestino, movMesaDestino.Ide, movProdOrigem.Ide);

                            // The copy goes in as an already launched item and carries the
                            // original product's couvert flag.
                            MovimentoBLL.addItem(movMesaDestino, movProdOrigem, TIPO_LANCA_ITEM.Lancado.toStringDescription(), adicionado: true, produtoCouvert: movProdDestino.Produto.Produto_Couvert);

                            #region Percorrendo itens relacionados ao item CABECALHO
                            foreach (Entity.Movimento_Produto itemRelacionado in relacionados)
                            {
                                Entity.Movimento_Produto itemRelacionadoAux = (Entity.Movimento_Produto)itemRelacionado.Clone();

                                //Atribuição do identificador do item reça - relacionado ao NOVO item pai
                                itemRelacionadoAux.Ide = Guid.NewGuid();
                                itemRelacionadoAux.Relacionado__Ide = movProdOrigem.Ide;
                                itemRelacionadoAux.Movimento_Origem = movOrigem;

                                // Children get the same launch type and the original product's
                                // couvert flag; a child whose type is PedidoNaoPermitido is passed
                                // with addItemNaoPermitido true.
                                MovimentoBLL.addItem(movMesaDestino, itemRelacionadoAux, TIPO_LANCA_ITEM.Lancado.toStringDescription(), adicionado: true, produtoCouvert: movProdDestino.Produto.Produto_Couvert, addItemNaoPermitido: itemRelacionado.Tipo.Equals(TIPO.PedidoNaoPermitido.toStringDescription()));
                            }
                            #endregion
                        }

                        // Transferência dos financeiros
                        foreach (var movFin in movOrigem.FinanceiroOnlyAtivos)
                        {
                            // Only active financial entries move: each is re-pointed to the target
                            // movement and appended to its list, to be stored with the target's
                            // save below.
                            movFin.Movimento__Ide = movMesaDestino.Ide;
                            movMesaDestino.Financeiro.Add(movFin);
                        }

                        // Head counts are summed: 3 at the origin plus 2 at the target gives 5.
                        movMesaDestino.Movimento_Mesa.Qtde_Pessoas += movOrigem.Movimento_Mesa.Qtde_Pessoas;

                        Guid movMesaAssocOrigem = movMesaDestino.Movimento_Mesa.Mesa_Associada__Ide;
                        // When both records share the same associated table, the origin keeps its
                        // link and that table is untouched; when they differ, the origin leaves
                        // its associated table (closed if this was its last tab) before the link
                        // is cleared.
                        if (!movMesaAssocOrigem.Equals(movOrigem.Movimento_Mesa.Mesa_Associada__Ide))
                        {
                            checkFecharMesaAssociada(movOrigem.Movimento_Mesa, true);
                            movOrigem.Movimento_Mesa.Mesa_Associada__Ide = Guid.Empty; // Desassocia a mesa e comanda da mesa associada Ex.: CMD00001 sendo movida da MESA05 para MESA20 CMD00001 será desvinculada da Mesa05
                        }

                        // The target movement is saved first and becomes the result; then the two
                        // table records, the origin's carrying its Juntado status and closing
                        // time.
                        juntarMesasResult = MovimentoBLL.save(movMesaDestino);
                        save(movOrigem.Movimento_Mesa, validMesa: true);
                        save(movMesaDestino.Movimento_Mesa, validMesa: true);

                        LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Juntar_Mesas.logPermitiu($"Mesclou a mesa do movimento {movOrigem.Ide} para o movimento {movMesaDestino.Ide}"), Tela.Juntar_Mesas, f, movOrigem.Movimento_Mesa.Ide);
                    }
                }
                else
                {
                    // If the target holds no tabs, the origin table record simply moves there with
                    // a fresh opening time, and KDS entries of the origin movement follow.
                    if (!returnMesaIfAssociada(mesaDestino).HasComandasAssociadas)
                    {
                        Guid mesaOriIde = movOrigem.Movimento_Mesa.Mesa.Ide;
                        movOrigem.Movimento_Mesa.Mesa = mesaDestino;
                        movOrigem.Movimento_Mesa.Data_Abertura = DateTime.Now;
                        save(movOrigem.Movimento_Mesa, validMesa: true);
                        LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Juntar_Mesas.logPermitiu($"Transferiu as comandas da mesa {mesaOriIde} para a mesa {movOrigem.Movimento_Mesa.Mesa.Ide}"), Tela.Juntar_Mesas, f, movOrigem.Movimento_Mesa.Mesa.Ide);

                        if (MovimentoProdutoKdsBLL.modoKdsIsAtivo())
                            MovimentoProdutoKdsBLL.changeMesaAtual(mesaDestino, movOrigem.Ide);

                        movOrigem.Movimento_Mesa = movOrigem.Movimento_Mesa;
                        juntarMesasResult = movOrigem;
                    }
                    else
                    {
                        // Movendo o movimento origem, ou seja, o que tem comandas associadas, para uma mesa que tem comandas associadas
                        // unindo as associações existente do movimento origem com as da mesa destino
                        // OBSERVAÇÕES IMPORTANTES, o movimento origem NÃO POSSUI movimentos (SE POSSUIR ALGUM TERIA QUE MOVÊ-LO NA INTERFACE ANTES)
                        movOrigem.Movimento_Mesa.StatusMesa            = STATUS_MESA.Juntado.toInt();
                        movOrigem.Movimento_Mesa.Data_Fechamento       = DateTime.Now;
                        // Each tab of the origin table is re-associated to the target with
                        // associarMesa, which takes the target's open associated record or builds
                        // one and adds the tab's people to it.
                        foreach (Entity.Movimento mov in movOrigem.Movimento_Mesa.ListaComandasAssocidas)
                        {
                            Entity.Movimento  movCopy  = (Entity.Movimento)mov.Clone();

                            // Realiza a troca das mesas da comanda
                            associarMesa(mov.Movimento_Mesa, mov.Ide, mesaDestino);
                        }
                        save(movOrigem.Movimento_Mesa, validMesa: true);

                        LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Juntar_Mesas.logPermitiu($"Mesclou a mesa {movOrigem.Movimento_Mesa.Mesa.Ide} com a mesa destino {mesaDestino.Ide}"), Tela.Juntar_Mesas, f, movOrigem.Movimento_Mesa.Ide);
                    }
                }

                // limpa o apelido da comanda, caso exista
                if (mesaOrigem.ApelidoComanda.isNotEmpty())
                    MesaBLL.limpaApelidoComanda(mesaOrigem);

                if (juntarMesasResult.Movimento_Mesa.Mesa.AbertaSemProduto)
                    MesaBLL.resetComandaAbertaSemProdutos(juntarMesasResult.Movimento_Mesa.Mesa);

                DbHelper.instance.Commit();

                // liberaComanda on the origin and bloqueiaComanda on the target are not defined in
                // this class; they run only after the commit, the same post-commit position the
                // launch and cancel methods give them.
                liberaComanda(mesaOrigem);

                bloqueiaComanda(mesaDestino);

                return juntarMesasResult;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Moves the selected items (ideAMover) from an order to another table carrying
        /// numPessoasMesaDestino people. If the target has no open movement, a new one is cloned
        /// from the origin; otherwise the items go into the target's movement. Whole items are
        /// copied and cancelled at the origin as ItemMovido, partial quantities are split, people
        /// and per-person couvert redistributed, lines and totals recalculated, and both movements
        /// and records saved in one transaction.
        /// </summary>
        public static Entity.Movimento moverItens(Entity.Movimento movOrigem, Entity.Funcionario f, Entity.Mesa mesaDestino, List<Guid> ideAMover, int numPessoasMesaDestino)
        {
            // Selected Ides are resolved against the origin before the transaction; each resolved
            // item carries in qtdeDesmembrado the quantity to move, compared with Qtde below.
            List<Entity.Movimento_Produto> listProdItensParaMover = Movimento_ProdutoBLL.fillItensToMove(movOrigem, ideAMover);

            // Recupera o produto couvert
            Entity.Movimento_Produto produtoCouvert = movOrigem.ProdutosOnlyEntradaSaida.FirstOrDefault(i => i.Produto.Produto_Couvert && i.isSaida()) ?? new Entity.Movimento_Produto();

            try
            {
                DbHelper.instance.BeginTransaction();

                // Validation runs inside the transaction, so a refusal also goes through the
                // catch, with its cancellation undo and rollback.
                validMoverItens(movOrigem, mesaDestino, numPessoasMesaDestino);

                Entity.Movimento movDestino = MovimentoBLL.getLastByMesaOnlyIfOpen(mesaDestino, true);

                int statusMesa = movDestino.Movimento_Mesa.StatusMesa;
                if (statusMesa.Equals(STATUS_MESA.Conferencia.toInt())) throw new ExceptionFP("Não é possível mover itens para uma mesa em conferência");

                // No open movement on the target: a new one is built here. On either path the
                // origin keeps at least one person: 4 people moving 2 leaves 2, moving 4 or 6
                // leaves 1; the target gets the number moved, or adds it to an existing count.
                if(movDestino.Ide.isEmpty())
                {
                    // The clone has products and financials cleared, fresh Ides for movement and
                    // table record, sequence 0, and the target table opened now.
                    Entity.Movimento mov        = (Entity.Movimento)movOrigem.Clone();
                    mov.Produtos.Clear();
                    mov.Financeiro.Clear();

                    mov.Ide                     = Guid.NewGuid();
                    mov.Movimento_Mesa.Ide      = Guid.NewGuid();
                    mov.Sequencia               = 0;
                    mov.Movimento_Mesa.Mesa     = mesaDestino;
                    mov.Movimento_Mesa.Data_Abertura = DateTime.Now;

                    // Percorre a lista de itens com checkbox selecionados
                    foreach (Entity.Movimento_Produto produtoMarcado in listProdItensParaMover)
                    {
                        // Whole item (quantity to move equals the line quantity): the item with
                        // its related children goes to the new movement and the origin line is
                        // cancelled as ItemMovido, which the catch undoes on failure.
                        if (produtoMarcado.Qtde.Equals(produtoMarcado.qtdeDesmembrado))
                        {
                            // Lançar o item removido no novo movimento
                            MovimentoProdutoKdsBLL.repetirOrDesmembrarProduto(mov, movOrigem, Movimento_ProdutoBLL.createMovProdWithRelacionados(produtoMarcado, movOrigem, mov), produtoMarcado.Ide, true);

                            // Cancela o item na mesa origem
                            MovimentoBLL.cancelaItem(movOrigem, produtoMarcado, Login.get.User, null, true, TIPO.ItemMovido);
                        }
                        // Desmembrar o produto / (lançar a quantidade que irá para o novo movimento; dar update na quantidade do item remanescente)
                        else
                        {
                            // Partial move, in two steps on the same object: with Qtde 5 and 2 to
                            // move, values are rescaled 5 to 2 and a copy of 2 created at the
                            // target, then rescaled 2 to 3 so the origin keeps 3. Inputs are
                            // regenerated for the remaining 3, a line already printed is sent to
                            // KDS again as NOVO, and qtdeDesmembrado returns to zero.
                            decimal qtdAtualAux             =   produtoMarcado.Qtde;
                            decimal qtdQueSeraMovida        =   produtoMarcado.qtdeDesmembrado;
                            decimal qtdRemanescente         =   qtdAtualAux - qtdQueSeraMovida;

                            produtoMarcado.Qtde             =   produtoMarcado.qtdeDesmembrado;
                            produtoMarcado.recalculaValoresByNewQtde(produtoMarcado.Qtde, qtdAtualAux);
                            MovimentoProdutoKdsBLL.repetirOrDesmembrarProduto(null, mov, Movimento_ProdutoBLL.createMovProdWithRelacionados(produtoMarcado, movOrigem, mov), produtoMarcado.Ide, true);

                            produtoMarcado.Qtde             =   qtdRemanescente;
                            produtoMarcado.recalculaValoresByNewQtde(produtoMarcado.Qtde, qtdQueSeraMovida);
                            Movimento_ProdutoBLL.regeraInsumos(movOrigem, produtoMarcado);
                            if (produtoMarcado.Impressao_Data.isNotDefaultDate()) MovimentoProdutoKdsBLL.lancaItemKds(movOrigem, produtoMarcado, TIPO_IMPRESSAO_ITEM.NOVO, true);
                            produtoMarcado.qtdeDesmembrado  =   decimal.Zero;
                        }
                    }

                    // Número de pessoas na mesa informada
                    mov.Movimento_Mesa.Qtde_Pessoas        = numPessoasMesaDestino;
                
                    // Diminuir a quantidade de pessoas que está na mesa origem
                    movOrigem.Movimento_Mesa.Qtde_Pessoas  = numPessoasMesaDestino >= movOrigem.Movimento_Mesa.Qtde_Pessoas ? 1 : (movOrigem.Movimento_Mesa.Qtde_Pessoas -= numPessoasMesaDestino);

                    // Inserir o couvert de acordo com o número de pessoas na mesa
                    if(produtoCouvert.Ide.isNotEmpty())
                    { 
                        // The origin couvert is cloned with a new Ide. Per person, the copy takes
                        // the new table's head count and the origin line loses as much: origin
                        // couvert 4, moving 1 person, gives target 1 and origin 3. Per table, the
                        // copy is a single couvert and the origin line is unchanged.
                        var itemCouvertToDest  = (Entity.Movimento_Produto)produtoCouvert.Clone(); itemCouvertToDest.Ide = Guid.NewGuid();
                        var tipoCouvert        = Login.get.Gourmet.Tipo_Cobranca_Couvert;

                        if (tipoCouvert.Equals(Entity.Configs.Gourmet_Config.TIPO_COBRANCA_COUVERT.PorPessoa.toInt()))
                        {
                            itemCouvertToDest.Qtde = mov.Movimento_Mesa.Qtde_Pessoas;
                            produtoCouvert.Qtde = produtoCouvert.Qtde - itemCouvertToDest.Qtde;

                            new Movimento_ProdutoBLL().calcularTotais(mov, produtoCouvert, true, false, false); // Atualizar os valores do produto couvert pois foi modificado para mais ou para menos a QTDE

                            MovimentoBLL.addItem(mov, itemCouvertToDest, Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.Lancado.toStringDescription().ToString(), adicionado: true, produtoCouvert: itemCouvertToDest.Produto.Produto_Couvert);
                        }
                        else
                        {
                            itemCouvertToDest.Qtde = decimal.One;
                            MovimentoBLL.addItem(mov, itemCouvertToDest, Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.Lancado.toStringDescription().ToString(), adicionado: true, produtoCouvert: itemCouvertToDest.Produto.Produto_Couvert);
                        }
                    }

                    // Recalcula as linhas dos itens restantes na origem e os itens movidos para o destino
                    movOrigem.recalculeLinhas_Produtos();
                    // Lines are renumbered and totals recomputed on both sides after the transfer
                    // and before saving, so the stored totals match the remaining and moved items.
                    mov.recalculeLinhas_Produtos();

                    // Altera o totalizador da mesa origem e destino
                    movOrigem.calcTotais();
                    mov.calcTotais();

                    // Each movement is saved before its table record; the new movement's record
                    // carries the Ide set above, so save inserts it as a new row.
                    MovimentoBLL.save(movOrigem,              validMesa: true);
                    Movimento_MesaBLL.save(movOrigem.Movimento_Mesa,     validMesa: true);

                    MovimentoBLL.save(mov,                    validMesa: true);
                    Movimento_MesaBLL.save(mov.Movimento_Mesa,           validMesa: true);

                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Mover_Itens.logPermitiu($"Transferiu itens do movimento {movOrigem.Ide} para o movimento {mov.Ide}"), Tela.Mover_Itens, f, movOrigem.Movimento_Mesa.Ide);

                    // The commit and return sit inside the new-movement branch, so the code below
                    // handles only a target that already has an open movement.
                    DbHelper.instance.Commit();

                    return mov;
                }

                // Percorre a lista de itens com checkbox selecionados
                foreach (Entity.Movimento_Produto produtoMarcado in listProdItensParaMover)
                {
                    if (produtoMarcado.Qtde.Equals(produtoMarcado.qtdeDesmembrado))
                    {
                        // Lançar o item removido no novo movimento
                        MovimentoProdutoKdsBLL.repetirOrDesmembrarProduto(movDestino, movOrigem, Movimento_ProdutoBLL.createMovProdWithRelacionados(produtoMarcado, movOrigem, movDestino), produtoMarcado.Ide, true);

                        // Cancela o item na mesa origem
                        MovimentoBLL.cancelaItem(movOrigem, produtoMarcado, Login.get.User, null, true, TIPO.ItemMovido);
                    }
                    // Desmembrar o produto / (lançar a quantidade que irá para o novo movimento; dar update na quantidade do item remanescente)
                    else
                    {
                        // Same split as the new-movement branch, with the copy going to the
                        // target's existing movement.
                        decimal qtdAtualAux = produtoMarcado.Qtde;
                        decimal qtdQueSeraMovida = produtoMarcado.qtdeDesmembrado;
                        decimal qtdRemanescente = qtdAtualAux - qtdQueSeraMovida;

                        produtoMarcado.Qtde = produtoMarcado.qtdeDesmembrado;
                        produtoMarcado.recalculaValoresByNewQtde(produtoMarcado.Qtde, qtdAtualAux);
                        MovimentoProdutoKdsBLL.repetirOrDesmembrarProduto(null, movDestino, Movimento_ProdutoBLL.createMovProdWithRelacionados(produtoMarcado, movOrigem, movDestino), produtoMarcado.Ide, true);

                        produtoMarcado.Qtde = qtdRemanescente;
                        produtoMarcado.recalculaValoresByNewQtde(produtoMarcado.Qtde, qtdQueSeraMovida);
                        Movimento_ProdutoBLL.regeraInsumos(movOrigem, produtoMarcado);
                        if (produtoMarcado.Impressao_Data.isNotDefaultDate()) MovimentoProdutoKdsBLL.lancaItemKds(movOrigem, produtoMarcado, TIPO_IMPRESSAO_ITEM.NOVO, true);
                        produtoMarcado.qtdeDesmembrado = decimal.Zero;
                    }
                }

                // Número de pessoas na mesa informada
                movDestino.Movimento_Mesa.Qtde_Pessoas += numPessoasMesaDestino;

                // Diminuir a quantidade de pessoas que está na mesa origem
                movOrigem.Movimento_Mesa.Qtde_Pessoas = numPessoasMesaDestino >= movOrigem.Movimento_Mesa.Qtde_Pessoas ? 1 : (movOrigem.Movimento_Mesa.Qtde_Pessoas -= numPessoasMesaDestino);

                // Inserir ou editar o couvert de acordo com o número de pessoas na mesa
                if (produtoCouvert.Ide.isNotEmpty() && Login.get.Gourmet.Tipo_Cobranca_Couvert.Equals(Entity.Configs.Gourmet_Config.TIPO_COBRANCA_COUVERT.PorPessoa.toInt()))
                {
                    // Existing target, per-person charge only: a couvert line already on the
                    // target is set to its new head count and the origin line drops by the number
                    // moved; a target without a couvert line gets none here. Target 2 people with
                    // couvert 2 receiving 1 person gives 3, origin 4 gives 3. Per-table charge
                    // changes neither line.
                    Entity.Movimento_Produto prodCouvertDest = movDestino.ProdutosOnlyEntradaSaida.FirstOrDefault(j => j.Produto.Produto_Couvert && j.isSaida()) ?? new Entity.Movimento_Produto();

                    if (prodCouvertDest.Ide.isNotEmpty())
                    {
                        prodCouvertDest.Qtde = movDestino.Movimento_Mesa.Qtde_Pessoas;
                        new Movimento_ProdutoBLL().calcularTotais(movDestino, prodCouvertDest, true, false, false);
                    }

                    produtoCouvert.Qtde -= numPessoasMesaDestino;
                    new Movimento_ProdutoBLL().calcularTotais(movOrigem, produtoCouvert, true, false, false); // Atualizar os valores do produto couvert pois foi modificado para mais ou para menos a QTDE
                }

                // Recalcula as linhas dos itens restantes na origem e os itens movidos para o destino
                movOrigem.recalculeLinhas_Produtos();
                movDestino.recalculeLinhas_Produtos();

                // Altera o totalizador da mesa origem e destino
                movOrigem.calcTotais();
                movDestino.calcTotais();

                MovimentoBLL.save(movOrigem,              validMesa: true);
                Movimento_MesaBLL.save(movOrigem.Movimento_Mesa, validMesa: true);

                MovimentoBLL.save(movDestino,             validMesa: true);
                Movimento_MesaBLL.save(movDestino.Movimento_Mesa,    validMesa: true);

                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Mover_Itens.logPermitiu($"Transferiu itens do movimento {movOrigem.Ide} para o movimento {movDestino.Ide}"), Tela.Mover_Itens, f, movOrigem.Movimento_Mesa.Ide);

                DbHelper.instance.Commit();

                return movDestino;
            }
            catch
            {
                // Desmarcar os itens que foram cancelados
                foreach (Entity.Movimento_Produto itemDescancelar in listProdItensParaMover)
                {
                    // Before the rollback, MovimentoBLL is asked to undo the ItemMovido
                    // cancellation on every selected item, whether or not that item reached its
                    // cancellation.
                    MovimentoBLL.undoCancelaItem(movOrigem, itemDescancelar, TIPO.ItemMovido);
                }

                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Refuses, in order, an unknown target, the same table, a target holding tabs and a
        /// delivery order; unlike joining, a target with tabs is refused even when the moved items
        /// are few.
        /// </summary>
        private static void validMoverItens(Entity.Movimento movOrigem, Entity.Mesa mesa, int numPessoasMesaDestino)
        {
            if (mesa.Ide.isEmpty()) throw new ExceptionFP("Não foi possível identificar a mesa/comanda selecionada.");
            if (movOrigem.Movimento_Mesa.Mesa.Ide.Equals(mesa.Ide)) throw new ExceptionFP("As mesas de origem e destino são as mesmas.");
            if (returnMesaIfAssociada(mesa).HasComandasAssociadas) throw new ExceptionFP("A mesa selecionada possui comandas associadas.");
            if (movOrigem.isDelivery()) throw new ExceptionFP("Operação bloqueada para movimentos em processo de delivery.");
        }

        /// <summary>
        /// Wraps setaMesaEmConferencia in its own transaction; with bypassSetaMesaAssociada false
        /// the associated table may change status inside the same transaction.
        /// </summary>
        public static void setaMesaEmConferenciaTansaction(Entity.Movimento_Mesa o, Entity.Funcionario func, bool conferencia, bool bypassSetaMesaAssociada = true)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                setaMesaEmConferencia(o, func, conferencia, bypassSetaMesaAssociada);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void setaMesaEmConferencia(Entity.Movimento_Mesa o, Entity.Funcionario func, bool conferencia, bool bypassSetaMesaAssociada = true)
        {
            try
            {
                // The log names a tab when the table is of type COMANDA and a table otherwise; the
                // closing screen logs the move into conference and the closing-cancel screen the
                // move back to Aberto.
                string tipoMesa = "mesa";

                if (o.Mesa.Tipo.Equals(Entity.Mesa.TIPO_MESA.COMANDA.toInt()))
                    tipoMesa = "comanda";

                string      log     = conferencia ? $"Colocou a {tipoMesa} {o.Mesa.Numero} em conferência" : $"Cancelou a conferência da {tipoMesa} {o.Mesa.Numero}";
                Entity.Tela tela    = conferencia ? Tela.Fechar_Mesa : Tela.Cancelar_Fechar_Mesa;
                o.StatusMesa        = conferencia ? STATUS_MESA.Conferencia.toInt() : STATUS_MESA.Aberto.toInt();

                // The record is saved with its new status before the related tabs are read, so it
                // already counts in that status below.
                save(o, validMesa: true);

                // Verifica se essa é a mesa/comanda principal e se os subordinados devem ser alterados também
                if (!bypassSetaMesaAssociada && !o.Mesa_Associada__Ide.Equals(Guid.Empty))
                {
                    // The associated table follows its tabs only when none is left in the old
                    // status: with tabs A and B open, putting A in conference leaves B open and
                    // the table stays Aberto; putting B in conference next leaves none, so the
                    // table becomes Conferencia.
                    Entity.Movimento_Mesa       mesaAssociada              = Movimento_MesaBLL.get(o.Mesa_Associada__Ide);
                    List<Entity.Movimento_Mesa> listComandasRelacionadas   = Movimento_MesaBLL.listComandasRelacionadas(o.Mesa_Associada__Ide);
                    var mesasComandasRelacionadas                          = listComandasRelacionadas.Where(i => i.StatusMesa.Equals(conferencia ? STATUS_MESA.Aberto.toInt() : STATUS_MESA.Conferencia.toInt())).ToList();

                    // Verifica se existe pelo menos uma comanda aberta ou em conferência. Caso exista pelo menos uma comanda aberta, não atualiza o campo StatusMesa @ mesaAssociada
                    if (!mesasComandasRelacionadas.Any())
                    {
                        mesaAssociada.StatusMesa = o.StatusMesa;
                        save(mesaAssociada, validMesa: true);
                    }
                }

                // The log entry is written under Login.get.User and keyed on the record's Ide.
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, tela.logPermitiu(log), tela, Login.get.User, o.Ide);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Moves an associated table and every tab tied to it in or out of conference in one
        /// transaction. The tabs' movements are loaded first, each tab has its promotions
        /// recalculated before its status changes, and bypassSetaMesaAssociada stays true since the
        /// table is set here directly.
        /// </summary>
        public static void setaMesaAndComandasEmConferencia(Entity.Movimento_Mesa mesaAssociada, Entity.Funcionario func, bool conferencia)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                mesaAssociada.ListaComandasAssocidas = MovimentoBLL.listMovimentosWithComandas(mesaAssociada);

                setaMesaEmConferencia(mesaAssociada, func, conferencia, bypassSetaMesaAssociada: true);

                if (mesaAssociada.HasComandasAssociadas)
                {
                    mesaAssociada.ListaComandasAssocidas.ForEach(i =>
                    {
                        ProdutoPromocaoBLL.calcPromocaoMovimento(i);

                        setaMesaEmConferencia(i.Movimento_Mesa, func, conferencia, bypassSetaMesaAssociada: true);
                    });
                }

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Open means a movement in the current branch whose table record is Aberto or Conferencia;
        /// this overload looks it up by table, the next by table record Ide.
        /// </summary>
        public static bool verificaMesaAberta(Entity.Mesa mesa) => getMovimentoIdeByMesaIfOpen(mesa.Ide).isNotEmpty();

        public static bool verificaMesaAberta(Guid ideMovMesa) => getMovimentoIdeByMovimentoMesaIfOpen(ideMovMesa).isNotEmpty();

        /// <summary>
        /// Ties a tab record to a table. The target must be a table and the source a tab; the table
        /// must have no open movement of its own, and its associated record must not be in
        /// conference. When the table holds no tabs, a new associated record is built with the
        /// tab's waiter, because returnMesaIfAssociada returns empty for a record without tabs.
        /// </summary>
        public static Entity.Movimento_Mesa associarMesa(Entity.Movimento_Mesa movMesaComanda, Guid movimentoIde, Entity.Mesa mesaAssociada)
        {
            Entity.Movimento_Mesa movMesaAssociada = new Entity.Movimento_Mesa();
            try
            {
                if (mesaAssociada.isNotMesa()) throw new ExceptionFP("Não é possivel associar à uma comanda.");
                if (movMesaComanda.Mesa.isNotComanda()) throw new ExceptionFP("Não é possível associar uma mesa.");

                Entity.Movimento movMesaAssociadaIsOpen = MovimentoBLL.getLastByMesaOnlyIfOpen(mesaAssociada, true);
                if (!movMesaAssociadaIsOpen.Movimento_Mesa.Ide.isEmpty()) throw new ExceptionFP("A mesa associada não pode ter movimento em aberto.");

                movMesaAssociada = returnMesaIfAssociada(mesaAssociada);
                if (movMesaAssociada.StatusMesa.Equals(STATUS_MESA.Conferencia.toInt())) throw new ExceptionFP("A mesa associada não pode estar em conferência.");

                if (movMesaAssociada.Ide.isEmpty())
                {
                    movMesaAssociada = new Entity.Movimento_Mesa()
                    {
                        Ide = Guid.NewGuid(),
                        Mesa = mesaAssociada,
                        Data_Abertura = DateTime.Now,
                        StatusMesa = STATUS_MESA.Aberto.toInt(),
                        Garcom = movMesaComanda.Garcom,
                    };
                    movMesaAssociada.Data_Abertura_Original = movMesaAssociada.Data_Abertura;
                }

                // A tab without Ide is not linked and the built record not saved; otherwise the
                // tab's people are added (3 plus a tab of 2 gives 5), the table record saved, then
                // the tab linked and saved.
                if (movMesaComanda.Ide.isNotEmpty())
                {
                    // Informa a mesa associada na comanda
                    movMesaAssociada.Qtde_Pessoas = movMesaAssociada.Qtde_Pessoas + movMesaComanda.Qtde_Pessoas;
                    save(movMesaAssociada, validMesa: true);
                    movMesaComanda.Mesa_Associada      = movMesaAssociada;
                    movMesaComanda.Mesa_Associada__Ide = movMesaAssociada.Ide;
                    save(movMesaComanda, validMesa: true);
                }

                // With KDS mode on, the kitchen entries of movimentoIde are pointed at the table
                // even when the tab had no Ide and nothing was linked above.
                if (MovimentoProdutoKdsBLL.modoKdsIsAtivo())
                    MovimentoProdutoKdsBLL.changeMesaAtual(mesaAssociada, movimentoIde);
            }
            catch
            {
                throw;
            }

            return movMesaAssociada;
        }

        public static void autoIncluirAdicionais(Entity.Movimento movimento, Entity.Movimento_Produto movimentoProduto, Entity.TabelaPreco tabelaPreco, FuncionarioForComissaoViewModel vendedor2, int filialEfetivaEstoque = 0)
        {
            // Runs when the PDV allows extras or a Gourmet config is loaded; only extras marked
            // AutoIncluir that are not of the with/without kind and ask for no note and no
            // quantity are added, each built by criaMovimentoProdutoAdicional and included with
            // stock checking.
            if ((Login.get.PDV?.HabilitarAdicionais ?? false) || Login.get.Gourmet != null)
            {
                List<Entity.Adicional> listAdicionais = AdicionalBLL.getListAdicionaisToGourmet(movimentoProduto.Produto);

                if (listAdicionais.Any())
                {
                    foreach (Entity.Adicional adicional in listAdicionais.Where(i => !i.isTipoComSem() && !i.SolicitarObservacao && !i.SolicitarQtde && i.AutoIncluir))
                    {
                        Entity.Movimento_Produto movProdutoAdicional;
                        movProdutoAdicional = criaMovimentoProdutoAdicional(adicional.ProdutoAdicional, movimentoProduto.Ide, adicional.Tipo, movimento.Vendedor, movimento, tabelaPreco, observacao: "", adicionalPermiteRemover: adicional.PermiteRemover, vendedor2: vendedor2, filialEfetivaEstoque: filialEfetivaEstoque);

                        Movimento_ProdutoBLL.incluirAdicional(movimento, movimentoProduto, movProdutoAdicional, observacao: false, verificaEstoque: true);
                    }

                    // Promotion is computed for the parent item after its extras are in, only when
                    // the product has a promotion type, the session is not a sync bridge, the item
                    // was not changed from XML and the order is not in exchange mode; a product
                    // with no extras registered skips it too.
                    if (!movimentoProduto.Produto.Tipo_Promocao.Equals(ProdutoPromocao.TIPO.SEM_PROMOCAO.toInt()) 
                    && !Login.get.IsSyncBridge 
                    && !movimentoProduto.AlteradoXml
                    && movimento.isNotModoTroca())
                        ProdutoPromocaoBLL.calcPromocaoItem(movimentoProduto, movimento);
                }
            }
        }

        /// <summary>
        /// The app's form (orders sent by the waiter's phone): the item at the label value
        /// (valorEtiqueta, the line's total when given) with the waiter's second seller.
        /// </summary>
        public static Entity.Movimento_Produto lancaDemaisItens(Entity.Movimento movimento, Entity.Produto selProduto, Entity.Funcionario garcom, Entity.TabelaPreco selTabela, decimal qtde,
            decimal valorEtiqueta, FuncionarioForComissaoViewModel vendedor = null)
            => lancaDemaisItens(movimento, selProduto, garcom, selTabela, qtde, 0, valorEtiqueta, vendedor);

        // qtdeComponenteTela = para caso o produto lançado for uma composição, enviar a quantidade informada na tela.
        public static Entity.Movimento_Produto lancaDemaisItens(Entity.Movimento movimento, Entity.Produto selProduto, Entity.Funcionario vendedor, Entity.TabelaPreco selTabela, decimal qtde, decimal qtdeComponenteTela, decimal valorFinal = 0, FuncionarioForComissaoViewModel vendedor2 = null)
        {
            // Adds a further item to an open order: checks run before the transaction; inside it
            // the item is added with discount or addition derived from valorFinal, auto extras
            // follow and the order is saved; printing waits until after the commit.
            Entity.Movimento_Produto     result     = new Entity.Movimento_Produto();
            Entity.ProdutoComposicao     composicao = new Entity.ProdutoComposicao();
            
            try
            {
                qtde = qtde.isNotZero() ? qtde : qtdeComponenteTela;

                MovimentoBLL.validMovimentoEfetivadoOuMesclado(movimento, true);
                validAddItem(movimento, movimento.Movimento_Mesa.Mesa, vendedor);
                Movimento_ProdutoBLL.carregaObjsProdutos(selProduto);

                if (selProduto.Fabricado)
                    composicao = ProdutoComposicaoBLL.getByProdutoToLight(selProduto.Ide);
                    
                // Validação antes de iniciar a transação
                if (selProduto.UtilizaKit)
                {
                    // A kit product with no classifications registered is refused before the
                    // transaction starts.
                    List<Entity.Adicional> listAdicionaisKit = AdicionalBLL.getByProdutoForKit(selProduto.Codigo);
                    
                    if (!listAdicionaisKit.Any())
                        throw new ExceptionFP("O produto do tipo kit não tem classificações cadastradas.");
                }

                // Commission is charged unless the order is a pedido with the Gourmet setting to
                // skip commission on pedidos, or the current time falls in the no-commission
                // interval; a table order under that setting is still charged.
                bool cobrarComissao = (!movimento.isPedido() || !Login.get.Gourmet.NaoCobrarComissaoEmPedidos) && !Login.get.Gourmet.isNaoCobrarComissaoInIntervalo();

                DbHelper.instance.BeginTransaction();

                // Both values come from calcDescontoOuAcrescimoAddItem with valorFinal, qtde and
                // the product's table price: the first with the maximum discount percentage from
                // client and product, the second with the client's addition percentage.
                decimal descontoOuDescproduto       = Movimento_ProdutoBLL.calcDescontoOuAcrescimoAddItem(valorFinal, qtde, selProduto.getPrecoTabela(selTabela), Entity.Movimento_Produto.getDescontoMaximoProduto(movimento.Cli_For.Desc_Percentual, selProduto.Desconto_Maximo_Perc), selProduto.Venda_Por_Preco);
                decimal descontoOuAcreProduto       = Movimento_ProdutoBLL.calcDescontoOuAcrescimoAddItem(valorFinal, qtde, selProduto.getPrecoTabela(selTabela), movimento.Cli_For.AcrescimoPercentual, selProduto.Venda_Por_Preco);

                result = MovimentoBLL.addOutgoingItem(movimento,
                                   selProduto,
                                   vendedor,
                                   qtde,
                                   selTabela,
                                   TIPO_LANCA_ITEM.Lancado.toStringDescription(),
                                   descontoOuDescproduto,
                                   Login.get.Gourmet.ProdSemEstoque,
                                   false,
                                   false,
                                   decimal.Zero,
                                   TIPO.Venda,
                                   composicao.Ide.Equals(Guid.Empty) ? null : composicao, // Passa null caso a composição seja vazia, pois assim será buscada na MovimentoBLL.addItem, como as que then vem 
                                   "",
                                   cobrarComissao,
                                   valorFinal,
                                   null,
                                   true,
                                   true,
                                   false,
                                   false,
                                   false,
                                   cobrarComissao,
                                   descontoOuAcreProduto,
                                   decimal.Zero,
                                   decimal.Zero,
                                   decimal.Zero,
                                   Guid.Empty,
                                   vendedor2,
                                   0,
                                   Guid.Empty,
                                   false,
                                   quantidadeComoValor: true);

                // An item returned without Ide was not added, so the whole launch is rolled back.
                if (result.Ide.isEmpty()) throw new ExceptionFP("Não foi possível incluir o último produto lançado");

                autoIncluirAdicionais(movimento, result, selTabela, vendedor2);

                // A light save of movement and item serves a non-delivery order with no freight
                // and no promotion value on the item; any of those sends the movement through the
                // full save.
                if (movimento.isNotDelivery() && movimento.Valor_Frete.isZero() && result.Valor_Promocao.isZero())
                    movimento = MovimentoBLL.saveLight(movimento, result);
                else
                    movimento = MovimentoBLL.save(movimento, true, false, validMesa: true);

                MesaBLL.syncAbertaSemProduto(movimento);

                DbHelper.instance.Commit();

                // Imprime o item standard caso o usuário não solicite tela para composição
                if (!Login.get.Gourmet.SolicitarTelaComplemento || !result.Produto.Complemento)
                    MovimentoBLL.verificaImpressaoAutomatica(movimento, result);
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
            return result;
        }

        /// <summary>
        /// The app's form of the first item of a table or tab (the phone sends the waiter as
        /// garcom and his second seller as vendedor): stock checked, printed as the window prints it.
        /// </summary>
        public static Entity.Movimento lancaPrimeiroItemTransaction(Entity.Mesa selMesa, Entity.Produto selProduto, Entity.Funcionario garcom, Entity.Cli_For cliente, Entity.Operacao operacao,
            Entity.TabelaPreco selTabela, decimal qtde, int qtdePessoasNaMesa, Entity.Movimento_Mesa selMovMesa_Associada, decimal qtdeComponenteTela, Entity.Cli_For_Contato selContato,
            bool isLancarImpressao, decimal valorEtiqueta = 0, Entity.Mesa mesaAssociada = null, FuncionarioForComissaoViewModel vendedor = null)
            => lancaPrimeiroItemTransaction(selMesa, selProduto, garcom, cliente, operacao, selTabela, qtde, qtdePessoasNaMesa, selMovMesa_Associada, qtdeComponenteTela,
                selContato, true, valorEtiqueta, mesaAssociada, vendedor, isLancarImpressao);

        // qtdeComponenteTela = para caso o produto lançado for uma composição, enviar a quantidade informada na tela.
        public static Entity.Movimento lancaPrimeiroItemTransaction(Entity.Mesa selMesa, Entity.Produto selProduto, Entity.Funcionario vendedor, Entity.Cli_For cliente, Entity.Operacao operacao, Entity.TabelaPreco selTabela, decimal qtde, int qtdePessoasNaMesa, Entity.Movimento_Mesa selMovMesa_Associada, decimal qtdeComponenteTela, Entity.Cli_For_Contato selContato = null, bool verifEstoque = true, decimal valorEtiqueta = 0, Entity.Mesa mesaAssociada = null, FuncionarioForComissaoViewModel selVendedor2 = null, bool isLancarImpressao = false)
        {
            // Opens a table or tab with its first item. The movement is built from the arguments
            // and checked, then one transaction draws the order number, adds couvert and item in
            // memory, and abrirMovimentoMesa saves movement and table record together.
            // selMovMesa_Associada must not be null, as its Ide decides whether the new tab joins
            // that associated record.
            Entity.Movimento             result     = new Entity.Movimento();
            Entity.Movimento_Produto     produto    = new Entity.Movimento_Produto();
            Entity.ProdutoComposicao     composicao = new Entity.ProdutoComposicao();

            try
            {
                // A zero qtde falls back to the screen quantity: qtde 0 with 3 on screen launches
                // 3.
                qtde = qtde != decimal.Zero ? qtde : qtdeComponenteTela;

                selContato = selContato != null ? selContato : new Entity.Cli_For_Contato();

                result = new Entity.Movimento()
                {
                    Tipo            = TIPO_MOVIMENTO_PEDIDO.toStringDescription(),
                    Filial          = Login.get.copyFilial,
                    Vendedor        = vendedor,
                    Vendedor2       = selVendedor2 ?? new FuncionarioForComissaoViewModel(),
                    Cli_For         = cliente,
                    Operacao        = operacao,
                    TabelaPreco     = selTabela,
                    Tipo_Operacao   = operacao.Tipo,
                    PessoaContato   = selContato,
                };

                MovimentoBLL.validMesaEmAberto(selMesa, result);
                validForLancaPrimeiroProduto(result, selMesa, vendedor, selProduto, composicao);

                DbHelper.instance.BeginTransaction();
                result.SenhaPedido = gerarSenhaPedido();

                // Couvert and item are added before the table is opened, so the first save in
                // abrirMovimentoMesa already holds them and permiteMovimentoSemProduto is false on
                // this path.
                produto = addCouvertEItem(result, selMesa, selProduto, vendedor, selTabela, qtde, composicao, qtdePessoasNaMesa, valorEtiqueta, selVendedor2);

                if (selMovMesa_Associada.Ide.isNotEmpty())
                    result = abrirMovimentoMesa(selMesa, Login.get.Filial, result, qtdePessoasNaMesa, selMovMesa_Associada, verifEstoque, false);
                else
                    result = abrirMovimentoMesa(selMesa, Login.get.Filial, result, qtdePessoasNaMesa, verifEstoque: verifEstoque, permiteMovimentoSemProduto: false);
                
                // Fator que associa a comanda a mesa selecionada ao invés de abrir na mesa informada, usado na aba Mesa - botão Ins
                if (mesaAssociada?.Ide.isNotEmpty() ?? false)
                    associarMesa(result.Movimento_Mesa, result.Ide, mesaAssociada);

                // bloqueiaComanda runs only after the commit, on the table the order was opened
                // on.
                DbHelper.instance.Commit();
                bloqueiaComanda(selMesa);
                // Imprime o item standard caso o usuário não solicite tela para composição
                if (!Login.get.Gourmet.SolicitarTelaComplemento || !produto.Produto.Complemento)
                    MovimentoBLL.verificaImpressaoAutomatica(result, produto);
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }

            return result;
        }

        // qtdeComponenteTela = para caso o produto lançado for uma composição, enviar a quantidade informada na tela.
        public static Entity.Movimento lancaPrimeiroItemComandaAbertaTransaction(Entity.Movimento movimento, Entity.Produto selProduto, Entity.Funcionario vendedor, Entity.TabelaPreco selTabela, decimal qtde, decimal qtdeComponenteTela, int qtdePessoasNaMesa, decimal valorFinal = 0, FuncionarioForComissaoViewModel vendedor2 = null)
        {
            // First item for a tab already open without products: the head count is saved first,
            // then couvert and item are added and the movement fully saved, all in one
            // transaction; no order number is drawn and no table record is created.
            Entity.Movimento_Produto     output     = new Entity.Movimento_Produto();
            Entity.ProdutoComposicao     composicao = new Entity.ProdutoComposicao();
            Entity.Mesa                  selMesa    = movimento.Movimento_Mesa.Mesa;

            try
            {
                qtde = qtde.isNotZero() ? qtde : qtdeComponenteTela;

                validForLancaPrimeiroProduto(movimento, selMesa, vendedor, selProduto, composicao);

                DbHelper.instance.BeginTransaction();

                movimento.Movimento_Mesa.Qtde_Pessoas = qtdePessoasNaMesa;
                movimento.Movimento_Mesa = save(movimento.Movimento_Mesa, validMesa: false);

                output = addCouvertEItem(movimento, selMesa, selProduto, vendedor, selTabela, qtde, composicao, qtdePessoasNaMesa, valorFinal, vendedor2);

                movimento = MovimentoBLL.save(movimento, true, false, validMesa: true);

                MesaBLL.syncAbertaSemProduto(movimento);

                DbHelper.instance.Commit();
                bloqueiaComanda(selMesa);

                // Imprime o item standard caso o usuário não solicite tela para composição
                if (!Login.get.Gourmet.SolicitarTelaComplemento || !output.Produto.Complemento)
                    MovimentoBLL.verificaImpressaoAutomatica(movimento, output);
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }

            return movimento;
        }

        // qtdeComponenteTela = para caso o produto lançado for uma composição, enviar a quantidade informada na tela.
        private static Entity.Movimento_Produto addCouvertEItem(Entity.Movimento movimento, Entity.Mesa selMesa, Entity.Produto selProduto, Entity.Funcionario vendedor, Entity.TabelaPreco selTabela, decimal qtde, Entity.ProdutoComposicao composicao, int qtdePessoasNaMesa, decimal valorFinal, FuncionarioForComissaoViewModel vendedor2)
        {
            // Adds the couvert, when configured, and then the item to the movement in memory,
            // without saving; callers save.
            Entity.Movimento_Produto output = new Entity.Movimento_Produto();

            // Commission here depends on the table: with a table it is charged unless the
            // no-commission interval applies; without one it also needs NaoCobrarComissaoEmPedidos
            // to be off.
            bool cobrarComissao = (!selMesa.Ide.isEmpty() || !Login.get.Gourmet.NaoCobrarComissaoEmPedidos) && !Login.get.Gourmet.isNaoCobrarComissaoInIntervalo();

            // Couvert is added only when an active couvert code is set and either couvert on
            // orders is not skipped or a table is selected; quantity is 1 per table, or the head
            // count per person, so 3 people give 3 couverts.
            if (Util.Extensions.StringExtension.isNotEmpty(Login.get.Gourmet.Produto_Couvert_Ativo) && (!Login.get.Gourmet.NaoCobrarCouvertEmPedidos || !selMesa.Ide.isEmpty()))
            {
                decimal qtdeCouvert = (decimal)(Login.get.Gourmet.Tipo_Cobranca_Couvert.Equals(Entity.Configs.Gourmet_Config.TIPO_COBRANCA_COUVERT.PorMesa.toInt()) ? 1 : qtdePessoasNaMesa);

                MovimentoBLL.addOutgoingItem(movimento,
                                             Login.get.Gourmet.Produto_Couvert_AtivoObj,
                                             vendedor,
                                             qtdeCouvert,
                                             selTabela,
                                             TIPO_LANCA_ITEM.Lancado.toStringDescription(),
                                             decimal.Zero, 
                                             true, 
                                             false,
                                             true,
                                             decimal.Zero, 
                                             Entity.Movimento_Produto.TIPO.Venda,
                                             null,
                                             "",
                                             cobrarComissao,
                                             decimal.Zero,
                                             null,
                                             true,
                                             true,
                                             false,
                                             false,
                                             false,
                                             true,
                                             decimal.Zero,
                                             decimal.Zero,
                                             decimal.Zero,
                                             decimal.Zero,
                                             Guid.Empty,
                                             vendedor2,
                                             0,
                                             Guid.Empty,
                                             false);
            }

            // The item's discount and addition come from valorFinal, qtde and the table price,
            // against the client's discount and addition percentages; auto extras are included
            // after it.
            decimal descontoProdutoAux   = Movimento_ProdutoBLL.calcDescontoOuAcrescimoAddItem(valorFinal, qtde, selProduto.getPrecoTabela(selTabela), movimento.Cli_For.Desc_Percentual, selProduto.Venda_Por_Preco);
            decimal descontoProduto      = Movimento_ProdutoBLL.calcDescontoOuAcrescimoAddItem(valorFinal, qtde, selProduto.getPrecoTabela(selTabela), movimento.Cli_For.AcrescimoPercentual, selProduto.Venda_Por_Preco);

            output  = MovimentoBLL.addOutgoingItem(movimento,
                                             selProduto,
                                             vendedor,
                                             qtde,
                                             selTabela,
                                             TIPO_LANCA_ITEM.Lancado.toStringDescription(),
                                             descontoProdutoAux,
                                             Login.get.Gourmet.ProdSemEstoque,
                                             false,
                                             false,
                                             decimal.Zero,
                                             TIPO.Venda,
                                             composicao.Ide.isEmpty() ? null : composicao,
                                             "",
                                             cobrarComissao,
                                             valorFinal,   
                                             null,
                                             true,
                                             true,
                                             false,
                                             false,
                                             false,
                                             cobrarComissao,
                                             descontoProduto,
                                             decimal.Zero,
                                             decimal.Zero,
                                             decimal.Zero,
                                             Guid.Empty,
                                             vendedor2,
                                             0,
                                             Guid.Empty,
                                             false,
                                             quantidadeComoValor: true);

            autoIncluirAdicionais(movimento, output, selTabela, vendedor2);
            return output;
        }

        private static void validForLancaPrimeiroProduto(Entity.Movimento movimento, Entity.Mesa selMesa, Entity.Funcionario vendedor, Entity.Produto selProduto, Entity.ProdutoComposicao composicao)
        {
            // Checks for a first item: movement neither effective nor merged, the validAddItem
            // rules, product objects loaded, and a kit refused when it has no classifications
            // registered.
            MovimentoBLL.validMovimentoEfetivadoOuMesclado(movimento, true);
            validAddItem(movimento, selMesa, vendedor);
            Movimento_ProdutoBLL.carregaObjsProdutos(selProduto);
            if (selProduto.Fabricado)
                composicao = ProdutoComposicaoBLL.getByProdutoToLight(selProduto.Ide);
            if (selProduto.UtilizaKit)
            {
                List<Entity.Adicional> listAdicionaisKit = AdicionalBLL.getByProdutoForKit(selProduto.Codigo);
                if (!listAdicionaisKit.Any())
                    throw new ExceptionFP("O produto do tipo kit não tem classificações cadastradas.");
            }
        }

        // Anotação: Ao chamar esse método, sempre chamar logo depois o método Movimento_ProdutoBLL.incluirAdicional
        public static Entity.Movimento_Produto criaMovimentoProdutoAdicional(Entity.Produto produto, Guid ideRelacionado, int tipoAdicional, Entity.Funcionario selVendedor, Entity.Movimento selObject, Entity.TabelaPreco selTabela, decimal qtd = 1, decimal vUnit = 0, string observacao = "", bool keepValorUnit = false, bool adicionalPermiteRemover = true, FuncionarioForComissaoViewModel vendedor2 = null, int filialEfetivaEstoque = 0)
        {
            // Builds, without saving, an extra line tied to its parent through Relacionado__Ide,
            // with commission off. A seller with code 0 is replaced by the session waiter. Unit
            // price is vUnit when non-zero or when keepValorUnit is set, else the table price: qtd
            // 2, vUnit 0, table price 3.50 gives unit 3.50 and total 7.00, while keepValorUnit
            // with vUnit 0 gives a free extra.
            Movimento_ProdutoBLL.carregaObjsProdutos(produto);

            Entity.Movimento_Produto output = new Entity.Movimento_Produto()
            {
                Tipo                    = TIPO.Adicional.toStringDescription(),
                Filial                  = Login.get.copyFilial,
                Ide                     = Guid.NewGuid(),
                Vendedor                = selVendedor.Codigo.isZero() ? Login.get.Garcom : selVendedor,
                Vendedor2               = vendedor2 ?? new FuncionarioForComissaoViewModel(),
                SomaComissao            = false,
                Linha                   = 0,
                Valor_Unit              = !vUnit.isZero() || keepValorUnit ? vUnit : produto.getPrecoTabela(selTabela),
                Produto                 = produto,
                Qtde                    = qtd,
                Relacionado__Ide        = ideRelacionado,
                Adicional__Tipo         = tipoAdicional,
                Movimento__Ide          = selObject.Ide,
                Calcula_Comissao        = false,
                Complemento             = observacao,
                Adicional__PermiteRemover = adicionalPermiteRemover,
                FilialEfetivaEstoque    = filialEfetivaEstoque
            };
            output.Valor_Total = output.Qtde * output.Valor_Unit;

            return output;
        }

        public static void validAddItem(Entity.Movimento movimento, Entity.Mesa selMesa, Entity.Funcionario selVendedor)
        {
            try
            {
                // Checked in order: a tab when config requires one, a seller when config requires
                // one (code 0 fails), record not in conference, the current total within a
                // positive limit (limit 50 with total 60 fails, limit 0 never does), then the
                // reservation rule; the limit uses the total before the new item.
                if (Login.get.Gourmet.Nao_Permite_Pedido_Sem_Comanda && selMesa.Ide.Equals(Guid.Empty))
                    throw new ExceptionFP("Necessário inserir uma comanda no pedido");

                if (Login.get.Gourmet.Nao_Permite_Pedido_Sem_Vendedor && selVendedor.Codigo.Equals(0))
                    throw new ExceptionFP("Vendedor é obrigatório");

                if (movimento.Movimento_Mesa.StatusMesa.Equals(STATUS_MESA.Conferencia.toInt()))
                    throw new ExceptionFP("A mesa selecionada se encontra em conferência.");
              
                if (selMesa.Limite.isGreaterThanZero() && movimento.Total_Final > selMesa.Limite)
                    throw new ExceptionFP("Limite de valor da mesa/comanda excedido.");

                validMesaReservada(selMesa, movimento);
            }
            catch (Exception)
            {
                throw;
            }
        }

        // getMovimento => True, valida através da mesa (Considerando apenas movimento abertos)
        // getMovimento => False, valida através do movimento
        public static void validMesaReservada(Entity.Mesa mesa, Entity.Movimento movimento, bool getMovimento = false)
        {
            try
            {
                // With getMovimento true the open movement is looked up by table; otherwise the
                // given movement is used.
                Entity.Movimento movimentoConsultado = getMovimento ? MovimentoBLL.getLastByMesaOnlyIfOpen(mesa, true) : movimento; // Irá consultar o movimento apenas de a mesa possuir MOVIMENTO ABERTO e ser reservada

                // Only a table with no open movement is blocked, when its reservation date is
                // outside year 1900 and already reached: reserved for 19:00, it is blocked at
                // 19:05 and free at 18:50, and once a movement exists launches pass.
                if (movimentoConsultado.Ide.Equals(Guid.Empty) && !mesa.ReservaData.Year.Equals(1900) && mesa.ReservaData <= DateTime.Now)
                    throw new ExceptionFP("Não é possível lançar itens em uma mesa reservada");

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Cancels an order that was not made effective in a transaction; after the commit
        /// liberaComanda runs on its table and the order is printed in the given areas and sent to
        /// KDS.
        /// </summary>
        public static void fechaMesaNaoEfetivadaTransaction(Entity.Movimento movimento, Entity.Funcionario f, List<Entity.Configs.AreaImpressaoSaidaConfig> areasImpressao)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                fechaMesaNaoEfetivada(movimento, f, areasImpressao);

                DbHelper.instance.Commit();

                liberaComanda(movimento.Movimento_Mesa.Mesa);

                MovimentoBLL.imprimeMovimentoNasAreasDeImpressaoAndLancaKds(movimento, areasImpressao, true, true, false);
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        // Não usar esse método isolado, sempre envolver a chama numa transação
        // Anotação : Usar esse método apenas no (CANCELAR MOVIMENTO ABERTO GOURMET)
        public static void fechaMesaNaoEfetivada(Entity.Movimento movimento, Entity.Funcionario f, List<Entity.Configs.AreaImpressaoSaidaConfig> areasImpressao)
        {
            MovimentoBLL.validMovimentoEfetivadoOuMesclado(movimento, false);

            // An order with a table is cancelled with the table rule and logged under the table
            // screen; one without a table skips that rule, which isValid would otherwise fail, and
            // is logged as an order. cancelar also settles any associated table.
            bool        searchMesaAssociada  = movimento.Movimento_Mesa.Mesa.Ide.isNotEmpty();

            cancelar(movimento.Movimento_Mesa, validaMesa: searchMesaAssociada);

            if (movimento.Movimento_Mesa.Mesa.ApelidoComanda.isNotEmpty())// Limpa as informações de apelido 
                MesaBLL.limpaApelidoComanda(movimento.Movimento_Mesa.Mesa);

            if (movimento.Movimento_Mesa.Mesa.AbertaSemProduto)
                MesaBLL.resetComandaAbertaSemProdutos(movimento.Movimento_Mesa.Mesa);

            if (searchMesaAssociada)
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Fecha_Mesa_Nao_Efetivada_Gourmet.logPermitiu($"Fechou mesa não efetivada na Filial {Login.get.Filial.Codigo.ToString()} Ide {movimento.Ide}"), Tela.Fecha_Mesa_Nao_Efetivada_Gourmet, f, movimento.Movimento_Mesa.Ide);
            else
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Fecha_Pedido_Nao_Efetivado_Gourmet.logPermitiu($"Fechou pedido não efetivado na Filial {Login.get.Filial.Codigo.ToString()} Ide {movimento.Ide}"), Tela.Fecha_Pedido_Nao_Efetivado_Gourmet, f, movimento.Movimento_Mesa.Ide);
        }

        public static void alteraQtdePessoasNaMesaTransaction(Entity.Movimento movimento, int qtdePessoas)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                // The head count is saved first; when the order has a couvert line and couvert is
                // charged per person, that line is set to the new count and the order saved: 2 to
                // 5 people turns couvert 2 into 5. Per-table charge saves only the record.
                movimento.Movimento_Mesa.Qtde_Pessoas = qtdePessoas;
                movimento.Movimento_Mesa = save(movimento.Movimento_Mesa, validMesa: false);

                if (movimento.ProdutosOnlyEntradaSaida.Any(i => i.Produto.Produto_Couvert) && Login.get.Gourmet.Tipo_Cobranca_Couvert.Equals(Entity.Configs.Gourmet_Config.TIPO_COBRANCA_COUVERT.PorPessoa.toInt()))
                {
                    Entity.Movimento_Produto couvert = movimento.ProdutosOnlyEntradaSaida.Where(i => i.Produto.Produto_Couvert).FirstOrDefault();
                    couvert.Qtde = qtdePessoas;
                    new Movimento_ProdutoBLL().calcularTotais(movimento, couvert, true, false, false);
                    MovimentoBLL.save(movimento, true, false, validMesa: true);
                }

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void validValorNegativoInformarDelivery(decimal valor)
        {
            if (valor.isLessThanZero())
                throw new ExceptionFP("Este valor não pode ser negativo");
        }

        // ATENÇÃO - Nomenclatura pode conbundir pois se "ideMesa" for o movimento mesa não irá retorna nada
        public static Guid getMovimentoIdeByMesaIfOpen(Guid ideMesa)
        {
            var db = new MovimentoDAL();

            var status = new List<int>() {     STATUS_MESA.Aberto.toInt(),
                                                STATUS_MESA.Conferencia.toInt()   };

            // Returns one movement Ide (TOP 1, no ordering) in the current branch whose table
            // record is on this table and Aberto or Conferencia; callers treat an empty Guid as no
            // open movement.
            db.field    = $"TOP 1 {SqlField.tableAndField(() => db.tbl.Ide)}";

            db.join     = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.Movimento_MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_Mesa__Ide, () => db.tbl.Movimento_MesaDR.Ide, db.tbl.TABLE_ALIAS)}";
            
            db.where    = $"{SqlFilter.equal(() => db.tbl.Movimento_MesaDR.Mesa__Ide)} AND " +
                         $"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND " +
                         $"{SqlFilter.inForInt(() => db.tbl.Movimento_MesaDR.StatusMesa, status)}";

            db.param    = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.Mesa__Ide), SqlDbType.UniqueIdentifier,  ideMesa),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo),             SqlDbType.Int,               Entity.Login.get.Filial.Codigo)
            };

            return db.execScalarGuidJoin();
        }

        // ATENÇÃO - Nomenclatura pode conbundir pois se "ideMovimentoMesa" for o movimento mesa não irá retorna nada
        public static Guid getMovimentoIdeByMovimentoMesaIfOpen(Guid ideMovimentoMesa)
        {
            var db = new MovimentoDAL();

            var status = new List<int>() {     STATUS_MESA.Aberto.toInt(),
                                                STATUS_MESA.Conferencia.toInt()   };

            // Same lookup keyed on the table record's own Ide.
            db.field    = $"TOP 1 {SqlField.tableAndField(() => db.tbl.Ide)}";

            db.join     = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.Movimento_MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_Mesa__Ide, () => db.tbl.Movimento_MesaDR.Ide, db.tbl.TABLE_ALIAS)}";

            db.where    = $"{SqlFilter.equal(() => db.tbl.Movimento_MesaDR.Ide)} AND " +
                         $"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND " +
                         $"{SqlFilter.inForInt(() => db.tbl.Movimento_MesaDR.StatusMesa, status)}";

            db.param    = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.Ide),       SqlDbType.UniqueIdentifier,       ideMovimentoMesa),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo),             SqlDbType.Int,                    Entity.Login.get.Filial.Codigo)
            };

            return db.execScalarGuidJoin();
        }

        // Usado apenas para chamadas da catraca
        public static bool comandaIsNotCadastradaOrExistsAnyMovimentoAberto(string codigoCatraca)
        {
            var db = new Movimento_MesaDAL();

            var statusToSearchAberto = new List<int>() { STATUS_MESA.Aberto.toInt(), STATUS_MESA.Conferencia.toInt() };

            // Reads the latest record, by opening date, on the table carrying this turnstile code,
            // taking only its Ide, the code and the status.
            db.select   = $"{SqlField.get(() => db.tbl.Ide)},\r\n" +
                         $"{SqlField.get(() => db.tbl.MesaDR.CodigoCatraca)},\r\n" +
                         $"{SqlField.get(() => db.tbl.StatusMesa)}";

            db.join     = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MesaDR.TABLE_ALIAS, () => db.tbl.MesaDR.Ide, () => db.tbl.Mesa__Ide, db.tbl.TABLE_ALIAS) ?? ""}";

            db.where    = SqlFilter.equal(() => db.tbl.MesaDR.CodigoCatraca) ?? "";

            db.param    = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MesaDR.CodigoCatraca), SqlDbType.VarChar, codigoCatraca),
            };
            db.orderby  = $"{SqlOrderBy.descending(() => db.tbl.Data_Abertura) ?? ""}";

            MovimentoValidaCatracaViewModel movMesa = db.getJoinOrderBy(db.tbl.buildIndexConsultaCatraca, db.tbl.fillJoinConsultaCatraca);

            // True when no record carries the code, or when the latest one is Aberto or
            // Conferencia with a movement; a registered tab whose latest record is closed or
            // cancelled gives false.
            return movMesa.CodigoCatraca.isEmpty() || (statusToSearchAberto.Contains(movMesa.StatusMesa) && movMesa.MovimentoIde.isNotEmpty());
        }

        // Somente para BRIDGE
        public static List<Entity.Movimento_Mesa> listMovimentoMesaByIdes(List<Guid> listIdesMovimentoMesa)
        {
            // An empty list returns at once, so no IN filter is built from no values; otherwise
            // records whose Ide is in the list come back, soft-deleted ones (ExcluidoLocal)
            // excluded.
            if (listIdesMovimentoMesa.isEmpty())
                return new List<Entity.Movimento_Mesa>();

            var db = new Movimento_MesaDAL();

            db.where = $"{SqlFilter.inForGuid(() => db.tbl.Ide, listIdesMovimentoMesa.ToList())} AND\r\n" +
                         $"{SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.ExcluidoLocal.toInt()),
            };

            return db.list();
        }

        public static void printConferenciaMesas()
        {
            // Prints one thermal ticket per open table or tab movement, loading each movement in
            // full first; with none open it throws before printing anything.
            List<Guid> listIdeMovimento = MesaBLL.listIdeMovFromMesasAbertas();

            if (!listIdeMovimento.Any())
                throw new ExceptionFP("Não foram encontradas mesas/comandas pendentes.");

            foreach (Guid movIde in listIdeMovimento)
                TicketBLL.printTermica_Ticket(MovimentoBLL.get(movIde), "", default(Entity.LayoutImpressao.TIPO_IMPRESSAO_TICKET), false, false, false, false);
        }
    }
}
