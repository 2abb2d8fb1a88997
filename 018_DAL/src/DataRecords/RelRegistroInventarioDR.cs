/*
 * Maps rows of the stock inventory queries onto RelRegistroInventario objects: a partial Produto
 * with five columns, plus the stock and price sums. buildIndex stores the product column ordinals
 * in the int fields of its own ProdutoDR instance and the rest in Qtde, Preco and Preco2, and fill
 * reads the row through them. The by-branch variant extends both steps with the branch code and
 * name, kept in FilialDR the same way. Its fill must follow its own index pass.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Reports;
using Util.Extensions;

namespace DAL.DataRecords
{
    /// <summary>
    /// The stock inventory reports: the product's code, name, NCM, ordering code and class, its
    /// stock under Qtde and its prices under Preco and Preco2, as the BLL selects them (summed per
    /// product, or per stock row with its branch in the inventory by branch).
    /// </summary>
    public class RelRegistroInventarioDR : DataRecord<RelRegistroInventario>
    {
        /// <summary>
        /// Each nested record is created by this instance, so reusing its int members as ordinal
        /// holders touches no other record.
        /// </summary>
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public Estoque_AtualDR Estoque_AtualDR = new Estoque_AtualDR();
        public ProdutoPrecoDR ProdutoPrecoDR = new ProdutoPrecoDR();
        public FilialDR FilialDR = new FilialDR();
        /// <summary>
        /// These hold the ordinals of the stock and price sum columns, not the values.
        /// </summary>
        public int Qtde;
        public int Preco;
        public int Preco2;

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelRegistroInventario obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// The alias argument is not passed to any lookup, so it has no effect here.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            ProdutoDR.Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr);
            ProdutoDR.Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr);
            ProdutoDR.NCM = SqlFunction.getIndex(() => ProdutoDR.NCM, dr);
            ProdutoDR.Codigo_Ordenacao = SqlFunction.getIndex(() => ProdutoDR.Codigo_Ordenacao, dr);
            ProdutoDR.Classe = SqlFunction.getIndex(() => ProdutoDR.Classe, dr);
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
            Preco = SqlFunction.getIndex(() => Preco, dr);
            Preco2 = SqlFunction.getIndex(() => Preco2, dr);
        }

        /// <summary>
        /// Classe is read as an int and the other product columns as text. Only these five Produto
        /// members are set, so the rest keep their defaults.
        /// </summary>
        public override RelRegistroInventario fill(SqlDataReader dr) => new RelRegistroInventario
        {
            Produto = new Produto { Codigo = dr.toString(ProdutoDR.Codigo), Nome = dr.toString(ProdutoDR.Nome), NCM = dr.toString(ProdutoDR.NCM),
                Codigo_Ordenacao = dr.toString(ProdutoDR.Codigo_Ordenacao), Classe = dr.toInt(ProdutoDR.Classe) },
            Qtde = dr.toDecimal(Qtde),
            Preco = dr.toDecimal(Preco),
            Preco2 = dr.toDecimal(Preco2)
        };

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);
        public override RelRegistroInventario fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// The query must also select the branch code and name. Call this instead of buildIndex
        /// before fillInventarioByFilial, since it runs buildIndex first and then adds the branch
        /// ordinals.
        /// </summary>
        public void buildIndexInventarioByFilial(SqlDataReader dr)
        {
            buildIndex(dr);
            FilialDR.Codigo = SqlFunction.getIndex(() => FilialDR.Codigo, dr);
            FilialDR.Nome = SqlFunction.getIndex(() => FilialDR.Nome, dr);
        }

        public RelRegistroInventario fillInventarioByFilial(SqlDataReader dr)
        {
            // The shared fill builds the product and sums first. The branch is then attached, with
            // its code read as an int through the ordinals kept in FilialDR.
            var obj = fill(dr);
            obj.Filial = new Filial { Codigo = dr.toInt(FilialDR.Codigo), Nome = dr.toString(FilialDR.Nome) };
            return obj;
        }
    }
}
