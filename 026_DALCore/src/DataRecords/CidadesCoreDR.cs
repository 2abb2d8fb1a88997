/*
 * Maps the Cidades table to Cidades entities by giving the DataRecord base the SQL fragments,
 * parameters and row reader it needs. The int fields do not hold data. buildIndex stores a reader
 * column ordinal in each one, and fill then reads the entity through those ordinals, so buildIndex
 * or buildIndexJoin must run on a reader before fill. The same fields also act as member
 * expressions, from which the SqlField, SqlFilter and SqlFunction helpers derive column and
 * parameter names, so field names must keep matching the table's columns. Insert, update and
 * parameter lists cover every column except Id, which is only selected and read.
 */
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Data;
using Entity;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class CidadesCoreDR : Databases.DataRecord<Cidades>
    {
        public override string TABLE_NAME { get; } = "Cidades";
        /// <summary>
        /// The table is given the alias CidadesCoreDR, the class name, for queries that use
        /// TABLE_ALIAS.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Cidades AS CidadesCoreDR";
        /// <summary>
        /// This field holds the column ordinal of Cidade in the current reader. Like every int
        /// field below, it stays 0 until buildIndex assigns it.
        /// </summary>
        public int Cidade;
        public int UF;
        /// <summary>
        /// Id is indexed and read by fill but left out of getParameters, allInsert and
        /// allUpdateValues, so this record never writes it.
        /// </summary>
        public int Id;
        public int Cod_UF;
        public int Cod_Cidade;
        public int Data_Alteracao;
        public int Ide;
        public int Status;
        public int SaveWeb;
        /// <summary>
        /// This is an equality condition on Ide, built from the member expression. Because Ide
        /// serves as the row key here, allUpdateValues leaves it out of the SET list.
        /// </summary>
        public override string PK { get { return Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.Ide); } }
        /// <summary>
        /// This is a less-than condition on Data_Alteracao, built by SqlFilter.lessOnlyField and
        /// exposed to the base class through this override.
        /// </summary>
        public override string DataAlteracaoForSave { get { return Databases.SqlRecords.SqlFilter.lessOnlyField<int>(() => this.Data_Alteracao); } }
        /// <summary>
        /// Builds one parameter per written column, named by SqlFilter.get from the same member
        /// expressions that allInsertValues uses, so its placeholders find their values. The
        /// SqlDbType follows the entity property: strings are VarChar, Ide is UniqueIdentifier,
        /// Data_Alteracao is DateTime and SaveWeb is Bit.
        /// </summary>
        public override SqlParameter[] getParameters(Cidades obj)
        {
            SqlParameter[] parameters = new SqlParameter[]
            {
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.Cidade), SqlDbType.VarChar, obj.Cidade),
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.UF), SqlDbType.VarChar, obj.UF),
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.Cod_UF), SqlDbType.Int, (object)obj.Cod_UF),
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.Cod_Cidade), SqlDbType.Int, (object)obj.Cod_Cidade),
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.Data_Alteracao), SqlDbType.DateTime, (object)obj.Data_Alteracao),
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.Ide), SqlDbType.UniqueIdentifier, (object)obj.Ide),
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.Status), SqlDbType.Int, (object)obj.Status),
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.SaveWeb), SqlDbType.Bit, (object)obj.SaveWeb)
            };
            return parameters;
        }
        /// <summary>
        /// This is the INSERT column list. It must match allInsertValues entry for entry, because
        /// SQL pairs a column list and a VALUES list by position.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.Cidade)},
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.UF)},
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.Cod_UF)},
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.Cod_Cidade)},
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.Data_Alteracao)},
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.Ide)},
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.Status)},
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.SaveWeb)}
                    ";
        }
        /// <summary>
        /// These are the INSERT placeholders, one per column of allInsert and in the same order.
        /// Adding a column means adding it here, in allInsert and in getParameters together.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.Cidade)},
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.UF)},
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.Cod_UF)},
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.Cod_Cidade)},
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.Data_Alteracao)},
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.Ide)},
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.Status)},
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.SaveWeb)}
                    ";
        }
        /// <summary>
        /// This is the UPDATE SET list, with one equality per written column. Ide is absent because
        /// it forms the PK condition, and Id is never written.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.Cidade)},
                    {Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.UF)},
                    {Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.Cod_UF)},
                    {Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.Cod_Cidade)},
                    {Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.Data_Alteracao)},
                    {Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.Status)},
                    {Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.SaveWeb)}
                    ";
        }
        /// <summary>
        /// Copies one reader row into a new Cidades, reading each column at the ordinal that
        /// buildIndex stored. Each value is converted with the reader extension that matches the
        /// entity property type: string, int, DateTime, Guid or bool.
        /// </summary>
        public override Cidades fill(SqlDataReader dr)
        {
            var obj = new Cidades();
            obj.Cidade = dr.toString(Cidade);
            obj.UF = dr.toString(UF);
            obj.Id = dr.toInt(Id);
            obj.Cod_UF = dr.toInt(Cod_UF);
            obj.Cod_Cidade = dr.toInt(Cod_Cidade);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Ide = dr.toGuid(Ide);
            obj.Status = dr.toInt(Status);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }
        /// <summary>
        /// Cidades has no joined record, so a joined row is read the same way as a plain one.
        /// </summary>
        public override Cidades fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            return obj;
        }
        /// <summary>
        /// Looks up and stores the ordinal of each column in dr, optionally under alias. Run this
        /// once per reader before any fill call, since fill relies on these ordinals.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Cidade = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Cidade, dr, alias);
            UF = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.UF, dr, alias);
            Id = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Id, dr, alias);
            Cod_UF = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Cod_UF, dr, alias);
            Cod_Cidade = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Cod_Cidade, dr, alias);
            Data_Alteracao = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Data_Alteracao, dr, alias);
            Ide = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Ide, dr, alias);
            Status = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Status, dr, alias);
            SaveWeb = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.SaveWeb, dr, alias);
        }
        /// <summary>
        /// With no joined records, joined indexing is the same as plain indexing.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }
        /// <summary>
        /// This is the SELECT column list, which includes Id even though insert and update omit it.
        /// The alias is passed to each column so that it can agree with the alias given to
        /// buildIndex.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {Databases.SqlRecords.SqlField.get<int>(() => this.Cidade, alias)},
                {Databases.SqlRecords.SqlField.get<int>(() => this.UF, alias)},
                {Databases.SqlRecords.SqlField.get<int>(() => this.Id, alias)},
                {Databases.SqlRecords.SqlField.get<int>(() => this.Cod_UF, alias)},
                {Databases.SqlRecords.SqlField.get<int>(() => this.Cod_Cidade, alias)},
                {Databases.SqlRecords.SqlField.get<int>(() => this.Data_Alteracao, alias)},
                {Databases.SqlRecords.SqlField.get<int>(() => this.Ide, alias)},
                {Databases.SqlRecords.SqlField.get<int>(() => this.Status, alias)},
                {Databases.SqlRecords.SqlField.get<int>(() => this.SaveWeb, alias)}
                ";
        }
    }
}
