/*
 * Maps rows of the Setor table to Setor entities and back. Its int fields store reader column
 * ordinals set by buildIndex, and fill reads the row through them. getParameters, allInsert,
 * allInsertValues and allUpdateValues build the column lists and parameters for writes, and the
 * three lists share one column order. Unlike RomaneioCoreDR, it overrides DataAlteracaoForSave and
 * has no joined records, so its join methods do the same work as the plain ones.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Linq.Expressions;
using Entity;
using Util;
using Util.Extensions;
using DALCore.Databases.SqlRecords;
using DALCore.Databases;

namespace DALCore.DataRecords
{
    public class SetorCoreDR : DataRecord<Setor>
    {
        public override string TABLE_NAME { get; } = "Setor";
        public override string TABLE_ALIAS { get; } = "Setor AS SetorCoreDR";

        /// <summary>
        /// These are column ordinals, not values, and stay at 0 until buildIndex runs.
        /// </summary>
        public int Ide, Codigo, Nome, Data_Alteracao, Ordem, Status, SaveWeb;

        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// This is built from Data_Alteracao with SqlFilter.lessOnlyField, next to the equality
        /// condition on Ide that PK supplies.
        /// </summary>
        public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => Data_Alteracao); }


        /// <summary>
        /// Ordem is sent as VarChar, matching fill, which reads it with toString. SaveWeb is sent
        /// as Bit.
        /// </summary>
        public override SqlParameter[] getParameters(Setor obj)
        {
            return new[]{
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Ordem), SqlDbType.VarChar, obj.Ordem),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb)
                
            };
        }

        /// <summary>
        /// The column order must match allInsertValues position for position.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Codigo) + @",
                    " + SqlField.onlyField(() => Nome) + @",
                    " + SqlField.onlyField(() => Data_Alteracao) + @",
                    " + SqlField.onlyField(() => Ordem) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// The placeholders are in the same order as allInsert, and each is named the same as one
        /// parameter from getParameters.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Codigo) + @",
                    " + SqlFilter.get(() => Nome) + @",
                    " + SqlFilter.get(() => Data_Alteracao) + @",
                    " + SqlFilter.get(() => Ordem) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => SaveWeb) + @"
                    ";
        }


        /// <summary>
        /// Ide is included among the assigned columns as well as forming the PK condition.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => Nome) + @",
                    " + SqlFilter.equalOnlyField(() => Data_Alteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Ordem) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Each property is read at the ordinal from the last buildIndex call. SaveWeb is read with
        /// toBool and Ordem as a string.
        /// </summary>
        public override Setor fill(SqlDataReader dr)
        {
            var data = new Setor();
            
                data.Ide = dr.toGuid(Ide);
                data.Codigo = dr.toInt(Codigo);
                data.Nome = dr.toString(Nome);
                data.Data_Alteracao = dr.toDateTime(Data_Alteracao);
                data.Ordem = dr.toString(Ordem);
                data.Status = dr.toInt(Status);
                data.SaveWeb = dr.toBool(SaveWeb);
                
            return data;
        }


        /// <summary>
        /// No related entity is loaded, so the result equals fill.
        /// </summary>
        public override Setor fillJoin(SqlDataReader dr)
        {
            var data = fill(dr);
            
            return data;
        }
        

        /// <summary>
        /// Passing an alias makes every lookup use it, so it must match the prefix used when the
        /// select list was built.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            
                Ide = SqlFunction.getIndex(() => Ide, dr, alias);
                Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
                Nome = SqlFunction.getIndex(() => Nome, dr, alias);
                Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
                Ordem = SqlFunction.getIndex(() => Ordem, dr, alias);
                Status = SqlFunction.getIndex(() => Status, dr, alias);
                SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// There are no joined records to index, so this only forwards to buildIndex with the same
        /// alias.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            
            
        }

        /// <summary>
        /// The field order matches the ordinals resolved in buildIndex. Every column read by fill
        /// is listed, so a reader from this select has them all.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Codigo, alias) + @",
                " + SqlField.get(() => Nome, alias) + @",
                " + SqlField.get(() => Data_Alteracao, alias) + @",
                " + SqlField.get(() => Ordem, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @"
                ";
        }

    }
}
