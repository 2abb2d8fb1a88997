/*
 * Maps rows of the Configuracao table to Configuracao objects and builds the SQL fragments used to
 * read and write them. The int fields do two jobs. Lambdas such as () => Filial pick out a column
 * for the Sql helpers, and the same fields hold that column's ordinal in the current reader.
 * buildIndex must run on a reader before fill, because fill reads every value by those ordinals.
 * The insert, values, update and select fragments all name the same seven columns in the same
 * order.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class ConfiguracaoCoreDR : DataRecord<Configuracao>
    {
        /// <summary>
        /// Each field holds the reader ordinal of its column. Until buildIndex runs, every field is
        /// 0, so fill would read every property from the first column.
        /// </summary>
        public int Filial;
        public int Tela;
        public int Config;
        public int Valor;
        public int Data_Alteracao;
        public int Status;
        public int SaveWeb;
        /// <summary>
        /// A row is identified by the three columns Filial, Tela and Config together. Two settings
        /// that share Filial and Tela but differ in Config are separate rows.
        /// </summary>
        public override string PK
        {
            get
            {
                return SqlFilter.equalOnlyField(() => Filial) + " AND " + SqlFilter.equalOnlyField(() => Tela) + " AND " + SqlFilter.equalOnlyField(() => Config);
            }
        }

        /// <summary>
        /// Builds a less-than condition on the Data_Alteracao column.
        /// </summary>
        public override string DataAlteracaoForSave
        {
            get
            {
                return SqlFilter.lessOnlyField(() => Data_Alteracao);
            }
        }

        /// <summary>
        /// Creates one parameter per column, named by the same SqlFilter.get call that
        /// allInsertValues places in the VALUES text, so the placeholders and parameters match.
        /// Tela and Config are sent as VarChar, and SaveWeb as Bit.
        /// </summary>
        public override SqlParameter[] getParameters(Configuracao obj)
        {
            var parameters = new SqlParameter[]
            {
                    SqlDbParameter.create(SqlFilter.get(() => Filial), SqlDbType.Int, obj.Filial),
                    SqlDbParameter.create(SqlFilter.get(() => Tela), SqlDbType.VarChar, obj.Tela),
                    SqlDbParameter.create(SqlFilter.get(() => Config), SqlDbType.VarChar, obj.Config),
                    SqlDbParameter.create(SqlFilter.get(() => Valor), SqlDbType.VarChar, obj.Valor),
                    SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
                    SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                    SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
            };
            return parameters;
        }

        public override string allInsert()
        {
            // The column order here must match the order in allInsertValues, or values land in the
            // wrong columns.
            return @"
                    " + SqlField.onlyField(() => Filial) + @",
                    " + SqlField.onlyField(() => Tela) + @",
                    " + SqlField.onlyField(() => Config) + @",
                    " + SqlField.onlyField(() => Valor) + @",
                    " + SqlField.onlyField(() => Data_Alteracao) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => SaveWeb) +
                    @"
                    ";
        }

        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Filial) + @",
                    " + SqlFilter.get(() => Tela) + @",
                    " + SqlFilter.get(() => Config) + @",
                    " + SqlFilter.get(() => Valor) + @",
                    " + SqlFilter.get(() => Data_Alteracao) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => SaveWeb) +
                    @"
                    ";
        }

        public override string allUpdateValues()
        {
            // Every column is assigned, including the three key columns that PK uses.
            return @"
                    " + SqlFilter.equalOnlyField(() => Filial) + @",
                    " + SqlFilter.equalOnlyField(() => Tela) + @",
                    " + SqlFilter.equalOnlyField(() => Config) + @",
                    " + SqlFilter.equalOnlyField(() => Valor) + @",
                    " + SqlFilter.equalOnlyField(() => Data_Alteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) +
                    @"
                    ";
        }

        public override Configuracao fill(SqlDataReader dr)
        {
            // Each ordinal comes from the last buildIndex call. Reusing this object on a reader
            // with a different column layout needs a fresh buildIndex first.
            var o = new Configuracao();
            o.Filial = dr.toInt(Filial);
            o.Tela = dr.toString(Tela);
            o.Config = dr.toString(Config);
            o.Valor = dr.toString(Valor);
            o.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            o.Status = dr.toInt(Status);
            o.SaveWeb = dr.toBool(SaveWeb);
            return o;
        }

        public override Configuracao fillJoin(SqlDataReader dr)
        {
            // The mapping has no joined tables, so a join row is filled exactly like a plain row.
            Configuracao o = fill(dr);
            return o;
        }

        /// <summary>
        /// The alias is passed to getIndex so columns selected through allFields with the same
        /// alias can be found.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Filial = SqlFunction.getIndex(() => Filial, dr, alias);
            Tela = SqlFunction.getIndex(() => Tela, dr, alias);
            Config = SqlFunction.getIndex(() => Config, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // A join needs no extra ordinals beyond the table's own seven columns.
            buildIndex(dr, alias);
        }

        public override string allFields(string alias = null)
        {
            // The alias passed here should be the one later given to buildIndex, so the selected
            // columns are found by the same lookup.
            return @"
                " + SqlField.get(() => Filial, alias) + @",
                " + SqlField.get(() => Tela, alias) + @",
                " + SqlField.get(() => Config, alias) + @",
                " + SqlField.get(() => Valor, alias) + @",
                " + SqlField.get(() => Data_Alteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) +
                @"
                ";
        }

        public override string TABLE_NAME { get { return "Configuracao"; } }
        /// <summary>
        /// Gives the table the alias ConfiguracaoCoreDR for queries that use this form instead of
        /// TABLE_NAME.
        /// </summary>
        public override string TABLE_ALIAS { get { return "Configuracao AS ConfiguracaoCoreDR"; } }
    }
}
