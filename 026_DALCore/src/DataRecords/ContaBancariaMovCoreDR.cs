/*
 * Maps ContaBancariaMov entities to and from the ContaBancariaMov table. The int fields hold
 * column ordinals, not data: buildIndex or buildIndexJoin looks them up once per SqlDataReader,
 * and fill or fillJoin then reads each row at those ordinals, so indexing must happen first for
 * every new reader. For writes, getParameters, allInsert, allInsertValues and allUpdateValues list
 * the same twenty columns in the same order, each taken from a field through the SqlFilter and
 * SqlField helpers. Id is read but appears in none of the write lists. Joined reads pass the bank
 * account columns to a nested ContaBancariaCoreDR.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.Databases.SqlRecords;
using DALCore.Databases;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Each instance carries mutable ordinal state from the last buildIndex call, so one instance
    /// should not index two differently shaped readers and then fill from the first.
    /// </summary>
    public class ContaBancariaMovCoreDR : DataRecord<Entity.ContaBancariaMov>
    {
        public override String TABLE_NAME { get; } = "ContaBancariaMov";
        /// <summary>
        /// nameof yields the class name, so this evaluates to "ContaBancariaMov AS
        /// ContaBancariaMovCoreDR".
        /// </summary>
        public override String TABLE_ALIAS { get; } = "ContaBancariaMov AS " + nameof(ContaBancariaMovCoreDR);

        /// <summary>
        /// The key condition uses the same equal helper as the update list, applied to Ide.
        /// </summary>
        public override String PK => SqlFilter.equalOnlyField(() => Ide);
        /// <summary>
        /// A less-than condition on DataAlteracao, built by the same helper family as PK and handed
        /// to the base class for saves.
        /// </summary>
        public override String DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao);
        
        /// <summary>
        /// Builds one parameter per written column. Each name comes from SqlFilter.get on the same
        /// field that allInsertValues uses as a placeholder, so the names line up. Ide and
        /// ContaBancaria__Ide are sent as UniqueIdentifier, Status and Tipo as Int, and Importado
        /// and SaveWeb as Bit. Id is left out.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.ContaBancariaMov obj)
        {
            // Keep this array's columns in step with allInsert, allInsertValues and
            // allUpdateValues. A column added in only one of these leaves a placeholder without a
            // parameter, or the reverse.
            SqlParameter[] result = {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => ContaBancaria__Ide), SqlDbType.UniqueIdentifier, obj.ContaBancaria__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
                SqlDbParameter.create(SqlFilter.get(() => Valor), SqlDbType.Decimal, obj.Valor),
                SqlDbParameter.create(SqlFilter.get(() => Descricao), SqlDbType.VarChar, obj.Descricao),
                SqlDbParameter.create(SqlFilter.get(() => Referencia), SqlDbType.VarChar, obj.Referencia),
                SqlDbParameter.create(SqlFilter.get(() => TransactionID), SqlDbType.VarChar, obj.TransactionID),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => OfxData), SqlDbType.DateTime, obj.OfxData),
                SqlDbParameter.create(SqlFilter.get(() => OfxValor), SqlDbType.Decimal, obj.OfxValor),
                SqlDbParameter.create(SqlFilter.get(() => OfxMemo), SqlDbType.VarChar, obj.OfxMemo),
                SqlDbParameter.create(SqlFilter.get(() => OfxCheckNum), SqlDbType.VarChar, obj.OfxCheckNum),
                SqlDbParameter.create(SqlFilter.get(() => OfxTransactionId), SqlDbType.VarChar, obj.OfxTransactionId),
                SqlDbParameter.create(SqlFilter.get(() => OfxReferenceNumber), SqlDbType.VarChar, obj.OfxReferenceNumber),
                SqlDbParameter.create(SqlFilter.get(() => OfxSic), SqlDbType.VarChar, obj.OfxSic),
                SqlDbParameter.create(SqlFilter.get(() => OfxPayeeId), SqlDbType.VarChar, obj.OfxPayeeId),
                SqlDbParameter.create(SqlFilter.get(() => Importado), SqlDbType.Bit, obj.Importado),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
                SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.Int, obj.Tipo)
            };
            return result;
        }

        /// <summary>
        /// Column names for an INSERT, without any alias. The order must match allInsertValues,
        /// because SQL pairs the INSERT columns with VALUES by position.
        /// </summary>
        public override String allInsert()
        {
            // The twenty columns run from Ide to Tipo. Id is not among them.
            String result = @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => ContaBancaria__Ide) + @",
                    " + SqlField.onlyField(() => Data) + @",
                    " + SqlField.onlyField(() => Valor) + @",
                    " + SqlField.onlyField(() => Descricao) + @",
                    " + SqlField.onlyField(() => Referencia) + @",
                    " + SqlField.onlyField(() => TransactionID) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => OfxData) + @",
                    " + SqlField.onlyField(() => OfxValor) + @",
                    " + SqlField.onlyField(() => OfxMemo) + @",
                    " + SqlField.onlyField(() => OfxCheckNum) + @",
                    " + SqlField.onlyField(() => OfxTransactionId) + @",
                    " + SqlField.onlyField(() => OfxReferenceNumber) + @",
                    " + SqlField.onlyField(() => OfxSic) + @",
                    " + SqlField.onlyField(() => OfxPayeeId) + @",
                    " + SqlField.onlyField(() => Importado) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @",
                    " + SqlField.onlyField(() => Tipo) + @"
                    ";
            return result;
        }

        /// <summary>
        /// The placeholder list matching allInsert one for one. The names come from the same helper
        /// that getParameters uses.
        /// </summary>
        public override String allInsertValues()
        {
            String result = @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => ContaBancaria__Ide) + @",
                    " + SqlFilter.get(() => Data) + @",
                    " + SqlFilter.get(() => Valor) + @",
                    " + SqlFilter.get(() => Descricao) + @",
                    " + SqlFilter.get(() => Referencia) + @",
                    " + SqlFilter.get(() => TransactionID) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => OfxData) + @",
                    " + SqlFilter.get(() => OfxValor) + @",
                    " + SqlFilter.get(() => OfxMemo) + @",
                    " + SqlFilter.get(() => OfxCheckNum) + @",
                    " + SqlFilter.get(() => OfxTransactionId) + @",
                    " + SqlFilter.get(() => OfxReferenceNumber) + @",
                    " + SqlFilter.get(() => OfxSic) + @",
                    " + SqlFilter.get(() => OfxPayeeId) + @",
                    " + SqlFilter.get(() => Importado) + @",
                    " + SqlFilter.get(() => SaveWeb) + @",
                    " + SqlFilter.get(() => Tipo) + @"
                    ";
            return result;
        }

        /// <summary>
        /// Assignment list for an UPDATE, one equal-helper entry per written column.
        /// </summary>
        public override String allUpdateValues()
        {
            // Ide itself appears here, so the key column is assigned from its own parameter while
            // PK filters on the same parameter.
            String result = @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => ContaBancaria__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Data) + @",
                    " + SqlFilter.equalOnlyField(() => Valor) + @",
                    " + SqlFilter.equalOnlyField(() => Descricao) + @",
                    " + SqlFilter.equalOnlyField(() => Referencia) + @",
                    " + SqlFilter.equalOnlyField(() => TransactionID) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => OfxData) + @",
                    " + SqlFilter.equalOnlyField(() => OfxValor) + @",
                    " + SqlFilter.equalOnlyField(() => OfxMemo) + @",
                    " + SqlFilter.equalOnlyField(() => OfxCheckNum) + @",
                    " + SqlFilter.equalOnlyField(() => OfxTransactionId) + @",
                    " + SqlFilter.equalOnlyField(() => OfxReferenceNumber) + @",
                    " + SqlFilter.equalOnlyField(() => OfxSic) + @",
                    " + SqlFilter.equalOnlyField(() => OfxPayeeId) + @",
                    " + SqlFilter.equalOnlyField(() => Importado) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField(() => Tipo) + @"
                    ";
            return result;
        }

        /// <summary>
        /// From here down, each field stores the reader ordinal of the column with the same name.
        /// All of them start at 0 until buildIndex runs.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is indexed and filled but excluded from every insert and update list.
        /// </summary>
        public int Id;
        public int ContaBancaria__Ide;
        public int Data;
        public int Valor;
        public int Descricao;
        public int Referencia;
        public int TransactionID;
        public int DataAlteracao;
        public int Status;
        public int OfxData;
        public int OfxValor;
        public int OfxMemo;
        public int OfxCheckNum;
        public int OfxTransactionId;
        public int OfxReferenceNumber;
        public int OfxSic;
        public int OfxPayeeId;
        public int Importado;
        public int SaveWeb;
        public int Tipo;

        /// <summary>
        /// Builds an entity from the current row using the stored ordinals. If buildIndex has not
        /// run, every field is still 0, so each property would read column 0.
        /// </summary>
        public override Entity.ContaBancariaMov fill(SqlDataReader dr)
        {
            Entity.ContaBancariaMov result = new Entity.ContaBancariaMov();
            // The converters follow the SQL types in getParameters: uniqueidentifier to Guid,
            // datetime to DateTime, decimal to decimal, varchar to string, int to int and bit to
            // bool.
            result.Ide = dr.toGuid(Ide);
            // Id is read as an int, while the key used for writes is the Guid Ide.
            result.Id = dr.toInt(Id);
            result.ContaBancaria__Ide = dr.toGuid(ContaBancaria__Ide);
            result.Data = dr.toDateTime(Data);
            result.Valor = dr.toDecimal(Valor);
            result.Descricao = dr.toString(Descricao);
            result.Referencia = dr.toString(Referencia);
            result.TransactionID = dr.toString(TransactionID);
            result.DataAlteracao = dr.toDateTime(DataAlteracao);
            result.Status = dr.toInt(Status);
            result.OfxData = dr.toDateTime(OfxData);
            result.OfxValor = dr.toDecimal(OfxValor);
            result.OfxMemo = dr.toString(OfxMemo);
            result.OfxCheckNum = dr.toString(OfxCheckNum);
            result.OfxTransactionId = dr.toString(OfxTransactionId);
            result.OfxReferenceNumber = dr.toString(OfxReferenceNumber);
            result.OfxSic = dr.toString(OfxSic);
            result.OfxPayeeId = dr.toString(OfxPayeeId);
            result.Importado = dr.toBool(Importado);
            result.SaveWeb = dr.toBool(SaveWeb);
            result.Tipo = dr.toInt(Tipo);
            return result;
        }

        /// <summary>
        /// The nested record for the joined bank account. It keeps its own ordinals, filled by
        /// buildIndexJoin.
        /// </summary>
        public ContaBancariaCoreDR ContaBancariaDR = new ContaBancariaCoreDR();

        /// <summary>
        /// Requires buildIndexJoin on the same reader first, so that both this record and
        /// ContaBancariaDR hold ordinals for it.
        /// </summary>
        public override Entity.ContaBancariaMov fillJoin(SqlDataReader dr)
        {
            Entity.ContaBancariaMov result = fill(dr);
            // Reads the bank account columns from the same row, so the query must select both
            // tables' fields.
            result.ContaBancaria = ContaBancariaDR.fill(dr);
            return result;
        }

        /// <summary>
        /// Resolves every column ordinal once per reader so that fill can read by index. The alias
        /// is passed to each lookup so that prefixed columns are found.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, String alias = null)
        {
            // Id is resolved here as well, so any select feeding this reader must include Id.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            ContaBancaria__Ide = SqlFunction.getIndex(() => ContaBancaria__Ide, dr, alias);
            Data = SqlFunction.getIndex(() => Data, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            Descricao = SqlFunction.getIndex(() => Descricao, dr, alias);
            Referencia = SqlFunction.getIndex(() => Referencia, dr, alias);
            TransactionID = SqlFunction.getIndex(() => TransactionID, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            OfxData = SqlFunction.getIndex(() => OfxData, dr, alias);
            OfxValor = SqlFunction.getIndex(() => OfxValor, dr, alias);
            OfxMemo = SqlFunction.getIndex(() => OfxMemo, dr, alias);
            OfxCheckNum = SqlFunction.getIndex(() => OfxCheckNum, dr, alias);
            OfxTransactionId = SqlFunction.getIndex(() => OfxTransactionId, dr, alias);
            OfxReferenceNumber = SqlFunction.getIndex(() => OfxReferenceNumber, dr, alias);
            OfxSic = SqlFunction.getIndex(() => OfxSic, dr, alias);
            OfxPayeeId = SqlFunction.getIndex(() => OfxPayeeId, dr, alias);
            Importado = SqlFunction.getIndex(() => Importado, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
        }

        /// <summary>
        /// Prepares both this record and the nested bank account record for fillJoin on the same
        /// reader.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, String alias = null)
        {
            buildIndex(dr, alias);
            // No alias is passed here, so the bank account columns are looked up with the nested
            // record's default, whatever alias this record used.
            ContaBancariaDR.buildIndex(dr);
        }

        /// <summary>
        /// The select list for reads. It has the twenty-one columns that buildIndex resolves, Id
        /// included, each qualified with the optional alias.
        /// </summary>
        public override String allFields(String alias = null)
        {
            // Keep this list in step with buildIndex. A column selected here but not indexed is
            // never read, and one indexed but not selected has no column to resolve.
            String result = @"
                " + SqlField.get(() => Ide, alias)  + @",
                " + SqlField.get(() => Id, alias)  + @",
                " + SqlField.get(() => ContaBancaria__Ide, alias)  + @",
                " + SqlField.get(() => Data, alias)  + @",
                " + SqlField.get(() => Valor, alias)  + @",
                " + SqlField.get(() => Descricao, alias)  + @",
                " + SqlField.get(() => Referencia, alias)  + @",
                " + SqlField.get(() => TransactionID, alias)  + @",
                " + SqlField.get(() => DataAlteracao, alias)  + @",
                " + SqlField.get(() => Status, alias)  + @",
                " + SqlField.get(() => OfxData, alias)  + @",
                " + SqlField.get(() => OfxValor, alias)  + @",
                " + SqlField.get(() => OfxMemo, alias)  + @",
                " + SqlField.get(() => OfxCheckNum, alias)  + @",
                " + SqlField.get(() => OfxTransactionId, alias)  + @",
                " + SqlField.get(() => OfxReferenceNumber, alias)  + @",
                " + SqlField.get(() => OfxSic, alias)  + @",
                " + SqlField.get(() => OfxPayeeId, alias)  + @",
                " + SqlField.get(() => Importado, alias)  + @",
                " + SqlField.get(() => SaveWeb, alias)  + @",
                " + SqlField.get(() => Tipo, alias) + @"
                ";
            return result;
        }


    }
}
