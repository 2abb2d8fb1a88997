using DAL;
using DAL.DataRecords;
using DAL.Repositorys;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Util.Exceptions;
using Util.Extensions;
using Util.Enumerators;
using Util;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public class CestBLL
    {
        public static bool valNotExists(Cest obj)
        {
            var db = new CestDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ")";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide),System.Data.SqlDbType.UniqueIdentifier,obj.Ide)
            };

            return db.notExists();
        }

        private static CestRepository db = new CestRepository();

        private static string UrlImport = "http://downloads.example/files/cest.csv";

        public static void saveToBridge(Cest obj)
        {
            if (obj.Ide.Equals(Guid.Empty))
                obj.Ide = Guid.NewGuid();

            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;

            var objetoJaExistente = getByCodigo(obj.Codigo);

            var db = new CestDAL();

            if (objetoJaExistente.Ide.isNotEmpty() && !obj.Ide.Equals(objetoJaExistente.Ide))
                delByCodigo(objetoJaExistente.Codigo);
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        public static void save(Cest obj)
        {
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            if (obj.Ide.Equals(Guid.Empty))
            {
                obj.Ide = Guid.NewGuid();
                db.Add(obj);
            }
            else
                db.Update(obj);

            db.Commit();
        }

        public static Cest getOrSaveCestNotExist(string codigoCest, string ncm)
        {
            if (codigoCest.isEmpty())
                return new Cest();

            var cest = getByCodigo(codigoCest);

            if (cest.Ide.isEmpty())
            {
                cest.Codigo = cest.Nome = codigoCest;
                cest.NCM = ncm;
                save(cest);
            }
            return cest;
        }

        public static void SaveAndValidPermissao(Cest obj)
        {
            if (!Login.get.IsSyncBridge)
                PermissionValidatorBLL.valPermissao(Tela.Cest, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
            save(obj);
        }

        public static void del(Guid pk)
        {
            try
            {
                isValidDelete(pk);

                PermissionValidatorBLL.valPermissao(Tela.Cest, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                DbHelper.instance.BeginTransaction();

                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Ncm.logApagou(pk.ToString()), Tela.Ncm,false);

                var obj = get(pk);
                obj.Status = Registro.Status.Apagado.toInt();
                SaveAndValidPermissao(obj);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void delByCodigo(string codigo)
        {
            try
            {
                var db = new CestDAL();
                db.where = "(" + SqlFilter.upperEqualOnlyField<int>(() => db.tbl.Codigo) + ")";

                db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo),System.Data.SqlDbType.VarChar,codigo)
            };

                db.del();
            }
            catch (Exception)
            {
                throw;
            }

        }

        public static void isValidDelete(Guid ide)
        {
            var prod = ProdutoBLL.getProdutobyCEST(ide);
            if (!string.IsNullOrEmpty(prod.Codigo))
                throw new ExceptionFP("O CEST não pode ser excluido pois está em uso no produto " + prod.Codigo);
        }

        public static Cest get(string codigo, bool filtraInativos = false)
        {
            var apagado = Registro.Status.Apagado.toInt();
            if (!filtraInativos)
            return db.First(i => i.Codigo == codigo && !i.Status.Equals(apagado)) ?? new Cest();
            else
                return db.First(i => i.Codigo == codigo && i.Inativo == false && !i.Status.Equals(apagado)) ?? new Cest();
        }

        public static Cest get(Guid ide, bool filtraInativos = false)
        {
            var apagado = Registro.Status.Apagado.toInt();
            if (!filtraInativos)
                return db.First(i => i.Ide == ide && !i.Status.Equals(apagado)) ?? new Cest();
            else
                return db.First(i => i.Ide == ide && i.Inativo == false && !i.Status.Equals(apagado)) ?? new Cest();
        }

        public static List<Cest> list(string searchCriteria = "", bool filtrarInativos = false, string orderBy = "", int skip = 0, int take = 0)
        {
            var db = new CestDAL();

            db.orderby = orderBy.isEmpty() ? SqlOrderBy.ascending<int>(() => db.tbl.Codigo) ?? "" : orderBy;

            db.where += SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt()));

            if (filtrarInativos)
            {
                db.where = db.where + " AND " + SqlFilter.notEqual<int>(() => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Inativo), System.Data.SqlDbType.Bit, filtrarInativos));
            }

            if (searchCriteria.isNotEmpty())
            {
                if (searchCriteria.Substring(0, 1).Equals("*"))
                {
                    var keys = searchCriteria.ToUpper().Substring(1).Split('*').ToList();

                    db.where = db.where + " AND (" + SqlFilter.likeAll<int>(() => db.tbl.Nome, keys) + " OR " + SqlFilter.likeAll<int>(() => db.tbl.Codigo, keys, false) + ")";
                }
                else
                {
                    db.where = db.where + " AND (" + SqlFilter.like<int>(() => db.tbl.Nome) + " OR " + SqlFilter.like<int>(() => db.tbl.Codigo) + ")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, searchCriteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, searchCriteria + "%"));
                }
            }

            db.skip = skip;
            db.take = take;

            return db.listOrderByPagination();
        }

        public static void importCest(IProgress<int> progress, ref string status, string caminhoArquivo)
        {
            status = "Processando...";

            progress.Report(1);

            var linhas = Tool.downloadCsvOrCarregaArquivo(UrlImport, caminhoArquivo);

            var obj = new Cest();
            var colunas = linhas.First().Split(';');
            var qtdLinhas = linhas.Skip(1).Count();

            var indexCodigo = colunas.getIndex("Codigo");
            var indexNCM = colunas.getIndex("NCM");
            var indexNome = colunas.getIndex("Nome");
            var indexInativo = colunas.getIndex("Inativo");

            var count = 1;
            foreach (var linha in linhas.Skip(1))
            {
                status = $"{"Importando linha"} {count} de {qtdLinhas}.";

                progress.Report(23);

                count++;
                var reg = new Regex(@";(?=(?:[^""]*""[^""]*"")*(?![^""]*""))");
                var campos = reg.Split(linha);
                campos[indexNome] = campos[indexNome].Trim('"');

                var codigoCest = campos[indexCodigo].PadLeft(7, '0');
                obj = get(codigoCest);


                if (campos.Length > indexCodigo && indexCodigo.isGreaterThanEqualToZero())
                    obj.Codigo = codigoCest;

                if (campos.Length > indexNCM && indexNCM.isGreaterThanEqualToZero())
                    obj.NCM = setCestComMaisDeUmNcm(obj.NCM, campos[indexNCM]);

                if (campos.Length > indexNome && indexNome.isGreaterThanEqualToZero())
                    obj.Nome = campos[indexNome];

                if (campos.Length > indexInativo && indexInativo.isGreaterThanEqualToZero())
                    obj.Inativo = campos[indexInativo].Equals("1");

                SaveAndValidPermissao(obj);
            }

            status = "Processo concluído.";
        }

        private static string setCestComMaisDeUmNcm(string cestNcms, string codigoNcm)
        {
            if (cestNcms.isNotEmpty())
            {
                var arrCestNcm = cestNcms.Split(';');
                if (!arrCestNcm.Contains(codigoNcm))
                    cestNcms += ";" + codigoNcm;
            }
            else
                cestNcms = codigoNcm;

            return cestNcms;
        }

        public static ObservableCollection<NcmContainer> convertNcmStringToObservableCollection(string NCMs) =>
            new ObservableCollection<NcmContainer>(NCMs.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Select(i => new NcmContainer() { NCM = i }));

        public static Cest getByCodigo(string codigo)
        {
            var db = new CestDAL();
            db.where = $@"(" + SqlFilter.equal<int>(() => db.tbl.Codigo) + ")";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo),System.Data.SqlDbType.VarChar, codigo)
            };

            return db.get();
        }

        public static List<Cest> listByIde(List<Guid> idesCest)
        {
            if (idesCest.isEmpty())
                return new List<Cest>();

            var db = new CestDAL();
            db.where = $@"(" + SqlFilter.inForGuid<int>(() => db.tbl.Ide, idesCest) + ")";
            db.param = new List<SqlParameter>();

            return db.list();
        }

        public static Cest getByNCM(string ncm)
        {
            var cest = new Cest();

            if (ncm.Length == 8)
            {
                for (int i = 8; i >= 2; i--)  // de 8 até 2, pois no minimo o CEST tem 2 digitos
                {
                    var ncmTratado = ncm.Length == i ? ncm : ncm.Substring(0, i);

                    var cests = listByNcm(ncmTratado);

                    foreach (var item in cests)
                    {
                        if(cest.Ide.isNotEmpty())
                            break;

                        if (item.NCM.Split(';').Any(n => n.filterChar().Equals(ncmTratado)))
                            cest = item;
                    }

                    if (cest.Ide.isNotEmpty())
                        break;
                }
            }

            return cest;
        }

        public static List<Cest> listByNcm(string ncm)
        {
            var db = new CestDAL();

            db.where = $@"{SqlFilter.like<int>(() => db.tbl.NCM, removeCaracteres: new List<string>() { "." })} AND
                          {SqlFilter.equal<int>(() => db.tbl.Inativo)} AND
                          {SqlFilter.notEqual<int>(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NCM), System.Data.SqlDbType.VarChar, "%" + ncm + "%"),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Inativo), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };

            return db.list();
        }

        public static void valNcm(ObservableCollection<NcmContainer> itemsNCM, string NcmIncluir, string codAtual)
        {
            var codCest = getByNCM(NcmIncluir).Codigo;
            if (!new Regex("^[0-9]{1,8}$").IsMatch(NcmIncluir))
                throw new ExceptionFP("NCM inválido");

            if (codCest.isNotEmpty() || (";" + itemsNCM.join(";") + ";").Contains($";{NcmIncluir};"))
                throw new ExceptionFP($"NCM já está vinculado a outro CEST" + $" ({(codCest.isEmpty() ? codAtual : codCest)})");
        }


        public static List<Cest> listCestByIdes(IEnumerable<Guid> ideCest)
        {
            if (!ideCest.Any())
                return new List<Cest>();

            var db = new CestDAL();
            db.where = SqlFilter.inForGuid<int>(() => db.tbl.Ide, ideCest) + $@" AND 
                            {SqlFilter.notEqual<int>(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };

            return db.list();
        }
    }
}
