/*
 * Maps the Carga_Tributaria table to the Carga_Tributaria entity for the DataRecord base class;
 * the int fields hold reader column positions, not row values. Each field is passed through a
 * lambda to the SqlField, SqlFilter and SqlFunction helpers, which build column lists, parameter
 * names, assignments and conditions from it. A read first calls buildIndex on a SqlDataReader to
 * store each column's ordinal, then fill for each row, which reads through those stored ordinals.
 * A write pairs the parameters from getParameters with the text from allInsert and
 * allInsertValues, or from allUpdateValues.
 */
using Entity;
using Util;
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class Carga_TributariaCoreDR : DataRecord<Carga_Tributaria>
    {
        /// <summary>
        /// Column ordinals set by buildIndex and read by fill, one per table column; they start at
        /// zero, so an instance must be indexed against the current reader before fill is called,
        /// or every read would use column 0.
        /// </summary>
        public int Ordem;
        public int NCM;
        public int Ex;
        public int Aliq_Nacional;
        public int Aliq_Importado;
        public int Tabela;
        public int Data_Alteracao;
        public int Ide;
        public int AliqEstadual;
        public int AliqMunicipal;
        public int InicioVigencia;
        public int FimVigencia;
        public int Status;
        public int SaveWeb;
               
        /// <summary>
        /// Plain table name; TABLE_ALIAS below gives the same table under this class's name as its
        /// alias.
        /// </summary>
        public override string TABLE_NAME { get; } = "Carga_Tributaria";

        /// <summary>
        /// The alias matches the class name, so field references built with that alias point at
        /// this table.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Carga_Tributaria AS Carga_TributariaCoreDR";

        public override string PK
        {
            get 
            {
                // Equality condition on Ide, the column that getParameters sends as a
                // UniqueIdentifier.
                return SqlFilter.equalOnlyField(() => Ide);
            }
        }

        public override string DataAlteracaoForSave
        {
            get
            {
                // Built with lessOnlyField on Data_Alteracao, where PK uses equalOnlyField on Ide,
                // so this is a less-than comparison rather than an equality.
                return SqlFilter.lessOnlyField(() => Data_Alteracao);
            }
        }
        
        /// <summary>
        /// Builds 14 parameters, one per field, with SQL types that match the entity values: NCM
        /// and Ex as VarChar, the four rates as Decimal, the dates as DateTime, Ide as
        /// UniqueIdentifier and SaveWeb as Bit. The names come from SqlFilter.get, the same call
        /// that allInsertValues and allUpdateValues use for placeholders, so each placeholder finds
        /// its parameter by name.
        /// </summary>
        public override SqlParameter[] getParameters(Carga_Tributaria obj)
        {
            SqlParameter[] parameters =
            {
                SqlDbParameter.create(SqlFilter.get(() => Ordem), System.Data.SqlDbType.Int, obj.Ordem),
                SqlDbParameter.create(SqlFilter.get(() => NCM), System.Data.SqlDbType.VarChar, obj.NCM),
                SqlDbParameter.create(SqlFilter.get(() => Ex), System.Data.SqlDbType.VarChar, obj.Ex),
                SqlDbParameter.create(SqlFilter.get(() => Aliq_Nacional), System.Data.SqlDbType.Decimal, obj.Aliq_Nacional),
                SqlDbParameter.create(SqlFilter.get(() => Aliq_Importado), System.Data.SqlDbType.Decimal, obj.Aliq_Importado),
                SqlDbParameter.create(SqlFilter.get(() => Tabela), System.Data.SqlDbType.Int, obj.Tabela),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => AliqEstadual), System.Data.SqlDbType.Decimal, obj.AliqEstadual),
                SqlDbParameter.create(SqlFilter.get(() => AliqMunicipal), System.Data.SqlDbType.Decimal, obj.AliqMunicipal),
                SqlDbParameter.create(SqlFilter.get(() => InicioVigencia), System.Data.SqlDbType.DateTime, obj.InicioVigencia),
                SqlDbParameter.create(SqlFilter.get(() => FimVigencia), System.Data.SqlDbType.DateTime, obj.FimVigencia),
                SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),
            };

            return parameters;
        }

        /// <summary>
        /// Column list for an INSERT, with 13 entries in the same order as allInsertValues; the two
        /// lists must stay aligned one for one, or a value would land in the wrong column.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField(() => Ordem) + @",
                    " + SqlField.onlyField(() => NCM) + @",
                    " + SqlField.onlyField(() => Ex) + @",
                    " + SqlField.onlyField(() => Aliq_Nacional) + @",
                    " + SqlField.onlyField(() => Aliq_Importado) + @",
                    " + SqlField.onlyField(() => Tabela) + @",
                    " + SqlField.onlyField(() => Data_Alteracao) + @",
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => AliqEstadual) + @",
                    " + SqlField.onlyField(() => AliqMunicipal) + @",
                    " + SqlField.onlyField(() => InicioVigencia) + @",
                    " + SqlField.onlyField(() => FimVigencia) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Placeholder list for the INSERT, matching allInsert entry by entry; each placeholder is
        /// produced by SqlFilter.get, the same call that names the parameters in getParameters.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Ordem) + @",
                    " + SqlFilter.get(() => NCM) + @",
                    " + SqlFilter.get(() => Ex) + @",
                    " + SqlFilter.get(() => Aliq_Nacional) + @",
                    " + SqlFilter.get(() => Aliq_Importado) + @",
                    " + SqlFilter.get(() => Tabela) + @",
                    " + SqlFilter.get(() => Data_Alteracao) + @",
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => AliqEstadual) + @",
                    " + SqlFilter.get(() => AliqMunicipal) + @",
                    " + SqlFilter.get(() => InicioVigencia) + @",
                    " + SqlFilter.get(() => FimVigencia) + @",
                    " + SqlFilter.get(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Comma-separated column-equals-parameter pairs for an UPDATE, covering all 14 fields,
        /// including Ide and Status.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ordem) + @",
                    " + SqlFilter.equalOnlyField(() => NCM) + @",
                    " + SqlFilter.equalOnlyField(() => Ex) + @",
                    " + SqlFilter.equalOnlyField(() => Aliq_Nacional) + @",
                    " + SqlFilter.equalOnlyField(() => Aliq_Importado) + @",
                    " + SqlFilter.equalOnlyField(() => Tabela) + @",
                    " + SqlFilter.equalOnlyField(() => Data_Alteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => AliqEstadual) + @",
                    " + SqlFilter.equalOnlyField(() => AliqMunicipal) + @",
                    " + SqlFilter.equalOnlyField(() => InicioVigencia) + @",
                    " + SqlFilter.equalOnlyField(() => FimVigencia) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @"

                    ";
        }
        
        /// <summary>
        /// Reads one row by using the ordinals that buildIndex stored, not by looking up column
        /// names, so the reader must be the one buildIndex indexed. Each typed reader call matches
        /// the SQL type given in getParameters: for example, Ide is read with toGuid and SaveWeb
        /// with toBool.
        /// </summary>
        public override Carga_Tributaria fill(SqlDataReader dr)
        {
            Carga_Tributaria obj = new Carga_Tributaria();
            obj.Ordem = dr.toInt(Ordem);
            obj.NCM = dr.toString(NCM);
            obj.Ex = dr.toString(Ex);
            obj.Aliq_Nacional = dr.toDecimal(Aliq_Nacional);
            obj.Aliq_Importado = dr.toDecimal(Aliq_Importado);
            obj.Tabela = dr.toInt(Tabela);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Ide = dr.toGuid(Ide);
            obj.AliqEstadual = dr.toDecimal(AliqEstadual);
            obj.AliqMunicipal = dr.toDecimal(AliqMunicipal);
            obj.InicioVigencia = dr.toDateTime(InicioVigencia);
            obj.FimVigencia = dr.toDateTime(FimVigencia);
            obj.Status = dr.toInt(Status);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }
        
        public override Carga_Tributaria fillJoin(SqlDataReader dr)
        {
            // The record has no joined tables, so a join read is the same as a plain fill.
            Carga_Tributaria obj = fill(dr);
            return obj;
        }

        /// <summary>
        /// Stores each column's ordinal in the reader; alias is passed through to getIndex, so
        /// columns selected with an alias prefix by allFields can be found under that same alias.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ordem = SqlFunction.getIndex(() => Ordem, dr, alias);
            NCM = SqlFunction.getIndex(() => NCM, dr, alias);
            Ex = SqlFunction.getIndex(() => Ex, dr, alias);
            Aliq_Nacional = SqlFunction.getIndex(() => Aliq_Nacional, dr, alias);
            Aliq_Importado = SqlFunction.getIndex(() => Aliq_Importado, dr, alias);
            Tabela = SqlFunction.getIndex(() => Tabela, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            AliqEstadual = SqlFunction.getIndex(() => AliqEstadual, dr, alias);
            AliqMunicipal = SqlFunction.getIndex(() => AliqMunicipal, dr, alias);
            InicioVigencia = SqlFunction.getIndex(() => InicioVigencia, dr, alias);
            FimVigencia = SqlFunction.getIndex(() => FimVigencia, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // Delegates to buildIndex because there are no joined columns to index.
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Select list of all 14 columns, optionally qualified with alias; use the same alias with
        /// buildIndex so the ordinals it looks up match these columns.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => Ordem, alias) + @",
                " + SqlField.get(() => NCM, alias) + @",
                " + SqlField.get(() => Ex, alias) + @",
                " + SqlField.get(() => Aliq_Nacional, alias) + @",
                " + SqlField.get(() => Aliq_Importado, alias) + @",
                " + SqlField.get(() => Tabela, alias) + @",
                " + SqlField.get(() => Data_Alteracao, alias) + @",
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => AliqEstadual, alias) + @",
                " + SqlField.get(() => AliqMunicipal, alias) + @",
                " + SqlField.get(() => InicioVigencia, alias) + @",
                " + SqlField.get(() => FimVigencia, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @"
                ";
        }
    }
}
