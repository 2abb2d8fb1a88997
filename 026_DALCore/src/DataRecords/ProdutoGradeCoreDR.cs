/*
 * Maps the ProdutoGrade table to Entity.ProdutoGrade objects for the DataRecord base class. It
 * supplies the table name and alias, the select, insert and update column lists, the SqlParameter
 * array for a save, and the code that turns a SqlDataReader row into an entity. The public int
 * fields do double duty: passed as lambdas they name a column for the helpers, and after
 * buildIndex they hold that column's ordinal in the current reader. A read calls buildIndex or
 * buildIndexJoin on the reader first, then fill or fillJoin per row.
 */
namespace DALCore.DataRecords
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq.Expressions;

    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;

    using Entity;
    using Util;
    using Util.Extensions;

    /// <summary>
    /// An instance holds state, because the ordinals written by buildIndex belong to one reader's
    /// column layout. An instance reused for a query with a different select list must be rebuilt
    /// before fill.
    /// </summary>
    public class ProdutoGradeCoreDR : DataRecord<Entity.ProdutoGrade>
    {
        // Fields
        public int Id;
        /// <summary>
        /// Like Id above, each int field starts at 0 and holds a reader ordinal only once
        /// buildIndex has run. Before that, fill would read column 0 for every member.
        /// </summary>
        public int Ide;
        public int Produto__Codigo;
        public int Tamanho__Codigo;
        public int Cor__Codigo;
        public int Codigo;
        public int AlteracaoData;
        public int AlteracaoFuncionario;
        public int AlteracaoFuncionario__Ide;
        public int Status;
        public int Produto__Ide;
        public int CodigoEan;
        public int Tamanho__Ide;
        public int Cor__Ide;
        public int SaveWeb;
        // Fields by Relationships
        public TamanhoCoreDR TamanhoDR = new TamanhoCoreDR();
        /// <summary>
        /// The Tamanho and Cor records are created with this instance, so buildIndexJoin and
        /// fillJoin can use them at once; their ordinals are stored in them, not here.
        /// </summary>
        public CorCoreDR CorDR = new CorCoreDR();
        public Estoque_AtualCoreDR Estoque_AtualDR;

        public override string TABLE_NAME { get; } = "ProdutoGrade";
        /// <summary>
        /// Gives the table the alias ProdutoGradeCoreDR, the same text as the class name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "ProdutoGrade AS ProdutoGradeCoreDR";

        /// <summary>
        /// Single-row filter built by SqlFilter.equalOnlyField from Ide, so the row key is the Ide
        /// value, sent as a UniqueIdentifier parameter, rather than the Id column.
        /// </summary>
        public override string PK
        {
            get
            {
                return SqlFilter.equalOnlyField(() => this.Ide);
            }
        }
        /// <summary>
        /// Filter built by SqlFilter.lessOnlyField from AlteracaoData; its parameter value comes
        /// from obj.AlteracaoData in getParameters.
        /// </summary>
        public override string DataAlteracaoForSave
        {
            get
            {
                return SqlFilter.lessOnlyField(() => this.AlteracaoData);
            }
        }

        /// <summary>
        /// Builds one parameter per mapped member, named by SqlFilter.get so the names match the
        /// placeholders in allInsertValues, allUpdateValues, PK and DataAlteracaoForSave. Id is
        /// included here although the insert and update lists never name it. A new column has to be
        /// added here, to the list methods, to fill and to buildIndex, under the same member name.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.ProdutoGrade obj)
        {
            SqlParameter[] ret = {
                                     SqlDbParameter.create(SqlFilter.get(() => Id), SqlDbType.Int, obj.Id)
                                     , SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide)
                                     , SqlDbParameter.create(SqlFilter.get(() => Produto__Codigo), SqlDbType.VarChar, obj.Produto__Codigo)
                                     , SqlDbParameter.create(SqlFilter.get(() => Tamanho__Codigo), SqlDbType.Int, obj.Tamanho__Codigo)
                                     , SqlDbParameter.create(SqlFilter.get(() => Cor__Codigo), SqlDbType.Int, obj.Cor__Codigo)
                                     , SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.VarChar, obj.Codigo)
                                     , SqlDbParameter.create(SqlFilter.get(() => AlteracaoData), SqlDbType.DateTime, obj.AlteracaoData)
                                     , SqlDbParameter.create(SqlFilter.get(() => AlteracaoFuncionario), SqlDbType.Int, obj.AlteracaoFuncionario)
                                     , SqlDbParameter.create(SqlFilter.get(() => AlteracaoFuncionario__Ide), SqlDbType.UniqueIdentifier, obj.AlteracaoFuncionario__Ide)
                                     , SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status)
                                     , SqlDbParameter.create(SqlFilter.get(() => Produto__Ide), SqlDbType.UniqueIdentifier, obj.Produto__Ide)
                                     , SqlDbParameter.create(SqlFilter.get(() => CodigoEan), SqlDbType.VarChar, obj.CodigoEan)
                                     , SqlDbParameter.create(SqlFilter.get(() => Tamanho__Ide), SqlDbType.UniqueIdentifier, obj.Tamanho__Ide)
                                     , SqlDbParameter.create(SqlFilter.get(() => Cor__Ide), SqlDbType.UniqueIdentifier, obj.Cor__Ide)
                                     , SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb)
                                 };
            return ret;
        }

        /// <summary>
        /// Column list for an INSERT. Its order must match allInsertValues item by item, because
        /// SQL pairs columns with values by position. Id is left out.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Produto__Codigo) + @",
                    " + SqlField.onlyField(() => Tamanho__Codigo) + @",
                    " + SqlField.onlyField(() => Cor__Codigo) + @",
                    " + SqlField.onlyField(() => Codigo) + @",
                    " + SqlField.onlyField(() => AlteracaoData) + @",
                    " + SqlField.onlyField(() => AlteracaoFuncionario) + @",
                    " + SqlField.onlyField(() => AlteracaoFuncionario__Ide) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => Produto__Ide) + @",
                    " + SqlField.onlyField(() => CodigoEan) + @",
                    " + SqlField.onlyField(() => Tamanho__Ide) + @",
                    " + SqlField.onlyField(() => Cor__Ide) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Values list for the same INSERT, using the same SqlFilter.get names as the parameters,
        /// in the same order as allInsert.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Produto__Codigo) + @",
                    " + SqlFilter.get(() => Tamanho__Codigo) + @",
                    " + SqlFilter.get(() => Cor__Codigo) + @",
                    " + SqlFilter.get(() => Codigo) + @",
                    " + SqlFilter.get(() => AlteracaoData) + @",
                    " + SqlFilter.get(() => AlteracaoFuncionario) + @",
                    " + SqlFilter.get(() => AlteracaoFuncionario__Ide) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => Produto__Ide) + @",
                    " + SqlFilter.get(() => CodigoEan) + @",
                    " + SqlFilter.get(() => Tamanho__Ide) + @",
                    " + SqlFilter.get(() => Cor__Ide) + @",
                    " + SqlFilter.get(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// SET list for an UPDATE, one assignment per column. Ide goes through the same helper and
        /// member that PK uses, so an update built from both writes back the key it filtered on.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Produto__Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => Tamanho__Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => Cor__Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => AlteracaoData) + @",
                    " + SqlFilter.equalOnlyField(() => AlteracaoFuncionario) + @",
                    " + SqlFilter.equalOnlyField(() => AlteracaoFuncionario__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => Produto__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => CodigoEan) + @",
                    " + SqlFilter.equalOnlyField(() => Tamanho__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Cor__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Reads one row into a new entity through the reader extension methods, each given the
        /// ordinal stored by buildIndex. The read types follow the SqlDbTypes in getParameters, for
        /// example Produto__Codigo as a string to match VarChar.
        /// </summary>
        public override Entity.ProdutoGrade fill(SqlDataReader dr)
        {
            Entity.ProdutoGrade ret = new Entity.ProdutoGrade();
            ret.Id = dr.toInt(Id);
            ret.Ide = dr.toGuid(Ide);
            ret.Produto__Codigo = dr.toString(Produto__Codigo);
            ret.Tamanho__Codigo = dr.toInt(Tamanho__Codigo);
            ret.Cor__Codigo = dr.toInt(Cor__Codigo);
            ret.Codigo = dr.toString(Codigo);
            ret.AlteracaoData = dr.toDateTime(AlteracaoData);
            ret.AlteracaoFuncionario = dr.toInt(AlteracaoFuncionario);
            ret.AlteracaoFuncionario__Ide = dr.toGuid(AlteracaoFuncionario__Ide);
            ret.Status = dr.toInt(Status);
            ret.Produto__Ide = dr.toGuid(Produto__Ide);
            ret.CodigoEan = dr.toString(CodigoEan);
            ret.Tamanho__Ide = dr.toGuid(Tamanho__Ide);
            ret.Cor__Ide = dr.toGuid(Cor__Ide);
            // Read as bool to match the Bit parameter type used for SaveWeb.
            ret.SaveWeb = dr.toBool(SaveWeb);
            return ret;
        }
        /// <summary>
        /// Fills the grade row and then its Tamanho and Cor from the same reader row. It needs
        /// buildIndexJoin, not just buildIndex, to have run on this reader, or the related records
        /// read with ordinals of 0.
        /// </summary>
        public override Entity.ProdutoGrade fillJoin(SqlDataReader dr)
        {
            var ret = this.fill(dr);
            ret.Tamanho = this.TamanhoDR.fill(dr);
            ret.Cor = this.CorDR.fill(dr);
            return ret;
        }

        /// <summary>
        /// Called once per reader, before any fill. Each lambda names the column, and the ordinal
        /// returned replaces that same field's value. The alias should be the one passed to
        /// allFields so the names line up.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Produto__Codigo = SqlFunction.getIndex(() => Produto__Codigo, dr, alias);
            Tamanho__Codigo = SqlFunction.getIndex(() => Tamanho__Codigo, dr, alias);
            Cor__Codigo = SqlFunction.getIndex(() => Cor__Codigo, dr, alias);
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            AlteracaoData = SqlFunction.getIndex(() => AlteracaoData, dr, alias);
            AlteracaoFuncionario = SqlFunction.getIndex(() => AlteracaoFuncionario, dr, alias);
            AlteracaoFuncionario__Ide = SqlFunction.getIndex(() => AlteracaoFuncionario__Ide, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr, alias);
            CodigoEan = SqlFunction.getIndex(() => CodigoEan, dr, alias);
            Tamanho__Ide = SqlFunction.getIndex(() => Tamanho__Ide, dr, alias);
            Cor__Ide = SqlFunction.getIndex(() => Cor__Ide, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }
        /// <summary>
        /// Resolves this record's ordinals with alias, then the related records' ordinals with no
        /// alias. Their columns must therefore appear in the select list under the names those
        /// records look up by default.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            // Runs after this record's own buildIndex; the two related records keep separate
            // ordinal sets in their own fields.
            this.TamanhoDR.buildIndex(dr);
            this.CorDR.buildIndex(dr);
        }

        /// <summary>
        /// Select list, optionally qualified by alias. Unlike the insert and update lists it
        /// includes Id, so reads return Id although writes never set it.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Produto__Codigo, alias) + @",
                " + SqlField.get(() => Tamanho__Codigo, alias) + @",
                " + SqlField.get(() => Cor__Codigo, alias) + @",
                " + SqlField.get(() => Codigo, alias) + @",
                " + SqlField.get(() => AlteracaoData, alias) + @",
                " + SqlField.get(() => AlteracaoFuncionario, alias) + @",
                " + SqlField.get(() => AlteracaoFuncionario__Ide, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => Produto__Ide, alias) + @",
                " + SqlField.get(() => CodigoEan, alias) + @",
                " + SqlField.get(() => Tamanho__Ide, alias) + @",
                " + SqlField.get(() => Cor__Ide, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @"
                ";
        }
    }
}
