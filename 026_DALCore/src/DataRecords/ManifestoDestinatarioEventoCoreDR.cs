/*
 * Maps the ManifestoDestinatarioEvento table to its entity for the shared DataRecord machinery.
 * Each int field holds no data value; it holds the reader column position of the like-named
 * column. buildIndex sets these positions from the current SqlDataReader, and fill then uses them
 * to read each row into a new entity. The same fields, passed as lambda expressions, also feed the
 * SqlField and SqlFilter helpers whose strings form the insert columns, insert values, update
 * assignments, key filter and select list. getParameters supplies the matching SqlParameter
 * values, and buildIndex must run on a reader before fill is called on it.
 */
using System;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
namespace DALCore.DataRecords
{
    /// <summary>
    /// buildIndex overwrites every field, so an instance holds the positions of the last reader it
    /// indexed, and fill must be given a reader with that same column layout.
    /// </summary>
    public class ManifestoDestinatarioEventoCoreDR : DataRecord<ManifestoDestinatarioEvento>
    {
        // Campos
        public int Ide;
        /// <summary>
        /// Id is indexed, selected and filled, but it appears in none of getParameters, allInsert,
        /// allInsertValues or allUpdateValues, so its value only ever comes from reading the table.
        /// </summary>
        public int Id;
        public int ManifestoDestinatario__Ide;
        public int Nsu;
        public int ChaveAcesso;
        public int DataEvento;
        public int TipoEvento;
        public int Sequencia;
        public int NomeEvento;
        public int DataAutorizacao;
        public int XmlEvento;
        public int DataAlteracao;
        public int Status;
        public int SaveWeb;

        //PK
        public override string PK
        {
            get
            {
                // The key filter uses only Ide; the lambda hands the helper the field itself, not
                // the column position stored in it.
                return SqlFilter.equalOnlyField(() => Ide);
            }
        }

        //DATAALTERACAO CONFIGURATION
        public override string DataAlteracaoForSave
        {
            get
            {
                // Built from the DataAlteracao field, using lessOnlyField where PK uses
                // equalOnlyField.
                return SqlFilter.lessOnlyField(() => DataAlteracao);
            }
        }

        /// <summary>
        /// Each parameter name comes from the same SqlFilter.get call used in allInsertValues, so
        /// names and placeholders match; the SqlDbType here must agree with the reader method fill
        /// uses for that column, e.g. UniqueIdentifier with toGuid for Ide and DateTime with
        /// toDateTime for DataEvento.
        /// </summary>
        public override SqlParameter[] getParameters(ManifestoDestinatarioEvento obj)
        {
            // Thirteen parameters, one for every field except Id.
            SqlParameter[] lista =
            {
                SqlDbParameter.create(SqlFilter.get(()=>Ide),System.Data.SqlDbType.UniqueIdentifier,obj.Ide),
                SqlDbParameter.create(SqlFilter.get(()=>ManifestoDestinatario__Ide),System.Data.SqlDbType.UniqueIdentifier,obj.ManifestoDestinatario__Ide),
                SqlDbParameter.create(SqlFilter.get(()=>Nsu),System.Data.SqlDbType.VarChar,obj.Nsu),
                SqlDbParameter.create(SqlFilter.get(()=>ChaveAcesso),System.Data.SqlDbType.VarChar,obj.ChaveAcesso),
                SqlDbParameter.create(SqlFilter.get(()=>DataEvento),System.Data.SqlDbType.DateTime,obj.DataEvento),
                SqlDbParameter.create(SqlFilter.get(()=>TipoEvento),System.Data.SqlDbType.VarChar,obj.TipoEvento),
                SqlDbParameter.create(SqlFilter.get(()=>Sequencia),System.Data.SqlDbType.Int,obj.Sequencia),
                SqlDbParameter.create(SqlFilter.get(()=>NomeEvento),System.Data.SqlDbType.VarChar,obj.NomeEvento),
                SqlDbParameter.create(SqlFilter.get(()=>DataAutorizacao),System.Data.SqlDbType.DateTime,obj.DataAutorizacao),
                SqlDbParameter.create(SqlFilter.get(()=>XmlEvento),System.Data.SqlDbType.VarChar,obj.XmlEvento),
                SqlDbParameter.create(SqlFilter.get(()=>DataAlteracao),System.Data.SqlDbType.DateTime,obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(()=>Status),System.Data.SqlDbType.Int,obj.Status),
                SqlDbParameter.create(SqlFilter.get(()=>SaveWeb),System.Data.SqlDbType.Bit,obj.SaveWeb)
            };

            return lista;
        }

        //INSERT BASE
        public override string allInsert()
        {
            // The order of these columns must match allInsertValues one for one, because SQL pairs
            // the nth listed column with the nth value.
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => ManifestoDestinatario__Ide) + @",
                    " + SqlField.onlyField(() => Nsu) + @",
                    " + SqlField.onlyField(() => ChaveAcesso) + @",
                    " + SqlField.onlyField(() => DataEvento) + @",
                    " + SqlField.onlyField(() => TipoEvento) + @",
                    " + SqlField.onlyField(() => Sequencia) + @",
                    " + SqlField.onlyField(() => NomeEvento) + @",
                    " + SqlField.onlyField(() => DataAutorizacao) + @",
                    " + SqlField.onlyField(() => XmlEvento) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @"
                    ";
        }

        /*INSERTVALUES*/
        public override string allInsertValues()
        {
            // Uses the same SqlFilter.get placeholders that getParameters names, so a new column
            // has to be added here, in allInsert and in getParameters together.
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => ManifestoDestinatario__Ide) + @",
                    " + SqlFilter.get(() => Nsu) + @",
                    " + SqlFilter.get(() => ChaveAcesso) + @",
                    " + SqlFilter.get(() => DataEvento) + @",
                    " + SqlFilter.get(() => TipoEvento) + @",
                    " + SqlFilter.get(() => Sequencia) + @",
                    " + SqlFilter.get(() => NomeEvento) + @",
                    " + SqlFilter.get(() => DataAutorizacao) + @",
                    " + SqlFilter.get(() => XmlEvento) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => SaveWeb) + @"
                    ";
        }

        /*UPDATE*/
        public override string allUpdateValues()
        {
            // Every written column, Ide included, becomes an assignment; Id is left out as in the
            // insert lists.
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => ManifestoDestinatario__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Nsu) + @",
                    " + SqlFilter.equalOnlyField(() => ChaveAcesso) + @",
                    " + SqlFilter.equalOnlyField(() => DataEvento) + @",
                    " + SqlFilter.equalOnlyField(() => TipoEvento) + @",
                    " + SqlFilter.equalOnlyField(() => Sequencia) + @",
                    " + SqlFilter.equalOnlyField(() => NomeEvento) + @",
                    " + SqlFilter.equalOnlyField(() => DataAutorizacao) + @",
                    " + SqlFilter.equalOnlyField(() => XmlEvento) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @"
                    ";
        }

        //FILL
        public override ManifestoDestinatarioEvento fill(SqlDataReader dr)
        {
            // Reads each column through the position buildIndex stored in the field; for example,
            // if buildIndex stored 3 in Nsu, dr.toString receives 3.
            ManifestoDestinatarioEvento obj = new ManifestoDestinatarioEvento();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.ManifestoDestinatario__Ide = dr.toGuid(ManifestoDestinatario__Ide);
            obj.Nsu = dr.toString(Nsu);
            obj.ChaveAcesso = dr.toString(ChaveAcesso);
            obj.DataEvento = dr.toDateTime(DataEvento);
            obj.TipoEvento = dr.toString(TipoEvento);
            obj.Sequencia = dr.toInt(Sequencia);
            obj.NomeEvento = dr.toString(NomeEvento);
            obj.DataAutorizacao = dr.toDateTime(DataAutorizacao);
            obj.XmlEvento = dr.toString(XmlEvento);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            // SaveWeb is sent as Bit in getParameters and read back here with toBool.
            obj.SaveWeb = dr.toBool(SaveWeb);

            return obj;
        }

        //FILL JOIN
        public override ManifestoDestinatarioEvento fillJoin(SqlDataReader dr)
        {
            // No joined table is mapped, so a join row is read exactly as a plain row.
            ManifestoDestinatarioEvento obj = fill(dr);
            return obj;
        }

        //SET INDEX FIELDS
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Each field is overwritten with the position of its column in dr, looked up with the
            // optional alias; the order of these lines does not matter, but every field fill reads
            // must be assigned here, since an unassigned int field keeps its default 0 and fill
            // would read column 0 for it.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            ManifestoDestinatario__Ide = SqlFunction.getIndex(() => ManifestoDestinatario__Ide, dr, alias);
            Nsu = SqlFunction.getIndex(() => Nsu, dr, alias);
            ChaveAcesso = SqlFunction.getIndex(() => ChaveAcesso, dr, alias);
            DataEvento = SqlFunction.getIndex(() => DataEvento, dr, alias);
            TipoEvento = SqlFunction.getIndex(() => TipoEvento, dr, alias);
            Sequencia = SqlFunction.getIndex(() => Sequencia, dr, alias);
            NomeEvento = SqlFunction.getIndex(() => NomeEvento, dr, alias);
            DataAutorizacao = SqlFunction.getIndex(() => DataAutorizacao, dr, alias);
            XmlEvento = SqlFunction.getIndex(() => XmlEvento, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }
        //SET INDEX FIELDS
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // Passes the alias through unchanged, keeping join indexing identical to plain
            // indexing.
            buildIndex(dr, alias);
        }

        //TABLE NAME
        public override string TABLE_NAME
        {
            get
            {
                return "ManifestoDestinatarioEvento";
            }
        }
        public override string TABLE_ALIAS
        {
            get
            {
                // Names the table and gives it the class name as its alias.
                return "ManifestoDestinatarioEvento AS ManifestoDestinatarioEventoCoreDR";
            }
        }

        public override string allFields(string alias = null)
        {
            // Unlike the write lists, this select list includes Id, and alias is passed to each
            // column.
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => ManifestoDestinatario__Ide, alias) + @",
                " + SqlField.get(() => Nsu, alias) + @",
                " + SqlField.get(() => ChaveAcesso, alias) + @",
                " + SqlField.get(() => DataEvento, alias) + @",
                " + SqlField.get(() => TipoEvento, alias) + @",
                " + SqlField.get(() => Sequencia, alias) + @",
                " + SqlField.get(() => NomeEvento, alias) + @",
                " + SqlField.get(() => DataAutorizacao, alias) + @",
                " + SqlField.get(() => XmlEvento, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @"
                ";
        }
    }
}
