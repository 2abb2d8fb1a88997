/*
 * Applies business rules to photo records stored through FotoDAL: validation, insert-or-update
 * saving, hard or status-based deletion, and filtered queries. Most methods create a FotoDAL,
 * build a where string from SqlFilter helpers and a parameter list whose names come from
 * SqlFilter.get, then call list, get, del or updateField. save is the shared write path. It fills
 * an empty Ide, validates and stamps the record unless the login is a sync bridge, clears bytes
 * for URL-type photos, then picks insert or update by looking up the Ide. The employee, product
 * and transaction helpers set the linking fields or open a DbHelper transaction before delegating
 * to save.
 */
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Media.Imaging;
using Util.Extensions;
using Util.Enumerators;

namespace BLL
{
    public class FotoBLL
    {
        /// <summary>
        /// A picture is demanded only when both Imagem and FotoUrl are empty and the status is not
        /// apagado, so a deleted record passes without one. The link fields must be set and Tabela
        /// must be non-zero, otherwise a generic save error is thrown.
        /// </summary>
        public static void isValid(Entity.Foto obj)
        {

            if (obj.Imagem.isEmpty() && obj.FotoUrl.isEmpty() && obj.Status.isNotApagado()) throw new Util.Exceptions.ExceptionFP("Por favor, selecione uma foto.");

            if (obj.Ide.isEmpty() || obj.RelacionadoIde.isEmpty() || obj.Tabela__Ide.isEmpty() || obj.Tabela.isZero()) throw new Util.Exceptions.ExceptionFP("Erro ao salvar.");
        }

        /// <summary>
        /// Returns true when no row has this Ide; save uses it to choose insert or update. Status
        /// is not filtered, so a row marked Deletado still counts as existing and is updated.
        /// </summary>
        public static bool valNotExists(Entity.Foto obj)
        {
            var db = new FotoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };

            return db.notExists();
        }

        public static void validImage(BitmapImage img)
        {
            // The limit is 1,000,000 bytes of the stream's length, slightly below 1,048,576; for
            // example, a 1,040,000-byte file is rejected.
            if (img.StreamSource.Length > 1000000)//1mb
            {
                throw new Util.Exceptions.ExceptionFP("Imagem muito grande. O tamanho máximo permitido é 1mb.");
            }
        }

        public static void save(Entity.Foto obj)
        {
            // Filling the Ide first means a new photo reaches valNotExists with a fresh Guid,
            // finds no row and is inserted.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            // During bridge sync, validation, the timestamp and SaveWeb are left untouched, so the
            // incoming values are written as received.
            if (!Login.get.IsSyncBridge)
            {
                isValid(obj);
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;//para nao salvar no servidor e salvar somente quando salvar no servidor o objeto principal(ex: Funcionario)
            }

            // URL-type photos are stored with an empty byte array; the picture is reached through
            // FotoUrl instead.
            if (obj.isTipoUrl())
                obj.Imagem = new byte[] { };
            
            var db = new FotoDAL();
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        public static void updateFotoFuncionario(Entity.Funcionario funcionario)
        {
            // Nothing to do when the employee has no photo link and the photo is deleted or has no
            // bytes.
            if (funcionario.Foto__RelacionadoIde.isEmpty() && (funcionario.Foto.Status.isApagado() || funcionario.Foto.Imagem.isEmpty())) return;
            if (Login.get.IsSyncBridge) return;

            // No bytes but an existing link means the photo was removed, so the stored photo is
            // deleted and the employee's link is cleared.
            if (funcionario.Foto.Imagem.isEmpty())
            {
                del(funcionario.Foto);
                FuncionarioBLL.removeRelacionadoIde(funcionario);
            }
            else
            {
                // The photo is tied to the employee's Ide and marked Salvo before going through
                // save.
                funcionario.Foto.Tabela__Ide = funcionario.Ide;
                funcionario.Foto.Status = Registro.Status.Salvo.toInt();
                save(funcionario.Foto);
            }
        }

        public static void del(Entity.Foto obj)
        {
            // Without the bridge on, every row sharing this RelacionadoIde is physically deleted,
            // not only this object.
            if (!Login.get.BridgeOn)
            {
                var db2 = new FotoDAL();
                db2.where = "(" + SqlFilter.equalOnlyField(() => db2.tbl.RelacionadoIde) + ")";
                db2.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db2.tbl.RelacionadoIde), SqlDbType.UniqueIdentifier, obj.RelacionadoIde)
                };
                db2.del();

            }
            else
            {
                // With the bridge on, the stored non-deleted row is loaded and both copies are
                // marked Deletado. The stored copy is saved, so the deletion stays as a row, and
                // the caller's object loses its link.
                var objSalvo = getByRelacionadoIde(obj.RelacionadoIde);
                objSalvo.Status = obj.Status = Registro.Status.Deletado.toInt();
                obj.RelacionadoIde = Guid.Empty;
                save(objSalvo);
            }
        }

        /// <summary>
        /// Deleted rows are excluded, so a photo already marked Deletado is not returned here.
        /// </summary>
        public static Entity.Foto getByRelacionadoIde(Guid pk)
        {
            var db = new FotoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.RelacionadoIde) + ") AND\r\n" +
                          "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.RelacionadoIde), SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Deletado.toInt())
            };
            return db.get();
        }

        public static List<Entity.Foto> listAllBridge()
        {
            var db = new FotoDAL();
            // Selects rows whose DataAlteracao falls in BridgeBLL.DateRangeToSync, using IN and FN
            // suffixes to tell the two parameters apart. Deleted rows are not filtered out, so
            // status changes inside the range are returned too. A null filter becomes an empty
            // where.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            return db.list();
        }

        public static List<Entity.Foto> listAllBridgeUpFuncionario()
        {
            var db = new FotoDAL();
            // The same date range limited to rows whose Tabela is Funcionario, with no null
            // fallback for the range filter.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") + " AND\r\n" +
                          SqlFilter.equal(() => db.tbl.Tabela);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tabela), SqlDbType.Int, TipoTabela.Funcionario.toInt())
            };
            return db.list();
        }

        public static List<Entity.Foto> list(Guid fotoRelacionadoIde)
        {
            var db = new FotoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.RelacionadoIde) + ") AND\r\n" +
                "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")"; 
            db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.RelacionadoIde), SqlDbType.UniqueIdentifier, fotoRelacionadoIde),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Deletado.toInt()),
                };
            return db.list();
        }

        public static List<Entity.Foto> list(List<Guid> relacionadoIdes, bool carregarApagados = false)
        {
            // An empty id list returns at once, so no query is built with an empty IN clause.
            if (!relacionadoIdes.Any()) return new List<Entity.Foto>();

            var db = new FotoDAL();
            db.param = new List<SqlParameter>();
            // inForGuid builds the IN list itself and adds nothing to the parameter list; only the
            // status parameter may be added below.
            db.where = SqlFilter.inForGuid(() => db.tbl.RelacionadoIde, relacionadoIdes) ?? "";

            // carregarApagados set to true keeps Deletado rows in the result.
            if (!carregarApagados)
            {
                db.where +=
                    " AND " +
                    SqlFilter.notEqual(() => db.tbl.Status);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Deletado.toInt()));
            }

            return db.list();
        }

        public static List<Entity.Foto> listFotoPrincipal(Guid fotoRelacionadoIde)
        {
            var db = new FotoDAL();
            // Returns only rows flagged Principal for the relation id that are not deleted.
            db.where = SqlFilter.equal(() => db.tbl.RelacionadoIde) + " AND\r\n" +
                          SqlFilter.equal(() => db.tbl.Principal) + " AND\r\n" +
                          SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.RelacionadoIde), SqlDbType.UniqueIdentifier, fotoRelacionadoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Principal), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Deletado.toInt())
            };
            return db.list();
        }

        public static List<Entity.Foto> listFotoPrincipal(List<Guid> relacionadoIdes)
        {
            // An empty list returns early, as in list.
            if (!relacionadoIdes.Any()) return new List<Entity.Foto>();

            var db = new FotoDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.RelacionadoIde, relacionadoIdes) + " AND\r\n" +
                          SqlFilter.equal(() => db.tbl.Principal) + " AND\r\n" +
                          SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Principal), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Deletado.toInt())
            };
            return db.list();
        }

        public static List<Entity.Foto> listByIdes(List<Guid> ideListFoto)
        {
            // Returns non-deleted photos by their own Ide; an empty list returns an empty result
            // without a query.
            if (ideListFoto.isEmpty()) return new List<Entity.Foto>();

            var db = new FotoDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ideListFoto) + " AND\r\n" +
                          SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Deletado.toInt())
            };
            return db.list();
        }

        public static void save(Entity.Produto obj)
        {
            // Only photos flagged FotoAtualizada are written. Each one gets the product's photo
            // link and Ide before save.
            foreach (var foto in obj.Fotos.Where(i => i.FotoAtualizada))
            {
                foto.RelacionadoIde = obj.Foto__RelacionadoIde;
                foto.Tabela__Ide = obj.Ide;
                save(foto);
            }
        }

        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo)
        {
            var db = new FotoDAL();
            // field sets Tabela__Ide to the new value and where matches the old one. The "old"
            // suffix keeps the two parameters for the same column distinct, so every photo of the
            // old product moves to the new Ide.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Tabela__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Tabela__Ide, "old") + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tabela__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tabela__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo)
            };
            db.updateField();
        }

        public static void delByProdutoIde(Guid ideProduto)
        {
            var foto = getByProdutoIde(ideProduto);
            // Marks the photo Deletado and saves it only when the loaded photo carries a relation
            // id; otherwise nothing changes.
            if (foto.RelacionadoIde.isNotEmpty())
            {
                foto.Status = Registro.Status.Deletado.toInt();
                save(foto);
            }
        }

        public static Entity.Foto getByProdutoIde(Guid ideProduto)
        {
            var db = new FotoDAL();
            // The ideProduto argument is compared with RelacionadoIde, not Tabela__Ide, and
            // deleted rows are skipped.
            db.where = "(" + SqlFilter.equal(() => db.tbl.RelacionadoIde) + ") AND \r\n" +
                       "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.RelacionadoIde), SqlDbType.UniqueIdentifier, ideProduto),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Deletado.toInt())
            };
            return db.get();
        }

        public static Entity.Foto get(Guid ide)
        {
            var foto = new Entity.Foto();
            // An empty Guid yields a new blank Foto without touching the database; otherwise
            // getJoin loads the row.
            if (ide.isNotEmpty())
            {
                var db = new FotoDAL();
                db.where = "(" + SqlFilter.equal (() => db.tbl.Ide) + ")";
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide)
                };
                foto = db.getJoin();
            }
            return foto;
        }

        internal static void delByRelacionadoDivergente(Entity.Produto obj)
        {
            var db = new FotoDAL();
            // Removes the product's photos only when their RelacionadoIde differs from the
            // product's current photo link. The product's own Ide is matched against the photo
            // Tabela__Ide column.
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Tabela__Ide) + " AND\r\n" +
                          SqlFilter.notEqualOnlyField(() => db.tbl.RelacionadoIde);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tabela__Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.RelacionadoIde), SqlDbType.UniqueIdentifier, obj.Foto__RelacionadoIde)
            };
            // Rows are removed outright rather than marked Deletado, so the bridge date-range
            // queries will not return them afterwards.
            db.del();
        }

        public static void fillDownloadImagemUrl(List<Entity.Foto> fotos)
        {
            // Only URL-type photos are downloaded, into ImagemDownloaded; their stored Imagem
            // stays empty as save left it.
            foreach (var foto in fotos.Where(i => i.isTipoUrl()))
            {
                foto.ImagemDownloaded = foto.getFotoArray();
            }
        }
        
        public static void validFotoForMovimento(Entity.Movimento movimento)
        {
            // A movement must already have an Ide, meaning it was saved, before photos can be
            // attached.
            if (movimento.Ide.isEmpty()) throw new Util.Exceptions.ExceptionFP("Grave a sequência antes");
        }

        /// <summary>
        /// All photos are saved together or not at all. Any exception from save rolls back the
        /// whole batch and is rethrown to the caller.
        /// </summary>
        public static void saveFotoTransaction(List<Entity.Foto> fotos)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                foreach (var foto in fotos)
                {
                    BLL.FotoBLL.save(foto);
                }

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
    }
}
