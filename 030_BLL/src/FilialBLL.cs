/*
 * Validates, saves and reads branch (filial) records, and keeps the per-branch counters for OS
 * codes, sequences, fiscal document numbers, SAT sessions and NFSe RPS, DPS and lot numbers. Most
 * methods build a fresh FilialDAL, fill its select, field, where and param strings from SqlFilter
 * expressions over db.tbl, and then call one DAL operation. Writes that touch several tables are
 * wrapped in a DbHelper.instance transaction that rolls back and rethrows on any exception. A
 * branch arriving through the bridge goes through saveFilialBridge, then keepEstacaoNFData, which
 * briefly switches the shared Connection.Instance to the bridge, then saveTransaction, save and
 * isValid. Login.get decides the bridge-mode guards and the default branch when a method is given
 * code 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using ApiWs.ViewModel;
using BLL.Configs;
using BLL.PlugNotas;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View.FilialViewModels;
using Util.Collections;
using Util.Exceptions;
using DALCore.DataRecords;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Static members only, with no fields; every call builds its own DAL object, so calls share
    /// state only through Login.get, DbHelper.instance and Connection.Instance.
    /// </summary>
    public class FilialBLL
    {
        #region validAndSave

        /// <summary>
        /// Throws an ExceptionFP for the first rule the branch breaks. Rules that apply in every
        /// mode come first. Edit-only rules are skipped when create is true. Bot rules are skipped
        /// during bridge sync. The print-layout and TEF rules at the end always apply.
        /// </summary>
        public static void isValid(Filial o, bool create = false, bool firstSyncBridge = false)
        {
            var senhaBridgeToInt = -1;
            // TryParse writes 0 to the out variable when parsing fails, so the -1 start value
            // never survives. Both "12a4" and "0000" end as 0, and a non-empty password with that
            // value fails the format check further down.
            Int32.TryParse(o.CryptoSenhaBridge, out senhaBridgeToInt);

            if (o.Codigo.isZero()) throw new ExceptionFP("Código é obrigatório");
            if (o.Codigo < 1 || o.Codigo > 99) throw new ExceptionFP("Código deve ser entre 1 e 99");
            if (o.Nome.isEmpty()) throw new ExceptionFP("Nome filial é obrigatório");

            // Inactivation is refused when no other branch has Inativo = false. The count leaves
            // out this code, so with branch 1 active and branch 2 inactive, inactivating 1 counts
            // zero and throws.
            if (o.Inativo && countFiliaisAtivasExcetoCodigo(o.Codigo).isZero())
                throw new Exception("É impossível inativar a única filial ativa!");

            // The checks in this block run only when editing. createNewFilial passes create: true,
            // so a new branch skips the city, QR code and bridge password rules.
            if (!create)
            {
                // City, UF and the IBGE lookup are checked only outside a bridge sync and outside
                // the first bridge sync. The lookup fails when CidadesBLL.get returns a city with
                // Cod_Cidade zero.
                if (!Login.get.IsSyncBridge && !firstSyncBridge)
                {
                    if (o.Cidade.isEmpty()) throw new ExceptionFP("Cidade da filial é obrigatório");
                    if (o.UF.isEmpty()) throw new ExceptionFP("UF da filial é obrigatório");
                    if (CidadesBLL.get(o.UF, o.Cidade).Cod_Cidade.isZero()) throw new ExceptionFP("Cidade da filial não encontrada na tabela IBGE");
                }

                // Any QR code size below 96 is rejected. 95 fails and 96 passes.
                if (o.NFCe_Tam_QrCode < 96) throw new ExceptionFP("Tamanho do QrCode não pode ser menor que 96");

                // A non-empty bridge password must be exactly four characters and must parse to a
                // non-zero integer. An empty password skips both checks.
                if (o.CryptoSenhaBridge.isNotEmpty() && !(o.CryptoSenhaBridge.Length == 4))
                    throw new ExceptionFP("A senha Bridge deve conter 4 dígitos");

                if (o.CryptoSenhaBridge.isNotEmpty() && senhaBridgeToInt.isZero())
                    throw new ExceptionFP("Formato incorreto da senha Bridge");
            }

            // Bot_Periodo must be either the start-of-month marker or a positive value. With the
            // marker, BotVerificaPendencias may not exceed 30. With a positive period it may not
            // exceed that period: period 15 with pendências 20 is rejected, while period 20 with
            // 15 passes. An active bot also needs the branch e-mail and the accountant's e-mail
            // and name.
            if (!firstSyncBridge && !Login.get.IsSyncBridge)
            {
                if (!o.Bot_Periodo.Equals(Filial.BOT_PERIODO.TODO_INICIO_DO_MES.toInt()) &&
                    o.Bot_Periodo.isLessThanEqualToZero()) throw new ExceptionFP("Período de envio do bot inválido");

                if (o.Bot_Periodo.Equals(Filial.BOT_PERIODO.TODO_INICIO_DO_MES.toInt()) && o.BotVerificaPendencias > 30)
                    throw new ExceptionFP("Período de pendências não pode ser maior que 30 para periodicidade 'todo início de mês'");

                if (o.Bot_Periodo.isGreaterThanZero() && o.BotVerificaPendencias > o.Bot_Periodo)
                    throw new ExceptionFP("Período de pendências não pode ser maior que a periodicidade do bot");


                if (o.Bot_Ativo && ((o.Email.isEmpty() || o.Contador_Email.isEmpty()) || o.Contador_Nome.isEmpty()))
                    throw new ExceptionFP("Para ativar o bot é preciso preencher o e-mail e nome da contabilidade e da filial");
            }

            // Picking the layout-based print model for NFC-e or CF-e requires the matching layout
            // Ide to be filled. The TEF password is required only when isTefSmartTef reports true.
            if (o.NFCe_ModeloImpressao.Equals(Filial.MODELO_IMPRESSAO_NFCE.LAYOUT_IMPRESSAO.toInt()) && o.LayoutImpressaoNfce.Ide.isEmpty())
                throw new ExceptionFP("É necessário informar o modelo de layout para impressão de NFCe.");

            if (o.CFeModeloImpressao.Equals(Filial.MODELO_IMPRESSAO_CFE.LAYOUT_IMPRESSAO.toInt()) && o.LayoutImpressaoCfe.Ide.isEmpty())
                throw new ExceptionFP("É necessário informar o modelo de layout para impressão de CFe.");

            if (o.isTefSmartTef() && o.SenhaTef.isEmpty())
                throw new ExceptionFP("Preencha a senha do TEF");
        }

        /// <summary>
        /// True when no row has this code with a Status other than INATIVO. A row marked INATIVO
        /// counts as absent, so save sends such a code to insert instead of update.
        /// </summary>
        public static bool valNotExists(Filial obj)
        {
            FilialDAL db = new FilialDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Codigo) + ") AND (" +
                       SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt())
            };

            return db.notExists();
        }

        /// <summary>
        /// Uses the same filter as valNotExists but takes a raw code and returns the opposite
        /// answer.
        /// </summary>
        public static bool valExists(int pk)
        {
            FilialDAL db = new FilialDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Codigo) + ") AND (" +
                       SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, pk),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt())
            };

            return db.exists();
        }

        /// <summary>
        /// Validates, stamps, inserts or updates the branch row, and then writes its partners and
        /// logo. save opens no transaction itself; saveTransaction and createNewFilialTransaction
        /// provide one.
        /// </summary>
        public static void save(Filial filial, bool create = false, bool firstSyncBridge = false)
        {
            isValid(filial, create, firstSyncBridge);

            // Outside a bridge sync every save sets a fresh DataAlteracao and SaveWeb = false.
            // listAllBridge later selects rows by that date range and, when apenasAlteracaoLocal
            // is set, by SaveWeb = false.
            if (Login.get.isNotSyncBridge())
            {
                filial.DataAlteracao = DateTime.Now;
                filial.SaveWeb = false;
            }

            FilialDAL db = new FilialDAL();

            if (valNotExists(filial))
                db.insert(filial);
            else
                db.update(filial);

            // Partners are written under filial.Codigo after the branch row, on every save, from
            // whatever list the object carries.
            FilialSocioBLL.saveForFilial(filial.FilialSocios, filial.Codigo);

            // A null Logo deletes the stored photo for this code. Otherwise the record returned by
            // Filial_FotoBLL.get gets this code, the new bytes and the current time, and is saved.
            if (filial.Logo == null)
            {
                Filial_FotoBLL.del(filial.Codigo);
            }
            else
            {
                Filial_Foto f = Filial_FotoBLL.get(filial.Codigo);
                f.Filial = filial.Codigo;
                f.Foto = filial.Logo;
                f.Data_Alteracao = DateTime.Now;

                Filial_FotoBLL.save(f);
            }
        }

        /// <summary>
        /// Wraps save, always in edit mode, in a DbHelper transaction and writes a Gravar audit log
        /// entry, except on the first bridge sync. Any exception rolls back and is rethrown as-is,
        /// so the caller sees the original error.
        /// </summary>
        public static void saveTransaction(Filial obj, bool firstSyncBridge = false)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                save(obj, false, firstSyncBridge);

                if (!firstSyncBridge)
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Filial.logGravou(obj.Codigo.ToString()), Tela.Filial);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Takes a branch record received through the bridge. The station's own numbering and
        /// device settings are merged in first, and then the record is saved in a transaction.
        /// </summary>
        public static void saveFilialBridge(Filial o, bool firstSync = false)
        {
            if (Login.get.isNotSyncBridge())
            {
                o.DataAlteracao = DateTime.Now;
                o.SaveWeb = false;
            }

            // keepEstacaoNFData can write raised series numbers straight to the local table. Those
            // writes happen before saveTransaction opens its transaction, so a rollback there
            // leaves them in place.
            o = keepEstacaoNFData(o);

            saveTransaction(o, firstSync);
        }

        /// <summary>
        /// Copies registration data from the downloaded view model onto the branch and saves in
        /// edit mode without a transaction, so every edit-time rule in isValid applies. The IE goes
        /// through filterChar before it is stored.
        /// </summary>
        public static void saveFilialDadosBackOffice(FilialDownladSerialViewModel filialViewModel, Filial filial)
        {
            filial.Razao = filialViewModel.Nome;
            filial.Fantasia = filialViewModel.Fantasia;
            filial.CNPJ = filialViewModel.Cnpj;
            filial.Inscricao_Estadual = filialViewModel.Ie.filterChar();
            filial.Endereco = filialViewModel.Endereco;
            filial.Num = filialViewModel.Numero;
            filial.Comp = filialViewModel.Complemento;
            filial.Bairro = filialViewModel.Bairro;
            filial.Cidade = filialViewModel.Cidade;
            filial.UF = filialViewModel.Uf;
            filial.CEP = filialViewModel.Cep;
            filial.Email = filialViewModel.Email;
            filial.Telefone = filialViewModel.Fone1;
            filial.Telefone2 = filialViewModel.Fone2;
            filial.Contato = filialViewModel.Celular;

            save(filial);
        }

        /// <summary>
        /// Returns the incoming record after restoring, from the local row, every certificate,
        /// series, numbering, TEF, SAT, NFSe and bot field listed below. It then raises the
        /// numbering to match the active-user log on the bridge where that log is ahead.
        /// </summary>
        public static Filial keepEstacaoNFData(Filial filServer)
        {
            // This is the local copy of the same branch code, and every assignment below takes its
            // value from it.
            Filial filEstacao = get(filServer.Codigo);

            filServer.NFe_Cert_Nome = filEstacao.NFe_Cert_Nome;
            filServer.NFe_Cert_Validade = filEstacao.NFe_Cert_Validade;
            filServer.NFe_Cert_Serie = filEstacao.NFe_Cert_Serie;
            filServer.NFe_Ambiente = filEstacao.NFe_Ambiente;
            filServer.NFe_Serie = filEstacao.NFe_Serie;
            filServer.NFe_Modelo = filEstacao.NFe_Modelo;
            filServer.NFe_Numero = filEstacao.NFe_Numero;
            filServer.NFCe_Ambiente = filEstacao.NFCe_Ambiente;
            filServer.NFCe_Serie = filEstacao.NFCe_Serie;
            filServer.NFCe_Modelo = filEstacao.NFCe_Modelo;
            filServer.NFCe_Numero = filEstacao.NFCe_Numero;
            filServer.NFCe_Cod_Seq = filEstacao.NFCe_Cod_Seq;
            filServer.NFCe_Token = filEstacao.NFCe_Token;
            filServer.NFCe_ModeloImpressao = filEstacao.NFCe_ModeloImpressao;
            filServer.NFCe_Tam_QrCode = filEstacao.NFCe_Tam_QrCode;
            filServer.CFeModeloEquipamento = filEstacao.CFeModeloEquipamento;
            filServer.CFeCodigoVinculacaoSat = filEstacao.CFeCodigoVinculacaoSat;
            filServer.CFeCodigoAtivacao = filEstacao.CFeCodigoAtivacao;
            filServer.CFeNumeroSessaoSat = filEstacao.CFeNumeroSessaoSat;
            filServer.CFeNumero = filEstacao.CFeNumero;
            filServer.CFeSerie = filEstacao.CFeSerie;
            filServer.CFeTamQrCode = filEstacao.CFeTamQrCode;
            filServer.CfeVersaoLayout = filEstacao.CfeVersaoLayout;
            filServer.CnpjSoftwareHouse = filEstacao.CnpjSoftwareHouse;
            filServer.NfseTipoIntegracao = filEstacao.NfseTipoIntegracao;
            filServer.NfseAmbiente = filEstacao.NfseAmbiente;
            filServer.NfseSerie = filEstacao.NfseSerie;
            filServer.NfseNumero = filEstacao.NfseNumero;
            filServer.NfseDps = filEstacao.NfseDps;
            filServer.Bot_Ativo = filEstacao.Bot_Ativo;
            filServer.PriorizarCodigo = filEstacao.PriorizarCodigo;
            filServer.Ativar_TEF = filEstacao.Ativar_TEF;
            filServer.Caminho_TEF = filEstacao.Caminho_TEF;
            filServer.Registro_Certificacao = filEstacao.Registro_Certificacao;
            filServer.ModeloTEF = filEstacao.ModeloTEF;

            // Reads, from the bridge database, the active-user log entry for this machine's
            // uppercased MAC address and this branch. runOnBridge switches back to the local
            // connection afterwards.
            var us = runOnBridge(() => Usuarios_Ativos_LogBLL.getByMac(Tool.getMACAdderess().ToUpper(), filServer.Codigo));

            //vinculando as numerações de notas da estação com o backOffice
            if (filServer.NFe_Serie.Equals(us.NFe_Serie) && (filServer.NFe_Numero < us.NFe_Numero))
            {
                // When the series matches and the bridge log holds a higher NF-e number, both the
                // local row and the returned object move up to it. Series 1 with local 100 and log
                // 120 gives 120; a log of 90 leaves 100; a different series changes nothing.
                updateSerieUltimaNotaNfe(filServer.Codigo, us.NFe_Serie, us.NFe_Numero);
                filServer.NFe_Numero = us.NFe_Numero;
            }

            // Same rule for NFC-e: only a matching series with a higher number in the log moves
            // the local row and the object.
            if (filServer.NFCe_Serie.Equals(us.NFCe_Serie) && (filServer.NFCe_Numero < us.NFCe_Numero))
            {
                updateSerieUltimaNotaNfce(filServer.Codigo, us.NFCe_Serie, us.NFCe_Numero);
                filServer.NFCe_Numero = us.NFCe_Numero;
            }

            // Same rule for CF-e. The SAT session number written with it is the local one from
            // filEstacao, not a value from the log.
            if (filServer.CFeSerie.Equals(us.CFeSerie) && (filServer.CFeNumero < us.CFeNumero))
            {
                updateSerieUltimaNotaCfe(filServer.Codigo, us.CFeSerie, us.CFeNumero, filEstacao.CFeNumeroSessaoSat);
                filServer.CFeNumero = us.CFeNumero;
            }

            // Fires when either the NFSe number or the DPS is behind, and then both take the log's
            // values together. Local 10/5 with log 8/7 ends as 8/7.
            if (filServer.NfseSerie.Equals(us.NfseSerie) && (filServer.NfseNumero < us.NfseNumero || filServer.NfseDps < us.NfseDps))
            {
                updateSerieUltimaNotaNfse(filServer.Codigo, us.NfseSerie, us.NfseNumero, us.NfseDps);
                filServer.NfseNumero = us.NfseNumero;
                filServer.NfseDps = us.NfseDps;
            }

            return filServer;
        }

        /// <summary>
        /// Runs action against the bridge database by switching the shared Connection.Instance. The
        /// finally block switches back to local even if action throws. Anything else using that
        /// connection in the meantime also sees the bridge.
        /// </summary>
        private static T runOnBridge<T>(Func<T> action)
        {
            Connection.Instance.changeToBridge();
            try
            {
                return action();
            }
            finally
            {
                Connection.Instance.changeToLocal();
            }
        }

        /// <summary>
        /// Returns NfeUltimoNsu from the row for this code, leaving out rows with Status INATIVO.
        /// </summary>
        public static int lastNSU(int filial)
        {
            FilialDAL db = new FilialDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Codigo) + ") AND (" +
                       SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt())
            };

            return db.get().NfeUltimoNsu;
        }

        /// <summary>
        /// Raises the OS counter by one and returns the new value, so a stored 41 becomes 42 in the
        /// row and is returned. In bridge mode outside a bridge sync nothing is read or written and
        /// 0 is returned.
        /// </summary>
        public static int upLastCodigoOs(int filial = 0)
        {
            if (!Login.get.IsSyncBridge && Login.get.ModoBridge)
                return 0;

            // A branch code of 0 stands for the logged-in branch.
            filial = filial.isZero() ? Login.get.Filial.Codigo : filial;

            Filial obj = getOnlyFilial(filial);
            obj.Ultimo_Codigo_OS += 1;

            FilialDAL db = new FilialDAL();

            // Only the Ultimo_Codigo_OS column is updated. The row is matched on Codigo alone,
            // without the Status filter used by the read above.
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Ultimo_Codigo_OS) ?? "";

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ultimo_Codigo_OS), SqlDbType.Int, obj.Ultimo_Codigo_OS),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
            };

            db.updateField();

            return obj.Ultimo_Codigo_OS;
        }

        /// <summary>
        /// Uses the same read-increment-write steps and the same bridge-mode guard as
        /// upLastCodigoOs, applied to Sequencia. A stored 9 is written and returned as 10.
        /// </summary>
        public static int upLastSequencia(int filial = 0)
        {
            if (!Login.get.IsSyncBridge && Login.get.ModoBridge)
                return 0;

            filial = filial.Equals(0) ? Login.get.Filial.Codigo : filial;

            Filial obj = getOnlyFilial(filial);
            obj.Sequencia += 1;

            FilialDAL db = new FilialDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Sequencia) ?? "";

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Sequencia), SqlDbType.Int, obj.Sequencia),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
            };

            db.updateField();

            return obj.Sequencia;
        }

        /// <summary>
        /// Writes only NfeUltimoNsu, taken from selObj, to the row with its code. The caller sets
        /// the new value on selObj before calling.
        /// </summary>
        public static void upLastNsu(Filial selObj)
        {
            FilialDAL db = new FilialDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.NfeUltimoNsu) ?? "";

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NfeUltimoNsu), SqlDbType.Int, selObj.NfeUltimoNsu),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, selObj.Codigo),
            };

            db.updateField();
        }

        /// <summary>
        /// Updates the four technical-responsible columns in one statement and leaves every other
        /// column as it is. No save or isValid runs.
        /// </summary>
        public static void upResponsavelTecnico(Filial selObj)
        {
            FilialDAL db = new FilialDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.ResponsavelNome) + @",
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.ResponsavelCnpj) + @",
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.ResponsavelEmail) + @",
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.ResponsavelFone);

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ResponsavelNome), SqlDbType.VarChar, selObj.ResponsavelNome),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ResponsavelCnpj), SqlDbType.VarChar, selObj.ResponsavelCnpj),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ResponsavelEmail), SqlDbType.VarChar, selObj.ResponsavelEmail),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ResponsavelFone), SqlDbType.VarChar, selObj.ResponsavelFone),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, selObj.Codigo),
            };

            db.updateField();
        }

        /// <summary>
        /// Writes only NfseIdCertificado from selObj, matched on the branch code.
        /// </summary>
        public static void upIdCertificado(Filial selObj)
        {
            FilialDAL db = new FilialDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.NfseIdCertificado) ?? "";

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NfseIdCertificado), SqlDbType.VarChar, selObj.NfseIdCertificado),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, selObj.Codigo),
            };

            db.updateField();
        }

        /// <summary>
        /// Raises the RPS number by one and returns it, so 0 becomes 1. Unlike the OS and sequence
        /// counters, this method and the other NFSe counters have no bridge-mode guard.
        /// </summary>
        public static int upLastNfseRpsNumero(int filial = 0)
        {
            filial = filial.isZero() ? Login.get.Filial.Codigo : filial;

            Filial obj = getOnlyFilial(filial);
            obj.NfseRpsNumero += 1;

            FilialDAL db = new FilialDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.NfseRpsNumero) ?? "";

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NfseRpsNumero), SqlDbType.Int, obj.NfseRpsNumero),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
            };

            db.updateField();

            return obj.NfseRpsNumero;
        }

        /// <summary>
        /// Sets the stored NFSe number to exactly lastNumero and returns it, without incrementing.
        /// A lastNumero lower than the stored value is written as given.
        /// </summary>
        public static int upLastNfseNumero(int filial, int lastNumero)
        {
            filial = filial.isZero() ? Login.get.Filial.Codigo : filial;

            Filial obj = getOnlyFilial(filial);
            obj.NfseNumero = lastNumero;

            FilialDAL db = new FilialDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.NfseNumero) ?? "";

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NfseNumero), SqlDbType.Int, obj.NfseNumero),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
            };

            db.updateField();

            return obj.NfseNumero;
        }

        /// <summary>
        /// Raises NfseDps by one, writes it for the branch and returns the new value.
        /// </summary>
        public static int upLastNfseDps(int filial = 0)
        {
            filial = filial.isZero() ? Login.get.Filial.Codigo : filial;

            Filial obj = getOnlyFilial(filial);
            obj.NfseDps += 1;

            FilialDAL db = new FilialDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.NfseDps) ?? "";

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NfseDps), SqlDbType.Int, obj.NfseDps),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
            };

            db.updateField();

            return obj.NfseDps;
        }

        /// <summary>
        /// Raises NfseRpsLote by one, writes it for the branch and returns the new value.
        /// </summary>
        public static int upLastNfseRpsLote(int filial = 0)
        {
            filial = filial.isZero() ? Login.get.Filial.Codigo : filial;

            Filial obj = getOnlyFilial(filial);
            obj.NfseRpsLote += 1;

            FilialDAL db = new FilialDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.NfseRpsLote) ?? "";

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NfseRpsLote), SqlDbType.Int, obj.NfseRpsLote),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
            };

            db.updateField();

            return obj.NfseRpsLote;
        }
        #endregion

        /// <summary>
        /// Loads partners only for a branch that was found. A code of 0 means nothing was loaded,
        /// so no partner query runs.
        /// </summary>
        private static Filial fillForEdit(Filial obj)
        {
            if (obj.Codigo.isNotZero())
                obj.FilialSocios = FilialSocioBLL.listByFilialCodigo(obj.Codigo);

            return obj;
        }

        /// <summary>
        /// Builds the edit view: the full row from getWithLogo, then its partners.
        /// </summary>
        public static Filial getForEdit(int codigo) => fillForEdit(getWithLogo(codigo));

        /// <summary>
        /// Returns the full branch row plus the city columns. The LEFT JOIN on UF and city name
        /// keeps a branch whose city has no match, with its city fields empty.
        /// </summary>
        public static Filial get(int codigo, bool showOnlyFiliaisAtivas = false)
        {
            FilialDAL db = new FilialDAL();

            db.select = db.tbl.allFields() + ", " +
                        db.tbl.CidadesDR.allFields();

            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.CidadesDR.TABLE_ALIAS, 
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
                                        db.tbl.TABLE_ALIAS
                                    ) ?? "";

            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Codigo) + ") AND (" +
                       SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt())
            };

            // With showOnlyFiliaisAtivas, rows with Inativo = true are also left out, on top of
            // the Status filter.
            if (showOnlyFiliaisAtivas)
            {
                db.where += " AND " + SqlFilter.notEqual<int>(() => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Inativo), SqlDbType.Bit, true));
            }

            return db.getJoin();
        }

        /// <summary>
        /// A Codigo of 0 after get is treated as not found and turned into a user-facing
        /// ExceptionFP.
        /// </summary>
        public static Filial getAndValidFilial(int codigo)
        {
            Filial filial = get(codigo);

            if (filial.Codigo.Equals(0))
                throw new ExceptionFP("Não foi possível identificar a filial selecionada");

            return filial;
        }

        /// <summary>
        /// True when any branch whose Status is not INATIVO uses the given layout Ide for NFC-e or
        /// for CF-e printing. The same Guid is bound to both parameters.
        /// </summary>
        public static bool hasAnyByLayoutImpressao__Ide(Guid ide)
        {
            FilialDAL db = new FilialDAL();

            db.where = "((" + SqlFilter.equal<int>(() => db.tbl.LayoutImpressaoNfce__Ide) + ") OR (" +
                             SqlFilter.equal<int>(() => db.tbl.LayoutImpressaoCfe__Ide) + @")) AND (" + 
                       SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.LayoutImpressaoNfce__Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.LayoutImpressaoCfe__Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt()),
            };

            return db.exists();
        }

        /// <summary>
        /// Lists rows whose DataAlteracao falls between dataSync's start and end, for bridge
        /// synchronisation. apenasAlteracaoLocal narrows the list to SaveWeb = false. filialSyncWeb
        /// narrows it to the listed codes, which inForInt writes inline. incluirFilialCydaro adds
        /// the logged-in branch with OR, which widens the match instead of narrowing it.
        /// </summary>
        public static List<Filial> listAllBridge(DateRangeVr dataSync, bool incluirFilialCydaro = false, bool apenasAlteracaoLocal = false, List<int> filialSyncWeb = null)
        {
            FilialDAL db = new FilialDAL();

            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataSync.StartDate),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataSync.EndDate),
                };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            if (filialSyncWeb.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.inForInt<int>(() => db.tbl.Codigo, filialSyncWeb);
            }

            if (incluirFilialCydaro)
            {
                db.where += " OR " + SqlFilter.equal<int>(() => db.tbl.Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, Login.get.Filial.Codigo));
            }

            return db.listJoinFull();
        }
               
        /// <summary>
        /// Returns every row from FilialDAL.listAll; no filter is set here.
        /// </summary>
        public static List<Filial> listAllFiliais()
        {
            FilialDAL db = new FilialDAL();

            return db.listAll();
        }

        /// <summary>
        /// Returns code and name for every branch whose Status is not INATIVO, ordered by code and
        /// filled through the base mapper into FilialBaseViewModel.
        /// </summary>
        public static List<FilialBaseViewModel> listAllFilialBase()
        {
            FilialDAL db = new FilialDAL();
            db.select =  SqlField.get<int>(() => db.tbl.Codigo) + @",
                           " + SqlField.get<int>(() => db.tbl.Nome);

            db.where = SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt()));

            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Codigo);

            return db.listOrderBy(db.tbl.buildIndexForComponent, db.tbl.fillOnlyForBase);
        }

        /// <summary>
        /// Filters only on the Inativo flag, so rows with Status INATIVO are not left out here.
        /// </summary>
        public static List<Filial> listAllFiliaisAtivas()
        {
            FilialDAL db = new FilialDAL();

            db.where = SqlFilter.notEqual<int>(() => db.tbl.Inativo);
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Inativo), SqlDbType.Bit, true));

            return db.list();
        }

        /// <summary>
        /// Returns branches with Inativo not true whose technical responsible type is PARTNER.
        /// </summary>
        public static List<Filial> listAllFiliaisAtivasResponsavelPartner()
        {
            FilialDAL db = new FilialDAL();

            db.where = SqlFilter.notEqual<int>(() => db.tbl.Inativo) + @" AND 
                          " + SqlFilter.equal<int>(() => db.tbl.ResponsavelTipo);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Inativo), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ResponsavelTipo), SqlDbType.Int, Filial.RESPONSAVEL_TECNICO.PARTNER.toInt()),
            };

            return db.list();
        }

        /// <summary>
        /// Looks up a plain row without the city join, leaving out Status INATIVO. The counter
        /// methods use it for their read step.
        /// </summary>
        public static Filial getOnlyFilial(int pk)
        {
            FilialDAL db = new FilialDAL();

            db.where = SqlFilter.equal<int>(() => db.tbl.Codigo) + @" AND 
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, pk),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt())
            };

            return db.get();
        }

        /// <summary>
        /// Loads by code through getJoinFull with no Status filter, so a row marked INATIVO is
        /// still returned.
        /// </summary>
        public static Filial getWithLogo(int pk)
        {
            #region Condição

            FilialDR tbl = new FilialDR();

            String strWhere = "(" + SqlFilter.equal<int>(() => tbl.Codigo) + ")";

            //Parâmetros
            List<SqlParameter> param = new List<SqlParameter> 
            { 
                SqlDbParameter.create(SqlFilter.get<int>(() => tbl.Codigo), SqlDbType.Int, pk)
            };

            #endregion
            FilialDAL filDal = new FilialDAL();
            return filDal.getJoinFull(strWhere, param);

        }

        /// <summary>
        /// Reads only code and name through the component mapper and returns the name.
        /// </summary>
        public static string getOnlyNome(int codigo)
        {
            FilialDAL db = new FilialDAL();

            db.select = SqlField.get<int>(() => db.tbl.Codigo) + @",
                           " + SqlField.get<int>(() => db.tbl.Nome);

            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Codigo) + ") AND (" +
                             SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt())
            };

            return db.get(db.tbl.buildIndexForComponent, db.tbl.fillOnlyForComponent).Nome;
        }

        /// <summary>
        /// Same narrow query as getOnlyNome, but returns the partly filled Filial.
        /// </summary>
        public static Filial getForComponent(int codigo)
        {
            FilialDAL db = new FilialDAL();

            db.select = SqlField.get<int>(() => db.tbl.Codigo) + @",
                           " + SqlField.get<int>(() => db.tbl.Nome);

            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Codigo) + ") AND (" +
                             SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt())
            };

            return db.get(db.tbl.buildIndexForComponent, db.tbl.fillOnlyForComponent);
        }

        /// <summary>
        /// Each combo item shows getCodigoNome and carries the branch code as a string in Tag.
        /// </summary>
        public static List<ComboBoxEditItem> toComboBoxEditItem() => listAllFilialBase().Select(i => new ComboBoxEditItem
        {
            Content = i.getCodigoNome,
            Tag = $"{i.Codigo}"
        }).ToList();

        /// <summary>
        /// Returns the stored logo as an Image. When there is no logo, or it has zero bytes, it
        /// returns a 1×1 bitmap, so callers always get an image.
        /// </summary>
        public static System.Drawing.Image getLogo(int filial)
        {
            byte[] newLogo = Filial_FotoBLL.getLogo(filial);

            if (newLogo != null && newLogo.Length > 0)
            {
                return newLogo.toImage();
            }
            
                return new Bitmap(1, 1);
        }

        public static System.Drawing.Image getLogoForTicket(int filial)
        {
            byte[] newLogo = Filial_FotoBLL.getLogo(filial);

            if (newLogo != null && newLogo.Length > 0)
            {
                return newLogo.toImage();
            }
            
                return newLogo.toImage();
        }

        /// <summary>
        /// Paged search over active branches, leaving out code 0, Status INATIVO and Inativo =
        /// true. An empty orderby falls back to name ascending. skip and take go to the DAL
        /// pagination.
        /// </summary>
        public static List<Filial> list(string criterio, string orderby, int skip, int take)
        {
            FilialDAL db = new FilialDAL();
            db.where = "(" + SqlFilter.notEqual<int>(() => db.tbl.Codigo, null, "zero") + @") AND 
                          ((" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ") AND (" + SqlFilter.notEqual<int>(() => db.tbl.Inativo) + "))";

            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo, "zero"), SqlDbType.Int, 0));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Inativo), SqlDbType.Bit, true));

            if (criterio.isNotEmpty())
            {
                int cod = 0;

                // A numeric criterio matches either the code or an exact name: "12" finds code 12,
                // or a branch whose name is exactly "12".
                if (int.TryParse(criterio, out cod))
                {
                    db.where += " AND ( " + SqlFilter.equal<int>(() => db.tbl.Codigo) + " OR " + SqlFilter.equal<int>(() => db.tbl.Nome) + " )";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, cod));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Nome), SqlDbType.VarChar, criterio));
                }
                else
                {
                    // A leading '*' switches to likeAll over the uppercased, '*'-separated words
                    // after the first character, so "*loja*centro" gives LOJA and CENTRO. Any
                    // other text must be contained in the name: "loja" binds "%loja%".
                    List<string> LstPalavras = criterio.ToUpper().Substring(1).Split('*').ToList();

                    db.where += (criterio.Substring(0, 1).Equals("*") ? " AND " + SqlFilter.likeAll<int>(() => db.tbl.Nome, LstPalavras) + " " : " AND " + SqlFilter.like<int>(() => db.tbl.Nome) + " ");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Nome), SqlDbType.VarChar, "%" + criterio + "%"));
                }
            }

            db.orderby = orderby.isEmpty() ? " " + SqlOrderBy.ascending<int>(() => db.tbl.Nome) : orderby;
            db.skip = skip;
            db.take = take;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Returns branches among the given codes, leaving out Status INATIVO. An empty sequence
        /// returns an empty list without querying. inForInt writes the codes into the SQL, so only
        /// Status is passed as a parameter.
        /// </summary>
        public static List<Filial> listOnlyFilial(IEnumerable<int> codigos)
        {
            if (!codigos.Any()) return new List<Filial>();

            FilialDAL db;

            db = new FilialDAL();
            db.where = "(" + SqlFilter.inForInt<int>(() => db.tbl.Codigo, codigos) + @") AND 
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt())
            };

            return db.list();
        }

        /// <summary>
        /// Returns every row from FilialDAL.listAll, the same result as listAllFiliais.
        /// </summary>
        public static List<Filial> listAll() => new FilialDAL().listAll();

        /// <summary>
        /// Returns the codes of branches whose Status is not INATIVO, read through the code-only
        /// mapper. The Inativo flag is not checked.
        /// </summary>
        public static List<int> listAllCodigosOnlyAtivas()
        {
            FilialDAL db = new FilialDAL();

            db.select = SqlField.get<int>(() => db.tbl.Codigo) ?? "";
            db.where = SqlFilter.notEqual<int>(() => db.tbl.Status) ?? "";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt())
            };

            return db.list<int>(db.tbl.buildIndexOnlyCodigo, db.tbl.fillOnlyCodigo);
        }

        /// <summary>
        /// Returns the full list when the employee's permission group grants all branches.
        /// Otherwise it returns only the codes linked to the group, and an empty link list gives an
        /// empty result.
        /// </summary>
        public static List<Filial> listByFuncionarioAcesso(Funcionario funcionario)
        {
            if (funcionario.Permissao_Grupo.Acessa_Todas_Filiais)
                return listAll();

            return listOnlyFilial(funcionario.Permissao_Grupo.Filiais.Select(i => i.Filial__Codigo));
        }

        /// <summary>
        /// Suggests a new code: the value getLast returns for codes below 9999 with Status not
        /// INATIVO, plus one, or 1 when there is none. A last code of 7 gives 8. isValid still
        /// limits codes to 1–99.
        /// </summary>
        public static int nextCodigo()
        {
            FilialDAL db = new FilialDAL();

            db.field = SqlField.tableAndField<int>(() => db.tbl.Codigo) ?? "";

            db.where = "(" + SqlFilter.less<int>(() => db.tbl.Codigo) + @") AND 
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, 9999),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt())
            };

            int? cod = db.getLast();

            if (!cod.HasValue)
                return 1;
            return cod.Value + 1;
        }

        /// <summary>
        /// Raises the SAT session number with wrap-around: 41 becomes 42, while 999999 becomes
        /// 1000000, which is over the limit and resets to 1. The value is then written and
        /// returned.
        /// </summary>
        public static int upLastNumeroSessaoSat(int filial = 0)
        {
            filial = filial == 0 ? Login.get.Filial.Codigo : filial;

            Filial obj = getOnlyFilial(filial);

            obj.CFeNumeroSessaoSat += 1;

            if (obj.CFeNumeroSessaoSat > 999999)
                obj.CFeNumeroSessaoSat = 1;

            FilialDAL db = new FilialDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.CFeNumeroSessaoSat) ?? "";

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.CFeNumeroSessaoSat), SqlDbType.Int, obj.CFeNumeroSessaoSat),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
            };

            db.updateField();

            return obj.CFeNumeroSessaoSat;
        }

        /// <summary>
        /// True when the price table configuration names a default cost table; Guid.Empty means
        /// none is set.
        /// </summary>
        public static bool checkExistsTabelaCustoPadrao()
        {
            if (Tabela_Preco_ConfigBLL.get().Tabela_Padrao_Custo.Equals(Guid.Empty))
                return false;

            return true;
        }

        #region ConfigurarFilial

        /// <summary>
        /// Creates a branch: it sets the sequence, saves in create mode, which skips the edit-only
        /// rules, and generates stock rows for all products. It opens no transaction of its own.
        /// </summary>
        internal static void createNewFilial(Filial filial)
        {
            // The sequence is set before save so the inserted row continues from the last movement
            // sequence already on record for this code.
            filial.Sequencia = getSequenciaParaCriacaoFilial(filial);
            save(filial, create: true);
            // Stock generation comes after the save, inside the caller's transaction when there is
            // one.
            Estoque_AtualBLL.genEstoqueTodosProdutos(filial);
        }

        /// <summary>
        /// Runs createNewFilial inside a DbHelper transaction. Any exception rolls back the branch,
        /// partners, logo and stock rows together and is rethrown.
        /// </summary>
        public static void createNewFilialTransaction(Filial filial)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                createNewFilial(filial);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        #region PlugNotas

        /// <summary>
        /// Registers the branch with the NFSe service in order: city check by IBGE code, company
        /// data, logo, and the RPS data only when updateRPS is set. A step that throws stops the
        /// later steps from being sent.
        /// </summary>
        public static void sendFilialNFSe(Filial filial, bool updateRPS = false)
        {
            CidadePlugNotasBLL.validCidadeHomologadaByCodIBGE(filial.Cidades.Cod_Cidade);
            EmpresaPlugNotasBLL.saveEmpresa(filial);
            EmpresaPlugNotasBLL.saveLogoEmpresa(filial);
            if (updateRPS) EmpresaPlugNotasBLL.saveEmpresaRps(filial);
        }

        #endregion

        /// <summary>
        /// Runs the first-setup checks in order: branch name, user name, password, confirmation,
        /// password equal to confirmation, a serial with characters left after removing special
        /// ones, the main-serial prefix, and then KeysBLL.validSerial. The first failing check
        /// throws.
        /// </summary>
        private static void validConfiguracaoInicial(Filial filial, Funcionario funcionario, string confirmacaoSenha, string serial)
        {
            if (filial.Nome.isEmpty()) throw new ExceptionFP("Nome filial é obrigatório");
            if (funcionario.Nome.isEmpty()) throw new ExceptionFP("Usuário 1 nome obrigatório.");
            if (funcionario.CryptoSenha.isEmpty()) throw new ExceptionFP("Senha é obrigatória.");
            if (confirmacaoSenha.isEmpty()) throw new ExceptionFP("Confirmação de senha obrigatória.");
            if (!funcionario.CryptoSenha.Equals(confirmacaoSenha)) throw new ExceptionFP("As senhas não conferem, verifique.");
            if (serial.removeCaracteresEspeciais().isEmpty()) throw new ExceptionFP("Serial é obrigatório.");
            if (!serial.StartsWith("CRXPA")) throw new ExceptionFP("Não é um serial principal.");

            KeysBLL.validSerial(serial);
        }

        public static void configuraDadosIniciais(string filialNome, string serialFilial, string nomeFuncionario, string apelidoFuncionario, string crytoSenhaAcesso, string confirmacaoSenha, bool baixarSeriais)
        {
            // Branch 1 gets the given name. Its code is forced to 1 because get yields code 0 when
            // no row exists yet, as getAndValidFilial also assumes.
            Filial filialEdit = get(1);
            filialEdit.Nome = filialNome;
            filialEdit.Codigo = 1;

            Funcionario funcionarioConfigured = FuncionarioBLL.configuraDadosFuncionarioInicial(nomeFuncionario, apelidoFuncionario, crytoSenhaAcesso);

            criarFilialFuncionarioConfiguracaoInicialTransaction(filialEdit, funcionarioConfigured, confirmacaoSenha, serialFilial);

            // Serial download runs only after the transaction has committed, so a failure here
            // does not undo the saved branch, employee and key.
            if (baixarSeriais) KeysBLL.downloadSeriais(filialEdit, true);
        }

        /// <summary>
        /// Utilizado para gravar a filial, funcionário e serial nos clientes sem internet.
        /// </summary>
        public static void criarFilialFuncionarioConfiguracaoInicialTransaction(Filial filial, Funcionario funcionario, string confirmacaoSenha, string serial)
        {
            // Validation runs before BeginTransaction, so invalid input throws before any write.
            // The branch, the employee and a Keys record built from the serial and branch are then
            // committed or rolled back together.
            try
            {
                validConfiguracaoInicial(filial, funcionario, confirmacaoSenha, serial);

                DbHelper.instance.BeginTransaction();

                createNewFilial(filial);
                FuncionarioBLL.saveConfiguracaoInicial(funcionario);

                Keys keys = new Keys(serial, filial);

                KeysBLL.save(keys);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        #endregion ConfigurarFilial

        /// <summary>
        /// Atualiza o ultimo número para a filial em específico
        /// </summary>
        public static int upLastNumeroDfe(Filial filial, Movimento_NFe.MODELO modelo)
        {
            // One UPDATE with OUTPUT INSERTED raises the chosen counter and returns the value the
            // database stored, so NF-e 250 becomes and returns 251. The row is matched on Codigo
            // only. NFSe uses NfseRpsNumero, and any other model throws before the update.
            int retorno = 0;

            FilialDAL db = new FilialDAL();

            db.where = SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) ?? "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, filial.Codigo)
            };

            if (modelo == Movimento_NFe.MODELO.NFe)
                db.field = SqlField.onlyField<int>(() => db.tbl.NFe_Numero) + " = (" + SqlField.onlyField<int>(() => db.tbl.NFe_Numero) + @" + 1)
                              OUTPUT INSERTED." + SqlField.onlyField<int>(() => db.tbl.NFe_Numero);
            else if (modelo == Movimento_NFe.MODELO.NFCe)
                db.field = SqlField.onlyField<int>(() => db.tbl.NFCe_Numero) + " = (" + SqlField.onlyField<int>(() => db.tbl.NFCe_Numero) + @" + 1)
                              OUTPUT INSERTED." + SqlField.onlyField<int>(() => db.tbl.NFCe_Numero);
            else if (modelo == Movimento_NFe.MODELO.MDFE)
                db.field = SqlField.onlyField<int>(() => db.tbl.MDFe_Numero) + " = (" + SqlField.onlyField<int>(() => db.tbl.MDFe_Numero) + @" + 1)
                              OUTPUT INSERTED." + SqlField.onlyField<int>(() => db.tbl.MDFe_Numero);
            else if (modelo == Movimento_NFe.MODELO.CFe)
                db.field = SqlField.onlyField<int>(() => db.tbl.CFeNumero) + " = (" + SqlField.onlyField<int>(() => db.tbl.CFeNumero) + @" + 1)
                              OUTPUT INSERTED." + SqlField.onlyField<int>(() => db.tbl.CFeNumero);
            else if (modelo.Equals(Movimento_NFe.MODELO.NFSe))
                db.field = SqlField.onlyField<int>(() => db.tbl.NfseRpsNumero) + " = (" + SqlField.onlyField<int>(() => db.tbl.NfseRpsNumero) + @" + 1)
                              OUTPUT INSERTED." + SqlField.onlyField<int>(() => db.tbl.NfseRpsNumero);
            else throw new ExceptionFP("Impossível identificar o tipo de Nota Eletrônica ao gravar o ultimo número no cadastro de filiais.");

            // updateFieldOutput returns the number produced by the OUTPUT clause of the statement
            // built above.
            retorno = db.updateFieldOutput();

            // Each number drawn is logged with branch, model, number and a stack trace captured
            // with file information.
            string logErroSqlExec = $@"Número NF gerado: Filial: {filial.Codigo}. Modelo: {modelo}. Número: {retorno}.
                            {new StackTrace(true)}";

            CommonBLL.saveLog("MibeVio", logErroSqlExec, true);

            return retorno;
        }

        /// <summary>
        /// Repository version of upLastCodigoOs, with the same bridge-mode guard and logged-in
        /// default. With a unitOfWork it reads through that unit's context. Without one it reads
        /// through getOnlyFilial and passes the null unit to the repository write.
        /// </summary>
        public static int linq_upLastCodigo_OS(DAL.Repositorys.UnitOfWork unitOfWork = null, int filial = 0)
        {
            if (!Login.get.IsSyncBridge && Login.get.ModoBridge)
                return 0;

            filial = filial == 0 ? Login.get.Filial.Codigo : filial;

            Filial filialAux;
            DAL.Repositorys.FilialRepository filialRep = new DAL.Repositorys.FilialRepository();

            filialAux = (unitOfWork == null) ? getOnlyFilial(filial) : linq_getOnlyFilial(filial, unitOfWork);
            filialAux.Ultimo_Codigo_OS += 1;

            filialRep.upLastCodigo_OS(filialAux, unitOfWork);
            return filialAux.Ultimo_Codigo_OS;
        }

        /// <summary>
        /// Returns the first branch with this code in the unit's context, or a new empty Filial
        /// when none matches. unitOfWork must not be null, since its Context is read.
        /// </summary>
        public static Filial linq_getOnlyFilial(int codigo, DAL.Repositorys.UnitOfWork unitOfWork)
        {
            DAL.Repositorys.FilialRepository repFilial = new DAL.Repositorys.FilialRepository();
            return repFilial.First(i => i.Codigo == codigo, unitOfWork.Context) ?? new Filial();
        }

        /// <summary>
        /// Repository version of upLastSequencia. Here unitOfWork is required, and the bridge-mode
        /// guard returns 0 before anything is read.
        /// </summary>
        public static int linq_upLastSequencia(DAL.Repositorys.UnitOfWork unitOfWork, int filial = 0)
        {
            DAL.Repositorys.FilialRepository repFilial = new DAL.Repositorys.FilialRepository();

            if (!Login.get.IsSyncBridge && Login.get.ModoBridge)
                return 0;

            filial = filial == 0 ? Login.get.Filial.Codigo : filial;

            Filial filialAux = linq_getOnlyFilial(filial, unitOfWork);
            filialAux.Sequencia += 1;

            repFilial.upLastSequencia(filialAux, unitOfWork);
            return filialAux.Sequencia;
        }

        /// <summary>
        /// Rejects, in this order, an empty value, a value already in the list, and an invalid
        /// CPF/CNPJ. A duplicate is therefore reported as a duplicate before its validity is
        /// checked.
        /// </summary>
        public static void validAutorizadoDefaultDownloadXml(string cnpj, List<string> autorizados)
        {
            if (cnpj.isEmpty())
                throw new ExceptionFP("CNPJ/CPF não pode ser em branco.");

            if (autorizados.Contains(cnpj))
                throw new ExceptionFP("CNPJ/CPF já cadastrado.");

            if (Tool.isNotValidCpfCnpj(cnpj))
                throw new ExceptionFP("CPF/CNPJ inválido!");
        }

        /// <summary>
        /// Appends to the comma-separated AutorizadoDefaultDownloadXmlNfe on the object only;
        /// nothing is saved here. With an empty list "A" becomes the whole value, and an existing
        /// "A" plus "B" gives "A,B".
        /// </summary>
        public static void insertNewAutorizadoDefaultDownloadXml(Filial filial, string cnpj)
        {
            List<string> autorizados = filial.getAutorizadoDefaultDownloadXmlNfe;

            validAutorizadoDefaultDownloadXml(cnpj, autorizados);

            if (filial.getAutorizadoDefaultDownloadXmlNfe.isEmpty())
                filial.AutorizadoDefaultDownloadXmlNfe = cnpj;
            else
                filial.AutorizadoDefaultDownloadXmlNfe = filial.AutorizadoDefaultDownloadXmlNfe + "," + cnpj;
        }

        /// <summary>
        /// Formats each stored entry: exactly 14 characters is formatted as a CNPJ, and any other
        /// length as a CPF.
        /// </summary>
        public static List<string> listAutorizadosDefualtDownloadXml(Filial filial)
        {
            List<string> autorizados = filial.getAutorizadoDefaultDownloadXmlNfe;
            List<string> listAutorizadosFormatados = new List<string>();

            foreach (string cnpjCpf in autorizados)
            {
                if (cnpjCpf.Length.Equals(14))
                    listAutorizadosFormatados.Add(cnpjCpf.cnpjFormatted());
                else
                    listAutorizadosFormatados.Add(cnpjCpf.cpfFormatted());
            }

            return listAutorizadosFormatados;
        }

        /// <summary>
        /// Removes the first entry equal to cnpj from the comma-separated string on the object,
        /// without saving. For "A,B,C", removing A leaves "B,C" and removing B leaves "A,C". A lone
        /// "A" becomes empty, and no match leaves the string unchanged.
        /// </summary>
        public static void deleteAutorizadoDefaultDownloadXml(string cnpj, Filial filial)
        {
            List<string> autorizados = filial.getAutorizadoDefaultDownloadXmlNfe;

            foreach (string cnpjAutorizado in autorizados)
            {
                if (cnpjAutorizado.Equals(cnpj))
                {
                    // The first entry has no leading comma, so it is removed together with its
                    // trailing comma when others follow. Every later entry is removed together
                    // with its leading comma.
                    if (cnpjAutorizado.Equals(autorizados.First()))
                    {
                        if (filial.AutorizadoDefaultDownloadXmlNfe.Contains(","))
                            filial.AutorizadoDefaultDownloadXmlNfe = filial.AutorizadoDefaultDownloadXmlNfe.Replace(cnpjAutorizado + ",", string.Empty);
                        else
                            filial.AutorizadoDefaultDownloadXmlNfe = filial.AutorizadoDefaultDownloadXmlNfe.Replace(cnpjAutorizado, string.Empty);
                    }
                    else
                    {
                        filial.AutorizadoDefaultDownloadXmlNfe = filial.AutorizadoDefaultDownloadXmlNfe.Replace("," + cnpjAutorizado, string.Empty);
                    }

                    break;
                }
            }
        }

        #region metodos auxiliares

        /// <summary>
        /// Utilizado somente na criação de novas filiais para pegar a sequência já gerada para ser usada na nova filial.
        /// </summary>
        private static int getSequenciaParaCriacaoFilial(Filial filial)
        {
            // Returns the last Sequencia that getLast yields among this branch code's movements
            // whose Status is not INATIVO, or 0 when there are none. createNewFilial is its
            // caller.
            MovimentoDAL db = new MovimentoDAL();

            db.field = SqlField.tableAndField<int>(() => db.tbl.Sequencia) ?? "";

            db.where = SqlFilter.equal<int>(() => db.tbl.Filial__Codigo) + " AND (" +
                       SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial.Codigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt())
            };

            int? sequencia = db.getLast();

            if (!sequencia.HasValue)
                return 0;
            return sequencia.Value;
        }

        /// <summary>
        /// Builds combo items labelled "code - name" with the code as value, from every row listAll
        /// returns.
        /// </summary>
        public static Util.CustomClasses.ItemCombobox[] convertFilialToItemComboBox()
        {
            List<Filial> filiais = listAll();

            return filiais.Select(i => new Util.CustomClasses.ItemCombobox()
            {
                Text = $"{i.Codigo} - {i.Nome}",
                Value = i.Codigo.ToString(),
            }).ToArray();
        }

        /// <summary>
        /// Overwrites the NF-e series and number together for one code. keepEstacaoNFData calls it
        /// to raise local numbering to the bridge log.
        /// </summary>
        public static void updateSerieUltimaNotaNfe(int codigoFilial, int serie, int ultimaNota)
        {
            FilialDAL db = new FilialDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.NFe_Serie) + @",
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.NFe_Numero);

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NFe_Serie), SqlDbType.Int, serie),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NFe_Numero), SqlDbType.Int, ultimaNota),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, codigoFilial),
            };

            db.updateField();
        }

        /// <summary>
        /// Overwrites the NFC-e series and number together for one code, with no check of the
        /// current values.
        /// </summary>
        public static void updateSerieUltimaNotaNfce(int codigoFilial, int serie, int ultimaNota)
        {
            FilialDAL db = new FilialDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.NFCe_Serie) + @",
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.NFCe_Numero);

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NFCe_Serie), SqlDbType.Int, serie),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NFCe_Numero), SqlDbType.Int, ultimaNota),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, codigoFilial),
            };

            db.updateField();
        }

        /// <summary>
        /// Overwrites the CF-e series, number and SAT session number in one statement for one code.
        /// </summary>
        public static void updateSerieUltimaNotaCfe(int codigoFilial, int serie, int ultimaNota, int sessaoSat)
        {
            FilialDAL db = new FilialDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.CFeSerie) + @",
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.CFeNumero) + @",
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.CFeNumeroSessaoSat);

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.CFeSerie), SqlDbType.Int, serie),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.CFeNumero), SqlDbType.Int, ultimaNota),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.CFeNumeroSessaoSat), SqlDbType.Int, sessaoSat),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, codigoFilial),
            };

            db.updateField();
        }

        /// <summary>
        /// Overwrites the NFSe series, number and DPS in one statement for one code.
        /// </summary>
        public static void updateSerieUltimaNotaNfse(int codigoFilial, int serie, int ultimaNota, int ultimaDps)
        {
            FilialDAL db = new FilialDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.NfseSerie) + @",
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.NfseNumero) + @",
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.NfseDps);

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NfseSerie), SqlDbType.Int, serie),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NfseNumero), SqlDbType.Int, ultimaNota),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NfseDps), SqlDbType.Int, ultimaDps),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, codigoFilial),
            };

            db.updateField();
        }

        /// <summary>
        /// Overwrites the MDF-e series and number together for one code.
        /// </summary>
        public static void updateSerieUltimaNotaMdfe(int codigoFilial, int serie, int ultimaNota)
        {
            FilialDAL db = new FilialDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.MDFe_Serie) + @",
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.MDFe_Numero);

            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MDFe_Serie), SqlDbType.Int, serie),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MDFe_Numero), SqlDbType.Int, ultimaNota),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, codigoFilial),
            };

            db.updateField();
        }

        /// <summary>
        /// Counts rows with Inativo = false and a different code, with no Status filter. isValid
        /// treats zero as "this is the only active branch".
        /// </summary>
        private static int countFiliaisAtivasExcetoCodigo(int codigo)
        {
            FilialDAL db = new FilialDAL();

            db.where = SqlFilter.equalOnlyField<int>(() => db.tbl.Inativo) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Codigo);

            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Inativo), SqlDbType.Bit, false));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, codigo));

            return db.count();
        }
        #endregion

        /// <summary>
        /// Reads Fuso_Horario for the code as an integer scalar, with no Status filter.
        /// </summary>
        public static int getFusoHorario(int filial)
        {
            FilialDAL db = new FilialDAL();

            db.field = SqlField.onlyField<int>(() => db.tbl.Fuso_Horario);
            db.where = SqlFilter.equal<int>(() => db.tbl.Codigo);

            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, filial));

            return db.execScalarInt();
        }

        /// <summary>
        /// Selects ten columns of a branch whose Status is not INATIVO and maps them with
        /// fillSelecionarFilial. The same db.tbl is passed in so the column lookups match this
        /// select.
        /// </summary>
        public static FilialForMobileViewModel getForMobile(int filial)
        {
            FilialDAL db = new FilialDAL();

            db.select = @"" + SqlField.get<int>(() => db.tbl.Codigo) + @",
                            " + SqlField.get<int>(() => db.tbl.Nome) + @",
                            " + SqlField.get<int>(() => db.tbl.PriorizarCodigo) + @",
                            " + SqlField.get<int>(() => db.tbl.Cidade) + @",
                            " + SqlField.get<int>(() => db.tbl.UF) + @",
                            " + SqlField.get<int>(() => db.tbl.RegimeTributario) + @",
                            " + SqlField.get<int>(() => db.tbl.NFe_Ambiente) + @",
                            " + SqlField.get<int>(() => db.tbl.NFCe_Ambiente) + @",
                            " + SqlField.get<int>(() => db.tbl.MDFe_Ambiente) + @",
                            " + SqlField.get<int>(() => db.tbl.EixoHorizontalGrade) + @"
                            ";

            db.where = SqlFilter.notEqual<int>(() => db.tbl.Status) + @" AND
                        " + SqlFilter.equal<int>(() => db.tbl.Codigo);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, filial)
            };

            return db.get(db.tbl.buildParaSelecionarFilial, dr => fillSelecionarFilial(db.tbl, dr));
        }

        /// <summary>
        /// Maps one reader row to the mobile view model by looking up each column through tbl. The
        /// row must come from a select that contains all ten columns, as getForMobile's does.
        /// </summary>
        public static FilialForMobileViewModel fillSelecionarFilial(FilialDR tbl, SqlDataReader dr)
        {
            FilialForMobileViewModel filial = new FilialForMobileViewModel();

            filial.Codigo = dr.toInt(tbl.Codigo);
            filial.Nome = dr.toString(tbl.Nome);
            filial.PriorizarCodigo = dr.toString(tbl.PriorizarCodigo);
            filial.Cidade = dr.toString(tbl.Cidade);
            filial.UF = dr.toString(tbl.UF);
            filial.RegimeTributario = dr.toInt(tbl.RegimeTributario);
            filial.NfeAmbiente = dr.toInt(tbl.NFe_Ambiente);
            filial.NfceAmbiente = dr.toInt(tbl.NFCe_Ambiente);
            filial.MdfeAmbiente = dr.toInt(tbl.MDFe_Ambiente);
            filial.EixoHorizontalGrade = dr.toInt(tbl.EixoHorizontalGrade);

            return filial;
        }
    }
}
