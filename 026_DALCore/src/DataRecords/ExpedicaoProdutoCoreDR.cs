/*
 * Maps ExpedicaoProduto rows to and from the ExpedicaoProduto table, producing SQL column lists,
 * assignment lists and typed parameters from its fields. Each int field is named after a column
 * and holds that column's ordinal in the current result set. buildIndex (or buildIndexJoin) must
 * run on a reader before fill (or fillJoin) can read rows. The join path also reads the related
 * movement, product, grade, size and colour from the same row through the nested record objects.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;
using Entity;

namespace DALCore.DataRecords
{
    public class ExpedicaoProdutoCoreDR : DataRecord<ExpedicaoProduto>
    {
        #region Atributes

        /// <summary>
        /// Each of these ints is a column ordinal set by buildIndex. The lambdas in the SQL
        /// builders pass the field itself, so the field name also stands for the column name.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is selected and read, but it is left out of getParameters, allInsert, allInsertValues
        /// and allUpdateValues, so it is never written.
        /// </summary>
        public int Id;
        public int DataAlteracao;
        public int Status;
        public int MovimentoProduto__Ide;
        public int QuantidadeExpedida;
        public int ExpedicaoRelacionada__Ide;
        public int Quantidade;

        #endregion Atributes

        #region properties

        /// <summary>
        /// Key filter built from the Ide field, so rows are matched by the Ide column.
        /// </summary>
        public override string PK { get { return SqlFilter.equalOnlyField(() => Ide); } }

        /// <summary>
        /// Filter built from DataAlteracao with SqlFilter.lessOnlyField, as opposed to the equality
        /// filter used for the key.
        /// </summary>
        public override string DataAlteracaoForSave { get { return SqlFilter.lessOnlyField(() => DataAlteracao); } }

        public override string TABLE_NAME { get; } = "ExpedicaoProduto";

        /// <summary>
        /// Aliases the table with the class name, so columns can be qualified the same way whatever
        /// the table is called.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "ExpedicaoProduto AS ExpedicaoProdutoCoreDR";

        #endregion properties

        #region Variables

        /// <summary>
        /// Nested record for the joined movement row. Its ProdutoDR chain supplies the product,
        /// grade, size and colour readers used by fillJoin and buildIndexJoin.
        /// </summary>
        public Movimento_ProdutoCoreDR MovimentoProdutoCoreDR = new Movimento_ProdutoCoreDR();
        public ProdutoCoreDR ProdutoCoreDR = new ProdutoCoreDR();

        #endregion Variables

        #region methods

        /// <summary>
        /// Creates one typed parameter per written column. Each parameter is named with
        /// SqlFilter.get, the same call that produces the placeholders in allInsertValues, so the
        /// values bind by name. Id is not included.
        /// </summary>
        public override SqlParameter[] getParameters(ExpedicaoProduto obj)
        {
         

            SqlParameter[] parameters =
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => MovimentoProduto__Ide), SqlDbType.UniqueIdentifier, obj.MovimentoProduto__Ide),
                SqlDbParameter.create(SqlFilter.get(() => QuantidadeExpedida), SqlDbType.Decimal, obj.QuantidadeExpedida),
                SqlDbParameter.create(SqlFilter.get(() => ExpedicaoRelacionada__Ide), SqlDbType.UniqueIdentifier, obj.ExpedicaoRelacionada__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Quantidade), SqlDbType.Decimal, obj.Quantidade)
            };

            return parameters;
        }

        /// <summary>
        /// Column list for INSERT. It matches allInsertValues position by position, so a new column
        /// must go in the same place in both methods and also in getParameters.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => MovimentoProduto__Ide) + @",
                    " + SqlField.onlyField(() => QuantidadeExpedida) + @",
                    " + SqlField.onlyField(() => ExpedicaoRelacionada__Ide) + @",
                    " + SqlField.onlyField(() => Quantidade) + @"
                    ";
        }

        /// <summary>
        /// Placeholder list for INSERT, in the same column order as allInsert.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => MovimentoProduto__Ide) + @",
                    " + SqlFilter.get(() => QuantidadeExpedida) + @",
                    " + SqlFilter.get(() => ExpedicaoRelacionada__Ide) + @",
                    " + SqlFilter.get(() => Quantidade) + @"
                    ";
        }

        /// <summary>
        /// SET list for UPDATE, with one assignment per written column, including Ide.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => MovimentoProduto__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => QuantidadeExpedida) + @",
                    " + SqlFilter.equalOnlyField(() => ExpedicaoRelacionada__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Quantidade) + @"
                    ";
        }

        /// <summary>
        /// Requires buildIndex on this reader first; otherwise every ordinal is still 0 and every
        /// read targets the first column.
        /// </summary>
        public override ExpedicaoProduto fill(SqlDataReader dr)
        {
            Entity.ExpedicaoProduto obj = new Entity.ExpedicaoProduto();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.MovimentoProduto__Ide = dr.toGuid(MovimentoProduto__Ide);
            obj.QuantidadeExpedida = dr.toDecimal(QuantidadeExpedida);
            obj.ExpedicaoRelacionada__Ide = dr.toGuid(ExpedicaoRelacionada__Ide);
            obj.Quantidade = dr.toDecimal(Quantidade);
            return obj;
        }

        /// <summary>
        /// Builds the whole object graph from one joined row: the movement, its product, the
        /// product's selected grade, and that grade's size and colour. It needs buildIndexJoin
        /// first so that every nested ordinal is set.
        /// </summary>
        public override ExpedicaoProduto fillJoin(SqlDataReader dr)
        {
            ExpedicaoProduto obj = fill(dr);
            obj.MovimentoProdutoRelacionado = MovimentoProdutoCoreDR.fill(dr);
            obj.MovimentoProdutoRelacionado.Produto = MovimentoProdutoCoreDR.ProdutoDR.fill(dr);
            obj.MovimentoProdutoRelacionado.Produto.SelectedGrade = MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.fill(dr);
            obj.MovimentoProdutoRelacionado.Produto.SelectedGrade.Tamanho = MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.TamanhoDR.fill(dr);
            obj.MovimentoProdutoRelacionado.Produto.SelectedGrade.Cor = MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.CorDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// The alias is passed through to SqlFunction.getIndex for each column, so a query that
        /// qualifies these columns can still be read.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            MovimentoProduto__Ide = SqlFunction.getIndex(() => MovimentoProduto__Ide, dr, alias);
            QuantidadeExpedida = SqlFunction.getIndex(() => QuantidadeExpedida, dr, alias);
            ExpedicaoRelacionada__Ide = SqlFunction.getIndex(() => ExpedicaoRelacionada__Ide, dr, alias);
            Quantidade = SqlFunction.getIndex(() => Quantidade, dr, alias);
        }

        /// <summary>
        /// Only this record receives the alias; the nested records are indexed without one. The
        /// grade, size and colour records use buildIndexJoin, so their own joined columns are
        /// indexed as well.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            MovimentoProdutoCoreDR.buildIndex(dr);
            MovimentoProdutoCoreDR.ProdutoDR.buildIndex(dr);
            MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.buildIndexJoin(dr);
            MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.TamanhoDR.buildIndexJoin(dr);
            MovimentoProdutoCoreDR.ProdutoDR.ProdutoGradeDR.CorDR.buildIndexJoin(dr);
        }

        /// <summary>
        /// Select list with Id included, each column built by SqlField.get with the optional alias.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => MovimentoProduto__Ide, alias) + @",
                " + SqlField.get(() => QuantidadeExpedida, alias) + @",
                " + SqlField.get(() => ExpedicaoRelacionada__Ide, alias) + @",
                " + SqlField.get(() => Quantidade, alias) + @"
                ";
        }
        #endregion methods

    }
}
