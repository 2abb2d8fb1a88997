/*
 * Maps the Tamanho entity to and from rows of the Tamanho table. Its six int fields hold column
 * ordinals that buildIndex finds in a reader and that fill then reads by, so buildIndex must run
 * first. getParameters and the insert, update and field-list methods go the other way, turning an
 * entity into typed parameters and comma-separated column fragments.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
  public class TamanhoCoreDR : DataRecord<Tamanho>
  {
    /// <summary>
    /// Ordinals, not values; each is 0 until buildIndex sets it.
    /// </summary>
    public int Codigo;
    public int Nome;
    public int DataAlteracao;
    public int Status;
    public int Ide;
    public int SaveWeb;

    /// <summary>
    /// Keyed on the Guid column Ide, not on the int Codigo.
    /// </summary>
    public override string PK { get => SqlFilter.equalOnlyField<int>(() => Ide); }
    public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => DataAlteracao); }

    /// <summary>
    /// One parameter per field, six in all. The types line up with fill: Int with toInt, VarChar
    /// with toString, DateTime with toDateTime, UniqueIdentifier with toGuid and Bit with toBool.
    /// </summary>
    public override SqlParameter[] getParameters(Tamanho obj)
    {
      SqlParameter[] parameters = {
                    SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.Int, obj.Codigo),
                    SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
                    SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                    SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                    SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb)
                };
      return parameters;
    }

    /// <summary>
    /// All six fields appear, including Codigo and Ide, in the same order as allInsertValues. A
    /// column added to one list must go into the other at the same position.
    /// </summary>
    public override string allInsert()
    {
      string sql = @"
                    " + SqlField.onlyField<int>(() => Codigo) + @",
                    " + SqlField.onlyField<int>(() => Nome) + @",
                    " + SqlField.onlyField<int>(() => DataAlteracao) + @",
                    " + SqlField.onlyField<int>(() => Status) + @",
                    " + SqlField.onlyField<int>(() => Ide) + @",
                    " + SqlField.onlyField<int>(() => SaveWeb) + @"
                    ";

      return sql;
    }

    public override string allInsertValues()
    {
      string sql = @"
                    " + SqlFilter.get(() => Codigo) + @",
                    " + SqlFilter.get(() => Nome) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => SaveWeb) + @"
                    ";

      return sql;
    }

    /// <summary>
    /// Every field is set, including the key Ide that PK filters on.
    /// </summary>
    public override string allUpdateValues()
    {
      string sql = @"
                    " + SqlFilter.equalOnlyField<int>(() => Codigo) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Nome) + @",
                    " + SqlFilter.equalOnlyField<int>(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Status) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Ide) + @",
                    " + SqlFilter.equalOnlyField<int>(() => SaveWeb) + @"
                    ";

      return sql;
    }

    /// <summary>
    /// Depends on buildIndex having filled the ordinals for this reader; otherwise each read gets
    /// ordinal 0.
    /// </summary>
    public override Tamanho fill(SqlDataReader dr)
    {
      Tamanho obj = new Tamanho();
      obj.Codigo = dr.toInt(Codigo);
      obj.Nome = dr.toString(Nome);
      obj.DataAlteracao = dr.toDateTime(DataAlteracao);
      obj.Status = dr.toInt(Status);
      obj.Ide = dr.toGuid(Ide);
      obj.SaveWeb = dr.toBool(SaveWeb);
      return obj;
    }

    /// <summary>
    /// Delegates to fill; no joined columns are read.
    /// </summary>
    public override Tamanho fillJoin(SqlDataReader dr)
    {
      Tamanho obj = fill(dr);
      return obj;
    }

    /// <summary>
    /// Overwrites all six ordinals, passing the same optional alias to every lookup. Rerun it for
    /// each reader whose column layout differs.
    /// </summary>
    public override void buildIndex(SqlDataReader dr, string alias = null)
    {
      Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
      Nome = SqlFunction.getIndex(() => Nome, dr, alias);
      DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
      Status = SqlFunction.getIndex(() => Status, dr, alias);
      Ide = SqlFunction.getIndex(() => Ide, dr, alias);
      SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
    }

    public override void buildIndexJoin(SqlDataReader dr, string alias = null)
    {
      buildIndex(dr, alias);
    }

    /// <summary>
    /// The same six columns, each qualified by the optional alias via SqlField.get.
    /// </summary>
    public override string allFields(string alias = null)
    {
      return @"
                " + SqlField.get(() => Codigo, alias) + @",
                " + SqlField.get(() => Nome, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @"
                ";
    }

    /// <summary>
    /// TABLE_ALIAS names the same table with the alias TamanhoCoreDR.
    /// </summary>
    public override string TABLE_NAME { get; } = "Tamanho";
    public override string TABLE_ALIAS { get; } = "Tamanho AS TamanhoCoreDR";
  }
}
