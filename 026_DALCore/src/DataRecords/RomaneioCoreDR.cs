/*
 * Maps rows of the Romaneio table to Romaneio entities and back. The public int fields hold the
 * reader column positions found by buildIndex, and fill later reads those positions, so buildIndex
 * must run on a reader before fill is called on it. getParameters, allInsert, allInsertValues and
 * allUpdateValues build the column lists and parameters used to write an entity. The join variants
 * also fill a vehicle and an employee through the nested VeiculoCoreDR and FuncionarioCoreDR
 * records, whose own indexes must be built in the same pass.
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
    /// <summary>
    /// The same instance holds column positions for one reader at a time, so a reader with another
    /// column layout needs buildIndex called again first.
    /// </summary>
    public class RomaneioCoreDR : DataRecord<Romaneio>
    {
        public override string TABLE_NAME { get; } = "Romaneio";
        /// <summary>
        /// The alias in this string is separate from the optional alias argument that buildIndex
        /// and allFields take.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Romaneio AS RomaneioCoreDR";

        /// <summary>
        /// Each field is used as a column ordinal, not as data. Until buildIndex assigns them, they
        /// keep the int default of 0, so fill would read column 0 for every property.
        /// </summary>
        public int Ide, Id, Numero, Filial__Codigo, Data, Veiculo__Ide, Situacao, SituacaoData, SituacaoAlteradoPor__Ide, Descricao, Mdfe__Ide, DataAlteracao, Status;

        /// <summary>
        /// The primary-key condition compares Ide only.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }


        /// <summary>
        /// Id has no parameter here, nor in the insert and update lists, so writes never set it,
        /// although fill reads it back. Parameter names come from the same SqlFilter.get calls used
        /// in allInsertValues, so each placeholder there has a matching parameter.
        /// </summary>
        public override SqlParameter[] getParameters(Romaneio obj)
        {
            return new[]{
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Numero), SqlDbType.Int, obj.Numero),
                SqlDbParameter.create(SqlFilter.get(() => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
                SqlDbParameter.create(SqlFilter.get(() => Veiculo__Ide), SqlDbType.UniqueIdentifier, obj.Veiculo__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Situacao), SqlDbType.Int, obj.Situacao),
                SqlDbParameter.create(SqlFilter.get(() => SituacaoData), SqlDbType.DateTime, obj.SituacaoData),
                SqlDbParameter.create(SqlFilter.get(() => SituacaoAlteradoPor__Ide), SqlDbType.UniqueIdentifier, obj.SituacaoAlteradoPor__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Descricao), SqlDbType.VarChar, obj.Descricao),
                SqlDbParameter.create(SqlFilter.get(() => Mdfe__Ide), SqlDbType.UniqueIdentifier, obj.Mdfe__Ide),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status)
                
            };
        }

        /// <summary>
        /// The column order here must match allInsertValues position for position, or values land
        /// in the wrong columns.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Numero) + @",
                    " + SqlField.onlyField(() => Filial__Codigo) + @",
                    " + SqlField.onlyField(() => Data) + @",
                    " + SqlField.onlyField(() => Veiculo__Ide) + @",
                    " + SqlField.onlyField(() => Situacao) + @",
                    " + SqlField.onlyField(() => SituacaoData) + @",
                    " + SqlField.onlyField(() => SituacaoAlteradoPor__Ide) + @",
                    " + SqlField.onlyField(() => Descricao) + @",
                    " + SqlField.onlyField(() => Mdfe__Ide) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => Status) + @"
                    ";
        }

        /// <summary>
        /// These are the placeholders of the insert values clause, in the same order as the columns
        /// in allInsert.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Numero) + @",
                    " + SqlFilter.get(() => Filial__Codigo) + @",
                    " + SqlFilter.get(() => Data) + @",
                    " + SqlFilter.get(() => Veiculo__Ide) + @",
                    " + SqlFilter.get(() => Situacao) + @",
                    " + SqlFilter.get(() => SituacaoData) + @",
                    " + SqlFilter.get(() => SituacaoAlteradoPor__Ide) + @",
                    " + SqlFilter.get(() => Descricao) + @",
                    " + SqlFilter.get(() => Mdfe__Ide) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Status) + @"
                    ";
        }


        /// <summary>
        /// Ide is also in the assignment list, next to being the PK condition, so an update writes
        /// the key back with its own parameter value.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Numero) + @",
                    " + SqlFilter.equalOnlyField(() => Filial__Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => Data) + @",
                    " + SqlFilter.equalOnlyField(() => Veiculo__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Situacao) + @",
                    " + SqlFilter.equalOnlyField(() => SituacaoData) + @",
                    " + SqlFilter.equalOnlyField(() => SituacaoAlteradoPor__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Descricao) + @",
                    " + SqlFilter.equalOnlyField(() => Mdfe__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @"
                    ";
        }

        /// <summary>
        /// This reads each property at the ordinal stored by buildIndex. Ide, Veiculo__Ide,
        /// SituacaoAlteradoPor__Ide and Mdfe__Ide are read as Guids, the three date columns as
        /// DateTime, and Descricao as a string.
        /// </summary>
        public override Romaneio fill(SqlDataReader dr)
        {
            var data = new Romaneio();
            
                data.Ide = dr.toGuid(Ide);
                data.Id = dr.toInt(Id);
                data.Numero = dr.toInt(Numero);
                data.Filial__Codigo = dr.toInt(Filial__Codigo);
                data.Data = dr.toDateTime(Data);
                data.Veiculo__Ide = dr.toGuid(Veiculo__Ide);
                data.Situacao = dr.toInt(Situacao);
                data.SituacaoData = dr.toDateTime(SituacaoData);
                data.SituacaoAlteradoPor__Ide = dr.toGuid(SituacaoAlteradoPor__Ide);
                data.Descricao = dr.toString(Descricao);
                data.Mdfe__Ide = dr.toGuid(Mdfe__Ide);
                data.DataAlteracao = dr.toDateTime(DataAlteracao);
                data.Status = dr.toInt(Status);
                
            return data;
        }


        /// <summary>
        /// This relies on buildIndexJoin having indexed the same reader, so VeiculoDR and
        /// SituacaoAlteradoPorDR hold positions for their joined columns.
        /// </summary>
        public override Romaneio fillJoin(SqlDataReader dr)
        {
            var data = fill(dr);
            data.Veiculo = VeiculoDR.fill(dr);data.SituacaoAlteradoPor = SituacaoAlteradoPorDR.fill(dr);
            return data;
        }
        /// <summary>
        /// This pairs with buildIndexJoinForViewModel, which indexes the employee columns with
        /// buildIndexVendedorForRomaneio. The result goes into FuncionarioForSearchRomaneioView
        /// instead of SituacaoAlteradoPor.
        /// </summary>
        public Romaneio fillJoinForViewModel(SqlDataReader dr)
        {
            var data = fill(dr);
            data.Veiculo = VeiculoDR.fill(dr);data.FuncionarioForSearchRomaneioView = SituacaoAlteradoPorDR.fillVendedorForRomaneio(dr);
            return data;
        }

        /// <summary>
        /// The alias is passed to each getIndex lookup, so a query that prefixes this table's
        /// columns must pass the same alias here.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            
                Ide = SqlFunction.getIndex(() => Ide, dr, alias);
                Id = SqlFunction.getIndex(() => Id, dr, alias);
                Numero = SqlFunction.getIndex(() => Numero, dr, alias);
                Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
                Data = SqlFunction.getIndex(() => Data, dr, alias);
                Veiculo__Ide = SqlFunction.getIndex(() => Veiculo__Ide, dr, alias);
                Situacao = SqlFunction.getIndex(() => Situacao, dr, alias);
                SituacaoData = SqlFunction.getIndex(() => SituacaoData, dr, alias);
                SituacaoAlteradoPor__Ide = SqlFunction.getIndex(() => SituacaoAlteradoPor__Ide, dr, alias);
                Descricao = SqlFunction.getIndex(() => Descricao, dr, alias);
                Mdfe__Ide = SqlFunction.getIndex(() => Mdfe__Ide, dr, alias);
                DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
                Status = SqlFunction.getIndex(() => Status, dr, alias);
        }

        /// <summary>
        /// Only this record's own lookup gets the alias. The vehicle and employee records are
        /// indexed without one.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            VeiculoDR.buildIndex(dr);
            SituacaoAlteradoPorDR.buildIndex(dr);
            
        }

        /// <summary>
        /// No alias is accepted at all, so the main columns and the joined ones are looked up
        /// unprefixed.
        /// </summary>
        public void buildIndexJoinForViewModel(SqlDataReader dr)
        {
            buildIndex(dr);
            VeiculoDR.buildIndex(dr);
            SituacaoAlteradoPorDR.buildIndexVendedorForRomaneio(dr);
            
        }

        /// <summary>
        /// This is the select list. It includes Id, which the write lists leave out, so the reader
        /// yields every column that fill reads.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => Numero, alias) + @",
                " + SqlField.get(() => Filial__Codigo, alias) + @",
                " + SqlField.get(() => Data, alias) + @",
                " + SqlField.get(() => Veiculo__Ide, alias) + @",
                " + SqlField.get(() => Situacao, alias) + @",
                " + SqlField.get(() => SituacaoData, alias) + @",
                " + SqlField.get(() => SituacaoAlteradoPor__Ide, alias) + @",
                " + SqlField.get(() => Descricao, alias) + @",
                " + SqlField.get(() => Mdfe__Ide, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @"
                ";
        }

        /// <summary>
        /// These nested records keep their own column positions. They are shared by every join fill
        /// on this instance.
        /// </summary>
        public VeiculoCoreDR VeiculoDR = new VeiculoCoreDR();
        public FuncionarioCoreDR SituacaoAlteradoPorDR = new FuncionarioCoreDR();
        public MovimentoCoreDR MovimentoDR = new MovimentoCoreDR();
    }
}
