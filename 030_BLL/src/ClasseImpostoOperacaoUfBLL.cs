/*
 * Handles records that link a tax class operation (ClasseImpostoOperacao) to a state code (Uf): it
 * validates them, saves them by insert or update, checks whether they exist and runs list and
 * lookup queries. Each query method makes a new ClasseImpostoOperacaoUfDAL, fills its where,
 * param, orderby or join text, and then calls one read or write method. The get.IsSyncBridge flag
 * is shared state that changes saving. During bridge sync, saveForBridge first re-keys an existing
 * row with the same operation and Uf to the incoming Ide, so the save that follows updates that
 * row instead of adding a second one.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System;
using System.Data;
using System.Linq.Expressions;
using System.Data.SqlClient;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Login;
using static Util.Enumerators.Registro;
using System.Linq;

namespace BLL
{
    public class ClasseImpostoOperacaoUfBLL
    {
        /// <summary>
        /// Throws ExceptionFP at the first failed check, in this order: empty operation Ide, null
        /// or empty Uf, empty Ide. save fills Ide before calling this, so the Ide check only fails
        /// when this is called directly.
        /// </summary>
        public static void isValid(ClasseImpostoOperacaoUf o)
        {
            if (o.ClasseImpostoOperacao__Ide.isEmpty())
                throw new ExceptionFP("Erro ao interligar a UF a uma operação de classe de imposto.");

            if(string.IsNullOrEmpty(o.Uf))
                throw new ExceptionFP("Erro ao selecionar UF");

            if (o.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");
        }

        public static void saveForBridge(ClasseImpostoOperacaoUf classeImpostoOperacaoUf)
        {
            // The re-key must run before save: save picks insert or update by looking up the
            // incoming Ide, and without the re-key that Ide would not be found and a duplicate row
            // for the same operation and Uf would be inserted.
            upByNewIde(classeImpostoOperacaoUf);
            save(classeImpostoOperacaoUf);
        }

        public static void save(ClasseImpostoOperacaoUf classeImpostoOperacaoUf)
        {
            // A record with no Ide gets a new Guid here, so the existence check below finds
            // nothing and the record is inserted.
            classeImpostoOperacaoUf.Ide = classeImpostoOperacaoUf.Ide.genGuidIfEmpty();
            isValid(classeImpostoOperacaoUf);

            // During bridge sync the DataAlteracao that came in is kept. Otherwise it is stamped
            // with local time.
            if(!get.IsSyncBridge)
                classeImpostoOperacaoUf.DataAlteracao = DateTime.Now;

            ClasseImpostoOperacaoUfDAL o = new ClasseImpostoOperacaoUfDAL();
            // Insert or update is chosen by a separate existence query on Ide, so a save makes two
            // database calls.
            if (valNotExists(classeImpostoOperacaoUf.Ide))
                o.insert(classeImpostoOperacaoUf);
            else
                o.update(classeImpostoOperacaoUf);
        }

        public static bool valNotExists(Guid ideClasseImpostoOperacaoUf)
        {
            ClasseImpostoOperacaoUfDAL db = new ClasseImpostoOperacaoUfDAL();
            // Filters on Ide alone. The parameter below, built from the same Ide property,
            // supplies the value.
            db.where = $"({SqlFilter.equal<ClasseImpostoOperacaoUfDR>(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter> {SqlDbParameter.create(SqlFilter.get<ClasseImpostoOperacaoUfDR>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideClasseImpostoOperacaoUf)};
            return db.notExists();
        }

        private static void upByNewIde(ClasseImpostoOperacaoUf classeImpostoOperacaoUf)
        {
            // Re-keying only happens during bridge sync and only when the incoming Ide is not
            // stored yet. A known Ide is left for save to update.
            if (!get.IsSyncBridge || valExists(classeImpostoOperacaoUf))
                return;

            ClasseImpostoOperacaoUf cApi = getByClasseImpostoOperacaoIdeAndUf(classeImpostoOperacaoUf.ClasseImpostoOperacao__Ide, classeImpostoOperacaoUf.Uf);
            // Stops when no row matches the operation and Uf (an empty Ide comes back) or when the
            // matching row already has the incoming Ide.
            if (cApi.Ide.isEmpty() || cApi.Ide.Equals(classeImpostoOperacaoUf.Ide))
                return;

            // Example: the local row for operation X and Uf "SP" has Ide A and the bridge sends
            // Ide B for X and "SP". The row's Ide becomes B, and save then updates it.
            updateClasseImpostoOperacaoUfIde(cApi.Ide, classeImpostoOperacaoUf.Ide);
        }

        private static void updateClasseImpostoOperacaoUfIde(Guid ideAntigo, Guid ideNovo)
        {
            ClasseImpostoOperacaoUfDAL db = new ClasseImpostoOperacaoUfDAL();
            // Builds a SET of Ide to the new value and a WHERE on Ide equal to the old value. The
            // "old" suffix gives the second parameter on the same column its own name.
            db.field = $"{SqlFilter.equalOnlyField<ClasseImpostoOperacaoUfDR>(() => db.tbl.Ide)}";
            db.where = $"({SqlFilter.equalOnlyField<ClasseImpostoOperacaoUfDR>(() => db.tbl.Ide, "old")})";
            db.param = new List<SqlParameter>{
                SqlDbParameter.create(SqlFilter.get<ClasseImpostoOperacaoUfDR>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get<ClasseImpostoOperacaoUfDR>(() => db.tbl.Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo)
            };
            db.updateField();
        }

        public static bool valExists(ClasseImpostoOperacaoUf classeImpostoOperacaoUf)
        {
            ClasseImpostoOperacaoUfDAL db = new ClasseImpostoOperacaoUfDAL();
            db.where  = $"{SqlFilter.equal<ClasseImpostoOperacaoUfDR>(() => db.tbl.Ide)}";
            db.param  = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<ClasseImpostoOperacaoUfDR>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, classeImpostoOperacaoUf.Ide),
            };
            return db.exists();
        }

        /// <summary>
        /// Returns true when no other shown link has this Uf under an operation with the same
        /// Operacao__Codigo and ClasseImposto__Ide. Rows of obj's own operation are excluded by the
        /// notEqual on its Ide. The default join brings in the operation columns used by the last
        /// two filters.
        /// </summary>
        public static bool val(ClasseImpostoOperacao obj, string uf)
        {
            ClasseImpostoOperacaoUfDAL db = new ClasseImpostoOperacaoUfDAL();
            ClasseImpostoOperacaoDR cioDR = new ClasseImpostoOperacaoDR();
            db.select = $"{db.tbl.selectForJoinDefault()}";
            db.join =  $"{db.tbl.joinDefault()}";
            db.where  = $@"({SqlFilter.notEqual<ClasseImpostoOperacaoUfDR>(() => db.tbl.ClasseImpostoOperacao__Ide)}) AND 
                          ({SqlFilter.equal<ClasseImpostoOperacaoUfDR>(()    => db.tbl.Uf)}) AND 
                          ({SqlFilter.notEqual(() => db.tbl.Status)}) AND 
                          ({SqlFilter.equal<ClasseImpostoOperacaoDR>(()      => cioDR.Operacao__Codigo)}) AND 
                          ({SqlFilter.equal<ClasseImpostoOperacaoDR>(()      => cioDR.ClasseImposto__Ide)})";
            db.param  = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<ClasseImpostoOperacaoUfDR>(() => db.tbl.ClasseImpostoOperacao__Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get<ClasseImpostoOperacaoUfDR>(() => db.tbl.Uf),                          SqlDbType.VarChar, uf),
                SqlDbParameter.create(SqlFilter.get<ClasseImpostoOperacaoUfDR>(() => db.tbl.Status),                      SqlDbType.Int, Status.naoExibir.toInt()),
                SqlDbParameter.create(SqlFilter.get<ClasseImpostoOperacaoDR>(() => cioDR.Operacao__Codigo),               SqlDbType.Int, obj.Operacao__Codigo),
                SqlDbParameter.create(SqlFilter.get<ClasseImpostoOperacaoDR>(() => cioDR.ClasseImposto__Ide),             SqlDbType.UniqueIdentifier, obj.ClasseImposto__Ide)
            };
            return db.notExistsJoin();
        }
        
        /// <summary>
        /// Lists the links of one operation sorted by Uf. Unlike the other lists, this one has no
        /// Status filter, so naoExibir rows are included.
        /// </summary>
        public static List<ClasseImpostoOperacaoUf> listAll(Guid pk)
        {
            ClasseImpostoOperacaoUfDAL db = new ClasseImpostoOperacaoUfDAL();
            db.where   = $"({SqlFilter.equal<ClasseImpostoOperacaoUfDR>(()    => db.tbl.ClasseImpostoOperacao__Ide)})";
            db.orderby = $"{SqlOrderBy.ascending<ClasseImpostoOperacaoUfDR>(() => db.tbl.Uf)}";
            db.param   = new List<SqlParameter>{ SqlDbParameter.create(SqlFilter.get<ClasseImpostoOperacaoUfDR>(()   => db.tbl.ClasseImpostoOperacao__Ide), SqlDbType.UniqueIdentifier, pk)};
            return db.listOrderBy();
        }

        public static List<ClasseImpostoOperacaoUf> listAll(List<ClasseImpostoOperacao> lcio)
        {
            ClasseImpostoOperacaoUfDAL db = new ClasseImpostoOperacaoUfDAL();
            // The operation Ides go into the IN filter through inForGuid, so the only parameter is
            // the Status value. Rows marked naoExibir are left out.
            db.where = $@"{SqlFilter.inForGuid<ClasseImpostoOperacaoUfDR>(()       => db.tbl.ClasseImpostoOperacao__Ide, lcio.Select(i => i.Ide).ToList())} AND
                          {SqlFilter.notEqual<ClasseImpostoOperacaoUfDR>(()        => db.tbl.Status)}";
            db.orderby = $"{SqlOrderBy.ascending<ClasseImpostoOperacaoUfDR>(()     => db.tbl.ClasseImpostoOperacao__Ide)}";
            db.param   = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<ClasseImpostoOperacaoUfDR>(()  => db.tbl.Status),                    SqlDbType.Int, Status.naoExibir.toInt())
            };
            return db.list();
        }

        /// <summary>
        /// upByNewIde reads an empty Ide in the result as "no matching row".
        /// </summary>
        public static ClasseImpostoOperacaoUf getByClasseImpostoOperacaoIdeAndUf(Guid ideClasseImpostoOperacao, string uf)
        {
            ClasseImpostoOperacaoUfDAL db = new ClasseImpostoOperacaoUfDAL();
            db.where = $@"{SqlFilter.equal<ClasseImpostoOperacaoUfDR>(()   => db.tbl.ClasseImpostoOperacao__Ide)} AND
                          {SqlFilter.equal<ClasseImpostoOperacaoUfDR>(()   => db.tbl.Uf)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<ClasseImpostoOperacaoUfDR>(()   => db.tbl.ClasseImpostoOperacao__Ide), SqlDbType.UniqueIdentifier, ideClasseImpostoOperacao),
                SqlDbParameter.create(SqlFilter.get<ClasseImpostoOperacaoUfDR>(()   => db.tbl.Uf),                          SqlDbType.VarChar, uf)
            };
            return db.get();
        }

        public static List<ClasseImpostoOperacaoUf> listClasseImpostoOperacaoUfByIdes(IEnumerable<Guid> ideClasseImpostoOperacaoUf)
        {
            // An empty input returns an empty list without running a query, so no IN filter is
            // built from zero values.
            if (!ideClasseImpostoOperacaoUf.Any())
                return new List<ClasseImpostoOperacaoUf>();

            ClasseImpostoOperacaoUfDAL db = new ClasseImpostoOperacaoUfDAL();
            // Looks up links by their own Ide, leaving out rows whose Status is naoExibir.
            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Ide, ideClasseImpostoOperacaoUf.ToList())} AND 
                            {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter> 
            { 
                SqlDbParameter.create(SqlFilter.get<ClasseImpostoOperacaoUfDR>(() => db.tbl.Status), SqlDbType.Int, Status.naoExibir.toInt()), 
            };  
            return db.list();
        }
    }
}
