/*
 * Reads the product catalog report, one row per product variant. buildIndexJoin resolves every
 * column ordinal once per reader. fillJoin then turns each row into a CatalogoProdutoRelatorio
 * with its Produto, ProdutoGrade, price, price table and photo. buildIndex and fill simply forward
 * to the join versions, so callers may use either pair. Ordinals are stored in the nested records'
 * own fields, so this instance and its nested records serve one reader at a time.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Reports;
using DAL.DataRecords;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL
{
    /// <summary>
    /// The product catalog report: each variant (grade) of a product with the product's
    /// descriptive columns that the BLL selects, its price in a price table and its main photo.
    /// </summary>
    public class CatalogoProdutoRelatorioDR : DataRecord<CatalogoProdutoRelatorio>
    {
        /// <summary>
        /// The nested records hold the ordinals. ProdutoDR's related records, such as ClasseDR and
        /// MarcaDR, are used only for the ordinal of their Nome or Codigo.
        /// </summary>
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public ProdutoGradeDR ProdutoGradeDR = new ProdutoGradeDR();
        public ProdutoPrecoDR ProdutoPrecoDR = new ProdutoPrecoDR();
        public TabelaPrecoDR TabelaPrecoDR = new TabelaPrecoDR();
        public FotoDR FotoDR = new FotoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(CatalogoProdutoRelatorio obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();
        /// <summary>
        /// Both entry points lead to the join mapping, so a plain list and a join list of this
        /// record read the same columns.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null) => buildIndexJoin(dr, alias);
        public override CatalogoProdutoRelatorio fill(SqlDataReader dr) => fillJoin(dr);

        /// <summary>
        /// alias is never passed on, so every column is looked up by its plain name whatever alias
        /// the caller gives.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // Each assignment overwrites a field of the nested record with the ordinal of its
            // column in this reader, replacing any earlier ordinal it held.
            ProdutoDR.Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr);
            ProdutoDR.Ide = SqlFunction.getIndex(() => ProdutoDR.Ide, dr);
            ProdutoDR.Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr);
            ProdutoDR.Codigo_Ordenacao = SqlFunction.getIndex(() => ProdutoDR.Codigo_Ordenacao, dr);
            ProdutoDR.Codigo_EAN = SqlFunction.getIndex(() => ProdutoDR.Codigo_EAN, dr);
            ProdutoDR.Codigo_Fabricante1 = SqlFunction.getIndex(() => ProdutoDR.Codigo_Fabricante1, dr);
            ProdutoDR.Codigo_Fabricante2 = SqlFunction.getIndex(() => ProdutoDR.Codigo_Fabricante2, dr);
            ProdutoDR.ClasseDR.Nome = SqlFunction.getIndex(() => ProdutoDR.ClasseDR.Nome, dr);
            ProdutoDR.SubclasseDR.Nome = SqlFunction.getIndex(() => ProdutoDR.SubclasseDR.Nome, dr);
            ProdutoDR.ClasseImpostoDR.Nome = SqlFunction.getIndex(() => ProdutoDR.ClasseImpostoDR.Nome, dr);
            ProdutoDR.FamiliaDR.Nome = SqlFunction.getIndex(() => ProdutoDR.FamiliaDR.Nome, dr);
            ProdutoDR.MarcaDR.Nome = SqlFunction.getIndex(() => ProdutoDR.MarcaDR.Nome, dr);
            ProdutoDR.GrupoDR.Nome = SqlFunction.getIndex(() => ProdutoDR.GrupoDR.Nome, dr);
            ProdutoDR.UnidadeVendaDR.Nome = SqlFunction.getIndex(() => ProdutoDR.UnidadeVendaDR.Nome, dr);
            ProdutoDR.NCM = SqlFunction.getIndex(() => ProdutoDR.NCM, dr);
            ProdutoDR.CESTDR.Codigo = SqlFunction.getIndex(() => ProdutoDR.CESTDR.Codigo, dr);
            ProdutoDR.Obs = SqlFunction.getIndex(() => ProdutoDR.Obs, dr);
            ProdutoGradeDR.Ide = SqlFunction.getIndex(() => ProdutoGradeDR.Ide, dr);
            ProdutoGradeDR.Codigo = SqlFunction.getIndex(() => ProdutoGradeDR.Codigo, dr);
            ProdutoGradeDR.Produto__Ide = SqlFunction.getIndex(() => ProdutoGradeDR.Produto__Ide, dr);
            ProdutoGradeDR.CodigoEan = SqlFunction.getIndex(() => ProdutoGradeDR.CodigoEan, dr);
            ProdutoGradeDR.TamanhoDR.Codigo = SqlFunction.getIndex(() => ProdutoGradeDR.TamanhoDR.Codigo, dr);
            ProdutoGradeDR.TamanhoDR.Nome = SqlFunction.getIndex(() => ProdutoGradeDR.TamanhoDR.Nome, dr);
            ProdutoGradeDR.CorDR.Codigo = SqlFunction.getIndex(() => ProdutoGradeDR.CorDR.Codigo, dr);
            ProdutoGradeDR.CorDR.Nome = SqlFunction.getIndex(() => ProdutoGradeDR.CorDR.Nome, dr);
            // The price, price table and photo records resolve their own columns through their own
            // buildIndex. Which columns they expect is decided there, not here.
            ProdutoPrecoDR.buildIndex(dr);
            TabelaPrecoDR.buildIndex(dr);
            FotoDR.buildIndex(dr);
        }

        public override CatalogoProdutoRelatorio fillJoin(SqlDataReader dr)
        {
            // ProdutoGrade is created here, while obj.Produto is written to directly, so this
            // relies on CatalogoProdutoRelatorio already holding a Produto after construction.
            var obj = new CatalogoProdutoRelatorio { ProdutoGrade = new ProdutoGrade() };
            obj.Produto.Nome = dr.toString(ProdutoDR.Nome);
            obj.Produto.Ide = dr.toGuid(ProdutoDR.Ide);
            obj.Produto.Codigo = dr.toString(ProdutoDR.Codigo);
            obj.Produto.Codigo_Ordenacao = dr.toString(ProdutoDR.Codigo_Ordenacao);
            obj.Produto.Codigo_EAN = dr.toString(ProdutoDR.Codigo_EAN);
            obj.Produto.Codigo_Fabricante1 = dr.toString(ProdutoDR.Codigo_Fabricante1);
            obj.Produto.Codigo_Fabricante2 = dr.toString(ProdutoDR.Codigo_Fabricante2);
            // Each related record is a new object carrying only the name read from the row; its
            // other fields keep their defaults.
            obj.Produto.objClasse = new Classe { Nome = dr.toString(ProdutoDR.ClasseDR.Nome) };
            obj.Produto.objSubclasse = new Subclasse { Nome = dr.toString(ProdutoDR.SubclasseDR.Nome) };
            obj.Produto.ClasseImposto = new ClasseImposto { Nome = dr.toString(ProdutoDR.ClasseImpostoDR.Nome) };
            obj.Produto.objFamilia = new Familia { Nome = dr.toString(ProdutoDR.FamiliaDR.Nome) };
            obj.Produto.objMarca = new Marca { Nome = dr.toString(ProdutoDR.MarcaDR.Nome) };
            obj.Produto.objGrupo = new Grupo { Nome = dr.toString(ProdutoDR.GrupoDR.Nome) };
            obj.Produto.Unidade = new UnidadeMedida { Nome = dr.toString(ProdutoDR.UnidadeVendaDR.Nome) };
            obj.Produto.NCM = dr.toString(ProdutoDR.NCM);
            obj.Produto.CESTobj = new Cest { Codigo = dr.toString(ProdutoDR.CESTDR.Codigo) };
            obj.Produto.Obs = dr.toString(ProdutoDR.Obs);
            obj.ProdutoGrade.Ide = dr.toGuid(ProdutoGradeDR.Ide);
            obj.ProdutoGrade.Codigo = dr.toString(ProdutoGradeDR.Codigo);
            obj.ProdutoGrade.Produto__Ide = dr.toGuid(ProdutoGradeDR.Produto__Ide);
            obj.ProdutoGrade.CodigoEan = dr.toString(ProdutoGradeDR.CodigoEan);
            // Size and colour codes are read as ints and their names as strings, each into a new
            // Tamanho or Cor object.
            obj.ProdutoGrade.Tamanho = new Tamanho { Codigo = dr.toInt(ProdutoGradeDR.TamanhoDR.Codigo), Nome = dr.toString(ProdutoGradeDR.TamanhoDR.Nome) };
            obj.ProdutoGrade.Cor = new Cor { Codigo = dr.toInt(ProdutoGradeDR.CorDR.Codigo), Nome = dr.toString(ProdutoGradeDR.CorDR.Nome) };
            // These fill calls use the ordinals their buildIndex stored in buildIndexJoin, so
            // buildIndexJoin must have run on the same reader first.
            obj.ProdutoPreco = ProdutoPrecoDR.fill(dr);
            obj.TabelaPreco = TabelaPrecoDR.fill(dr);
            obj.Foto = FotoDR.fill(dr);
            return obj;
        }
    }
}
