/*
 * Business rules for delivery areas, each pairing a UF, city and neighbourhood (Bairro) with a fee
 * (Valor), stored through AreaEntregaDAL. Every read filters out rows whose Status equals the
 * Delete status value, and deleting is a soft delete: it sets that Status and stores the record
 * again through save. save validates, assigns an Ide when empty, then inserts or updates depending
 * on whether that Ide already exists. saveList and delAreasByValor run several saves or deletes
 * inside one DbHelper transaction and roll back on any exception.
 */
#pragma warning disable CS0120
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DAL.DataRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Util.Exceptions;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util;
using static Util.Enumerators.Registro;
using System.Windows.Forms;
using Entity.Enumerators;
using DevExpress.XtraPrinting.Native;
using Util.Enumerators;

namespace BLL
{
    /// <summary>
    /// Stateless: every method is static and builds its own AreaEntregaDAL, so the where, param,
    /// order and paging settings of one query never leak into another call.
    /// </summary>
    public class AreaEntregaBLL
    {

        #region Validations

        /// <summary>
        /// Checks UF, then Cidade, then Bairro, and throws ExceptionFP with a user-facing message
        /// for the first empty one; the catch rethrows the same exception unchanged.
        /// </summary>
        private static void isValid(AreaEntrega obj)
        {
            try
            {
                if (obj.UF.isEmpty()) throw new Util.Exceptions.ExceptionFP("Selecione a UF");
                if (obj.Cidade.isEmpty()) throw new Util.Exceptions.ExceptionFP("Selecione a cidade");
                if (obj.Bairro.isEmpty()) throw new Util.Exceptions.ExceptionFP("Selecione o bairro");
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Filters on Ide alone, not on Status, so a soft-deleted row still counts as existing and
        /// save updates it rather than inserting a second row with the same key.
        /// </summary>
        public static bool valNotExists(AreaEntrega obj)
        {
            AreaEntregaDAL db = new AreaEntregaDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        #endregion

        public static void save(AreaEntrega obj)
        {
            AreaEntregaDAL db = new AreaEntregaDAL();
            try
            {
                isValid(obj);
                // The key is set before the existence check because valNotExists filters on Ide.
                obj.Ide = (obj.Ide.genGuidIfEmpty());
                // Outside the sync bridge the record is stamped with the local time and SaveWeb is
                // cleared; saves made by the bridge keep the values they arrived with.
                if (Login.get.isNotSyncBridge())
                {
                    obj.DataAlteracao = DateTime.Now;
                    obj.SaveWeb = false;
                }

                // Chooses insert or update by key only, not by address, so two records with the
                // same UF, city and neighbourhood but different Ide are both stored.
                if (valNotExists(obj))
                    db.insert(obj);
                else
                    db.update(obj);
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Saves a batch as one unit: one permission check for the whole list, then one log entry
        /// per saved item, both skipped when running as the sync bridge. An empty list just opens
        /// and commits the transaction.
        /// </summary>
        public static void saveList(List<AreaEntrega> lo)
        {
            try
            {
                // The transaction opens before the permission check, so a denied permission also
                // passes through Rollback in the catch.
                DbHelper.instance.BeginTransaction();

                if (!Login.get.IsSyncBridge)
                    PermissionValidatorBLL.valPermissao(
                        tela: Tela.AreaEntrega,
                        type: TipoPermissionEnumerator.Gravar);
                foreach (AreaEntrega i in lo)
                {
                    // A validation failure on any item stops the loop, and the items already saved
                    // in this call are rolled back with it.
                    save(i);

                    if (!Login.get.IsSyncBridge)
                        LogBLL.save(TipoPermissionEnumerator.Gravar,
                                   Tela.AreaEntrega.logGravou(i.Ide.ToString()),
                                   Tela.AreaEntrega, false);
                }
                DbHelper.instance.Commit();
            }
            catch
            {
                // The bare catch rolls back for any exception and then rethrows it.
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Looks up one record by key, excluding soft-deleted rows; del depends on this to load the
        /// record it marks.
        /// </summary>
        public static AreaEntrega get(Guid pk)
        {
            AreaEntregaDAL db = new AreaEntregaDAL();
            db.where = $@"({ SqlFilter.equal<int>(() => db.tbl.Ide)}) 
                          AND ({ SqlFilter.notEqual<int>(() => db.tbl.Status) })";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Delete.toInt()),
            };

            return db.get();
        }

        /// <summary>
        /// Fee for a movement's address: exact match on UF, Cidade and Bairro taken from
        /// getEnderecoPrincipalOrEntrega, excluding deleted rows, and returns Valor of the record
        /// db.get returns. Unlike listBairrosNaoRelacionados, no accent or case folding is done
        /// here.
        /// </summary>
        public static decimal getValorByEndereco(Movimento movimento)
        {
            AreaEntregaDAL db = new AreaEntregaDAL();
            db.where = $@"({ SqlFilter.equal<int>(()=> db.tbl.UF) }) AND
                            ({ SqlFilter.equal<int>(()=> db.tbl.Cidade) }) AND
                            ({ SqlFilter.equal<int>(()=> db.tbl.Bairro) }) AND
                            ({SqlFilter.notEqual<int>(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
                        {
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.UF), System.Data.SqlDbType.VarChar, movimento.getEnderecoPrincipalOrEntrega.Uf),
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Cidade), System.Data.SqlDbType.VarChar, movimento.getEnderecoPrincipalOrEntrega.Cidade),
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Bairro), System.Data.SqlDbType.VarChar, movimento.getEnderecoPrincipalOrEntrega.Bairro),
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Delete.toInt()),
                        };
            return db.get().Valor;
        }
        /// <summary>
        /// Same query as the Movimento overload, with the three fields read directly from the
        /// person's address.
        /// </summary>
        public static decimal getValorByEndereco(EnderecoPessoa enderecoPessoa)
        {
            AreaEntregaDAL db = new AreaEntregaDAL();
            db.where = $@"({ SqlFilter.equal<int>(()=> db.tbl.UF) }) AND
                            ({ SqlFilter.equal<int>(()=> db.tbl.Cidade) }) AND
                            ({ SqlFilter.equal<int>(()=> db.tbl.Bairro) }) AND
                            ({SqlFilter.notEqual<int>(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
                        {
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.UF), System.Data.SqlDbType.VarChar, enderecoPessoa.Uf),
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Cidade), System.Data.SqlDbType.VarChar, enderecoPessoa.Cidade),
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Bairro), System.Data.SqlDbType.VarChar, enderecoPessoa.Bairro),
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Delete.toInt()),
                        };
            return db.get().Valor;
        }

        /// <summary>
        /// Lists neighbourhoods that appear on clients but have no active delivery area yet, as
        /// AreaEntrega objects the caller can offer for registration.
        /// </summary>
        public static List<AreaEntrega> listBairrosNaoRelacionados()
        {
            AreaEntregaDAL db = new AreaEntregaDAL();
            Cli_ForDAL cliente = new Cli_ForDAL();
            // The select, the filter for a non-empty Bairro and the grouping by UF, Cidade and
            // Bairro are all set on cliente before listBairrosFromClientes is called.
            cliente.select = $@"{SqlField.get(()=> cliente.tbl.UF)}, 
                            {SqlField.get(() => cliente.tbl.Cidade)},
                            {SqlField.get(() => cliente.tbl.Bairro)}";
            cliente.where = $"{SqlFilter.notEqual<int>(()=> cliente.tbl.Bairro)}" ?? "";
            cliente.param = new List<SqlParameter>()
                        {
                            SqlDbParameter.create(SqlFilter.get(()=> cliente.tbl.Bairro), System.Data.SqlDbType.VarChar, String.Empty),
                        };
            cliente.groupby = $"{SqlField.tableAndField(() => cliente.tbl.UF)}, " +
                            $"{SqlField.tableAndField(() => cliente.tbl.Cidade)}, " +
                            $"{SqlField.tableAndField(() => cliente.tbl.Bairro)}";

            List<AreaEntrega> outrosBairros;
            // Called with the default skip and take of 0.
            List<AreaEntrega> bairrosAdd = BLL.AreaEntregaBLL.list();
            outrosBairros = cliente.listBairrosFromClientes();
            // A client neighbourhood is dropped when any active area matches it on all three
            // fields after removeAcentuacao on both sides and with case ignored; for example a
            // client Bairro "centro" matches an area Bairro "CENTRO".
            outrosBairros.RemoveAll(i => bairrosAdd.Any(j => i.UF.removeAcentuacao().Equals(j.UF.removeAcentuacao(), StringComparison.InvariantCultureIgnoreCase) &&
                                                              i.Cidade.removeAcentuacao().Equals(j.Cidade.removeAcentuacao(), StringComparison.InvariantCultureIgnoreCase) &&
                                                              i.Bairro.removeAcentuacao().Equals(j.Bairro.removeAcentuacao(), StringComparison.InvariantCultureIgnoreCase)));

            return outrosBairros;
        }

        /// <summary>
        /// Active areas ordered by UF, then Cidade, then Bairro; skip and take go straight to the
        /// DAL, and callers that pass nothing rely on the defaults of 0.
        /// </summary>
        public static List<AreaEntrega> list(int skip = 0, int take = 0)
        {
            AreaEntregaDAL db = new AreaEntregaDAL();
            db.where = $@"({ SqlFilter.notEqual<int>(() => db.tbl.Status) })";
            db.orderby = $@"{SqlOrderBy.ascending<int>(() => db.tbl.UF)},
                            {SqlOrderBy.ascending<int>(() => db.tbl.Cidade)},
                            {SqlOrderBy.ascending<int>(() => db.tbl.Bairro)}";
            db.param = new List<SqlParameter>()
                        {
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Delete.toInt()),
                        };
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Active areas whose Valor equals the given fee exactly, in the same UF, Cidade, Bairro
        /// order as list.
        /// </summary>
        public static List<AreaEntrega> listByValor(decimal valor)
        {
            AreaEntregaDAL db = new AreaEntregaDAL();
            db.where = $@"({ SqlFilter.equal<int>(() => db.tbl.Valor) }) AND 
                            { SqlFilter.notEqual<int>(() => db.tbl.Status) }";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Valor), System.Data.SqlDbType.Decimal, valor),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Delete.toInt()),
            };

            db.orderby = $@"{SqlOrderBy.ascending<int>(() => db.tbl.UF)},
                            {SqlOrderBy.ascending<int>(() => db.tbl.Cidade)},
                            {SqlOrderBy.ascending<int>(() => db.tbl.Bairro)}";

            return db.listOrderBy();
        }

        /// <summary>
        /// Soft-deletes every active area with the given fee inside one transaction. Each del
        /// checks permission and writes a log entry, so a denied permission on the first area rolls
        /// back the whole batch.
        /// </summary>
        public static void delAreasByValor(decimal valor)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                List<AreaEntrega> outrosBairros = BLL.AreaEntregaBLL.listByValor(valor);
                foreach (AreaEntrega m in outrosBairros)
                    BLL.AreaEntregaBLL.del(m.Ide);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Checks delete permission, writes the log entry, then marks the record deleted; the log
        /// is written before the record is loaded, within any transaction the caller opened.
        /// </summary>
        public static void del(Guid pk)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.AreaEntrega, TipoPermissionEnumerator.Apagar);
                LogBLL.save(TipoPermissionEnumerator.Apagar,
                                    Tela.AreaEntrega.logApagou(pk.ToString()),
                                    Tela.AreaEntrega, false);

                // After Status is set to Delete, save finds the key through valNotExists and
                // updates the row. Outside the sync bridge, DataAlteracao and SaveWeb are also
                // refreshed.
                Entity.AreaEntrega padrao = get(pk); padrao.Status = Util.Extensions.EnumExtension.toInt(Registro.Status.Delete);
                save(padrao);
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// True when an active area with exactly this UF, Cidade and Bairro exists. The object's
        /// own Ide is not excluded, so re-checking an already stored record also returns true.
        /// </summary>
        public static bool isAlreadyAdded(AreaEntrega obj)
        {
            AreaEntregaDAL db = new AreaEntregaDAL();
            db.where = $@"{SqlFilter.equal<int>(() => db.tbl.UF)} AND 
                            {SqlFilter.equal<int>(()=> db.tbl.Cidade)} AND
                            {SqlFilter.equal<int>(()=> db.tbl.Bairro)} AND
                            {SqlFilter.notEqual<int>(()=> db.tbl.Status)}";
            db.param = new List<SqlParameter>()
                        {
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.UF), System.Data.SqlDbType.VarChar, obj.UF),
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Cidade), System.Data.SqlDbType.VarChar, obj.Cidade),
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Bairro), System.Data.SqlDbType.VarChar, obj.Bairro),
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Delete.toInt()),
                        };

            return db.exists();
        }

        public static bool hasNotAnyAreaEntregaByAddress(EnderecoPessoa enderecoPessoa)
        {
            //Não existe nenhuma area de entregas cadastradas para deliverys ou PDVs (ambos onofline e online), 
            //onde a cobrança de taxa de entrega seja baseada nessas locais de area por bairro.
            if ((Login.get.Gourmet != null && Login.get.Gourmet.Delivery_Ativo && Login.get.Gourmet.Tipo_Cobranca_Taxa_Entrega.Equals(Entity.Configs.Gourmet_Config.COBRANCA_TAXA_ENTREGA.AREA_POR_BAIRRO.toInt())) ||
                (Login.get.PDV != null && Login.get.PDV.AtivarDelivery && Login.get.PDV.TipoCobrancaTaxaEntrega.Equals(Entity.Configs.Gourmet_Config.COBRANCA_TAXA_ENTREGA.AREA_POR_BAIRRO.toInt())))
            {
                // Exact match on the three address fields among active rows; returns true only
                // when none is found.
                AreaEntregaDAL db = new AreaEntregaDAL();
                db.where = $@"{SqlFilter.equal<int>(() => db.tbl.UF)} AND 
                            {SqlFilter.equal<int>(()=> db.tbl.Cidade)} AND
                            {SqlFilter.equal<int>(()=> db.tbl.Bairro)} AND
                            {SqlFilter.notEqual<int>(()=> db.tbl.Status)}";
                db.param = new List<SqlParameter>()
                        {
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.UF), System.Data.SqlDbType.VarChar, enderecoPessoa.Uf),
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Cidade), System.Data.SqlDbType.VarChar, enderecoPessoa.Cidade),
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Bairro), System.Data.SqlDbType.VarChar, enderecoPessoa.Bairro),
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Delete.toInt()),
                        };

                return db.notExists();
            }
            else
                return false;
        }

        /// <summary>
        /// Despite the name it always saves. The lookup in the active list is an exact,
        /// case-sensitive match on all three fields; a match gets its Valor overwritten with taxa
        /// and is updated, otherwise a new entity is inserted. For example, an existing area with
        /// Valor 5.00 called with taxa 7.50 ends with Valor 7.50.
        /// </summary>
        public static Entity.AreaEntrega createNewAreaEntregaIfNotExists(string uf, string cidade, string bairro, decimal taxa)
        {
            List<AreaEntrega> areas = BLL.AreaEntregaBLL.list();

            Entity.AreaEntrega newArea = areas.FirstOrDefault(i => i.UF.Equals(uf) && i.Cidade.Equals(cidade) && i.Bairro.Equals(bairro)) ?? new Entity.AreaEntrega();

            newArea.UF = uf;
            newArea.Cidade = cidade;
            newArea.Bairro = bairro;
            newArea.Valor = taxa;

            BLL.AreaEntregaBLL.save(newArea);

            return newArea;
        }

        /// <summary>
        /// Selects only Valor, grouped and ordered by Valor, so the result holds one entry per
        /// distinct fee among the active areas that match the search, paged by skip and take.
        /// </summary>
        public static List<AreaEntrega> listSearchAreaEntrega(string search_criteria, int skip, int take)
        {
            AreaEntregaDAL db = new AreaEntregaDAL();
            db.select = $@"{SqlField.get(()=> db.tbl.Valor)}" ?? "";
            db.where = $@"({ SqlFilter.notEqual<int>(() => db.tbl.Status) })";
            db.groupby = $"{SqlField.tableAndField(()=>db.tbl.Valor)}" ?? "";
            db.orderby = $"{SqlField.tableAndField(() => db.tbl.Valor)}" ?? "";
            db.param = new List<SqlParameter>()
                        {
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Delete.toInt()),
                        };
            // The emptiness check comes first because Substring(0, 1) would throw on an empty
            // string; an empty search adds no filter.
            if (search_criteria.isNotEmpty())
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    // A leading "*" starts a multi-word search: "*cen*sul" becomes "CEN*SUL" after
                    // ToUpper and Substring(1), and then the words CEN and SUL.
                    var list_words = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    // Each field must contain all the words (useAnd: true), and a match on any of
                    // UF, Cidade or Bairro is enough because the three tests are joined with OR.
                    db.where += $" AND ({SqlFilter.likeAll(()=> db.tbl.UF, list_words, true, useAnd: true)}\r\n                                    OR {SqlFilter.likeAll(()=> db.tbl.Cidade, list_words, true, useAnd: true)}\r\n                                    OR {SqlFilter.likeAll(()=> db.tbl.Bairro, list_words, true, useAnd: true)})";
                }
                else
                {

                    // Without the leading "*" this is a prefix search on any of the three fields:
                    // "Cen" is passed as "Cen%", so values that begin with Cen match.
                    db.where += $" AND ({SqlFilter.like(()=> db.tbl.UF)}\r\n                                    OR {SqlFilter.like(()=> db.tbl.Cidade)}\r\n                                    OR {SqlFilter.like(()=> db.tbl.Bairro)})";
                    db.param.AddRange(new List<SqlParameter>()
                        {
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.UF), System.Data.SqlDbType.VarChar, search_criteria + "%"),
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Cidade), System.Data.SqlDbType.VarChar, search_criteria + "%"),
                            SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Bairro), System.Data.SqlDbType.VarChar, search_criteria + "%"),
                        });
                }
            db.skip = skip;
            db.take = take;
            return db.listAllAreasValor();
        }
    }
}
