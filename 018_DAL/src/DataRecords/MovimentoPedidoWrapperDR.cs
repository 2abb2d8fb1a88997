/*
 * Reads order rows as product wrappers that carry the product with its classe, subclasse, grupo,
 * família, marca, sale unit and CEST. allFields and joinAllTables supply the field list and joins
 * for that query. buildIndexJoin stores column indexes in ProdutoDR and its nested records, and
 * fillJoin reads each row through them.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace DAL.DataRecords
{
    public class MovimentoPedidoWrapperDR : DataRecord<MovimentoPedidoWrapper>
    {
        public ProdutoDR ProdutoDR = new ProdutoDR();

        public override string TABLE_NAME { get; } = "MovimentoPedido";
        public override string TABLE_ALIAS { get; } = "MovimentoPedido AS MovimentoPedidoDR";
        /// <summary>
        /// The key filter is built from the product code through SqlFilter.equalOnlyField.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => ProdutoDR.Codigo);

        public override MovimentoPedidoWrapper fillJoin(SqlDataReader dr)
        {
            MovimentoPedidoWrapper objeto = new MovimentoPedidoWrapper();
            // The classification, unit and CEST objects are filled separately, each from its own
            // indexed columns, and then attached to the product.
            objeto.Produto = ProdutoDR.fill(dr);
            objeto.Produto.objClasse = ProdutoDR.ClasseDR.fill(dr);
            objeto.Produto.objSubclasse = ProdutoDR.SubclasseDR.fill(dr);
            objeto.Produto.objGrupo = ProdutoDR.GrupoDR.fill(dr);
            objeto.Produto.objFamilia = ProdutoDR.FamiliaDR.fill(dr);
            objeto.Produto.objMarca = ProdutoDR.MarcaDR.fill(dr);
            objeto.Produto.Unidade = ProdutoDR.UnidadeVendaDR.fill(dr);
            objeto.Produto.CESTobj = ProdutoDR.CESTDR.fill(dr);

            return objeto;
        }

        /// <summary>
        /// The alias argument is ignored, and every nested record is indexed without one. fillJoin
        /// reads the same eight records, so both lists must change together.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            ProdutoDR.buildIndex(dr);
            ProdutoDR.ClasseDR.buildIndex(dr);
            ProdutoDR.SubclasseDR.buildIndex(dr);
            ProdutoDR.GrupoDR.buildIndex(dr);
            ProdutoDR.FamiliaDR.buildIndex(dr);
            ProdutoDR.MarcaDR.buildIndex(dr);
            ProdutoDR.UnidadeVendaDR.buildIndex(dr);
            ProdutoDR.CESTDR.buildIndex(dr);
        }

        /// <summary>
        /// Combines the product's classification and unit columns with all CEST columns; the alias
        /// argument is unused.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                            {ProdutoDR.selectJoinClassificacoesUnidade()} ,
                            {ProdutoDR.CESTDR.allFields()}";
        }

        /// <summary>
        /// The CEST join is INNER and matches ProdutoDR.CEST to the CEST Ide, so products with no
        /// matching CEST row drop out of the result.
        /// </summary>
        public string joinAllTables()
        {
            return $@"
                            {ProdutoDR.joinClassificacoesUnidade()}
                            {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.CESTDR.TABLE_ALIAS, () => ProdutoDR.CEST, () => ProdutoDR.CESTDR.Ide, "", null)}
                            ";
        }

        public override SqlParameter[] getParameters(MovimentoPedidoWrapper obj)
        {
            throw new NotImplementedException();
        }

        public override string allInsert()
        {
            throw new NotImplementedException();
        }

        public override string allInsertValues()
        {
            throw new NotImplementedException();
        }

        public override string allUpdateValues()
        {
            throw new NotImplementedException();
        }

        public override MovimentoPedidoWrapper fill(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            throw new NotImplementedException();
        }
    }
}
