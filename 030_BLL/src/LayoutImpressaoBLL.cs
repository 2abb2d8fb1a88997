using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Print layouts (tickets, NFC-e, CF-e, receivables, kitchen, raffle) with their fields, and
    /// their export to and import from a layout file.
    /// </summary>
    public class LayoutImpressaoBLL
    {
        public const string EXTENSAO = ".etx";

        public static void isValid(LayoutImpressao obj)
        {
            if (obj.Nome.isEmpty())
                throw new ExceptionFP("Nome é obrigatório.");

            foreach (var field in obj.FieldsOnlyAtivo())
                field.isValidItem();
        }

        public static bool valNotExists(LayoutImpressao obj)
        {
            var db = new LayoutImpressaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        /// <summary>
        /// The layout row only, without its fields.
        /// </summary>
        public static void saveOnlyLayoutImpressao(LayoutImpressao obj)
        {
            var db = new LayoutImpressaoDAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        public static void saveTransaction(LayoutImpressao obj)
        {
            try
            {
                obj.Ide = obj.Ide.genGuidIfEmpty();
                // The window adds its page settings as fields without an Ide; each field gets its
                // own before the fields are checked.
                obj.Fields.ForEach(i => i.Ide = i.Ide.genGuidIfEmpty());
                isValid(obj);

                DbHelper.instance.BeginTransaction();

                saveOnlyLayoutImpressao(obj);
                foreach (var field in obj.Fields)
                {
                    field.LayoutImpressao__Ide = obj.Ide;
                    LayoutImpressaoFieldBLL.save(field);
                }

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The layout with its active fields.
        /// </summary>
        public static LayoutImpressao get(Guid ide)
        {
            var db = new LayoutImpressaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            var layout = db.get();
            if (layout.Ide.isNotEmpty())
                layout.Fields = LayoutImpressaoFieldBLL.listByLayoutImpressao__Ide(layout.Ide);
            return layout;
        }

        public static LayoutImpressao getByNome(string nome)
        {
            var db = new LayoutImpressaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Nome) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, nome),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.get();
        }

        public static byte[] getImgCabecalho(Guid ide) => get(ide).FotoCabecalho ?? new byte[0];

        public static byte[] getImgRodape(Guid ide) => get(ide).FotoRodape ?? new byte[0];

        /// <summary>
        /// Every layout of every kind, by name (the settings' layout search).
        /// </summary>
        public static List<LayoutImpressao> list()
        {
            var db = new LayoutImpressaoDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()) };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Nome);
            return db.listOrderBy();
        }

        public static List<LayoutImpressao> listByTipo(LayoutImpressao.TIPO tipo)
        {
            var db = new LayoutImpressaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Tipo) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.Int, tipo.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Nome);
            return db.listOrderBy();
        }

        /// <summary>
        /// The layouts a ticket of that kind can be printed with: raffle, kitchen, NFC-e, CF-e and
        /// receivables kinds by their layout type, service orders by the ticket layouts marked for
        /// them, every other kind by the plain ticket layouts.
        /// </summary>
        public static List<LayoutImpressao> listTicket(LayoutImpressao.TIPO_IMPRESSAO_TICKET tipoImpressao)
        {
            switch (tipoImpressao)
            {
                case LayoutImpressao.TIPO_IMPRESSAO_TICKET.Sorteio: return listByTipo(LayoutImpressao.TIPO.Sorteio);
                case LayoutImpressao.TIPO_IMPRESSAO_TICKET.COZINHA:
                case LayoutImpressao.TIPO_IMPRESSAO_TICKET.COZINHA_CANCELAMENTO: return listByTipo(LayoutImpressao.TIPO.COZINHA);
                case LayoutImpressao.TIPO_IMPRESSAO_TICKET.NFCE: return listByTipo(LayoutImpressao.TIPO.NFCE);
                case LayoutImpressao.TIPO_IMPRESSAO_TICKET.CFE: return listByTipo(LayoutImpressao.TIPO.CFE);
                case LayoutImpressao.TIPO_IMPRESSAO_TICKET.Recebiveis: return listByTipo(LayoutImpressao.TIPO.RECEBIVEIS);
                case LayoutImpressao.TIPO_IMPRESSAO_TICKET.ORDEM_SERVICO: return listByTipo(LayoutImpressao.TIPO.TICKET).Where(i => i.TicketOS).ToList();
                default: return listByTipo(LayoutImpressao.TIPO.TICKET);
            }
        }

        /// <summary>
        /// Writes the layout and its active fields to the layout file (name.etx) in the program's
        /// folder.
        /// </summary>
        public static void export(LayoutImpressao obj)
        {
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Grave o layout antes de exportar.");

            var exportado = get(obj.Ide);
            exportado.Fields = exportado.FieldsOnlyAtivo();
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, obj.Nome + EXTENSAO), JsonConvert.SerializeObject(exportado));
        }

        /// <summary>
        /// Loads a layout file into obj: its settings, images and fields (as new fields of obj,
        /// ahead of its own ones, marked deleted, so the window's page settings read the file's);
        /// obj keeps its own Ide and name. Nothing is saved.
        /// </summary>
        public static void import(LayoutImpressao obj, string fileName)
        {
            if (!File.Exists(fileName))
                throw new ExceptionFP("Arquivo não existe.");

            var importado = JsonConvert.DeserializeObject<LayoutImpressao>(File.ReadAllText(fileName));

            obj.Ide = obj.Ide.genGuidIfEmpty();
            obj.TicketOS = importado.TicketOS;
            obj.OrdenacaoItens = importado.OrdenacaoItens;
            obj.FotoCabecalho = importado.FotoCabecalho;
            obj.FotoRodape = importado.FotoRodape;
            obj.Tipo = importado.Tipo;
            obj.Impressora = importado.Impressora;
            obj.Vias = importado.Vias;

            obj.Fields.ForEach(i => i.Status = Registro.Status.Apagado.toInt());
            foreach (var field in importado.Fields)
            {
                field.Ide = Guid.NewGuid();
                field.LayoutImpressao__Ide = obj.Ide;
                field.Status = Registro.Status.Ativo.toInt();
            }
            obj.Fields.InsertRange(0, importado.Fields);
        }
    }
}
