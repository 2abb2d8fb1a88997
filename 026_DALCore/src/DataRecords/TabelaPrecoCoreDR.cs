/*
 * Maps the TabelaPreco entity to and from rows of the TabelaPreco table for the DataRecord base.
 * Each public int field stands for one column and holds that column's ordinal in an open
 * SqlDataReader. buildIndex looks these ordinals up, optionally under a table alias, and fill then
 * reads each column by ordinal into a new TabelaPreco. In the other direction, getParameters turns
 * an entity into typed SqlParameters. allInsert, allInsertValues, allUpdateValues and allFields
 * return comma-separated SQL fragments built from the same fields. buildIndex has to run on a
 * reader before fill, because the ordinals are instance state that starts at zero.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
  public class TabelaPrecoCoreDR : DataRecord<TabelaPreco>
  {
    /// <summary>
    /// These are column ordinals, not values. Each starts at 0 and gets its real position only once
    /// buildIndex runs, so one instance's ordinals describe one reader's column layout.
    /// </summary>
    public int Ide;
    public int Nome;
    public int Custo;
    public int DataAlteracao;
    public int Status;
    public int Id;
    public int Inativo;
    public int MargemPadrao;
    public int IdMercos;
    public int CustoMedio;
    public int SaveWeb;
    public int ModoTabela;
    public int TipoCalculo;
    public int TabelaBase__Ide;
    public int Arredondamento;

    /// <summary>
    /// Equality filter on Ide alone, so rows are keyed by the Guid column and not by the int Id.
    /// </summary>
    public override string PK { get => SqlFilter.equalOnlyField<int>(() => Ide); }
    /// <summary>
    /// Built with lessOnlyField over the DataAlteracao column, where PK uses equalOnlyField.
    /// </summary>
    public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => DataAlteracao); }

    /// <summary>
    /// Builds one parameter for each of the fifteen fields, Id included. Each SqlDbType matches the
    /// reader helper that fill uses for that field: Bit with toBool, UniqueIdentifier with toGuid,
    /// Decimal with toDecimal, Int with toInt, VarChar with toString and DateTime with toDateTime.
    /// Changing a column's type means changing both places.
    /// </summary>
    public override SqlParameter[] getParameters(TabelaPreco obj)
    {
      SqlParameter[] parameters = {
                    SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
                    SqlDbParameter.create(SqlFilter.get(() => Custo), SqlDbType.Bit, obj.Custo),
                    SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                    SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                    SqlDbParameter.create(SqlFilter.get(() => Id), SqlDbType.Int, obj.Id),
                    SqlDbParameter.create(SqlFilter.get(() => Inativo), SqlDbType.Bit, obj.Inativo),
                    SqlDbParameter.create(SqlFilter.get(() => MargemPadrao), SqlDbType.Decimal, obj.MargemPadrao),
                    SqlDbParameter.create(SqlFilter.get(() => IdMercos), SqlDbType.Int, obj.IdMercos),
                    SqlDbParameter.create(SqlFilter.get(() => CustoMedio), SqlDbType.Bit, obj.CustoMedio),
                    SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
                    SqlDbParameter.create(SqlFilter.get(() => ModoTabela), SqlDbType.Int, obj.ModoTabela),
                    SqlDbParameter.create(SqlFilter.get(() => TipoCalculo), SqlDbType.Int, obj.TipoCalculo),
                    SqlDbParameter.create(SqlFilter.get(() => TabelaBase__Ide), SqlDbType.UniqueIdentifier, obj.TabelaBase__Ide),
                    SqlDbParameter.create(SqlFilter.get(() => Arredondamento), SqlDbType.Int, obj.Arredondamento)
                };
      return parameters;
    }

    /// <summary>
    /// Lists fourteen columns. Id is the one field left out here, though getParameters builds a
    /// parameter for it and allFields and fill read it. These entries hold the same fields in the
    /// same order as allInsertValues, so a new column has to go into both at the same position.
    /// </summary>
    public override string allInsert()
    {
      string sql = @"
                    " + SqlField.onlyField<int>(() => Ide) + @",
                    " + SqlField.onlyField<int>(() => Nome) + @",
                    " + SqlField.onlyField<int>(() => Custo) + @",
                    " + SqlField.onlyField<int>(() => DataAlteracao) + @",
                    " + SqlField.onlyField<int>(() => Status) + @",
                    " + SqlField.onlyField<int>(() => Inativo) + @",
                    " + SqlField.onlyField<int>(() => MargemPadrao) + @",
                    " + SqlField.onlyField<int>(() => IdMercos) + @",
                    " + SqlField.onlyField<int>(() => CustoMedio) + @",
                    " + SqlField.onlyField<int>(() => SaveWeb) + @",
                    " + SqlField.onlyField<int>(() => ModoTabela) + @",
                    " + SqlField.onlyField<int>(() => TipoCalculo) + @",
                    " + SqlField.onlyField<int>(() => TabelaBase__Ide) + @",
                    " + SqlField.onlyField<int>(() => Arredondamento) + @"
                    ";

      return sql;
    }

    /// <summary>
    /// Parameter-side counterpart of allInsert: the same fourteen fields with Id again excluded.
    /// Each is rendered with SqlFilter.get, the same call that names the parameters in
    /// getParameters.
    /// </summary>
    public override string allInsertValues()
    {
      string sql = @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Nome) + @",
                    " + SqlFilter.get(() => Custo) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => Inativo) + @",
                    " + SqlFilter.get(() => MargemPadrao) + @",
                    " + SqlFilter.get(() => IdMercos) + @",
                    " + SqlFilter.get(() => CustoMedio) + @",
                    " + SqlFilter.get(() => SaveWeb) + @",
                    " + SqlFilter.get(() => ModoTabela) + @",
                    " + SqlFilter.get(() => TipoCalculo) + @",
                    " + SqlFilter.get(() => TabelaBase__Ide) + @",
                    " + SqlFilter.get(() => Arredondamento) + @"
                    ";

      return sql;
    }

    /// <summary>
    /// Fourteen equalOnlyField entries, again without Id. Ide is included, so the key column itself
    /// appears in the update list alongside PK's filter on it.
    /// </summary>
    public override string allUpdateValues()
    {
      string sql = @"
                    " + SqlFilter.equalOnlyField<int>(() => Ide) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Nome) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Custo) + @",
                    " + SqlFilter.equalOnlyField<int>(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Status) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Inativo) + @",
                    " + SqlFilter.equalOnlyField<int>(() => MargemPadrao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => IdMercos) + @",
                    " + SqlFilter.equalOnlyField<int>(() => CustoMedio) + @",
                    " + SqlFilter.equalOnlyField<int>(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField<int>(() => ModoTabela) + @",
                    " + SqlFilter.equalOnlyField<int>(() => TipoCalculo) + @",
                    " + SqlFilter.equalOnlyField<int>(() => TabelaBase__Ide) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Arredondamento) + @"
                    ";

      return sql;
    }

    /// <summary>
    /// Reads every column by the ordinal that buildIndex stored. If it is called before buildIndex,
    /// each field is still 0, so every one of the fifteen reads is given ordinal 0.
    /// </summary>
    public override TabelaPreco fill(SqlDataReader dr)
    {
      TabelaPreco obj = new TabelaPreco();
      obj.Ide = dr.toGuid(Ide);
      obj.Nome = dr.toString(Nome);
      obj.Custo = dr.toBool(Custo);
      obj.DataAlteracao = dr.toDateTime(DataAlteracao);
      obj.Status = dr.toInt(Status);
      obj.Id = dr.toInt(Id);
      obj.Inativo = dr.toBool(Inativo);
      obj.MargemPadrao = dr.toDecimal(MargemPadrao);
      obj.IdMercos = dr.toInt(IdMercos);
      obj.CustoMedio = dr.toBool(CustoMedio);
      obj.SaveWeb = dr.toBool(SaveWeb);
      obj.ModoTabela = dr.toInt(ModoTabela);
      obj.TipoCalculo = dr.toInt(TipoCalculo);
      obj.TabelaBase__Ide = dr.toGuid(TabelaBase__Ide);
      obj.Arredondamento = dr.toInt(Arredondamento);
      return obj;
    }

    /// <summary>
    /// Adds no joined data: it delegates straight to fill, so it needs the same buildIndex call
    /// first.
    /// </summary>
    public override TabelaPreco fillJoin(SqlDataReader dr)
    {
      TabelaPreco obj = fill(dr);
      return obj;
    }

    /// <summary>
    /// Looks up each of the fifteen ordinals with SqlFunction.getIndex, handing the same alias to
    /// every call; allFields accepts the same optional alias. The lookups overwrite the stored
    /// ordinals, so this must run again for any reader with a different column layout.
    /// </summary>
    public override void buildIndex(SqlDataReader dr, string alias = null)
    {
      Ide = SqlFunction.getIndex(() => Ide, dr, alias);
      Nome = SqlFunction.getIndex(() => Nome, dr, alias);
      Custo = SqlFunction.getIndex(() => Custo, dr, alias);
      DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
      Status = SqlFunction.getIndex(() => Status, dr, alias);
      Id = SqlFunction.getIndex(() => Id, dr, alias);
      Inativo = SqlFunction.getIndex(() => Inativo, dr, alias);
      MargemPadrao = SqlFunction.getIndex(() => MargemPadrao, dr, alias);
      IdMercos = SqlFunction.getIndex(() => IdMercos, dr, alias);
      CustoMedio = SqlFunction.getIndex(() => CustoMedio, dr, alias);
      SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
      ModoTabela = SqlFunction.getIndex(() => ModoTabela, dr, alias);
      TipoCalculo = SqlFunction.getIndex(() => TipoCalculo, dr, alias);
      TabelaBase__Ide = SqlFunction.getIndex(() => TabelaBase__Ide, dr, alias);
      Arredondamento = SqlFunction.getIndex(() => Arredondamento, dr, alias);
    }

    /// <summary>
    /// Same as buildIndex with the given alias; no extra columns are indexed for joins.
    /// </summary>
    public override void buildIndexJoin(SqlDataReader dr, string alias = null)
    {
      buildIndex(dr, alias);
    }

    /// <summary>
    /// Returns all fifteen columns, Id included, each via SqlField.get with the optional alias.
    /// This is the full set of columns whose ordinals buildIndex looks up and fill reads.
    /// </summary>
    public override string allFields(string alias = null)
    {
      return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Nome, alias) + @",
                " + SqlField.get(() => Custo, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => Inativo, alias) + @",
                " + SqlField.get(() => MargemPadrao, alias) + @",
                " + SqlField.get(() => IdMercos, alias) + @",
                " + SqlField.get(() => CustoMedio, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @",
                " + SqlField.get(() => ModoTabela, alias) + @",
                " + SqlField.get(() => TipoCalculo, alias) + @",
                " + SqlField.get(() => TabelaBase__Ide, alias) + @",
                " + SqlField.get(() => Arredondamento, alias) + @"
                ";
    }

    /// <summary>
    /// Plain table name; TABLE_ALIAS below gives the same table the alias TabelaPrecoCoreDR, the
    /// class's own name.
    /// </summary>
    public override string TABLE_NAME { get; } = "TabelaPreco";
    public override string TABLE_ALIAS { get; } = "TabelaPreco AS TabelaPrecoCoreDR";
  }
}
