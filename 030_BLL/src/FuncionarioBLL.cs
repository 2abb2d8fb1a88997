/*
 * Applies the business rules for employee records: field and uniqueness validation, saving with
 * generated identifiers and codes, soft deletion, lookups and filtered lists, and the login paths
 * that fill the shared Login.get session. Each data method builds a fresh FuncionarioDAL, fills
 * its select, join, where and param strings, and calls one DAL fetch. createJoinDAL,
 * createFullFuncionario, createListQuery and createGarcomBase return half-built DALs that callers
 * extend by appending " AND ..." clauses and matching parameters. Saving goes through save, which
 * runs isValidSaveForm and isValid before saveWithoutValidate inserts or updates. saveTransaction
 * wraps that in a DbHelper transaction and reconciles codes across two databases during a bridge
 * sync. Much behaviour branches on Login.get.IsSyncBridge and Login.get.ModoBridge, and most
 * lookups skip rows whose Status is Apagado.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ApiScanntech;
using ApiWs.InputModel;
using ApiWs.ViewModel;
using BLL.Configs;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Interfaces;
using Entity.Models.Input.GridFilterInputModels;
using Entity.Models.View.FuncionarioViewModels;
using Newtonsoft.Json;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using Status = Util.Enumerators.Registro.Status;

namespace BLL
{
    /// <summary>
    /// Has no fields of its own; the state its methods read and write lives in Login.get,
    /// DbHelper.instance, Connection.Instance and the ArqID file, so a method's outcome can depend
    /// on which login path ran before it.
    /// </summary>
    public class FuncionarioBLL
    {
        /// <summary>
        /// Throws on the first rule the employee breaks, so the message names only that rule.
        /// Together with isValidSaveForm, which caps the three percentages below 100, this gives
        /// DescontoMaximo, ComissaoVenda and ComissaoServico a valid range of 0 up to but not
        /// including 100.
        /// </summary>
        public static void isValid(Funcionario funcionario)
        {
            // Outside bridge mode the code must be 1 to 9999; in bridge mode 0 and negative values
            // pass, but the 9999 ceiling still applies. Example: Codigo 0 with ModoBridge off
            // throws "Código é obrigatório", Codigo 0 with ModoBridge on passes, and Codigo 10000
            // throws the range message in either mode.
            if (funcionario.Codigo.Equals(0) & !Login.get.ModoBridge)
                throw new Exception("Código é obrigatório");

            else if (!(Login.get.ModoBridge || funcionario.Codigo >= 1)
                || funcionario.Codigo > 9999)
                throw new Exception("Código deve ser entre 1 e 9999");

            if (String.IsNullOrEmpty(funcionario.Nome))
                throw new Exception("Nome é obrigatório");

            if (String.IsNullOrEmpty(funcionario.Apelido))
                throw new Exception("Apelido é obrigatório");

            if (String.IsNullOrEmpty(funcionario.Senha))
                throw new Exception("Senha é obrigatório");

            if (funcionario.DescontoMaximo < 0)
                throw new Exception("Desconto máximo não pode ser negativo");

            if (funcionario.ComissaoVenda < 0)
                throw new Exception("Comissão de venda não pode ser negativo");

            if (funcionario.ComissaoServico < 0)
                throw new Exception("Comissão de serviço não pode ser negativo");

            if (!funcionario.isValidCPF)
                throw new ExceptionFP("CPF incorreto");

            // valCodigo ignores the employee's own Ide and rows marked Apagado, so re-saving keeps
            // the same code without a conflict; the query is not run in bridge mode, where the
            // code may still be 0 at this point.
            if (!Login.get.ModoBridge && valCodigo(funcionario))
                throw new ExceptionFP("Já existe um funcionário com este código");

            if (funcionario.Linhas.Equals(0))
                throw new ExceptionFP("Linha não pode ser menor que 1.");

            if (funcionario.CryptoSenha.Equals("?"))
                throw new ExceptionFP("Não é permitido utilizar essa senha. Escolha outra!");

            // The weak-password check applies only to employees with a PrivateTokenGalnoVia set,
            // passing CryptoSenha and the argument 4 to Tool.isSenhaFraca.
            if (funcionario.PrivateTokenGalnoVia.isNotEmpty() && Tool.isSenhaFraca(funcionario.CryptoSenha, 4))
                throw new ExceptionFP("Usuário sem senha configurada ou com senha fraca.");
        }

        /// <summary>
        /// Guards a soft delete; the first failing check throws. An employee cannot delete the
        /// logged-in user, and code 1 may only be removed during a bridge sync. The remaining
        /// checks ask MovimentoBLL, Usuarios_AtivosBLL, DeliveryBLL, Financeiro_Caixa_MovBLL and
        /// MesaBLL whether anything still refers to this employee's Ide.
        /// </summary>
        public static void isValidDelete(Funcionario func)
        {
            if (func.Ide == Login.get.User.Ide)
                throw new ExceptionFP("Não é possível excluir seu próprio usuário!");

            if (func.Codigo == 1 && !Login.get.IsSyncBridge)
                throw new Exception("O funcionário 1 não pode ser apagado");

            if (MovimentoBLL.valExisteMovByFuncionario(func))
                throw new ExceptionFP("Existem movimentos relacionados ao funcionário");

            if (Usuarios_AtivosBLL.valExisteByFuncionario(func.Ide))
                throw new ExceptionFP("Não é possível excluir funcionário com login ativo no sistema");

            if (DeliveryBLL.existeEntregaParaOFuncionario(func.Ide))
                throw new ExceptionFP("Existem entregas relacionadas ao funcionário");

            if (Financeiro_Caixa_MovBLL.valExisteByFuncionario(func.Ide))
                throw new ExceptionFP("Existem Movimentações de Caixa relacionadas ao funcionário");

            if (MesaBLL.valExistsEntregadorCadastrado(func.Ide))
                throw new ExceptionFP("Existem mesas do tipo Entregador relacionadas ao funcionário.");
        }
		
        /// <summary>
        /// Both overloads apply the same inactive-seller rule: one to the full entity, one to the
        /// lighter commission view model returned by getVendedorForComissao and
        /// listVendedorForComissao.
        /// </summary>
        public static void verificaVendedorInativo(Funcionario funcionario)
        {
            if (funcionario.Inativo)
                throw new ExceptionFP("Vendedor informado está inativo");
        }		

        public static void verificaVendedorInativo(FuncionarioForComissaoViewModel funcionario)
        {
            if (funcionario.Inativo)
                throw new ExceptionFP("Vendedor informado está inativo");
        }

        /// <summary>
        /// Returns true when another non-deleted employee, with a different Ide, already holds the
        /// same UserMercos value. Re-saving an employee with an unchanged value is therefore no
        /// conflict. On a first save, isValidSaveForm calls this before save generates the Ide, so
        /// the empty Ide is compared against every stored row.
        /// </summary>
        public static bool verifyUserMercos(Funcionario obj)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = db.tbl.equal(() => db.tbl.UserMercos) + " AND\r\n                          " + db.tbl.notEqual(() => db.tbl.Ide) + " AND\r\n                          " + db.tbl.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
                {
                    db.tbl.param(() => db.tbl.UserMercos,    SqlDbType.VarChar,         obj.UserMercos),
                    db.tbl.param(() => db.tbl.Ide,           SqlDbType.UniqueIdentifier,obj.Ide),
                    db.tbl.param(() => db.tbl.Status,        SqlDbType.Int,             Status.Apagado.toInt())
                };
            return db.exists();
        }

        /// <summary>
        /// Runs only when a PDV configuration is loaded and it asks to filter sellers by branch.
        /// The seller then passes if the group reaches all branches, or has a link to
        /// Login.get.Filial.Codigo that is not flagged Apenas_Relatorio. A report-only link does
        /// not grant access here.
        /// </summary>
        public static void isValidAccessFilial(Funcionario func)
        {
            if (Login.get.PDV != null
                && Login.get.PDV.FiltrarVendedoresDaFilial
                && (!func.Permissao_Grupo.Acessa_Todas_Filiais
                    && !func.Permissao_Grupo.Filiais.Any(i => i.Filial__Codigo.Equals(Login.get.Filial.Codigo) && !i.Apenas_Relatorio)))
                throw new ExceptionFP("Vendedor informado não tem permissão para acessar a filial");
        }

        /// <summary>
        /// Checks run in this order: inactive employee, not released, no access permission for
        /// Modulo_Gourmet, then inactive current branch. The first failure throws. The branch is
        /// read from Login.get.Filial, so an earlier login must have set it.
        /// </summary>
        public static void validLoginGourmet(Funcionario f)
        {
            if (f.Inativo)
                throw new ExceptionFP("Funcionário informado está inativo");

            if (!f.Liberado)
                throw new ExceptionFP("Funcionário não liberado para uso do sistema");

            if (!PermissionValidatorBLL.valPermissaoBool(Tela.Modulo_Gourmet, TipoPermissionEnumerator.Acessar, f))
                throw new ExceptionFP("Este usuário não possui acesso ao módulo Gourmet");

            if (Login.get.Filial.Inativo)
                throw new ExceptionFP("Filial inativa, verifique os dados e tente novamente.");
        }

        /// <summary>
        /// Upper bounds only, each 100 exclusive: ComissaoVenda 99.99 passes and 100 throws;
        /// negatives are left to isValid. The UserMercos uniqueness query runs only when that field
        /// is filled, so employees without it cause no database call here.
        /// </summary>
        private static void isValidSaveForm(Funcionario obj)
        {
            if (obj.ComissaoVenda >= 100)
                throw new ExceptionFP("Comissão de venda incorreto");
            if (obj.ComissaoServico >= 100)
                throw new ExceptionFP("Comissão de serviço incorreto");
            if (obj.DescontoMaximo >= 100)
                throw new ExceptionFP("Desconto máximo incorreto");
           
            if(obj.UserMercos.isNotEmpty() && verifyUserMercos(obj))
                throw new ExceptionFP("Já existe um funcionário com esse user no Mercos");
        }

        /// <summary>
        /// Writes without any validation. valNotExists looks the Ide up with no Status filter, so
        /// an existing row is updated even if it is marked Apagado, and only a truly new Ide is
        /// inserted. Both save and saveConfiguracaoInicial end here.
        /// </summary>
        public static void saveWithoutValidate(Funcionario funcionario)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            if (valNotExists(funcionario))
            {
                // In bridge mode outside a sync, a new row is inserted with Codigo 0 whatever code
                // the caller set; updates keep their code.
                if (Login.get.ModoBridge && !Login.get.IsSyncBridge && funcionario.Codigo != 0)
                    funcionario.Codigo = 0;

                db.insert(funcionario);
            }
            else
                db.update(funcionario);
        }

        /// <summary>
        /// Full save pipeline, where order matters. Range and UserMercos checks run first, then a
        /// missing Ide is generated so inserts have a key. Change markers are stamped, a code may
        /// be generated, the photo link key is created, and the complete isValid runs on the
        /// prepared object. Finally saveWithoutValidate picks insert or update by Ide. The passed
        /// object is modified in place, so callers see the new Ide and code.
        /// </summary>
        public static void save(Funcionario funcionario)
        {
            isValidSaveForm(funcionario);
            if (funcionario.Ide.Equals(Guid.Empty))
                funcionario.Ide = Guid.NewGuid();

            // DataAlteracao and SaveWeb = false are stamped on every local save; during a bridge
            // sync the object's own values for both are kept.
            if (!Login.get.IsSyncBridge)
            {
                funcionario.DataAlteracao = DateTime.Now;
                funcionario.SaveWeb = false;
            }

            // Only during a bridge sync is a zero code replaced: genCodigo returns the code
            // already stored under this Ide, or nextCodigo when that stored code is 0.
            if (funcionario.Codigo.Equals(0) && Login.get.IsSyncBridge)
                funcionario.Codigo = genCodigo(funcionario);

            // When the photo has image data but no relation key, a new Guid is generated for
            // Foto__RelacionadoIde, the column the createFullFuncionario join matches against the
            // photo's RelacionadoIde.
            if (funcionario.Foto.Imagem.isNotEmpty() && !funcionario.Foto__RelacionadoIde.isNotEmpty())
                funcionario.Foto__RelacionadoIde = funcionario.Foto__RelacionadoIde.genGuidIfEmpty();

            // isValid runs after code generation, so a code produced by genCodigo is also
            // range-checked and tested for duplicates.
            isValid(funcionario);
            saveWithoutValidate(funcionario);
        }

        /// <summary>
        /// Saves an employee inside one DbHelper transaction and, during a bridge sync, reconciles
        /// identities. If a different live employee already holds the same Codigo in the current
        /// database, that row is removed and every reference to its Ide moves to the incoming Ide
        /// before the save. After the commit, the same reference move runs on the other database in
        /// its own transaction, and the connection is switched back. Any exception rolls back,
        /// restores the connection if it was switched, and is rethrown.
        /// </summary>
        public static void saveTransaction(Funcionario obj, bool apagadoFuncionario = false, bool isBridgeUpload = false)
        {
            // True only while Connection.Instance points at the other database, so the catch block
            // knows whether it must switch back before rethrowing.
            bool conexaoAlterada = false;
            try
            {
                // Starts as an empty Funcionario, so the post-commit check sees an empty Ide and
                // does nothing when no sync lookup ran, as when obj is being marked Apagado.
                Funcionario funcionarioInBridge = new Funcionario();

                DbHelper.instance.BeginTransaction();

                if (Login.get.IsSyncBridge && obj.Status.isNotApagado())
                {
                    // Looks up the live employee holding this code in the currently connected
                    // database; the Ide comparisons below treat an empty Ide as no match.
                    funcionarioInBridge = @get(obj.Codigo);

                    // Example: incoming Ide B with code 5, while this database holds Ide A with
                    // code 5. A's row is removed by delByBridge and references to A are rewritten
                    // to B, so afterwards code 5 belongs only to B.
                    if (!funcionarioInBridge.Ide.Equals(Guid.Empty) && !funcionarioInBridge.Ide.Equals(obj.Ide))
                    {
                        delByBridge(funcionarioInBridge);
                        updateRelacionadosIde(funcionarioInBridge.Ide, obj.Ide);
                    }
                }

                // save runs inside the transaction, so a validation failure also rolls back the
                // removal and reference rewrite done above.
                save(obj);
                FotoBLL.updateFotoFuncionario(obj);

                // This commit covers the removal, the reference rewrite, the save and the photo
                // update together; the other database is touched only after it succeeds.
                DbHelper.instance.Commit();
                
                if (Login.get.IsSyncBridge && funcionarioInBridge.Ide.isNotEmpty() && !funcionarioInBridge.Ide.Equals(obj.Ide))
                {
                    // Switches to the other database: local during an upload, bridge otherwise.
                    // The block below switches back the opposite way, bridge for an upload and
                    // local otherwise.
                    if (isBridgeUpload)
                        Connection.Instance.changeToLocal();
                    else
                        Connection.Instance.changeToBridge();
                    conexaoAlterada = true;
                    
                    // A second, separate transaction. If it fails, the first commit stays in place
                    // and only this transaction is rolled back.
                    DbHelper.instance.BeginTransaction();
                    
                    updateRelacionadosIde(funcionarioInBridge.Ide, obj.Ide);
                    
                    DbHelper.instance.Commit();

                    if (isBridgeUpload)
                        Connection.Instance.changeToBridge();
                    else
                        Connection.Instance.changeToLocal();
                    conexaoAlterada = false;
                }
            }
            catch
            {
                // Rollback is issued before any connection switch back.
                DbHelper.instance.Rollback();
                if (conexaoAlterada)
                {
                    if (isBridgeUpload)
                        Connection.Instance.changeToBridge();
                    else
                        Connection.Instance.changeToLocal();
                }
                // throw; rethrows the original exception with its stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Updates only the ExibirAgendaInicial flag, and only for the logged-in user
        /// (Login.get.User.Ide), as a single-field update; DataAlteracao and SaveWeb are not
        /// touched.
        /// </summary>
        public static void updateExibirAgendaInicial(bool exibeAgendaInicial)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.field = db.tbl.equalOnlyField(() => db.tbl.ExibirAgendaInicial) ?? string.Empty;
            db.where = db.tbl.equalOnlyField(() => db.tbl.Ide) ?? string.Empty;

            db.param = new List<SqlParameter>
                {
                    db.tbl.param(() => db.tbl.ExibirAgendaInicial,  SqlDbType.Bit,              exibeAgendaInicial),
                    db.tbl.param(() => db.tbl.Ide,                  SqlDbType.UniqueIdentifier, Login.get.User.Ide)
                };

            db.updateField();
        }

        /// <summary>
        /// Moves every reference from ideAntigo to ideNovo across fifteen related modules. It opens
        /// no transaction itself, so the caller's DbHelper transaction is what makes the rewrite
        /// all-or-nothing; saveTransaction calls it once per database. A new table that stores an
        /// employee Ide needs its own updateForeignKeysFuncionario call here, or merges will leave
        /// references to the removed Ide.
        /// </summary>
        private static void updateRelacionadosIde(Guid ideAntigo, Guid ideNovo)
        {
            Cli_ForBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
            DeliveryBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
            Email_LogBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
            EtiquetaBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
            ProducaoBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
            Financeiro_CaixaBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
            Financeiro_Caixa_MovBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
            Financeiro_ContaBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
            LogBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
            MovimentoBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
            Movimento_MesaBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
            Movimento_ProdutoBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
            PDVBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
            ProdutoGradeBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
            Usuarios_AtivosBLL.updateForeignKeysFuncionario(ideAntigo, ideNovo);
        }

        /// <summary>
        /// Returns true or throws; it never returns false. Access is open when syncing, when no
        /// employee or no Ide is given, for superusers, and when the group has no active operation
        /// entries. Otherwise codOperacao must appear among the active entries: with active codes 3
        /// and 7, codOperacao 7 returns true and 5 throws.
        /// </summary>
        public static bool validOperacao(Funcionario funcionario, int codOperacao)
        {
            if (Login.get.IsSyncBridge || funcionario == null
                || funcionario.Ide.isEmpty()
                || funcionario.Permissao_Grupo.Superusuario
                || funcionario.Permissao_Grupo.OperacaoOnlyAtivo().Count.isZero())
                return true;
            
            if (funcionario.Permissao_Grupo.OperacaoOnlyAtivo().Any(i => i.Operacao__Codigo.Equals(codOperacao)))
                return true;
            
            throw new ExceptionFP("O usuário logado não possui acesso à operação selecionada");
        }

        /// <summary>
        /// Initial-setup save: the same Ide generation and change markers as save, but no range,
        /// uniqueness or isValid checks, so the record is written as given.
        /// </summary>
        public static void saveConfiguracaoInicial(Funcionario funcionario)
        {
            funcionario.Ide = funcionario.Ide.genGuidIfEmpty();

            if (!Login.get.IsSyncBridge)
            {
                funcionario.DataAlteracao = DateTime.Now;
                funcionario.SaveWeb = false;
            }

            saveWithoutValidate(funcionario);
        }

        /// <summary>
        /// Soft delete: the row stays, with Status set to Apagado, and is written through the full
        /// save. isValid therefore still has to pass, and DataAlteracao and SaveWeb are stamped
        /// outside a sync. isValidDelete is not run during a bridge sync.
        /// </summary>
        public static void del(Funcionario obj)
        {
            if (!Login.get.IsSyncBridge)
                isValidDelete(obj);

            obj.Status = Status.Apagado.toInt();
            save(obj);
        }

        /// <summary>
        /// Delegates to FuncionarioDAL.delAll with no filter set here, unlike the other removals in
        /// this class.
        /// </summary>
        public static void delAll()
        {
            new FuncionarioDAL().delAll();
        }

        /// <summary>
        /// Removes the row with this Ide through the DAL's del, ignoring Status, instead of marking
        /// it Apagado as del does; saveTransaction uses it for a row whose code clashes during a
        /// bridge sync.
        /// </summary>
        public static void delByBridge(Funcionario obj)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = "(" + db.tbl.equalOnlyField(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
                {
                    db.tbl.param(() => db.tbl.Ide, SqlDbType.UniqueIdentifier, obj.Ide)
                };
            db.del();
        }

        /// <summary>
        /// Forwards unchanged to updatePermissao_Grupo__Ide.
        /// </summary>
        public static void updateForeignKeyPermissao_Grupo(Guid ideAntigo, Guid ideNovo)
        {
            updatePermissao_Grupo__Ide(ideAntigo, ideNovo);
        }
        /// <summary>
        /// The "old" suffix gives the second parameter a distinct name, so the same column can
        /// appear with its new value in SET and its old value in WHERE. Every employee in group
        /// ideAntigo, deleted or not, is moved to ideNovo.
        /// </summary>
        public static void updatePermissao_Grupo__Ide(Guid ideAntigo, Guid ideNovo)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.field = db.tbl.equalOnlyField(() => db.tbl.Permissao_Grupo__Ide) ?? string.Empty;
            db.where = "(" + db.tbl.equalOnlyField(() => db.tbl.Permissao_Grupo__Ide, "old") + ")";
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.Permissao_Grupo__Ide,          SqlDbType.UniqueIdentifier,         ideNovo),
                     db.tbl.param(() => db.tbl.Permissao_Grupo__Ide, "old",   SqlDbType.UniqueIdentifier,         ideAntigo)
                };

            db.updateField();
        }

        /// <summary>
        /// Takes the Codigo that getLast returns over non-deleted rows and adds 1, or returns 1
        /// when getLast has no value. A last code of 57 gives 58. Apagado rows are ignored, so a
        /// code above every live code but held by an Apagado row can be given out again.
        /// </summary>
        public static int nextCodigo()
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.field = db.tbl.tableAndField(() => db.tbl.Codigo) ?? string.Empty;
            db.where = "(" + db.tbl.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
                {
                    db.tbl.param(() => db.tbl.Status, SqlDbType.Int, Status.Apagado.toInt())
                };

            int? last = db.getLast();

            if (!last.HasValue)
                return 1;

            return last.Value + 1;
        }
        /// <summary>
        /// During a bridge sync, returns the code stored for o.Ide, or nextCodigo when that stored
        /// code is 0. Outside a sync, returns nextCodigo when o.Codigo is 0, and 0 otherwise. save
        /// calls it only during a sync, with Codigo 0.
        /// </summary>
        public static int genCodigo(Funcionario o)
        {
            int codigo = 0;

            // The | operator evaluates both sides, but the database lookup on the left runs only
            // when IsSyncBridge is true, because && stops first.
            if ((Login.get.IsSyncBridge && getOnlyFuncionario(o.Ide).Codigo == 0) | (!Login.get.IsSyncBridge && o.Codigo == 0))
                codigo = nextCodigo();
            else if (Login.get.IsSyncBridge)
                codigo = getOnlyFuncionario(o.Ide).Codigo;
            
            return codigo;
        }

        /// <summary>
        /// Plain row lookup by Ide with no joins, excluding Apagado rows; genCodigo calls it up to
        /// twice for the same Ide.
        /// </summary>
        public static Funcionario getOnlyFuncionario(Guid pk)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = "(" + db.tbl.equal(() => db.tbl.Ide) + ") AND\r\n                          (" + db.tbl.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
                {
                    db.tbl.param(() => db.tbl.Ide,     SqlDbType.UniqueIdentifier,    pk),
                    db.tbl.param(() => db.tbl.Status,  SqlDbType.Int,                 Status.Apagado.toInt())
                };
            return db.get();
        }

        /// <summary>
        /// Both overloads start from createFullFuncionario, whose where already holds the Status
        /// filter. The key condition is therefore appended with AND, and its parameter added to the
        /// existing list rather than replacing it.
        /// </summary>
        public static Funcionario getFullFuncionario(Guid ideFuncionario)
        {
            FuncionarioDAL db = createFullFuncionario();
            db.where += " AND (" + db.tbl.equal(() => db.tbl.Ide) + ")";
            db.param.Add(db.tbl.param(() => db.tbl.Ide, SqlDbType.UniqueIdentifier, ideFuncionario));
            return db.getFullJoin();
        }

        public static Funcionario getFullFuncionario(int codigo)
        {
            FuncionarioDAL db = createFullFuncionario();
            db.where += " AND (" + db.tbl.equal(() => db.tbl.Codigo) + ")";
            db.param.Add(db.tbl.param(() => db.tbl.Codigo, SqlDbType.Int, codigo));
            return db.getFullJoin();
        }

        /// <summary>
        /// Extends createJoinDAL with the employee's function, sector, work schedule, photo and
        /// Setor records. The photo joins on Foto__RelacionadoIde against the photo's
        /// RelacionadoIde, not on an Ide. where is assigned here because createJoinDAL sets none
        /// and keeps its Caixa Status condition in the join text; that Caixa parameter stays in
        /// param.
        /// </summary>
        private static FuncionarioDAL createFullFuncionario()
        {
            FuncionarioDAL db = createJoinDAL();
            db.select += ", " + db.tbl.FuncionarioFuncaoDR.allFields() + ", \r\n                              " + db.tbl.FuncionarioSetorDR.allFields() + ",\r\n                              " + db.tbl.JornadaTrabalhoCoreDR.allFields() + ",\r\n                              " + db.tbl.FotoCoreDR.allFields() + ",\r\n                              " + db.tbl.SetorDR.allFields();

            db.join += SqlJoin.join(() => db.tbl.FuncionarioFuncaoDR.TABLE_ALIAS, () => db.tbl.FuncionarioFuncao__Ide, () => db.tbl.FuncionarioFuncaoDR.Ide, "")
                          + @"
                          " + SqlJoin.join(() => db.tbl.FuncionarioSetorDR.TABLE_ALIAS, () => db.tbl.FuncionarioSetor__Ide, () => db.tbl.FuncionarioSetorDR.Ide, "")
                          + @"
                          " + SqlJoin.join(() => db.tbl.JornadaTrabalhoCoreDR.TABLE_ALIAS, () => db.tbl.JornadaTrabalho__Ide, () => db.tbl.JornadaTrabalhoCoreDR.Ide, "")
                          + @"
                          " + SqlJoin.join(() => db.tbl.FotoCoreDR.TABLE_ALIAS, () => db.tbl.Foto__RelacionadoIde, () => db.tbl.FotoCoreDR.RelacionadoIde, "")
                          + @"
                          " + SqlJoin.join(() => db.tbl.SetorDR.TABLE_ALIAS, () => db.tbl.Setor__Ide, () => db.tbl.SetorDR.Ide, "");

            db.where = "(" + db.tbl.notEqual(() => db.tbl.Status) + ")";
            db.param.Add(db.tbl.param(() => db.tbl.Status, SqlDbType.Int, Status.Apagado.toInt()));
            return db;
        }

        /// <summary>
        /// Base for the joined lookups: employee columns plus the linked cash register, vehicle and
        /// permission group. The cash register is joined only when it is not Apagado, a condition
        /// placed in the join text, and its parameter is added to param here. Callers must
        /// therefore append to param with Add or AddRange, not reassign it, or that parameter is
        /// lost.
        /// </summary>
        private static FuncionarioDAL createJoinDAL()
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.CaixaDR.allFields() + ", " + db.tbl.VeiculoDR.allFields() + ", " + db.tbl.Permissao_GrupoDR.allFields();
            db.join = SqlJoin.join(() => db.tbl.CaixaDR.TABLE_ALIAS, () => db.tbl.Caixa__Ide, () => db.tbl.CaixaDR.Ide, db.tbl.TABLE_ALIAS)
                   + " AND " + db.tbl.notEqual(() => db.tbl.CaixaDR.Status) + @"
                         " + SqlJoin.join(() => db.tbl.VeiculoDR.TABLE_ALIAS, () => db.tbl.Veiculo__Ide, () => db.tbl.VeiculoDR.Ide) + @" 
                         " + SqlJoin.join(() => db.tbl.Permissao_GrupoDR.TABLE_ALIAS, () => db.tbl.Permissao_Grupo__Ide, () => db.tbl.Permissao_GrupoDR.Ide);
            db.param.Add(db.tbl.param(() => db.tbl.CaixaDR.Status, SqlDbType.Int, Status.Apagado.toInt()));
            return db;
        }

        /// <summary>
        /// Joined lookup by Ide, excluding Apagado employees. where is assigned because the base
        /// has none, while parameters are appended to keep the Caixa Status one.
        /// </summary>
        public static Funcionario get(Guid ideFuncionario)
        {
            FuncionarioDAL db = createJoinDAL();
            db.where = "(" + db.tbl.equal(() => db.tbl.Ide) + @") AND 
                          (" + db.tbl.notEqual(() => db.tbl.Status) + ")";
            db.param.AddRange(new List<SqlParameter>{
                                                        db.tbl.param(() => db.tbl.Ide,     SqlDbType.UniqueIdentifier,     ideFuncionario),
                                                        db.tbl.param(() => db.tbl.Status,   SqlDbType.Int,                  Status.Apagado.toInt())
                                                    });
            return db.getJoin();
        }

        /// <summary>
        /// Returns only the Nome column through execScalar, without the joins that get performs.
        /// </summary>
        public static string getNome(Guid ideFuncionario)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.field = db.tbl.onlyField(() => db.tbl.Nome) ?? string.Empty;
            db.where = "(" + db.tbl.equal(() => db.tbl.Ide) + @") AND 
                          (" + db.tbl.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
                {
                    db.tbl.param(() => db.tbl.Ide,      SqlDbType.UniqueIdentifier,     ideFuncionario),
                    db.tbl.param(() => db.tbl.Status,   SqlDbType.Int,                  Status.Apagado.toInt())
                };
            return db.execScalar();
        }

        /// <summary>
        /// Same as get(Guid) but keyed by Codigo. saveTransaction uses it to find a clashing code,
        /// and configuraDadosFuncionarioInicial uses it to load employee 1.
        /// </summary>
        public static Funcionario get(int codigo)
        {
            FuncionarioDAL db = createJoinDAL();
            
            db.where = db.tbl.equal(() => db.tbl.Codigo) + @" AND 
                          " + db.tbl.notEqual(() => db.tbl.Status);
            db.param.AddRange(new List<SqlParameter>{
                                                        db.tbl.param(() => db.tbl.Codigo,  SqlDbType.Int, codigo),
                                                        db.tbl.param(() => db.tbl.Status,  SqlDbType.Int, Status.Apagado.toInt())
                                                    });

            return db.getJoin();
        }

        /// <summary>
        /// Both getLight overloads read only the employee table, without the cash register, vehicle
        /// or group joins that get performs.
        /// </summary>
        public static Funcionario getLight(int codigo)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = db.tbl.equal(() => db.tbl.Codigo) + @" AND 
                          " + db.tbl.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.Codigo,  SqlDbType.Int, codigo),
                     db.tbl.param(() => db.tbl.Status,  SqlDbType.Int, Status.Apagado.toInt())
                };

            return db.get();
        }

        public static Funcionario getLight(Guid ideFuncionario)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = "(" + db.tbl.equal(() => db.tbl.Ide) + @") AND 
                          (" + db.tbl.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
                {
                    db.tbl.param(() => db.tbl.Ide, SqlDbType.UniqueIdentifier, ideFuncionario),
                    db.tbl.param(() => db.tbl.Status, SqlDbType.Int, Status.Apagado.toInt())
                };

            return db.get();
        }

        /// <summary>
        /// An empty Ide returns an empty view model without querying. The query selects nine
        /// commission-related columns and filters on Ide alone, with no Status condition. The
        /// select list must stay in step with the buildIndexVendedorForComissao and
        /// fillVendedorForComissao pair passed to get.
        /// </summary>
        public static FuncionarioForComissaoViewModel getVendedorForComissao(Guid ide)
        {
            if (ide.isEmpty())
                return new FuncionarioForComissaoViewModel();

            var db = new FuncionarioDAL();
            db.select = db.tbl.field(() => db.tbl.Ide) + @",
                           " + db.tbl.field(() => db.tbl.Codigo) + @",
                           " + db.tbl.field(() => db.tbl.Nome) + @",
                           " + db.tbl.field(() => db.tbl.Apelido) + @",
                           " + db.tbl.field(() => db.tbl.ComissaoVenda) + @",
                           " + db.tbl.field(() => db.tbl.ComissaoServico) + @",
                           " + db.tbl.field(() => db.tbl.ComissaoVendaVendedor2) + @",
                           " + db.tbl.field(() => db.tbl.ComissaoServicoVendedor2) + @",
                           " + db.tbl.field(() => db.tbl.Inativo) + @"
                         ";
            db.where = db.tbl.equal(() => db.tbl.Ide) ?? string.Empty;
            db.param = new List<SqlParameter>
                {
                    db.tbl.param(() => db.tbl.Ide,       SqlDbType.UniqueIdentifier, ide)
                };
            return db.get<FuncionarioForComissaoViewModel>(db.tbl.buildIndexVendedorForComissao, db.tbl.fillVendedorForComissao);
        }

        /// <summary>
        /// Empty input returns an empty list without querying. Duplicate Ides are collapsed with
        /// GroupBy before the IN clause is built, so [A, B, A] becomes [A, B]. No parameters are
        /// added for it, and, as in getVendedorForComissao, there is no Status filter.
        /// </summary>
        public static List<FuncionarioForComissaoViewModel> listVendedorForComissao(List<Guid> idesVendedores2)
        {
            if (idesVendedores2.isEmpty())
                return new List<FuncionarioForComissaoViewModel>();

            var db = new FuncionarioDAL();
            db.select = db.tbl.field(() => db.tbl.Ide) + @",
                           " + db.tbl.field(() => db.tbl.Codigo) + @",
                           " + db.tbl.field(() => db.tbl.Nome) + @",
                           " + db.tbl.field(() => db.tbl.Apelido) + @",
                           " + db.tbl.field(() => db.tbl.ComissaoVenda) + @",
                           " + db.tbl.field(() => db.tbl.ComissaoServico) + @",
                           " + db.tbl.field(() => db.tbl.ComissaoVendaVendedor2) + @",
                           " + db.tbl.field(() => db.tbl.ComissaoServicoVendedor2) + @",
                           " + db.tbl.field(() => db.tbl.Inativo) + @"
                         ";
            db.where = db.tbl.inForGuid(() => db.tbl.Ide, idesVendedores2.GroupBy(i => i).Select(i => i.Key).ToList()) ?? string.Empty;
            db.param = new List<SqlParameter>();
            return db.list(db.tbl.buildIndexVendedorForComissao, db.tbl.fillVendedorForComissao);
        }

        /// <summary>
        /// Status-filtered join base for the getComPermissao overloads, which append their key with
        /// AND and then replace the joined group through fillPermissao.
        /// </summary>
        private static FuncionarioDAL createJoinForPermissao()
        {
            FuncionarioDAL db = createJoinDAL();
            db.where = db.tbl.notEqual(() => db.tbl.Status);
            db.param.Add(db.tbl.param(() => db.tbl.Status, SqlDbType.Int, Status.Apagado.toInt()));
            return db;
        }

        /// <summary>
        /// Replaces the joined group record with the one PermissaoGrupoBLL.getJoin builds for that
        /// group Ide. Skipped when the lookup found nothing (empty Ide), so a missing employee
        /// costs no second query.
        /// </summary>
        private static Funcionario fillPermissao(Funcionario funcionario)
        {
            if (funcionario.Ide.isNotEmpty())
                funcionario.Permissao_Grupo = PermissaoGrupoBLL.getJoin(funcionario.Permissao_Grupo.Ide);
            return funcionario;
        }

        /// <summary>
        /// Both getComPermissao overloads return the joined employee with Permissao_Grupo replaced
        /// by the group from PermissaoGrupoBLL.getJoin.
        /// </summary>
        public static Funcionario getComPermissao(Guid ideFuncionario)
        {
            FuncionarioDAL db = createJoinForPermissao();
            db.where += " AND " + db.tbl.equal(() => db.tbl.Ide);
            db.param.Add(db.tbl.param(() => db.tbl.Ide,    SqlDbType.UniqueIdentifier,     ideFuncionario));
            return fillPermissao(db.getJoin());
        }

        public static Funcionario getComPermissao(int codigo)
        {
            FuncionarioDAL db = createJoinForPermissao();
            db.where += " AND " + db.tbl.equal(() => db.tbl.Codigo);
            db.param.Add(db.tbl.param(() => db.tbl.Codigo, SqlDbType.Int, codigo));
            return fillPermissao(db.getJoin());
        }

        /// <summary>
        /// getComPermissao signals not found with an empty Ide; this turns that into an exception,
        /// so callers receive only a found employee.
        /// </summary>
        public static Funcionario getAndValidFuncionario(Guid ide)
        {
            Funcionario func = FuncionarioBLL.getComPermissao(ide);
            if (func.Ide.isEmpty())
                throw new ExceptionFP("Não foi possível identificar o vendedor selecionado.");
            return func;
        }

        /// <summary>
        /// Paged search for the grid. createListQuery builds the filters, an empty orderby falls
        /// back to Nome ascending, and skip and take go to listForSearch.
        /// </summary>
        public static List<Funcionario> list(string criterio, string orderby, int skip, int take, bool? onlyAtivos, bool onlyVendedores = false, bool onlyFilialAtual = false, bool onlyEntragadores = false, GridFilterResultInputModel gridFilter = null)
        {
            var db = createListQuery(criterio, onlyAtivos, onlyVendedores, onlyFilialAtual, onlyEntragadores, gridFilter);
            db.orderby = orderby.isEmpty() ? " " + db.tbl.ascending(() => db.tbl.Nome) + " " : orderby;
            db.skip = skip;
            db.take = take;
            return db.listForSearch();
        }

        /// <summary>
        /// Fills a grid column's distinct-value list. field must map through getCustomFilter, or it
        /// throws. CommonBLL.customFilter translates the grid's DevExpress criteria into SQL plus
        /// parameters, using getCustomFilter for each column. The same filters as list are applied,
        /// so the offered values match the rows the grid can show, and the selected field is then
        /// narrowed to that one column.
        /// </summary>
        public static Object[] getUniqueValues(string field, DevExpress.Data.Filtering.CriteriaOperator filter, string criterio, bool? onlyAtivos, bool onlyVendedores = false, bool onlyFilialAtual = false, bool onlyEntragadores = false)
        {
            var customFilter = getCustomFilter(field);
            if (customFilter == null) throw new ExceptionFP("Filtro de grid não suportado: " + ("coluna " + field) + ".");

            var gridFilter = CommonBLL.customFilter(filter, getCustomFilter);
            var db = createListQuery(criterio, onlyAtivos, onlyVendedores, onlyFilialAtual, onlyEntragadores, gridFilter);
            db.field = DALCore.Databases.SqlRecords.SqlField.tableAndField(customFilter.MemberExpression, customFilter.Alias);
            return db.listUniqueValues().ToArray();
        }

        /// <summary>
        /// Shared by list and getUniqueValues, so both filter identically. It starts with all
        /// employee and permission-group columns, the group join and Status &lt;&gt; Apagado, then
        /// appends one AND clause, with its parameters, per optional filter. DISTINCT collapses the
        /// repeated employee rows that the optional join to the group's branch links can produce.
        /// </summary>
        private static FuncionarioDAL createListQuery(string criterio, bool? onlyAtivos, bool onlyVendedores, bool onlyFilialAtual, bool onlyEntragadores, GridFilterResultInputModel gridFilter)
        {
            var db = new FuncionarioDAL();
            db.select = "DISTINCT " + db.tbl.allFields() + ", " + db.tbl.Permissao_GrupoDR.allFields();
            db.join = " " + DALCore.Databases.SqlRecords.SqlJoin.join(() => db.tbl.Permissao_GrupoDR.TABLE_ALIAS,
                                                                      () => db.tbl.Permissao_Grupo__Ide,
                                                                      () => db.tbl.Permissao_GrupoDR.Ide,
                                                                      db.tbl.TABLE_ALIAS) + " ";
            db.where = " " + db.tbl.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                db.tbl.param(() => db.tbl.Status, SqlDbType.Int, Status.Apagado.toInt())
            };

            if (criterio.isNotEmpty())
            {
                int codigo;
                // A numeric criterio matches either the code or an exact name: "12" gives Codigo =
                // 12 OR Nome = '12'.
                if (Int32.TryParse(criterio, out codigo))
                {
                    db.where += " AND ( " + db.tbl.equal(() => db.tbl.Codigo) +
                        " OR " + db.tbl.equal(() => db.tbl.Nome) + " )";
                    db.param.Add(db.tbl.param(() => db.tbl.Codigo, SqlDbType.Int, codigo));
                    db.param.Add(db.tbl.param(() => db.tbl.Nome, SqlDbType.VarChar, criterio));
                }
                else
                {
                    // For text criterio, a leading '*' switches to likeAll over the upper-cased
                    // pieces after the first character: "*ana*silva" gives ["ANA", "SILVA"].
                    // Otherwise a single like on Nome is used. Both branches add a Nome parameter
                    // wrapped in %, so "ana" becomes "%ana%".
                    List<String> adivParans = criterio.ToUpper().Substring(1).Split('*').ToList();
                    db.where += (criterio.Substring(0, 1).Equals("*") ?
                        " AND " + db.tbl.likeAll(() => db.tbl.Nome, adivParans) +
                        " " :
                        " AND " + db.tbl.like(() => db.tbl.Nome) +
                        " ");
                    db.param.Add(db.tbl.param(() => db.tbl.Nome, SqlDbType.VarChar, "%" + criterio + "%"));
                }
            }

            // The clause is Inativo <> onlyAtivos. true keeps active employees (Inativo <> 1),
            // false keeps only inactive ones (Inativo <> 0), and null adds no filter.
            if (onlyAtivos.HasValue)
            {
                db.where += " AND " + db.tbl.notEqual(() => db.tbl.Inativo) + " ";
                db.param.Add(db.tbl.param(() => db.tbl.Inativo, SqlDbType.Bit, onlyAtivos));
            }

            // The Vendedor and Entregador filters each require their flag to be true, and both can
            // be combined in one query.
            if (onlyVendedores)
            {
                db.where += " AND " + db.tbl.equal(() => db.tbl.Vendedor) + " ";
                db.param.Add(db.tbl.param(() => db.tbl.Vendedor, SqlDbType.Bit, true));
            }

            if (onlyEntragadores)
            {
                db.where += " AND " + db.tbl.equal(() => db.tbl.Entregador) + " ";
                db.param.Add(db.tbl.param(() => db.tbl.Entregador, SqlDbType.Bit, true));
            }

            // Keeps employees usable in the current branch. The group must either reach all
            // branches or have a non-deleted link to Login.get.Filial.Codigo; the join admits only
            // links not flagged Apenas_Relatorio.
            if (onlyFilialAtual)
            {
                db.join += " " + SqlJoin.join(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.TABLE_ALIAS, () => db.tbl.Permissao_GrupoDR.Ide, () => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Grupo__Ide) + " AND " + db.tbl.equal(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Apenas_Relatorio) + " AND " + db.tbl.notEqual(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Status) + " ";
                db.where += " AND ((" + db.tbl.equal(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Filial__Codigo) + " AND " + db.tbl.notEqual(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Status) + @") 
                                OR " + db.tbl.equal(() => db.tbl.Permissao_GrupoDR.Acessa_Todas_Filiais) + ")";
                db.param.Add(db.tbl.param(() => db.tbl.Permissao_GrupoDR.Acessa_Todas_Filiais, SqlDbType.Bit, true));
                db.param.Add(db.tbl.param(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Filial__Codigo, SqlDbType.Int, Login.get.Filial.Codigo));
                db.param.Add(db.tbl.param(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Apenas_Relatorio, SqlDbType.Bit, false));
                db.param.Add(db.tbl.param(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Status, SqlDbType.Int, Status.Apagado));
            }

            // The grid filter is wrapped in parentheses so any OR inside it cannot escape the
            // preceding AND conditions; its parameters come from the same translation.
            if (gridFilter != null && gridFilter.Where.isNotEmpty())
            {
                db.where += " AND (" + gridFilter.Where + ")";
                db.param.AddRange(gridFilter.Parameters);
            }

            return db;
        }

        /// <summary>
        /// Returns the table alias of the employee record, read from its Ide column expression.
        /// </summary>
        public static string getOnlyTableAlias()
        {
            return DALCore.Databases.SqlRecords.SqlField.onlyTableAlias(() => new DAL.DataRecords.FuncionarioDR().Ide);
        }

        /// <summary>
        /// Maps a grid column name, compared case-sensitively, to its SQL column and type. An
        /// unknown or empty name gives null, which getUniqueValues rejects. Permissao_Grupo__Codigo
        /// points at the joined group table, so it only works on queries that include the group
        /// join, as createListQuery does.
        /// </summary>
        public static GridFilterFieldInputModel getCustomFilter(string field)
        {
            if (field.isEmpty()) return null;
            var db = new FuncionarioDAL();

            if (field.Equals("Ide")) return CommonBLL.customFilterField(() => db.tbl.Ide, SqlDbType.UniqueIdentifier);
            if (field.Equals("Codigo")) return CommonBLL.customFilterField(() => db.tbl.Codigo, SqlDbType.Int);
            if (field.Equals("Nome")) return CommonBLL.customFilterField(() => db.tbl.Nome, SqlDbType.VarChar);
            if (field.Equals("Apelido")) return CommonBLL.customFilterField(() => db.tbl.Apelido, SqlDbType.VarChar);
            if (field.Equals("Caixa_Padrao")) return CommonBLL.customFilterField(() => db.tbl.Caixa_Padrao, SqlDbType.Int);
            if (field.Equals("Permissao_Grupo__Codigo")) return CommonBLL.customFilterField(() => db.tbl.Permissao_GrupoDR.Codigo, SqlDbType.Int);
            if (field.Equals("Vendedor")) return CommonBLL.customFilterField(() => db.tbl.Vendedor, SqlDbType.Bit);
            if (field.Equals("Caixa")) return CommonBLL.customFilterField(() => db.tbl.Caixa, SqlDbType.Bit);
            if (field.Equals("Tecnico")) return CommonBLL.customFilterField(() => db.tbl.Tecnico, SqlDbType.Bit);
            if (field.Equals("Garcom")) return CommonBLL.customFilterField(() => db.tbl.Garcom, SqlDbType.Bit);
            if (field.Equals("Entregador")) return CommonBLL.customFilterField(() => db.tbl.Entregador, SqlDbType.Bit);
            if (field.Equals("Liberado")) return CommonBLL.customFilterField(() => db.tbl.Liberado, SqlDbType.Bit);
            if (field.Equals("Inativo")) return CommonBLL.customFilterField(() => db.tbl.Inativo, SqlDbType.Bit);

            return null;
        }

        /// <summary>
        /// Lists active, non-deleted employees whose group reaches all branches or has a
        /// non-deleted link to Login.get.Filial.Codigo, ordered by code and read with the login
        /// reader pair. Unlike createListQuery, a link flagged Apenas_Relatorio counts here. With
        /// isGarcom, only waiters or cashiers are kept. When setores is also non-empty, only
        /// employees in one of those sectors or with no sector (Setor__Ide equal to Guid.Empty)
        /// remain.
        /// </summary>
        public static List<Funcionario> listFuncsGourmet(List<Guid> setores, bool isGarcom = true)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.select = db.tbl.allFields() ?? string.Empty;
            db.join = SqlJoin.join(() => db.tbl.Permissao_GrupoDR.TABLE_ALIAS, () => db.tbl.Permissao_Grupo__Ide, () => db.tbl.Permissao_GrupoDR.Ide, db.tbl.TABLE_ALIAS)
                     + @"
                         " + SqlJoin.join(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.TABLE_ALIAS, () => db.tbl.Permissao_GrupoDR.Ide, () => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Grupo__Ide) + " AND " + db.tbl.notEqual(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Status);
            db.where = db.tbl.equal(() => db.tbl.Inativo) + @" AND 
                          " + db.tbl.notEqual(() => db.tbl.Status) + @" AND
                          (" + db.tbl.equal(() => db.tbl.Permissao_GrupoDR.Acessa_Todas_Filiais) + @" OR
                          " + db.tbl.equal(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Filial__Codigo) + ")";

            if (isGarcom)
            {
                db.where += " AND (" + db.tbl.equal(() => db.tbl.Garcom) + @" OR  
                                     " + db.tbl.equal(() => db.tbl.Caixa) + ")";

                if (setores.Any())
                    db.where += " AND (" + db.tbl.inForGuid(() => db.tbl.Setor__Ide, setores) + @" OR 
                                         " + db.tbl.equal(() => db.tbl.Setor__Ide) + ")";
            }

            db.param = new List<SqlParameter>
                {
                    db.tbl.param(() => db.tbl.Garcom,                                   SqlDbType.Bit,                  true),
                    db.tbl.param(() => db.tbl.Caixa,                                    SqlDbType.Bit,                  true),
                    db.tbl.param(() => db.tbl.Setor__Ide,                               SqlDbType.UniqueIdentifier,     Guid.Empty),
                    db.tbl.param(() => db.tbl.Inativo,                                  SqlDbType.Bit,                  false),
                    db.tbl.param(() => db.tbl.Status,                                   SqlDbType.Int,                  Status.Apagado.toInt()),
                    db.tbl.param(() => db.tbl.Permissao_GrupoDR.Acessa_Todas_Filiais,   SqlDbType.Bit,                  true),
                    db.tbl.param(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Filial__Codigo,     SqlDbType.Int,  Login.get.Filial.Codigo),
                    db.tbl.param(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Status,             SqlDbType.Int,  Status.Apagado.toInt()),
                };
            db.orderby = db.tbl.tableAndField(() => db.tbl.Codigo) ?? string.Empty;
            return db.listJoinOrderBy(db.tbl.buildIndexForLogin, db.tbl.fillForLogin);
        }

        /// <summary>
        /// Waiter list: createGarcomBase plus, when the gourmet configuration lists sectors, a
        /// filter keeping waiters in those sectors or with no sector. The Guid.Empty parameter is
        /// added only then, because only that clause uses it.
        /// </summary>
        public static List<Funcionario> listGarcons()
        {
            var db = createGarcomBase();

            if (Login.get.Gourmet.Setores.Any())
            {
                db.where += " AND (" + db.tbl.inForGuid(() => db.tbl.Setor__Ide, Login.get.Gourmet.Setores) +
                        " OR " + db.tbl.equal(() => db.tbl.Setor__Ide) +
                        ")";
                db.param.Add(db.tbl.param(() => db.tbl.Setor__Ide, SqlDbType.UniqueIdentifier, Guid.Empty));
            }

            db.orderby = db.tbl.tableAndField(() => db.tbl.Codigo) ?? string.Empty;
            return db.listJoinOrderBy(db.tbl.buildIndexForLogin, db.tbl.fillForLogin);
        }

        /// <summary>
        /// Single waiter by code under the same base filters, so an inactive, deleted or
        /// other-branch waiter is not matched.
        /// </summary>
        public static Funcionario getGarcom(int codigo)
        {
            var db = createGarcomBase();
            db.where += " AND " + db.tbl.equal(() => db.tbl.Codigo);
            db.param.Add(db.tbl.param(() => db.tbl.Codigo, SqlDbType.Int, codigo));
            return db.getJoin(db.tbl.buildIndexForLogin, db.tbl.fillForLogin);
        }

        /// <summary>
        /// Active, non-deleted waiters whose group reaches all branches or has a non-deleted link
        /// to the current branch code; callers append further AND clauses and parameters.
        /// </summary>
        private static FuncionarioDAL createGarcomBase()
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.select = db.tbl.allFields() ?? string.Empty;
            db.join = SqlJoin.join(() => db.tbl.Permissao_GrupoDR.TABLE_ALIAS, () => db.tbl.Permissao_Grupo__Ide, () => db.tbl.Permissao_GrupoDR.Ide, db.tbl.TABLE_ALIAS)
                     + @"
                         " + SqlJoin.join(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.TABLE_ALIAS, () => db.tbl.Permissao_GrupoDR.Ide, () => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Grupo__Ide) + " AND " + db.tbl.notEqual(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Status);
            db.where = db.tbl.equal(() => db.tbl.Garcom) + @" AND
                          " + db.tbl.equal(() => db.tbl.Inativo) + @" AND 
                          " + db.tbl.notEqual(() => db.tbl.Status) + @" AND
                          (" + db.tbl.equal(() => db.tbl.Permissao_GrupoDR.Acessa_Todas_Filiais) + @" OR
                          " + db.tbl.equal(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Filial__Codigo) + ")";
            db.param = new List<SqlParameter>
                {
                    db.tbl.param(() => db.tbl.Garcom,                          SqlDbType.Bit,                   true),
                    db.tbl.param(() => db.tbl.Inativo,                         SqlDbType.Bit,                   false),
                    db.tbl.param(() => db.tbl.Status,                          SqlDbType.Int,                   Status.Apagado.toInt()),
                    db.tbl.param(() => db.tbl.Permissao_GrupoDR.Acessa_Todas_Filiais,SqlDbType.Bit,             true),
                    db.tbl.param(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Filial__Codigo, SqlDbType.Int, Login.get.Filial.Codigo),
                    db.tbl.param(() => db.tbl.Permissao_GrupoDR.PermissaoGrupoFilialDR.Status, SqlDbType.Int, Status.Apagado.toInt()),
                };
            return db;
        }

        /// <summary>
        /// Active, non-deleted employees flagged Entregador, ordered by code and without joins.
        /// listJoinVeiculos filters on the same flag with joins, but also includes inactive
        /// employees.
        /// </summary>
        public static List<Funcionario> listCondutores()
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = "(" + db.tbl.equal(() => db.tbl.Entregador) + ") AND (" + db.tbl.equal(() => db.tbl.Inativo) + ") AND (" + db.tbl.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
                {
                    db.tbl.param(() => db.tbl.Entregador,     SqlDbType.Bit,      true),
                    db.tbl.param(() => db.tbl.Inativo,        SqlDbType.Bit,      false),
                    db.tbl.param(() => db.tbl.Status,         SqlDbType.Int,      Status.Apagado.toInt())
                };
            db.orderby = db.tbl.tableAndField(() => db.tbl.Codigo) ?? string.Empty;
            return db.listOrderBy();
        }

        /// <summary>
        /// Every non-deleted employee, ordered by code, employee columns only.
        /// </summary>
        public static List<Funcionario> listAll()
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = db.tbl.notEqual(() => db.tbl.Status) ?? string.Empty;
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.Status,     SqlDbType.Int,      Status.Apagado.toInt())
                };
            db.orderby = db.tbl.tableAndField(() => db.tbl.Codigo) ?? string.Empty;
            return db.listOrderBy();
        }

        /// <summary>
        /// Empty input returns an empty list without querying, so an IN clause with no values is
        /// never built.
        /// </summary>
        public static List<Funcionario> listOnlyFuncionario(IEnumerable<Guid> ides)
        {
            if(!ides.Any())
                return new List<Funcionario>();
            
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = "(" + db.tbl.inForGuid(() => db.tbl.Ide, ides) + ") AND (" + db.tbl.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                db.tbl.param(() => db.tbl.Status, SqlDbType.Int, Status.Apagado.toInt())
            };
            
            return db.list();
        }

        /// <summary>
        /// Active, non-deleted sellers ordered by name.
        /// </summary>
        public static List<Funcionario> listVendedoresAtivos()
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = db.tbl.equal(() => db.tbl.Inativo) + " AND " + db.tbl.equal(() => db.tbl.Vendedor) + " AND " + db.tbl.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.Inativo,      SqlDbType.Bit,    false),
                     db.tbl.param(() => db.tbl.Vendedor,     SqlDbType.Bit,    true),
                     db.tbl.param(() => db.tbl.Status,       SqlDbType.Int,    Status.Apagado.toInt())
                };
            db.orderby = db.tbl.ascending(() => db.tbl.Nome) ?? string.Empty;
            return db.listOrderBy();
        }

        /// <summary>
        /// Employees whose fingerprint template is neither NULL nor an empty string, active and not
        /// deleted, ordered by code.
        /// </summary>
        public static List<Funcionario> listDigitais()
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = @" " + SqlFilter.isNotNull(() => db.tbl.TemplateDigital) + @" 
                           AND " + db.tbl.notEqual(() => db.tbl.TemplateDigital) + @" 
                           AND " + db.tbl.equal(() => db.tbl.Inativo) + @" 
                           AND " + db.tbl.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.TemplateDigital,     SqlDbType.VarChar,      string.Empty),
                     db.tbl.param(() => db.tbl.Inativo,             SqlDbType.Bit,          false),
                     db.tbl.param(() => db.tbl.Status,              SqlDbType.Int,          Status.Apagado.toInt())
                };
            db.orderby = db.tbl.tableAndField(() => db.tbl.Codigo) ?? string.Empty;
            return db.listOrderBy();
        }

        /// <summary>
        /// Each hasAny method answers, with an exists query on one reference column, whether at
        /// least one non-deleted employee still points at the given record.
        /// </summary>
        public static bool hasAnyByVeiculo(Guid veiculoIde)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = "(" + db.tbl.equal(() => db.tbl.Veiculo__Ide) + ") AND (" + db.tbl.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.Veiculo__Ide,   SqlDbType.UniqueIdentifier,     veiculoIde),
                     db.tbl.param(() => db.tbl.Status,         SqlDbType.Int,                  Status.Apagado.toInt())
                };
            return db.exists();
        }

        public static bool hasAnyFuncao(Guid funcaoIde)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = "(" + db.tbl.equal(() => db.tbl.FuncionarioFuncao__Ide) + ") AND (" + db.tbl.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.FuncionarioFuncao__Ide,   SqlDbType.UniqueIdentifier,    funcaoIde),
                     db.tbl.param(() => db.tbl.Status,                   SqlDbType.Int,                 Status.Apagado.toInt())
                };
            return db.exists();
        }

        /// <summary>
        /// Checks FuncionarioSetor__Ide; valExistsSetorRelacionado checks the separate Setor__Ide
        /// column.
        /// </summary>
        public static bool hasAnySetor(Guid setorIde)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = "(" + db.tbl.equal(() => db.tbl.FuncionarioSetor__Ide) + @") AND 
                          (" + db.tbl.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.FuncionarioSetor__Ide,      SqlDbType.UniqueIdentifier,     setorIde),
                     db.tbl.param(() => db.tbl.Status,                     SqlDbType.Int,                  Status.Apagado.toInt())
                };
            return db.exists();
        }

        public static bool hasAnyByPermissaoGrupo(Guid grupoIde)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = "(" + db.tbl.equal(() => db.tbl.Permissao_Grupo__Ide) + ") AND (" + db.tbl.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.Permissao_Grupo__Ide,      SqlDbType.UniqueIdentifier,     grupoIde),
                     db.tbl.param(() => db.tbl.Status,                    SqlDbType.Int,                  Status.Apagado.toInt())
                };
            return db.exists();
        }

        /// <summary>
        /// Main login. It checks the branch serial, the credentials and whether this machine's PDV
        /// is blocked, then fills Login.get with branch, user, price table, machine data, keys and
        /// bridge settings. During a sync it also configures the integration connections.
        /// Afterwards it writes an access log, clears a block held by this same user and starts
        /// background work. A failure before the session fields are set leaves them unchanged,
        /// except Machine_Name, which is assigned before the block check.
        /// </summary>
        public static void startLogin(Filial filial, Funcionario funcionario, string versaoApp, string senha = null, bool exceptionPassword = false, bool isSyncBridge = false, bool mibevio = false, bool server = false, bool registerMachine = true, bool sendAnalytics = false)
        {
            PDV pdv = new PDV();
            Guid bloqueadoPor = Guid.Empty;
            bool permiteEntrarBloqueado = false;
            bool isBloqueadoPorFuncionarioLocalmenteLogado = false;

            // Loaded up front because the block decision below needs to know whether this employee
            // may enter a register blocked by someone else.
            Permissao p = PermissaoBLL.getByFuncionario(funcionario, Tela.Acessar_Caixa_Bloqueado.Codigo);

            // checkSerial runs before the zero-code check, so the serial lookup happens even for
            // branch code 0.
            checkSerial(filial.Codigo);
            senha = senha == null ? string.Empty : senha;

            if (filial.Codigo.isZero())
                throw new ExceptionFP("Filial inválida, verifique se o código está correto");

            // Credentials pass when the employee was found (code above zero) and either
            // exceptionPassword is set, which skips the password, or CryptoSenha equals the typed
            // password ignoring case. Anything else ends in "Usuário ou senha incorreto.", which
            // does not say which part failed.
            if (funcionario.Codigo.isGreaterThanZero() && (exceptionPassword || funcionario.CryptoSenha.Equals(senha.ToUpper(), StringComparison.CurrentCultureIgnoreCase)))
            {
                validStartLogin(funcionario, filial);

                // Sales and finance access to the branch is not checked during a bridge sync.
                if (!isSyncBridge)
                    funcionario.checkFilial(PermissaoAcessoFilial.AcessoAVendasEFinanceiro, filial);

                Login.get.Machine_Name = Environment.MachineName.ToString().Trim();

                // The PDV record is looked up by this machine's name; its Bloqueado_Por__Ide names
                // the employee who blocked it.
                pdv = PDVBLL.get(Login.get.Machine_Name);

                bloqueadoPor = pdv.Bloqueado_Por__Ide;

                // get runs even when nothing blocks the register; the name is only used in the
                // exception message below.
                string bloqueadoPorUser = get(bloqueadoPor).Nome;

                isBloqueadoPorFuncionarioLocalmenteLogado = bloqueadoPor == funcionario.Ide;

                // Example: register blocked by employee X. Employee Y with the
                // Acessar_Caixa_Bloqueado permission, or in a superuser group, may enter, and the
                // log records it. Y without either is refused unless mibevio is set. X is not
                // refused by this check, and further down the block is cleared.
                if ((p.checkAccess || funcionario.Permissao_Grupo.Superusuario) && !isBloqueadoPorFuncionarioLocalmenteLogado)
                    permiteEntrarBloqueado = true;

                if (!bloqueadoPor.Equals(Guid.Empty) && !isBloqueadoPorFuncionarioLocalmenteLogado && !permiteEntrarBloqueado && !mibevio)
                    throw new ExceptionFP("Caixa bloqueado pelo usuário " + bloqueadoPorUser);

                // With mibevio the block above does not apply; instead valPermissaoNegativa runs
                // for NaoPermitirEntradaMibevio.
                if (mibevio)
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermitirEntradaMibevio, TipoPermissionEnumerator.Permitir, funcionario);

                // Session state is written only after every check has passed. Login.get.Bridge
                // gets an empty Bridge_Config when none exists, so later reads of it find an
                // object.
                Login.get.Filial = filial;
                Login.get.User = funcionario;
                Login.get.TabelaPrecoConfig = Tabela_Preco_ConfigBLL.@get();
                Login.get.Machine_Mac = Tool.getMACAdderess().ToUpper();
                Login.get.TokenBridge = Bridge_ConfigBLL.getToken();
                Login.get.AppVersion = versaoApp;
                Login.get.SerialPrincipal = KeysBLL.getSerial(Keys.TIPO.Smart_Pos_Net);
                Login.get.IsEnablePos = KeysBLL.isEnableSerialPos();
                Login.get.Filial.IsCresceVendasEnabled = KeysBLL.getSerial(Keys.TIPO.CRESCEVENDAS).Serie.isNotEmpty();
                if (Login.get.Bridge == null) Login.get.Bridge = new Bridge_Config();
                ConnectionScanntechCore.get.ModoDebug = Login.get.DebugMode;

                // During a bridge sync, the bridge configuration is reloaded, and the integration
                // connection singletons take their URLs, tokens and debug flags from it and from
                // Login.get.
                if (isSyncBridge)
                {
                    Login.get.Bridge = Bridge_ConfigBLL.@get(false);

                    ApiCcmPedido.ConnectionCcmPedidosCore.singleton.resetConnection();
                    ApiCcmPedido.ConnectionCcmPedidosCore.singleton.UrlBase = Login.get.Bridge.getUrlBaseIntegracaoCcmPedido();
                    ApiCcmPedido.ConnectionCcmPedidosCore.singleton.UrlMesageiro = Login.get.Bridge.getUrlMensageiroCcmPedido();

                    ApiPlugNotas.ConnectionPlugNotasCore.get.ModoDebug = Login.get.DebugMode;

                    ApiMercos.ConnectionMercosCore.singleton.CompanyToken = Login.get.Filial.CompanyTokenMercos;
                    ApiMercos.ConnectionMercosCore.singleton.UrlBase = Login.get.Bridge.getUrlBaseIntegracaoMercos();
                    ApiMercos.ConnectionMercosCore.singleton.ModoDebug = Login.get.DebugMode;
                    ApiIfood.ConnectionIfoodCore.get.ModoDebug = Login.get.DebugMode;
                    ApiIfood.ConnectionIfoodCore.get.Host = ApiIfood.API.URL;
                    ApiIfood.ConnectionIfoodCore.get.ClientId = ApiIfood.API.ClientId;
                    ApiIfood.ConnectionIfoodCore.get.ClientSecret = ApiIfood.API.ClientSecret;
                    ApiIfood.ConnectionIfoodCore.get.TabelaPrecoPadrao__Ide = Login.get.Bridge.TabelaPrecoIfood__Ide;
                    ApiIfood.ConnectionIfoodCore.get.grantType = ApiIfood.API.GrantType;
                }
                
                // IsSyncBridge is set after the integration setup. ModoBridge comes from the
                // bridge configuration read with the server flag. BridgeServer is set only when
                // bridge mode is off and Usuarios_Ativos_LogBLL reports log entries.
                Login.get.IsSyncBridge = isSyncBridge;
                Login.get.ModoBridge = Bridge_ConfigBLL.@get(server).Ativado;
                
                if(!Login.get.ModoBridge)
                    if(Usuarios_Ativos_LogBLL.verifyAnyUALog())
                        Login.get.BridgeServer = true;

                // Força o serverFaturamentoPendente como false caso as operações de emissão de nota estejam desativadas
                Login.get.FaturamentoPendente = ClasseImpostoOperacaoBLL.existsOperacaoIssAutomatico() ? TabelaSimplesNacionalFaturamentoBLL.verifyFaturamentoPendente() : false;
            }
            else
                throw new ExceptionFP("Usuário ou senha incorreto.");

            // The log text for a blocked entry contains the blocking employee's Ide, not the name
            // read earlier.
            if (!bloqueadoPor.Equals(Guid.Empty) && permiteEntrarBloqueado)
                LogBLL.save(TipoPermissionEnumerator.Acessar, funcionario.Apelido + " entrou no sistema bloqueado por " + bloqueadoPor, new Tela { Nome = "Principal" });
            else
                LogBLL.save(TipoPermissionEnumerator.Acessar, "Entrou no sistema", new Tela { Nome = "Principal" });

            // An employee logging into a register they blocked themselves unblocks it: blocker
            // code and Ide are cleared and the PDV is saved.
            if (isBloqueadoPorFuncionarioLocalmenteLogado)
            {
                pdv.Bloqueado_Por = 0;
                pdv.Bloqueado_Por__Ide = Guid.Empty;
                PDVBLL.save(pdv);
            }

            // new CancellationToken() can never be cancelled. The machine registration task runs
            // on the lowest-priority scheduler, is not awaited, and cannot be stopped through this
            // token.
            var cancellationToken = new CancellationToken();

            if (registerMachine)
            {
                Task.Factory.StartNew(() => {
                    MachineBLL.registerMachine(cancellationToken);
                }, cancellationToken, TaskCreationOptions.None, PriorityScheduler.Lowest);
            }

            sendAnalyticsToBackOffice(sendAnalytics);
        }

        /// <summary>
        /// Fire-and-forget analytics send on the lowest-priority scheduler; the task is not
        /// awaited, so exceptions inside it do not reach the caller.
        /// </summary>
        private static void sendAnalyticsToBackOffice(bool sendAnalytics)
        {
            if (sendAnalytics)
            {
                Task.Factory.StartNew(() => {
                    AnalyticsBLL.sendToBackOfficeAnalytics();
                }, default(CancellationToken), TaskCreationOptions.None, PriorityScheduler.Lowest);
            }
        }

        /// <summary>
        /// PDV login: a full startLogin with no password bypass, no sync, no mibevio, no server
        /// flag and machine registration on. Then the PDV configuration is loaded, and the cash
        /// balance is set to 0 before addSaldoDinheiroCaixaPdvOrGourmet is called with no
        /// arguments.
        /// </summary>
        public static void startLoginByPdv(Filial filial, Funcionario funcionario, string versaoApp, string senha, bool sendAnalytics = false)
        {
            startLogin(filial, funcionario, versaoApp, senha, false, false, false, false, true, sendAnalytics);
            Login.get.PDV = Venda_Rapida_PDV_ConfigBLL.@get();
            Login.get.SaldoDinheiroCaixa = 0;
            Financeiro_CaixaBLL.addSaldoDinheiroCaixaPdvOrGourmet(null, null);
        }

        /// <summary>
        /// The order decides which message appears when several rules fail: not released, then
        /// inactive employee, then inactive branch.
        /// </summary>
        public static void validStartLogin(Funcionario funcionario, Filial filial)
        {
            if (!funcionario.Liberado)
                throw new ExceptionFP("Funcionário não liberado para uso do sistema");

            if (funcionario.Inativo)
                throw new ExceptionFP("Funcionário inativo");

            if (filial.Inativo)
                throw new ExceptionFP("Filial inativa, verifique os dados e tente novamente.");
        }

        /// <summary>
        /// Gourmet login bypasses startLogin. It reloads the employee by code with permissions and
        /// validates it, then sets only the user, POS flag, open cash movement and cash balance.
        /// The rest of Login.get, including Filial, must already come from an earlier login.
        /// </summary>
        public static void startLoginByGourmet(Funcionario funcionario)
        {
            funcionario = FuncionarioBLL.getComPermissao(funcionario.Codigo);
            validLoginGourmet(funcionario);
            Login.get.User = funcionario;
            Login.get.IsEnablePos = KeysBLL.isEnableSerialPos();
            // Finds the cash movement left open for this user, using the
            // ApenasCaixasDosFuncionarios filter.
            Login.get.CaixaMov = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User, Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.ApenasCaixasDosFuncionarios);
            Login.get.SaldoDinheiroCaixa = 0;
            Financeiro_CaixaBLL.addSaldoDinheiroCaixaPdvOrGourmet(null, null);
        }

        /// <summary>
        /// Fails when no Smart_Pos_Net key belongs to the branch code. FilialBLL.get then picks the
        /// message: a result with code 0 is reported as an invalid branch, any other as a branch
        /// without an active serial.
        /// </summary>
        private static void checkSerial(int filial)
        {
            if (!KeysBLL.listByTipo((int)Keys.TIPO.Smart_Pos_Net).Exists(x => x.FilialObj.Codigo == filial))
            {
                if (FilialBLL.get(filial, false).Codigo == 0)
                    throw new ExceptionFP("Filial inválida, verifique se o código está correto");
                else
                    throw new ExceptionFP("Filial informada não possui serial ativo");
            }
        }

        /// <summary>
        /// Delivery staff, active or not, with cash register, vehicle and group joined. Unlike
        /// createJoinDAL, the cash register join here has no Status condition, so no Caixa
        /// parameter is added.
        /// </summary>
        public static List<Funcionario> listJoinVeiculos()
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.CaixaDR.allFields() + ", " + db.tbl.VeiculoDR.allFields() + ", " + db.tbl.Permissao_GrupoDR.allFields();
            db.join = SqlJoin.join(() => db.tbl.CaixaDR.TABLE_ALIAS, () => db.tbl.Caixa__Ide, () => db.tbl.CaixaDR.Ide, db.tbl.TABLE_ALIAS) + @" 
                " + SqlJoin.join(() => db.tbl.VeiculoDR.TABLE_ALIAS, () => db.tbl.Veiculo__Ide, () => db.tbl.VeiculoDR.Ide) + @" 
                " + SqlJoin.join(() => db.tbl.Permissao_GrupoDR.TABLE_ALIAS, () => db.tbl.Permissao_Grupo__Ide, () => db.tbl.Permissao_GrupoDR.Ide);
            db.where = "(" + db.tbl.equal(() => db.tbl.Entregador) + ") AND (" + db.tbl.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.Entregador,     SqlDbType.Bit,      true),
                     db.tbl.param(() => db.tbl.Status,         SqlDbType.Int,      Status.Apagado.toInt())
                };
            db.orderby = db.tbl.tableAndField(() => db.tbl.Codigo) ?? string.Empty;
            return db.listJoinOrderBy();
        }

        /// <summary>
        /// True when no row has this Ide at all. Status is not checked, which makes
        /// saveWithoutValidate update, rather than reinsert, a row marked Apagado.
        /// </summary>
        public static bool valNotExists(Funcionario obj)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = "(" + db.tbl.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.Ide,    SqlDbType.UniqueIdentifier,  obj.Ide)
                };
            return db.notExists();
        }

        /// <summary>
        /// True when another live employee, with a different Ide, uses the same code, so re-saving
        /// an employee with its own code is no conflict.
        /// </summary>
        public static bool valCodigo(Funcionario obj)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = db.tbl.equal(() => db.tbl.Codigo) + @" AND 
                          " + db.tbl.notEqual(() => db.tbl.Ide) + @" AND 
                          " + db.tbl.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.Codigo,      SqlDbType.Int,                obj.Codigo),
                     db.tbl.param(() => db.tbl.Ide,         SqlDbType.UniqueIdentifier,   obj.Ide),
                     db.tbl.param(() => db.tbl.Status,      SqlDbType.Int,                Status.Apagado.toInt())
                };
            return db.exists();
        }

        /// <summary>
        /// Shared precondition for both support-code checks: the branch must have a serial, the
        /// employee must be identified, and the typed code must be exactly 7 characters. The length
        /// is checked on the raw text, before removeCaracteresEspeciaisExcetoPonto strips
        /// characters for the comparison.
        /// </summary>
        private static void validRecoveryPassword(Filial filial, Funcionario funcionario, string twoFactor)
        {
            checkSerial(filial.Codigo);

            if (funcionario.Ide.isEmpty())
                throw new ExceptionFP("Não foi possível identificar o funcionário");

            if (twoFactor.Length != 7)
                throw new ExceptionFP("Senha do suporte inválida.");
        }

        /// <summary>
        /// Accepts a support code generated either from the branch's Smart_Pos_Net serial or from a
        /// Keys built on ATIVAR_LANMERA_INCORPORADO. On a match it logs the recovery and returns
        /// the stored CryptoSenha; otherwise it throws "Senha inválida".
        /// </summary>
        public static String RecoveryPassword(Filial filial, Funcionario funcionario, string twoFactor, string versionApp)
        {
            validRecoveryPassword(filial, funcionario, twoFactor);

            Keys serial = KeysBLL.getSerial(Keys.TIPO.Smart_Pos_Net, filial);

            String t = KeysBLL.generateTwoFactor(serial);

            if (t.Equals(twoFactor.removeCaracteresEspeciaisExcetoPonto()))
                return ShowSenhaAndSaveLog(filial, funcionario, twoFactor, versionApp);

            t = KeysBLL.generateTwoFactor(new Keys() { Serie = Keys.ATIVAR_LANMERA_INCORPORADO });

            if (t.Equals(twoFactor.removeCaracteresEspeciaisExcetoPonto()))
                return ShowSenhaAndSaveLog(filial, funcionario, twoFactor, versionApp);

            throw new ExceptionFP("Senha inválida");
        }

        /// <summary>
        /// Logs the employee's code, Ide and the support code used, with special characters
        /// stripped, then returns the stored password text.
        /// </summary>
        private static String ShowSenhaAndSaveLog(Filial filial, Funcionario funcionario, string senhaLiberacaoUtilizada, string versionApp)
        {
            String desc = "Recuperado a senha do funcionário " + funcionario.Codigo + " - Ide " + funcionario.Ide + ": senha liberação: " + senhaLiberacaoUtilizada.removeCaracteresEspeciaisExcetoPonto();
            Log log = new Log(filial, funcionario, TipoPermissionEnumerator.Permitir.ToString(), Tela.Funcionario.Nome, desc, versionApp);
            LogBLL.save(log);
            return funcionario.CryptoSenha;
        }

        /// <summary>
        /// Checks the same two codes as RecoveryPassword but returns only true on a match and
        /// throws otherwise. It never returns false and reveals no password.
        /// </summary>
        public static bool validTwoFactorAuth(Filial filial, Funcionario funcionario, string twoFactor)
        {
            validRecoveryPassword(filial, funcionario, twoFactor);

            Keys serial = KeysBLL.getSerial(Keys.TIPO.Smart_Pos_Net, filial);

            String t = KeysBLL.generateTwoFactor(serial);

            if (t.Equals(twoFactor.removeCaracteresEspeciaisExcetoPonto()))
                return true;

            t = KeysBLL.generateTwoFactor(new Keys() { Serie = Keys.ATIVAR_LANMERA_INCORPORADO });

            if (t.Equals(twoFactor.removeCaracteresEspeciaisExcetoPonto()))
                return true;

            throw new ExceptionFP("Senha inválida");
        }
        /// <summary>
        /// Letters in the typed password mean it came from the shuffled keypad, so when that keypad
        /// is enabled the password is decoded position by position. A typed password with no
        /// letters, or a disabled keypad, falls back to a plain comparison.
        /// </summary>
        public static bool validPasswordGourmetComTecladoEmbaralhado(Funcionario funcionario, string senhaDigitada, List<int[]> pares)
        {
            if (Login.get.Gourmet.TecladoEmbaralhadoNaTelaDeLogin && senhaDigitada.Any(ch => Char.IsLetter(ch)))
                return validSenhaEmbaralhada(funcionario, senhaDigitada, pares);
            else
                return validSenhaNormal(funcionario, senhaDigitada);
        }

        /// <summary>
        /// Requires a found employee (non-empty Ide) and compares ignoring case.
        /// </summary>
        public static bool validSenhaNormal(Funcionario funcionario, string senhaDigitada)
        {
            return funcionario.Ide.isNotEmpty() && funcionario.CryptoSenha.Equals(senhaDigitada, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Each typed character is mapped by senhaToIndex and, through toInt, selects one entry of
        /// pares. The password matches when the lengths agree and each stored character, through
        /// toInt, is among the values of the entry chosen at that position. Example: typed "BA"
        /// becomes "10", so the entry selected by '1' must contain the first stored character and
        /// the one selected by '0' the second.
        /// </summary>
        private static bool validSenhaEmbaralhada(Funcionario funcionario, string senhaDigitada, List<int[]> pares)
        {
            senhaDigitada = senhaToIndex(senhaDigitada);
            try
            {
                // Length is compared after mapping, so a password of a different length fails
                // before pares is read.
                if (senhaDigitada.Length != funcionario.CryptoSenha.Length)
                    return false;

                for (int i = 0; i < senhaDigitada.Length; i++)
                {
                    var valoresPosicao = pares[senhaDigitada[i].toInt()];
                    if (!valoresPosicao.Contains(funcionario.CryptoSenha[i].toInt()))
                        return false;
                }
            }
            catch (Exception)
            {
                // An index outside pares, or a failed character conversion, ends here as a failed
                // check instead of an exception.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Upper-cases the input, then maps the shuffled-keypad letters A to E onto 0 to 4, leaving
        /// other characters as they are: "bad1" becomes "1031".
        /// </summary>
        private static string senhaToIndex(string senhaDigitada)
        {
            senhaDigitada = senhaDigitada.ToUpper();
            var sb = new StringBuilder(senhaDigitada);

            sb.Replace("A", "0");
            sb.Replace("B", "1");
            sb.Replace("C", "2");
            sb.Replace("D", "3");
            sb.Replace("E", "4");

            return sb.ToString();
        }
        /// <summary>
        /// Clears only this employee's photo link by writing Guid.Empty to Foto__RelacionadoIde; no
        /// change markers are stamped.
        /// </summary>
        public static void removeRelacionadoIde(Funcionario funcionario)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.field = db.tbl.equalOnlyField(() => db.tbl.Foto__RelacionadoIde) ?? string.Empty;
            db.where = "(" + db.tbl.equalOnlyField(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
                {
                    db.tbl.param(() => db.tbl.Foto__RelacionadoIde, SqlDbType.UniqueIdentifier,     Guid.Empty),
                    db.tbl.param(() => db.tbl.Ide,                  SqlDbType.UniqueIdentifier,     funcionario.Ide)
                };
            db.updateField();
        }

        /// <summary>
        /// Prepares the first employee without saving it. It loads code 1 with its joins, then
        /// forces Codigo 1 and sets name, password and a nickname cut to 10 characters. It also
        /// assigns the default permission group, which getGrupoPadraoOrCreate creates if needed.
        /// </summary>
        public static Funcionario configuraDadosFuncionarioInicial(string nomeFuncionario, string apelidoFuncionario, string crytoSenhaAcesso)
        {
            Funcionario f = FuncionarioBLL.get(1);
            f.Codigo = 1;
            f.Nome = nomeFuncionario;
            f.Apelido = apelidoFuncionario.formatMaxLenght(10);
            f.CryptoSenha = crytoSenhaAcesso;
            f.Permissao_Grupo = PermissaoGrupoBLL.getGrupoPadraoOrCreate();

            return f;
        }

        /// <summary>
        /// An empty password and a mismatch both throw the same message. The employee must have
        /// been found (non-empty Ide), and the comparison ignores case.
        /// </summary>
        public static void validSenhaLogin(Funcionario funcionario, string senha)
        {
            if (senha.isEmpty())
                throw new ExceptionFP("Senha inválida");

            if (funcionario.Ide.isEmpty() || !funcionario.CryptoSenha.Equals(senha.ToUpper(), StringComparison.CurrentCultureIgnoreCase))
                throw new ExceptionFP("Senha inválida");
        }

        /// <summary>
        /// Enabling automatic login needs a stored password, the PermiteAtivarLoginAutomatico
        /// permission for this employee, and sales and finance access to the current branch.
        /// </summary>
        private static void validConfigurarLoginAutomatico(Funcionario funcionario)
        {
            if (funcionario.CryptoSenha.isEmpty())
                throw new ExceptionFP("Não é possível ativar login automatico com usuário sem senha informada");

            PermissionValidatorBLL.valPermissao(Tela.PermiteAtivarLoginAutomatico, TipoPermissionEnumerator.Permitir, funcionario);
            funcionario.checkFilial(PermissaoAcessoFilial.AcessoAVendasEFinanceiro, Login.get.Filial);
        }

        /// <summary>
        /// Works as a toggle once the password is confirmed: if the ArqID file already names this
        /// employee, the entry is cleared; otherwise it is replaced with this employee.
        /// </summary>
        public static void saveOrRemoveLoginAutomatico(Funcionario funcionario, string senha)
        {
            validSenhaLogin(funcionario, senha);

            if (ArqID.readArqID().Funcionario__Ide.Equals(funcionario.Ide))
                removeLoginAutomatico(funcionario);
            else
                saveLoginAutomatico(funcionario);
        }

        private static void saveLoginAutomatico(Funcionario funcionario)
        {
            validConfigurarLoginAutomatico(funcionario);
            ArqIDBLL.saveLoginAutomatico(funcionario);
            LogBLL.save(TipoPermissionEnumerator.Permitir, "Usuário " + Login.get.User.Codigo + " ativou login automático para o usuário " + funcionario.Ide, Tela.PermiteAtivarLoginAutomatico, funcionario);
        }

        /// <summary>
        /// Saving an empty Funcionario through ArqIDBLL is how the automatic-login entry is
        /// cleared; only the permission is checked here, not branch access.
        /// </summary>
        private static void removeLoginAutomatico(Funcionario funcionario)
        {
            PermissionValidatorBLL.valPermissao(Tela.PermiteAtivarLoginAutomatico, TipoPermissionEnumerator.Permitir, funcionario);
            ArqIDBLL.saveLoginAutomatico(new Funcionario());
            LogBLL.save(TipoPermissionEnumerator.Permitir, "Usuário " + Login.get.User.Codigo + " desativou login automático para o usuário " + funcionario.Ide, Tela.PermiteAtivarLoginAutomatico, funcionario);
        }

        /// <summary>
        /// Automatic login on the mibevio path. It reads ArqID.txt, resets Login.get.User to an
        /// empty employee, and loads branch and employee with permissions. After checking the
        /// automatic-login permission it calls startLogin with the decrypted stored password. The
        /// positional flags mean exceptionPassword false, isSyncBridge false, mibevio true, server
        /// false, registerMachine true and sendAnalytics true.
        /// </summary>
        public static void startLoginAutomaticoByMibevio()
        {
            ArqID arq = ArqID.readArqID("ArqID.txt");
            Login.get.User = new Funcionario();
            Filial filial = FilialBLL.get(arq.Filial__Codigo);
            Funcionario funcionario = getComPermissao(arq.Funcionario__Ide);

            PermissionValidatorBLL.valPermissao(Tela.PermiteAtivarLoginAutomatico, TipoPermissionEnumerator.Permitir, funcionario);
            startLogin(filial, funcionario, VersionMibeVio.version(), Crypto.Descriptografar(arq.Funcionario__Password), false, false, true, false, true, true);
        }

        /// <summary>
        /// Automatic PDV login from ArqID.txt. After the session is filled, the employee also
        /// becomes the current waiter unless the PDV configuration has SolicVendLimparTela set. The
        /// system-date check throws only after Login.get has already been filled.
        /// </summary>
        public static void startLoginAutomaticoByPdv(bool sendAnalytics = false)
        {
            ArqID arq = ArqID.readArqID("ArqID.txt");
            Filial filial = FilialBLL.get(arq.Filial__Codigo);
            Funcionario funcionario = getComPermissao(arq.Funcionario__Ide);

            PermissionValidatorBLL.valPermissao(Tela.PermiteAtivarLoginAutomatico, TipoPermissionEnumerator.Permitir, funcionario);
            startLoginByPdv(filial, funcionario, VersionMibeVio.version(), Crypto.Descriptografar(arq.Funcionario__Password), sendAnalytics);

            if (!Login.get.PDV.SolicVendLimparTela)
                Login.get.Garcom = funcionario;

            if (MovimentoBLL.validDataUltimoMovimentoAndPermissao(filial))
                throw new ExceptionFP("Data do sistema anterior à data do último movimento");
        }

        /// <summary>
        /// Only validates: it checks the decrypted stored password and the permission, queues
        /// analytics if asked, and returns the employee without touching Login.get, so the caller
        /// completes the login.
        /// </summary>
        public static Funcionario getAndValidLoginAutomaticoByGourmet(bool sendAnalytics = false)
        {
            ArqID arq = ArqID.readArqID("ArqID.txt");
            Funcionario funcionario = getComPermissao(arq.Funcionario__Ide);

            if (!validSenhaNormal(funcionario, Crypto.Descriptografar(arq.Funcionario__Password)))
                throw new ExceptionFP("Senha inválida");

            PermissionValidatorBLL.valPermissao(Tela.PermiteAtivarLoginAutomatico, TipoPermissionEnumerator.Permitir, funcionario);

            sendAnalyticsToBackOffice(sendAnalytics);

            return funcionario;
        }

        /// <summary>
        /// Asks the same question as valCodigo, true when another live employee holds this code,
        /// but binds the code as BigInt and parenthesizes every condition.
        /// </summary>
        public static bool isValidExisteFuncionarioComMesmoCodigo(Funcionario obj)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = "(" + db.tbl.notEqual(() => db.tbl.Ide) + @") 
                      AND (" + db.tbl.equal(() => db.tbl.Codigo) + @") 
                      AND (" + db.tbl.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.Ide,                   SqlDbType.UniqueIdentifier,     obj.Ide),
                     db.tbl.param(() => db.tbl.Codigo,                SqlDbType.BigInt,               obj.Codigo),
                     db.tbl.param(() => db.tbl.Status,                SqlDbType.Int,                  Status.Apagado)
                };

            return db.exists();
        }

        /// <summary>
        /// Turns the given object into a new employee and saves it. It requires write permission on
        /// Funcionario plus the clone permission. The new Ide makes save insert; the requested code
        /// is set, and the photo and integration identifiers are cleared. Clearing UserMercos keeps
        /// verifyUserMercos from matching the source employee. The caller's object is modified and
        /// returned.
        /// </summary>
        public static Funcionario cloneFuncionario(Funcionario funcionario, int novoCodigo)
        {
            PermissionValidatorBLL.valPermissao(Tela.Funcionario, TipoPermissionEnumerator.Gravar);
            PermissionValidatorBLL.valPermissao(Tela.FuncionarioClonar, TipoPermissionEnumerator.Permitir);

            funcionario.Ide = Guid.NewGuid();
            funcionario.Codigo = novoCodigo;
            funcionario.DataAlteracao = DateTime.Now;
            funcionario.Foto = new Foto();
            funcionario.PrivateTokenGalnoVia = Guid.Empty;
            funcionario.IdMercos = 0;
            funcionario.UserMercos = string.Empty;
            save(funcionario);

            LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Funcionario.logGravou(funcionario.getCodigoOrIde()), Tela.Funcionario, false);

            return funcionario;
        }

        /// <summary>
        /// Checks Setor__Ide, the column listGarcons and listFuncsGourmet filter on, not the
        /// FuncionarioSetor__Ide column checked by hasAnySetor.
        /// </summary>
        public static bool valExistsSetorRelacionado(Guid setorIde)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = db.tbl.equal(() => db.tbl.Setor__Ide) + @" AND 
                          " + db.tbl.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
                {
                    db.tbl.param(() => db.tbl.Setor__Ide,  SqlDbType.UniqueIdentifier,     setorIde),
                    db.tbl.param(() => db.tbl.Status,      SqlDbType.Int,                  Status.Apagado.toInt())
                };
            return db.exists();
        }

        /// <summary>
        /// Paged mobile search returning only Ide, Codigo and Nome of active, non-deleted
        /// employees, ordered by name.
        /// </summary>
        public static List<FuncionarioDataSearchWebViewModel> listForMobile(FuncionarioWebSearchInputModel inputModel)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.select = db.tbl.field(() => db.tbl.Ide) + @",
                           " + db.tbl.field(() => db.tbl.Codigo) + @",
                           " + db.tbl.field(() => db.tbl.Nome);
            db.where = db.tbl.notEqual(() => db.tbl.Status) + @" AND
                        " + db.tbl.equal(() => db.tbl.Inativo);
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.Status,      SqlDbType.Int,          Status.Apagado.toInt()),
                     db.tbl.param(() => db.tbl.Inativo,     SqlDbType.Bit,          false)
                };

            // An empty filter text leaves only the Status and Inativo conditions.
            if (inputModel.FilterDescricao.isNotEmpty())
            {
                // A leading '*' splits the whole upper-cased text on '*' and passes the pieces to
                // likeAll for both Nome and Codigo. Otherwise both columns use a prefix match, so
                // "12" finds names and codes starting with 12.
                if (inputModel.FilterDescricao.Substring(0, 1).Equals("*"))
                {
                    List<string> adivParans = inputModel.FilterDescricao.ToUpper().Substring(0).Split('*').ToList();

                    db.where += " AND (" + db.tbl.likeAll(() => db.tbl.Nome, adivParans) + " OR " + db.tbl.likeAll(() => db.tbl.Codigo, adivParans, false) + ")";
                }
                else
                {
                    // Codigo is compared with LIKE and bound as VarChar, so the prefix match works
                    // on its text.
                    db.where += " AND (" + db.tbl.like(() => db.tbl.Nome) + " OR " + db.tbl.like(() => db.tbl.Codigo) + ")";
                    db.param.Add(db.tbl.param(() => db.tbl.Nome, SqlDbType.VarChar, inputModel.FilterDescricao + "%"));
                    db.param.Add(db.tbl.param(() => db.tbl.Codigo, SqlDbType.VarChar, inputModel.FilterDescricao + "%"));
                }
            }

            // Nenhum adds no filter; Sim keeps delivery staff, and any other value keeps employees
            // who are not delivery staff.
            if (!inputModel.FilterEntregador.Equals(Entity.Enumerators.FuncionarioEnumerators.FiltrarTipoEntregadorEnumerator.Nenhum))
            {
                db.where += " AND " + db.tbl.equal(() => db.tbl.Entregador);
                db.param.Add(db.tbl.param(() => db.tbl.Entregador, SqlDbType.Bit, inputModel.FilterEntregador.Equals(Entity.Enumerators.FuncionarioEnumerators.FiltrarTipoEntregadorEnumerator.Sim)));            
            }

            db.orderby = db.tbl.ascending(() => db.tbl.Nome);
            db.skip = inputModel.Skip;
            db.take = inputModel.Take;

            // fillForFuncionarioSearchMobileViewModel reads exactly the three selected columns, so
            // the select list and that method must change together.
            return db.listOrderByPagination<FuncionarioDataSearchWebViewModel>(db.tbl.buildForFuncionarioSearchMobileViewModel, (dr) => FuncionarioBLL.fillForFuncionarioSearchMobileViewModel(db.tbl, dr));
        }

        /// <summary>
        /// Must be given the same FuncionarioDR instance that built the query, since its columns
        /// locate the fields in the reader.
        /// </summary>
        public static FuncionarioDataSearchWebViewModel fillForFuncionarioSearchMobileViewModel(DAL.DataRecords.FuncionarioDR tbl, SqlDataReader dr)
        {
            return new FuncionarioDataSearchWebViewModel()
            {
                Ide = dr.toGuid(tbl.Ide),
                Codigo = dr.toInt(tbl.Codigo),
                Nome = dr.toString(tbl.Nome)
            };
        }

        /// <summary>
        /// Selects ten columns of one live employee, Senha among them; fillFuncionarioForMobile
        /// reads the same ten, so both lists must change together.
        /// </summary>
        public static FuncionarioForMobileViewModel getForMobile(Guid ide)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.select = @"
                " + db.tbl.field(() => db.tbl.Ide) + @",
                " + db.tbl.field(() => db.tbl.Id) + @",
                " + db.tbl.field(() => db.tbl.Nome) + @",
                " + db.tbl.field(() => db.tbl.Email) + @",
                " + db.tbl.field(() => db.tbl.Apelido) + @",
                " + db.tbl.field(() => db.tbl.Senha) + @",
                " + db.tbl.field(() => db.tbl.DescontoMaximo) + @",
                " + db.tbl.field(() => db.tbl.Caixa_Padrao) + @",
                " + db.tbl.field(() => db.tbl.Permissao_Grupo__Ide) + @",
                " + db.tbl.field(() => db.tbl.Inativo) + @"
                ";
            db.where = db.tbl.equal(() => db.tbl.Ide) + @" AND
                          " + db.tbl.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.Ide, SqlDbType.UniqueIdentifier, ide),
                     db.tbl.param(() => db.tbl.Status, SqlDbType.Int, Status.Apagado.toInt())
                };
            return db.get<FuncionarioForMobileViewModel>(db.tbl.buildForMobileViewModel, dr => fillFuncionarioForMobile(db.tbl, dr));
        }

        public static FuncionarioForMobileViewModel fillFuncionarioForMobile(DAL.DataRecords.FuncionarioDR tbl, SqlDataReader dr)
        {
            return new FuncionarioForMobileViewModel()
            {
                Ide = dr.toGuid(tbl.Ide),
                Id = dr.toInt(tbl.Id),
                Nome = dr.toString(tbl.Nome),
                Email = dr.toString(tbl.Email),
                Apelido = dr.toString(tbl.Apelido),
                Senha = dr.toString(tbl.Senha),
                DescontoMaximo = dr.toDecimal(tbl.DescontoMaximo),
                CaixaPadrao = dr.toInt(tbl.Caixa_Padrao),
                PermissaoGrupo__Ide = dr.toGuid(tbl.Permissao_Grupo__Ide),
                Inativo = dr.toBool(tbl.Inativo)
            };
        }

        /// <summary>
        /// Reassigns one employee's group and stamps SaveWeb = false and DataAlteracao = now, the
        /// same markers save sets outside a sync, without running any validation.
        /// </summary>
        public static void updatePermissaoGrupoDoFuncionario(Guid funcionarioIde, Guid grupoIde)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.field = @"
                          " + db.tbl.equalOnlyField(() => db.tbl.Permissao_Grupo__Ide) + @",
                          " + db.tbl.equalOnlyField(() => db.tbl.SaveWeb) + @",
                          " + db.tbl.equalOnlyField(() => db.tbl.DataAlteracao);
            db.where = "(" + db.tbl.equalOnlyField(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
                {
                     db.tbl.param(() => db.tbl.Permissao_Grupo__Ide,     SqlDbType.UniqueIdentifier,     grupoIde),
                     db.tbl.param(() => db.tbl.SaveWeb,                 SqlDbType.Bit,                  false),
                     db.tbl.param(() => db.tbl.DataAlteracao,           SqlDbType.DateTime,             DateTime.Now),
                     db.tbl.param(() => db.tbl.Ide,                     SqlDbType.UniqueIdentifier,     funcionarioIde)
                };
            db.updateField();
        }

        /// <summary>
        /// Employees of a group with cash register, vehicle and group joined, ordered by code;
        /// parameters are appended to keep the Caixa Status one from createJoinDAL.
        /// </summary>
        public static List<Funcionario> listByPermissaoGrupo(Guid grupoIde)
        {
            FuncionarioDAL db = createJoinDAL();
            db.where = "(" + db.tbl.equal(() => db.tbl.Permissao_Grupo__Ide) + @") AND
                          (" + db.tbl.notEqual(() => db.tbl.Status) + ")";
            db.param.AddRange(new List<SqlParameter>{
                                                        db.tbl.param(() => db.tbl.Permissao_Grupo__Ide,      SqlDbType.UniqueIdentifier,     grupoIde),
                                                        db.tbl.param(() => db.tbl.Status,                    SqlDbType.Int,                  Status.Apagado.toInt())
                                                    });
            db.orderby = db.tbl.ascending(() => db.tbl.Codigo) ?? string.Empty;
            return db.listJoinOrderBy();
        }
    }
}
