namespace BLL.Sync
{
    using System.Collections.Generic;

    using ApiGalnoVia.Model;

    using DAL;

    using Entity;

    using Util.CustomClasses;

    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;

    using System.Data;
    using System.Data.SqlClient;

    using Util.Collections;
    using Util.Extensions;

    using Newtonsoft.Json;
    using System;

    using System.Net.Http;
    using Newtonsoft.Json.Linq;

    using Util.Enumerators;

    /// <summary>
    /// Sync queries for SorteioDAL. The date field here is named DataAlteracao, with no underscore.
    /// </summary>
    internal class SorteioSyncBLL
    {
        /// <summary>
        /// Listagem dos registros para enviar/fazer o sync
        /// </summary>
        /// <param name="dataAlteracaoRange"></param>
        /// <param name="take"></param>
        /// <param name="skip"></param>
        /// <param name="apenasAlteracaoLocal">Apenas retorna os registros que foram alterados localmente, ou seja, que possivelmente foi deletado e ainda não foi enviado ao Web</param>
        public static List<Sorteio> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            /* Estou utilizando a variavel db.tbl para preencher o @where. Ela contem as caracteristicas do campo no banco de dados local.
             * Exemplo: qual o tipo do campo? Qual o tamanho? Campo pode ser null?
             * Isso é possivel porque no método SqlFilter.between() o gerenciador interceptador estara preenchendo as caracteristicas do campo na variavel db.tbl, sendo assim possivel obter estas informações abaixo.*/
            var db = new SorteioDAL();
            // A null filter becomes an empty string, so the SaveWeb condition can still be
            // appended.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            // Apenas registros que foram alterados por esse banco local para enviar ao web
            if (apenasAlteracaoLocal)
            {
                // Restricts to rows with SaveWeb false. The Bit parameter below must share the
                // filter's name.
                db.where += $" AND {SqlFilter.equal(() => db.tbl.SaveWeb)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            /* A ordenação precisa ser por algum campo que constante a data de alteração do registro para sempre sair ordenado,
             * porque é por meio desta ordenação que a paginação sera efetuado*/
            db.orderby = SqlOrderBy.ascending(() => db.tbl.DataAlteracao) + ", " + SqlOrderBy.ascending(() => db.tbl.Ide);
            // Pages by ascending DataAlteracao. Rows with equal timestamps are ordered by
            // Ide.
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Retorna a quantidade de registros para enviar/fazer o sync
        /// </summary>
        /// <param name="dataAlteracaoRange"></param>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            var db = new SorteioDAL();
            // Takes no apenasAlteracaoLocal flag, so this count always covers the whole date
            // range. It can differ from a list filtered with apenasAlteracaoLocal true.
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao) + ")";



            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            return db.count();
        }
    }
}
