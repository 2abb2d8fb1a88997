/*
 * Maps GarcomNotificacao objects, with their Mesa and their SolicitacaoAtendidaPor Funcionario, to
 * and from the GarcomNotificacao table. buildIndex stores each column's ordinal in an int field,
 * and fill reads a row through those ordinals. The join variants do the same, then pass the same
 * reader to a MesaCoreDR and a FuncionarioCoreDR held in fields. Because of this, buildIndexJoin
 * must run before fillJoin on the same instance. Writes list the same eight columns in the same
 * order in getParameters, allInsert, allInsertValues and allUpdateValues, and Id is read but never
 * written.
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

    public class GarcomNotificacaoCoreDR : DataRecord<GarcomNotificacao>
    {

        #region [ VARIAVEIS ]
        public override string TABLE_NAME { get; } = "GarcomNotificacao";
        public override string TABLE_ALIAS { get; } = "GarcomNotificacao AS GarcomNotificacaoCoreDR";

        #region [ INDEX ]
        /// <summary>
        /// Column ordinals, not data. buildIndex sets them per reader and fill hands them to the
        /// reader extensions; each starts at 0.
        /// </summary>
        public int Ide;
        public int Id;
        /// <summary>
        /// Ordinal of the Mesa key column in this table. The Mesa row's own columns are indexed by
        /// MesaDR.
        /// </summary>
        public int Mesa__Ide;
        public int SolicitacaoData;
        public int SolicitacaoAtendida;
        public int SolicitacaoAtendidaData;
        public int SolicitacaoAtendidaPor__Ide;
        public int DataAlteracao;
        public int Status;
        #endregion [ INDEX ]

        #region [ DR's ]
        /// <summary>
        /// Each child keeps its own ordinals from buildIndexJoin until fillJoin reads with them.
        /// Calling buildIndexJoin again with another reader on the same instance replaces those
        /// ordinals.
        /// </summary>
        public MesaCoreDR MesaDR = new MesaCoreDR();
        public FuncionarioCoreDR SolicitacaoAtendidaPorDR = new FuncionarioCoreDR();

        #endregion [ DR's ]
        #endregion [ VARIAVEIS ]

        #region [ AREA DE PROPRIEDADES ]
        /// <summary>
        /// Unlike BandeiraCartaoCoreDR, this class overrides only PK and not DataAlteracaoForSave.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide, null);
        #endregion [ AREA DE PROPRIEDADES ]

        #region [ AREA DE METODOS ]

        #region [ PARAMETROS ]
        /// <summary>
        /// Both key columns are sent as UniqueIdentifier and read back with toGuid, and
        /// SolicitacaoAtendida is sent as Bit to match toBool. Each name comes from the same
        /// SqlFilter.get call used in allInsertValues, and Id is left out.
        /// </summary>
        public override SqlParameter[] getParameters(GarcomNotificacao obj)
        {
            SqlParameter[] pars = new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide, null, null), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Mesa__Ide, null, null), SqlDbType.UniqueIdentifier, obj.Mesa__Ide),
                SqlDbParameter.create(SqlFilter.get(() => SolicitacaoData, null, null), SqlDbType.DateTime, obj.SolicitacaoData),
                SqlDbParameter.create(SqlFilter.get(() => SolicitacaoAtendida, null, null), SqlDbType.Bit, obj.SolicitacaoAtendida),
                SqlDbParameter.create(SqlFilter.get(() => SolicitacaoAtendidaData, null, null), SqlDbType.DateTime, obj.SolicitacaoAtendidaData),
                SqlDbParameter.create(SqlFilter.get(() => SolicitacaoAtendidaPor__Ide, null, null), SqlDbType.UniqueIdentifier, obj.SolicitacaoAtendidaPor__Ide),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao, null, null), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status, null, null), SqlDbType.Int, obj.Status),
            };
            return pars;
        }
        #endregion [ PARAMETROS ]

        #region [ INSERT ]
        /// <summary>
        /// Insert column list. It must keep the same set and order as allInsertValues, item for
        /// item.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Mesa__Ide)},
                    {SqlField.onlyField(() => SolicitacaoData)},
                    {SqlField.onlyField(() => SolicitacaoAtendida)},
                    {SqlField.onlyField(() => SolicitacaoAtendidaData)},
                    {SqlField.onlyField(() => SolicitacaoAtendidaPor__Ide)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide, null, null)},
                    {SqlFilter.get(() => Mesa__Ide, null, null)},
                    {SqlFilter.get(() => SolicitacaoData, null, null)},
                    {SqlFilter.get(() => SolicitacaoAtendida, null, null)},
                    {SqlFilter.get(() => SolicitacaoAtendidaData, null, null)},
                    {SqlFilter.get(() => SolicitacaoAtendidaPor__Ide, null, null)},
                    {SqlFilter.get(() => DataAlteracao, null, null)},
                    {SqlFilter.get(() => Status, null, null)}
                    ";
        #endregion [ INSERT ]

        #region [ UPDATE ]
        /// <summary>
        /// Updates all eight written columns, Ide included, in the same equalOnlyField form as PK.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide, null)},
                    {SqlFilter.equalOnlyField(() => Mesa__Ide, null)},
                    {SqlFilter.equalOnlyField(() => SolicitacaoData, null)},
                    {SqlFilter.equalOnlyField(() => SolicitacaoAtendida, null)},
                    {SqlFilter.equalOnlyField(() => SolicitacaoAtendidaData, null)},
                    {SqlFilter.equalOnlyField(() => SolicitacaoAtendidaPor__Ide, null)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao, null)},
                    {SqlFilter.equalOnlyField(() => Status, null)}
                    ";
        #endregion [ UPDATE ]

        #region [ FILL ]
        /// <summary>
        /// Reads only this table's columns, through the ordinals from buildIndex. The related
        /// objects stay unset here; fillJoin loads them.
        /// </summary>
        public override GarcomNotificacao fill(SqlDataReader dr)
        {
            GarcomNotificacao obj = new GarcomNotificacao
            {
                Ide = dr.toGuid(Ide),
                Id = dr.toInt(Id),
                Mesa__Ide = dr.toGuid(Mesa__Ide),
                SolicitacaoData = dr.toDateTime(SolicitacaoData),
                SolicitacaoAtendida = dr.toBool(SolicitacaoAtendida),
                SolicitacaoAtendidaData = dr.toDateTime(SolicitacaoAtendidaData),
                SolicitacaoAtendidaPor__Ide = dr.toGuid(SolicitacaoAtendidaPor__Ide),
                DataAlteracao = dr.toDateTime(DataAlteracao),
                Status = dr.toInt(Status),
            };
            return obj;
        }

        /// <summary>
        /// The notification and both related records come from the same reader row. The query must
        /// therefore return the Mesa and Funcionario columns beside this table's.
        /// </summary>
        public override GarcomNotificacao fillJoin(SqlDataReader dr)
        {
            GarcomNotificacao obj = this.fill(dr);
            // MesaDR reads with the ordinals set by its own buildIndex in buildIndexJoin, not with
            // this class's fields.
            obj.Mesa = MesaDR.fill(dr);
            // A second child record, of a different type, reads from the same row with its own
            // ordinals.
            obj.SolicitacaoAtendidaPor = SolicitacaoAtendidaPorDR.fill(dr);

            return obj;
        }
        #endregion [ FILL ]

        #region [ BUILD ]
        /// <summary>
        /// Resolves each ordinal once per reader, optionally under alias, so fill can read every
        /// row by position.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => Id, dr, alias);
            this.Mesa__Ide = SqlFunction.getIndex(() => Mesa__Ide, dr, alias);
            this.SolicitacaoData = SqlFunction.getIndex(() => SolicitacaoData, dr, alias);
            this.SolicitacaoAtendida = SqlFunction.getIndex(() => SolicitacaoAtendida, dr, alias);
            this.SolicitacaoAtendidaData = SqlFunction.getIndex(() => SolicitacaoAtendidaData, dr, alias);
            this.SolicitacaoAtendidaPor__Ide = SqlFunction.getIndex(() => SolicitacaoAtendidaPor__Ide, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => Status, dr, alias);
        }

        /// <summary>
        /// The alias reaches only this record's buildIndex. Both children are indexed without an
        /// alias argument.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            this.MesaDR.buildIndex(dr);
            this.SolicitacaoAtendidaPorDR.buildIndex(dr);

        }
        #endregion [ BUILD ]

        #region [ LIST ]
        /// <summary>
        /// Lists only this table's columns. Columns for Mesa and SolicitacaoAtendidaPor are not
        /// added here, though fillJoin needs them in the same row.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Mesa__Ide, alias)},
                {SqlField.get(() => SolicitacaoData, alias)},
                {SqlField.get(() => SolicitacaoAtendida, alias)},
                {SqlField.get(() => SolicitacaoAtendidaData, alias)},
                {SqlField.get(() => SolicitacaoAtendidaPor__Ide, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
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
