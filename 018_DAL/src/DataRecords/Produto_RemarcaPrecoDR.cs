/*
 * Adds two join shapes to the core price remark schedule record. Both fill the schedule itself and
 * then its movement, product, price table and price row. The reajuste pair passes the caller's
 * alias to every record but the related product, which it also resolves. The join override passes
 * no alias to the joined records and adds the employee name. Each index method must run before its
 * fill.
 */
using System.Data.SqlClient;
using DALCore;
using DALCore.Databases.SqlRecords;
using DALCore.Databases;
using Entity;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class Produto_RemarcaPrecoDR : DALCore.DataRecords.Produto_RemarcaPrecoCoreDR
    {

        public void buildIndexJoinReajuste(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias); // Produto_RemarcaPreco
            this.MovimentoDR.buildIndex(dr, alias);
            this.ProdutoDR.buildIndex(dr, alias);
            this.TabelaPrecoDR.buildIndex(dr, alias);
            this.ProdutoPrecoDR.buildIndex(dr, alias);
            // Resolved under the Relacionado alias so the related product's columns are found
            // apart from the main product's.
            this.ProdutoRelacionadoDR.buildIndex(dr, "Relacionado");

        }

        public Produto_RemarcaPreco fillJoinReajuste(SqlDataReader dr)
        {
            // fill builds the schedule object first; the joined objects are then set on it.
            var obj = fill(dr);

            obj.Movimento = this.MovimentoDR.fill(dr);
            obj.Produto = this.ProdutoDR.fill(dr);
            obj.Tabela_Preco = this.TabelaPrecoDR.fill(dr);
            obj.Produto_Preco = this.ProdutoPrecoDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// The employee who scheduled the change, joined on Funcionario__Ide; the join fill takes
        /// the name.
        /// </summary>
        public FuncionarioDR FuncionarioDR = new FuncionarioDR();

        /// <summary>
        /// The schedule with its product, movement, price table, price row and employee name, as
        /// the schedule list selects them.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // The caller's alias reaches only this record's own columns; the joined records
            // resolve theirs without one.
            buildIndex(dr, alias);
            this.MovimentoDR.buildIndex(dr);
            this.ProdutoDR.buildIndex(dr);
            this.TabelaPrecoDR.buildIndex(dr);
            this.ProdutoPrecoDR.buildIndex(dr);
            this.FuncionarioDR.buildIndex(dr);
        }

        public override Produto_RemarcaPreco fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.Movimento = this.MovimentoDR.fill(dr);
            obj.Produto = this.ProdutoDR.fill(dr);
            obj.Tabela_Preco = this.TabelaPrecoDR.fill(dr);
            obj.Produto_Preco = this.ProdutoPrecoDR.fill(dr);
            // A whole employee is filled, but only its Nome is kept on the schedule.
            obj.Funcionario__Nome = this.FuncionarioDR.fill(dr).Nome;
            return obj;
        }

        public Produto_RemarcaPrecoDR( ) : base( )
        {
        }


    }
}
