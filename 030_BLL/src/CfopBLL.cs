/*
 * Business rules for CFOP records: validation, insert-or-update saving, soft deletion, lookups and
 * paged search, bulk creation of missing codes and CSV import. Most methods build a CfopDAL, write
 * a SQL where string, and attach SqlParameters named from the same property expressions the
 * filters use, so each placeholder has a matching parameter. Deletion only sets Status to deleted
 * and saves, so the reads that should skip deleted rows filter that status out. When
 * Login.get.IsSyncBridge is set, the code range checks are skipped, and save keeps the incoming
 * DataAlteracao and SaveWeb values.
 */
using System.Collections.Generic;
using System.Linq;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util;
using Util.Enumerators;
using Util.Extensions;
using Util.Exceptions;
using DAL.DataRecords;
using System.Data.SqlClient;
using System.Data;
using System.Xml;
using Entity.Enumerators;
using System;
using System.Text.RegularExpressions;

namespace BLL
{
    public class CfopBLL
    {
        /// <summary>
        /// Reports failure by throwing ExceptionFP on the first broken rule, so the returned value
        /// is always true. The code is checked only outside bridge sync, but Nome is required in
        /// every mode.
        /// </summary>
        public static bool isValid(Cfop o)
        {
            CommonBLL.verifBlockedByModoBridge();

            // Zero is tested before the range so it gets its own message; for example, Codigo -5
            // fails the range test and gets the "entre 1 e 9999" message instead.
            if (o.Codigo.Equals(0) && !Login.get.IsSyncBridge)
                throw new ExceptionFP("Código é obrigatório.");
            else if ((o.Codigo < 1 || o.Codigo > 9999) && !Login.get.IsSyncBridge)
                throw new ExceptionFP("Código deve ser entre 1 e 9999.");
            if (string.IsNullOrEmpty(o.Nome))
                throw new ExceptionFP("Nome é obrigatório.");

            return true;
        }
        
        /// <summary>
        /// Matches on Codigo only, with no status filter, so a soft-deleted row still counts as
        /// existing and save updates it instead of inserting a second row with the same code.
        /// </summary>
        public static bool valNotExists(Cfop obj)
        {
            CfopDAL db = new CfopDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Codigo) + ")";

            List<SqlParameter> param = new List<SqlParameter>
                    {
                        SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
                    };
            db.param = param;

            return db.notExists();
        }

        /// <summary>
        /// Code 9999 can never be deleted, and neither can a code still referenced by a non-deleted
        /// ClasseImpostoOperacao row.
        /// </summary>
        public static void isValidDelete(int pk)
        {
            if (pk.Equals(9999))
                throw new ExceptionFP("A Cfop 9999 não pode ser apagada.");
            if (valExistsClasseImpostoOperacao(pk))
                throw new ExceptionFP("CFOP relacionado em classe de imposto operação");
        }

        /// <summary>
        /// Validates first, then decides between insert and update through valNotExists. The change
        /// date is stamped and SaveWeb cleared only outside sync, so records coming from a sync
        /// keep their own values.
        /// </summary>
        public static void save(Cfop obj)
        {
            isValid(obj);

            obj.Ide = obj.Ide.genGuidIfEmpty();

            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            CfopDAL db = new CfopDAL();
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Existing codes, including soft-deleted ones, are left untouched and are not validated;
        /// only new codes are validated and inserted.
        /// </summary>
        public static void saveOnlyIfNotExist(Cfop obj)
        {
            if (valNotExists(obj))
            {
                isValid(obj);

                obj.Ide = obj.Ide.genGuidIfEmpty();

                if (!Login.get.IsSyncBridge)
                {
                    obj.DataAlteracao = DateTime.Now;
                    obj.SaveWeb = false;
                }
                CfopDAL db = new CfopDAL();
                db.insert(obj);
            }
        }

        public static void saveCfopNaoCadastrados(List<Cfop> listCfops)
        {
            foreach (Cfop obj in listCfops)
                saveOnlyIfNotExist(obj);
        }

        /// <summary>
        /// Each new Cfop gets the shared natOp text as its name. An empty natOp makes isValid throw
        /// on the first missing code, which stops the loop while keeping the inserts already made.
        /// </summary>
        public static void saveCfopNaoCadastrados(List<int> listCodigos, string natOp)
        {
            foreach (int cod in listCodigos)
            {
                Cfop obj = new Cfop()
                {
                    Codigo = cod,
                    Nome = natOp,
                };
                saveOnlyIfNotExist(obj);
            }
        }

        /// <summary>
        /// Permission and delete rules are checked before the transaction starts. Inside it, the
        /// log entry, the reload and the status change are applied in order, and any exception is
        /// rethrown after Rollback.
        /// </summary>
        public static void del(int pk)
        {
            try
            {
                isValidDelete(pk);
                PermissionValidatorBLL.valPermissao(Tela.CFOP, TipoPermissionEnumerator.Apagar, null);

                DbHelper.instance.BeginTransaction();

                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.CFOP.logApagou(pk.ToString()), Tela.CFOP, false);
                Cfop del = get(pk);
                // Soft delete: the row stays in the table with a deleted status, so a later save
                // of the same code updates it.
                del.Status = Registro.Status.deleted.toInt();
                save(del);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Code 0 returns a blank Cfop without querying. Any other code returns the non-deleted row
        /// with that Codigo.
        /// </summary>
        public static Cfop get(int pk)
        {
            if (pk.isZero())
                return new Cfop();
            else
            {
                CfopDAL db = new CfopDAL();
                db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Codigo) + ") AND " +
                            SqlFilter.notEqual<int>(() => db.tbl.Status);

                List<SqlParameter> param = new List<SqlParameter>
                    {
                        SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, pk),
                        SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.deleted.toInt()),
                    };
                db.param = param;

                return db.get();
            }
        }

        /// <summary>
        /// Pages the non-deleted rows, ordered by the caller's order_by or by Codigo ascending.
        /// skip and take are passed through for pagination.
        /// </summary>
        public static List<Cfop> list(string search_criteria, string order_by, int skip, int take)
        {
            CfopDAL db = new CfopDAL();
            db.where = "(" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.orderby = !string.IsNullOrEmpty(order_by) ?
                    order_by :
                    SqlOrderBy.ascending<int>(() => db.tbl.Codigo) ?? "";

            List<SqlParameter> param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.deleted.toInt()),
                };
            db.param = param;

            if (!string.IsNullOrEmpty(search_criteria))
            {
                // Substring is reached only after the empty check, so it has at least one
                // character to take. A leading '*' switches to multi-term search: "*venda*merc"
                // becomes ["VENDA","MERC"], and each term goes through likeAll on Nome and on
                // Codigo.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    List<string> arr_search = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " AND ((" + SqlFilter.likeAll<int>(() => db.tbl.Nome, arr_search, true, null, "", null, true) + @")
                        OR (" + SqlFilter.likeAll<int>(() => db.tbl.Codigo, arr_search, false, null, "", null, true) + "))";
                }
                else
                {
                    // Without '*' the search is a prefix match: "51" is bound as "51%" on both
                    // Nome and Codigo as VarChar, so rows whose name or code starts with 51 match.
                    db.where += " AND ((" + SqlFilter.like<int>(() => db.tbl.Nome) + @")
                        OR (" + SqlFilter.like<int>(() => db.tbl.Codigo) + "))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Nome), SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.VarChar, search_criteria + "%"));
                }
            }

            db.skip = skip;
            db.take = take;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// The inner join drops any CFOP that has no matching ClasseImposto. The result can
        /// therefore hold fewer rows than the codes requested, even when every code exists.
        /// </summary>
        public static List<Cfop> listJoinClasseImposto(List<int> listCfop)
        {
            CfopDAL db = new CfopDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.ClasseImpostoDR.allFields();
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.inner, db.tbl.ClasseImpostoDR.TABLE_ALIAS, () => db.tbl.ClasseImposto__Codigo, () => db.tbl.ClasseImpostoDR.Codigo, db.tbl.TABLE_ALIAS) ?? "";
            db.where = "("+ SqlFilter.notEqual<int>(() => db.tbl.Status) + ")" +
                        "  AND (" + SqlFilter.inForInt<int>(() => db.tbl.Codigo, listCfop) + ")";

            List<SqlParameter> param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.deleted.toInt()),
                };
            db.param = param;

            return db.listJoin();
        }

        /// <summary>
        /// Selects every row whose DataAlteracao lies in BridgeBLL's sync date range. There is no
        /// status filter, so soft-deleted rows are included.
        /// </summary>
        public static List<Cfop> listAllBridge()
        {
            CfopDAL db = new CfopDAL();
            db.where = "(" + SqlFilter.between<int>(() => db.tbl.DataAlteracao) + ")";

            List<SqlParameter> param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao,"IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao,"FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
                };
            db.param = param;

            return db.list();
        }

        public static List<Cfop> listCfopByCodigos(List<int> listCodigosCfop)
        {
            // An empty code list returns early, so no query is built with an empty IN list.
            if (!listCodigosCfop.Any())
                return new List<Cfop>();
            else
            {
                CfopDAL db = new CfopDAL();
                db.where = SqlFilter.inForInt<int>(() => db.tbl.Codigo, listCodigosCfop) + @" AND 
                            " + SqlFilter.notEqual<int>(() => db.tbl.Status);
                List<SqlParameter> param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.deleted.toInt()),
                };
                db.param = param;

                return db.list();
            }
        }

        /// <summary>
        /// True when a non-deleted ClasseImpostoOperacao references the given CFOP code;
        /// isValidDelete uses this to block deletion.
        /// </summary>
        public static bool valExistsClasseImpostoOperacao(int codigo) {
            ClasseImpostoOperacaoDAL db = new ClasseImpostoOperacaoDAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Cfop__Codigo) + @" AND " + SqlFilter.notEqual<int>(() => db.tbl.Status);

            List<SqlParameter> param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Cfop__Codigo), SqlDbType.Int, codigo),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.deleted.toInt()),
                };
            db.param = param;

            return db.exists();

        }

        /// <summary>
        /// Collects the distinct non-zero CFOPs of the movement's products. For example, three
        /// codes with only two joined rows means some are missing: the first natOp element of the
        /// XML names the new records, the missing ones are inserted and the join is queried again.
        /// A code that exists without a ClasseImposto is not re-inserted and stays absent.
        /// </summary>
        public static List<Cfop> getListCfopFromMovimento(Movimento mov, string xml)
        {
            List<Cfop> listCfopSql = new List<Cfop>();

            List<int> listCfopMov = mov.ProdutosOnlyEntradaSaida.Where(i=> !i.CFOP.Equals(0)).Select(i => i.CFOP).GroupBy
                (i => i).Select(grp => grp.Key).ToList();

            if (listCfopMov.Count != 0)
            {
                listCfopSql = CfopBLL.listJoinClasseImposto(listCfopMov);
                if (!listCfopMov.Count.Equals(listCfopSql.Count))
                {
                    XmlDocument doc = new XmlDocument {PreserveWhitespace = false};
                    doc.LoadXml(xml);

                    XmlNodeList nodeNatOp = doc.GetElementsByTagName("natOp");
                    string NatOp = nodeNatOp[0].InnerText;

                    saveCfopNaoCadastrados(listCfopMov, NatOp);

                    listCfopSql = CfopBLL.listJoinClasseImposto(listCfopMov);
                }
                
                foreach (Entity.Cfop cfop in listCfopSql)
                {                  
                    // Keeps a CfopMov already set on the row and derives one from the code only
                    // when it is zero.
                    cfop.CfopMov = !cfop.CfopMov.isZero()? cfop.CfopMov : Cfop.getCfopForMovimentoEntrada(cfop.Codigo); //consulta cfop de entrada, respectivo a cfop saida encontrado
                }
                
            }
            return listCfopSql;
        }

        /// <summary>
        /// Unlike the XML overload, this one does not drop zero codes, does not create missing
        /// records, and always overwrites CfopMov.
        /// </summary>
        public static List<Cfop> getListCfopFromMovimento(Movimento mov)
        {
            List<Cfop> listCfopSql = new List<Cfop>();

            List<int> listCfopMov = mov.ProdutosOnlyEntradaSaida.Select(i => i.CFOP).GroupBy
                (i => i).Select(grp => grp.Key).ToList();

            if (listCfopMov.Any())
            {
                listCfopSql = CfopBLL.listJoinClasseImposto(listCfopMov);
                foreach (Entity.Cfop cfop in listCfopSql)
                {
                    
                    cfop.CfopMov = Cfop.getCfopForMovimentoEntrada(cfop.Codigo);//consulta cfop de entrada, respectivo a cfop saida encontrado
                }
            }
            return listCfopSql;
        }

        /// <summary>
        /// Reads the lines from either a download or the given file path. It locates the Codigo and
        /// Nome columns by name in the header row, then upserts one record per data line through
        /// get and save. The caller sees progress through the ref status text.
        /// </summary>
        public static void importCfop(IProgress<int> progress, ref string status, string caminhoArquivo)
        {
            status = "Processando...";
            progress.Report(1);

            string[] lines = Tool.downloadCsvOrCarregaArquivo("https://files.example/files/cfop.csv", caminhoArquivo);

            Cfop cfop = new Cfop();
            string[] nomeCampos = lines.First().Split(';');
            // Counts data lines only, without the header, for messages such as "Importando linha 3
            // de 120.".
            int rowCount = lines.Skip(1).Count();
            int PosCodigo = nomeCampos.getIndex("Codigo");
            int PosNome = nomeCampos.getIndex("Nome");

            int count = 1;
            foreach (string linha in lines.Skip(1)) //Pular o primeiro registro que é o nome dos campos
            {
                status = string.Format("{0} {1} de {2}.", "Importando linha", count, rowCount);
                progress.Report(23);
                count++;

                // Splits on ';' only when an even number of quotes follows, which means the
                // semicolon lies outside quotes; for example, 5102;"Venda; merc" yields two
                // fields.
                Regex CSVParser = new Regex(";(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))"); //Separar por ; desde que não esteja entre aspas
                string[] campos = CSVParser.Split(linha);
                if (campos.Length > PosNome && PosNome.isGreaterThanEqualToZero())
                    campos[PosNome] = campos[PosNome].Trim(new char[] { '"' });


                // A missing Codigo column gives code 0, so get returns a blank Cfop and save
                // rejects it outside sync. The code text is formatted to four characters with '0'
                // before it is converted to an integer.
                int Codigo = campos.Length > PosCodigo && PosCodigo.isGreaterThanEqualToZero() ? campos[PosCodigo].formatString(4, '0').toInt() : 0;
                cfop = get(Codigo);

                if (campos.Length > PosCodigo && PosCodigo.isGreaterThanEqualToZero())
                    cfop.Codigo = Codigo;

                if (campos.Length > PosNome && PosNome.isGreaterThanEqualToZero())
                    cfop.Nome = campos[PosNome].formatMaxLenght(300);

                save(cfop);
            }
            status = "Processo concluído.";
        }
    }
}
