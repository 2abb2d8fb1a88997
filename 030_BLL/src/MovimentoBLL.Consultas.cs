/*
 * Looks up Movimento records by branch and sequence, by id, by Ide, by entry-note access key or by
 * transfer. Each method builds a MovimentoDAL (or a MovimentoDR for the transfer lookup) and sets
 * a where string from SqlFilter helpers. It then adds one SqlParameter per placeholder, named with
 * SqlFilter.get on the same column lambda so that names and placeholders match. The outgoing and
 * incoming lookups start from createDalForMovimentoComplete and pass the joined result to fill.
 * The others run get, execScalarInt or a specialised join directly. Most of the filters exclude
 * rows whose Status is Anulado.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entity;
using System.Windows;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using DAL.DataRecords;
using Util;
using Util.Enumerators;
using System.Transactions;
using DAL;
using BLL;
using Newtonsoft.Json;
using Util.Extensions;
using DALCore.Databases;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.ServiceProcess;
using System.Data.EntityClient;
using System.Dynamic;
using Entity;
using ApiImendes;
using System.Windows.Forms;
using ApiStock;
using DALCore;
using ApiCcmPedido;
using ApiMercos;
using System.Net.Http;
using System.Security.Cryptography;
using ApiNuvemShop;
using ApiWs;
using System.Diagnostics.Tracing;
using DFe;
using System.Xml.Serialization;
using Muxx.Lib;
using ApiScanntech;

#region NFe
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using Util.Extensions;
using Muxx.Lib;
using System.IO.Compression;
using System.Web.UI.WebControls;
#endregion






using System.Data;
namespace BLL
{
    public partial class MovimentoBLL
    {

        /// <summary>
        /// Finds an outgoing movement by branch code and sequence number, skipping annulled
        /// records; all four conditions must hold, so a matching sequence in another branch is not
        /// returned.
        /// </summary>
        public static Entity.Movimento getSaida(int filial, int sequencia)
        {
            Entity.Movimento obj = new Entity.Movimento();

            DAL.MovimentoDAL db = createDalForMovimentoComplete();

            db.@where = @"(" + SqlFilter.equal<int>(() => db.tbl.Filial__Codigo) + @") AND
                          (" + SqlFilter.equal<int>(() => db.tbl.Sequencia) + @") AND 
                          (" + SqlFilter.equal<int>(() => db.tbl.Tipo) + @") AND 
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + @")";

            // Appends to the list already held by db.param instead of assigning a new list as the
            // plain-DAL queries below do, so parameters set up by createDalForMovimentoComplete
            // stay alongside these four.
            var parms = db.param;
            var parms2 = new List<SqlParameter>();
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial));
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Sequencia), SqlDbType.Int, sequencia));
            // Tipo is bound as VarChar holding the enum's description text, whereas
            // getLastByTransferencia__Ide binds the enum cast to char; the two forms must each
            // match what is stored in the column.
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()));
            // Bound to the value used by the notEqual on Status above, so rows with Status Anulado
            // are left out.
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Anulado.toInt()));


            parms.AddRange(parms2);

            obj = fill(db.getJoin());

            return obj;
        }

        /// <summary>
        /// Same filter as getSaida but keyed on the record Id instead of Sequencia; the branch is
        /// still required, so an id belonging to another branch finds nothing.
        /// </summary>
        public static Entity.Movimento getSaidaById(int id, int filial)
        {
            Entity.Movimento obj = new Entity.Movimento();

            DAL.MovimentoDAL db = createDalForMovimentoComplete();

            db.@where = SqlFilter.equal<int>(() => db.tbl.Id) + @" AND 
                          " + SqlFilter.equal<int>(() => db.tbl.Tipo) + @" AND 
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status) + @" AND
                          " + SqlFilter.equal<int>(() => db.tbl.Filial__Codigo);

            var parms = db.param;
            var parms2 = new List<SqlParameter>();
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Id), SqlDbType.Int, id));
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()));
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Anulado.toInt()));
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial));


            parms.AddRange(parms2);

            obj = fill(db.getJoin());

            return obj;
        }

        /// <summary>
        /// Mirror of getSaida for incoming movements: only the Tipo value differs, set to ENTRADA's
        /// description.
        /// </summary>
        public static Entity.Movimento getEntrada(int filial, int sequencia)
        {
            Entity.Movimento obj = new Entity.Movimento();

            DAL.MovimentoDAL db = createDalForMovimentoComplete();

            db.@where = @"(" + SqlFilter.equal<int>(() => db.tbl.Filial__Codigo) + @") AND
                          (" + SqlFilter.equal<int>(() => db.tbl.Sequencia) + @") AND 
                          (" + SqlFilter.equal<int>(() => db.tbl.Tipo) + @") AND 
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + @")";

            var parms = db.param;
            var parms2 = new List<SqlParameter>();
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial));
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Sequencia), SqlDbType.Int, sequencia));
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()));
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Anulado.toInt()));

            parms.AddRange(parms2);

            obj = fill(db.getJoin());

            return obj;
        }

        /// <summary>
        /// Filters by Ide alone, with no Status, Tipo or branch condition, so annulled movements
        /// are returned too; it uses a plain DAL and get, without the join that fill consumes.
        /// </summary>
        public static Entity.Movimento getOnlyMovimentoMesmoApagado(Guid ideMovimento)
        {
            DAL.MovimentoDAL db = new DAL.MovimentoDAL();

            db.where = @"(" + SqlFilter.equal<int>(() => db.tbl.Ide) + @")";

            var parms2 = new List<SqlParameter>();
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideMovimento));
            db.param = parms2;

            return db.get();
        }

        /// <summary>
        /// Consulta que busca na tabela de movimentos com base na chave de acesso da nota de entrada. 
        /// </summary>
        public static Entity.Movimento getMovimentoByNotaEntradaChaveAcesso(string chaveAcesso)
        {
            DAL.MovimentoDAL db = new DAL.MovimentoDAL();

            // Four conditions: the access key matches, Desefetivado is not true, Efetivado is true
            // and Status is not Anulado, so only effective, non-reversed and non-annulled
            // movements match.
            db.where = SqlFilter.equal<int>(() => db.tbl.Nota_Entrada_Chave_Acesso) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Desefetivado) + @" AND
                          " + SqlFilter.equal<int>(() => db.tbl.Efetivado) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);

            var parms2 = new List<SqlParameter>();
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Nota_Entrada_Chave_Acesso), SqlDbType.VarChar, chaveAcesso));
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Desefetivado), SqlDbType.Bit, true));
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Efetivado), SqlDbType.Bit, true));
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Anulado.toInt()));
            db.param = parms2;

            return db.get();
        }

        /// <summary>
        /// Returns only the numeric Id for a given Ide by limiting the select list to that one
        /// column and reading it with execScalarInt.
        /// </summary>
        public static int getIdMovimento(Guid ideMovimento)
        {
            DAL.MovimentoDAL db = new DAL.MovimentoDAL();

            // The ?? "" turns a null from the field or filter helper into an empty string before
            // it is assigned.
            db.field = SqlField.onlyField<int>(() => db.tbl.Id) ?? "";
            db.where = SqlFilter.equal<int>(() => db.tbl.Ide) ?? "";

            var parms2 = new List<SqlParameter>();
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideMovimento));
            db.param = parms2;

            return db.execScalarInt();
        }

        /// <summary>
        /// Loads a movement for stock counting together with the employee who opened it and the one
        /// who made it effective.
        /// </summary>
        public static Entity.Movimento getMovimentoByContagemEstoque(Guid ideMovimento)
        {
            DAL.MovimentoDAL db = new DAL.MovimentoDAL();

            // The "EfetivadoPor" and "AbertoPor" prefixes on the joined field lists must match the
            // alias arguments of the two joins below, or the joined columns would not line up with
            // their tables.
            db.select = db.tbl.allFields() + @",
                           " + db.tbl.Funcionario_Efetivacao_EstoqueDR.allFields("EfetivadoPor") + @",
                           " + db.tbl.VendedorDR.allFields("AbertoPor");

            // Both joins are LEFT, so the movement is still returned when the seller or the
            // effecting employee reference is empty.
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.VendedorDR.TABLE_ALIAS, () => db.tbl.Vendedor__Ide, () => db.tbl.VendedorDR.Ide, db.tbl.TABLE_ALIAS, null, "AbertoPor") + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Funcionario_Efetivacao_EstoqueDR.TABLE_ALIAS, () => db.tbl.Efetivado_Por__Ide, () => db.tbl.Funcionario_Efetivacao_EstoqueDR.Ide, "", null, "EfetivadoPor") + @"
                        ";

            db.where = @"(" + SqlFilter.equal<int>(() => db.tbl.Ide) + @")";
            var parms2 = new List<SqlParameter>();
            parms2.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideMovimento));
            db.param = parms2;

            var mov = db.getJoinContagemEstoque();

            // The branch is read through a separate FilialBLL call keyed on Filial__Codigo rather
            // than through the join.
            mov.Filial = FilialBLL.get(mov.Filial__Codigo);
            // Operacao is replaced by a new object whose only set property is Estoque = true, so
            // the returned movement is marked as a stock operation.
            mov.Operacao = new Operacao { Estoque = true };

            return mov;
        }

        /// <summary>
        /// Reads the full movement with get and passes it on to loadProdutosToGourmet.
        /// </summary>
        public static Entity.Movimento getMovimentoLightToGourmet(Guid ide, bool carregarItens = true)
        {

            Entity.Movimento obj = get(ide);

            // Set before the call so the flag is already on the object that loadProdutosToGourmet
            // receives.
            obj.Items_Carregados = carregarItens;

            return loadProdutosToGourmet(obj);
        }

        /// <summary>
        /// Retorna o último movimento gerado, com base no ide da transferência
        /// </summary>
        public static Entity.Movimento getLastByTransferencia__Ide(Guid transfIde)
        {
            // Builds select, join, where and order strings from a standalone MovimentoDR and hands
            // them to getJoinNF, instead of setting them on a DAL instance.
            DAL.DataRecords.MovimentoDR tbl = new DAL.DataRecords.MovimentoDR();
            String fields = tbl.allFields() + ", " +
                            tbl.NFeDR.allFields();
            // LEFT join on NFe_Identificador, so a movement with no linked NF-e still matches and
            // its NF-e fields are simply empty.
            String join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, tbl.NFeDR.TABLE_ALIAS, () => tbl.NFe_Identificador, () => tbl.NFeDR.Ide, tbl.TABLE_ALIAS, null, null) + "";
            String where = "(" + SqlFilter.equal<int>(() => tbl.Transferencia__Ide) + ")" + " AND (" + SqlFilter.equal<int>(() => tbl.Tipo) + ")";
            // Sorting by Data descending puts the most recent movement for the transfer first; for
            // example, movements dated on the 1st and the 5th come back with the 5th first.
            String order = SqlOrderBy.descending<int>(() => tbl.Data);
            var parms = new List<SqlParameter>();
            parms.Add(SqlDbParameter.create(SqlFilter.get<int>(() => tbl.Transferencia__Ide), SqlDbType.UniqueIdentifier, transfIde));
            // Tipo is bound as the single character of the SAIDA enum value, not its description,
            // so only outgoing movements of the transfer are considered.
            parms.Add(SqlDbParameter.create(SqlFilter.get<int>(() => tbl.Tipo), SqlDbType.VarChar, ((char)Movimento.TIPO_MOVIMENTO.SAIDA).ToString()));

            return new DAL.MovimentoDAL().getJoinNF(fields, join, where, parms, order);
        }

    }
}
