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
    /// Classe que representa o nome dos campos da parametrizações de contas bancarias.
    /// </summary>
    public class ContaBancariaCoreDR : DataRecord<ContaBancaria>
    {
        #region Fileds

        /// <summary>
        /// Each field holds the position of its column in the current SqlDataReader, not a value;
        /// buildIndex sets it and fill reads it, so buildIndex must run on the same reader before
        /// fill.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is selected, indexed and filled, but it is never among the parameters, the insert
        /// list or the update list, so this mapping never writes it.
        /// </summary>
        public int Id;
        public int Codigo;
        public int Filial__Codigo;
        public int Nome;
        public int Banco__Codigo;
        public int BancoDigito;
        public int Agencia;
        public int AgenciaDigito;
        public int Conta;
        public int ContaDigito;
        public int Inativo;
        public int Status;
        public int DataAlteracao;
        public int SaveWeb;

        #endregion

        #region Properties

        /// <summary>
        /// Obtém o campo da chave primárias da tabela ContaBancaria.
        /// Campo PK do Banco de dados do tipo UniqueIdentifier.
        /// </summary>
        public override string PK => equalOnlyField(() => Ide);

        /// <summary>
        /// Obtém o nome do campo de data de alteração da tabela ContaBancaria.
        /// Campo para validação de salvamento com o servidor SaveWeb
        /// </summary>
        public override string DataAlteracaoForSave => lessOnlyField(() => DataAlteracao);

        #endregion

        #region Obtenção e preenchimento de objetos

        /// <summary>
        /// Obtém os parâmetros de banco de dados através do objeto ContaBancaria.
        /// </summary>
        /// <param name="obj">Objeto que contém os valores.</param>
        /// <returns></returns>
        public override SqlParameter[] getParameters(ContaBancaria obj)
        {
            // Each parameter is named with get on the same member that allInsertValues and
            // allUpdateValues use, so a column added here must also be added there or the
            // statement references a parameter that does not exist.
            SqlParameter[] sqlParameters =
            {
                create(get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                create(get(() => Codigo), SqlDbType.Int, obj.Codigo),
                create(get(() => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
                create(get(() => Nome), SqlDbType.VarChar, obj.Nome),
                create(get(() => Banco__Codigo), SqlDbType.Int, obj.Banco__Codigo),
                create(get(() => BancoDigito), SqlDbType.VarChar, obj.BancoDigito),
                create(get(() => Agencia), SqlDbType.VarChar, obj.Agencia),
                create(get(() => AgenciaDigito), SqlDbType.VarChar, obj.AgenciaDigito),
                create(get(() => Conta), SqlDbType.VarChar, obj.Conta),
                create(get(() => ContaDigito), SqlDbType.VarChar, obj.ContaDigito),
                create(get(() => Inativo), SqlDbType.Bit, obj.Inativo),
                create(get(() => Status), SqlDbType.Int, obj.Status),
                create(get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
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
            // Columns are listed in the same order as allInsertValues; the INSERT pairs them by
            // position, so reordering one list without the other writes values into the wrong
            // columns.
            return @"
                    " + onlyField(() => Ide) + @",
                    " + onlyField(() => Codigo) + @",
                    " + onlyField(() => Filial__Codigo) + @",
                    " + onlyField(() => Nome) + @",
                    " + onlyField(() => Banco__Codigo) + @",
                    " + onlyField(() => BancoDigito) + @",
                    " + onlyField(() => Agencia) + @",
                    " + onlyField(() => AgenciaDigito) + @",
                    " + onlyField(() => Conta) + @",
                    " + onlyField(() => ContaDigito) + @",
                    " + onlyField(() => Inativo) + @",
                    " + onlyField(() => Status) + @",
                    " + onlyField(() => DataAlteracao) + @",
                    " + onlyField(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Obtém todos os valores dos campos no formato da sintaxe do SQL.
        /// </summary>
        /// <returns></returns>
        public override string allInsertValues()
        {
            // This must match allInsert one for one and in order; it has fourteen entries, the
            // same as allInsert, with Id left out of both.
            return @"
                    " + get(() => Ide) + @",
                    " + get(() => Codigo) + @",
                    " + get(() => Filial__Codigo) + @",
                    " + get(() => Nome) + @",
                    " + get(() => Banco__Codigo) + @",
                    " + get(() => BancoDigito) + @",
                    " + get(() => Agencia) + @",
                    " + get(() => AgenciaDigito) + @",
                    " + get(() => Conta) + @",
                    " + get(() => ContaDigito) + @",
                    " + get(() => Inativo) + @",
                    " + get(() => Status) + @",
                    " + get(() => DataAlteracao) + @",
                    " + get(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Obtém todos os campos no padrão do banco para atualização.
        /// </summary>
        /// <returns></returns>
        public override string allUpdateValues()
        {
            // Ide is included in the SET list, so an update also writes the key with its own
            // parameter value, which is the same value the PK filter matches.
            return @"
                    " + equalOnlyField(() => Ide) + @",
                    " + equalOnlyField(() => Codigo) + @",
                    " + equalOnlyField(() => Filial__Codigo) + @",
                    " + equalOnlyField(() => Nome) + @",
                    " + equalOnlyField(() => Banco__Codigo) + @",
                    " + equalOnlyField(() => BancoDigito) + @",
                    " + equalOnlyField(() => Agencia) + @",
                    " + equalOnlyField(() => AgenciaDigito) + @",
                    " + equalOnlyField(() => Conta) + @",
                    " + equalOnlyField(() => ContaDigito) + @",
                    " + equalOnlyField(() => Inativo) + @",
                    " + equalOnlyField(() => Status) + @",
                    " + equalOnlyField(() => DataAlteracao) + @",
                    " + equalOnlyField(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Preenche o objeto ContaBancaria através do objeto SqlDataReader.
        /// </summary>
        /// <param name="dr">Objeto que contém os valores.</param>
        /// <returns></returns>
        public override ContaBancaria fill(SqlDataReader dr)
        {
            // The reader positions come from the last buildIndex or buildIndexJoin call; on a
            // reader with a different column layout they point at the wrong columns.
            ContaBancaria Entity = new ContaBancaria();

            Entity.Ide = dr.toGuid(Ide);
            Entity.Id = dr.toInt(Id);
            Entity.Codigo = dr.toInt(Codigo);
            Entity.Filial__Codigo = dr.toInt(Filial__Codigo);
            Entity.Nome = dr.toString(Nome);
            Entity.Banco__Codigo = dr.toInt(Banco__Codigo);
            Entity.BancoDigito = dr.toString(BancoDigito);
            Entity.Agencia = dr.toString(Agencia);
            Entity.AgenciaDigito = dr.toString(AgenciaDigito);
            Entity.Conta = dr.toString(Conta);
            Entity.ContaDigito = dr.toString(ContaDigito);
            Entity.Inativo = dr.toBool(Inativo);
            Entity.Status = dr.toInt(Status);
            Entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            Entity.SaveWeb = dr.toBool(SaveWeb);
            return Entity;
        }

        /// <summary>
        /// Preenche o objeto ContaBancaria através do objeto SqlDataReader, com o join.
        /// </summary>
        /// <param name="dr">Objeto que contém os valores.</param>
        /// <returns></returns>
        public override ContaBancaria fillJoin(SqlDataReader dr)
        {
            // The base columns are filled first, then the branch and bank records from the same
            // row, each through its own index set.
            ContaBancaria entity = fill(dr);

            // FilialDR and BancoDR only read correctly after buildIndexJoin has indexed them; a
            // plain buildIndex leaves their positions unset.
            entity.Filial = FilialDR.fill(dr);            
            entity.Banco = BancoDR.fill(dr);

            return entity;
        }

        /// <summary>
        /// Constroí os indices baseados em um dados SqlDataReader.
        /// </summary>
        /// <param name="dr">Objeto contém os valores.</param> 
        /// <param name="alias">Nome da Alias de distinção do campo.</param> 
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Each position is looked up by the member's column name plus the optional alias, so a
            // query that selected fields through allFields with an alias needs the same alias
            // here.
            Ide = getIndex(() => Ide, dr, alias);
            Id = getIndex(() => Id, dr, alias);
            Codigo = getIndex(() => Codigo, dr, alias);
            Filial__Codigo = getIndex(() => Filial__Codigo, dr, alias);
            Nome = getIndex(() => Nome, dr, alias);
            Banco__Codigo = getIndex(() => Banco__Codigo, dr, alias);
            BancoDigito = getIndex(() => BancoDigito, dr, alias);
            Agencia = getIndex(() => Agencia, dr, alias);
            AgenciaDigito = getIndex(() => AgenciaDigito, dr, alias);
            Conta = getIndex(() => Conta, dr, alias);
            ContaDigito = getIndex(() => ContaDigito, dr, alias);
            Inativo = getIndex(() => Inativo, dr, alias);
            Status = getIndex(() => Status, dr, alias);
            DataAlteracao = getIndex(() => DataAlteracao, dr, alias);
            SaveWeb = getIndex(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// Constroí os indices baseados em um dados SqlDataReader, com o join.
        /// </summary>
        /// <param name="dr">Objeto contém os valores.</param> 
        /// <param name="alias">Nome da Alias de distinção do campo.</param> 
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // The branch and bank records are indexed without an alias while this record uses the
            // given one, so their columns must appear in the query under their unaliased names.
            buildIndex(dr, alias);
            FilialDR.buildIndex(dr);
            BancoDR.buildIndex(dr);
        }

        /// <summary>
        /// Obtém o nome dos campos e a distinção entre tabelas.
        /// </summary>
        /// <param name="alias">Nome da alias, que é a definição da tabela.</param>
        /// <returns></returns>
        public override string allFields(string alias = null)
        {
            // The alias prefixes every column; with null the plain names are used. It should match
            // the alias given to buildIndex for the same query.
            return @"
                " + get(() => Ide, alias) + @",
                " + get(() => Id, alias) + @",
                " + get(() => Codigo, alias) + @",
                " + get(() => Filial__Codigo, alias) + @",
                " + get(() => Nome, alias) + @",
                " + get(() => Banco__Codigo, alias) + @",
                " + get(() => BancoDigito, alias) + @",
                " + get(() => Agencia, alias) + @",
                " + get(() => AgenciaDigito, alias) + @",
                " + get(() => Conta, alias) + @",
                " + get(() => ContaDigito, alias) + @",
                " + get(() => Inativo, alias) + @",
                " + get(() => Status, alias) + @",
                " + get(() => DataAlteracao, alias) + @",
                " + get(() => SaveWeb, alias) + @"
                ";
        }

        /// <summary>
        /// Nome da tabela sem alias.
        /// </summary>
        public override string TABLE_NAME { get; } = "ContaBancaria";
        
        /// <summary>
        /// Nome da tabela com alias.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "ContaBancaria AS ContaBancariaCoreDR";

        #endregion

        #region DataRecord Instances

        /// <summary>
        /// These instances keep their own column positions, so one ContaBancariaCoreDR should serve
        /// one query layout at a time.
        /// </summary>
        public FilialCoreDR FilialDR = new FilialCoreDR();
        public BancoCoreDR BancoDR = new BancoCoreDR();

        #endregion
    }
}
