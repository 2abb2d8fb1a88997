/*
 * Maps the Classes table to Classe entities for the DataRecord base, and can also read a joined
 * photo row through a nested Classe_FotoCoreDR. Each int field holds a reader column ordinal that
 * buildIndex sets and fill reads, and the member expressions on those fields give the SQL helpers
 * their column and parameter names. For joined queries, buildIndexJoin indexes both this record
 * and FotoDR, and fillJoin then builds the Classe and attaches the photo read from the same row.
 * Id is selected and read but never inserted, updated or passed as a parameter.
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
    public class ClasseCoreDR : Databases.DataRecord<Classe>
    {
        public override string TABLE_NAME { get; } = "Classes";
        /// <summary>
        /// The table is given the alias ClasseCoreDR, the class name, for queries that use
        /// TABLE_ALIAS.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Classes AS ClasseCoreDR";
        /// <summary>
        /// These fields hold column ordinals in the current reader and stay 0 until buildIndex sets
        /// them.
        /// </summary>
        public int Ide;
        public int Id;
        public int Codigo;
        public int Nome;
        public int DataAlteracao;
        public int Status;
        public int IdMercos;
        public int IdNuvemShop;
        public int SaveWeb;
        public Classificacao_MercadologicaCoreDR Classificacao_MercadologicaCoreDR;
        /// <summary>
        /// This is an equality condition on Ide, the column used as the row key.
        /// </summary>
        public override string PK { get { return Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.Ide); } }
        /// <summary>
        /// This is a less-than condition on DataAlteracao from SqlFilter.lessOnlyField, exposed to
        /// the base class through this override.
        /// </summary>
        public override string DataAlteracaoForSave { get { return Databases.SqlRecords.SqlFilter.lessOnlyField<int>(() => this.DataAlteracao); } }
        /// <summary>
        /// This nested record reads the photo columns of a joined query. It is created with the
        /// instance, so buildIndexJoin and fillJoin can use it directly.
        /// </summary>
        public Classe_FotoCoreDR FotoDR = new Classe_FotoCoreDR();
        /// <summary>
        /// Builds one parameter per written column, named by SqlFilter.get to match the
        /// placeholders in allInsertValues. IdNuvemShop is BigInt to carry the long that fill reads
        /// with toLong, Ide is UniqueIdentifier and SaveWeb is Bit.
        /// </summary>
        public override SqlParameter[] getParameters(Classe obj)
        {
            SqlParameter[] parameters = new SqlParameter[]
            {
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.Ide), SqlDbType.UniqueIdentifier, (object)obj.Ide),
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.Codigo), SqlDbType.Int, (object)obj.Codigo),
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.Nome), SqlDbType.VarChar, obj.Nome),
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.DataAlteracao), SqlDbType.DateTime, (object)obj.DataAlteracao),
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.Status), SqlDbType.Int, (object)obj.Status),
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.IdMercos), SqlDbType.Int, (object)obj.IdMercos),
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.IdNuvemShop), SqlDbType.BigInt, (object)obj.IdNuvemShop),
                Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get<int>(() => this.SaveWeb), SqlDbType.Bit, (object)obj.SaveWeb)
            };
            return parameters;
        }
        /// <summary>
        /// INSERT column list. Status is included here and in allInsertValues, so a new row takes
        /// the Status value that getParameters supplies.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.Ide)},
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.Codigo)},
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.Nome)},
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.DataAlteracao)},
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.Status)},
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.IdMercos)},
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.IdNuvemShop)},
                    {Databases.SqlRecords.SqlField.onlyField<int>(() => this.SaveWeb)}";
        }
        /// <summary>
        /// These are the VALUES placeholders, matched position for position with allInsert. Their
        /// names come from SqlFilter.get on the same members that getParameters uses, so the two
        /// stay in step.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.Ide)},
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.Codigo)},
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.Nome)},
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.DataAlteracao)},
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.Status)},
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.IdMercos)},
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.IdNuvemShop)},
                    {Databases.SqlRecords.SqlFilter.get<int>(() => this.SaveWeb)}";
        }
        /// <summary>
        /// This is the UPDATE SET list. Codigo is absent, so an update leaves the stored Codigo
        /// unchanged, while every other written column, Ide included, is set from its parameter.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.Ide)},
                    {Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.Nome)},
                    {Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.DataAlteracao)},
                    {Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.Status)},
                    {Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.IdMercos)},
                    {Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.IdNuvemShop)},
                    {Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => this.SaveWeb)}";
        }
        /// <summary>
        /// Copies one reader row into a new Classe, reading each column at the ordinal that
        /// buildIndex stored. Each value is converted by property type, for example a Guid for Ide
        /// and a long for IdNuvemShop.
        /// </summary>
        public override Classe fill(SqlDataReader dr)
        {
            var obj = new Classe();
            obj.Ide = dr.toGuid(Ide);
            obj.Codigo = dr.toInt(Codigo);
            obj.Nome = dr.toString(Nome);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.IdMercos = dr.toInt(IdMercos);
            obj.IdNuvemShop = dr.toLong(IdNuvemShop);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }
        /// <summary>
        /// Reads the Classe first, then reads the photo columns of the same row into Classe_Foto.
        /// FotoDR's ordinals come from buildIndexJoin, so that call must come before this one on
        /// the reader.
        /// </summary>
        public override Classe fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.Classe_Foto = FotoDR.fill(dr);
            return obj;
        }
        /// <summary>
        /// Stores each column's ordinal in dr, optionally under alias. It must run once per reader
        /// before fill.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Ide, dr, alias);
            Codigo = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Codigo, dr, alias);
            Nome = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Nome, dr, alias);
            DataAlteracao = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.DataAlteracao, dr, alias);
            Status = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Status, dr, alias);
            IdMercos = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IdMercos, dr, alias);
            IdNuvemShop = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IdNuvemShop, dr, alias);
            SaveWeb = Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.SaveWeb, dr, alias);
        }
        /// <summary>
        /// Indexes this record's columns under alias, then indexes FotoDR's columns with its
        /// default alias.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            FotoDR.buildIndex(dr);
        }
        /// <summary>
        /// This is the SELECT column list, which includes Id even though insert and update omit it.
        /// Each column gets the alias, so that it can agree with the alias given to buildIndex.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                    {Databases.SqlRecords.SqlField.get<int>(() => this.Ide, alias)},
                    {Databases.SqlRecords.SqlField.get<int>(() => this.Codigo, alias)},
                    {Databases.SqlRecords.SqlField.get<int>(() => this.Nome, alias)},
                    {Databases.SqlRecords.SqlField.get<int>(() => this.DataAlteracao, alias)},
                    {Databases.SqlRecords.SqlField.get<int>(() => this.Status, alias)},
                    {Databases.SqlRecords.SqlField.get<int>(() => this.IdMercos, alias)},
                    {Databases.SqlRecords.SqlField.get<int>(() => this.IdNuvemShop, alias)},
                    {Databases.SqlRecords.SqlField.get<int>(() => this.SaveWeb, alias)}
                    ";
        }
    }
}
