/*
 * Maps rows of the NFe_WebServices table to NFe_WebService entities and builds the SQL fragments
 * and parameters used to read and write them. Each public int field stands for one column. After
 * buildIndex runs on a SqlDataReader, each field holds that column's ordinal in the result set,
 * and fill reads every value through those ordinals with a conversion that fits the column. The
 * insert list, value placeholders, update list and getParameters all cover the same ten columns,
 * which is every column but ID, in the same order. A column added or removed has to change in each
 * of them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DALCore.DataRecords {

    public class NfeWebServiceCoreDR : DataRecord<NFe_WebService> {

        public override string TABLE_NAME { get; } = "NFe_WebServices";
        public override string TABLE_ALIAS { get; } = "NFe_WebServices AS NfeWebServiceCoreDR";
        /// <summary>
        /// These ints start at 0 and hold reader column positions, not column values. The entity
        /// properties they feed have other types, such as the string UF or the decimal Versao, so
        /// the int type here says nothing about the data.
        /// </summary>
        public int ID;
        public int UF;
        public int Ambiente;
        public int URL;
        public int Servico;
        public int Versao;
        public int Data_Alteracao;
        public int Ide;
        public int CodCidade;
        public int SaveWeb;
        public int Status;
        /// <summary>
        /// The key fragment is built on Ide, the column read as a Guid, not on ID.
        /// </summary>
        public override string PK {
            get {
                return SqlFilter.equalOnlyField<Int32>(() => Ide);
            }
        }
        public override string DataAlteracaoForSave {
            get {
                return SqlFilter.lessOnlyField<Int32>(() => Data_Alteracao);
            }
        }
        /// <summary>
        /// Lists all eleven columns, ID included, for a SELECT, passing the optional alias to
        /// SqlField for each one. buildIndex takes the same alias parameter for its column lookups.
        /// </summary>
        public override string allFields(string alias = null) {
            return @"
                " + SqlField.get<Int32>(() => ID, alias) + @",
                " + SqlField.get<Int32>(() => UF, alias) + @",
                " + SqlField.get<Int32>(() => Ambiente, alias) + @",
                " + SqlField.get<Int32>(() => URL, alias) + @",
                " + SqlField.get<Int32>(() => Servico, alias) + @",
                " + SqlField.get<Int32>(() => Versao, alias) + @",
                " + SqlField.get<Int32>(() => Data_Alteracao, alias) + @",
                " + SqlField.get<Int32>(() => Ide, alias) + @",
                " + SqlField.get<Int32>(() => CodCidade, alias) + @",
                " + SqlField.get<Int32>(() => SaveWeb, alias) + @",
                " + SqlField.get<Int32>(() => Status, alias) + @"
                ";
        }
        /// <summary>
        /// ID is left out here and in allInsertValues, allUpdateValues and getParameters, so this
        /// record reads ID but never writes it.
        /// </summary>
        public override string allInsert() {
            return @"
                    " + SqlField.onlyField<Int32>(() => UF) + @",
                    " + SqlField.onlyField<Int32>(() => Ambiente) + @",
                    " + SqlField.onlyField<Int32>(() => URL) + @",
                    " + SqlField.onlyField<Int32>(() => Servico) + @",
                    " + SqlField.onlyField<Int32>(() => Versao) + @",
                    " + SqlField.onlyField<Int32>(() => Data_Alteracao) + @",
                    " + SqlField.onlyField<Int32>(() => Ide) + @",
                    " + SqlField.onlyField<Int32>(() => CodCidade) + @",
                    " + SqlField.onlyField<Int32>(() => SaveWeb) + @",
                    " + SqlField.onlyField<Int32>(() => Status) + @"
                    ";
        }
        /// <summary>
        /// Gives one placeholder per column in allInsert, in the same order. getParameters names
        /// its parameters with these same SqlFilter.get calls, which ties each placeholder to its
        /// value.
        /// </summary>
        public override string allInsertValues() {
            return @"
                    " + SqlFilter.get<Int32>(() => UF) + @",
                    " + SqlFilter.get<Int32>(() => Ambiente) + @",
                    " + SqlFilter.get<Int32>(() => URL) + @",
                    " + SqlFilter.get<Int32>(() => Servico) + @",
                    " + SqlFilter.get<Int32>(() => Versao) + @",
                    " + SqlFilter.get<Int32>(() => Data_Alteracao) + @",
                    " + SqlFilter.get<Int32>(() => Ide) + @",
                    " + SqlFilter.get<Int32>(() => CodCidade) + @",
                    " + SqlFilter.get<Int32>(() => SaveWeb) + @",
                    " + SqlFilter.get<Int32>(() => Status) + @"
                    ";
        }
        /// <summary>
        /// The SET list also assigns Ide, the column PK filters on.
        /// </summary>
        public override string allUpdateValues() {
            return @"
                    " + SqlFilter.equalOnlyField<Int32>(() => UF) + @",
                    " + SqlFilter.equalOnlyField<Int32>(() => Ambiente) + @",
                    " + SqlFilter.equalOnlyField<Int32>(() => URL) + @",
                    " + SqlFilter.equalOnlyField<Int32>(() => Servico) + @",
                    " + SqlFilter.equalOnlyField<Int32>(() => Versao) + @",
                    " + SqlFilter.equalOnlyField<Int32>(() => Data_Alteracao) + @",
                    " + SqlFilter.equalOnlyField<Int32>(() => Ide) + @",
                    " + SqlFilter.equalOnlyField<Int32>(() => CodCidade) + @",
                    " + SqlFilter.equalOnlyField<Int32>(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField<Int32>(() => Status) + @"
                    ";
        }
        /// <summary>
        /// Must run on the reader before fill, because it stores each column's position, looked up
        /// under the given alias, in the matching field. Without it every field stays 0, and fill
        /// would read column 0 for all eleven properties.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null) {
            ID = SqlFunction.getIndex<Int32>(() => ID, dr, alias);
            UF = SqlFunction.getIndex<Int32>(() => UF, dr, alias);
            Ambiente = SqlFunction.getIndex<Int32>(() => Ambiente, dr, alias);
            URL = SqlFunction.getIndex<Int32>(() => URL, dr, alias);
            Servico = SqlFunction.getIndex<Int32>(() => Servico, dr, alias);
            Versao = SqlFunction.getIndex<Int32>(() => Versao, dr, alias);
            Data_Alteracao = SqlFunction.getIndex<Int32>(() => Data_Alteracao, dr, alias);
            Ide = SqlFunction.getIndex<Int32>(() => Ide, dr, alias);
            CodCidade = SqlFunction.getIndex<Int32>(() => CodCidade, dr, alias);
            SaveWeb = SqlFunction.getIndex<Int32>(() => SaveWeb, dr, alias);
            Status = SqlFunction.getIndex<Int32>(() => Status, dr, alias);
        }
        /// <summary>
        /// No related record is joined here, so the join path reuses the plain index logic, and
        /// fillJoin reuses fill.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) {
            buildIndex(dr, alias);
        }
        /// <summary>
        /// Reads the reader's current row into a new entity through the ordinals from buildIndex.
        /// Each conversion matches the SqlDbType in getParameters; for example, Versao is read with
        /// toDecimal and sent as Decimal.
        /// </summary>
        public override NFe_WebService fill(SqlDataReader dr) {
            NFe_WebService i = new NFe_WebService();
            i.ID = dr.toInt(ID);
            i.UF = dr.toString(UF);
            i.Ambiente = dr.toInt(Ambiente);
            i.URL = dr.toString(URL);
            i.Servico = dr.toString(Servico);
            i.Versao = dr.toDecimal(Versao);
            i.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            i.Ide = dr.toGuid(Ide);
            i.CodCidade = dr.toInt(CodCidade);
            i.SaveWeb = dr.toBool(SaveWeb);
            i.Status = dr.toInt(Status);
            return i;
        }
        public override NFe_WebService fillJoin(SqlDataReader dr) {
            NFe_WebService i = fill(dr);
            return i;
        }
        /// <summary>
        /// Types come from the entity side: VarChar for the strings UF, URL and Servico,
        /// UniqueIdentifier for Ide, Bit for SaveWeb, and DateTime for Data_Alteracao.
        /// </summary>
        public override SqlParameter[] getParameters(NFe_WebService obj) {
            SqlParameter[] i = new SqlParameter[] { 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => UF), SqlDbType.VarChar, obj.UF), 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => Ambiente), SqlDbType.Int, obj.Ambiente), 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => URL), SqlDbType.VarChar, obj.URL), 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => Servico), SqlDbType.VarChar, obj.Servico), 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => Versao), SqlDbType.Decimal, obj.Versao), 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao), 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide), 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => CodCidade), SqlDbType.Int, obj.CodCidade), 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb), 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => Status), SqlDbType.Int, obj.Status) 
                };
            return i;
        }
    }
}
