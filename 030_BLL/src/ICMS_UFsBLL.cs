/*
 * Maintains the table of ICMS rates between an origin and a destination state (UF) and imports it
 * from a downloaded semicolon-separated file. GetCSV fetches the lines and importICMS parses each
 * one, looks up the active row for the pair and passes it to save. save validates the row and then
 * inserts or updates it depending on whether its Ide is already stored. Deletion is a soft delete:
 * del marks the row Inativo inside a transaction, and the pair lookup, list and the Ide-list query
 * filter out inactive rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Util;
using Util.Extensions;
using System.Net;

namespace BLL
{
    public class ICMS_UFsBLL
    {
        static DAL.Repositorys.ICMS_UFsRepository db = new DAL.Repositorys.ICMS_UFsRepository();

        /// <summary>
        /// Throws ExceptionFP on the first rule broken: origin and destination must be non-empty,
        /// and the rate may be zero but not negative.
        /// </summary>
        public static void isValid(Entity.ICMS_UFs obj)
        {
            if (string.IsNullOrEmpty(obj.Origem)) throw new Util.Exceptions.ExceptionFP("UF de origem é obrigatório");
            if (string.IsNullOrEmpty(obj.Destino)) throw new Util.Exceptions.ExceptionFP("UF de destino é obrigatório");
            if (obj.Aliquota < 0) throw new Util.Exceptions.ExceptionFP("Aliquota deve ser positiva");

        }

        /// <summary>
        /// Returns the row for the pair whose Status is not Inativo, so a soft-deleted pair is
        /// skipped. Each parameter is named through the same column selector used in the filter,
        /// which keeps the names in the WHERE text and the parameter list matched.
        /// </summary>
        public static Entity.ICMS_UFs get(string origem, string destino)
        {
            DAL.ICMS_UFsDAL db = new DAL.ICMS_UFsDAL();
            db.where = DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Origem) + @" AND 
                          " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Destino) + @" AND
                          " + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>() {
                            DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Origem), System.Data.SqlDbType.VarChar, origem),
                            DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Destino), System.Data.SqlDbType.VarChar, destino),
                            DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Inativo.toInt())
            };

            return db.get();
        }

        /// <summary>
        /// Reads the whole response and splits it on each character of Environment.NewLine.
        /// RemoveEmptyEntries drops the blanks between the characters, so where NewLine is "\r\n",
        /// the text "SP;RJ;12\r\n\r\nSP;MG;7" gives two lines.
        /// </summary>
        public static string[] GetCSV()
        {
            string url = "https://files.example/files/icms.csv";
            var request = (HttpWebRequest)WebRequest.Create(url);
            string[] strValores;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                strValores = sr.ReadToEnd().Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                sr.Close();
            }

            return strValores;
        }

        //import line of origem;destino;aliquota and save
        public static void importICMS(string line)
        {
            // Only the first three fields are used: a line with extra fields is still imported,
            // and one with fewer than three is skipped silently.
            string[] valores = line.Split(';');

            if (valores.Count() < 3) return;

            // The entity comes from the active row for the pair, so an existing rate keeps its Ide
            // and save updates that row instead of inserting a second one.
            Entity.ICMS_UFs ufs = get(valores[0].ToString(), valores[1].ToString());
            ufs.Origem = valores[0].ToString();
            ufs.Destino = valores[1].ToString();
            decimal aliquota = 0;

            // TryParse only checks the value, and Parse then converts it. Both use the current
            // culture, so "12" gives 12. A negative value gets through here and is rejected by
            // isValid inside save.
            if (decimal.TryParse(valores[2].ToString(), out aliquota))
                ufs.Aliquota = Decimal.Parse(valores[2].ToString());
            else
                throw new Util.Exceptions.ExceptionFP("Erro ao importar linha: " + ufs.Origem + " - " + ufs.Destino);

            save(ufs);
        }



        /// <summary>
        /// Looks only at Ide and ignores Status, so an inactive row with the same Ide still counts
        /// as existing and gets updated.
        /// </summary>
        public static bool valNotExists(Entity.ICMS_UFs obj)
        {
            DAL.ICMS_UFsDAL db = new DAL.ICMS_UFsDAL();

            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Ide) + ")";

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>() {
                            DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };

            return db.notExists();
        }

        public static void save(Entity.ICMS_UFs obj)
        {
            // Validation runs before the Ide is generated or anything is written, so an invalid
            // entity is never stored.
            isValid(obj);

            obj.Ide = obj.Ide.genGuidIfEmpty();
            // Outside the sync bridge, the change time is stamped and SaveWeb is cleared. Rows
            // saved by the bridge keep the values they arrive with.
            if (Entity.Login.get.isNotSyncBridge())
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            DAL.ICMS_UFsDAL db = new DAL.ICMS_UFsDAL();

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);

        }

        public static void del(Guid pk)
        {
            try
            {
                // The permission check and the log entry come before the record is read. A failure
                // in any step goes to the catch, which rolls back and rethrows.
                BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.ICMS_UFs, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Entity.Tela.ICMS_UFs.logApagou(pk.ToString()), Entity.Tela.ICMS_UFs);

                Entity.ICMS_UFs obj = get(pk);

                // The row is kept and only marked Inativo. It goes through save, so it must still
                // pass isValid.
                obj.Status = Util.Enumerators.Registro.Status.Inativo.toInt();
                save(obj);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }

        }


        /// <summary>
        /// Unlike the pair lookup, this has no Status filter, so inactive rows are returned too.
        /// </summary>
        public static Entity.ICMS_UFs get(Guid pk)
        {
            DAL.ICMS_UFsDAL db = new DAL.ICMS_UFsDAL();

            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Ide) + ")";

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>() {
                            DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk)
            };

            return db.get();
        }



        public static List<Entity.ICMS_UFs> list(string search_criteria, string order_by, int skip, int take)
        {
            DAL.ICMS_UFsDAL db = new DAL.ICMS_UFsDAL();

            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + ")";

            // A caller's order_by is placed in the ORDER BY as given. Without one, rows are sorted
            // by origin ascending.
            db.orderby = (!string.IsNullOrEmpty(order_by)) ? order_by : DALCore.Databases.SqlRecords.SqlOrderBy.ascending(() => db.tbl.Origem) ?? "";

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>() {
                            DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Inativo.toInt())
            };

            if (search_criteria.isNotEmpty())
            {
                // A leading "*" switches to multi-term search on Destino. For example, "*sp*rj" is
                // uppercased, stripped of its first character and split into ["SP", "RJ"], which
                // are handed to likeAll. Any other text is bound as one LIKE parameter on Destino.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    List<string> searchCriteriaList = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " AND (" + DALCore.Databases.SqlRecords.SqlFilter.likeAll(() => db.tbl.Destino, searchCriteriaList, true) + ")";
                }
                else
                {

                    db.where += " AND (" + DALCore.Databases.SqlRecords.SqlFilter.like(() => db.tbl.Destino) + ")";
                    db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Destino), System.Data.SqlDbType.VarChar, search_criteria ?? ""));
                }
            }

            // skip and take pass straight through to the paginated query with no range checks.
            db.skip = skip;
            db.take = take;

            return db.listOrderByPagination();
        }

        #region move list

        public static List<Entity.ICMS_UFs> listIcmsUfsByIde(List<Guid> listIcmsIde)
        {
            // An empty Ide list returns an empty result without building a query or an empty IN
            // clause. Inactive rows are excluded from the result.
            if (listIcmsIde.isEmpty())
                return new List<Entity.ICMS_UFs>();

            DAL.ICMS_UFsDAL db = new DAL.ICMS_UFsDAL();

            db.where = DALCore.Databases.SqlRecords.SqlFilter.inForGuid(() => db.tbl.Ide, listIcmsIde) + @" AND
                          " + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>() {
                            DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Inativo.toInt())
            };
            return db.list();
        }

        #endregion
    }
}
