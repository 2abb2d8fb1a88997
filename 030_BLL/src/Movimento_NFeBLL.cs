/*
 * Manages the stored fiscal-document rows (NFe, NFC-e, CF-e, NFS-e) linked to a Movimento:
 * validating and saving them, syncing them through the bridge, querying them, writing their XML to
 * disk and filling the screen summary of a movement's documents. Almost every query follows one
 * pattern: build a Movimento_NFeDAL, put SqlFilter fragments in where (and field for partial
 * updates), add one SqlParameter per placeholder with the name from SqlFilter.get, then call one
 * execute method. save and saveToBridge both decide between insert and update by first looking up
 * the row by Ide. The multi-NF pending flag is read and written by several methods and also
 * filters the bridge listing. Export runs in a fixed order: genXML reads a page,
 * createDirectoryExportXML builds the folder, then exportXML writes one file per document plus any
 * cancellation or unused-number file.
 */
using BLL.Mappers;
using DAL;
using DAL.DataRecords;
using DAL.Repositorys;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View;
using Entity.Models.View.BotXmlViewModels;
using Entity.Parameter;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Util.Collections;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Every member is static. Most methods declare a local Movimento_NFeDAL named db, which hides
    /// the static field of the same name, so only upLiberarMovimento and delAll use the shared
    /// repository.
    /// </summary>
    public class Movimento_NFeBLL
    {
        /// <summary>
        /// Computed once, when the type is first initialized, so the date in the name stays the
        /// same for as long as the process runs, even past midnight.
        /// </summary>
        private static string ZipFileName = $"xml{DateTime.Now.ToString("yyyyMMdd")}.zip";
        /// <summary>
        /// One repository instance shared by every caller of upLiberarMovimento and delAll.
        /// </summary>
        private static Movimento_NFeRepository db = new Movimento_NFeRepository();

        #region valid

        /// <summary>
        /// Minimum check before a write. Both identifiers must already be set, so callers generate
        /// Ide first, as save does.
        /// </summary>
        public static void isValid(Movimento_NFe o)
        {
            if (o.Ide.Equals(Guid.Empty))
                throw new ExceptionFP("Não foi gerado o identificador para a NFe");
            if (o.Movimento__Ide.Equals(Guid.Empty))
                throw new ExceptionFP("Não possui identificador para o movimento");
        }

        /// <summary>
        /// Overload that takes the whole entity and wraps its filter in parentheses. save calls the
        /// Guid overload further down instead.
        /// </summary>
        public static bool valNotExists(Movimento_NFe obj)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide), };
            return db.notExists();
        }

        /// <summary>
        /// Throws unless the document is both authorized and of the NFe model. Failing either
        /// condition gives the same message.
        /// </summary>
        public static void isValidModeloNFeAutorizada(Movimento_NFe movimentoNFe)
        {
            if (movimentoNFe.isNotAutorizada() || movimentoNFe.isNotNfe())
                throw new ExceptionFP("Nota fiscal deve estar autorizada e estar com o modelo 55");
        }

        #endregion valid

        #region save

        /// <summary>
        /// Order matters here. setSaveProperties runs first, then a missing Ide is generated,
        /// because isValid throws on an empty Ide and the correction letters below need the final
        /// Ide as their foreign key.
        /// </summary>
        public static void save(Movimento_NFe obj)
        {
            obj.setSaveProperties();
            obj.Ide = obj.Ide.genGuidIfEmpty();

            isValid(obj);

            Movimento_NFeDAL repository = new Movimento_NFeDAL();
            // The choice between insert and update rests on an existence query by Ide. A brand-new
            // Guid from genGuidIfEmpty always takes the insert branch.
            if (valNotExists(obj.Ide))
                repository.insert(obj);
            else
                repository.update(obj);

            // Salva carta de correção:
            foreach (MovimentoNFeCartaCorrecao cartaCorrecao in obj.CartasCorrecao)
            {
                // The correction letters are linked to the parent only after the parent row is
                // written. Each one is then saved through its own BLL.
                cartaCorrecao.MovimentoNFe__Ide = obj.Ide;
                MovimentoNFeCartaCorrecaoBLL.save(cartaCorrecao);
            }
        }

        /// <summary>
        /// Applies a record received through the bridge. When the incoming record is written
        /// (inserted or updated), the result is a freshly constructed instance. When the stored row
        /// is kept instead, the result is that stored row, so the caller can see which version won.
        /// </summary>
        public static Movimento_NFe saveToBridge(Movimento_NFe o, bool fromServerBridge = false)
        {
            Movimento_NFe result = new Movimento_NFe();

            // On a bridge-synced install, a record marked as having been part of a multi-NF batch
            // is promoted to COMPLETO before it is compared with the stored row.
            if (Login.get.IsSyncBridge && o.Liberar_Movimento.Equals(Entity.Movimento.LIBERAR_MOVIMENTO.FAZIA_PARTE_DE_UM_MULTI_NF.toInt()))
                o.Liberar_Movimento = Entity.Movimento.LIBERAR_MOVIMENTO.COMPLETO.toInt();

            // get returns an object even when no row matches, and an empty Ide on it is read here
            // as "not stored yet".
            Movimento_NFe currentNfe = get(o.Ide);
            // By C# precedence, && binds tighter than ||, so this reads (pending AND higher
            // priority) OR (liberação check passes AND higher priority). Both paths therefore need
            // the incoming record to outrank the stored one in valPrioridade.
            if (currentNfe.Ide.isEmpty())
                new Movimento_NFeDAL().insert(o);
            else if (currentNfe.PendenteMultiNf && valPrioridade(nf: o, nfServer: currentNfe) || (MovimentoBLL.checkLiberacaoMovimento(o.Liberar_Movimento, currentNfe.Liberar_Movimento, fromServerBridge) && valPrioridade(nf: o, nfServer: currentNfe)))
                new Movimento_NFeDAL().update(o);
            else
                result = currentNfe;

            return result;
        }

        public static void upLiberarMovimento(Movimento_NFe obj)
        {
            db.upLiberarMovimento(obj);
        }

        /// <summary>
        /// True when any row is still flagged pending multi-NF and has an empty authorization
        /// protocol, which is the same filter listPendenteMultiNf uses per branch.
        /// </summary>
        public static bool hasAnyPendenteMultiNf()
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            db.where = @"
                         (" + SqlFilter.equal(() => db.tbl.PendenteMultiNf) + @") AND
                         (" + SqlFilter.equal(() => db.tbl.Protocolo_Autorizacao) + @")
                         ";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.PendenteMultiNf), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Protocolo_Autorizacao), System.Data.SqlDbType.VarChar, string.Empty),
            };
            return db.exists();
        }

        /// <summary>
        /// Clears PendenteMultiNf on every row flagged true whose emission type is NORMAL. The
        /// filter does not look at the protocol or the status.
        /// </summary>
        public static void updateAllPendenteMultiNfAutorizadas()
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.PendenteMultiNf) ?? "";
            // The flag column appears both in the SET and in the WHERE, so the WHERE copy carries
            // the "Filter" suffix. That gives two distinct parameter names, one holding false for
            // the new value and one holding true for the match.
            db.where = $@"
                         " + SqlFilter.equalOnlyField(() => db.tbl.PendenteMultiNf, "Filter") + @" AND
                         " + SqlFilter.equalOnlyField(() => db.tbl.Tipo_Emissao) + @"
                         ";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.PendenteMultiNf), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.PendenteMultiNf, "Filter"), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Emissao), System.Data.SqlDbType.Int, (Entity.Movimento_NFe.TIPO_EMISSAO.NORMAL).toInt()),
            };
            db.updateField();
        }

        /// <summary>
        /// Side effect: mov.Dados_NFe is replaced by a fresh read from the database before the
        /// status is checked, so the caller's in-memory copy is refreshed too.
        /// </summary>
        public static bool checkDfeIsAutorizado(Movimento mov)
        {
            mov.Dados_NFe = get(mov.Dados_NFe.Ide);
            return Movimento_NFe.listStatusAutorizada.Contains(mov.Dados_NFe.Codigo_Status);
        }

        /// <summary>
        /// Always writes the pending flag for this Ide. Status code, description and document XML
        /// are also overwritten, but only when the incoming status is not in listStatusAutorizada,
        /// so an authorized result never has its status or XML replaced here.
        /// </summary>
        public static void updatePendenteMultiNf(Movimento_NFe dfe)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.PendenteMultiNf) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>(){
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.PendenteMultiNf), System.Data.SqlDbType.Bit, dfe.PendenteMultiNf),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, dfe.Ide),
            };

            if (!Movimento_NFe.listStatusAutorizada.Contains(dfe.Codigo_Status))
            {
                // Each extra SET column added to field needs a matching parameter added below.
                // Both lists grow together inside this branch.
                db.field += $@", {SqlFilter.equalOnlyField(() => db.tbl.Codigo_Status)}
                               , {SqlFilter.equalOnlyField(() => db.tbl.Descricao_Status)}
                               , {SqlFilter.equalOnlyField(() => db.tbl.XML_Documento)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_Status), System.Data.SqlDbType.Int, dfe.Codigo_Status));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Descricao_Status), System.Data.SqlDbType.VarChar, dfe.Descricao_Status));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.XML_Documento), System.Data.SqlDbType.VarChar, dfe.XML_Documento));
            }

            db.updateField();
        }

        /// <summary>
        /// Strictly greater, so equal priority does not replace the stored record. For example,
        /// incoming priority 3 against stored 3 gives false and the stored row is kept.
        /// </summary>
        public static bool valPrioridade(Movimento_NFe nf, Movimento_NFe nfServer) =>
            nf.getNFe_Situacao_Prioridade > nfServer.getNFe_Situacao_Prioridade;

        #endregion save

        #region del

        /// <summary>
        /// Used by save to choose between insert and update.
        /// </summary>
        public static bool valNotExists(Guid ideMovimentoNfe)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ideMovimentoNfe),
                };
            return db.notExists();
        }

        /// <summary>
        /// True when the movement already has a row of the given model. Deleted rows are not
        /// excluded by this filter.
        /// </summary>
        public static bool valExists(Guid ideMovimento, int modeloNfe)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            db.where = $@"{SqlFilter.equalOnlyField(() => db.tbl.Movimento__Ide)} AND
                          {SqlFilter.equalOnlyField(() => db.tbl.Modelo)}";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, ideMovimento),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Modelo), System.Data.SqlDbType.Int, modeloNfe),
                };
            return db.exists();
        }

        /// <summary>
        /// Soft delete: sets Status to EXCLUIDO on every document row of the movement instead of
        /// removing rows. Read methods that filter Status out then skip these rows.
        /// </summary>
        public static void delByMovimento(Guid ideMovimento)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Movimento__Ide) ?? "";
            db.param = new List<SqlParameter>(){
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, ideMovimento),
            };
            db.updateField();
        }

        /// <summary>
        /// Goes through the shared repository and commits it right after the delete, so the removal
        /// is persisted inside this call.
        /// </summary>
        public static void delAll()
        {
            db.Delete("Movimento_NFe", $"Ide <> '{Guid.Empty}'");
            db.Commit();
        }

        #endregion

        #region get

        /// <summary>
        /// Lookup by primary identifier with no Status filter, so soft-deleted rows are returned
        /// too.
        /// </summary>
        public static Movimento_NFe get(Guid identificador)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>() { 
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, identificador), 
            };
            return db.get();
        }

        /// <summary>The branch's document of this model and series with this number (not deleted).</summary>
        public static Movimento_NFe getByNumero(int filial, int modelo, int serie, int numeroNota)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            // The Status condition excludes rows equal to Registro.Status.Apagado, the value bound
            // in the last parameter below.
            db.where = $@"{SqlFilter.equal(() => db.tbl.Filial)} AND {SqlFilter.equal(() => db.tbl.Modelo)} AND {SqlFilter.equal(() => db.tbl.Serie)} AND
                          {SqlFilter.equal(() => db.tbl.Numero_Nota)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), System.Data.SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Modelo), System.Data.SqlDbType.Int, modelo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Serie), System.Data.SqlDbType.Int, serie),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Numero_Nota), System.Data.SqlDbType.Int, numeroNota),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.get();
        }

        /// <summary>The branch's documents still waiting in a multi-NF batch (not authorized).</summary>
        public static List<Movimento_NFe> listPendenteMultiNf(int filial)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            // An empty authorization protocol is how a not-yet-authorized document is told apart
            // here.
            db.where = $@"{SqlFilter.equal(() => db.tbl.Filial)} AND {SqlFilter.equal(() => db.tbl.PendenteMultiNf)} AND {SqlFilter.equal(() => db.tbl.Protocolo_Autorizacao)}";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), System.Data.SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.PendenteMultiNf), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Protocolo_Autorizacao), System.Data.SqlDbType.VarChar, string.Empty),
            };
            return db.list();
        }

        /// <summary>
        /// Returns a single row even if the movement has several documents of different models.
        /// Which one comes back depends on db.get.
        /// </summary>
        public static Movimento_NFe getByMovimento(Guid ideMovimento)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            db.where = SqlFilter.equal(() => db.tbl.Movimento__Ide) ?? "";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, ideMovimento),
            };
            return db.get();
        }

        /// <summary>
        /// Reads only the authorization date column through a scalar query keyed by access key.
        /// </summary>
        public static DateTime getDataAutorizacaoByChaveAcesso(string chaveAcesso)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            db.field = SqlField.onlyField(() => db.tbl.Data_Autorizacao) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Chave_Acesso) ?? "";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Chave_Acesso), System.Data.SqlDbType.VarChar, chaveAcesso),
            };
            return db.execScalarDateTime();
        }
        #endregion

        #region list

        /// <summary>
        /// Counts rows whose Data_Alteracao lies in the bridge's current sync window. With
        /// returnNFe set, only rows carrying this login's TokenBridge are counted.
        /// </summary>
        public static int countMovimentoNFe(bool returnNFe = false)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            // The "IN" and "FN" suffixes name the lower and upper bound parameters of the between
            // filter. They must match the suffixes passed to SqlFilter.get below.
            db.where = $"({SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN")})";

            db.param = new() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };

            if (returnNFe)
            {
                db.where = $"{db.where} AND ({SqlFilter.equal(() => db.tbl.TokenBridge)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.TokenBridge), System.Data.SqlDbType.UniqueIdentifier, Login.get.TokenBridge));
            }

            return db.count();
        }

        /// <summary>
        /// Pages through rows changed inside the bridge sync window, ordered by Id so that
        /// successive SKIP/TAKE pages do not overlap.
        /// </summary>
        public static List<Movimento_NFe> listByBridge(bool returnNFe = false)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";

            db.param = new() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
                   };

            // With returnNFe set, the list is limited to rows saved from this machine's MAC
            // address and not pending multi-NF. This differs from the TokenBridge filter used by
            // countMovimentoNFe.
            if (returnNFe)
            {
                db.where = $@"{db.where} AND {SqlFilter.equal(() => db.tbl.Save_Machine_Mac)} AND 
                                    {SqlFilter.equal(() => db.tbl.PendenteMultiNf)}";

                // prms refers to the same list as db.param, so AddRange adds the parameters to the
                // query itself.
                List<SqlParameter> prms = db.param;
                prms.AddRange(new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Save_Machine_Mac), System.Data.SqlDbType.VarChar, Login.get.Machine_Mac),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.PendenteMultiNf), System.Data.SqlDbType.Bit, false),
                });
            }

            db.orderby = SqlField.onlyField(() => db.tbl.Id) ?? "";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Exports XML for the movements that listNFe_BySituacao returns. Without pagination,
        /// pageIndex stays 0, one batch is exported and that batch is returned. With pagination,
        /// pages 1, 2, … are exported until an empty page comes back, and the movements are not
        /// collected, so the returned list is empty.
        /// </summary>
        public static IEnumerable<Movimento> genXML(Filial selFilial, Movimento.TIPO_MOVIMENTO tipo, int status, DateTime datain, DateTime datafn, string strDestino, Movimento_NFe.MODELO modelo, Movimento_NFe.TIPO_DATA_RELATORIO tipoData, bool forBot = false, IntRangeVr numeroRange = null, int serie = -1, bool usesPagination = false)
        {
            var result = new List<Movimento>();
            var pageIndex = 0;

            while (true)
            {
                if (usesPagination)
                    pageIndex++;

                var movimentos = MovimentoBLL.listNFe_BySituacao(selFilial, tipo, status, datain, datafn, modelo, tipoData, false, numeroRange, serie, false, pageIndex);
                // For the bot, only authorized or cancelled documents are written. The emptiness
                // test below still uses the unfiltered page, so a page with no exportable items
                // does not stop the loop.
                var movimentosExportar = forBot ? movimentos.Where(i => i.Dados_NFe.isAutorizada() || i.Dados_NFe.isCancelada()) : movimentos;

                // The directory call runs once per page. It only creates the folder the first time
                // and returns the same path afterwards.
                exportXML(list: movimentosExportar, cam: createDirectoryExportXML(modelo, strDestino, forBot, datain));
                if (usesPagination)
                {
                    if (movimentos.isEmpty())
                        break;
                }
                else
                    return movimentos;
            }

            return result;
        }

        /// <summary>
        /// Writes one file per document into cam, which must end with a separator as
        /// createDirectoryExportXML guarantees. CF-e files get the "AD" prefix. Other models with
        /// unused numbers are routed to exportXMLInutilizado, and those with no XML are skipped. A
        /// CF-e is written even when its XML is empty.
        /// </summary>
        public static void exportXML(IEnumerable<Movimento> list, string cam)
        {
            foreach (Movimento mov in list)
            {
                string pre = string.Empty;
                string chaAcessCanc = string.Empty;
                string xml = string.Empty;

                xml = mov.Dados_NFe.getXML_Full;
                if (mov.Dados_NFe.isCfe())
                    pre = "AD";
                else
                {
                    if (mov.Dados_NFe.Inutilizada)
                    {
                        exportXMLInutilizado(mov, cam);
                        continue;
                    }
                    else if (xml.isEmpty()) { continue; }
                }

                // UTF8.GetBytes emits no byte-order mark, so the files contain the XML bytes only.
                // FileMode.Create overwrites an existing file of the same name.
                MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml));
                string arquivo = cam + pre + mov.getNomeXmlFileExport() + ".xml";
                using (FileStream f = new FileStream(arquivo, FileMode.Create, FileAccess.Write))
                {
                    byte[] bytes = new byte[ms.Length];
                    ms.Read(bytes, 0, (int)ms.Length);
                    f.Write(bytes, 0, bytes.Length);
                    ms.Close();
                }

                // Cancelled documents get a second file holding the cancellation XML, except for
                // NFS-e. The prefix is "ADC" for a CF-e and "Cancelamento_Digest_" otherwise, so
                // it never clashes with the main file name.
                if (mov.Dados_NFe.Cancelado && mov.Dados_NFe.isNotNfse())
                {
                    chaAcessCanc = "Cancelamento_Digest_";
                    if (mov.Dados_NFe.isCfe())
                        chaAcessCanc = "ADC";

                    xml = mov.Dados_NFe.getXML_Full_Canc;
                    ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml));
                    using (FileStream f = new FileStream(cam + chaAcessCanc + mov.getNomeXmlFileExport() + ".xml", FileMode.Create, FileAccess.Write))
                    {
                        byte[] bytes = new byte[ms.Length];
                        ms.Read(bytes, 0, (int)ms.Length);
                        f.Write(bytes, 0, bytes.Length);
                        ms.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the stored return XML for an unused number as Inut{Serie}.{Numero_Nota}.xml. For
        /// example, series 1 and number 120 give Inut1.120.xml. Nothing is written when the stored
        /// XML is empty.
        /// </summary>
        public static void exportXMLInutilizado(Movimento mov, string path)
        {
            if (mov.Dados_NFe.XML_Retorno_Inutilizada.isEmpty())
                return;

            MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(mov.Dados_NFe.XML_Retorno_Inutilizada));
            string arquivo = $"{path}Inut{mov.Dados_NFe.Serie}.{mov.Dados_NFe.Numero_Nota}.xml";
            using (FileStream f = new FileStream(arquivo, FileMode.Create, FileAccess.Write))
            {
                byte[] bytes = new byte[ms.Length];
                ms.Read(bytes, 0, (int)ms.Length);
                f.Write(bytes, 0, bytes.Length);
                ms.Close();
            }
        }

        /// <summary>
        /// An empty id list returns an empty list without querying. The ids are placed in the IN
        /// clause by inForGuid, and only the Status value goes in as a parameter.
        /// </summary>
        public static List<Movimento_NFe> listMovimentoNFeByIdes(List<Guid> idesMovimentoNFe)
        {
            if (idesMovimentoNFe.isEmpty())
                return new List<Movimento_NFe>();

            var db = new Movimento_NFeDAL();
            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Ide, idesMovimentoNFe)} AND 
                            {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()),
            };
            return db.list();
        }

        /// <summary>
        /// Appends a trailing backslash if missing, then the model enum name as a subfolder. For
        /// the bot, a year-month folder is added, with the month not zero-padded (month 3 gives
        /// "-3"). GetFullPath collapses the doubled backslash the interpolation produces. The
        /// folder is created if absent, and the returned path always ends with a separator.
        /// </summary>
        public static string createDirectoryExportXML(Movimento_NFe.MODELO modelo, string path, bool forBot, DateTime datain)
        {
            if (!path.EndsWith(@"\"))
                path += @"\";

            path += $"{modelo.ToString()}\\";
            if (forBot)
                path = Path.GetFullPath($@"{path}\{datain.Year}-{datain.Month}\");
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            return path;
        }

        #endregion list

        #region movimento

        /// <summary>
        /// Applies only to incoming (entrada) movements. If some movement is linked to this one by
        /// exchange and the movement passed in is not effective, sending is refused.
        /// </summary>
        public static void isValidNfeOnlyForEntrada(Movimento movimento)
        {
            if (movimento.isEntrada())
            {
                var movSaida = MovimentoBLL.getOnlyMovimentoByTrocaIde(movimento.Ide);
                if (movSaida.Ide.isNotEmpty() && movimento.isNotEfetivado())
                    throw new ExceptionFP("Não permitimos enviar DFe de movimento gerado de troca e com Saída não efetivada. Efetive a Saída antes!");
            }
        }

        /// <summary>
        /// Each document model must be allowed by the movement's Operacao. The NFe model needs both
        /// the CupomFiscal and the Nota flags, while CF-e and NFS-e each have their own flag. After
        /// that, the movement must not be reversed or deleted in the database.
        /// </summary>
        public static void isValidEmissao(Movimento movimento)
        {
            if (movimento.Dados_NFe.Modelo.Equals((int)Movimento_NFe.MODELO.NFe) && !movimento.Operacao.CupomFiscal)
                throw new ExceptionFP("Operação não permite a emissão de " + movimento.Dados_NFe.getModelo.toStringDescription());
            if (movimento.Dados_NFe.Modelo.Equals((int)Movimento_NFe.MODELO.NFe) && !movimento.Operacao.Nota)
                throw new ExceptionFP("Operação não permite a emissão de " + movimento.Dados_NFe.getModelo.toStringDescription());
            if (movimento.Dados_NFe.Modelo.Equals((int)Movimento_NFe.MODELO.CFe) && !movimento.Operacao.PermiteEmitirCfe)
                throw new ExceptionFP("Operação não permite a emissão de " + movimento.Dados_NFe.getModelo.toStringDescription());
            if (movimento.Dados_NFe.Modelo.Equals((int)Movimento_NFe.MODELO.NFSe) && !movimento.Operacao.PermiteEmitirNFSe)
                throw new ExceptionFP("Operação não permite a emissão de " + movimento.Dados_NFe.getModelo.toStringDescription());

            if (MovimentoBLL.isDesefetivadoOrApagadoDb(movimento.Ide))
                throw new ExceptionFP("Movimento desefetivado ou apagado!");

            if (movimento.isNFSe())
            {
                // The count check comes before First(), so the next line never runs on an empty
                // service list when the branch uses national NFS-e.
                if (movimento.Filial.isNfseNacional() && movimento.ServicosOnlyEntradaSaida.Count.isNotEquals(1))
                    throw new ExceptionFP("Movimento precisa de ter apenas um serviço para emissão de NFS-e nacional");
                if (movimento.Filial.isNfseNacional() && movimento.ServicosOnlyEntradaSaida.First().Produto.CodigoServico.isEmpty())
                    throw new ExceptionFP("Serviço sem código do serviço");
            }
        }

        /// <summary>
        /// Picks the first non-empty XML in this order: the passed-in final XML, then the
        /// authorization XML, then the raw document XML. It throws when all three are empty,
        /// otherwise copies the choice to the clipboard and returns it.
        /// </summary>
        public static string copiarXmlParaValidador(Movimento movimento, string xmlFinal)
        {
            string xmlFinalGerado = string.Empty;
            if (xmlFinal.isNotEmpty())
                xmlFinalGerado = xmlFinal;
            else if (movimento.Dados_NFe.XML_Autorizacao.isNotEmpty())
                xmlFinalGerado = movimento.Dados_NFe.XML_Autorizacao;
            else if (movimento.Dados_NFe.XML_Documento.isNotEmpty())
                xmlFinalGerado = movimento.Dados_NFe.XML_Documento;
            else
                throw new ExceptionFP("Não conseguimos nem gerar o XML, nada para copiar!");

            CommonBLL.enviarClipboard(xmlFinalGerado);

            return xmlFinalGerado;
        }

        /// <summary>
        /// The monthly NFS-e allowance is 100 per key counted by countRedes. For example, with 3
        /// keys the allowance is 300: 301 issued throws, 160 issued (over 150) returns a warning
        /// with the used percentage and the 140 left, and 150 or fewer returns an empty string.
        /// Zero keys throws before any comparison.
        /// </summary>
        public static string calcQuantNFSeMensal()
        {
            var quantMesEQuinhentos = KeysBLL.countRedes(Entity.Keys.TIPO.NFSE_N, 0) * 100;
            var totalNfseMensal = countNfseMensal();

            if (quantMesEQuinhentos.isZero())
                throw new ExceptionFP("Não encontramos serial de NFSe válido");
            if (totalNfseMensal > quantMesEQuinhentos)
                throw new ExceptionFP("O número de NFS-e mensais foi excedido para essa filial. Entre em contato com o comercial para solicitar um upgrade de licença. Lembre-se que depois não é possível voltar para o limite de emissão atual.");
            else if (totalNfseMensal > quantMesEQuinhentos / 2) //Aparecer alerta quando ultrapassar 50%
                return $"Você já atingiu +{totalNfseMensal.toDecimal().calcPercByValor(quantMesEQuinhentos, 2).ToString("n0")}% da sua franquia no mês, restam {quantMesEQuinhentos - totalNfseMensal} notas";
            else
                return string.Empty;
        }

        /// <summary>
        /// Counts NFS-e rows whose authorization date falls in the current calendar month and year.
        /// No branch or status filter is applied.
        /// </summary>
        public static int countNfseMensal()
        {
            var db = new Movimento_NFeDAL();
            // The month and year conditions use the same column, so the year parameter carries the
            // "year" suffix to keep the two parameter names distinct.
            db.where = $@"{SqlFilter.equal(() => db.tbl.Modelo)} AND
                          {SqlFilter.monthEqual(() => db.tbl.Data_Autorizacao)} AND
                          {SqlFilter.yearEqual(() => db.tbl.Data_Autorizacao, null, "year")}";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Modelo), System.Data.SqlDbType.Int, (int)Movimento_NFe.MODELO.NFSe),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Autorizacao), System.Data.SqlDbType.Int, DateTime.Now.Month),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Autorizacao, null, "year"), System.Data.SqlDbType.Int, DateTime.Now.Year),
            };
            return db.count();
        }

        /// <summary>
        /// Refuses contingency sending for CF-e, then applies the same reversed-or-deleted database
        /// check as isValidEmissao.
        /// </summary>
        public static void validEnviarNotaContingencia(Movimento movimento)
        {
            if (movimento.setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.CFe))
                throw new ExceptionFP("Não é possível emissão de CF-e-SAT em contingência.");
            if (MovimentoBLL.isDesefetivadoOrApagadoDb(movimento.Ide))
                throw new ExceptionFP("Movimento desefetivado ou apagado!");
        }

        /// <summary>
        /// Fetches the movement's document of the NFe model specifically, whereas getByMovimento
        /// takes no model.
        /// </summary>
        public static Movimento_NFe getMovimentoNFeModelo55ByIdeMovimento(Guid ide)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            db.where = $@"{SqlFilter.equal(() => db.tbl.Movimento__Ide)}
                            AND {SqlFilter.equal(() => db.tbl.Modelo)}";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Modelo), System.Data.SqlDbType.Int, (int)Movimento_NFe.MODELO.NFe),
            };
            return db.get();
        }

        #endregion

        #region Documentos fiscais

        /// <summary>
        /// Preenche campos para ser usado no aplicativo
        /// </summary>
        public static void fillDocFiscais(Movimento movimento, Movimento movFilho, Movimento movFilhoServico, DocumentosFiscaisParameter docFiscais)
        {
            // Each document type is filled independently. For each one, the parent movement's
            // document is used if it has an Ide, otherwise the child's, so movFilho and
            // movFilhoServico must be usable whenever the parent lacks that type.
            fillNfe(movimento, movFilho, docFiscais);
            fillNfce(movimento, movFilho, docFiscais);
            fillCfe(movimento, movFilho, docFiscais);
            fillNfs(movimento, movFilhoServico, docFiscais);
        }

        private static void fillNfe(Movimento movimento, Movimento movFilho, DocumentosFiscaisParameter docFiscais)
        {
            if (movimento.NFe.Ide.isEmpty())
            {
                docFiscais.NfeIde = movFilho.NFe_Identificador;
                docFiscais.NfeSituacao = movFilho.NFe.NFe_Situacao;
                docFiscais.NfeSerie = movFilho.NFe.Serie;
                docFiscais.NfeNumeroNota = movFilho.NFe.Numero_Nota;
                docFiscais.NfeGetSituacao = movFilho.NFe.getNFe_Situacao;
                docFiscais.NfeChaveAcesso = movFilho.NFe.Chave_Acesso;
                docFiscais.NfeProtocoloAutorizacao = movFilho.NFe.Protocolo_Autorizacao;
            }
            else
            {
                docFiscais.NfeIde = movimento.NFe_Identificador;
                docFiscais.NfeSituacao = movimento.NFe.NFe_Situacao;
                docFiscais.NfeSerie = movimento.NFe.Serie;
                docFiscais.NfeNumeroNota = movimento.NFe.Numero_Nota;
                docFiscais.NfeGetSituacao = movimento.NFe.getNFe_Situacao;
                docFiscais.NfeChaveAcesso = movimento.NFe.Chave_Acesso;
                docFiscais.NfeProtocoloAutorizacao = movimento.NFe.Protocolo_Autorizacao;
            }

            // The label color is set only when some identifier was found, so a movement without
            // this document keeps the brush it had.
            if (docFiscais.NfeIde.isNotEmpty())
                docFiscais.GradientBrushNfe = DocumentosFiscaisParameter.setColorLabel(docFiscais.GradientBrushNfe, docFiscais.NfeSituacao);
        }

        private static void fillNfce(Movimento movimento, Movimento movFilho, DocumentosFiscaisParameter docFiscais)
        {
            if (movimento.NFCe.Ide.isEmpty())
            {
                docFiscais.NfceIde = movFilho.NFCe_Identificador;
                docFiscais.NfceSituacao = movFilho.NFCe.NFe_Situacao;
                docFiscais.NfceSerie = movFilho.NFCe.Serie;
                docFiscais.NfceNumeroNota = movFilho.NFCe.Numero_Nota;
                docFiscais.NfceGetSituacao = movFilho.NFCe.getNFe_Situacao;
                docFiscais.NfceChaveAcesso = movFilho.NFCe.Chave_Acesso;
                docFiscais.NfceProtocoloAutorizacao = movFilho.NFCe.Protocolo_Autorizacao;
            }
            else
            {
                docFiscais.NfceIde = movimento.NFCe_Identificador;
                docFiscais.NfceSituacao = movimento.NFCe.NFe_Situacao;
                docFiscais.NfceSerie = movimento.NFCe.Serie;
                docFiscais.NfceNumeroNota = movimento.NFCe.Numero_Nota;
                docFiscais.NfceGetSituacao = movimento.NFCe.getNFe_Situacao;
                docFiscais.NfceChaveAcesso = movimento.NFCe.Chave_Acesso;
                docFiscais.NfceProtocoloAutorizacao = movimento.NFCe.Protocolo_Autorizacao;
            }

            if (docFiscais.NfceIde.isNotEmpty())
                docFiscais.GradientBrushNfce = DocumentosFiscaisParameter.setColorLabel(docFiscais.GradientBrushNfce, docFiscais.NfceSituacao);
        }

        private static void fillCfe(Movimento movimento, Movimento movFilho, DocumentosFiscaisParameter docFiscais)
        {
            if (movimento.CFe.Ide.isEmpty())
            {
                docFiscais.CfeIde = movFilho.CFeIdentificador;
                docFiscais.CfeSituacao = movFilho.CFe.NFe_Situacao;
                docFiscais.CfeSerie = movFilho.CFe.Serie;
                docFiscais.CfeNumeroNota = movFilho.CFe.Numero_Nota;
                docFiscais.CfeGetSituacao = movFilho.CFe.getNFe_Situacao;
                docFiscais.CfeChaveAcesso = movFilho.CFe.Chave_Acesso;
                docFiscais.CfeProtocoloAutorizacao = movFilho.CFe.Protocolo_Autorizacao;
                docFiscais.CfeChaveAcessoCancelamento = movFilho.CFe.ChaveAcessoCancelamento;
                docFiscais.CfeNumeroNotaCancelamento = movFilho.CFe.NumeroCupomCancelamento;
            }
            else
            {
                docFiscais.CfeIde = movimento.CFeIdentificador;
                docFiscais.CfeSituacao = movimento.CFe.NFe_Situacao;
                docFiscais.CfeSerie = movimento.CFe.Serie;
                docFiscais.CfeNumeroNota = movimento.CFe.Numero_Nota;
                docFiscais.CfeGetSituacao = movimento.CFe.getNFe_Situacao;
                docFiscais.CfeChaveAcesso = movimento.CFe.Chave_Acesso;
                docFiscais.CfeProtocoloAutorizacao = movimento.CFe.Protocolo_Autorizacao;
                docFiscais.CfeChaveAcessoCancelamento = movimento.CFe.ChaveAcessoCancelamento;
                docFiscais.CfeNumeroNotaCancelamento = movimento.CFe.NumeroCupomCancelamento;
            }

            if (docFiscais.CfeIde.isNotEmpty())
                docFiscais.GradientBrushCfe = DocumentosFiscaisParameter.setColorLabel(docFiscais.GradientBrushCfe, docFiscais.CfeSituacao);
        }

        /// <summary>
        /// Unlike the other three, the NFS-e summary copies no series, access key or protocol, and
        /// takes the child from movFilhoServico.
        /// </summary>
        private static void fillNfs(Movimento movimento, Movimento movFilhoServico, DocumentosFiscaisParameter docFiscais)
        {
            if (movimento.NFSe.Ide.isEmpty())
            {
                docFiscais.NfseIde = movFilhoServico.NFSeIdentificador;
                docFiscais.NfseSituacao = movFilhoServico.NFSe.NFe_Situacao;
                docFiscais.NfseNumeroNota = movFilhoServico.NFSe.Numero_Nota;
                docFiscais.NfseGetSituacao = movFilhoServico.NFSe.getNFe_Situacao;
            }
            else
            {
                docFiscais.NfseIde = movimento.NFSeIdentificador;
                docFiscais.NfseSituacao = movimento.NFSe.NFe_Situacao;
                docFiscais.NfseNumeroNota = movimento.NFSe.Numero_Nota;
                docFiscais.NfseGetSituacao = movimento.NFSe.getNFe_Situacao;
            }

            if (docFiscais.NfseIde.isNotEmpty())
                docFiscais.GradientBrushNfse = DocumentosFiscaisParameter.setColorLabel(docFiscais.GradientBrushNfse, docFiscais.NfseSituacao);
        }

        /// <summary>
        /// Stamps the print time only the first time, so reprints keep the original date. The
        /// update touches that single column.
        /// </summary>
        public static void setImpressaoData(Movimento_NFe dados_NFe)
        {
            if (dados_NFe.isNotImpresso())
            {
                dados_NFe.ImpressoData = System.DateTime.Now;
                updateDadosImpressao(dados_NFe);
            }
        }

        /// <summary>
        /// Partial update of ImpressoData for one Ide, leaving every other column as it is.
        /// </summary>
        internal static void updateDadosImpressao(Movimento_NFe movimentoNfe)
        {
            var db = new Movimento_NFeDAL();
            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.ImpressoData)}";
            db.where = $@"{SqlFilter.equalOnlyField(() => db.tbl.Ide)}";
            db.param = new List<SqlParameter>(){
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ImpressoData), System.Data.SqlDbType.DateTime, movimentoNfe.ImpressoData),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, movimentoNfe.Ide),
            };
            db.updateField();
        }

        #endregion

        #region Contabilista

        /// <summary>
        /// An empty Ide is ignored. Data_Alteracao is refreshed to now, which places the row in any
        /// later bridge sync window that countMovimentoNFe and listByBridge filter on.
        /// </summary>
        internal static void updateExportado(Guid movimentoNfe__Ide, int novoStatusEnvio)
        {
            if (movimentoNfe__Ide.isEmpty())
                return;

            var db = new Movimento_NFeDAL();
            db.field = $@"{SqlFilter.appendEqualOnlyField(() => db.tbl.Exportada)}, " +
                       $@"{SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao)}";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            db.param = new() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Exportada), System.Data.SqlDbType.Int, novoStatusEnvio),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, movimentoNfe__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), System.Data.SqlDbType.DateTime,  System.DateTime.Now),
            };
            db.updateField();
        }

        /// <summary>
        /// Blanks DadoIntegracao on every document of the branch whose chosen date lies in the
        /// period, bounds inclusive. The type selects the movement date, the document's emission
        /// date or its authorization date. Any other value adds no date condition, so the whole
        /// branch is cleared.
        /// </summary>
        public static void zerarDfeExportada(int filial, DateRangeVr periodo, int tipoDataRelatorio)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            // The movement record must be attached before the join and the Filial__Codigo filter
            // can refer to its alias and columns.
            db.tbl.movimentoDR = new MovimentoDR();

            db.field = SqlFilter.equalOnlyField(() => db.tbl.DadoIntegracao);
            db.join =
                SqlJoin.join(
                    SqlJoin.TIPO_JOIN.INNER,
                    db.tbl.movimentoDR.TABLE_ALIAS,
                    () => db.tbl.Movimento__Ide,
                    () => db.tbl.movimentoDR.Ide,
                    db.tbl.TABLE_ALIAS);

            // The empty-string parameter added next feeds the SET clause built in field, not this
            // filter.
            db.where = SqlFilter.equal(() => db.tbl.movimentoDR.Filial__Codigo) ?? "";
            db.param.Add(
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DadoIntegracao), System.Data.SqlDbType.VarChar, string.Empty)
            );
            db.param.Add(
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.movimentoDR.Filial__Codigo), System.Data.SqlDbType.Int, filial)
            );

            if (tipoDataRelatorio.Equals(Movimento_NFe.TIPO_DATA_RELATORIO.EMISSAO_MOVIMENTO.toInt()))
            {
                db.where += $" AND {SqlFilter.greaterEqualOnlyField(() => db.tbl.movimentoDR.Data, "IN")} AND {SqlFilter.lessEqualOnlyField(() => db.tbl.movimentoDR.Data, "FN")}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.movimentoDR.Data, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.movimentoDR.Data, "FN"), System.Data.SqlDbType.DateTime, periodo.EndDate));

                db.updateFieldFromJoin();
            }
            else
            {
                if (tipoDataRelatorio.Equals(Movimento_NFe.TIPO_DATA_RELATORIO.EMISSAO_DFE.toInt()))
                {
                    db.where += $" AND {SqlFilter.greaterEqualOnlyField(() => db.tbl.Data_Emissao, "IN")} AND {SqlFilter.lessEqualOnlyField(() => db.tbl.Data_Emissao, "FN")}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Emissao, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Emissao, "FN"), System.Data.SqlDbType.DateTime, periodo.EndDate));
                }
                else if (tipoDataRelatorio.Equals(Movimento_NFe.TIPO_DATA_RELATORIO.AUTORIZACAO_DFE.toInt()))
                {
                    db.where += $" AND {SqlFilter.greaterEqualOnlyField(() => db.tbl.Data_Autorizacao, "IN")} AND {SqlFilter.lessEqualOnlyField(() => db.tbl.Data_Autorizacao, "FN")}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Autorizacao, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Autorizacao, "FN"), System.Data.SqlDbType.DateTime, periodo.EndDate));
                }

                db.updateFieldFromJoin();
            } 
        }

        /// <summary>
        /// Stores the integration identifier and refreshes Data_Alteracao, but only on a row that
        /// is not soft-deleted.
        /// </summary>
        public static void updateIdIntegracao(Guid movimentoNfe__Ide, string idIntegracao)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.DadoIntegracao)}, {SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao)}";
            db.where = $@"{SqlFilter.equalOnlyField(() => db.tbl.Ide)} AND {SqlFilter.notEqualOnlyField(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>(){
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DadoIntegracao), System.Data.SqlDbType.VarChar, idIntegracao),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, movimentoNfe__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()),
            };
            db.updateField();
        }

        #endregion

        #region Bot

        /// <summary>
        /// Lists documents of the branch with a non-empty DadoIntegracao, not deleted, authorized
        /// within the period, 100 per page. Page is 1-based: page 1 skips 0 rows and page 3 skips
        /// 200. Ordering by Ide keeps pages stable between calls.
        /// </summary>
        public static List<MovimentoNfeForIntegracaoViewModel> listPendente(int filial, DateRangeVr periodo, int page)
        {
            Movimento_NFeDAL db = new Movimento_NFeDAL();
            db.tbl.movimentoDR = new DAL.DataRecords.MovimentoDR();
            // Only Ide, DadoIntegracao and Chave_Acesso are selected, and buildIndexPendente and
            // fillPendente map those columns into the view model.
            db.select = $"{SqlField.get(() => db.tbl.Ide)}, {SqlField.get(() => db.tbl.DadoIntegracao)}, {SqlField.get(() => db.tbl.Chave_Acesso)}";
            db.join = SqlJoin.join(
                SqlJoin.TIPO_JOIN.LEFT,
                db.tbl.movimentoDR.TABLE_ALIAS,
                () => db.tbl.Movimento__Ide,
                () => db.tbl.movimentoDR.Ide,
                db.tbl.TABLE_ALIAS);
            db.where = $"{SqlFilter.notEqual(() => db.tbl.DadoIntegracao)} AND " +
                       $"{SqlFilter.equal(() => db.tbl.movimentoDR.Filial__Codigo)} AND " +
                       $"{SqlFilter.notEqual(() => db.tbl.Status)} AND " +
                       $"{SqlFilter.greaterEqualOnlyField(() => db.tbl.Data_Autorizacao, "IN")} AND " +
                       $"{SqlFilter.lessEqualOnlyField(() => db.tbl.Data_Autorizacao, "FN")}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DadoIntegracao), System.Data.SqlDbType.VarChar, string.Empty));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.movimentoDR.Filial__Codigo), System.Data.SqlDbType.Int, filial));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Autorizacao, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Autorizacao, "FN"), System.Data.SqlDbType.DateTime, periodo.EndDate));
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Ide);
            db.skip = 100 * (page - 1);
            db.take = 100;
            return db.listJoinOrderByPagination<MovimentoNfeForIntegracaoViewModel>(db.tbl.buildIndexPendente, db.tbl.fillPendente);
        }

        #endregion
    }
}
