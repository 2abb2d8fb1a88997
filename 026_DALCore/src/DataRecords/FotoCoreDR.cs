/*
 * Maps Foto entities to and from the Foto table for the DataRecord<Foto> base. Each int field
 * holds a column ordinal, not a data value: buildIndex looks up those ordinals in an open
 * SqlDataReader, and fill then reads one Foto per row through them. The string-building methods
 * turn the same fields into SQL fragments for select lists, insert columns, insert values and
 * update assignments. getParameters supplies the typed SqlParameter set that those fragments refer
 * to, so every method has to stay in step field by field when a column changes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Entity;
using DALCore.Databases;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static DALCore.Databases.SqlRecords.SqlDbParameter;
using static Util.Extensions.SqlDataReaderExtension;

namespace DALCore.DataRecords
{
    public class FotoCoreDR : DataRecord<Foto>
    {
        /// <summary>
        /// Column ordinals in the current reader. Each one stays 0, the int default, until
        /// buildIndex assigns it.
        /// </summary>
        public int Ide;
        public int RelacionadoIde;
        public int Imagem;
        public int DataAlteracao;
        public int Status;
        public int Principal;
        public int FotoUrl;
        public int Tabela__Ide;
        public int Tabela;
        public int IdNuvemShop;
        public int SaveWeb;

        public override string TABLE_NAME { get; } = "Foto";
        /// <summary>
        /// Pairs the table name with an alias equal to the class name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Foto AS FotoCoreDR";

        /// <summary>
        /// The key fragment covers Ide alone and is built by the same helper as each entry of
        /// allUpdateValues.
        /// </summary>
        public override string PK => equalOnlyField(() => Ide);
        /// <summary>
        /// Built with lessOnlyField over DataAlteracao, unlike the equality helper used for PK.
        /// </summary>
        public override string DataAlteracaoForSave => lessOnlyField(() => DataAlteracao);

        /// <summary>
        /// Builds one parameter per mapped field. Each is named by get(...), the same text
        /// allInsertValues emits, so the value list resolves to these parameters. IdNuvemShop is
        /// BigInt, matching the long that fill reads back.
        /// </summary>
        public override SqlParameter[] getParameters(Foto obj)
        {
            var pars = new SqlParameter[] {
                create(get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                create(get(() => RelacionadoIde), SqlDbType.UniqueIdentifier, obj.RelacionadoIde),
                create(get(() => Imagem), SqlDbType.VarBinary, obj.Imagem),
                create(get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                create(get(() => Status), SqlDbType.Int, obj.Status),
                create(get(() => Principal), SqlDbType.Bit, obj.Principal),
                create(get(() => FotoUrl), SqlDbType.VarChar, obj.FotoUrl),
                create(get(() => Tabela__Ide), SqlDbType.UniqueIdentifier, obj.Tabela__Ide),
                create(get(() => Tabela), SqlDbType.Int, obj.Tabela),
                create(get(() => IdNuvemShop), SqlDbType.BigInt, obj.IdNuvemShop),
                create(get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
            };
            return pars;
        }
        /// <summary>
        /// Select list of all eleven columns, each passed the optional alias. With the default
        /// null, no alias reaches the helper.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {get(() => Ide, alias)},
                {get(() => RelacionadoIde, alias)},
                {get(() => Imagem, alias)},
                {get(() => DataAlteracao, alias)},
                {get(() => Status, alias)},
                {get(() => Principal, alias)},
                {get(() => FotoUrl, alias)},
                {get(() => Tabela__Ide, alias)},
                {get(() => Tabela, alias)},
                {get(() => IdNuvemShop, alias)},
                {get(() => SaveWeb, alias)}
                ";
        }

        /// <summary>
        /// Insert column list of ten fields. IdNuvemShop is not listed here, nor in allInsertValues
        /// or allUpdateValues, so inserts and updates do not write it even though getParameters
        /// builds its parameter.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {onlyField(() => Ide)},
                    {onlyField(() => RelacionadoIde)},
                    {onlyField(() => Imagem)},
                    {onlyField(() => DataAlteracao)},
                    {onlyField(() => Status)},
                    {onlyField(() => Principal)},
                    {onlyField(() => FotoUrl)},
                    {onlyField(() => Tabela__Ide)},
                    {onlyField(() => Tabela)},
                    {onlyField(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Must name the same fields in the same order as allInsert, since an INSERT pairs columns
        /// and values by position.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {get(() => Ide)},
                    {get(() => RelacionadoIde)},
                    {get(() => Imagem)},
                    {get(() => DataAlteracao)},
                    {get(() => Status)},
                    {get(() => Principal)},
                    {get(() => FotoUrl)},
                    {get(() => Tabela__Ide)},
                    {get(() => Tabela)},
                    {get(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Assignment list over the same ten fields as the insert lists, Ide included.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {equalOnlyField(() => Ide)},
                    {equalOnlyField(() => RelacionadoIde)},
                    {equalOnlyField(() => Imagem)},
                    {equalOnlyField(() => DataAlteracao)},
                    {equalOnlyField(() => Status)},
                    {equalOnlyField(() => Principal)},
                    {equalOnlyField(() => FotoUrl)},
                    {equalOnlyField(() => Tabela__Ide)},
                    {equalOnlyField(() => Tabela)},
                    {equalOnlyField(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Must run on a reader before fill. If the ordinals were left at 0, every conversion in
        /// fill would read the first column.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = getIndex(() => Ide, dr, alias);
            RelacionadoIde = getIndex(() => RelacionadoIde, dr, alias);
            Imagem = getIndex(() => Imagem, dr, alias);
            DataAlteracao = getIndex(() => DataAlteracao, dr, alias);
            Status = getIndex(() => Status, dr, alias);
            Principal = getIndex(() => Principal, dr, alias);
            FotoUrl = getIndex(() => FotoUrl, dr, alias);
            Tabela__Ide = getIndex(() => Tabela__Ide, dr, alias);
            Tabela = getIndex(() => Tabela, dr, alias);
            IdNuvemShop = getIndex(() => IdNuvemShop, dr, alias);
            SaveWeb = getIndex(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // Joined reads use the same ordinals as a plain read, and no related records are
            // indexed.
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Builds one Foto from the current row through the ordinals set by buildIndex. Each
        /// converter matches the SqlDbType chosen in getParameters; for example, VarBinary Imagem
        /// is read with toByteArray and BigInt IdNuvemShop with toLong.
        /// </summary>
        public override Foto fill(SqlDataReader dr)
        {
            var obj = new Foto();
            obj.Ide = dr.toGuid(Ide);
            obj.RelacionadoIde = dr.toGuid(RelacionadoIde);
            obj.Imagem = dr.toByteArray(Imagem);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.Principal = dr.toBool(Principal);
            obj.FotoUrl = dr.toString(FotoUrl);
            obj.Tabela__Ide = dr.toGuid(Tabela__Ide);
            obj.Tabela = dr.toInt(Tabela);
            obj.IdNuvemShop = dr.toLong(IdNuvemShop);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }

        public override Foto fillJoin(SqlDataReader dr)
        {
            // Identical to fill, in line with buildIndexJoin.
            return fill(dr);
        }
    }
}
