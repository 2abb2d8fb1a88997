/*
 * Maps the Marca table to its entity for the DataRecord machinery, in the same shape as
 * ManifestoDestinatarioEventoCoreDR. Its int fields hold reader column positions set by
 * buildIndex, fill reads a row through them, and the same fields, passed as lambdas, feed the
 * SqlField and SqlFilter helpers for the write statements and select list. All six fields appear
 * in every list, so each column is both written and read. buildIndex has to run against a reader
 * before fill uses it.
 */
using System;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
namespace DALCore.DataRecords
{
    public class MarcaCoreDR : DataRecord<Marca>
    {
        // Campos
        public int Ide;
        public int Codigo;
        public int Nome;
        /// <summary>
        /// This class spells the change-date field Data_Alteracao where
        /// ManifestoDestinatarioEventoCoreDR uses DataAlteracao, and every reference below uses
        /// this spelling.
        /// </summary>
        public int Data_Alteracao;
        public int Status;
        public int SaveWeb;

        //PK
        public override string PK
        {
            get
            {
                return SqlFilter.equalOnlyField(() => Ide);
            }
        }

        //DATAALTERACAO CONFIGURATION
        public override string DataAlteracaoForSave
        {
            get
            {
                // As in PK, the field is passed as an expression, so the helper gets the field
                // rather than the column position stored in it.
                return SqlFilter.lessOnlyField(() => Data_Alteracao);
            }
        }

        /// <summary>
        /// Six parameters in the same order as the insert lists; Ide goes as UniqueIdentifier and
        /// is read back by toGuid, SaveWeb as Bit and is read back by toBool.
        /// </summary>
        public override SqlParameter[] getParameters(Marca obj)
        {
            SqlParameter[] lista =
            {
                SqlDbParameter.create(SqlFilter.get(()=>Ide),System.Data.SqlDbType.UniqueIdentifier,obj.Ide),
                SqlDbParameter.create(SqlFilter.get(()=>Codigo),System.Data.SqlDbType.Int,obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(()=>Nome),System.Data.SqlDbType.VarChar,obj.Nome),
                SqlDbParameter.create(SqlFilter.get(()=>Data_Alteracao),System.Data.SqlDbType.DateTime,obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(()=>Status),System.Data.SqlDbType.Int,obj.Status),
                SqlDbParameter.create(SqlFilter.get(()=>SaveWeb),System.Data.SqlDbType.Bit,obj.SaveWeb)
            };

            return lista;
        }

        //INSERT BASE
        public override string allInsert()
        {
            // The leading blank line in the verbatim string is only whitespace in the SQL; the
            // column order here must match allInsertValues.
            return @"

                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Codigo) + @",
                    " + SqlField.onlyField(() => Nome) + @",
                    " + SqlField.onlyField(() => Data_Alteracao) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @"
                    ";
        }

        /*INSERTVALUES*/
        public override string allInsertValues()
        {
            // Placeholders come from the same SqlFilter.get calls that name the parameters in
            // getParameters.
            return @"

                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Codigo) + @",
                    " + SqlFilter.get(() => Nome) + @",
                    " + SqlFilter.get(() => Data_Alteracao) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => SaveWeb) + @"
                    ";
        }

        /*UPDATE*/
        public override string allUpdateValues()
        {
            // Assigns all six columns, Ide included.
            return @"

                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => Nome) + @",
                    " + SqlFilter.equalOnlyField(() => Data_Alteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @"
                    ";
        }

        //FILL
        public override Marca fill(SqlDataReader dr)
        {
            // Reads through the positions from buildIndex; if Nome was found at position 2,
            // dr.toString receives 2.
            Marca obj = new Marca();
            obj.Ide = dr.toGuid(Ide);
            obj.Codigo = dr.toInt(Codigo);
            obj.Nome = dr.toString(Nome);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Status = dr.toInt(Status);
            obj.SaveWeb = dr.toBool(SaveWeb);

            return obj;
        }

        //FILL JOIN
        public override Marca fillJoin(SqlDataReader dr)
        {
            // No joined columns, so join rows are read like plain rows.
            Marca obj = fill(dr);
            return obj;
        }

        //SET INDEX FIELDS
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Must assign every field fill reads; a field never assigned keeps the int default 0,
            // so fill would read column 0 for it.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }
        //SET INDEX FIELDS
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        //TABLE NAME
        public override string TABLE_NAME
        {
            get
            {
                return "Marca";
            }
        }
        public override string TABLE_ALIAS
        {
            get
            {
                // Table name with the class name as alias.
                return "Marca AS MarcaCoreDR";
            }
        }

        public override string allFields(string alias = null)
        {
            // Passes alias to each column of the select list.
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Codigo, alias) + @",
                " + SqlField.get(() => Nome, alias) + @",
                " + SqlField.get(() => Data_Alteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @"
                ";
        }
    }
}
