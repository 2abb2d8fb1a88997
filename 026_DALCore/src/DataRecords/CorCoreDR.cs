using System;
using System.Data;
using System.Data.SqlClient;
using Entity;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlDbParameter;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static Util.Extensions.SqlDataReaderExtension;
using DALCore.Databases;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Classe que representa o nome dos campos da tabela da cor.
    /// </summary>
    public class CorCoreDR : DataRecord<Cor>
    {
        #region Fileds

        /// <summary>
        /// These hold reader column positions set by buildIndex and read by fill, not column
        /// values.
        /// </summary>
        public int Codigo;
        public int Nome;
        public int DataAlteracao;
        public int Status;
        public int Ide;
        public int SaveWeb;

        #endregion

        #region Properties

        /// <summary>
        /// Obtém o campo da chave primárias da tabela Cor.
        /// Campo PK do Banco de dados do tipo UniqueIdentifier.
        /// </summary>
        public override string PK => equalOnlyField(() => Ide);

        /// <summary>
        /// Obtém o nome do campo de data de alteração da tabela Cor.
        /// Campo para validação de salvamento com o servidor SaveWeb
        /// </summary>
        public override string DataAlteracaoForSave => lessOnlyField(() => DataAlteracao);

        #endregion

        #region Obtenção e preenchimento de objetos

        /// <summary>
        /// Obtém os parâmetros de banco de dados através do objeto Cor.
        /// </summary>
        /// <param name="obj">Objeto que contém os valores.</param>
        /// <returns></returns>
        public override SqlParameter[] getParameters(Cor obj)
        {
            // The parameter names come from get on each member, matching the names used in
            // allInsertValues and allUpdateValues.
            SqlParameter[] sqlParameters =
            {
                create(get(() => Codigo), SqlDbType.Int, obj.Codigo),
                create(get(() => Nome), SqlDbType.VarChar, obj.Nome),
                create(get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                create(get(() => Status), SqlDbType.Int, obj.Status),
                create(get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                create(get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb)
            };
            return sqlParameters;
        }

        /// <summary>
        /// Obtém todos os campos no padrão do banco para salvamento.
        /// </summary>
        /// <returns></returns>
        public override string allInsert()
        {
            // The column order here must match allInsertValues, because the INSERT pairs columns
            // and values by position.
            return @"
                    " + onlyField(() => Codigo) + @",
                    " + onlyField(() => Nome) + @",
                    " + onlyField(() => DataAlteracao) + @",
                    " + onlyField(() => Status) + @",
                    " + onlyField(() => Ide) + @",
                    " + onlyField(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Obtém todos os valores dos campos no formato da sintaxe do SQL.
        /// </summary>
        /// <returns></returns>
        public override string allInsertValues()
        {
            // There are six entries, in the same order as allInsert.
            return @"
                    " + get(() => Codigo) + @",
                    " + get(() => Nome) + @",
                    " + get(() => DataAlteracao) + @",
                    " + get(() => Status) + @",
                    " + get(() => Ide) + @",
                    " + get(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Obtém todos os campos no padrão do banco para atualização.
        /// </summary>
        /// <returns></returns>
        public override string allUpdateValues()
        {
            // Ide is written in the SET list along with the other columns, using its own parameter
            // value.
            return @"
                    " + equalOnlyField(() => Codigo) + @",
                    " + equalOnlyField(() => Nome) + @",
                    " + equalOnlyField(() => DataAlteracao) + @",
                    " + equalOnlyField(() => Status) + @",
                    " + equalOnlyField(() => Ide) + @",
                    " + equalOnlyField(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Preenche o objeto Cor através do objeto SqlDataReader.
        /// </summary>
        /// <param name="dr">Objeto que contém os valores.</param>
        /// <returns></returns>
        public override Cor fill(SqlDataReader dr)
        {
            // The positions used here come from the last buildIndex call on a reader with the same
            // columns.
            Cor Entity = new Cor();

            Entity.Codigo = dr.toInt(Codigo);
            Entity.Nome = dr.toString(Nome);
            Entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            Entity.Status = dr.toInt(Status);
            Entity.Ide = dr.toGuid(Ide);
            Entity.SaveWeb = dr.toBool(SaveWeb);
            return Entity;
        }

        /// <summary>
        /// Preenche o objeto Cor através do objeto SqlDataReader, com o join.
        /// </summary>
        /// <param name="dr">Objeto que contém os valores.</param>
        /// <returns></returns>
        public override Cor fillJoin(SqlDataReader dr)
        {
            // Cor has no linked records, so the join fill is the plain fill.
            Cor entity = fill(dr);

            return entity;
        }

        /// <summary>
        /// Constroí os indices baseados em um dados SqlDataReader.
        /// </summary>
        /// <param name="dr">Objeto contém os valores.</param> 
        /// <param name="alias">Nome da Alias de distinção do campo.</param> 
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Each column is located by its name plus the optional alias, which must match the
            // alias used when the fields were selected.
            Codigo = getIndex(() => Codigo, dr, alias);
            Nome = getIndex(() => Nome, dr, alias);
            DataAlteracao = getIndex(() => DataAlteracao, dr, alias);
            Status = getIndex(() => Status, dr, alias);
            Ide = getIndex(() => Ide, dr, alias);
            SaveWeb = getIndex(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// Constroí os indices baseados em um dados SqlDataReader, com o join.
        /// </summary>
        /// <param name="dr">Objeto contém os valores.</param> 
        /// <param name="alias">Nome da Alias de distinção do campo.</param> 
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // With no linked records, only this table's columns are indexed.
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Obtém o nome dos campos e a distinção entre tabelas.
        /// </summary>
        /// <param name="alias">Nome da alias, que é a definição da tabela.</param>
        /// <returns></returns>
        public override string allFields(string alias = null)
        {
            // A null alias gives unqualified column names; the same alias must be passed to
            // buildIndex to find these columns.
            return @"
                " + get(() => Codigo, alias) + @",
                " + get(() => Nome, alias) + @",
                " + get(() => DataAlteracao, alias) + @",
                " + get(() => Status, alias) + @",
                " + get(() => Ide, alias) + @",
                " + get(() => SaveWeb, alias) + @"
                ";
        }

        /// <summary>
        /// Nome da tabela sem alias.
        /// </summary>
        public override string TABLE_NAME { get; } = "Cor";
        
        /// <summary>
        /// Nome da tabela com alias.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Cor AS CorCoreDR";

        #endregion
    }
}
