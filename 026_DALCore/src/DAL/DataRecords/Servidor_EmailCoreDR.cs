/*
 * Maps the Servidor_Email table to and from Entity.Servidor_Email objects. The int fields are
 * column positions: buildIndex fills them from a reader, then fill turns each row into an entity
 * through them. For writes, getParameters supplies one typed parameter per member. allInsert,
 * allInsertValues and allUpdateValues produce the column, value and assignment lists that pair
 * with those parameters. Codigo is left out of those three lists and serves as the key through PK;
 * with no joined records, the join variants delegate to the plain ones.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static Util.Extensions.SqlDataReaderExtension;
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class Servidor_EmailCoreDR : DataRecord<Entity.Servidor_Email>
    {
        /// <summary>
        /// Each of these fifteen ints is a column position in the current reader, not a column
        /// value. buildIndex assigns all of them before fill reads them.
        /// </summary>
        public int Codigo;
        public int Configuracao;
        public int Servidor;
        public int Nome;
        public int Email;
        public int Cc;
        public int Bcc;
        public int Autenticacao;
        public int Usuario;
        public int Senha;
        public int SSL;
        public int Porta;
        public int Status;
        public int DataAlteracao;
        public int SaveWeb;

        public override string TABLE_NAME { get; } = "Servidor_Email";


        /// <summary>
        /// The table is given the alias Servidor_EmailCoreDR, the same text as this class's name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Servidor_Email AS Servidor_EmailCoreDR";

        /// <summary>
        /// PK and DataAlteracaoForSave are built from the Codigo and DataAlteracao members. Their
        /// values come from the Codigo and DataAlteracao parameters created in getParameters, so
        /// both must stay in that array.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Codigo); }
        public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => DataAlteracao); }

        /// <summary>
        /// Builds fifteen parameters, one per mapped member, including Codigo, which the insert and
        /// update lists leave out but PK needs. Types follow the entity: Int for Codigo, Porta and
        /// Status, Bit for the three flags, DateTime for DataAlteracao and VarChar for the eight
        /// text fields.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Servidor_Email obj)
        {
            SqlParameter[] prm =
            {
                        SqlDbParameter.create(SqlFilter.get(() => Codigo), System.Data.SqlDbType.Int, obj.Codigo),
                        SqlDbParameter.create(SqlFilter.get(() => Configuracao), System.Data.SqlDbType.VarChar, obj.Configuracao),
                        SqlDbParameter.create(SqlFilter.get(() => Servidor), System.Data.SqlDbType.VarChar, obj.Servidor),
                        SqlDbParameter.create(SqlFilter.get(() => Nome), System.Data.SqlDbType.VarChar, obj.Nome),
                        SqlDbParameter.create(SqlFilter.get(() => Email), System.Data.SqlDbType.VarChar, obj.Email),
                        SqlDbParameter.create(SqlFilter.get(() => Cc), System.Data.SqlDbType.VarChar, obj.Cc),
                        SqlDbParameter.create(SqlFilter.get(() => Bcc), System.Data.SqlDbType.VarChar, obj.Bcc),
                        SqlDbParameter.create(SqlFilter.get(() => Autenticacao), System.Data.SqlDbType.Bit, obj.Autenticacao),
                        SqlDbParameter.create(SqlFilter.get(() => Usuario), System.Data.SqlDbType.VarChar, obj.Usuario),
                        SqlDbParameter.create(SqlFilter.get(() => Senha), System.Data.SqlDbType.VarChar, obj.Senha),
                        SqlDbParameter.create(SqlFilter.get(() => SSL), System.Data.SqlDbType.Bit, obj.SSL),
                        SqlDbParameter.create(SqlFilter.get(() => Porta), System.Data.SqlDbType.Int, obj.Porta),
                        SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
                        SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
                        SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb)
            };

            return prm;
        }


        /// <summary>
        /// Lists fourteen columns, leaving Codigo out. allInsertValues must name the same members
        /// in the same order, because the column and value lists pair by position; Configuracao,
        /// for example, comes first in both and SaveWeb last.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField(() => Configuracao) + @",
                    " + SqlField.onlyField(() => Servidor) + @",
                    " + SqlField.onlyField(() => Nome) + @",
                    " + SqlField.onlyField(() => Email) + @",
                    " + SqlField.onlyField(() => Cc) + @",
                    " + SqlField.onlyField(() => Bcc) + @",
                    " + SqlField.onlyField(() => Autenticacao) + @",
                    " + SqlField.onlyField(() => Usuario) + @",
                    " + SqlField.onlyField(() => Senha) + @",
                    " + SqlField.onlyField(() => SSL) + @",
                    " + SqlField.onlyField(() => Porta) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @"
                    ";

        }

        /// <summary>
        /// Uses the same fourteen members as allInsert, in the same order, but written through
        /// SqlFilter.get. getParameters names its parameters with that same helper, so each entry
        /// here lines up with one of those parameters.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Configuracao) + @",
                    " + SqlFilter.get(() => Servidor) + @",
                    " + SqlFilter.get(() => Nome) + @",
                    " + SqlFilter.get(() => Email) + @",
                    " + SqlFilter.get(() => Cc) + @",
                    " + SqlFilter.get(() => Bcc) + @",
                    " + SqlFilter.get(() => Autenticacao) + @",
                    " + SqlFilter.get(() => Usuario) + @",
                    " + SqlFilter.get(() => Senha) + @",
                    " + SqlFilter.get(() => SSL) + @",
                    " + SqlFilter.get(() => Porta) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => SaveWeb) + @"
                    ";

        }

        /// <summary>
        /// Produces fourteen comma-separated pairs with equalOnlyField, again omitting Codigo so
        /// this list never changes the key. The row itself is picked out by PK, which applies the
        /// same helper to Codigo.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Configuracao) + @",
                    " + SqlFilter.equalOnlyField(() => Servidor) + @",
                    " + SqlFilter.equalOnlyField(() => Nome) + @",
                    " + SqlFilter.equalOnlyField(() => Email) + @",
                    " + SqlFilter.equalOnlyField(() => Cc) + @",
                    " + SqlFilter.equalOnlyField(() => Bcc) + @",
                    " + SqlFilter.equalOnlyField(() => Autenticacao) + @",
                    " + SqlFilter.equalOnlyField(() => Usuario) + @",
                    " + SqlFilter.equalOnlyField(() => Senha) + @",
                    " + SqlFilter.equalOnlyField(() => SSL) + @",
                    " + SqlFilter.equalOnlyField(() => Porta) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @"
                    ";

        }

        /// <summary>
        /// Reads the current row through the positions set by buildIndex, so buildIndex must first
        /// run on a reader with the same column layout. Bit columns come back through toBool and
        /// Int columns through toInt, mirroring the types in getParameters.
        /// </summary>
        public override Entity.Servidor_Email fill(SqlDataReader dr)
        {
            Entity.Servidor_Email obj = new Entity.Servidor_Email();
            obj.Codigo = dr.toInt(Codigo);
            obj.Configuracao = dr.toString(Configuracao);
            obj.Servidor = dr.toString(Servidor);
            obj.Nome = dr.toString(Nome);
            obj.Email = dr.toString(Email);
            obj.Cc = dr.toString(Cc);
            obj.Bcc = dr.toString(Bcc);
            obj.Autenticacao = dr.toBool(Autenticacao);
            obj.Usuario = dr.toString(Usuario);
            obj.Senha = dr.toString(Senha);
            obj.SSL = dr.toBool(SSL);
            obj.Porta = dr.toInt(Porta);
            obj.Status = dr.toInt(Status);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }

        /// <summary>
        /// No joined records exist, so a join read produces the same object as a plain fill.
        /// </summary>
        public override Entity.Servidor_Email fillJoin(SqlDataReader dr)
        {
            Entity.Servidor_Email obj = fill(dr);
            return obj;
        }

        /// <summary>
        /// Looks up all fifteen positions, Codigo included, with the same optional alias for each.
        /// fill reads every one of them, so a member added to fill needs a matching line here.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Codigo = getIndex(() => Codigo, dr, alias);
            Configuracao = getIndex(() => Configuracao, dr, alias);
            Servidor = getIndex(() => Servidor, dr, alias);
            Nome = getIndex(() => Nome, dr, alias);
            Email = getIndex(() => Email, dr, alias);
            Cc = getIndex(() => Cc, dr, alias);
            Bcc = getIndex(() => Bcc, dr, alias);
            Autenticacao = getIndex(() => Autenticacao, dr, alias);
            Usuario = getIndex(() => Usuario, dr, alias);
            Senha = getIndex(() => Senha, dr, alias);
            SSL = getIndex(() => SSL, dr, alias);
            Porta = getIndex(() => Porta, dr, alias);
            Status = getIndex(() => Status, dr, alias);
            DataAlteracao = getIndex(() => DataAlteracao, dr, alias);
            SaveWeb = getIndex(() => SaveWeb, dr, alias);
        }


        /// <summary>
        /// Delegates because the Joins region holds no nested records whose positions would need
        /// resolving.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Unlike the insert and update lists, this select list includes Codigo, which fill sets on
        /// the entity. The alias is passed to every field alike, so all fifteen columns share one
        /// qualifier.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => Codigo, alias) + @",
                " + SqlField.get(() => Configuracao, alias) + @",
                " + SqlField.get(() => Servidor, alias) + @",
                " + SqlField.get(() => Nome, alias) + @",
                " + SqlField.get(() => Email, alias) + @",
                " + SqlField.get(() => Cc, alias) + @",
                " + SqlField.get(() => Bcc, alias) + @",
                " + SqlField.get(() => Autenticacao, alias) + @",
                " + SqlField.get(() => Usuario, alias) + @",
                " + SqlField.get(() => Senha, alias) + @",
                " + SqlField.get(() => SSL, alias) + @",
                " + SqlField.get(() => Porta, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @"
                ";

        }

        #region [ Joins ]
        #endregion

    }
}
