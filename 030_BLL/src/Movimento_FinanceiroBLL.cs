using Entity;
using DAL;
using DAL.Repositorys;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Collections.Generic;
using System;
using System.Data;
using Util.Exceptions;
using Util.Enumerators;
using Util.Extensions;
using Util.CustomClasses;
using System.Data.SqlClient;
using System.Linq;
using DAL.DataRecords;

using System.Linq.Expressions;
using System.Xml;
using static DALCore.Databases.SqlRecords.SqlJoin;
using Entity.Enumerators;
using BLL;

using Entity.Configs;
using Entity.Sped.ViewModel;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public class Movimento_FinanceiroBLL
    {
        private static Movimento_FinanceiroRepository db = new Movimento_FinanceiroRepository();

        public static void isValid(Movimento_Financeiro o, bool validarAdministradora = true, bool pixSaque = false)
        {
            if (o.Linha.isZero())
                throw new ExceptionFP("Linha é obrigatório.");
            if (o.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");
            if (o.Movimento__Ide.isEmpty() && !pixSaque)
                throw new ExceptionFP("Não possui identificador para o movimento");
            if (o.Tipo.isEmpty())
                throw new ExceptionFP("Tipo financeiro é obrigatório.");
            if (o.Valor.isLessThanEqualToZero())
                throw new ExceptionFP("Valor deve ser maior que 0 (zero)");
            if (o.Vencimento.isDefaultDate())
                throw new ExceptionFP("Vencimento é obrigatório.");
            if (o.Forma_Pagamento.Inativo && Login.get.IsSyncBridge == false)
                throw new ExceptionFP("Forma de pagamento Inativa.");
            if (validarAdministradora && o.hasCartaoSemAdministradoraOuTefSemProcessamento())
                throw new ExceptionFP("Existe cartão sem administradora ou TEF sem processamento adicionado no movimento");
            if (o.Tipo.Equals(Financeiro_Conta.TIPO.CHEQUE.toStringDescription()) && o.Banco.Codigo.isZero())
                throw new ExceptionFP("Banco é obrigatório para recebimento em cheque");

        }

        public static bool valNotExists(Guid pk)
        {
            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            db.where = $"({SqlFilter.equal<int>(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk) };
            return db.notExists();
        }

        public static Movimento_Financeiro get(Guid ide)
        {
            if (ide.isEmpty())
                return new Movimento_Financeiro();

            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            db.where = $"({SqlFilter.equal<int>(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return db.get();
        }

        public static List<Guid> listIdesByMovimento(Guid ideMovimento)
        {
            var db = new Movimento_FinanceiroDAL();
            db.field = $@"{SqlField.get<int>(() => db.tbl.Ide)}";
            db.where = $@"{SqlFilter.equal<int>(() => db.tbl.Movimento__Ide)} 
                          AND {SqlFilter.notEqual<int>(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, ideMovimento),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()),
            };
            return db.listOnlyIdes().Select(i => i.Ide).ToList();
        }

        public static void save(Movimento_Financeiro obj, bool validarLiberacao = false, bool fromServerBridge = false, bool validarAdministradora = true, bool movFinanceiroDePixSaque = false)
        {
            obj.Ide = obj.Ide.genGuidIfEmpty();
            obj.setSaveProperties();

            if (Login.get.IsSyncBridge == false)
            {
                isValid(obj, validarAdministradora, movFinanceiroDePixSaque);
                obj.SaveWeb = false;
            }

            if (Login.get.IsSyncBridge && obj.Liberar_Movimento.Equals(Movimento.LIBERAR_MOVIMENTO.DIFERENCA.toInt()))
                obj.Liberar_Movimento = Movimento.LIBERAR_MOVIMENTO.NAO.toInt();

            var objOld = get(obj.Ide) ?? new Movimento_Financeiro();
            var db = new Movimento_FinanceiroDAL();
            if (objOld.Ide.isEmpty())
                db.insert(obj);
            else
            {
                if (validarLiberacao)
                {
                    if (MovimentoBLL.checkLiberacaoMovimento(obj.Liberar_Movimento, objOld.Liberar_Movimento, fromServerBridge))
                        db.update(obj);
                }
                else
                    db.update(obj);
            }

            if (obj.Movimento_TEF.Ide.isNotEmpty())
            {
                obj.Movimento_TEF.Movimento_Financeiro__Ide = obj.Ide;
                MovimentoTEFBLL.save(obj.Movimento_TEF, true);
            }
        }

        public static void old_save(Movimento_Financeiro o, UnitOfWork unitOfWork = null, bool validarLiberacao = false, bool fromServerBridge = false)
        {
            if (o.Ide.isEmpty())
                o.Ide = Guid.NewGuid();

            o.setSaveProperties();

            if (Login.get.IsSyncBridge == false)
            {
                isValid(o);
            }
            if (Login.get.IsSyncBridge && o.Liberar_Movimento.Equals(3))
                o.Liberar_Movimento = 1;

            if (unitOfWork != null)
            {
                if (db.Find(unitOfWork.Context, o.Ide) == null)
                    db.Add(o, unitOfWork.Context);
                else
                    db.Update(o, unitOfWork.Context);
            }
            else
            {
                Movimento_Financeiro objOld = db.Find(o.Ide) as Movimento_Financeiro ?? new Movimento_Financeiro();
                if (objOld.Ide.Equals(Guid.Empty))
                    db.Add(o);
                else
                {
                    if (validarLiberacao)
                    {
                        if (MovimentoBLL.checkLiberacaoMovimento(o.Liberar_Movimento, objOld.Liberar_Movimento, fromServerBridge))
                            db.Update(o);
                    }
                    else
                        db.Update(o);
                }
            }

            if (o.Movimento_TEF.Ide != Guid.Empty)
            {
                o.Movimento_TEF.Movimento_Financeiro__Ide = o.Ide;
                MovimentoTEFBLL.old_save(o.Movimento_TEF, unitOfWork);
            }

            db.Commit();
        }

        public static void saveAndAdd(Movimento_Financeiro obj, Movimento movimento, bool saveObj, bool validarAdministradora = true)
        {
            if (saveObj)
                save(obj, validarAdministradora:validarAdministradora);
            else
                isValid(obj, validarAdministradora);

            if (movimento.Financeiro.Any(i => i.Ide.Equals(obj.Ide)) == false)
                movimento.Financeiro.Add(obj);
        }

        public static void delTroco(Guid movimentoIde, UnitOfWork unitOfWork)
        {
            char tipo = 'R';
            db.Delete("Movimento_Financeiro", string.Format("Movimento__Ide = '{0}' AND Tipo = '{1}'", movimentoIde, tipo));
            db.Commit();
        }

        public static void delAll()
        {
            db.Delete("Movimento_Financeiro", string.Format("Ide <> '{0}'", Guid.Empty));
            db.Commit();
        }

        public static void delByIdeOrUpdateStatusTransaction(Movimento movimento, Movimento_Financeiro movimentoFinanceiro)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Saida.logApagou($"Movimento financeiro do Movimento: {movimento.Ide} - IdeMF: {movimentoFinanceiro.Ide} - Valor: {movimentoFinanceiro.Valor} - Tipo: {movimentoFinanceiro.Tipo}"), Tela.Saida, false);
                delByIdeOrUpdateStatus(movimentoFinanceiro.Ide);
                DbHelper.instance.Commit();
                movimento.Financeiro.RemoveAll(i => i.Ide.Equals(movimentoFinanceiro.Ide));
            }
            catch (Exception ex)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void delByIdeOrUpdateStatus(Guid ideMovimentoFinanceiro)
        {
            MovimentoTEFBLL.delByMovimentoFinanceiro(ideMovimentoFinanceiro);

            if (Login.get.BridgeOn == false)
                delByIde(ideMovimentoFinanceiro);
            else
                delByIdeUpdateStatus(ideMovimentoFinanceiro);
        }

        private static void delByIde(Guid pk)
        {
            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            db.where = $"({SqlFilter.equalOnlyField<int>(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk) };
            db.del();
        }

        private static Movimento_FinanceiroDAL createDALForUpdateStatus()
        {
            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            db.field = $@"{SqlFilter.equalOnlyField<int>(() => db.tbl.Linha)},
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.Data_Alteracao)},
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.Machine_Mac_Alteracao)},
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.Machine_Name_Alteracao)},
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.Save_Versao)},
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.Status)}
                        ";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Linha), SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao), SqlDbType.DateTime,DateTime.Now),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Machine_Mac_Alteracao), SqlDbType.VarChar, Login.get.Machine_Mac),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Machine_Name_Alteracao), SqlDbType.VarChar, Login.get.Machine_Name),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Save_Versao), SqlDbType.VarChar, Login.get.AppVersion),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };

            return db;
        }

        private static void delByIde(List<Movimento_Financeiro> financeiroRemover)
        {
            var anyToRemove = financeiroRemover.Any();
            if (!anyToRemove)
                return;

            var db = createDALForUpdateStatus();
            db.where = $"({SqlFilter.inForGuidOnlyField<int>(() => db.tbl.Ide, financeiroRemover.Select(i => i.Ide).ToList())})";
            db.updateField();
        }

        private static void delByIdeUpdateStatus(Guid ideMovimentoFinanceiro)
        {
            var db = new Movimento_FinanceiroDAL();
            db.field = $"{SqlFilter.equalOnlyField<int>(() => db.tbl.Status)}";
            db.where = $"({SqlFilter.equalOnlyField<int>(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideMovimentoFinanceiro),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()),
            };
            db.updateField();
        }

        public static void delByLinha(Movimento movimento, Guid ideMovimentoFinanceiro)
        {
            MovimentoTEFBLL.delByMovimentoFinanceiro(ideMovimentoFinanceiro);
            delByMovimentoAndLinha(ideMovimentoFinanceiro);
            movimento.Financeiro.RemoveAll(i => i.Ide.Equals(ideMovimentoFinanceiro));
        }

        public static void delByMovimentoAndLinha(Guid ideMovimentoFinanceiro)
        {
            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            if (Login.get.BridgeOn == false)
            {
                db.where = $@"({SqlFilter.equalOnlyField<int>(() => db.tbl.Ide)} AND 
                               {SqlFilter.equalOnlyField<int>(() => db.tbl.Movimento_TEF__Ide)})";
                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideMovimentoFinanceiro),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Movimento_TEF__Ide), SqlDbType.UniqueIdentifier, Guid.Empty)
                };
                db.del();

                updateDeleteFieldsWithTefByLinha(ideMovimentoFinanceiro);
            }
            else
                updateDeleteFieldsByLinha(ideMovimentoFinanceiro);
        }

        public static void delByMovimento(Movimento movimento)
        {
            MovimentoTEFBLL.delByMovimento(movimento.Ide);

            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            db.where = $"{SqlFilter.equalOnlyField<int>(() => db.tbl.Movimento__Ide)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, movimento.Ide)
            };

            updateDeleteFields(db);
            movimento.Financeiro.Clear();
        }

        public static void atualizaLinhasFinanceiroDB(Movimento_Financeiro o)
        {
            try
            {
                Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
                db.field = $"{SqlFilter.equalOnlyField<int>(() => db.tbl.Linha)}";
                db.where = $"{SqlFilter.equalOnlyField<int>(() => db.tbl.Ide)}";
                db.param.AddRange(new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Linha), SqlDbType.Int, o.Linha),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, o.Ide)
                });
                db.updateField();
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static void updateDeleteFieldsByLinha(Guid ideMovimentoFinanceiro)
        {
            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            db.where = $"({SqlFilter.equalOnlyField<int>(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideMovimentoFinanceiro)
            };

            updateDeleteFields(db);
        }

        public static void updateDeleteFieldsWithTefByLinha(Guid ideMovimentoFinanceiro)
        {
            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            db.where = $@"({SqlFilter.equalOnlyField<int>(() => db.tbl.Ide)} AND 
                           {SqlFilter.notEqualOnlyField<int>(() => db.tbl.Movimento_TEF__Ide)})";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideMovimentoFinanceiro),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Movimento_TEF__Ide), SqlDbType.UniqueIdentifier, Guid.Empty)
                };

            updateDeleteFields(db);
        }

        public static void updateDeleteFields(Movimento_FinanceiroDAL db)
        {
            db.field = $@"
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.Linha)},
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.Data_Alteracao)},
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.Machine_Mac_Alteracao)},
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.Machine_Name_Alteracao)},
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.Save_Versao)},
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.Status)},
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.SaveWeb)}
                        ";
            db.param.AddRange(new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Linha), SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao), SqlDbType.DateTime,DateTime.Now),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Machine_Mac_Alteracao), SqlDbType.VarChar, Login.get.Machine_Mac),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Machine_Name_Alteracao), SqlDbType.VarChar, Login.get.Machine_Name),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Save_Versao), SqlDbType.VarChar, Login.get.AppVersion),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit, false),
            });
            db.updateField();
        }

        public static bool validDeleteByAdministradoraCartao(Guid pk)
        {
            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            db.where = $"({SqlFilter.equal<int>(() => db.tbl.AdministradoraCartao__Ide)})";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.AdministradoraCartao__Ide), SqlDbType.UniqueIdentifier, pk) };
            return db.exists();
        }

        private static List<Movimento_Financeiro> fillList(List<Movimento_Financeiro> lo)
        {
            foreach (var obj in lo)
            {
                obj.Banco = BancoBLL.get(obj.Banco.Codigo);
                obj.AdministradoraCartao = AdministradoraCartaoBLL.get(obj.AdministradoraCartao__Ide);
                obj.Forma_Pagamento = FormaPagamentoBLL.get(obj.Forma_Pagamento.Ide);
                obj.Conta_Corrente = ContaBancariaBLL.get(obj.Conta_Corrente.Ide);
                obj.ContaBancariaCarteira = ContaBancariaCarteiraBLL.get(obj.ContaBancariaCarteira.Ide);
                obj.Movimento_TEF = MovimentoTEFBLL.get(obj.Movimento_TEF.Ide);
            }
            return lo;
        }

        public static void fillMovimentoFinanceiroInMovimento(List<Movimento> lo)
        {
            var listFinanceiros = listByMovimentos(lo.Select(i => i.Ide).ToList());
            foreach (var obj in lo)
            {
                obj.Financeiro = listFinanceiros.Where(j => j.Movimento__Ide.Equals(obj.Ide)).OrderBy(i => i.Linha).ToList();
            }
        }

        public static List<Movimento_Financeiro> listAll(Guid movimentoIde, bool filtraExcluidos = true)
        {
            Expression<Func<Movimento_Financeiro, bool>> expression = null;
            expression = i => i.Movimento__Ide.Equals(movimentoIde);
            if (filtraExcluidos)
                expression = expression.And(i => i.Status != -1);
            var lo = db.Get(expression).ToList();
            return fillList(lo);
        }

        public static List<Movimento_Financeiro> listAllSemTroco(Guid movimentoIde, bool filtraExcluidos = true)
        {
            var lo = db.Get(i => i.Movimento__Ide.Equals(movimentoIde) && i.Tipo != "R" && (filtraExcluidos ? i.Status != -1 : true)).ToList();
            return fillList(lo);
        }

        public static bool verifyFormaPgtoEmUso(Guid formaPgtoIde, bool filtraExcluidos = true)
        {
            return db.Get(i => i.Forma_Pagamento__Ide.Equals(formaPgtoIde) && (filtraExcluidos ? i.Status != -1 : true)).Any();
        }

        public static List<Movimento_Financeiro> XMLToMov_Financeiro(XmlDocument xm, Movimento movimento)
        {
            try
            {
                List<Movimento_Financeiro> mov_FinanceiroList = new List<Movimento_Financeiro>();
                var dup = xm.GetElementsByTagName("dup");
                foreach (XmlElement node in dup)
                {
                    Movimento_Financeiro movFinanceiro = new Movimento_Financeiro();
                    movFinanceiro.Ide = Guid.NewGuid();
                    movFinanceiro.Linha = mov_FinanceiroList.Count + 1;
                    movFinanceiro.Tipo_Parcelamento = "O";
                    movFinanceiro.Tipo = "G";
                    movFinanceiro.Valor = node.GetElementsByTagName("vDup").toDecimal();
                    movFinanceiro.Parcelamento_Numero = node.GetElementsByTagName("nDup").toString();

                    movFinanceiro.DataCompetencia = movimento.getDataCompetenciaNotaEntrada();
                    if (node.GetElementsByTagName("dVenc")[0] != null)
                        movFinanceiro.Vencimento = XmlConvert.ToDateTime(node.GetElementsByTagName("dVenc")[0].InnerText, "yyyy-MM-dd");
                    else
                        movFinanceiro.Vencimento = DateTime.Now.Date;
                    mov_FinanceiroList.Add(movFinanceiro);
                }
                return mov_FinanceiroList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static bool valExisteMovFinanceiroByCarteira(Guid pk)
        {
            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            db.where = $@"{SqlFilter.equal<int>(() => db.tbl.Conta_Corrente_Carteira__Ide)} AND
                          {SqlFilter.notEqual<int>(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Conta_Corrente_Carteira__Ide), SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            return db.exists();
        }

        public static bool valExisteMovFinanceiroByContaBancariaCarteira(Guid ideContaBancaria)
        {
            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            db.join = SqlJoin.join<int>(TIPO_JOIN.RIGHT_JOIN, db.tbl.ContaBancariaCarteiraDR.TABLE_ALIAS, () => db.tbl.Conta_Corrente_Carteira__Ide, () => db.tbl.ContaBancariaCarteiraDR.Ide, db.tbl.TABLE_ALIAS);

            db.where = $"({SqlFilter.equal<int>(() => db.tbl.ContaBancariaCarteiraDR.ContaBancaria__Ide)}) AND ({SqlFilter.notEqual<int>(() => db.tbl.Ide)})";
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ContaBancariaCarteiraDR.ContaBancaria__Ide), SqlDbType.UniqueIdentifier, ideContaBancaria));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, Guid.Empty));
            return db.existsJoin();
        }

        public static bool valExisteFinanceiroByContaBancaria(Guid pk)
        {
            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            db.where = $"({SqlFilter.equal<int>(() => db.tbl.Conta_Corrente__Ide)})";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Conta_Corrente__Ide), SqlDbType.UniqueIdentifier, pk) };
            return db.exists();
        }

        public static bool valExisteTEF(Movimento mov)
        {
            return db.Get(i => i.Movimento__Ide.Equals(mov.Ide) && !i.Movimento_TEF__Ide.Equals(Guid.Empty)).Any();
        }

        public static void upLiberarMovimento(Movimento_Financeiro obj)
        {
            db.upLiberarMovimento(obj);
        }

        public static List<Movimento_Financeiro> listByMovimento(Guid ide)
        {
            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            db.select = $@"
                         {db.tbl.selectJoinAll()}";
            db.join = $@"
                         {db.tbl.joinAll()}";
            db.where = $@"
                         ({SqlFilter.equal<int>(() => db.tbl.Movimento__Ide)}) AND
                         ({SqlFilter.notEqual<int>(() => db.tbl.Status)})
                         ";

            db.param.AddRange(new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Movimento_TEFDR.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()),
            });
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Id);
            return db.listJoinFull();
        }

        public static List<Movimento_Financeiro> listByMovimentos(List<Guid> movsIde,bool filtraExcluidos = true, List<string> tipos = null)
        {
            if (movsIde.Any() == false)
                return new List<Movimento_Financeiro>();

            var db = new Movimento_FinanceiroDAL();
            db.select = $@"{db.tbl.allFields()}, {db.tbl.Forma_PagamentoDR.allFields()}, {db.tbl.AdministradoraCartaoDR.allFields()},
                            {db.tbl.AdministradoraCartaoDR.PlanoConta1DR.allFields()}";
            db.join = $@"{SqlJoin.join<int>(TIPO_JOIN.LEFT, db.tbl.Forma_PagamentoDR.TABLE_ALIAS, () => db.tbl.Forma_Pagamento__Ide, () => db.tbl.Forma_PagamentoDR.Ide, db.tbl.TABLE_ALIAS)} 
                         {SqlJoin.join<int>(TIPO_JOIN.LEFT, db.tbl.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.AdministradoraCartao__Ide, () => db.tbl.AdministradoraCartaoDR.Ide)}
                         {SqlJoin.join<int>(TIPO_JOIN.LEFT, db.tbl.AdministradoraCartaoDR.PlanoConta1DR.TABLE_ALIAS, () => db.tbl.AdministradoraCartaoDR.PlanoConta1DR.Ide, () => db.tbl.AdministradoraCartaoDR.PlanoConta1__Ide)}";
            db.where = $@"{SqlFilter.inForGuid<int>(() => db.tbl.Movimento__Ide, movsIde)}";
            if (filtraExcluidos)
            {
                db.where += $" AND {SqlFilter.notEqual<int>(() => db.tbl.Status)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()));
            }
            if(tipos != null && tipos.Any())
            {
                db.where += $" AND {SqlFilter.inForString<int>(() => db.tbl.Tipo, tipos)}";
            }
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Id);
            return db.listJoinFormaPagamento();
        }
        public static List<MovimentoFinanceiroSpedViewModel> listByMovimentoFinanceiroForSped(List<Guid> movsIde, bool filtraExcluidos = true, List<string> tipos = null)
        {
            if (movsIde.Any() == false)
                return new List<MovimentoFinanceiroSpedViewModel>();

            var db = new Movimento_FinanceiroDAL();
            db.select = $@"{db.tbl.selectCompleteSped()}";
            db.join = $@"{db.tbl.joinForSped()}";
            db.where = $@"{SqlFilter.inForGuid<int>(() => db.tbl.Movimento__Ide, movsIde)}";
            if (filtraExcluidos)
            {
                db.where += $" AND {SqlFilter.notEqual<int>(() => db.tbl.Status)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()));
            }
            if (tipos != null && tipos.Any())
            {
                db.where += $" AND {SqlFilter.inForString<int>(() => db.tbl.Tipo, tipos)}";
            }
            return db.listJoin(db.tbl.buildIndexJoinFormaPagamentoForSped, db.tbl.fillJoinFormaPagamentoForSped);
        }

        public static List<Movimento_Financeiro> listOnlyAtivos(List<Movimento_Financeiro> lo) => lo.Where(i => i.Status.Equals(Registro.Status.APAGADO.toInt()) == false).ToList();

        public static void delByLinha(List<Movimento_Financeiro> lo, int linha)
        {
            if (linha.Equals(0))
                delAll(lo);
            else if (lo.Any(i => i.Linha.Equals(linha)))
                lo.FirstOrDefault(i => i.Linha.Equals(linha)).Status = Registro.Status.APAGADO.toInt();
            else
                throw new ExceptionFP("Linha não encontrada, verifique.");
            recalculeLinhas(lo);
        }

        public static void delAll(List<Movimento_Financeiro> lo)
        {
            lo.ForEach(i => i.Status = Registro.Status.APAGADO.toInt());
        }

        private static void recalculeLinhas(List<Movimento_Financeiro> lo)
        {
            int linha = 0;
            lo.Where(i => i.Status.Equals(Registro.Status.APAGADO.toInt()) == false).ToList().ForEach(i => i.Linha = linha += 1);
        }

        public static void isValidForAddMovimentoFinanceiroToMovimento(Movimento movimento, List<Movimento_Financeiro> financeiroAdicionar, FormaPagamento formaPagamento, FormaPagamentoParcela formaPagamentoParcela, decimal valorDinheiroRapido, Saida_Config saidaConfig = null, bool validarAdministradora = true)
        {
            if (movimento.Efetivado)
                throw new ExceptionFP("Movimento já efetivado.");
            if (movimento.Operacao.Financeiro == false)
                throw new ExceptionFP("Operação não permite movimentação financeira");
            if (formaPagamento.ComEntradaObrigatoria && formaPagamento.getEntrada(formaPagamentoParcela.getParcelaNotZero).isLessThanEqualToZero())
                throw new ExceptionFP("Valor entrada inválido.");
            if (formaPagamento.getDemaisParcelas(formaPagamentoParcela.getParcelaNotZero).isLessThanEqualToZero() || financeiroAdicionar.Any(i => i.Valor.isLessThanEqualToZero()))
                throw new ExceptionFP("Valor final desta parcela inválido.");
            if (financeiroAdicionar.Any(i => i.FormaPagamentoJuros.isLessThanZero()))
                throw new ExceptionFP($"Parcela com Juros inválido: {financeiroAdicionar.FirstOrDefault(i => i.FormaPagamentoJuros.isLessThanZero()).Linha}");
            if (financeiroAdicionar.Any(i => i.FormaPagamentoDesconto.isLessThanZero()))
                throw new ExceptionFP($"Parcela com Desconto inválido: {financeiroAdicionar.FirstOrDefault(i => i.FormaPagamentoDesconto.isLessThanZero()).Linha}");

            if (financeiroAdicionar.Any(i => i.Forma_Pagamento.isCartaoOrPix() && i.AdministradoraCartao.Ide.isEmpty()) && validarAdministradora)
                throw new ExceptionFP("Administradora é obrigatório para recebimento em cartão");
            if (financeiroAdicionar.Any(i => i.Vencimento < DateTime.Now.Date))
                throw new ExceptionFP("Vencimento anterior a data atual.");
            if (financeiroAdicionar.Any(i => i.Valor.isLessThanEqualToZero()))
                throw new ExceptionFP("Valor de uma ou mais parcelas igual a 0");
            if (formaPagamento.isDinheiroComJurosOuDesconto(formaPagamentoParcela) && formaPagamento.getValorTotal(formaPagamentoParcela.Parcela) > valorDinheiroRapido)
                throw new ExceptionFP("Valor não pode ser menor que o valor calculado");

            if (formaPagamentoParcela.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.DESCONTO.toInt()) && formaPagamentoParcela.JurosPerc.isNotZero() && formaPagamento.ValorCondicao > movimento.getTrocoValor())
                throw new ExceptionFP("Desconto inválido na forma de pagamento");

            if (financeiroAdicionar.Any(i => i.Forma_Pagamento.isChequeOrParcelado()))
            {
                decimal valorParcelamento = movimento.Recebido_Parcelamento + movimento.Recebido_Cheques + (formaPagamento.isChequeOrParcelado() ? formaPagamento.getValorTotalParcelasSemEntrada(formaPagamentoParcela.Parcela) : 0);
                // The sale screen's own configuration when given; else the PDV's, else the
                // Gourmet's (Gourmet_Config is not a Saida_Config, so its fields are read directly).
                bool clienteEmAtraso, VerificarLimiteCredito, NaoVenderSemLimite;
                Guid ClientePadrao;
                if (saidaConfig != null || Login.get.isPdv())
                {
                    Saida_Config config = saidaConfig ?? Login.get.PDV;
                    clienteEmAtraso = config.ClienteAtraso;
                    ClientePadrao = config.ClientePadrao;
                    VerificarLimiteCredito = config.VerificarLimiteCredito;
                    NaoVenderSemLimite = config.NaoVenderSemLimite;
                }
                else
                {
                    clienteEmAtraso = Login.get.Gourmet.ClienteAtraso;
                    ClientePadrao = Login.get.Gourmet.ClientePadrao;
                    VerificarLimiteCredito = Login.get.Gourmet.VerificarLimiteCredito;
                    NaoVenderSemLimite = Login.get.Gourmet.NaoVenderSemLimite;
                }

                if (movimento.Liberou_Saida == false && clienteEmAtraso && Cli_ForBLL.checkEmAtrasoByBridge(movimento.Cli_For, (ClientePadrao)))
                {
                    throw new ExceptionFP("Cliente possui contas em atraso, não é permitido vender a prazo para clientes com conta em atraso");
                }

                if (movimento.Liberou_Saida == false && VerificarLimiteCredito && (movimento.Cli_For.Limite_Credito.isGreaterThanZero() || NaoVenderSemLimite) && (valorParcelamento + Financeiro_ContaBLL.getTotalDebitoServer(movimento.Cli_For)) > movimento.Cli_For.Limite_Credito)
                    throw new ExceptionFP("O total deste parcelamento ultrapassa o limite de crédito disponível do cliente");
                if (financeiroAdicionar.Any(i => i.Forma_Pagamento.isCheque() && (i.Banco.Codigo.isZero() || i.Banco.Nome.isEmpty())))
                    throw new ExceptionFP("Banco é obrigatório para recebimento em cheque");
            }
        }

        private static void fillDetailsMovimentoFinanceiro(List<Movimento_Financeiro> lo, FormaPagamento formaPagamento, FormaPagamentoParcela formaPagamentoParcela, string cartaoNumero, DateTime dataContaBancaria)
        {
            if (formaPagamento.isCartao() && formaPagamento.isNotTef() || formaPagamento.isPix())
            {
                lo.FirstOrDefault().AdministradoraCartao = formaPagamentoParcela.DetalheParcela.AdministradoraCartao;
                lo.FirstOrDefault().Cartao_Numero = cartaoNumero;
            }
            else if (formaPagamento.isContaBancaria())
                lo.FirstOrDefault().Vencimento = dataContaBancaria;
        }

        public static decimal calcValorTrocoAoDigitar(decimal valorRestante, decimal valorDigitado, FormaPagamento formaPagamento, FormaPagamentoParcela formaPagamentoParcela)
        {
            if (formaPagamento.isDinheiroComJurosOuDesconto(formaPagamentoParcela))
                valorRestante = formaPagamento.getValorTotal(1);
            return valorRestante - valorDigitado;
        }

        public static void recalculeJurosDescontoFormaPagamentoMovimento(Movimento movimento, List<Movimento_Financeiro> movimentoFinanceiroARecalcular, bool remover = false)
        {
            decimal jurosFp = movimentoFinanceiroARecalcular.Where(i => i.Status.Equals(Registro.Status.APAGADO.toInt()) == false).Sum(i => i.FormaPagamentoJuros);
            decimal descontoFp = movimentoFinanceiroARecalcular.Where(i => i.Status.Equals(Registro.Status.APAGADO.toInt()) == false).Sum(i => i.FormaPagamentoDesconto);

            if (jurosFp.isGreaterThanZero() || descontoFp.isGreaterThanZero())
            {
                MovimentoBLL.validMovimentoNotEditableDb(movimento, false, true);

                if (jurosFp.isGreaterThanZero())
                {
                    decimal jurosTotalForelhaCupom = movimento.FormaPagamentoTotalJuros + (remover ? jurosFp * -1 : jurosFp);
                    if (remover)
                        movimentoFinanceiroARecalcular.ForEach(i => i.FormaPagamentoJuros = 0);
                    if (jurosTotalForelhaCupom.isLessThanZero())
                        throw new ExceptionFP("Total de juros aplicado não pode ser negativo.");
                    movimento.FormaPagamentoTotalJuros = jurosTotalForelhaCupom;
                    MovimentoBLL.calcFormaPagamentoJurosItens(movimento, false, false);
                }

                if (descontoFp.isGreaterThanZero())
                {
                    decimal descJurosTotalForelhaCupom = movimento.FormaPagamentoTotalDesconto + (remover ? descontoFp * -1 : descontoFp);
                    if (descJurosTotalForelhaCupom.isLessThanZero())
                        throw new ExceptionFP("Total de desconto aplicado não pode ser negativo.");
                    if (remover)
                        movimentoFinanceiroARecalcular.ForEach(i => i.FormaPagamentoDesconto = 0);
                    movimento.FormaPagamentoTotalDesconto = descJurosTotalForelhaCupom;
                    MovimentoBLL.calcFormaPagamentoDescontoItens(movimento);
                }

                MovimentoBLL.save(movimento, true, false, true);
            }
        }

        public static void addMovimentoFinanceiroToMovimentoAndEfetivar(Movimento movimento, List<Movimento_Financeiro> financeiroAdicionar, List<Movimento_Financeiro> financeiroParcelasSemEntradaParaAdicionar, List<Movimento_Financeiro> financeiroParcelasEntradaAdcionar, FormaPagamento formaPagamento, FormaPagamentoParcela formaPagamentoParcela, FormaPagamento entrada, FormaPagamentoParcela entradaParcela, string cartaoNumero, DateTime dataContaBancaria, decimal valorDinheiroRapido, Movimento_TEF movimentoTefEntrada = null, Saida_Config saidaConfig = null, bool validarAdministradora = true)
        {
            movimento.isEfetivadoFinanceiroThrow();
            MovimentoBLL.isEfetivado(movimento, true);
            fillDetailsMovimentoFinanceiro(financeiroAdicionar, formaPagamento, formaPagamentoParcela, cartaoNumero, dataContaBancaria);
            if (formaPagamento.ComEntradaObrigatoria)
                financeiroAdicionar.Add(Movimento_Financeiro.createMovimentoFinanceiroByFormaPagamento(movimento, entrada, entradaParcela, formaPagamento.getEntrada(formaPagamentoParcela.getParcelaNotZero), entrada.getVencimento(entradaParcela.DetalheParcela.Vencimento), 1, 1, financeiroParcelasEntradaAdcionar, movimentoTefEntrada, false));
            isValidForAddMovimentoFinanceiroToMovimento(movimento, financeiroAdicionar, formaPagamento, formaPagamentoParcela, valorDinheiroRapido, saidaConfig, validarAdministradora);
            try
            {
                DbHelper.instance.BeginTransaction();
                foreach (var obj in financeiroAdicionar)
                {
                    if (formaPagamento.isDinheiro() && valorDinheiroRapido.isGreaterThanZero())
                        obj.Valor = valorDinheiroRapido;
                    saveAndAdd(obj, movimento, true, validarAdministradora);
                }
                recalculeJurosDescontoFormaPagamentoMovimento(movimento, financeiroAdicionar);
                DbHelper.instance.Commit();
            }
            catch (Exception ex)
            {
                DbHelper.instance.Rollback();
                revertFinanceiroAdicionado(movimento, financeiroAdicionar, !ex.getExceptionMessage().Equals("Movimento já efetivado."));
                throw;
            }
        }

        public static void revertFinanceiroAdicionado(Movimento movimento, List<Movimento_Financeiro> financeiroARemover, bool salvarMovimento = true)
        {
            try
            {
                var produtosHasJurosDesconto = movimento.ProdutosOnlyEntradaSaida.Any(i => i.FormaPagamentoJuros.isGreaterThanZero() || i.FormaPagamentoDesconto.isGreaterThanZero());
                if (produtosHasJurosDesconto && salvarMovimento)
                    recalculeJurosDescontoFormaPagamentoMovimento(movimento, financeiroARemover, true);
                delByIde(financeiroARemover);
                movimento.Financeiro = Movimento_FinanceiroBLL.listByMovimento(movimento.Ide);
                movimento.FormaPagamentoTotalDesconto = MovimentoBLL.getFormaPagamentoTotalDesconto(movimento.Ide);
                movimento.FormaPagamentoTotalJuros = MovimentoBLL.getFormaPagamentoTotalJuros(movimento.Ide);
                movimento.Produtos = Movimento_ProdutoBLL.listJoinCompleto(movimento.Ide);
                MovimentoBLL.fillVendedores2(movimento);
                movimento.calcTotais();
            }
            catch (Exception ex)
            {
                throw new ExceptionFP($"Erro ao tentar reverter movimento no método revertFinanceiroAdicionado: {ex.getCompleteExceptionMessage()}");
            }
        }

        public static void validMovimentoFinanceiroForSaveInGrid(Movimento_Financeiro obj)
        {
            if (obj.Banco__Codigo.isNotZero() && obj.Banco.Nome.isEmpty())
            {
                obj.Banco = BancoBLL.get(obj.Banco__Codigo);
                if (obj.Banco.Nome.isEmpty())
                    throw new ExceptionFP("Banco é obrigatório para recebimento em cheque");
            }
        }
        public static void replicarPrimeiraLinhaDemais(List<Movimento_Financeiro> lo, bool editChequeNumero)
        {
            var first = lo.OrderBy(i => i.Linha).FirstOrDefault();

            editChequeNumero = editChequeNumero || first.Cheque_Numero.isEmpty();
            int chequeNumeroNumerico = first.Cheque_Numero.toInt();

            foreach (var obj in lo)
            {
                obj.ContaBancariaCarteira = first.ContaBancariaCarteira.deepClone();
                obj.Banco = first.Banco.deepClone();
                obj.Cheque_Agencia = first.Cheque_Agencia;
                obj.Cheque_Conta = first.Cheque_Conta;
                obj.Cheque_Terceiro = first.Cheque_Terceiro;

                if (editChequeNumero)
                {
                    obj.Cheque_Numero = chequeNumeroNumerico.ToString();
                    chequeNumeroNumerico++;
                }
            }
        }

        public static List<Movimento_Financeiro> getReparcelamento(Recebiveis_CarneRapido_Config config, decimal totalContasAReceber, decimal valorAReceber, List<Financeiro_Conta> financeirosSelecionados)
        {
            List<Movimento_Financeiro> lo = new List<Movimento_Financeiro>();
            decimal restante = totalContasAReceber - valorAReceber;
            if (restante.isGreaterThanZero())
            {
                lo.Add(new Movimento_Financeiro()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tipo = Financeiro_Conta.TIPO.CARTEIRA.toStringDescription(),
                    Linha = 1,
                    Total_Linhas = 1,
                    Vencimento = config.TipoVencimentoRenegociado.Equals(FinanceiroContaEnumerators.TipoVencimentoRenegociadoEnumerator.DIAS.toInt()) ? DateTime.Now.Date.AddDays(config.Reparcelar_Dias) : financeirosSelecionados.OrderByDescending(i => i.Vencimento).FirstOrDefault().Vencimento,
                    Valor = restante,
                    Tipo_Parcelamento = config.TipoContaReparcelamento.toString(),
                    ContaBancariaCarteira = ContaBancariaCarteiraBLL.get(config.ContaBancariaCarteira__Ide)
                });
            }
            return lo;
        }

        public static void verificaPagamentoOutroTerminal(Movimento movimento)
        {
            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            db.where = $@"{SqlFilter.equal<int>(() => db.tbl.Movimento__Ide)} AND
                          {SqlFilter.notEqual<int>(() => db.tbl.Status)}";
            if (movimento.Financeiro.Any())
                db.where += $" AND {SqlFilter.notInForGuid<int>(() => db.tbl.Ide, movimento.Financeiro.Select(i => i.Ide).ToList())}";
            db.param.AddRange(new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, movimento.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            });
            if (db.exists())
                throw new ExceptionFP("Total de pagamentos divergente. \nA venda pode ter sido alterada em outro terminal, tente recarrega-la.");
        }

        public static void preencherPlanoContaAndCentroCusto(List<Movimento_Financeiro> financeiros, PlanoConta1 planoConta, int contaFrete, CentroCusto centroCusto)
        {
            financeiros.Where(i => i.Status.isNotApagado() && i.Finalidade.Equals(Movimento_Financeiro.FINALIDADE.CONTA_A_PAGAR.toInt())).ToList().ForEach(i => i.PlanoConta__Codigo = planoConta.Codigo);
            financeiros.Where(i => i.Status.isNotApagado() && i.Finalidade.Equals(Movimento_Financeiro.FINALIDADE.CONTA_A_PAGAR.toInt())).ToList().ForEach(i => i.CentroCusto__Ide = centroCusto.Ide);
            financeiros.Where(i => i.Status.isNotApagado() && i.Finalidade.Equals(Movimento_Financeiro.FINALIDADE.CONTA_A_PAGAR_FRETE.toInt())).ToList().ForEach(i => i.PlanoContaFrete__Codigo = contaFrete);
        }

        public static Movimento_Financeiro fillRecebimentoCartao(Movimento movimento, FormaPagamento formaPagamento, decimal valor, int parcelaQtde)
        {
            var obj = new Movimento_Financeiro();
            obj.Ide = Guid.NewGuid();
            obj.Movimento__Ide = movimento.Ide;
            obj.Filial = Login.get.Filial.Codigo;
            obj.Total_Linhas = 1;
            obj.Vencimento = DateTime.Now.Date;
            obj.Valor = valor;
            obj.Tipo = Financeiro_Conta.TIPO.CARTAO.toStringDescription();
            obj.AdministradoraCartao = formaPagamento.AdministradoraCartao;
            obj.Cartao_Qtde = parcelaQtde;
            obj.Forma_Pagamento = formaPagamento;
            return obj;
        }

        public static List<Movimento_Financeiro> listMovimentoFinanceiroByIdes(List<Guid> listIdesMovimentoFinanceiro)
        {
            if (listIdesMovimentoFinanceiro.isEmpty())
                return new List<Movimento_Financeiro>();

            var db = new Movimento_FinanceiroDAL();
            db.where = $@"{SqlFilter.inForGuid<int>(() => db.tbl.Ide, listIdesMovimentoFinanceiro)} AND 
                            {SqlFilter.notEqual<int>(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()),
            };
            return db.list();
        }

        public static List<Movimento_Financeiro> listResumoFormasPagamentoByCaixaMov(List<Guid> ideCaixaMov, bool filterOnlyDelivery = false)
        {
            var db = new Movimento_FinanceiroDAL();
            db.tbl.MovimentoDR = new MovimentoDR();
            db.select = $@"{SqlFunction.getSum<int>(() => db.tbl.Valor, null, field: $"CASE {SqlField.tableAndField<int>(() => db.tbl.MovimentoDR.Tipo)} WHEN '{Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()}' THEN {SqlField.tableAndField<int>(() => db.tbl.Valor)} ELSE  {SqlField.tableAndField<int>(() => db.tbl.Valor)} * - 1 END")},
                               {SqlField.get<int>(() => db.tbl.Forma_PagamentoDR.Ide)},
                               {SqlField.get<int>(() => db.tbl.Forma_PagamentoDR.Descricao)},
                               {SqlField.get<int>(() => db.tbl.Forma_PagamentoDR.Tipo)}";
            db.join = $@"{db.tbl.joinMovimento()}
                         {SqlJoin.join<int>(TIPO_JOIN.RIGHT_JOIN, db.tbl.Forma_PagamentoDR.TABLE_ALIAS, () => db.tbl.Forma_Pagamento__Ide, () => db.tbl.Forma_PagamentoDR.Ide)}";

            db.where = $@"({SqlFilter.inForGuid<int>(() => db.tbl.MovimentoDR.Caixa_MovIde, ideCaixaMov)}) 
                          AND ({SqlFilter.equal<int>(() => db.tbl.MovimentoDR.Efetivado)}) 
                          AND ({SqlFilter.equal<int>(() => db.tbl.MovimentoDR.Desefetivado)})
                          AND ({SqlFilter.notEqual<int>(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()),
            };

            if (filterOnlyDelivery)
            {
                db.where += "AND (" + SqlFilter.notEqual<int>(() => db.tbl.MovimentoDR.Delivery__Ide) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MovimentoDR.Delivery__Ide), SqlDbType.UniqueIdentifier, Guid.Empty));
            }

            db.groupby = $@"{SqlField.tableAndField<int>(() => db.tbl.Forma_PagamentoDR.Ide)},
                            {SqlField.tableAndField<int>(() => db.tbl.Forma_PagamentoDR.Descricao)},
                            {SqlField.tableAndField<int>(() => db.tbl.Forma_PagamentoDR.Tipo)}";
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Forma_PagamentoDR.Descricao);
            return db.listResumoFormaPagamentoByCaixaMov();
        }

        public static decimal getTotalTrocoByCaixaMov(List<Guid> ideCaixaMov)
        {
            List<string> tipos_moviento = new List<string>() { Movimento_Financeiro.TIPO.TROCO.toStringDescription() };
            var db = new Movimento_FinanceiroDAL();
            db.tbl.MovimentoDR = new MovimentoDR();
            db.field = $"{SqlFunction.getSum<int>(() => db.tbl.Valor, () => db.tbl.Valor)}";
            db.join = $"{db.tbl.joinMovimento()}";
            db.where = $@"({SqlFilter.inForGuid<int>(() => db.tbl.MovimentoDR.Caixa_MovIde, ideCaixaMov)}) 
                          AND ({SqlFilter.equal<int>(() => db.tbl.MovimentoDR.Efetivado)}) 
                          AND ({SqlFilter.equal<int>(() => db.tbl.MovimentoDR.Desefetivado)})
                          AND ({SqlFilter.inForString<int>(() => db.tbl.Tipo, tipos_moviento)})
                          AND ({SqlFilter.notEqual<int>(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()),
            };

            return db.execScalarDecimalJoin();
        }
    }
}
