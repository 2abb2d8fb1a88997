/*
 * Maps rows of the Usuarios_Ativos_Log table to and from Usuarios_Ativos_Log objects for SQL
 * Server through the DataRecord base. The public int fields do double duty: each lambda such as ()
 * => Ide hands the field to the Sql helpers that build column lists, placeholders and assignments,
 * while buildIndex stores in those same fields the column positions found in an open
 * SqlDataReader. fill then reads each column by the stored positions, so buildIndex has to run
 * against a reader before fill is called on its rows. Writes pair allInsert, allInsertValues or
 * allUpdateValues with getParameters, whose parameter names come from the same SqlFilter.get calls
 * as the placeholders.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
namespace DALCore.DataRecords
{
    public class Usuarios_Ativos_LogCoreDR : DataRecord<Usuarios_Ativos_Log>
    {
        /// <summary>
        /// Holds the reader column position for Ide once buildIndex has run; until then it is 0,
        /// like every other int field here, so calling fill without buildIndex would pass 0 for
        /// every column.
        /// </summary>
        public int Ide;
        public int Micro;
        public int MAC;
        public int Data_Login;
        public int Inativado;
        public int Tipo;
        public int Status;
        public int Filial__Codigo;
        public int NFe_Numero;
        public int NFe_Serie;
        public int NFCe_Numero;
        public int NFCe_Serie;
        public int CFeNumero;
        public int CFeSerie;
        public int Modo_Cydaro;
        /// <summary>
        /// Id is read by fill, buildIndex and allFields but appears in none of the insert, update
        /// or parameter lists, so within this class it only travels from the database to the
        /// object.
        /// </summary>
        public int Id;
        public int Token;
        public int NomePersonalizado;
        public int NfseSerie;
        public int NfseNumero;
        public int NfseDps;
        /// <summary>
        /// Two forms of the table reference: the bare name and one carrying the alias
        /// Usuarios_Ativos_LogCoreDR. The alias argument taken by allFields and buildIndex is a
        /// separate value that defaults to null.
        /// </summary>
        public override string TABLE_NAME { get; } = "Usuarios_Ativos_Log";
        public override string TABLE_ALIAS { get; } = "Usuarios_Ativos_Log AS Usuarios_Ativos_LogCoreDR";
        public override string PK
        {
            get
            {
                // The key condition rests on Ide alone and comes from the same equalOnlyField call
                // that allUpdateValues uses for the Ide entry.
                return SqlFilter.equalOnlyField(() => Ide);
            }
        }

        public override SqlParameter[] getParameters(Usuarios_Ativos_Log obj)
        {
            // One parameter per written column, 20 in all, in the same order as allInsert; Id has
            // none. Ide and Token go as UniqueIdentifier, Data_Login and Inativado as DateTime,
            // Micro, MAC, Status and NomePersonalizado as VarChar, and the rest as Int. Adding a
            // column means adding it here and in the three write lists together.
            SqlParameter[] parms = new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Micro), SqlDbType.VarChar, obj.Micro),
                SqlDbParameter.create(SqlFilter.get(() => MAC), SqlDbType.VarChar, obj.MAC),
                SqlDbParameter.create(SqlFilter.get(() => Data_Login), SqlDbType.DateTime, obj.Data_Login),
                SqlDbParameter.create(SqlFilter.get(() => Inativado), SqlDbType.DateTime, obj.Inativado),
                SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.Int, obj.Tipo),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.VarChar, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => NFe_Numero), SqlDbType.Int, obj.NFe_Numero),
                SqlDbParameter.create(SqlFilter.get(() => NFe_Serie), SqlDbType.Int, obj.NFe_Serie),
                SqlDbParameter.create(SqlFilter.get(() => NFCe_Numero), SqlDbType.Int, obj.NFCe_Numero),
                SqlDbParameter.create(SqlFilter.get(() => NFCe_Serie), SqlDbType.Int, obj.NFCe_Serie),
                SqlDbParameter.create(SqlFilter.get(() => CFeNumero), SqlDbType.Int, obj.CFeNumero),
                SqlDbParameter.create(SqlFilter.get(() => CFeSerie), SqlDbType.Int, obj.CFeSerie),
                SqlDbParameter.create(SqlFilter.get(() => Modo_Cydaro), SqlDbType.Int, obj.Modo_Cydaro),
                SqlDbParameter.create(SqlFilter.get(() => Token), SqlDbType.UniqueIdentifier, obj.Token),
                SqlDbParameter.create(SqlFilter.get(() => NomePersonalizado), SqlDbType.VarChar, obj.NomePersonalizado),
                SqlDbParameter.create(SqlFilter.get(() => NfseSerie), SqlDbType.Int, obj.NfseSerie),
                SqlDbParameter.create(SqlFilter.get(() => NfseNumero), SqlDbType.Int, obj.NfseNumero),
                SqlDbParameter.create(SqlFilter.get(() => NfseDps), SqlDbType.Int, obj.NfseDps),
            };
            return parms;
        }

        /// <summary>
        /// Column list for an INSERT, 20 names separated by commas with no trailing comma; its
        /// order has to match allInsertValues entry by entry, since an INSERT pairs columns with
        /// values by position.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField(() => Ide)+ @",
                    " + SqlField.onlyField(() => Micro)+ @",
                    " + SqlField.onlyField(() => MAC)+ @",
                    " + SqlField.onlyField(() => Data_Login)+ @",
                    " + SqlField.onlyField(() => Inativado)+ @",
                    " + SqlField.onlyField(() => Tipo)+ @",
                    " + SqlField.onlyField(() => Status)+ @",
                    " + SqlField.onlyField(() => Filial__Codigo)+ @",
                    " + SqlField.onlyField(() => NFe_Numero)+ @",
                    " + SqlField.onlyField(() => NFe_Serie)+ @",
                    " + SqlField.onlyField(() => NFCe_Numero)+ @",
                    " + SqlField.onlyField(() => NFCe_Serie)+ @",
                    " + SqlField.onlyField(() => CFeNumero)+ @",
                    " + SqlField.onlyField(() => CFeSerie)+ @",
                    " + SqlField.onlyField(() => Modo_Cydaro)+ @",
                    " + SqlField.onlyField(() => Token)+ @",
                    " + SqlField.onlyField(() => NomePersonalizado)+ @",
                    " + SqlField.onlyField(() => NfseSerie)+ @",
                    " + SqlField.onlyField(() => NfseNumero)+ @",
                    " + SqlField.onlyField(() => NfseDps)+ @"
                    ";
        }
        /// <summary>
        /// Placeholders for the INSERT values; each comes from SqlFilter.get, the same call that
        /// names the matching SqlParameter in getParameters, so the values bind by name.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Ide)+ @",
                    " + SqlFilter.get(() => Micro)+ @",
                    " + SqlFilter.get(() => MAC)+ @",
                    " + SqlFilter.get(() => Data_Login)+ @",
                    " + SqlFilter.get(() => Inativado)+ @",
                    " + SqlFilter.get(() => Tipo)+ @",
                    " + SqlFilter.get(() => Status)+ @",
                    " + SqlFilter.get(() => Filial__Codigo)+ @",
                    " + SqlFilter.get(() => NFe_Numero)+ @",
                    " + SqlFilter.get(() => NFe_Serie)+ @",
                    " + SqlFilter.get(() => NFCe_Numero)+ @",
                    " + SqlFilter.get(() => NFCe_Serie)+ @",
                    " + SqlFilter.get(() => CFeNumero)+ @",
                    " + SqlFilter.get(() => CFeSerie)+ @",
                    " + SqlFilter.get(() => Modo_Cydaro)+ @",
                    " + SqlFilter.get(() => Token)+ @",
                    " + SqlFilter.get(() => NomePersonalizado)+ @",
                    " + SqlFilter.get(() => NfseSerie)+ @",
                    " + SqlFilter.get(() => NfseNumero)+ @",
                    " + SqlFilter.get(() => NfseDps)+ @"
                    ";
        }

        /// <summary>
        /// Assignment list for an UPDATE SET clause, one equalOnlyField entry per written column
        /// with Ide included and Id left out.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Micro) + @",
                    " + SqlFilter.equalOnlyField(() => MAC) + @",
                    " + SqlFilter.equalOnlyField(() => Data_Login) + @",
                    " + SqlFilter.equalOnlyField(() => Inativado) + @",
                    " + SqlFilter.equalOnlyField(() => Tipo) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => Filial__Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => NFe_Numero) + @",
                    " + SqlFilter.equalOnlyField(() => NFe_Serie) + @",
                    " + SqlFilter.equalOnlyField(() => NFCe_Numero) + @",
                    " + SqlFilter.equalOnlyField(() => NFCe_Serie) + @",
                    " + SqlFilter.equalOnlyField(() => CFeNumero) + @",
                    " + SqlFilter.equalOnlyField(() => CFeSerie) + @",
                    " + SqlFilter.equalOnlyField(() => Modo_Cydaro) + @",
                    " + SqlFilter.equalOnlyField(() => Token) + @",
                    " + SqlFilter.equalOnlyField(() => NomePersonalizado) + @",
                    " + SqlFilter.equalOnlyField(() => NfseSerie) + @",
                    " + SqlFilter.equalOnlyField(() => NfseNumero) + @",
                    " + SqlFilter.equalOnlyField(() => NfseDps) + @"
                    ";
        }
        
        /// <summary>
        /// Builds a new object from the reader's current row, passing each stored column position
        /// to the reader extension helpers. It never advances the reader, so the caller moves
        /// through the rows and calls fill once per row.
        /// </summary>
        public override Usuarios_Ativos_Log fill(SqlDataReader dr)
        {
            Usuarios_Ativos_Log obj = new Usuarios_Ativos_Log();
            // For example, if buildIndex found Ide at position 0 and Micro at 1, this line and the
            // next read columns 0 and 1 of the current row.
            obj.Ide = dr.toGuid(Ide);
            obj.Micro = dr.toString(Micro);
            obj.MAC = dr.toString(MAC);
            obj.Data_Login = dr.toDateTime(Data_Login);
            obj.Inativado = dr.toDateTime(Inativado);
            obj.Tipo = dr.toInt(Tipo);
            obj.Status = dr.toString(Status);
            obj.Filial__Codigo = dr.toInt(Filial__Codigo);
            obj.NFe_Numero = dr.toInt(NFe_Numero);
            obj.NFe_Serie = dr.toInt(NFe_Serie);
            obj.NFCe_Numero = dr.toInt(NFCe_Numero);
            obj.NFCe_Serie = dr.toInt(NFCe_Serie);
            obj.CFeNumero = dr.toInt(CFeNumero);
            obj.CFeSerie = dr.toInt(CFeSerie);
            obj.Modo_Cydaro = dr.toInt(Modo_Cydaro);
            // Id is filled here although nothing writes it back; buildIndex and allFields both
            // include it, so a select built from allFields supplies it.
            obj.Id = dr.toInt(Id);
            obj.Token = dr.toGuid(Token);
            obj.NomePersonalizado = dr.toString(NomePersonalizado);
            obj.NfseSerie = dr.toInt(NfseSerie);
            obj.NfseNumero = dr.toInt(NfseNumero);
            obj.NfseDps = dr.toInt(NfseDps);
            return obj;
        }
        public override Usuarios_Ativos_Log fillJoin(SqlDataReader dr)
        {
            // No joined tables are read for this record, so the join variant returns exactly what
            // fill builds.
            Usuarios_Ativos_Log obj = fill(dr);
            return obj;
        }
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Each getIndex call receives the field through a lambda along with the reader and
            // alias, and its result overwrites that same field, so running this again with another
            // reader replaces the positions left by the previous one.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Micro = SqlFunction.getIndex(() => Micro, dr, alias);
            MAC = SqlFunction.getIndex(() => MAC, dr, alias);
            Data_Login = SqlFunction.getIndex(() => Data_Login, dr, alias);
            Inativado = SqlFunction.getIndex(() => Inativado, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
            NFe_Numero = SqlFunction.getIndex(() => NFe_Numero, dr, alias);
            NFe_Serie = SqlFunction.getIndex(() => NFe_Serie, dr, alias);
            NFCe_Numero = SqlFunction.getIndex(() => NFCe_Numero, dr, alias);
            NFCe_Serie = SqlFunction.getIndex(() => NFCe_Serie, dr, alias);
            CFeNumero = SqlFunction.getIndex(() => CFeNumero, dr, alias);
            CFeSerie = SqlFunction.getIndex(() => CFeSerie, dr, alias);
            Modo_Cydaro = SqlFunction.getIndex(() => Modo_Cydaro, dr, alias);
            // Id is located here too, matching its place in allFields between Modo_Cydaro and
            // Token.
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Token = SqlFunction.getIndex(() => Token, dr, alias);
            NomePersonalizado = SqlFunction.getIndex(() => NomePersonalizado, dr, alias);
            NfseSerie = SqlFunction.getIndex(() => NfseSerie, dr, alias);
            NfseNumero = SqlFunction.getIndex(() => NfseNumero, dr, alias);
            NfseDps = SqlFunction.getIndex(() => NfseDps, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // Delegates unchanged, as fillJoin does, so join queries use the same positions as a
            // plain select.
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Select list of 21 columns, the 20 written ones plus Id, each given the optional alias; a
        /// query built from this list supplies every column that buildIndex looks for, as long as
        /// the same alias reaches buildIndex.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => Ide, alias)+ @",
                " + SqlField.get(() => Micro, alias)+ @",
                " + SqlField.get(() => MAC, alias)+ @",
                " + SqlField.get(() => Data_Login, alias)+ @",
                " + SqlField.get(() => Inativado, alias)+ @",
                " + SqlField.get(() => Tipo, alias)+ @",
                " + SqlField.get(() => Status, alias)+ @",
                " + SqlField.get(() => Filial__Codigo, alias)+ @",
                " + SqlField.get(() => NFe_Numero, alias)+ @",
                " + SqlField.get(() => NFe_Serie, alias)+ @",
                " + SqlField.get(() => NFCe_Numero, alias)+ @",
                " + SqlField.get(() => NFCe_Serie, alias)+ @",
                " + SqlField.get(() => CFeNumero, alias)+ @",
                " + SqlField.get(() => CFeSerie, alias)+ @",
                " + SqlField.get(() => Modo_Cydaro, alias)+ @",
                " + SqlField.get(() => Id, alias)+ @",
                " + SqlField.get(() => Token, alias)+ @",
                " + SqlField.get(() => NomePersonalizado, alias)+ @",
                " + SqlField.get(() => NfseSerie, alias)+ @",
                " + SqlField.get(() => NfseNumero, alias)+ @",
                " + SqlField.get(() => NfseDps, alias)+ @"
                ";
        }
    }
}
