using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View.BotXmlViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Xml;
using Util;
using Util.Collections;
using Util.Enumerators;
using Util.Exceptions;
using static Entity.Configs.ManifestoDestinatarioConfig;
using Util.Extensions;
using System.Linq;
using static Entity.Filial;
using static Entity.Movimento_NFe;
using System.IO;
using DevExpress.Xpf.Core;
using BLL.Configs;
using BLL.NFe.XML;
using BLL.NFe.SOAP;
using static Entity.NFe_WebService;
using System.Security.Cryptography.X509Certificates;

namespace BLL
{
    public class ManifestoDestinatarioBLL
    {
        #region operações

        public static void isValid(ManifestoDestinatario obj)
        {
            if (!obj.ChaveAcesso.Length.Equals(44))
                throw new ExceptionFP("Chave de acesso da nota inválida.");
        }

        public static void isValidDelete(Guid pk)
        {
        }

        public static bool valNotExists(ManifestoDestinatario obj)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };

            return db.notExists();
        }

        public static void save(ManifestoDestinatario obj)
        {
            isValid(obj);

            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            obj.Ide = obj.Ide.genGuidIfEmpty();

            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();

            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);

            foreach (ManifestoDestinatarioEvento item in obj.Eventos)
                ManifestoDestinatarioEventoBLL.save(item);
        }

        public static void saveTransaction(ManifestoDestinatario obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                save(obj);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void saveByBridge(ManifestoDestinatario obj)
        {
            try
            {
                Connection.Instance.changeToBridge();
                ManifestoDestinatario local = getByChaveAcesso(obj.ChaveAcesso, obj.Filial__Codigo);

                if (local.Ide.isEmpty() || obj.Ide.Equals(local.Ide))
                {
                    save(obj);
                }
                else
                {
                    Connection.Instance.changeToLocal();
                    DbHelper.instance.BeginTransaction();
                    updateIde(obj.Ide, local.Ide);
                    ManifestoDestinatarioEventoBLL.updateManifestoIde(obj.Ide, local.Ide);
                    DbHelper.instance.Commit();
                }

            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void del(Guid pk)
        {
            try
            {
                isValidDelete(pk);

                DbHelper.instance.BeginTransaction();

                if (!Login.get.BridgeOn)
                {
                    ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
                    db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Ide)})";

                    db.param = new List<SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk)
                    };

                    db.del();
                }
                else
                {
                    ManifestoDestinatario obj = get(pk);
                    obj.Status = (int)Registro.Status.Deletado;

                    save(obj);
                }

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void delAll()
        {
            new ManifestoDestinatarioDAL().delAll();
        }

        public static void updateIde(Guid ideAntiga, Guid ideNova)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();

            db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.Ide)}";
            db.where = $"{SqlFilter.equalOnlyField(() => db.tbl.Ide, "old")}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideNova),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, "old"), SqlDbType.UniqueIdentifier, ideAntiga)
            };

            db.updateField();
        }

        public static void updateStatusManifesto(string chave, int filial__Codigo, Movimento_NFe_Evento.TIPO_EVENTO status)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();

            int situacao = 0;
            if (status.Equals(Movimento_NFe_Evento.TIPO_EVENTO.Ciencia)) situacao = (int)ManifestoDestinatario.SITUACAO_MANIFESTO.Ciencia;
            else if (status.Equals(Movimento_NFe_Evento.TIPO_EVENTO.ConfirmacaoOperacao)) situacao = (int)ManifestoDestinatario.SITUACAO_MANIFESTO.Confirmado;
            else if (status.Equals(Movimento_NFe_Evento.TIPO_EVENTO.Desconhecimento)) situacao = (int)ManifestoDestinatario.SITUACAO_MANIFESTO.Desconhecido;
            else if (status.Equals(Movimento_NFe_Evento.TIPO_EVENTO.OperacaoNaoRealizada)) {
                situacao = (int)ManifestoDestinatario.SITUACAO_MANIFESTO.OperacaoNaoRealizada;
                db.where = $"{SqlFilter.equalOnlyField(() => db.tbl.SituacaoManifesto, "OldSit")} AND ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SituacaoManifesto, "OldSit"), SqlDbType.Int, 0));
            }
            db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.SituacaoManifesto)},\r\n" +
                       $"                          {SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)}";
            db.where += $"{SqlFilter.equalOnlyField(() => db.tbl.ChaveAcesso)} AND \r\n" +
                        $"                           {SqlFilter.equalOnlyField(() => db.tbl.Filial__Codigo)}";

            db.param.AddRange(new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SituacaoManifesto), SqlDbType.Int, situacao),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ChaveAcesso), SqlDbType.VarChar, chave),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial__Codigo),
            });

            db.updateField();
        }

        public static void updateDocumentoXml(Guid ideManifesto, string xml, string chaveAcesso)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();

            db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.XmlDocumento)},\r\n" +
                       $"                          {SqlFilter.equalOnlyField(() => db.tbl.ChaveAcesso)},\r\n" +
                       $"                          {SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)}";
            db.where = $"{db.where}{SqlFilter.equalOnlyField(() => db.tbl.Ide)}";

            db.param.AddRange(new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.XmlDocumento), SqlDbType.VarChar, xml),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ChaveAcesso), SqlDbType.VarChar, chaveAcesso),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideManifesto)
            });

            db.updateField();
        }

        #endregion

        #region gets

        public static int countManifestoDestinatario()
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
            db.where = $"{SqlFilter.greaterEqual(() => db.tbl.DataAlteracao)}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            return db.count();
        }

        public static int countManifestoXmlForIntegracaoNaoSincronizados(Filial filial, DateRangeVr periodo, int tipoDataRelatorio)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
            db.where = $"{SqlFilter.notEqual(() => db.tbl.Status)} AND\r\n" +
                       $"                          {SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND \r\n" +
                       $"                          {SqlFilter.notEqual(() => db.tbl.XmlDocumento)}";

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.Deletado));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial.Codigo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.XmlDocumento), SqlDbType.VarChar, string.Empty));

            if (tipoDataRelatorio.Equals((int)TIPO_DATA_RELATORIO.DATA_EMISSAO))
            {
                db.where = $"{db.where} AND " +
                              $"{SqlFilter.greaterEqualOnlyField(() => db.tbl.DataEmissao, "IN")} AND " +
                              $"{SqlFilter.lessEqualOnlyField(() => db.tbl.DataEmissao, "FN")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataEmissao, aliasParameter: "IN"), SqlDbType.DateTime, periodo.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataEmissao, aliasParameter: "FN"), SqlDbType.DateTime, periodo.EndDate));
            }
            else
            {

                db.where = $"{db.where} AND " +
                              $"{SqlFilter.greaterEqualOnlyField(() => db.tbl.DataAutorizacao, "IN")} AND " +
                              $"{SqlFilter.lessEqualOnlyField(() => db.tbl.DataAutorizacao, "FN")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAutorizacao, aliasParameter: "IN"), SqlDbType.DateTime, periodo.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAutorizacao, aliasParameter: "FN"), SqlDbType.DateTime, periodo.EndDate));
            }

            return db.count();
        }

        public static ManifestoDestinatario get(Guid pk)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
            db.where = $"{SqlFilter.equal(() => db.tbl.Ide)} AND \r\n" +
                       $"                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.Deletado)
            };

            return db.get();
        }

        public static ManifestoDestinatario getByChaveAcesso(string chaveAcesso, int filial__Codigo)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
            db.where = $"{SqlFilter.equal(() => db.tbl.ChaveAcesso)} AND \r\n" +
                       $"                          {SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND\r\n" +
                       $"                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ChaveAcesso), SqlDbType.VarChar, chaveAcesso),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.Deletado)
            };

            return db.get();
        }

        public static List<ManifestoDestinatario> list(int filialCodigo, int skip = 0, int take = 0, string orderby = "",
            DateRangeVr Data = null, string nomeEmitente = "", string chaveNfe = "", List<int> situacaoNfe = null, List<int> situacaoManifesto = null, bool? geradoEntrada = null, string numeroNota = "", bool entradaEfetiva = false)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
            db.where = $"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND \r\n" +
                       $"                          {SqlFilter.notEqual(() => db.tbl.Status)} AND \r\n" +
                       $"                          {SqlFunction.substring(() => db.tbl.ChaveAcesso, 21, 2)} = {(int)Movimento_NFe.MODELO.NFe} AND\r\n" +
                       $"                         ({SqlFilter.equal(() => db.tbl.XmlDocumento)} OR \r\n" +
                       $"                          {SqlFilter.like(() => db.tbl.XmlDocumento, aliasParameter: "DestCNPJ")} OR \r\n" +
                       $"                          {SqlFilter.like(() => db.tbl.XmlDocumento, aliasParameter: "DestCPF")})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filialCodigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.Deletado),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.XmlDocumento), SqlDbType.VarChar, string.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.XmlDocumento, aliasParameter: "DestCNPJ"), SqlDbType.VarChar, $"%<dest><CNPJ>{Login.get.Filial.getFormatCNPJ(false)}</CNPJ>%"),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.XmlDocumento, aliasParameter: "DestCPF"), SqlDbType.VarChar, $"%<dest><CPF>{Login.get.Filial.getFormatCNPJ(false)}</CPF>%")
            };

            if (Data == null) Data = new DateRangeVr();

            if (Data.StartDate.isNotDefaultDate() && Data.EndDate.Date.isNotDefaultDate())
            {
                db.where = $"{db.where} AND {SqlFilter.between(() => db.tbl.DataEmissao, null, "IN", "FN")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataEmissao, aliasParameter: "IN"), SqlDbType.DateTime, Data.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataEmissao, aliasParameter: "FN"), SqlDbType.DateTime, Data.EndDate));
            }
            else if (Data.StartDate.isNotDefaultDate())
            {
                db.where = $"{db.where} AND {SqlFilter.greaterEqual(() => db.tbl.DataEmissao)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataEmissao), SqlDbType.DateTime, Data.StartDate));
            }
            else if (Data.EndDate.Date.isNotDefaultDate())
            {
                db.where = $"{db.where} AND {SqlFilter.lessEqual(() => db.tbl.DataEmissao)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataEmissao), SqlDbType.DateTime, Data.EndDate));
            }

            if (nomeEmitente.isNotEmpty())
            {
                db.where = $"{db.where} AND {SqlFilter.like(() => db.tbl.Nome)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, $"%{nomeEmitente}%"));
            }

            if (chaveNfe.isNotEmpty())
            {
                db.where = $"{db.where} AND {SqlFilter.like(() => db.tbl.ChaveAcesso)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ChaveAcesso), SqlDbType.VarChar, $"%{chaveNfe}%"));
            }

            if (numeroNota.isNotEmpty())
            {
                db.where = $"{db.where} AND TRY_CAST({SqlFunction.substring(() => db.tbl.ChaveAcesso, 26, 9)} AS BIGINT) LIKE {SqlFilter.get(() => db.tbl.ChaveAcesso, "NumeroNota")}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ChaveAcesso, "NumeroNota"), SqlDbType.VarChar, $"%{numeroNota}%"));
            }

            if (situacaoNfe.isNotEmpty())
            {
                db.where = $"{db.where} AND {SqlFilter.inForInt(() => db.tbl.Situacao, situacaoNfe)}";
            }

            if (situacaoManifesto.isNotEmpty())
            {
                db.where = $"{db.where} AND {SqlFilter.inForInt(() => db.tbl.SituacaoManifesto, situacaoManifesto)}";
            }

            if (geradoEntrada != null)
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.GeradoEntrada)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.GeradoEntrada), SqlDbType.Bit, geradoEntrada));
            }

            db.orderby = orderby.isEmpty() ? SqlOrderBy.descending(() => db.tbl.DataEmissao) : orderby;
            db.skip = skip;
            db.take = take;

            List<ManifestoDestinatario> listManifestos = db.listOrderByPagination();

            if (entradaEfetiva)
            {
                foreach (ManifestoDestinatario m in listManifestos)
                {
                    m.Movimento = MovimentoBLL.getMovimentoByNotaEntradaChaveAcesso(m.ChaveAcesso);
                }
            }


            return listManifestos;
        }

        public static string getCustomOrderByNameOnlyField(string field)
        {
            ManifestoDestinatario obj = new ManifestoDestinatario();

            if (field.Equals(Tool.GETNAME(() => obj.getNumeroNfe)))
            {
                return $" SUBSTRING({nameof(obj.ChaveAcesso)},26,9) ";
            }
            else if (field.Equals(Tool.GETNAME(() => obj.getSituacaoNFe)))
            {
                return $"{nameof(obj.Situacao)}";
            }
            else if (field.Equals(Tool.GETNAME(() => obj.getSituacaoManifesto)))
            {
                return $"{nameof(obj.SituacaoManifesto)}";
            }
            else
                return field;
        }

        public static List<ManifestoDestinatario> listAutorizadosSemXml(int filialCodigo)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();

            List<int> notIn = new List<int>() { (int)ManifestoDestinatario.SITUACAO_MANIFESTO.NaoConhecido, (int)ManifestoDestinatario.SITUACAO_MANIFESTO.Cancelado };

            db.where = $"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND \r\n" +
                       $"                          {SqlFilter.equal(() => db.tbl.Situacao)} AND\r\n" +
                       $"                          {SqlFilter.notInForInt(() => db.tbl.SituacaoManifesto, notIn)} AND\r\n" +
                       $"                          {SqlFilter.equal(() => db.tbl.XmlDocumento)} AND\r\n" +
                       $"                          {SqlFilter.notEqual(() => db.tbl.Status)}";


            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filialCodigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.Int, (int)ManifestoDestinatario.SITUACAO_NFE.Autorizado),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.XmlDocumento), SqlDbType.VarChar, string.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.Deletado)
            };

            List<ManifestoDestinatario> listManifestoDestinatario = db.list();

            return listManifestoDestinatario;
        }

        public static List<ManifestoDestinatario> listXmlPeriodo(int filialCodigo, DateRangeVr periodo)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();

            db.where = $"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND \r\n" +
                       $"                          {SqlFilter.notEqual(() => db.tbl.Status)} AND\r\n" +
                       $"                          {SqlFilter.notEqual(() => db.tbl.XmlDocumento)} AND\r\n" +
                       $"                          {SqlFilter.betweenOnlyDate(() => db.tbl.DataAutorizacao, null, "IN", "FN")} ";


            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filialCodigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.Deletado),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.XmlDocumento), SqlDbType.VarChar, string.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAutorizacao, aliasParameter: "IN"), SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAutorizacao, aliasParameter: "FN"), SqlDbType.DateTime, periodo.EndDate)
            };
            List<ManifestoDestinatario> listManifestoDestinatario = db.list();

            return listManifestoDestinatario;
        }

        public static List<ManifestoDestinatario> listByBridge()
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
            db.where = $"({SqlFilter.greaterEqual(() => db.tbl.DataAlteracao)})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id);
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;

            return db.listOrderByPagination();
        }

        public static void listNFs(Filial filial, int ultimoNsu)
        {
            int maxNsu;
            var listManifestoDocumentoNsu = new List<ManifestoDocumentoNsu>();

            do
            {
                if (DXSplashScreen.IsActive) DXSplashScreen.SetState($"Importando documentos. NSU inicial: {ultimoNsu}");
                else insertLog($"Importando documentos. NSU inicial: {ultimoNsu}", filial);

                string xml = NFeBLL.getXmlDownloadNfe(filial, ultimoNsu);
                listManifestoDocumentoNsu.AddRange(NFeBLL.nfeDownloadDocumentosXML(filial, xml, out ultimoNsu, out maxNsu));

            } while (ultimoNsu != maxNsu);

            filial.NfeUltimoNsu = ultimoNsu;
            FilialBLL.upLastNsu(filial);

            if (listManifestoDocumentoNsu.Any())
            {
                genManifesto(filial, listManifestoDocumentoNsu);
                ManifestoDestinatarioEventoBLL.genManifestoEvento(filial, listManifestoDocumentoNsu);
            }

            if (DXSplashScreen.IsActive) DXSplashScreen.SetState($"Finalizando processo de importação...");
            else insertLog("Finalizando processo de importação dos manifestos...", filial);
        }

        public static List<ManifestoDestinatario> listManifestoDestinatarioByIdes(List<string> chavesManifestoDestinatario)
        {
            if (chavesManifestoDestinatario.isEmpty()) return new List<ManifestoDestinatario>();

            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
            db.where = $"{SqlFilter.inForString(() => db.tbl.ChaveAcesso, chavesManifestoDestinatario)} AND \r\n" +
                       $"                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.Deletado)
            };

            return db.list();
        }

        #region private static gets

        private static void genManifesto(Filial filial, List<ManifestoDocumentoNsu> documentos)
        {
            XmlDocument doc = new XmlDocument { PreserveWhitespace = false };

            if (DXSplashScreen.IsActive) DXSplashScreen.SetState($"Processando notas...");

            foreach (var documento in documentos.OrderBy(i => i.Nsu))
            {
                doc.LoadXml(documento.Documento);

                ManifestoDestinatario manifestoDestinatario = getByChaveAcesso(doc.GetElementsByTagName("chNFe").toString(), filial.Codigo);

                if (doc.DocumentElement.Name.Equals("resNFe"))
                {
                    manifestoDestinatario.Filial__Codigo = filial.Codigo;
                    manifestoDestinatario.TipoAmbiente = filial.getNFe_Ambiente(MODELO.NFe);
                    manifestoDestinatario.Nsu = documento.Nsu;
                    manifestoDestinatario.ChaveAcesso = doc.GetElementsByTagName("chNFe").toString();
                    manifestoDestinatario.Cnpj = doc.GetElementsByTagName("CNPJ").toString().isNotEmpty() ? doc.GetElementsByTagName("CNPJ").toString() : doc.GetElementsByTagName("CPF").toString();
                    manifestoDestinatario.Nome = doc.GetElementsByTagName("xNome").toString();
                    manifestoDestinatario.Inscricao = doc.GetElementsByTagName("IE").toString();
                    manifestoDestinatario.DataEmissao = doc.GetElementsByTagName("dhEmi").toDateTime();
                    manifestoDestinatario.TipoOperacao = doc.GetElementsByTagName("tpNF").toInt();
                    manifestoDestinatario.ValorNf = doc.GetElementsByTagName("vNF").toDecimal();
                    manifestoDestinatario.DigestValue = doc.GetElementsByTagName("digVal").toString();
                    manifestoDestinatario.DataAutorizacao = doc.GetElementsByTagName("dhRecbto").toDateTime();
                    manifestoDestinatario.Situacao = doc.GetElementsByTagName("cSitNFe").toInt();
                    manifestoDestinatario.XmlAutorizacao = documento.Documento;
                    manifestoDestinatario.DataAlteracao = DateTime.Now;

                    save(manifestoDestinatario);
                }
                else if (doc.DocumentElement.Name.Equals("nfeProc"))
                {
                    manifestoDestinatario.Filial__Codigo = filial.Codigo;
                    manifestoDestinatario.TipoAmbiente = filial.getNFe_Ambiente(MODELO.NFe);
                    manifestoDestinatario.Nsu = documento.Nsu;
                    manifestoDestinatario.ChaveAcesso = doc.GetElementsByTagName("chNFe").toString();
                    XmlElement emitNode = (XmlElement)doc.GetElementsByTagName("emit")[0];
                    manifestoDestinatario.Cnpj = emitNode.GetElementsByTagName("CNPJ").toString().isNotEmpty() ? emitNode.GetElementsByTagName("CNPJ").toString() : emitNode.GetElementsByTagName("CPF").toString();
                    manifestoDestinatario.Nome = emitNode.GetElementsByTagName("xNome").toString();
                    manifestoDestinatario.Inscricao = emitNode.GetElementsByTagName("IE").toString();
                    manifestoDestinatario.DataEmissao = doc.GetElementsByTagName("dhEmi").toDateTime();
                    manifestoDestinatario.TipoOperacao = doc.GetElementsByTagName("tpNF").toInt();
                    manifestoDestinatario.ValorNf = doc.GetElementsByTagName("vNF").toDecimal();
                    manifestoDestinatario.DigestValue = doc.GetElementsByTagName("digVal").toString();
                    manifestoDestinatario.DataAutorizacao = doc.GetElementsByTagName("dhRecbto").toDateTime();
                    manifestoDestinatario.XmlDocumento = documento.Documento;
                    if (manifestoDestinatario.SituacaoManifesto.Equals((int)ManifestoDestinatario.SITUACAO_MANIFESTO.NaoConhecido))
                        manifestoDestinatario.SituacaoManifesto = (int)ManifestoDestinatario.SITUACAO_MANIFESTO.OperacaoNaoRealizada;
                    manifestoDestinatario.DataAlteracao = DateTime.Now;
                    save(manifestoDestinatario);
                }
                else if (doc.DocumentElement.Name.Equals("procEventoNFe"))
                {
                    if (doc.GetElementsByTagName("chNFe").toString().Contains(filial.getFormatCNPJ(false)))
                        continue;

                    manifestoDestinatario.Filial__Codigo = filial.Codigo;
                    manifestoDestinatario.TipoAmbiente = filial.getNFe_Ambiente(MODELO.NFe);
                    manifestoDestinatario.Nsu = documento.Nsu;
                    manifestoDestinatario.ChaveAcesso = doc.GetElementsByTagName("chNFe").toString();
                    manifestoDestinatario.DataAlteracao = DateTime.Now;

                    string tipo_evento = doc.GetElementsByTagName("tpEvento").toString();

                    if (doc.GetElementsByTagName("tpEvento").toString().Equals(Movimento_NFe_Evento.TIPO_EVENTO.Cancelamento.toStringDescription()))
                    {
                        manifestoDestinatario.DataCancelamento = doc.GetElementsByTagName("dhEvento").toDateTime();
                        manifestoDestinatario.XmlCancelamento = documento.Documento;
                        manifestoDestinatario.Situacao = (int)ManifestoDestinatario.SITUACAO_NFE.Cancelado;
                        manifestoDestinatario.SituacaoManifesto = (int)ManifestoDestinatario.SITUACAO_MANIFESTO.OperacaoNaoRealizada;
                    }
                    else if (doc.GetElementsByTagName("tpEvento").toString().Equals(Movimento_NFe_Evento.TIPO_EVENTO.Ciencia.toStringDescription())) manifestoDestinatario.SituacaoManifesto = (int)ManifestoDestinatario.SITUACAO_MANIFESTO.Ciencia;
                    else if (doc.GetElementsByTagName("tpEvento").toString().Equals(Movimento_NFe_Evento.TIPO_EVENTO.OperacaoNaoRealizada.toStringDescription())) manifestoDestinatario.SituacaoManifesto = (int)ManifestoDestinatario.SITUACAO_MANIFESTO.OperacaoNaoRealizada;
                    else if (doc.GetElementsByTagName("tpEvento").toString().Equals(Movimento_NFe_Evento.TIPO_EVENTO.ConfirmacaoOperacao.toStringDescription())) manifestoDestinatario.SituacaoManifesto = (int)ManifestoDestinatario.SITUACAO_MANIFESTO.Confirmado;
                    else if (doc.GetElementsByTagName("tpEvento").toString().Equals(Movimento_NFe_Evento.TIPO_EVENTO.Desconhecimento.toStringDescription())) manifestoDestinatario.SituacaoManifesto = (int)ManifestoDestinatario.SITUACAO_MANIFESTO.Desconhecido;
                    else if (tipo_evento.Equals(Movimento_NFe_Evento.TIPO_EVENTO.CienciaEmitido.toStringDescription())) manifestoDestinatario.SituacaoManifesto = (int)ManifestoDestinatario.SITUACAO_MANIFESTO.CienciaEmitido;

                    save(manifestoDestinatario);
                }
            }
        }

        #endregion

        #endregion

        #region send

        public static void sendManifestoDestinatario(Filial filial, string chave, Movimento_NFe_Evento.TIPO_EVENTO tipoServico,
                                                     string nomeServico, Movimento mov = null, bool forDownload = false)
        {
            try
            {
                validManifesto(chave);
                string xmlEnvioEvento = NfEventoBLL.getXMLEvento(filial, MODELO.NFe, "91", tipoServico.toStringDescription(), nomeServico, chave);
                string xmlAssinatura = NfEventoBLL.AssinarXML(filial, xmlEnvioEvento, new Movimento(), false);

                X509Certificate2 certificate = filial.getCertificado();

                Servico_ID servico = Servico_ID.RecepcaoEvento;

                var webService = NfeWebServiceBLL.get(filial.UF, filial.NFe_Ambiente, servico);
                string url = webService.URL;

                if (url.isEmpty())
                    url = NfeWebServiceBLL.getDefaultRecepcaoEventoNacional(filial.NFe_Ambiente);

                string xmlResposta = string.Empty;
                string soapEnvio = string.Empty;

                soapEnvio = SoapEventoBLL.soapXmlEventoWS(MODELO.NFe, xmlAssinatura);
                xmlResposta = NfBLL.RequestWebService(filial, url, soapEnvio, certificate);

                XmlDocument docResposta = new XmlDocument { PreserveWhitespace = false };
                docResposta.LoadXml(xmlResposta);

                if (docResposta.GetElementsByTagName("cStat").Count.isZero()) throw new ExceptionFP("Erro ao recuperar dados, não foi encontrado Tag de Status no XML de retorno!");

                int cStat = Int32.Parse(docResposta.GetElementsByTagName("cStat").Item(0).InnerText);
                string xMotivo = docResposta.GetElementsByTagName("xMotivo").Item(0).InnerText;

                if (docResposta.GetElementsByTagName("cStat").Count != 1 && cStat == 128) {
                    cStat = Int32.Parse(docResposta.GetElementsByTagName("cStat").Item(1).InnerText);
                    xMotivo = docResposta.GetElementsByTagName("xMotivo").Item(1).InnerText;
                }
                else throw new ExceptionFP($"{cStat} - {xMotivo}");

                if (cStat == 573)
                    updateStatusManifesto(chave, filial.Codigo, tipoServico);

                List<int> cStats = new List<int> { 573, 650, 655 };

                if (!cStat.Equals(135) && !(forDownload && cStats.Contains(cStat)))
                    throw new ExceptionFP($"{cStat} - {xMotivo}");

                if (cStat.Equals(135)) // se cStat = 135 - Evento registrado e vinculado.
                {
                    Movimento_NFe_Evento objMovimento_NFe_Evento = new Movimento_NFe_Evento();
                    objMovimento_NFe_Evento.Ide = Guid.NewGuid();
                    objMovimento_NFe_Evento.Data = DateTime.Now;

                    objMovimento_NFe_Evento.Movimento__Ide = (mov == null ? Guid.Empty : mov.Ide);
                    objMovimento_NFe_Evento.Chave_Acesso = docResposta.GetElementsByTagName("chNFe").Item(0).InnerText;
                    objMovimento_NFe_Evento.Lote = docResposta.GetElementsByTagName("idLote").Item(0).InnerText;
                    objMovimento_NFe_Evento.Ambiente = Int32.Parse(docResposta.GetElementsByTagName("tpAmb").Item(0).InnerText);
                    objMovimento_NFe_Evento.Tipo_Evento = docResposta.GetElementsByTagName("tpEvento").Item(0).InnerText;
                    objMovimento_NFe_Evento.Nome_Evento = docResposta.GetElementsByTagName("xEvento").Item(0).InnerText;
                    objMovimento_NFe_Evento.Num_Seq_Evento = Int32.Parse(docResposta.GetElementsByTagName("nSeqEvento").Item(0).InnerText);
                    objMovimento_NFe_Evento.Data_Evento = docResposta.GetElementsByTagName("dhRegEvento").Item(0).InnerText;
                    objMovimento_NFe_Evento.Protocolo = docResposta.GetElementsByTagName("nProt").Item(0).InnerText;
                    objMovimento_NFe_Evento.XML_Envio = soapEnvio;
                    objMovimento_NFe_Evento.XML_Resposta = xmlResposta;

                    MovimentoNfeEventoBLL.save(objMovimento_NFe_Evento);

                    updateStatusManifesto(chave, filial.Codigo, tipoServico);
                }

                CommonVr.setSplashScreenState("Aguardando validação da Ciência de Comunicação com o AN...");

                if (forDownload)
                    Thread.Sleep(4000);
            }
            catch (Exception exc)
            {
                if (exc.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");

                throw;
            }
        }

        private static void validManifesto(string chave)
        {
            if (!chave.Length.Equals(44))
                throw new ExceptionFP("Chave de acesso da nota inválida.");
        }
        #endregion

        #region export xml

        public static void genXML(Filial selFilial, DateRangeVr periodo, string strDestino)
        {
            List<ManifestoDestinatario> manifestoDestinatario = listXmlPeriodo(selFilial.Codigo, periodo);
            exportXML(manifestoDestinatario, createDirectoryExportXML(strDestino));
        }
        public static string createDirectoryExportXML(string path)
        {
            if (!path.EndsWith(@"\"))
            {
                path += @"\";
            }
            path += @"NFeRecebida\";

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }
        public static void exportXML(List<ManifestoDestinatario> listManisfestos, string cam)
        {
            foreach (var manisfesto in listManisfestos)
            {
                MemoryStream m = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(manisfesto.XmlDocumento));
                using (var fileStream = new FileStream(cam + manisfesto.ChaveAcesso + ".xml", FileMode.Create, FileAccess.Write))
                {
                    byte[] bytes = new byte[m.Length];
                    m.Read(bytes, 0, (int)m.Length);
                    fileStream.Write(bytes, 0, bytes.Length);
                    m.Close();
                }
            }
        }
        #endregion

        public static void updateGeradoEntrada(List<Guid> listGuid, bool geradoEntrada)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
            db.where = $"{SqlFilter.equalOnlyField(() => db.tbl.GeradoEntrada, "oldvalue")} AND \r\n" +
                       $"                          {SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, listGuid)}";

            db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.GeradoEntrada)},\r\n" +
                  $"                          {SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)}";
            db.param.AddRange(new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.GeradoEntrada), SqlDbType.Bit, geradoEntrada),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.GeradoEntrada, "oldvalue"), SqlDbType.Bit, !geradoEntrada)
            });

            db.updateField();
        }

        public static void runSyncMDe(BackgroundWorker workerMDe, Bridge_Config configBridge)
        {
            List<ManifestoDestinatarioConfig> mde = ManifestoDestinatarioConfigBLL.getUltimaCydaro();
            Connection.Instance.changeToLocal();
            step = 0;
            worker = workerMDe;
            isValidRunMdDe();

            List<Filial> listFilial = FilialBLL.listAll().Where(i => i.NFe_Cert_Serie.isNotEmpty()).ToList();

            foreach (Filial filial in listFilial)
            {
                ManifestoDestinatarioConfig cfg = mde.FirstOrDefault(i => i.Filial.Equals(filial.Codigo));
                if (cfg == null) cfg = new ManifestoDestinatarioConfig() { Filial = filial.Codigo };

                if ((DateTime.Now - cfg.UltimaConsulta).TotalMinutes < 60)
                {
                    continue;
                }

                try
                {
                    insertLog("Retornando últimos manifestos...", filial);
                    int ultimoNsu = FilialBLL.lastNSU(filial.Codigo);
                    listNFs(filial, ultimoNsu);
                }
                catch (Exception exc)
                {
                    insertLog(exc.getCompleteExceptionMessage(), filial, true);
                }
                finally
                {
                    cfg.UltimaConsulta = DateTime.Now;
                    ManifestoDestinatarioConfigBLL.save(cfg);
                }
            }

            foreach (Filial filial in listFilial)
            {
                insertLog("Enviando ciência das operações dos manifestos", filial);
                List<ManifestoDestinatario> listManisfestos = list(filial.Codigo, 0, 0, "", null, "", "", null, new List<int>() { 0 });

                foreach (ManifestoDestinatario m in listManisfestos)
                {
                    try
                    {
                        if ((DateTime.Now - m.DataAutorizacao).Days < 10)
                            sendManifestoDestinatario(filial, m.ChaveAcesso, Movimento_NFe_Evento.TIPO_EVENTO.OperacaoNaoRealizada, Movimento_NFe_Evento.NOME_EVENTO.ConfirmacaoOperacao.toStringDescription(),
                                forDownload: true);
                        else if ((DateTime.Now - m.DataAutorizacao).Days < 90)
                            sendManifestoDestinatario(filial, m.ChaveAcesso, Movimento_NFe_Evento.TIPO_EVENTO.Ciencia, Movimento_NFe_Evento.NOME_EVENTO.Ciencia.toStringDescription(),
                                forDownload: true);
                        else
                        {
                            m.SituacaoManifesto = (int)ManifestoDestinatario.SITUACAO_MANIFESTO.Cancelado;
                            save(m);
                        }
                    }
                    catch (Exception exc)
                    {
                        insertLog(exc.getCompleteExceptionMessage(), filial, true);
                    }
                }
            }

            foreach (Filial filial in listFilial)
            {
                try
                {
                    insertLog("Efetuando o download dos arquivos XML", filial);
                    List<ManifestoDestinatario> xmlsManisfestoFalta = listAutorizadosSemXml(filial.Codigo);

                    foreach (ManifestoDestinatario nf in xmlsManisfestoFalta)
                    {
                        try
                        {
                            string xmlCte = NFeBLL.getXmlDownloadNfe(filial, nf.ChaveAcesso);

                            nf.XmlDocumento = NFeBLL.nfeDownloadXML(filial, nf.ChaveAcesso, xmlCte);
                        }
                        catch (Exception exc)
                        {
                            insertLog(exc.getCompleteExceptionMessage(), filial, true);
                        }
                    }
                }
                catch (Exception exc)
                {
                    insertLog(exc.getCompleteExceptionMessage(), filial, true);
                }
            }

            Bridge_ConfigBLL.saveLastSyncMDe();
        }

        public static void insertLog(string log, Filial filial, bool error = false)
        {
            if (error)
            {
                logHistory += $"Erro: {log}{Environment.NewLine}";
                errorHistory += $"Erro: {log}{Environment.NewLine}";
                LogBLL.save(TipoPermissionEnumerator.Acessar, log, Tela.TelaErroMDe, false);
            }
            else
                logHistory += $"{++step} - Filial: {filial.Codigo} - {log}{Environment.NewLine}";

            worker.ReportProgress(10);
        }

        public static string logHistory = string.Empty;

        public static string errorHistory = string.Empty;

        public static int step = 0;

        public static BackgroundWorker worker = new BackgroundWorker();

        public static void isValidRunMdDe()
        {
            if (!Login.get.Bridge.isMDe) throw new ExceptionFP($"A cydaro do manifesto do destinatário está desativada.");
            if (DateTime.Now < Login.get.Bridge.MDeLastSync.AddMinutes(Login.get.Bridge.IntervaloAtualizacaoMDe)) throw new ExceptionFP($"Período entre cydaros inferior ao configurado. A cydaro será executada após o intervalo.");
            Bridge_ConfigBLL.validMDe(Login.get.Bridge);
        }

        public static List<ManifestoDestinatarioXmlViewModel> listManifestoXmlForIntegracao(Filial filial, DateRangeVr periodo,
            int tipoDataRelatorio, int page)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
            db.select = $"{SqlField.get(() => db.tbl.Ide)},\r\n" +
                        $"                           {SqlField.get(() => db.tbl.DataEmissao)},\r\n" +
                        $"                           {SqlField.get(() => db.tbl.ChaveAcesso)},\r\n" +
                        $"                           {SqlField.get(() => db.tbl.XmlDocumento)},\r\n" +
                        $"                           {SqlField.get(() => db.tbl.XmlAutorizacao)},\r\n" +
                        $"                           {SqlField.get(() => db.tbl.XmlCancelamento)},\r\n" +
                        $"                           {SqlField.get(() => db.tbl.DadoIntegracao)},\r\n" +
                        $"                           {SqlField.get(() => db.tbl.DataAutorizacao)}";

            db.where = $"{SqlFilter.notEqual(() => db.tbl.Status)} AND\r\n" +
                       $"                          {SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND \r\n" +
                       $"                          {SqlFilter.notEqual(() => db.tbl.XmlDocumento)}";

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.Deletado));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial.Codigo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.XmlDocumento), SqlDbType.VarChar, string.Empty));

            if (tipoDataRelatorio.Equals((int)TIPO_DATA_RELATORIO.DATA_EMISSAO))
            {
                db.where = $"{db.where} AND " +
                              $"{SqlFilter.greaterEqualOnlyField(() => db.tbl.DataEmissao, "IN")} AND " +
                              $"{SqlFilter.lessEqualOnlyField(() => db.tbl.DataEmissao, "FN")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataEmissao, aliasParameter: "IN"), SqlDbType.DateTime, periodo.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataEmissao, aliasParameter: "FN"), SqlDbType.DateTime, periodo.EndDate));
            }
            else
            {

                db.where = $"{db.where} AND " +
                              $"{SqlFilter.greaterEqualOnlyField(() => db.tbl.DataAutorizacao, "IN")} AND " +
                              $"{SqlFilter.lessEqualOnlyField(() => db.tbl.DataAutorizacao, "FN")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAutorizacao, aliasParameter: "IN"), SqlDbType.DateTime, periodo.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAutorizacao, aliasParameter: "FN"), SqlDbType.DateTime, periodo.EndDate));
            }

            db.skip = 100 * (page - 1);
            db.take = 100;
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Ide);

            return db.listOrderByPagination(db.tbl.buildIndexForBotXml, db.tbl.fillForBotXml);
        }
        internal static void updateIdIntegracao(Guid manifestoDestinatario__Ide, string dadoIntegracao)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
            db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.DadoIntegracao)}" +
                $", {SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)}";
            db.where = $"{SqlFilter.equalOnlyField(() => db.tbl.Ide)} AND {SqlFilter.notEqualOnlyField(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DadoIntegracao), SqlDbType.VarChar, dadoIntegracao),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, manifestoDestinatario__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.Deletado)

            };

            db.updateField();
        }

        public static List<MovimentoNfeForIntegracaoViewModel> listPendente(int filial, DateRangeVr periodo, int page)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
            db.select = $"{SqlField.get(() => db.tbl.Ide)}, {SqlField.get(() => db.tbl.DadoIntegracao)}";
            db.where = $"{SqlFilter.notEqual(() => db.tbl.DadoIntegracao)} AND " +
                $"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND " +
                $"{SqlFilter.notEqual(() => db.tbl.Status)} AND " +
                $"{SqlFilter.greaterEqualOnlyField(() => db.tbl.DataAutorizacao, "IN")} AND " +
                $"{SqlFilter.lessEqualOnlyField(() => db.tbl.DataAutorizacao, "FN")}";

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DadoIntegracao), SqlDbType.VarChar, string.Empty));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.Deletado));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAutorizacao, aliasParameter: "IN"), SqlDbType.DateTime, periodo.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAutorizacao, aliasParameter: "FN"), SqlDbType.DateTime, periodo.EndDate));


            db.orderby = SqlField.onlyField(() => db.tbl.Ide);
            db.skip = 100 * (page - 1);
            db.take = 100;
            return db.listOrderByPagination(db.tbl.buildIndexPendente, db.tbl.fillPendente);
        }

        public static void zerarDfeExportada(int filial, DateRangeVr periodo, int tipoDataRelatorio)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.DadoIntegracao);
            db.where = $"{SqlFilter.equalOnlyField(() => db.tbl.Filial__Codigo)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DadoIntegracao), SqlDbType.VarChar, string.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial)
            };
            if (tipoDataRelatorio.Equals((int)TIPO_DATA_RELATORIO.DATA_EMISSAO))
            {
                db.where = $"{db.where} AND " +
                              $"{SqlFilter.greaterEqualOnlyField(() => db.tbl.DataEmissao, "IN")} AND " +
                              $"{SqlFilter.lessEqualOnlyField(() => db.tbl.DataEmissao, "FN")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataEmissao, aliasParameter: "IN"), SqlDbType.DateTime, periodo.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataEmissao, aliasParameter: "FN"), SqlDbType.DateTime, periodo.EndDate));
            }
            else
            {

                db.where = $"{db.where} AND " +
                              $"{SqlFilter.greaterEqualOnlyField(() => db.tbl.DataAutorizacao, "IN")} AND " +
                              $"{SqlFilter.lessEqualOnlyField(() => db.tbl.DataAutorizacao, "FN")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAutorizacao, aliasParameter: "IN"), SqlDbType.DateTime, periodo.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAutorizacao, aliasParameter: "FN"), SqlDbType.DateTime, periodo.EndDate));
            }

            db.updateField();
        }
        internal static Guid getIdeFromChaveAcesso(ManifestoDestinatario manifestoDestinatario)
        {
            ManifestoDestinatarioDAL db = new ManifestoDestinatarioDAL();
            db.field = $"{SqlField.get(() => db.tbl.Ide)}";
            db.where = $"{SqlFilter.equal(() => db.tbl.ChaveAcesso)} AND \r\n" +
                       $"                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ChaveAcesso), SqlDbType.VarChar, manifestoDestinatario.ChaveAcesso),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.Deletado)
            };

            return db.execScalarGuid();
        }
    }
}
