/*
 * Maps BandeiraCartao objects to and from the BandeiraCartao table. buildIndex first stores each
 * column's ordinal in the reader in the int field of the same name. fill then reads a row through
 * those ordinals, so both must run in that order on the same reader. For writing, getParameters,
 * allInsert, allInsertValues and allUpdateValues each name the same six columns. Id is only read
 * back and appears in none of the write lists.
 */
#region [ MANUPULACAO MANUAL ]
#endregion [ MANUPULACAO MANUAL ]

#region [ LIBS ]
// SYSTEM
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;

// ENTITY
using Entity;

// UTIL
using Util.Extensions;

// DB
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
#endregion [ LIBS ]

namespace DALCore.DataRecords
{

    public class BandeiraCartaoCoreDR : DataRecord<BandeiraCartao>
    {

        #region [ VARIAVEIS ]
        public override string TABLE_NAME { get; } = "BandeiraCartao";
        public override string TABLE_ALIAS { get; } = "BandeiraCartao AS BandeiraCartaoCoreDR";

        #region [ INDEX ]
        /// <summary>
        /// These ints hold column ordinals, not data. buildIndex sets them for a given reader and
        /// fill passes them to the reader extensions; until then each is 0.
        /// </summary>
        public int Ide;
        public int Id;
        public int Codigo;
        public int Nome;
        public int Status;
        public int DataAlteracao;
        public int SaveWeb;
        #endregion [ INDEX ]

        #endregion [ VARIAVEIS ]

        #region [ AREA DE PROPRIEDADES ]
        /// <summary>
        /// Built with the same equalOnlyField call that allUpdateValues uses for Ide, so the key
        /// term and the update term name the key the same way.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide, null);
        /// <summary>
        /// Uses lessOnlyField on DataAlteracao rather than the equality form used for PK.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao, null);
        #endregion [ AREA DE PROPRIEDADES ]

        #region [ AREA DE METODOS ]

        #region [ PARAMETROS ]
        /// <summary>
        /// Names each parameter with the same SqlFilter.get call that allInsertValues writes into
        /// the SQL, so names and placeholders match one to one. The SqlDbType for each field
        /// matches the reader used in fill: UniqueIdentifier with toGuid, Bit with toBool. Id is
        /// left out.
        /// </summary>
        public override SqlParameter[] getParameters(BandeiraCartao obj)
        {
            SqlParameter[] pars = new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide, null, null), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Codigo, null, null), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Nome, null, null), SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => Status, null, null), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao, null, null), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb, null, null), SqlDbType.Bit, obj.SaveWeb),
            };
            return pars;
        }
        #endregion [ PARAMETROS ]

        #region [ INSERT ]
        /// <summary>
        /// Insert column list. Its set and order must match allInsertValues item for item, since
        /// the two are parallel lists.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide, null, null)},
                    {SqlFilter.get(() => Codigo, null, null)},
                    {SqlFilter.get(() => Nome, null, null)},
                    {SqlFilter.get(() => Status, null, null)},
                    {SqlFilter.get(() => DataAlteracao, null, null)},
                    {SqlFilter.get(() => SaveWeb, null, null)}
                    ";
        #endregion [ INSERT ]

        #region [ UPDATE ]
        /// <summary>
        /// Sets every written column, Ide included, and leaves out Id.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide, null)},
                    {SqlFilter.equalOnlyField(() => Codigo, null)},
                    {SqlFilter.equalOnlyField(() => Nome, null)},
                    {SqlFilter.equalOnlyField(() => Status, null)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao, null)},
                    {SqlFilter.equalOnlyField(() => SaveWeb, null)}
                    ";
        #endregion [ UPDATE ]

        #region [ FILL ]
        /// <summary>
        /// Reads one row through the ordinals stored by buildIndex. If buildIndex has not run on
        /// this reader, every ordinal is still 0.
        /// </summary>
        public override BandeiraCartao fill(SqlDataReader dr)
        {
            BandeiraCartao obj = new BandeiraCartao
            {
                Ide = dr.toGuid(Ide),
                Id = dr.toInt(Id),
                Codigo = dr.toInt(Codigo),
                Nome = dr.toString(Nome),
                Status = dr.toInt(Status),
                DataAlteracao = dr.toDateTime(DataAlteracao),
                SaveWeb = dr.toBool(SaveWeb),
            };
            return obj;
        }

        /// <summary>
        /// No related records are loaded here, so the join variant is plain fill, and
        /// buildIndexJoin below is plain buildIndex.
        /// </summary>
        public override BandeiraCartao fillJoin(SqlDataReader dr)
        {
            BandeiraCartao obj = this.fill(dr);

            return obj;
        }
        #endregion [ FILL ]

        #region [ BUILD ]
        /// <summary>
        /// Resolves each ordinal once per reader, optionally under alias, so fill can then read
        /// every row by position.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => Id, dr, alias);
            this.Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            this.Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            this.Status = SqlFunction.getIndex(() => Status, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            this.SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);

        }
        #endregion [ BUILD ]

        #region [ LIST ]
        /// <summary>
        /// Select list that includes Id, so it covers every column buildIndex looks up.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        #endregion [ LIST ]
        #region [ COMBO ]
        #endregion [ COMBO ]

        #endregion [ AREA DE METODOS ]

        #region  [ AREA PARA METODOS NAO GERADOS OU ALTERADOS ]
        #endregion  [ AREA PARA METODOS NAO GERADOS OU ALTERADOS ]

    }
}

#region [ REGIAO PARA CODIGOS NAO UTILIZADOS ]
#endregion [ REGIAO PARA CODIGOS NAO UTILIZADOS ]
