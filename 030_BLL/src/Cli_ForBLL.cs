/*
 * Business rules for client and supplier records (Cli_For): validation, saving, soft deletion,
 * lookups, paged search and credit checks at sale time. Each query builds a Cli_ForDAL, sets
 * where, field and param (and sometimes select, join, orderby, skip and take), then calls one DAL
 * method. Each filter in where is paired with a parameter built from the same column expression
 * and, when one column is used twice, the same suffix, such as "old" or "mesNasc". Most reads
 * leave out rows whose Status is INATIVO, which is the value del writes to mark a record as
 * deleted. Saving runs isValid, writes the main row, then its groups, contacts, prescriptions,
 * addresses and photo, and saveTransaction wraps that and the log in one DbHelper transaction.
 * Session state comes from Login.get, whose ModoBridge and IsSyncBridge flags change validation,
 * code generation and which related objects are loaded.
 */
using BLL.Configs;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Models.View.CliForViewModels;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Util;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Configs.Saida_Config;
using Status = Util.Enumerators.Registro.Status;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    /// <summary>
    /// Holds only static methods and keeps no state of its own; everything shared comes from
    /// Login.get, DbHelper.instance and the other BLL classes it calls, so calls from different
    /// screens see the same session and transaction.
    /// </summary>
    public class Cli_ForBLL
    {
        // VALIDAÇÕES

        public static bool isValid(Cli_For obj, Cli_For.VALIDACAO_CADASTRO_CLIENTE tipoValidacao, bool isDroid)
        {
            // isValid either returns true or throws an ExceptionFP (or whatever the permission and
            // DAL calls throw) for the first rule that fails; it never returns false.
            // MODULO_ESTOQUE returns before any check at all, so even the Ide, salary and
            // branch-code checks at the end are skipped in that context.
            if (tipoValidacao.Equals(Cli_For.VALIDACAO_CADASTRO_CLIENTE.MODULO_ESTOQUE))
            {
                return true;
            }

            // Contexts in this list get the config- and permission-driven mandatory fields below.
            // Any other context except PADRAO falls into the else branch, which only adds rules
            // for ESPACO_TRABALHO and DELIVERY.
            List<Cli_For.VALIDACAO_CADASTRO_CLIENTE> validacoesParaValidarCamposObrigatorios = new List<Cli_For.VALIDACAO_CADASTRO_CLIENTE>
            {
                Cli_For.VALIDACAO_CADASTRO_CLIENTE.OS,
                Cli_For.VALIDACAO_CADASTRO_CLIENTE.DROID,
                Cli_For.VALIDACAO_CADASTRO_CLIENTE.TEF,
                Cli_For.VALIDACAO_CADASTRO_CLIENTE.SERIE_PEDIDO_BIS,
                Cli_For.VALIDACAO_CADASTRO_CLIENTE.FINANCEIRO_RECEBIMENTO,
                Cli_For.VALIDACAO_CADASTRO_CLIENTE.GALNOVIA
            };

            // Both code checks are skipped in ModoBridge, where save resets the code to 0 before
            // an insert. A zero code fails here; a negative one passes this test and fails the
            // next, so a code of -5 gets the "menor que 1" message.
            if (obj.Codigo.isZero() && !Login.get.ModoBridge)
                throw new ExceptionFP("Código é obrigatório.");

            if (obj.Codigo < 1 && !Login.get.ModoBridge)
                throw new ExceptionFP("Código não pode ser menor que 1.");

            if (obj.Nome.isEmpty())
                throw new ExceptionFP("Nome é obrigatório.");

            // The whole mandatory-field block is skipped during a sync bridge and for the PADRAO
            // context, so the default save path only applies the checks before and after this
            // block.
            if (!Login.get.IsSyncBridge && !tipoValidacao.Equals(Cli_For.VALIDACAO_CADASTRO_CLIENTE.PADRAO))
            {
                if (validacoesParaValidarCamposObrigatorios.Contains(tipoValidacao))
                {
                    var configCli = CliForConfigBLL.get();
                    // liberouPorPermissao is ORed into almost every rule below: when this
                    // permission check returns true, each of those fields becomes required no
                    // matter what the matching Obrigatorio flag in configCli says.
                    bool liberouPorPermissao = PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.ObrigaDigitarTodosDadosCliente, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                    // Fantasia can only be required in the OS context; the other listed contexts
                    // never check it.
                    if (tipoValidacao.Equals(Cli_For.VALIDACAO_CADASTRO_CLIENTE.OS) && (liberouPorPermissao || configCli.ObrigatorioFantasia) && obj.Fantasia.isEmpty())
                        throw new ExceptionFP("Fantasia é obrigatório");

                    // The GALNOVIA context always requires address, number and neighbourhood,
                    // independent of config and permission.
                    if ((tipoValidacao.Equals(Cli_For.VALIDACAO_CADASTRO_CLIENTE.GALNOVIA)
                            || liberouPorPermissao || configCli.ObrigatorioEnderecoAndNumero) &&
                                (obj.Endereco.isEmpty() || obj.Numero.isEmpty()))
                        throw new ExceptionFP("Endereço e número são obrigatórios");

                    // From here on, each rule pairs the permission result with one config flag and
                    // one field; an empty field fails only when either of the two is on.
                    if ((liberouPorPermissao || configCli.ObrigatorioComplemento) && obj.Complemento.isEmpty())
                        throw new ExceptionFP("Obrigatório o preenchimento do complemento.");

                    if ((tipoValidacao.Equals(Cli_For.VALIDACAO_CADASTRO_CLIENTE.GALNOVIA)
                            || liberouPorPermissao || configCli.ObrigatorioBairro) && obj.Bairro.isEmpty())
                        throw new ExceptionFP("Bairro é obrigatório");

                    // The reference-point rule is never applied in the DROID context, even when
                    // the permission or config asks for it.
                    if ((liberouPorPermissao || configCli.ObrigatorioReferencia) && !tipoValidacao.Equals(Cli_For.VALIDACAO_CADASTRO_CLIENTE.DROID) && obj.PontoReferencia.isEmpty())
                        throw new ExceptionFP("Obrigatório o preenchimento do ponto de referência.");

                    if ((liberouPorPermissao || configCli.ObrigatorioCidade) && obj.Cidade.isEmpty())
                        throw new ExceptionFP("Cidade é obrigatória");

                    if ((liberouPorPermissao || configCli.ObrigatorioUf) && obj.UF.isEmpty())
                        throw new ExceptionFP("UF é obrigatório");

                    if ((liberouPorPermissao || configCli.ObrigatorioCep) && obj.CEP.isEmpty())
                        throw new ExceptionFP("CEP é obrigatório");

                    // TEF and FINANCEIRO_RECEBIMENTO always need a document here, whatever the
                    // config says; the actual format and duplicate checks happen later in
                    // validCpfCnpjRepetidoAndValido.
                    if ((tipoValidacao.Equals(Cli_For.VALIDACAO_CADASTRO_CLIENTE.TEF)
                            || tipoValidacao.Equals(Cli_For.VALIDACAO_CADASTRO_CLIENTE.FINANCEIRO_RECEBIMENTO)
                            || liberouPorPermissao || configCli.ObrigatorioCpfOrCnpj) && obj.CNPJ.isEmpty())
                        throw new ExceptionFP("CPF/CNPJ é obrigatório.");

                    if ((liberouPorPermissao || configCli.ObrigatorioInscricao) && obj.Inscricao.isEmpty())
                        throw new ExceptionFP("Inscrição/RG é obrigatório");

                    // The phone rule is met when either Fone1 or Fone2 is filled; only both empty
                    // fails.
                    if ((liberouPorPermissao || configCli.ObrigatorioTelefone) && obj.Fone1.isEmpty() && obj.Fone2.isEmpty())
                        throw new ExceptionFP("Telefone é obrigatório");

                    // The SPC block is never enforced for client code 1 or for isDroid calls. When
                    // it applies, any one missing piece fails it: a zero SituacaoSpc, an empty
                    // consult code, or a default date in either the consult or validity date.
                    if (!obj.Codigo.Equals(1) && (liberouPorPermissao || configCli.ObrigatorioInformacoesSpc)
                        && (obj.SituacaoSpc.isZero() || obj.CodigoConsultaSpc.isEmpty()
                        || obj.DataConsultaSpc.isDefaultDate() || obj.DataValidadeConsultaSpc.isDefaultDate())
                        && !isDroid
                        )
                        throw new ExceptionFP("Obrigatório preenchimento das informações SPC do cliente");

                    // para poder salvar contatos, nem contatos do cliente no caso, com telefone sem DDD está sendo setado que, se
                    // o cliente não utiliza telefone com DDD, a rotina aceita telefone sem máscara, 
                    // caso contrário é validado com regex
                    if (obj.Fone1.isNotEmpty() && configCli.UtilizaMascaraDddParaFone1 && !Regex.IsMatch(
                        obj.Fone1, "^[1-9]{2} (?:[2-8]|9[1-9])[0-9]{3}\\-[0-9]{4}$"))
                        throw new ExceptionFP("O telefone do cliente é inválido!");

                    // This date check runs whether or not SPC data is mandatory. Two default dates
                    // are equal and pass, but a consult dated the 10th with validity ending on the
                    // 1st of the same month throws, unless the call is from isDroid.
                    if (obj.DataConsultaSpc.Date > obj.DataValidadeConsultaSpc.Date && !isDroid)
                        throw new ExceptionFP("Data consulta SPC não pode ser maior que a data validade");

                    // The rules in this block apply only to the OS context, on top of the shared
                    // ones above.
                    if (tipoValidacao.Equals(Cli_For.VALIDACAO_CADASTRO_CLIENTE.OS))
                    {
                        // The cell phone is read from the Fax field.
                        if ((liberouPorPermissao || configCli.ObrigatorioCelular) && obj.Fax.isEmpty())
                            throw new ExceptionFP("Celular é obrigatório");

                        if ((liberouPorPermissao || configCli.ObrigatorioEmail) && obj.Email.isEmpty())
                            throw new ExceptionFP("Email é obrigatório");

                        if ((liberouPorPermissao || configCli.ObrigatorioNascimento) && obj.Nascimento.isDefaultDate())
                            throw new ExceptionFP("Data nascimento é obrigatório");

                        if ((liberouPorPermissao || configCli.ObrigatorioDiaBase) && obj.Dia_Base.isZero())
                            throw new ExceptionFP("Dia base é obrigatório");

                        if ((liberouPorPermissao || configCli.ObrigatorioLimiteCredito) && obj.Limite_Credito.isZero())
                            throw new ExceptionFP("Limite de crédito é obrigatório");

                        // The discount/surcharge exclusion is enforced with no config or
                        // permission involved: a client with 5% discount and 2% surcharge throws,
                        // while either one alone passes.
                        if (obj.Desc_Percentual.isGreaterThanZero() && obj.AcrescimoPercentual.isGreaterThanZero())
                            throw new ExceptionFP("Cliente não pode ter desconto e acréscimo ao mesmo tempo");

                        if ((liberouPorPermissao || configCli.ObrigatorioSexo) && obj.Sexo.isZero())
                            throw new ExceptionFP("Obrigatório o preenchimento do sexo.");

                        if ((liberouPorPermissao || configCli.ObrigatorioContato) && obj.Contato.isEmpty())
                            throw new ExceptionFP("Obrigatório o preenchimento do contato.");

                        if (obj.Comissao.isZero() && (liberouPorPermissao || configCli.ObrigatorioPreenchimentoComissao))
                            throw new ExceptionFP("Obrigatório o preenchimento do percentual de comissão.");
                    }

                    // Runs last in this branch, after every field check, and only then may query
                    // the database for a repeated document, depending on PermiteCnpjRepetido.
                    validCpfCnpjRepetidoAndValido(obj, configCli.PermiteCnpjRepetido);
                }
                else
                {
                    // For ESPACO_TRABALHO a document is needed; for DELIVERY at least one of
                    // document or Fone1 is enough. Every other context outside the list adds
                    // nothing here.
                    if (tipoValidacao.Equals(Cli_For.VALIDACAO_CADASTRO_CLIENTE.ESPACO_TRABALHO) &&
                        obj.CNPJ.isEmpty())
                        throw new ExceptionFP("CPF/CNPJ é obrigatório.");

                    if (tipoValidacao.Equals(Cli_For.VALIDACAO_CADASTRO_CLIENTE.DELIVERY) && 
                        (obj.CNPJ.isEmpty() && obj.Fone1.isEmpty()))
                        throw new ExceptionFP("Não é possível salvar cliente sem CPF/CNPJ e/ou telefone!");
                }
            }

            // The checks from here on apply to every context except MODULO_ESTOQUE, including
            // PADRAO and sync-bridge saves.
            if (obj.Salario < 0)
            {
                throw new ExceptionFP("Campo salário não pode ser menor que zero");
            }

            // save fills an empty Ide before calling isValid, so callers that go through save
            // never hit this message.
            if (obj.Ide.Equals(Guid.Empty)) throw new ExceptionFP("Ide não gerada");

            // Outside ModoBridge, a code already used by another non-deleted record is rejected;
            // see isValidExisteClienteComMesmoCodigo for how the record under edit is excluded.
            if (!Login.get.ModoBridge && isValidExisteClienteComMesmoCodigo(obj)) throw new ExceptionFP("Já existe um cliente com este código");

            // A record must carry at least one branch code in ClienteFilialCodigo to be saved.
            if (obj.ClienteFilialCodigo.isEmpty()) throw new ExceptionFP("Selecione pelo menos uma filial para sincronizar");

            return true;
        }

        public static bool isValidExisteClienteComMesmoCodigo(Cli_For obj)
        {
            // Looks for a different record (Ide not equal) with the same Codigo whose Status is
            // not INATIVO. Soft-deleted records therefore do not block reusing their code, and the
            // record being edited never matches itself because its own Ide is excluded.
            Cli_ForDAL db = new Cli_ForDAL();

            db.where = $"({SqlFilter.notEqual(() => db.tbl.Ide)}) " +
                      $"AND ({SqlFilter.equal(() => db.tbl.Codigo)}) " +
                      $"AND ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
            {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.BigInt, obj.Codigo),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO),
            };

            return db.exists();
        }

        public static void validCpfCnpjRepetidoAndValido(Cli_For obj, bool permiteCnpjRepetido)
        {
            // Nothing is checked when the document is empty after removing special characters, so
            // a blank or punctuation-only CNPJ passes. Otherwise validCPF_CNPJ must hold, and only
            // when repeats are not allowed is the database queried through existeCPF.
            if (obj.CNPJ.removeCaracteresEspeciais().isNotEmpty())
            {
                if (!obj.validCPF_CNPJ)
                    throw new ExceptionFP("CPF/CNPJ inválido!");

                if (!permiteCnpjRepetido)
                {
                    // existeCPF returns the code of the conflicting record, which goes into the
                    // message so the user can find it; zero means no conflict.
                    long codigoCliFor = existeCPF(obj);

                    if (codigoCliFor.isNotZero())
                        throw new ExceptionFP($"Já existe um cliente/fornecedor com o CPF/CNPJ informado. Código do registro: {codigoCliFor}");
                }
            }
        }

        public static void validTrocaClienteGourmet(Movimento mov, Mesa mesa, bool isListPedido)
        {
            // The movement and table checks run first and throw their own messages, so the two
            // rules below only apply once those have passed.
            MovimentoBLL.validMovimentoEfetivadoOuMesclado(mov, false);
            MesaBLL.validMesaForOperacoesGourmet(mesa);

            // A reservation blocks the change only when there is no movement yet (empty Ide) and
            // the reservation time has already arrived; a reservation later today or on a future
            // date does not block.
            if (mov.Ide.isEmpty() && mesa.ReservaData.isNotDefaultDate() && mesa.ReservaData <= DateTime.Now)
                throw new ExceptionFP("Não é possível trocar cliente de uma mesa reservada.");

            // Checked last, this rejects every call with isListPedido set, once the earlier checks
            // have passed.
            if (isListPedido)
                throw new ExceptionFP(@"Não é possível trocar de cliente na tela de visualização de pedidos.");
        }

        public static void isValidPrintFicha(Cli_For cliente)
        {
            // Throws a plain Exception, not ExceptionFP, so callers that catch only ExceptionFP
            // will not catch this one.
            if (cliente.Ide.isEmpty()) throw new Exception("Selecione um registro.");
        }

        public static long existeCPF(Cli_For cliente)
        {
            // Only '.', '-' and '/' are listed, so the column is compared with those characters
            // removed; other characters stored in the column stay in the comparison.
            var listCaracteres = new List<string>() { ".", "-", "/"};

            if (cliente.CNPJ.removeCaracteresEspeciais().isNotEmpty())
            {
                Cli_ForDAL db = new Cli_ForDAL();

                // The stored CNPJ, with punctuation removed, is compared to the stripped input, so
                // a stored "12.345.678/0001-90" matches a typed "12345678000190". Excluding the
                // same Codigo keeps the record under edit from matching itself; excluding INATIVO
                // ignores deleted records.
                db.where = $"{SqlFilter.equal(() => db.tbl.CNPJ, null, null, false, listCaracteres)} AND " +
                              $"{SqlFilter.notEqual(() => db.tbl.Status)} AND " +
                              $"{SqlFilter.notEqual(() => db.tbl.Codigo)}";

                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.CNPJ), SqlDbType.VarChar, cliente.CNPJ.removeCaracteresEspeciais()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.BigInt, cliente.Codigo),
                };

                // Returns the Codigo of the row db.get() finds; callers treat a zero code as no
                // match.
                return db.get().Codigo;
            }
            // An empty document skips the query and returns a fresh Cli_For's Codigo, the same
            // value callers read as no match.
            return new Cli_For().Codigo;
        }

        public static bool valNotExists(Cli_For obj)
        {
            // Checks by Ide across rows of any Status, so in save a soft-deleted record with the
            // same Ide is updated rather than inserted again.
            Cli_ForDAL db = new Cli_ForDAL();

            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>()
            {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            };

            return db.notExists();
        }

        public static void validAddClienteMovimento(Cli_For obj, Movimento mov)
        {
            // Checks run in this order and stop at the first failure, each with a plain Exception:
            // identity, UF, movement state, block status, name.
            if (obj.Ide.isEmpty())
                throw new Exception("Não foi possível identificar o cliente selecionado");

            // UF must be non-blank; the message ties it to working out the taxes of the movement.
            if (string.IsNullOrWhiteSpace(obj.UF))
                throw new Exception("Cliente não possui UF, portanto não é possível determinar os impostos");

            if (mov.Efetivado)
                throw new Exception("Movimento já efetivado.");

            // A blocked client is still accepted when the movement has Liberou_Saida set.
            if (obj.Bloqueado && !mov.Liberou_Saida)
                throw new Exception("Cliente bloqueado.");

            if (obj.Nome.isEmpty())
                throw new Exception("O campo nome é obrigatório.");
        }

        private static bool valExistsClienteByIde(Guid ide)
        {
            Cli_ForDAL db = new Cli_ForDAL();

            db.where = SqlFilter.equal(() => db.tbl.Pais__Ide) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pais__Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt())
            };

            return db.exists();
        }

        public static Cli_For getClientIfood(Guid idIfood, string cpf)
        {
            // Same three characters as in existeCPF, removed from the stored CNPJ before the like
            // comparison.
            var listCaracteres = new List<string>() { ".", "-", "/"};

            Cli_ForDAL db = new Cli_ForDAL();
            // The opening parenthesis before the IdIfood filter is closed by one of the two
            // branches below, so both must keep adding the closing ")" or the SQL becomes
            // unbalanced.
            db.where = $"{SqlFilter.notEqual(() => db.tbl.Status)} AND " +
                       $"({SqlFilter.equal(() => db.tbl.IdIfood)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdIfood), SqlDbType.UniqueIdentifier, idIfood),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt())
            };

            // Only a non-empty document that passes Tool.valCPF_CNPJ widens the match to the CNPJ
            // column, with punctuation ignored on both sides; otherwise only the IdIfood match is
            // used.
            if (cpf.isNotEmpty() && Tool.valCPF_CNPJ(cpf))
            {
                db.where += " OR " + SqlFilter.like(() => db.tbl.CNPJ, null, null, "", false, listCaracteres) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CNPJ), SqlDbType.VarChar, cpf.removeCaracteresEspeciais()));
            }
            else
            {
                db.where += ")";
            }

            return db.get();
        }

        public static decimal getlimiteCreditoAtualizado(Guid ide)
        {
            // Reads only the Limite_Credito column of the non-deleted record straight from the
            // database, so a value changed since the object was loaded is still seen; the credit
            // check below relies on this.
            Cli_ForDAL db = new Cli_ForDAL();
            db.field = SqlField.get(() => db.tbl.Limite_Credito) ?? "";
            db.where = $"{SqlFilter.equal(() => db.tbl.Ide)} AND " +
                       $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt())
            };

            return db.execScalarDecimal();
        }

        // PADRÕES
        /// <summary>
        /// Método usado para gerar de 14 para 18 indices que contem pontos, traços e barras
        /// </summary>
        public static string setFormatCNPJ(string cnpj)
        {
            // Only an input of exactly 14 characters is masked, and it is not stripped first.
            // Example: "12345678000190" becomes "12.345.678/0001-90"; any other length, including
            // an already masked 18-character value, comes back unchanged.
            return cnpj.Length == 14 ? (cnpj.Substring(0, 2) + "." + cnpj.Substring(2, 3) + "." + cnpj.Substring(5, 3) + "/" + cnpj.Substring(8, 4) + "-" + cnpj.Substring(12, 2)) : cnpj;
        }

        public static string getCpfCnpjFormatado(string doc)
        {
            // Null or empty input becomes an empty string and is returned as is; anything else is
            // stripped of special characters before its length is checked.
            doc = doc.isNotEmpty() ? doc.removeCaracteresEspeciais() : string.Empty;
            // After stripping, 14 digits get the CNPJ mask and 11 get the CPF mask: "12345678901"
            // becomes "123.456.789-01". Any other length comes back stripped but unmasked.
            return
                doc.Length.Equals(14) ? (doc.Substring(0, 2) + "." + doc.Substring(2, 3) + "." + doc.Substring(5, 3) + "/" + doc.Substring(8, 4) + "-" + doc.Substring(12, 2)) :
                doc.Length.Equals(11) ? (doc.Substring(0, 3) + "." + doc.Substring(3, 3) + "." + doc.Substring(6, 3) + "-" + doc.Substring(9, 2)) : doc;
        }

        public static void saveWithValidPermissionTransaction(Cli_For cliente, Cli_For.VALIDACAO_CADASTRO_CLIENTE tipoValidacao = Cli_For.VALIDACAO_CADASTRO_CLIENTE.PADRAO)
        {
            // Both permission checks run before saveTransaction opens the transaction, so a denied
            // user never starts one. The default-client check only acts on code 1.
            isValidPermissaoGravar(cliente);
            isValidPermissaoAlterarClientePadrao(cliente);
            saveTransaction(cliente, tipoValidacao, true);
        }

        public static void save(Cli_For cliente, Cli_For.VALIDACAO_CADASTRO_CLIENTE tipoValidacao = Cli_For.VALIDACAO_CADASTRO_CLIENTE.PADRAO, bool generateCodigo = true, bool isDroid = false)
        {
            // The Ide is filled first because isValid rejects an empty Ide and the child records
            // below need it as their parent key.
            cliente.Ide = cliente.Ide.genGuidIfEmpty();
            isValid(cliente, tipoValidacao, isDroid);

            // The last-change user and date are stamped on every save except a sync bridge, which
            // keeps the values that came with the record.
            if (!Login.get.IsSyncBridge)
            {
                cliente.Funcionario_Alteracao = Login.get.copyUser;
                cliente.DataAlteracao = DateTime.Now;
            }

            // The creator is set when either its Ide or its code is missing. The registration date
            // is set only while it is still the default, so updates keep the original date.
            if (cliente.Cadastrado_Por__Ide.isEmpty() || cliente.CadastradoPor.isZero()) cliente.Funcionario_Cadastro = Login.get.copyUser;
            if (cliente.DataCadastro.isDefaultDate()) cliente.DataCadastro = DateTime.Now;

            // Codes are generated here only during a sync bridge; in every other mode the code
            // comes from the caller, and isValid has already rejected zero outside ModoBridge.
            if (generateCodigo && cliente.Codigo.isZero() && Login.get.IsSyncBridge) cliente.Codigo = genCodigo(cliente);

            // A photo that has image bytes but no link to the client gets a new RelacionadoIde, so
            // the FOTO region below sees a link and saves the photo.
            if (cliente.Foto.Imagem != null && cliente.Foto.Imagem.Length.isGreaterThanZero() && cliente.Foto__RelacionadoIde.isEmpty()) cliente.Foto.RelacionadoIde = cliente.Foto.RelacionadoIde.genGuidIfEmpty();

            // valNotExists decides insert versus update by Ide alone.
            Cli_ForDAL db = new Cli_ForDAL();
            if (valNotExists(cliente))
            {
                // In ModoBridge without a sync, a new record is inserted with code 0; isValid
                // skipped the code checks for this mode.
                if (Login.get.ModoBridge && !Login.get.IsSyncBridge && cliente.Codigo.isNotZero()) cliente.Codigo = 0;
                db.insert(cliente);
            }
            else
                db.update(cliente);

            #region Grupos                
            // Groups are saved when there is anything to add or remove; the client is passed along
            // with the list.
            if (cliente.Grupos.Any() || cliente.Grupos_Remover.Any())
                Cli_For_Grupo_Mala_DiretaBLL.save(cliente.Grupos, cliente);
            #endregion

            #region Contatos
            // Each contact gets the parent Ide before its own save, so contacts of a new client
            // point to the Ide generated above.
            foreach (var item in cliente.Contatos)
            {
                item.Cli_For__Ide = cliente.Ide;
                Cli_For_ContatoBLL.save(item);
            }
            #endregion

            #region PessoaReceituario
            // Prescriptions and addresses follow the same pattern: the parent Ide is written into
            // each child before it is saved.
            foreach (var item in cliente.pessoaReceituarios)
            {
                item.Pessoa__Ide = cliente.Ide;
                PessoaReceituarioBLL.save(item);
            }
            #endregion

            #region Endereco
            foreach (var item in cliente.Enderecos)
            {
                item.Pessoa__Ide = cliente.Ide;
                EnderecoPessoaBLL.save(item);
            }
            #endregion
            #region FOTO
            // With a photo link present, empty image bytes mean the photo was removed: the photo
            // row is deleted and the client's link column cleared. Otherwise the photo is marked
            // ATIVO and saved.
            if (cliente.Foto__RelacionadoIde.isNotEmpty())
            {
                if (cliente.Foto.Imagem == null || cliente.Foto.Imagem.Length.isZero())
                {
                    FotoBLL.del(cliente.Foto);
                    removeRelacionadoIde(cliente);
                }
                else
                {
                    cliente.Foto.Status = Status.ATIVO.toInt();
                    FotoBLL.save(cliente.Foto);
                }
            }
            #endregion
        }

        public static void saveTransaction(Cli_For cliente, Cli_For.VALIDACAO_CADASTRO_CLIENTE tipoValidacao = Cli_For.VALIDACAO_CADASTRO_CLIENTE.PADRAO, bool generateCodigo = true, bool isDroid = false)
        {
            try
            {
                // The log, the main row and all children share this one transaction, so a failure
                // in any of them rolls back the rest.
                DbHelper.instance.BeginTransaction();

                // The log runs before save so that get(cliente.Ide) inside it still reads the
                // stored, unchanged record for comparison.
                saveLogCliente(cliente);

                save(cliente, tipoValidacao, generateCodigo, isDroid);

                DbHelper.instance.Commit();
            }
            catch
            {
                // Any exception, including validation failures from isValid, rolls back and is
                // rethrown unchanged to the caller.
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void saveLogCliente(Cli_For cliente)
        {
            // The detailed log compares the incoming record with the stored one and runs only when
            // the branch has LogAvancado on.
            if (Login.get.Filial.LogAvancado)
            {
                Cli_For clienteOld = get(cliente.Ide);
                clearRegistroLogAvancado(cliente, clienteOld);
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Cliente, cliente.Ide, cliente, clienteOld);
            }

            // A short "saved" entry with code and Ide is written on every call, with or without
            // the detailed log.
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, cliente.getTipoTelaGravarApagar.logGravou($"{cliente.Codigo} - ide: {cliente.Ide}"), cliente.getTipoTelaGravarApagar);
        }

        private static void removeRelacionadoIde(Cli_For cliente)
        {
            // Writes Guid.Empty into Foto__RelacionadoIde of this client's row, detaching the
            // deleted photo.
            Cli_ForDAL db = new Cli_ForDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Foto__RelacionadoIde) ?? "";
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>()
            {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Foto__RelacionadoIde), SqlDbType.UniqueIdentifier, Guid.Empty),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, cliente.Ide),
            };

            db.updateField();
        }

        public static void saveFromPDV(Cli_For obj, Movimento mov, Cli_For.VALIDACAO_CADASTRO_CLIENTE tipoValidacao = Cli_For.VALIDACAO_CADASTRO_CLIENTE.PADRAO)
        {
            // The movement checks run before permissions and saving, so a blocked client or an
            // effected movement fails without touching the database.
            validAddClienteMovimento(obj, mov);
            saveWithValidPermissionTransaction(obj, tipoValidacao);
        }

        public static Cli_For createCliForByCpfTransaction(string cpf, string telefone = null)
        {
            // A document takes priority over a phone; the phone is used only when cpf is empty.
            Cli_For cliFor = new Cli_For();
            if (cpf.isNotEmpty())
                cliFor = getByCpfOrCnpj(cpf, Cli_For.TIPO.Gourmet.toStringDescription());
            else if (telefone.isNotEmpty())
                cliFor = getByTelefone(telefone);

            // An empty Ide means no record was found. When both cpf and telefone are empty, the
            // new record has neither document nor Fone1, and the DELIVERY rule in isValid rejects
            // its save.
            if (cliFor.Ide.isEmpty())
            {
                // New records take the next code; a 14-digit document after stripping marks the
                // record as Juridica, anything else as Fisica. The name is "Consumidor - "
                // followed by the document, or the phone when there is no document.
                cliFor = new Cli_For()
                {
                    Codigo = nextCodigo(),
                    FisicaJuridica = (cpf.removeCaracteresEspeciais().Length == 14) ? Cli_For.FISICA_JURIDICA.Juridica.toStringDescription() : Cli_For.FISICA_JURIDICA.Fisica.toStringDescription(),
                    Tipo = Cli_For.TIPO.Gourmet.toStringDescription(),
                    Nome = "Consumidor - " + (cpf.isEmpty() ? telefone : cpf),
                    CNPJ = cpf,
                    UF = Login.get.Filial.UF,
                    Fone1 = telefone.isEmpty() ? cliFor.Fone1 : telefone
                };

                // Saved in the DELIVERY context without the permission checks that
                // getAndSetCpfCnpj applies; the CPF format is not checked either, since DELIVERY
                // is outside isValid's list.
                saveTransaction(cliFor, Cli_For.VALIDACAO_CADASTRO_CLIENTE.DELIVERY);
            }

            return cliFor;
        }

        public static void updateForeignKeysFuncionario(Guid ideAntigo, Guid ideNovo)
        {
            // Moves all three employee references of every client from the old employee Ide to the
            // new one, one update per column.
            updateCadastrado_Por__Ide(ideAntigo, ideNovo);
            updateAlterado_Por__Ide(ideAntigo, ideNovo);
            updateVendedor_Obrigatorio__Ide(ideAntigo, ideNovo);
        }

        public static void updateCadastrado_Por__Ide(Guid ideAntigo, Guid ideNovo)
        {
            // The "old" suffix gives the filter on Cadastrado_Por__Ide a parameter name different
            // from the value being written to the same column.
            Cli_ForDAL db = new Cli_ForDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Cadastrado_Por__Ide) ?? "";
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Cadastrado_Por__Ide, "old")})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cadastrado_Por__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cadastrado_Por__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo),
            };

            db.updateField();
        }

        public static void updateAlterado_Por__Ide(Guid ideAntigo, Guid ideNovo)
        {
            Cli_ForDAL db = new Cli_ForDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Alterado_Por__Ide) ?? "";
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Alterado_Por__Ide, "old")})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Alterado_Por__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Alterado_Por__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo),
            };

            db.updateField();
        }

        public static void updateVendedor_Obrigatorio__Ide(Guid ideAntigo, Guid ideNovo)
        {
            Cli_ForDAL db = new Cli_ForDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Vendedor_Obrigatorio__Ide) ?? "";
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Vendedor_Obrigatorio__Ide, "old")})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vendedor_Obrigatorio__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vendedor_Obrigatorio__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo),
            };

            db.updateField();
        }

        public static void updateClienteCydaroFilial(Guid ideCliente, string filiaisSincronizar)
        {
            // Overwrites ClienteFilialCodigo for one client with the given string; isValid
            // requires this value to be non-empty on save, but this update does not check it.
            Cli_ForDAL db = new Cli_ForDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.ClienteFilialCodigo) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClienteFilialCodigo), SqlDbType.VarChar, filiaisSincronizar),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideCliente),
            };

            db.updateField();
        }

        public static void delTransaction(Guid ide, string codigoFilialCydaro = "")
        {
            try
            {
                // Lookup, checks and soft delete run inside one transaction and all roll back
                // together on any failure.
                DbHelper.instance.BeginTransaction();

                // getLight skips records already marked INATIVO.
                Cli_For cliente = getLight(ide);
                isValidDelete(cliente);
                isValidPermissaoApagar(cliente);
                // Validation runs before the permission check, so dependency errors are reported
                // even to users who could not delete anyway.
                del(ide, codigoFilialCydaro);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void del(Guid pk, string codigoCydaroFilial)
        {
            // A soft delete: the row stays and only Status becomes INATIVO, which almost every
            // read in this class filters out.
            Cli_ForDAL db = new Cli_ForDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) ?? "";

            // DataAlteracao is written only outside a sync bridge, matching how save stamps
            // changes.
            if (!Login.get.IsSyncBridge)
                db.field += $", {SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)}";

            // ClienteFilialCodigo is overwritten only when a branch code is given; an empty string
            // leaves the column as it was.
            if (codigoCydaroFilial.isNotEmpty())
                db.field += $", {SqlFilter.equalOnlyField(() => db.tbl.ClienteFilialCodigo)}";

            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";
            // All four parameters are always built; only the columns named in db.field above are
            // set.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClienteFilialCodigo), SqlDbType.VarChar, codigoCydaroFilial),
            };

            db.updateField();
        }

        public static void delAll(bool skipCliente1 = true)
        {
            // A physical delete, unlike del. With skipCliente1, every row whose code is not 1 is
            // removed; otherwise every row, client 1 included, is removed.
            Cli_ForDAL db = new Cli_ForDAL();

            if (skipCliente1)
            {
                db.where = SqlFilter.notEqualOnlyField(() => db.tbl.Codigo) ?? "";
                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.BigInt, long.Parse("1")),
                };

                db.del();
            }
            else
                db.delAll();
        }

        /// <summary>
        /// Método usado para validar as dependências da FK do cliente
        /// </summary>
        /// <param name="cliente"></param>
        private static void isValidDelete(Cli_For cliente)
        {
            // Client code 1 can never be deleted; after that, sales, product-supplier links and
            // branch partners each block the delete.
            if (cliente.Codigo.Equals(1)) throw new ExceptionFP("O cliente 1 não pode ser apagado.");

            if (MovimentoBLL.valExisteMovByCliente(cliente.Ide))
                throw new ExceptionFP("O cliente não pode ser apagado, pois existem vendas relacionadas.");

            if (Produto_FornecedoresBLL.verifAnyByProduto_Fornecedores(cliente.Ide))
                throw new ExceptionFP("O cliente não pode ser apagado, pois existem produtos relacionadas.");

            // Throws a plain Exception rather than ExceptionFP, unlike the checks above.
            if (FilialSocioBLL.hasAnyFilialSocio(cliente.Ide))
                throw new Exception("Esta pessoa está associada à uma filial!");
        }

        public static bool isValidDeleteBool(Guid ide)
        {
            // Any exception from the lookup or the checks, of any type, turns into false; the
            // message is lost.
            try
            {
                Cli_For cliente = getLight(ide);
                isValidDelete(cliente);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static long nextCodigo()
        {
            // Takes the value getLastLong returns for Codigo over non-deleted rows and adds one:
            // if it returns 41, the next code is 42. Deleted rows are left out of that lookup.
            Cli_ForDAL db = new Cli_ForDAL();
            db.where = $"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.field = SqlField.onlyField(() => db.tbl.Codigo) ?? "";
            db.param = new List<SqlParameter>()
            {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt())
            };

            return db.getLastLong() + 1;
        }

        /// <summary>
        /// With no sync bridge, a zero code gets nextCodigo and any other code gives 0. With a sync
        /// bridge, the stored record's code is used, and nextCodigo only when it is zero or the
        /// record is missing. save calls this only during a sync bridge.
        /// </summary>
        public static long genCodigo(Cli_For o) => (!Login.get.IsSyncBridge && o.Codigo.Equals(0) || (Login.get.IsSyncBridge && (get(o.Ide) ?? new Cli_For()).Codigo.Equals(0))) ? nextCodigo() : Login.get.IsSyncBridge ? (get(o.Ide) ?? new Cli_For()).Codigo : 0;

        #region EXECUTES

        public static Cli_For fill(Cli_For obj)
        {
            // Nothing is loaded for an object with an empty Ide; the same instance is returned in
            // every case.
            if (obj.Ide.isNotEmpty())
            {
                // These lookups are skipped during a sync bridge, so a synced record comes back
                // without city, country, price table, vehicle, audit users, addresses and
                // function.
                if (!Login.get.IsSyncBridge)
                {
                    obj.Cidades = CidadesBLL.get(obj.UF, obj.Cidade);
                    obj.Pais = PaisBLL.get(obj.Pais.Ide);
                    obj.Tabela_Obrigatoria = TabelaPrecoBLL.get(obj.Tabela_Obrigatoria.Ide);
                    obj.Veiculo = VeiculoBLL.get(obj.Veiculo__Ide);
                    obj.Funcionario_Cadastro = FuncionarioBLL.get(obj.Cadastrado_Por__Ide);
                    obj.Funcionario_Alteracao = FuncionarioBLL.get(obj.Alterado_Por__Ide);
                    obj.Enderecos = EnderecoPessoaBLL.listByCliFor(obj.Ide);
                    obj.Funcao = FuncionarioFuncaoBLL.get(obj.Funcao__Ide);
                }

                // Groups, contacts, the mandatory salesperson and the photo are loaded in every
                // mode.
                obj.Grupos = Cli_For_Grupo_Mala_DiretaBLL.list(obj.Ide);
                obj.Contatos = Cli_For_ContatoBLL.listByCliFor(obj.Ide);
                obj.Vendedor_Obrigatorio = FuncionarioBLL.get(obj.Vendedor_Obrigatorio.Ide);
                obj.Foto = FotoBLL.getByRelacionadoIde(obj.Foto__RelacionadoIde);
            }
            return obj;
        }

        public static Cli_For fillDadosPadrao(Cli_For obj)
        {
            // Nothing is loaded for a code of zero; each lookup below runs only when its reference
            // (a code or an Ide) is set.
            if (!obj.Codigo.Equals(0))
            {
                if (!obj.ClasseObj.Codigo.Equals(0))
                    obj.ClasseObj = ClasseBLL.get(obj.ClasseObj.Codigo);

                if (!obj.SubclasseObj.Codigo.Equals(0))
                    obj.SubclasseObj = SubclasseBLL.get(obj.SubclasseObj.Codigo);

                if (!obj.GrupoObj.Codigo.Equals(0))
                    obj.GrupoObj = GrupoBLL.get(obj.GrupoObj.Codigo);

                if (!obj.FamiliaObj.Codigo.Equals(0))
                    obj.FamiliaObj = FamiliaBLL.get(obj.FamiliaObj.Codigo);

                if (!obj.MarcaObj.Ide.Equals(Guid.Empty))
                    obj.MarcaObj = MarcaBLL.get(obj.MarcaObj.Ide);

                if (!obj.Area_ImpressaoObj.Ide.Equals(Guid.Empty))
                    obj.Area_ImpressaoObj = Area_ImpressaoBLL.get(obj.Area_ImpressaoObj.Ide);

                if (!obj.Classificacao_MercadologicaObj.Ide.Equals(Guid.Empty))
                    obj.Classificacao_MercadologicaObj = Classificacao_MercadologicaBLL.get(obj.Classificacao_MercadologicaObj.Ide);

                if (!obj.Classe_ImpostoObj.Codigo.Equals(0))
                    obj.Classe_ImpostoObj = ClasseImpostoBLL.get(obj.Classe_ImpostoObj.Ide);

                // The default price tables are loaded whenever the code is non-zero.
                obj.TabelaPrecoPadrao = CliForTabelaPrecoPadraoBLL.listJoinTabelaPreco(obj.Ide);
            }

            return obj;
        }

        public static Cli_For get(long codigo)
        {
            // A zero code returns an empty object without querying.
            if (codigo.isZero())
                return new Cli_For();

            Cli_ForDAL db = new Cli_ForDAL();
            db.where = $"{SqlFilter.equal(() => db.tbl.Codigo)} AND " +
                       $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.BigInt, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt())
            };

            // Only a non-deleted record is returned, then filled with its related objects.
            return fill(db.get());
        }

        public static Cli_For getAndValidCliFor(Guid ide)
        {
            // get(Guid) is called without filtrarApagado, so a soft-deleted record is still
            // returned here; only a missing record throws.
            Cli_For cliFor = get(ide);
            if (cliFor.Ide.isEmpty()) throw new ExceptionFP("Não foi possível identificar o cliente selecionado");
            return cliFor;
        }

        public static Cli_For getLight(long codigo)
        {
            // A light read: the row only, no fill, so related objects keep their default values.
            // Deleted records are excluded.
            Cli_ForDAL db = new Cli_ForDAL();
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Codigo)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.BigInt, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt())
            };

            return db.get();
        }

        public static Cli_For getLight(Guid ideCliente, bool onlyAtivo = false)
        {
            Cli_ForDAL db = new Cli_ForDAL();
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Ide)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideCliente),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt())
            };
            // onlyAtivo also excludes records whose Inativo flag is true.
            if (onlyAtivo)
            {
                db.where += " AND " + SqlFilter.notEqual(() => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, true));
            }

            return db.get();
        }

        /// <summary>
        /// Verifica se existe algum cadastro de pessoa com um Pais.Ide.
        /// </summary>
        /// <param name="ide">O valor da chave primária da tabela Pais.</param>
        /// <returns>Retorna true se sim, caso contrário false.</returns>
        public static bool valExistePais(Guid ide)
        {
            // Same query as valExistsClienteByIde's intent but with the Status filter in the WHERE
            // clause, so only non-deleted records count.
            Cli_ForDAL db = new Cli_ForDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.Pais__Ide)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pais__Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt())
            };

            return db.exists();
        }

        public static Cli_For get(Guid ide, bool filtrarApagado = false)
        {
            Cli_ForDAL db = new Cli_ForDAL();
            // Matches by Ide only; rows of every Status are returned unless filtrarApagado is set.
            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>()
            {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide)
            };

            // With filtrarApagado, soft-deleted records are excluded as in the other lookups.
            if (filtrarApagado)
            {
                db.where += $" AND {SqlFilter.notEqual(() => db.tbl.Status)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt()));
            }

            return fill(db.get());
        }

        public static Cli_For getWithFoto(long codigo)
        {
            // get(codigo) already loads the photo through fill; this reloads it whenever a photo
            // link is present.
            Cli_For cliFor = get(codigo);
            if (cliFor.Foto__RelacionadoIde.isNotEmpty()) cliFor.Foto = FotoBLL.getByRelacionadoIde(cliFor.Foto__RelacionadoIde);
            return cliFor;
        }

        public static Cli_For getByCpfOrCnpj(string doc, string tipo)
        {
            // An empty document returns an empty object without querying.
            if (doc.isEmpty())
                return new Cli_For();

            Cli_ForDAL db = new Cli_ForDAL();
            var listCaracteres = new List<string>() { ".", "-", "/"};

            string docFiltrado = doc.removeCaracteresEspeciais();

            db.where = $"{SqlFilter.equal(() => db.tbl.CNPJ, null, null, false, listCaracteres)} AND " +
                          $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>()
          {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.CNPJ), SqlDbType.VarChar, docFiltrado),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt()),
          };

            // Ordering by Inativo ascending puts records with Inativo false before inactive ones,
            // so when several records share a document, the row getOrderBy returns comes from that
            // order.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Inativo) ?? "";

            return fill(db.getOrderBy());
        }

        public static Cli_For getByTelefone(string telefone)
        {
            // An empty phone returns an empty object without querying.
            if (telefone.isEmpty()) return new Cli_For();

            //Filtra por somente numero
            telefone = telefone.filterChar();

            Cli_ForDAL db = new Cli_ForDAL();
            var listCaracteres = new List<string>() { " ", "-", "(", ")"};

            // The same number is matched against Fone1, Fone2 and Fax, each with spaces, hyphens
            // and parentheses removed from the stored value, so one stored as "(11) 3456-7890" can
            // match the bare digits.
            db.where = $"({SqlFilter.equal(() => db.tbl.Fone1, null, null, false, listCaracteres)} " +
                        $"OR {SqlFilter.equal(() => db.tbl.Fone2, null, null, false, listCaracteres)} " +
                        $"OR {SqlFilter.equal(() => db.tbl.Fax, null, null, false, listCaracteres)}) " +
                      $"AND {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>()
            {
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fone1), SqlDbType.VarChar, telefone),
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fone2), SqlDbType.VarChar, telefone),
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fax), SqlDbType.VarChar, telefone),
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt()),
            };

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Inativo);

            return fill(db.getOrderBy());
        }

        public static Cli_For getByCpfOrCnpj(string doc)
        {
            // Same match as the two-argument overload but without the ordering by Inativo, so
            // which record comes back when several share a document depends on db.get().
            if (doc.isEmpty())
                return new Cli_For();

            Cli_ForDAL db = new Cli_ForDAL();
            var listCaracteres = new List<string>() { ".", "-", "/"};
            string docFiltrado = doc.removeCaracteresEspeciais();

            db.where = $"{SqlFilter.equal(() => db.tbl.CNPJ, null, null, false, listCaracteres)} AND " +
                          $"{SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.CNPJ), SqlDbType.VarChar, docFiltrado),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt()),
                };

            return fill(db.get());
        }

        #endregion

        #region PADRÕES

        private static List<Cli_For> fillList(List<Cli_For> lo)
        {
            // Fills each element in place and returns the same list.
            lo.ForEach(i =>
            {
                fill(i);
            });
            return lo;
        }

        public static List<Cli_For> listAllAtivosByTipo(Cli_For.TIPO tipo)
        {
            try
            {
                Cli_ForDAL db = new Cli_ForDAL();
                db.where = $"({SqlFilter.equal(() => db.tbl.Inativo)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)})";
                db.param = new List<SqlParameter>()
                {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt()),
                    };

                if (!tipo.Equals(Cli_For.TIPO.Todos))
                {
                    db.where += $" AND ({SqlFilter.equal(() => db.tbl.Tipo)})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo.toStringDescription()));
                }
                return db.list();
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static List<Guid> listIdesExistenteBancoBridge(List<Guid> ideClientes)
        {
            // An empty input list returns an empty list without querying.
            if (!ideClientes.Any()) return new List<Guid>();

            Cli_ForDAL db = new Cli_ForDAL();
            db.field = SqlField.onlyField(() => db.tbl.Ide) ?? "";
            // Returns only the Ides from the input that exist as non-deleted records; the Ides are
            // placed in the SQL by inForGuid, so only the Status value is a parameter.
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ideClientes) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt()),
            };

            return db.listField();
        }

        public static List<Cli_For> listCliForByIdes(IEnumerable<Guid> ideCliFor)
        {
            // An empty input returns an empty list without querying; the result is not filled with
            // related objects.
            if (!ideCliFor.Any()) return new List<Cli_For>();

            Cli_ForDAL db = new Cli_ForDAL();
            db.where = $"{SqlFilter.inForGuid(() => db.tbl.Ide, ideCliFor)} AND " +
                            $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt()),
                };

            return db.list();
        }

        public static List<Cli_For> list(
            string search_criteria, List<Cli_For.TIPO> tipos, List<Cli_For.FIELDS_FOR_SEARCH> fields,
            string order_by, int skip, int take, Cli_For.FILTRO_INATIVO filtroInativo = Cli_For.FILTRO_INATIVO.Todos,
            Cli_For.FILTRO_BLOQUEADO filtroBloqueado = Cli_For.FILTRO_BLOQUEADO.Todos, int filtroIdMercos = 0, List<int> listIntSituacaoSpc = null)
        {
            // Builds one query: fixed filters joined with AND, then an optional text search whose
            // field conditions are joined with OR and added as a single AND group. An empty fields
            // list means every searchable field.
            Cli_ForDAL db = new Cli_ForDAL();

            List<string> listTipos = new List<string>();

            db.where = SqlFilter.notEqual(() => db.tbl.Status) ?? "";
            db.param = new List<SqlParameter>()
            {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt())
            };

            #region Filtros Padrões
            if (tipos.Count.isNotZero() && !tipos.Contains(Cli_For.TIPO.Todos))
            {
                if (tipos.Contains(Cli_For.TIPO.Gourmet)) listTipos.Add(Cli_For.TIPO.Gourmet.toStringDescription());
                if (tipos.Contains(Cli_For.TIPO.Cliente)) listTipos.Add(Cli_For.TIPO.Cliente.toStringDescription());
                if (tipos.Contains(Cli_For.TIPO.FornecedorAmbos)) listTipos.Add(Cli_For.TIPO.FornecedorAmbos.toStringDescription());
                if (tipos.Contains(Cli_For.TIPO.FornecedorVarejo)) listTipos.Add(Cli_For.TIPO.FornecedorVarejo.toStringDescription());
                if (tipos.Contains(Cli_For.TIPO.FornecedorVenda)) listTipos.Add(Cli_For.TIPO.FornecedorVenda.toStringDescription());

                db.where += $" AND {SqlFilter.inForString(() => db.tbl.Tipo, listTipos)}";
            }

            if (!filtroInativo.Equals(Cli_For.FILTRO_INATIVO.Todos))
            {
                bool liberado = filtroInativo.Equals(Cli_For.FILTRO_INATIVO.Inativos);
                db.where += $" AND ({SqlFilter.equal(() => db.tbl.Inativo)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, liberado));
            }

            if (!filtroBloqueado.Equals(Cli_For.FILTRO_BLOQUEADO.Todos))
            {
                bool liberado = filtroBloqueado.Equals(Cli_For.FILTRO_BLOQUEADO.Bloqueados);
                db.where += $" AND ({SqlFilter.equal(() => db.tbl.Bloqueado)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Bloqueado), SqlDbType.Bit, liberado));
            }

            // A zero IdMercos means no filter on that column.
            if (filtroIdMercos.isNotZero())
            {
                db.where += $" AND ({SqlFilter.equal(() => db.tbl.IdMercos)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdMercos), SqlDbType.Int, filtroIdMercos));
            }

            // The SPC situations are written into the SQL by inForInt, so no parameter is added; a
            // null or empty list adds no filter.
            if (listIntSituacaoSpc != null && listIntSituacaoSpc.Any())
            {
                db.where += $" AND ({SqlFilter.inForInt(() => db.tbl.SituacaoSpc, listIntSituacaoSpc)})";
            }
            #endregion

            // With no search text, only the fixed filters, order and pagination apply.
            if (search_criteria.isNotEmpty())
            {
                string where = string.Empty;
                string filtro;

                //Caracteres que são para ser removidos da consulta
                List<string> listCaracteres = new List<string>() { " ", "(", ")", "-", ".", "/"};

                //QUANDO FOR BUSCA EXATA, O PRIMEIRO CARACTERE DEVE SER "*" E O ÚLTIMO PODE CONTER OS ESPAÇOS PARA A BUSCA
                if (search_criteria.StartsWith("*"))
                {
                    // A leading "*" selects the exact mode: the text is upper-cased, the "*"
                    // dropped and the rest split on "*". "*joão*silva" becomes the terms "JOÃO"
                    // and "SILVA", which likeAll applies to each field.
                    var searchCriterias = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    // Each field joins the search when it is listed in fields or when fields is
                    // empty.
                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Nome) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.likeAll(() => db.tbl.Nome, searchCriterias, true, null, "", null, true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Fantasia) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.likeAll(() => db.tbl.Fantasia, searchCriterias, true, null, "", null, true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fantasia), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    // The document field is searched only when the text still has something left
                    // after removing special characters, so a text like "..." skips it.
                    if (search_criteria.removeCaracteresEspeciais().isNotEmpty() && (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Cnpj) || !fields.Any()))
                    {
                        filtro = $"({SqlFilter.likeAll(() => db.tbl.CNPJ, searchCriterias, true, null, "", listCaracteres, true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CNPJ), SqlDbType.VarChar, "%" + search_criteria.removeCaracteresEspeciais() + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Endereco) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.likeAll(() => db.tbl.Endereco, searchCriterias, true, null, "", null, true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Endereco), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    // Either RG or InscricaoEstadual selects the Inscricao column; in this mode
                    // there is no split by person type.
                    if ((fields.Contains(Cli_For.FIELDS_FOR_SEARCH.RG) || fields.Contains(Cli_For.FIELDS_FOR_SEARCH.InscricaoEstadual) || !fields.Any()))
                    {
                        filtro = $"({SqlFilter.likeAll(() => db.tbl.Inscricao, searchCriterias, true, null, "", listCaracteres, true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inscricao), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Bairro) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.likeAll(() => db.tbl.Bairro, searchCriterias, true, null, "", null, true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Bairro), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Estado) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.likeAll(() => db.tbl.UF, searchCriterias, true, null, "", null, true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.UF), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Cidade) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.likeAll(() => db.tbl.Cidade, searchCriterias, true, null, "", null, true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cidade), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Cep) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.likeAll(() => db.tbl.CEP, searchCriterias, true, null, "", listCaracteres, true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CEP), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Email) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.likeAll(() => db.tbl.Email, searchCriterias, true, null, "", null, true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Email), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Telefone) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.likeAll(() => db.tbl.Fone1, searchCriterias, true, null, "", listCaracteres, true)}) OR " +
                                 $"({SqlFilter.likeAll(() => db.tbl.Fone2, searchCriterias, true, null, "", listCaracteres, true)}) OR " +
                                 $"({SqlFilter.likeAll(() => db.tbl.Fax, searchCriterias, true, null, "", listCaracteres, true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        //Consulta com máscara encontra o telefone gravado somente com números
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fone1), SqlDbType.VarChar, "%" + search_criteria.removeChars(listCaracteres) + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fone2), SqlDbType.VarChar, "%" + search_criteria.removeChars(listCaracteres) + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fax), SqlDbType.VarChar, "%" + search_criteria.removeChars(listCaracteres) + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Contatos) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.likeAll(() => db.tbl.Contato, searchCriterias, true, null, "", null, true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Contato), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    // Codigo is searched as text with a VarChar parameter even though the column
                    // is numeric.
                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Codigo) || !fields.Any()) //INT
                    {
                        filtro = $"({SqlFilter.likeAll(() => db.tbl.Codigo, searchCriterias, false, null, "", null, true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    // Observacoes searches the ObsFinanceiro column.
                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Observacoes) || fields.isEmpty())
                    {
                        filtro = $"({SqlFilter.likeAll(() => db.tbl.ObsFinanceiro, searchCriterias, false, null, "", null, true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ObsFinanceiro), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }
                }
                else
                {
                    //PESQUISA NORMAL, PODE CONTER ESPAÇOS PARA A BUSCA

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Nome) || !fields.Any())
                    {
                        // Normal mode uses one like per field against a "%text%" parameter, with
                        // spaces kept inside the text.
                        filtro = $"({SqlFilter.like(() => db.tbl.Nome, null, null, "", true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Fantasia) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.like(() => db.tbl.Fantasia, null, null, "", true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fantasia), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    // As in exact mode, the document is searched only when something remains after
                    // removing special characters, and the parameter holds the stripped text.
                    if (search_criteria.removeCaracteresEspeciais().isNotEmpty() && (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Cnpj) || !fields.Any()))
                    {
                        filtro = $"({SqlFilter.like(() => db.tbl.CNPJ, null, null, "", true, listCaracteres)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CNPJ), SqlDbType.VarChar, "%" + search_criteria.removeCaracteresEspeciais() + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Endereco) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.like(() => db.tbl.Endereco, null, null, "", true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Endereco), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if ((fields.Contains(Cli_For.FIELDS_FOR_SEARCH.RG) || fields.Contains(Cli_For.FIELDS_FOR_SEARCH.InscricaoEstadual)) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.like(() => db.tbl.Inscricao, null, null, "", true, listCaracteres)})";

                        // Only RG limits the match to Fisica records, only InscricaoEstadual
                        // limits it to Juridica; with both selected, or with fields empty, the
                        // Inscricao match is not limited by person type.
                        if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.RG) && !fields.Contains(Cli_For.FIELDS_FOR_SEARCH.InscricaoEstadual))
                        {
                            filtro += $" AND ({SqlFilter.equal(() => db.tbl.FisicaJuridica)})";
                            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FisicaJuridica), SqlDbType.VarChar, Cli_For.FISICA_JURIDICA.Fisica.toStringDescription()));
                        }
                        else if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.InscricaoEstadual) && !fields.Contains(Cli_For.FIELDS_FOR_SEARCH.RG))
                        {
                            filtro += $" AND ({SqlFilter.equal(() => db.tbl.FisicaJuridica)})";
                            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FisicaJuridica), SqlDbType.VarChar, Cli_For.FISICA_JURIDICA.Juridica.toStringDescription()));
                        }

                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inscricao), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Bairro) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.like(() => db.tbl.Bairro, null, null, "", true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Bairro), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Estado) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.like(() => db.tbl.UF, null, null, "", true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.UF), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Cidade) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.like(() => db.tbl.Cidade, null, null, "", true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cidade), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Cep) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.like(() => db.tbl.CEP, null, null, "", true, listCaracteres)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CEP), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Email) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.like(() => db.tbl.Email, null, null, "", true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Email), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Telefone) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.like(() => db.tbl.Fone1, null, null, "", true, listCaracteres)}) OR " +
                                 $"({SqlFilter.like(() => db.tbl.Fone2, null, null, "", true, listCaracteres)}) OR " +
                                 $"({SqlFilter.like(() => db.tbl.Fax, null, null, "", true, listCaracteres)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        //Consulta com máscara encontra o telefone gravado somente com números
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fone1), SqlDbType.VarChar, "%" + search_criteria.removeChars(listCaracteres) + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fone2), SqlDbType.VarChar, "%" + search_criteria.removeChars(listCaracteres) + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fax), SqlDbType.VarChar, "%" + search_criteria.removeChars(listCaracteres) + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Contatos) || !fields.Any())
                    {
                        filtro = $"({SqlFilter.like(() => db.tbl.Contato, null, null, "", true)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Contato), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Codigo) || !fields.Any()) 
                    {
                        // The parameter is "%" + text + "%", so a search for 12 can match codes
                        // 12, 112 or 1203.
                        filtro = $"({SqlFilter.like(() => db.tbl.Codigo, null, null, "", false)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }

                    if (fields.Contains(Cli_For.FIELDS_FOR_SEARCH.Observacoes) || fields.isEmpty()) 
                    {
                        filtro = $"({SqlFilter.like(() => db.tbl.ObsFinanceiro, null, null, "", false)})";
                        where += where.isEmpty() ? filtro : " OR " + filtro;

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ObsFinanceiro), SqlDbType.VarChar, "%" + search_criteria + "%"));
                    }
                }

                // The OR group is added only when at least one field produced a condition, so a
                // text with no matching field selection leaves the result unfiltered by text.
                if (where.isNotEmpty())
                    db.where += $@" AND ({where})";
            }

            // A caller-supplied order_by goes into the query as given; otherwise records are
            // ordered by Nome ascending, then skip and take paginate.
            db.orderby = order_by.isNotEmpty() ? order_by : SqlOrderBy.ascending(() => db.tbl.Nome) ?? "";
            db.skip = skip;
            db.take = take;

            return db.listOrderByPagination();
        }

        public static List<CliForDroidPesquisaViewModel> listClienteDroidByNome(string nome)
        {
            // The mobile search is limited to Gourmet records, searched by name and code only.
            List<Cli_For.TIPO> tipo = new List<Cli_For.TIPO>() { Cli_For.TIPO.Gourmet };
            List<Cli_For.FIELDS_FOR_SEARCH> campoPesquisa = new List<Cli_For.FIELDS_FOR_SEARCH>()
            {
                Cli_For.FIELDS_FOR_SEARCH.Nome,
                Cli_For.FIELDS_FOR_SEARCH.Codigo,
            };

            // Only records that are both active and not blocked are returned, with skip and take
            // of 0.
            List<Cli_For> listClientes = list(nome, tipo, campoPesquisa, string.Empty, 0, 0, Cli_For.FILTRO_INATIVO.Ativos, Cli_For.FILTRO_BLOQUEADO.Desbloqueados);

            return createListCliForDroidViewModel(listClientes);
        }

        private static List<CliForDroidPesquisaViewModel> createListCliForDroidViewModel(List<Cli_For> listClientes)
        {
            // Copies four fields of each client into the mobile view model, keeping the list
            // order.
            List<CliForDroidPesquisaViewModel> listCliDroidPesquisaViewModel = new List<CliForDroidPesquisaViewModel>();

            foreach (var item in listClientes)
            {
                listCliDroidPesquisaViewModel.Add(new CliForDroidPesquisaViewModel()
                {
                    Ide = item.Ide,
                    Codigo = item.Codigo,
                    Nome = item.Nome,
                    CNPJ = item.CNPJ
                });
            }

            return listCliDroidPesquisaViewModel;
        }

        public static CliForDroidViewModel getClienteDroid(Guid ide)
        {
            // Throws when no record has this Ide; soft-deleted records are still returned, as
            // get(Guid) does not filter them.
            Cli_For cliFor = getAndValidCliFor(ide);

            CliForDroidViewModel cliForDroidViewModel = new CliForDroidViewModel();
            cliForDroidViewModel.Ide = cliFor.Ide;
            cliForDroidViewModel.ClienteCodigo = cliFor.Codigo;
            cliForDroidViewModel.Nome = cliFor.Nome;
            cliForDroidViewModel.CNPJ = cliFor.CNPJ;
            cliForDroidViewModel.FisicaJuridica = cliFor.FisicaJuridica;
            cliForDroidViewModel.Inscricao = cliFor.Inscricao;
            cliForDroidViewModel.Tipo_Ie = cliFor.Tipo_IE;
            cliForDroidViewModel.Telefone = cliFor.Fone1;
            cliForDroidViewModel.Nascimento = cliFor.Nascimento.toStringDateOrEmpty();

            // The address comes from EnderecoPrincipal, not from the flat address fields on the
            // client record.
            cliForDroidViewModel.Endereco.Cep = cliFor.EnderecoPrincipal.Cep;
            cliForDroidViewModel.Endereco.Logradouro = cliFor.EnderecoPrincipal.Logradouro;
            cliForDroidViewModel.Endereco.Complemento = cliFor.EnderecoPrincipal.Complemento;
            cliForDroidViewModel.Endereco.Bairro = cliFor.EnderecoPrincipal.Bairro;
            cliForDroidViewModel.Endereco.Localidade = cliFor.EnderecoPrincipal.Cidade;
            cliForDroidViewModel.Endereco.Numero = cliFor.EnderecoPrincipal.Numero;
            cliForDroidViewModel.Endereco.Referencia = cliFor.EnderecoPrincipal.PontoReferencia;
            cliForDroidViewModel.Endereco.Uf = cliFor.EnderecoPrincipal.Uf;

            return cliForDroidViewModel;
        }

        public static Cli_For XMLToCLi_For(System.Xml.XmlNodeList node, bool pesFisica)
        {
            try
            {
                // Reads only the first element of the node list; each tag is taken from its first
                // match inside it, and a missing tag leaves the field at its default.
                Cli_For cliFor = new Cli_For();
                #region CNPJ
                // CNPJ wins over CPF when both tags are present; either goes into the same CNPJ
                // field, unformatted.
                if (((System.Xml.XmlElement)node[0]).GetElementsByTagName("CNPJ")[0] != null)
                    cliFor.CNPJ = ((System.Xml.XmlElement)node[0]).GetElementsByTagName("CNPJ")[0].InnerText;
                else if (((System.Xml.XmlElement)node[0]).GetElementsByTagName("CPF")[0] != null)
                    cliFor.CNPJ = ((System.Xml.XmlElement)node[0]).GetElementsByTagName("CPF")[0].InnerText;
                #endregion

                #region Nome e Fantasia
                if (((System.Xml.XmlElement)node[0]).GetElementsByTagName("xNome")[0] != null)
                    cliFor.Nome = ((System.Xml.XmlElement)node[0]).GetElementsByTagName("xNome")[0].InnerText;

                // The trade name is cut to 50 characters by formatMaxLenght before being stored.
                if (((System.Xml.XmlElement)node[0]).GetElementsByTagName("xFant")[0] != null)
                    cliFor.Fantasia = ((System.Xml.XmlElement)node[0]).GetElementsByTagName("xFant")[0].InnerText.formatMaxLenght(50);
                #endregion

                #region Inscricao
                // The IE tag goes to Inscricao for legal entities and to InscricaoEstadualPf when
                // pesFisica is set, so for a physical person Inscricao keeps its default.
                if (((System.Xml.XmlElement)node[0]).GetElementsByTagName("IE")[0] != null && !pesFisica)
                    cliFor.Inscricao = ((System.Xml.XmlElement)node[0]).GetElementsByTagName("IE")[0].InnerText;
                else if (((System.Xml.XmlElement)node[0]).GetElementsByTagName("IE")[0] != null)
                    cliFor.InscricaoEstadualPf = ((System.Xml.XmlElement)node[0]).GetElementsByTagName("IE")[0].InnerText;
                #endregion

                // Tipo_IE becomes "I" only when Inscricao reads "ISENTO" in any case; every other
                // value, including an empty one, gives "C".
                cliFor.Tipo_IE = (cliFor.Inscricao.ToUpper().Equals("ISENTO") ? "I" : "C");

                // Every record built here gets Tipo "F", and FisicaJuridica follows pesFisica.
                cliFor.Tipo = "F";
                cliFor.FisicaJuridica = (pesFisica ? "F" : "J");

                #region Endereco
                // The address block is enderEmit unless the element itself is named "dest", in
                // which case enderDest is read.
                System.Xml.XmlNodeList enderXml = ((System.Xml.XmlElement)node[0]).GetElementsByTagName("enderEmit");
                if (((System.Xml.XmlElement)node[0]).Name.Equals("dest"))
                    enderXml = ((System.Xml.XmlElement)node[0]).GetElementsByTagName("enderDest");

                // Without an address block the record is returned with only the identity fields
                // filled.
                if (enderXml[0] == null)
                    return cliFor;

                if (((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("xLgr")[0] != null)
                    cliFor.Endereco = ((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("xLgr")[0].InnerText;
                if (((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("nro")[0] != null)
                    cliFor.Numero = ((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("nro")[0].InnerText;
                if (((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("xCpl")[0] != null)
                    cliFor.Complemento = ((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("xCpl")[0].InnerText;
                if (((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("xBairro")[0] != null)
                    cliFor.Bairro = ((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("xBairro")[0].InnerText;
                if (((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("xMun")[0] != null)
                    cliFor.Cidade = ((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("xMun")[0].InnerText;
                if (((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("UF")[0] != null)
                    cliFor.UF = ((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("UF")[0].InnerText;
                if (((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("CEP")[0] != null)
                    cliFor.CEP = ((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("CEP")[0].InnerText;
                if (((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("fone")[0] != null)
                    cliFor.Fone1 = ((System.Xml.XmlElement)enderXml[0]).GetElementsByTagName("fone")[0].InnerText;
                #endregion

                return cliFor;
            }
            catch (Exception x)
            {
                throw x;
            }
        }

        public static int countClienteCadastrado()
        {
            Cli_ForDAL db = new Cli_ForDAL();
            // Counts every record not marked INATIVO, including inactive and blocked ones.
            db.where = $"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
            {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt())
            };

            return db.count();
        }

        /// <summary>
        /// The movement's delivery address is used when it has an Ide; otherwise the client's main
        /// address.
        /// </summary>
        private static EnderecoPessoa getEnderecoEntregaOrPrincipal(EnderecoPessoa enderecoPrincipal, EnderecoPessoa enderecoEntrega) => (enderecoEntrega.Ide.isEmpty()) ? enderecoPrincipal : enderecoEntrega;

        public static void validAreaEntregaToAddCliente(Movimento mov, Cli_For cliente, bool isDelivery = true)
        {
            // With the default isDelivery true the area check always runs; a caller passing false
            // runs it only for delivery movements.
            if ((isDelivery || mov.isDelivery()) &&
                AreaEntregaBLL.hasNotAnyAreaEntregaByAddress(getEnderecoEntregaOrPrincipal(cliente.EnderecoPrincipal, mov.EnderecoEntrega)))
                throw new ExceptionFP("Cliente não possui área de entrega configurada.");
        }

        public static string getSituacaoConsultaSpcCliente(Cli_For cliente)
        {
            try
            {
                #region Consulta SPC
                // Without any consult date the message asks for a consult; an expired validity
                // gives the days overdue, and a validity of today or later returns an empty
                // string.
                if (cliente.DataConsultaSpc.isDefaultDate())
                    return "Necessário fazer consulta SPC do cliente atual.";
                else
                {
                    if (cliente.DataValidadeConsultaSpc < DateTime.Today)
                    {
                        // Counts whole days between validity and today: a validity on the 10th
                        // read on the 13th gives 3 and "dias vencidos"; exactly 1 gives "dia
                        // vencido".
                        int diasVencido = (DateTime.Today.Date - cliente.DataValidadeConsultaSpc.Date).Days;
                        string textoVencimento = diasVencido > 1 ? "dias vencidos" : "dia vencido";
                        return $@"Última consulta SPC: {cliente.DataConsultaSpc.ToString("dd/MM/yyyy")}. Há {diasVencido} {textoVencimento}.";
                    }
                }
                #endregion

                return string.Empty;
            }
            catch
            {
                throw;
            }
        }

        public static void validAlterarFuncionario(Cli_For o, Funcionario f, bool validaVendedorAtual = true)
        {
            // Without the permission, a client with a mandatory salesperson can only be given that
            // same salesperson; a client with none (code 0) accepts any.
            if (!PermissionValidatorBLL.valPermissaoBool(Tela.Altera_Vendedor_Obrigatorio_Cliente, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User) && o.Vendedor_Obrigatorio.Codigo.isNotZero() && !o.Vendedor_Obrigatorio.Codigo.Equals(f.Codigo))
                throw new ExceptionFP("Não é possível alterar vendedor para clientes com vendedor obrigatório. Verifique sua permissão");

            // An inactive salesperson is always rejected, with or without the permission.
            if (f.Inativo)
                throw new ExceptionFP("Vendedor informado está inativo");
        }

        public static void verificaLimiteCreditoAndAtrasoAndSpcNoServidor(Movimento mov, FormaPagamento forma, decimal valor, Saida_Config configMibevio = null, bool contemPagamentoPrazo = false)
        {
            try
            {
                // Only deferred-payment and transfer forms trigger the checks and count toward the
                // installment total.
                List<int> formas = new List<int>() { FormaPagamento.TIPO_FORMA_PAGAMENTO.PagamentoPrazo.toInt(), FormaPagamento.TIPO_FORMA_PAGAMENTO.Transferencia.toInt() };

                // A null configMibevio means the three switches come from the current PDV settings.
                // When it is given, it overrides them all.
                bool clienteAtraso = configMibevio?.ClienteAtraso ?? Login.get.PDV.ClienteAtraso;
                bool verificarLimiteCredito = configMibevio?.VerificarLimiteCredito ?? Login.get.PDV.VerificarLimiteCredito;
                bool exibirAlertaSpc = configMibevio?.ExibirAlertaSpc ?? Login.get.PDV.ExibirAlertaSpc;

                // Nothing is checked when the sale was released, when all three switches are off,
                // or when the payment is neither of those forms and contemPagamentoPrazo is false.
                if (!mov.Liberou_Saida && (clienteAtraso || verificarLimiteCredito || exibirAlertaSpc) && (formas.Contains(forma.Tipo) || contemPagamentoPrazo))
                {
                    // The checks run against the bridge server when bridge mode is on, with a
                    // 5-second connection timeout; the finally block restores both.
                    BridgeBLL.changeToBridgeIfBridgeOn();
                    Login.get.CustomConnectionTimeOut = 5;
                    // Sums the movement's installments already entered in the qualifying forms.
                    decimal totalParcelas = mov.Financeiro
                                                 .Where(i => formas.Contains(i.Forma_Pagamento.Tipo))
                                                 .Sum(i => i.Valor);

                    decimal limiteCredito = getlimiteCreditoAtualizado(mov.Cli_For.Ide);

                    // The SPC rule applies only when the alert switch is on, the client's consult
                    // is expired and the negative permission check returns false.
                    if (exibirAlertaSpc && mov.Cli_For.consultaSPCVencida && !PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteRecebimentoClienteSPCVencido, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                        throw new ExceptionFP("Não é possível vender para cliente com consulta vencida do SPC.");

                    if (clienteAtraso && Financeiro_ContaBLL.checkClienteContaAtraso(mov.Cli_For.Ide))
                        throw new ExceptionFP("Cliente possui contas em atraso, não é permitido vender a prazo para clientes com conta em atraso.\nUtilize a opção \"Liberar Venda\" caso necessário");

                    // A limit of zero disables this rule. Example: limit 1000, current debt 600,
                    // installments 300 and new value 200 give 1100, which exceeds 1000 and throws.
                    if (verificarLimiteCredito && limiteCredito > 0 && (valor + totalParcelas + Financeiro_ContaBLL.getTotalDebito(mov.Cli_For, "")) > limiteCredito)
                        throw new ExceptionFP("O total deste parcelamento ultrapassa o limite de crédito disponível do cliente.\nUtilize a opção \"Liberar Venda\" caso necessário");
                }
                BridgeBLL.changeToLocalIfBridgeOn();
            }
            catch (ExceptionFP ex)
            {
                // Business messages pass through unchanged; any other failure, such as a timeout
                // on the server, becomes the generic message below.
                throw ex;
            }
            catch
            {
                throw new ExceptionFP("Não foi possível verificar limite de crédito e contas em atraso no servidor.\nUtilize a opção \"Liberar Venda\" caso necessário");
            }
            finally
            {
                // Runs on every exit, including after a throw: timeout back to 0, splash hidden,
                // connection back to local.
                Login.get.CustomConnectionTimeOut = 0;
                CommonVr.hideSplashScreen();
                BridgeBLL.changeToLocalIfBridgeOn();
            }
        }

        public static bool checkEmAtrasoByBridge(Cli_For CliFor, Guid ClientePadrao)
        {
            // The default client passed in is never checked and gives false.
            if (!CliFor.Ide.Equals(ClientePadrao))
                return checkEmAtrasoByBridge(CliFor);
            return false;
        }

        public static bool checkEmAtrasoByBridge(Cli_For CliFor)
        {
            try
            {
                // Code 0 and code 1 are never checked and give false.
                if (CliFor.Codigo.isNotZero() && !CliFor.Codigo.Equals(1))
                {
                    // The overdue check runs against the bridge server with a 5-second timeout;
                    // any failure becomes a plain Exception with a fixed message, and finally
                    // restores the connection.
                    BridgeBLL.changeToBridgeIfBridgeOn();
                    Login.get.CustomConnectionTimeOut = 5;
                    bool emAtraso = Financeiro_ContaBLL.checkClienteContaAtraso(CliFor.Ide);
                    BridgeBLL.changeToLocalIfBridgeOn();
                    return emAtraso;
                }
                return false;
            }
            catch
            {
                throw new Exception("Não foi possível verificar limite de crédito e contas em atraso no servidor.\nUtilize a opção \"Liberar Venda\" caso necessário");
            }
            finally
            {
                Login.get.CustomConnectionTimeOut = 0;
                CommonVr.hideSplashScreen();
                BridgeBLL.changeToLocalIfBridgeOn();
            }
        }

        public static List<Cli_For> listWithPaisCidade(List<Guid> listIde, bool filtraExcluidos = true)
        {
            if (!listIde.Any()) return new List<Cli_For>();
            Cli_ForDAL db = new Cli_ForDAL();
            // Selects all client, country and city columns in one query.
            db.select = $"{db.tbl.allFields()}, {db.tbl.PaisDR.allFields()}, {db.tbl.CidadesDR.allFields()}";
            // Both joins are inner joins: a client whose UF and Cidade pair has no city row, or
            // whose Pais__Ide has no country row, is left out.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.Inner,
                db.tbl.CidadesDR.TABLE_ALIAS,
                new List<Expression<Func<int>>>()
                {
                        () => db.tbl.UF,
                        () => db.tbl.Cidade
                },
                new List<Expression<Func<int>>>()
                {
                        () => db.tbl.CidadesDR.UF,
                        () => db.tbl.CidadesDR.Cidade
                },
                db.tbl.TABLE_ALIAS, null, null, true) + "\r\n" +
               SqlJoin.join(SqlJoin.TIPO_JOIN.Inner,
                db.tbl.PaisDR.TABLE_ALIAS, () => db.tbl.Pais__Ide, () => db.tbl.PaisDR.Ide, "");
            // The Ides are written into the SQL; without filtraExcluidos no parameter list is set
            // and deleted records are included.
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, listIde) ?? "";

            if (filtraExcluidos)
            {
                db.where += $" AND {SqlFilter.notEqual(() => db.tbl.Status)}";
                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt())
                };
            }

            return db.listWithPaisCidade();
        }

        public static List<CliForSpedViewModel> listWithPaisCidadeForSped(List<Guid> listIde, bool filtraExcluidos = true)
        {
            if (!listIde.Any()) return new List<CliForSpedViewModel>();
            Cli_ForDAL db = new Cli_ForDAL();
            // The select list, joins and row mapping all come from the table object's SPED
            // helpers.
            db.select = db.tbl.selectCompleteForSped();
            db.join = db.tbl.joinForSped();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, listIde) ?? "";

            if (filtraExcluidos)
            {
                db.where += $" AND {SqlFilter.notEqual(() => db.tbl.Status)}";
                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt())
                };
            }

            return db.listJoin(db.tbl.buildIndexJoinForSped, db.tbl.fillJoinForSped);
        }

        public static List<CliForAniversarianteViewModel> listCliForByAniversarioDia()
        {
            // Only day and month are compared with today, so a birthday matches every year.
            DateTime date = DateTime.Now;
            Cli_ForDAL db = new Cli_ForDAL();
            db.select = SqlField.get(() => db.tbl.Ide) + ", " +
                        SqlField.get(() => db.tbl.Codigo) + ", " +
                        SqlField.get(() => db.tbl.Nome) + ", " +
                        SqlField.get(() => db.tbl.Nascimento);
            // The "mesNasc" suffix gives the month filter its own parameter name on the same
            // Nascimento column.
            db.where += $"{SqlFilter.dayEqual(() => db.tbl.Nascimento)} AND " +
                        $"{SqlFilter.monthEqual(() => db.tbl.Nascimento, null, "mesNasc")} AND " +
                        $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nascimento), SqlDbType.Int, date.Day),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nascimento, "mesNasc"), SqlDbType.Int, date.Month),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt())
            };

            return db.list(db.tbl.buildIndexAniversarianteViewModel, db.tbl.fillAniversarianteViewModel);
        }

        public static List<CliForAniversarianteViewModel> listCliForContatoByAniversarioDia()
        {
            DateTime dateNow = DateTime.Today;
            Cli_ForDAL db = new Cli_ForDAL();
            db.select = SqlField.get(() => db.tbl.Ide) + ", " +
                        SqlField.get(() => db.tbl.Codigo) + ", " +
                        SqlField.get(() => db.tbl.Nome) + ", " +
                        SqlField.get(() => db.tbl.ContatosDR.Nome) + ", " +
                        SqlField.get(() => db.tbl.ContatosDR.NascimentoDependente) + ", " +
                        SqlField.get(() => db.tbl.ContatosDR.Parentesco);

            // A left join, but the WHERE clause filters on contact columns, so only clients with a
            // contact whose birthday is today appear.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ContatosDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ContatosDR.Cli_For__Ide, db.tbl.TABLE_ALIAS);

            // Status is checked on the contact, not on the client, so a deleted client's contacts
            // can still be listed.
            db.where += $"{SqlFilter.dayEqual(() => db.tbl.ContatosDR.NascimentoDependente)} AND " +
                             $"{SqlFilter.monthEqual(() => db.tbl.ContatosDR.NascimentoDependente, null, "mesNasc")} AND " +
                             $"{SqlFilter.notEqual(() => db.tbl.ContatosDR.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContatosDR.NascimentoDependente), SqlDbType.Int, dateNow.Day),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContatosDR.NascimentoDependente, "mesNasc"), SqlDbType.Int, dateNow.Month),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContatosDR.Status), SqlDbType.Int, Status.INATIVO.toInt())
            };

            return db.listJoin(db.tbl.buildIndexAniversarianteContatoViewModel, db.tbl.fillAniversarianteContatoViewModel);
        }

        public static List<CliForAniversarianteViewModel> listAniversarios()
        {
            // Clients come first, then contacts, with no deduplication or sorting.
            List<CliForAniversarianteViewModel> listAgrupada = listCliForByAniversarioDia();
            listAgrupada.AddRange(listCliForContatoByAniversarioDia());
            return listAgrupada;
        }

        /// <summary>
        /// Passes false for filtraExcluidos, so deleted records are included.
        /// </summary>
        public static List<Cli_For> listWithGuidRange(FichaParameter parameter) => Cli_ForBLL.listWithPaisCidade(parameter.ListIdesPessoas, false);

        #endregion

        public static void isValidSearchCliente(Cli_For obj, Movimento movimento)
        {
            // Checks stop at the first failure: no client, movement not editable, then the
            // receiving-mode rule.
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Selecione um cliente");

            if (movimento.isNotEditable)
                throw new ExceptionFP("Movimento já efetivado.");

            // In receiving mode, a client with a mandatory price table, a discount above zero or a
            // mandatory salesperson cannot be chosen.
            bool possuiClienteComPermissaoEEmModoRecebimento = (movimento.ModoRecebimento && (obj.Tabela_Obrigatoria.Ide.isNotEmpty() || obj.Desc_Percentual > 0 || obj.Vendedor_Obrigatorio.Ide.isNotEmpty()));

            if (possuiClienteComPermissaoEEmModoRecebimento)
                throw new ExceptionFP("Movimento em modo recebimento. \nNão é permitido trocar para cliente que tenha desconto, ou tabela, ou vendedor obrigatório.");
        }

        /// <summary>
        /// The screen to check comes from the record itself, through getTipoTelaAcessar.
        /// </summary>
        public static void isValidAcessarPessoa(Cli_For cliFor) => PermissionValidatorBLL.valPermissaoNegativa(cliFor.getTipoTelaAcessar, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

        public static void isValidApagarLog(Cli_For cliente)
        {
            // The delete log entry is written before the permission check, so it is recorded even
            // when that check then rejects the user.
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar,
                       cliente.getTipoTelaGravarApagar.logApagou($"{cliente.Codigo} - ide: {cliente.Ide}"), cliente.getTipoTelaGravarApagar);

            PermissionValidatorBLL.valPermissao(cliente.getTipoTelaGravarApagar, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
        }

        public static void isValidPermissaoGravar(Cli_For cliente)
        {
            PermissionValidatorBLL.valPermissao(cliente.getTipoTelaGravarApagar, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
        }

        public static void isValidPermissaoAlterarClientePadrao(Cli_For cliente)
        {
            // Only the client with code 1 needs this extra negative permission; every other client
            // passes.
            if (cliente.Codigo.Equals(1))
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteEditarClientePadrao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
        }

        public static void isValidPermissaoApagar(Cli_For cliente)
        {
            PermissionValidatorBLL.valPermissao(cliente.getTipoTelaGravarApagar, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
        }

        public static bool verificaClienteAtrasado(Movimento movimento, bool verificaAtraso, Guid clientePadrao)
        {
            // A released sale never counts as overdue, and with verificaAtraso off the answer is
            // false without querying.
            bool Ret = false;

            if (movimento.Liberou_Saida)
                Ret = false;
            else if (verificaAtraso)
                Ret = checkEmAtrasoByBridge(movimento.Cli_For, clientePadrao);
            return Ret;
        }

        public static Cli_For getClienteByMovimentoIde(Guid movimentoIde)
        {
            MovimentoDAL db = new MovimentoDAL();
            // Reads only the movement's client Ide, then loads the client; a movement without a
            // client makes getAndValidCliFor throw.
            db.field = SqlField.get(() => db.tbl.Cli_For__Ide) ?? "";
            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>()
            {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, movimentoIde)
            };

            return getAndValidCliFor(db.execScalarGuid());
        }

        public static void updateValoresFatorEntradaFornecedor(int tipoFator, decimal valorFator, Guid fornecedorIde)
        {
            Cli_ForDAL cliFordb = new Cli_ForDAL();
            // Writes the factor value and type to one supplier's row, matched by Ide, without
            // touching any other column.
            cliFordb.field = $"{SqlFilter.equalOnlyField(() => cliFordb.tbl.ValorFator)}, " +
                             $"{SqlFilter.equalOnlyField(() => cliFordb.tbl.TipoFator)}";
            cliFordb.where = $"({SqlFilter.equalOnlyField(() => cliFordb.tbl.Ide)})";
            cliFordb.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => cliFordb.tbl.ValorFator), SqlDbType.Decimal, valorFator),
                SqlDbParameter.create(SqlFilter.get(() => cliFordb.tbl.TipoFator), SqlDbType.Int, tipoFator),
                SqlDbParameter.create(SqlFilter.get(() => cliFordb.tbl.Ide), SqlDbType.UniqueIdentifier, fornecedorIde),
            };
            cliFordb.updateField();
        }

        public static void validCliForFromTrocaClientePdv(Cli_For novoCliente)
        {
            if (novoCliente.Ide.isEmpty())
                throw new ExceptionFP("Não foi possível identificar o cliente selecionado");
        }

        public static void clearRegistroLogAvancado(Cli_For cliente, Cli_For clienteOld)
        {
            // When the new record has neither image bytes nor a photo link, the old record gets
            // the same Foto object, so both records carry the same photo data when they reach
            // LogBLL.save.
            if (cliente.Foto.Imagem == null &&
                cliente.Foto__RelacionadoIde.isEmpty())
                clienteOld.Foto = cliente.Foto;
        }

        public static void fillAndCheckVendedor(Movimento movimento, OrdemServicoConfig configTela)
        {
            // The salesperson check runs first, so no product is changed when it throws.
            validAlterarFuncionario(movimento.Cli_For, movimento.Vendedor, true);
            atualizaVendedorNosProdutosSeNecessario(movimento, configTela);
        }

        public static void atualizaVendedorNosProdutosSeNecessario(Movimento movimento, OrdemServicoConfig configTela)
        {
            // With the screen option off, product lines keep their own salespersons.
            if (configTela.TrocarVendedorAlteraMovProd)
            {
                foreach (Movimento_Produto item in movimento.ProdutosOnlyEntradaSaida)
                {
                    item.Vendedor = movimento.Vendedor;
                    item.Vendedor2 = movimento.Vendedor2;
                    // Commission is recalculated for each line only when the operation uses
                    // commission, after both salespersons have been copied.
                    if (movimento.Operacao.Comissao)
                        item.calcComissao(item.getPercComissaoByProdutoTipo, item.getPercentualComissaoByProdutoTipoVendedor2());
                }
            }
        }

        /// <summary>
        /// Valida se é pra chamar a tela de observação do cliente superior
        /// </summary>
        public static bool isValidCallObsCliente(Movimento movimento, bool exibirObsCliente, bool isWindowClosing, Cli_For clientePadrao)
            => exibirObsCliente && movimento.isNotEfetivado() && !isWindowClosing && movimento.Cli_For.Codigo.isNotZero() && !movimento.Cli_For.Codigo.Equals(1)
                && !movimento.Cli_For.Codigo.Equals(clientePadrao.Codigo) && movimento.Cli_For.Obs.isNotEmpty() && movimento.Cli_For.Obs.isNotEmpty();

        /// <summary>
        /// The number is turned into a chat URL and handed to Process.Start, which opens it with
        /// the system's default handler.
        /// </summary>
        public static void callWhatsappWebFromCelular(string celular) => Process.Start("https://wa.me/" + getNumeroCelular(celular));

        /// <summary>
        /// A number starting with "+" is used as given apart from filterChar; any other number gets
        /// "55" in front.
        /// </summary>
        private static string getNumeroCelular(string celular) => (celular.StartsWith("+") ? string.Empty : "55") + celular.filterChar();

        /// <summary>
        /// Busca e preenche o cliente. Se não encontra, cria e salva.
        /// </summary>
        public static Cli_For getAndSetCpfCnpj(string cpfCnpj, string telefone = null)
        {
            Cli_For cliente = new Cli_For();

            // With neither document nor phone, an empty unsaved record is returned.
            if (cpfCnpj.isEmpty() && telefone.isEmpty())
                return cliente;

            if (cpfCnpj.isNotEmpty())
                cliente = getByCpfOrCnpj(cpfCnpj);
            else
                cliente = getByTelefone(telefone);

            if (cliente.Ide.isEmpty())
            {
                // The document is set on the empty lookup result only to run the format check;
                // with repeats allowed, no duplicate query runs, and an invalid document throws
                // before anything is saved.
                cliente.CNPJ = cpfCnpj;
                validCpfCnpjRepetidoAndValido(cliente, true);

                cliente = new Cli_For()
                {
                    Codigo = nextCodigo(),
                    FisicaJuridica = (cpfCnpj?.removeCaracteresEspeciais().Length == 14) ? Cli_For.FISICA_JURIDICA.Juridica.toStringDescription() : Cli_For.FISICA_JURIDICA.Fisica.toStringDescription(),
                    Tipo = Cli_For.TIPO.Gourmet.toStringDescription(),
                    Nome = "Consumidor - " + (cpfCnpj.isEmpty() ? telefone : cpfCnpj),
                    CNPJ = cpfCnpj,
                    UF = Login.get.Filial.UF,
                    Fone1 = telefone ?? string.Empty,
                };

                // Unlike createCliForByCpfTransaction, this path checks the save permissions and
                // the default-client rule before saving in the DELIVERY context.
                saveWithValidPermissionTransaction(cliente, Cli_For.VALIDACAO_CADASTRO_CLIENTE.DELIVERY);
            }

            return cliente;
        }
    }
}
