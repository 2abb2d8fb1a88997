/*
 * Maps the MovimentoDocumentoReferenciado table to its entity in both directions. On the write
 * side, getParameters, allInsert, allInsertValues and allUpdateValues list the same 18 columns in
 * the same order, so the parameters, column list and value list stay aligned. On the read side,
 * buildIndex must run against a reader before fill. It stores a number per column in the int
 * fields, and fill passes those numbers to the reader's conversion calls. The Id column takes part
 * only in reading (allFields, buildIndex, fill) and never in any write statement. The join
 * variants simply delegate to the plain ones, because this record has no nested related records.
 */
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlFunction;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class MovimentoDocumentoReferenciadoCoreDR : DataRecord<Entity.MovimentoDocumentoReferenciado>
    {
        #region Índices
        /// <summary>
        /// Every int here holds one column's reader index, not a column value. They all start at 0
        /// until buildIndex assigns them. Without that call, every read in fill would use the same
        /// index.
        /// </summary>
        public int Ide,
                   Id,
                   Movimento__Ide,
                   Tipo,
                   ChaveAcesso,
                   UF,
                   AnoMes,
                   CNPJ,
                   Inscricao,
                   Modelo,
                   Serie,
                   Numero,
                   FunRural,
                   OrdemECF,
                   COO,
                   TokenBridge,
                   DataAlteracao,
                   Status,
                   SaveWeb;
        #endregion

        #region Tabela
        public override string TABLE_NAME { get; } = "MovimentoDocumentoReferenciado";
        public override string TABLE_ALIAS { get; } = "MovimentoDocumentoReferenciado AS MovimentoDocumentoReferenciadoCoreDR";

        /// <summary>
        /// The primary key is Ide. It is built with equalOnlyField, the same helper allUpdateValues
        /// uses for each column.
        /// </summary>
        public override string PK => equalOnlyField(() => Ide);
        /// <summary>
        /// Uses the lessOnlyField helper on the DataAlteracao column, rather than the
        /// equalOnlyField used for PK.
        /// </summary>
        public override string DataAlteracaoForSave => lessOnlyField<int>(() => DataAlteracao);
        #endregion

        #region Parâmetros
        /// <summary>
        /// Builds one typed parameter per written column, 18 in all, with Id left out. Each
        /// SqlDbType must match the entity property and the conversion fill uses for that column.
        /// For example, Ide is UniqueIdentifier and is read back with toGuid, and SaveWeb is Bit
        /// and is read back with toBool.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.MovimentoDocumentoReferenciado obj)
        {
            SqlParameter[] parameters = {
                SqlDbParameter.create(get(()=> Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(get(()=> Movimento__Ide), SqlDbType.UniqueIdentifier, obj.Movimento__Ide),
                SqlDbParameter.create(get(()=> Tipo), SqlDbType.Int, obj.Tipo),
                SqlDbParameter.create(get(()=> ChaveAcesso), SqlDbType.VarChar, obj.ChaveAcesso),
                SqlDbParameter.create(get(()=> UF), SqlDbType.VarChar, obj.UF),
                SqlDbParameter.create(get(()=> AnoMes), SqlDbType.VarChar, obj.AnoMes),
                SqlDbParameter.create(get(()=> CNPJ), SqlDbType.VarChar, obj.CNPJ),
                SqlDbParameter.create(get(()=> Inscricao), SqlDbType.VarChar, obj.Inscricao),
                SqlDbParameter.create(get(()=> Modelo), SqlDbType.VarChar, obj.Modelo),
                SqlDbParameter.create(get(()=> Serie), SqlDbType.Int, obj.Serie),
                SqlDbParameter.create(get(()=> Numero), SqlDbType.Int, obj.Numero),
                SqlDbParameter.create(get(()=> FunRural), SqlDbType.Decimal, obj.FunRural),
                SqlDbParameter.create(get(()=> OrdemECF), SqlDbType.Int, obj.OrdemECF),
                SqlDbParameter.create(get(()=> COO), SqlDbType.Int, obj.COO),
                SqlDbParameter.create(get(()=> TokenBridge), SqlDbType.UniqueIdentifier, obj.TokenBridge),
                SqlDbParameter.create(get(()=> DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(get(()=> Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(get(()=> SaveWeb), SqlDbType.Bit, obj.SaveWeb)
            };

            return parameters;
        }
        #endregion

        #region Querys INSERT, SELECT, UPDATE
        /// <summary>
        /// Produces the column list of an INSERT. Its order and count must match allInsertValues
        /// entry for entry. Adding or moving a column here without doing the same there would pair
        /// values with the wrong columns.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {onlyField(()=> Ide)},
                    {onlyField(()=> Movimento__Ide)},
                    {onlyField(()=> Tipo)},
                    {onlyField(()=> ChaveAcesso)},
                    {onlyField(()=> UF)},
                    {onlyField(()=> AnoMes)},
                    {onlyField(()=> CNPJ)},
                    {onlyField(()=> Inscricao)},
                    {onlyField(()=> Modelo)},
                    {onlyField(()=> Serie)},
                    {onlyField(()=> Numero)},
                    {onlyField(()=> FunRural)},
                    {onlyField(()=> OrdemECF)},
                    {onlyField(()=> COO)},
                    {onlyField(()=> TokenBridge)},
                    {onlyField(()=> DataAlteracao)},
                    {onlyField(()=> Status)},
                    {onlyField(()=> SaveWeb)}
                    ";
        }
        /// <summary>
        /// Produces the value side of the INSERT for the same 18 columns, in the same order as
        /// allInsert. It uses get on each field, the same helper getParameters uses to build
        /// parameter names.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {get(() => Ide)},
                    {get(() => Movimento__Ide)},
                    {get(() => Tipo)},
                    {get(() => ChaveAcesso)},
                    {get(() => UF)},
                    {get(() => AnoMes)},
                    {get(() => CNPJ)},
                    {get(() => Inscricao)},
                    {get(() => Modelo)},
                    {get(() => Serie)},
                    {get(() => Numero)},
                    {get(() => FunRural)},
                    {get(() => OrdemECF)},
                    {get(() => COO)},
                    {get(() => TokenBridge)},
                    {get(() => DataAlteracao)},
                    {get(() => Status)},
                    {get(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// Produces one entry per column for the UPDATE. It covers the same 18 columns as the
        /// insert, including the key column Ide.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {equalOnlyField(() => Ide)},
                    {equalOnlyField(() => Movimento__Ide)},
                    {equalOnlyField(() => Tipo)},
                    {equalOnlyField(() => ChaveAcesso)},
                    {equalOnlyField(() => UF)},
                    {equalOnlyField(() => AnoMes)},
                    {equalOnlyField(() => CNPJ)},
                    {equalOnlyField(() => Inscricao)},
                    {equalOnlyField(() => Modelo)},
                    {equalOnlyField(() => Serie)},
                    {equalOnlyField(() => Numero)},
                    {equalOnlyField(() => FunRural)},
                    {equalOnlyField(() => OrdemECF)},
                    {equalOnlyField(() => COO)},
                    {equalOnlyField(() => TokenBridge)},
                    {equalOnlyField(() => DataAlteracao)},
                    {equalOnlyField(() => Status)},
                    {equalOnlyField(() => SaveWeb)}
                    ";
        }
        #endregion

        #region Fill
        /// <summary>
        /// Builds a new entity from the current reader row. Each column is read at the index
        /// buildIndex stored in the matching field. For instance, if buildIndex stored 3 in Tipo,
        /// this reads column 3 through toInt. The reader must therefore be the one, or have the
        /// same column layout as the one, that buildIndex was given.
        /// </summary>
        public override Entity.MovimentoDocumentoReferenciado fill(SqlDataReader dr)
        {
            var obj = new Entity.MovimentoDocumentoReferenciado();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.Movimento__Ide = dr.toGuid(Movimento__Ide);
            obj.Tipo = dr.toInt(Tipo);
            obj.ChaveAcesso = dr.toString(ChaveAcesso);
            obj.UF = dr.toString(UF);
            obj.AnoMes = dr.toString(AnoMes);
            obj.CNPJ = dr.toString(CNPJ);
            obj.Inscricao = dr.toString(Inscricao);
            obj.Modelo = dr.toString(Modelo);
            obj.Serie = dr.toInt(Serie);
            obj.Numero = dr.toInt(Numero);
            obj.FunRural = dr.toDecimal(FunRural);
            obj.OrdemECF = dr.toInt(OrdemECF);
            obj.COO = dr.toInt(COO);
            obj.TokenBridge = dr.toGuid(TokenBridge);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }

        /// <summary>
        /// No related records are read, so the joined fill is exactly fill.
        /// </summary>
        public override Entity.MovimentoDocumentoReferenciado fillJoin(SqlDataReader dr)
        {
            var obj = this.fill(dr);
            return obj;
        }

        /// <summary>
        /// Looks up each of the 19 columns, Id included, in the reader and stores the result in the
        /// matching int field. The optional alias is passed through to every lookup, so the same
        /// alias must have been used when allFields built the SELECT.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = getIndex(() => Ide, dr, alias);
            Id = getIndex(() => Id, dr, alias);
            Movimento__Ide = getIndex(() => Movimento__Ide, dr, alias);
            Tipo = getIndex(() => Tipo, dr, alias);
            ChaveAcesso = getIndex(() => ChaveAcesso, dr, alias);
            UF = getIndex(() => UF, dr, alias);
            AnoMes = getIndex(() => AnoMes, dr, alias);
            CNPJ = getIndex(() => CNPJ, dr, alias);
            Inscricao = getIndex(() => Inscricao, dr, alias);
            Modelo = getIndex(() => Modelo, dr, alias);
            Serie = getIndex(() => Serie, dr, alias);
            Numero = getIndex(() => Numero, dr, alias);
            FunRural = getIndex(() => FunRural, dr, alias);
            OrdemECF = getIndex(() => OrdemECF, dr, alias);
            COO = getIndex(() => COO, dr, alias);
            TokenBridge = getIndex(() => TokenBridge, dr, alias);
            DataAlteracao = getIndex(() => DataAlteracao, dr, alias);
            Status = getIndex(() => Status, dr, alias);
            SaveWeb = getIndex(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// The same as buildIndex, since no joined columns are added.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
        }

        /// <summary>
        /// Produces the SELECT column list for all 19 columns, passing the optional alias to each,
        /// in the same order as buildIndex. The alias given here should match the one later passed
        /// to buildIndex for the same query.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {get(() => Ide, alias)},
                {get(() => Id, alias)},
                {get(() => Movimento__Ide, alias)},
                {get(() => Tipo, alias)},
                {get(() => ChaveAcesso, alias)},
                {get(() => UF, alias)},
                {get(() => AnoMes, alias)},
                {get(() => CNPJ, alias)},
                {get(() => Inscricao, alias)},
                {get(() => Modelo, alias)},
                {get(() => Serie, alias)},
                {get(() => Numero, alias)},
                {get(() => FunRural, alias)},
                {get(() => OrdemECF, alias)},
                {get(() => COO, alias)},
                {get(() => TokenBridge, alias)},
                {get(() => DataAlteracao, alias)},
                {get(() => Status, alias)},
                {get(() => SaveWeb, alias)}
                ";
        }
        #endregion
    }
}
