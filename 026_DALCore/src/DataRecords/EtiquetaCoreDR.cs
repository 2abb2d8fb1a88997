/*
 * Maps Etiqueta rows to Entity.Etiqueta objects and back for the DataRecord base class.
 * getParameters and the insert and update lists drive writes. buildIndex records column ordinals
 * from a SqlDataReader in the like-named int fields, and fill reads the current row through them,
 * so buildIndex must come first on each reader. Every column maps to an Etiqueta property of the
 * same name except Sequencia, which is written from and read into the nested
 * Produto.Sequencia__Etiqueta, so both directions need a non-null Produto on the entity. As in the
 * other mappers, Id is read but never written.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Maps the Etiqueta table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class EtiquetaCoreDR : DataRecord<Entity.Etiqueta>
    {
        /// <summary>
        /// Ide is the key that PK filters on and the first entry in every write list.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is only read: it is missing from getParameters and from the insert and update lists,
        /// so a write never sets it.
        /// </summary>
        public int Id;
        public int Funcionario__Codigo;
        public int Funcionario__Ide;
        /// <summary>
        /// Produto__Codigo is a VarChar column while Funcionario__Codigo is Int. getParameters and
        /// fill treat them that way, with toString and toInt.
        /// </summary>
        public int Produto__Codigo;
        public int Produto__Ide;
        public int Produto__Tipo;
        public int Produto__Codigo_Grade;
        public int Produto__Tamanho;
        public int Produto__Cor;
        public int Qtde;
        public int Movimento__Ide;
        public int Data_Alteracao;
        public int ProdutoGrade__Ide;
        /// <summary>
        /// Sequencia's column has no Etiqueta property of that name. Its value lives on
        /// entity.Produto.Sequencia__Etiqueta in both getParameters and fill.
        /// </summary>
        public int Sequencia;

        // The employee who printed the label, joined by Funcionario__Ide.
        public FuncionarioCoreDR FuncionarioDR = new FuncionarioCoreDR();

        /// <summary>
        /// The row key is Ide, not Id.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Builds the 14 write parameters, every column but Id, named through SqlFilter.get like
        /// the values in allInsertValues and allUpdateValues. The last entry dereferences
        /// obj.Produto, so the entity passed in must have a Produto before any insert or update.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Etiqueta obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Funcionario__Codigo), SqlDbType.Int, obj.Funcionario__Codigo),
            SqlDbParameter.create(SqlFilter.get(() => Funcionario__Ide), SqlDbType.UniqueIdentifier, obj.Funcionario__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Produto__Codigo), SqlDbType.VarChar, obj.Produto__Codigo),
            SqlDbParameter.create(SqlFilter.get(() => Produto__Ide), SqlDbType.UniqueIdentifier, obj.Produto__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Produto__Tipo), SqlDbType.VarChar, obj.Produto__Tipo),
            SqlDbParameter.create(SqlFilter.get(() => Produto__Codigo_Grade), SqlDbType.VarChar, obj.Produto__Codigo_Grade),
            SqlDbParameter.create(SqlFilter.get(() => Produto__Tamanho), SqlDbType.Int, obj.Produto__Tamanho),
            SqlDbParameter.create(SqlFilter.get(() => Produto__Cor), SqlDbType.Int, obj.Produto__Cor),
            SqlDbParameter.create(SqlFilter.get(() => Qtde), SqlDbType.Int, obj.Qtde),
            SqlDbParameter.create(SqlFilter.get(() => Movimento__Ide), SqlDbType.UniqueIdentifier, obj.Movimento__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
            SqlDbParameter.create(SqlFilter.get(() => ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, obj.ProdutoGrade__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Sequencia), SqlDbType.Int, obj.Produto.Sequencia__Etiqueta),
        };

        /// <summary>
        /// Lists the same 14 columns as getParameters in the same order, matched position for
        /// position by allInsertValues. Keep all three in step when a column changes.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Funcionario__Codigo)},
                    {SqlField.onlyField(() => Funcionario__Ide)},
                    {SqlField.onlyField(() => Produto__Codigo)},
                    {SqlField.onlyField(() => Produto__Ide)},
                    {SqlField.onlyField(() => Produto__Tipo)},
                    {SqlField.onlyField(() => Produto__Codigo_Grade)},
                    {SqlField.onlyField(() => Produto__Tamanho)},
                    {SqlField.onlyField(() => Produto__Cor)},
                    {SqlField.onlyField(() => Qtde)},
                    {SqlField.onlyField(() => Movimento__Ide)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => ProdutoGrade__Ide)},
                    {SqlField.onlyField(() => Sequencia)}
                    ";

        /// <summary>
        /// Each value is the parameter name getParameters builds for the same column, at the same
        /// position as in allInsert.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Funcionario__Codigo)},
                    {SqlFilter.get(() => Funcionario__Ide)},
                    {SqlFilter.get(() => Produto__Codigo)},
                    {SqlFilter.get(() => Produto__Ide)},
                    {SqlFilter.get(() => Produto__Tipo)},
                    {SqlFilter.get(() => Produto__Codigo_Grade)},
                    {SqlFilter.get(() => Produto__Tamanho)},
                    {SqlFilter.get(() => Produto__Cor)},
                    {SqlFilter.get(() => Qtde)},
                    {SqlFilter.get(() => Movimento__Ide)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => ProdutoGrade__Ide)},
                    {SqlFilter.get(() => Sequencia)}
                    ";

        /// <summary>
        /// Includes Ide, the same column PK filters on, along with the other 13 writable columns;
        /// Id is left out.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Funcionario__Codigo)},
                    {SqlFilter.equalOnlyField(() => Funcionario__Ide)},
                    {SqlFilter.equalOnlyField(() => Produto__Codigo)},
                    {SqlFilter.equalOnlyField(() => Produto__Ide)},
                    {SqlFilter.equalOnlyField(() => Produto__Tipo)},
                    {SqlFilter.equalOnlyField(() => Produto__Codigo_Grade)},
                    {SqlFilter.equalOnlyField(() => Produto__Tamanho)},
                    {SqlFilter.equalOnlyField(() => Produto__Cor)},
                    {SqlFilter.equalOnlyField(() => Qtde)},
                    {SqlFilter.equalOnlyField(() => Movimento__Ide)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => ProdutoGrade__Ide)},
                    {SqlFilter.equalOnlyField(() => Sequencia)}
                    ";

        public override string TABLE_NAME { get; } = "Etiqueta";
        /// <summary>
        /// The alias is the class name, EtiquetaCoreDR, not the table name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Etiqueta AS EtiquetaCoreDR";

        /// <summary>
        /// Builds a new entity from the current row only and does not advance the reader. It relies
        /// on the ordinals from the last buildIndex call on this instance.
        /// </summary>
        public override Entity.Etiqueta fill(SqlDataReader dr)
        {
            Entity.Etiqueta __entity = new Entity.Etiqueta();
            // Until buildIndex runs, every ordinal is 0, so each read would target the first
            // column.
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Funcionario__Codigo = dr.toInt(Funcionario__Codigo);
            __entity.Funcionario__Ide = dr.toGuid(Funcionario__Ide);
            __entity.Produto__Codigo = dr.toString(Produto__Codigo);
            __entity.Produto__Ide = dr.toGuid(Produto__Ide);
            __entity.Produto__Tipo = dr.toString(Produto__Tipo);
            __entity.Produto__Codigo_Grade = dr.toString(Produto__Codigo_Grade);
            __entity.Produto__Tamanho = dr.toInt(Produto__Tamanho);
            __entity.Produto__Cor = dr.toInt(Produto__Cor);
            __entity.Qtde = dr.toInt(Qtde);
            __entity.Movimento__Ide = dr.toGuid(Movimento__Ide);
            __entity.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            __entity.ProdutoGrade__Ide = dr.toGuid(ProdutoGrade__Ide);
            // Assigns through __entity.Produto, so this depends on new Entity.Etiqueta() already
            // holding a Produto. The value lands on that nested object, which is also where
            // getParameters reads it back.
            __entity.Produto.Sequencia__Etiqueta = dr.toInt(Sequencia);
            return __entity;
        }

        /// <summary>
        /// A join read takes exactly what fill reads, and nothing from another table is added to
        /// the entity here.
        /// </summary>
        public override Entity.Etiqueta fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Overwrites all 15 ordinals from this reader, passing alias unchanged to getIndex.
        /// Ordinals belong to one result set's column order, so repeat this for every new reader.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Funcionario__Codigo = SqlFunction.getIndex(() => this.Funcionario__Codigo, dr, alias);
            this.Funcionario__Ide = SqlFunction.getIndex(() => this.Funcionario__Ide, dr, alias);
            this.Produto__Codigo = SqlFunction.getIndex(() => this.Produto__Codigo, dr, alias);
            this.Produto__Ide = SqlFunction.getIndex(() => this.Produto__Ide, dr, alias);
            this.Produto__Tipo = SqlFunction.getIndex(() => this.Produto__Tipo, dr, alias);
            this.Produto__Codigo_Grade = SqlFunction.getIndex(() => this.Produto__Codigo_Grade, dr, alias);
            this.Produto__Tamanho = SqlFunction.getIndex(() => this.Produto__Tamanho, dr, alias);
            this.Produto__Cor = SqlFunction.getIndex(() => this.Produto__Cor, dr, alias);
            this.Qtde = SqlFunction.getIndex(() => this.Qtde, dr, alias);
            this.Movimento__Ide = SqlFunction.getIndex(() => this.Movimento__Ide, dr, alias);
            this.Data_Alteracao = SqlFunction.getIndex(() => this.Data_Alteracao, dr, alias);
            this.ProdutoGrade__Ide = SqlFunction.getIndex(() => this.ProdutoGrade__Ide, dr, alias);
            this.Sequencia = SqlFunction.getIndex(() => this.Sequencia, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Select list for all 15 columns, Id included, each built with the optional alias. This
        /// read side is wider than the write lists, which omit Id.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Funcionario__Codigo, alias)},
                {SqlField.get(() => Funcionario__Ide, alias)},
                {SqlField.get(() => Produto__Codigo, alias)},
                {SqlField.get(() => Produto__Ide, alias)},
                {SqlField.get(() => Produto__Tipo, alias)},
                {SqlField.get(() => Produto__Codigo_Grade, alias)},
                {SqlField.get(() => Produto__Tamanho, alias)},
                {SqlField.get(() => Produto__Cor, alias)},
                {SqlField.get(() => Qtde, alias)},
                {SqlField.get(() => Movimento__Ide, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => ProdutoGrade__Ide, alias)},
                {SqlField.get(() => Sequencia, alias)}
                ";
    }
}
