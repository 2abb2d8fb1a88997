/*
 * Builds the parameterized product query used for price adjustment by classification.
 * createDALProdutoClassificacao creates a ProdutoDAL and fills its select, join, where and param
 * fields from the classification and filter arguments. filterDalByTipoDataReajuste then appends to
 * the where, join and param of an existing ProdutoDAL according to the chosen date criterion. Each
 * filter adds its SQL fragment and its matching parameter together, so the two stay in step.
 */
namespace BLL;

using System;
using AutoMapper;
using ApiImendes;
using Entity;
using Util.Extensions;
using System.Linq;
using DALCore.Databases.SqlRecords;
using System.Data;
using System.Data.SqlClient;
using DAL;
using DAL.DataRecords;
using System.Collections.Generic;
using DAL.Repositorys;

public partial class ProdutoBLL
{
    /// <summary>
    /// Adds a date condition chosen by tipoDataReajuste, with data as the cut-off bound to every
    /// parameter it adds. None leaves the DAL untouched.
    /// </summary>
    private static void filterDalByTipoDataReajuste(ProdutoDAL db, Produto.TIPO_DATA_REAJUSTE tipoDataReajuste, List<TabelaPreco> listTblPrecos, int cont, int countTabelas, DateTime data)
    {
        if (tipoDataReajuste.Equals(Produto.TIPO_DATA_REAJUSTE.None)) return;

        if (tipoDataReajuste.Equals(Produto.TIPO_DATA_REAJUSTE.CadastroProduto))
        {
            db.where += " AND " + SqlFilter.greaterEqual(() => db.tbl.Data_Cadastro);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Cadastro), SqlDbType.DateTime, data));
        }

        else if (tipoDataReajuste.Equals(Produto.TIPO_DATA_REAJUSTE.VendaProduto))
        {
            MovimentoDR movVendaDr = new MovimentoDR();
            movVendaDr.Movimento_ProdutoDR = new Movimento_ProdutoDR();
            // Inner joins product to movement items by product code, then to the movement header,
            // so that movement type and effective date can be filtered.
            db.join +=
                    $" {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, movVendaDr.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.Codigo, () => movVendaDr.Movimento_ProdutoDR.Produto__Codigo)} " +
                    $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, movVendaDr.TABLE_ALIAS, () => movVendaDr.Movimento_ProdutoDR.Movimento__Ide, () => movVendaDr.Ide)}";
            db.where +=
                   $" AND {SqlFilter.equal(() => db.tbl.movimentoDR.Tipo_Operacao)} AND " +
                   $"       {SqlFilter.greaterEqual(() => db.tbl.movimentoDR.Efetivado_Data)}";
            // Restricts matches to sale movements effective on or after data. Because the joins
            // are inner, a product appears once per matching sale item.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.movimentoDR.Tipo_Operacao), SqlDbType.VarChar, Entity.Operacao.TIPO.Venda.toStringDescription()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.movimentoDR.Efetivado_Data), SqlDbType.DateTime, data));
        }

        else if (tipoDataReajuste.Equals(Produto.TIPO_DATA_REAJUSTE.TabelaPreco))
        {
            // The counter restarts at zero here, whatever value was passed in. It decides whether
            // a clause opens the group with " AND (" or joins it with " OR ".
            cont = 0;
            // Only price tables that have an Ide and are not marked Custo take part.
            foreach (var item in listTblPrecos.Where(i => i.Ide.isNotEmpty() && !i.Custo))
            {
                // The key is the table's position in the full list, not in the filtered sequence.
                // The clause and its parameter both use this key. For example, [cost table, B, C]
                // gives keys 1 and 2, producing " AND ( B-clause OR C-clause) ".
                string codTblStr = listTblPrecos.IndexOf(item).ToString();
                var precoDR = new ProdutoPrecoDR();
                db.where +=
                    $"{(cont.isZero() ? " AND (" : " OR ")} {SqlFilter.lessEqualOnlyDate(() => precoDR.DataAlteracao, codTblStr)}";
                // The group is closed after the clause whose counter equals countTabelas - 1.
                if (cont.Equals(countTabelas - 1))
                    db.where += ") ";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => precoDR.DataAlteracao, codTblStr), SqlDbType.DateTime, data));
                cont++;
            }
        }

        else if (tipoDataReajuste.Equals(Produto.TIPO_DATA_REAJUSTE.PrecoMedioTabelaPrecoProduto))
        {
            cont = 0;
            // When countTabelas is zero, no group is opened and no clause is added. Unlike
            // TabelaPreco, this branch opens and closes the parentheses outside the loop and
            // matches changes on or after data.
            if (countTabelas.isGreaterThanZero())
            {
                db.where += " AND (";
                foreach (var item in listTblPrecos.Where(i => i.Ide.isNotEmpty() && !i.Custo))
                {
                    string codTblStr = listTblPrecos.IndexOf(item).ToString();
                    var precoDR = new ProdutoPrecoDR();

                    if (cont.isNotZero())
                        db.where += " OR ";
                    db.where += $"{SqlFilter.greaterEqualOnlyDate(() => precoDR.DataAlteracao, codTblStr)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => precoDR.DataAlteracao, codTblStr), SqlDbType.DateTime, data));
                    cont++;
                }
                db.where += ") ";
            }
        }
    }
    public static ProdutoDAL createDALProdutoClassificacao(
        Classe classe, 
        Subclasse subclasse,
        Grupo grupo, 
        Familia familia, 
        Marca marca, 
        Classificacao_Mercadologica classmerc, 
        bool naoIncluirProdutosInativos,
        List<int> listCodigoFilial)
    {
        ProdutoDAL db = new ProdutoDAL();
        // Selects all product fields plus the sale unit's fields. The left join keeps products
        // that have no unit.
        db.select = ((ProdutoDR)db.tbl).allFields() + ", " + db.tbl.UnidadeVendaDR.allFields();
        db.join = $@" {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.UnidadeVendaDR.TABLE_ALIAS, () => db.tbl.Unidade_Venda__Ide, () => db.tbl.UnidadeVendaDR.Ide, db.tbl.TABLE_ALIAS)}";

        // Starts the filter by excluding rows whose status is Excluido. Every later filter is
        // appended with " AND ".
        db.where = SqlFilter.notEqual(() => db.tbl.Status) ?? "";
        db.param = new List<SqlParameter>()
                   {
                       SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()),
                   };

        // Each classification level filters only when its code is nonzero, so zero means no
        // restriction on that level.
        if (!classe.Codigo.Equals(0))
        {
            db.where += " AND " + SqlFilter.equal(() => db.tbl.Classe);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classe), SqlDbType.Int, classe.Codigo));
        }

        if (!subclasse.Codigo.Equals(0))
        {
            db.where += " AND " + SqlFilter.equal(() => db.tbl.Subclasse);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Subclasse), SqlDbType.Int, subclasse.Codigo));
        }

        if (!grupo.Codigo.Equals(0))
        {
            db.where += " AND " + SqlFilter.equal(() => db.tbl.Grupo);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo), SqlDbType.Int, grupo.Codigo));
        }

        if (!familia.Codigo.Equals(0))
        {
            db.where += " AND " + SqlFilter.equal(() => db.tbl.Familia);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Familia), SqlDbType.Int, familia.Codigo));
        }

        if (!marca.Codigo.Equals(0))
        {
            db.where += " AND " + SqlFilter.equal(() => db.tbl.Marca);
            // Presence is tested on Codigo, but the bound value is the brand's Ide.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Marca), SqlDbType.UniqueIdentifier, marca.Ide));
        }

        if (!classmerc.Ide.isEmpty())
        {
            db.where += " AND " + SqlFilter.equal(() => db.tbl.Classificacao_Mercadologica__Ide);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classificacao_Mercadologica__Ide), SqlDbType.UniqueIdentifier, classmerc.Ide));
        }

        if(naoIncluirProdutosInativos)
        {
            // Excludes products whose Inativo flag is true.
            db.where += " AND " + SqlFilter.notEqual(() => db.tbl.Inativo);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, true));
        }

        // The branch filter applies only when the list is non-empty and its first code is nonzero.
        if(listCodigoFilial.isNotEmpty() && listCodigoFilial.First().isNotZero())
        {
            // Appends 0 to the caller's own list, so code 0 is matched along with the given branch
            // codes.
            listCodigoFilial.Add(0);

            db.where += " AND (" + SqlFilter.likeAll(() => db.tbl.ProdutoFilialCodigo, listCodigoFilial.Select(i => i.convertToStringVirgulas()).ToList(), true, null, "", null, false, true) + ")";
        }

        return db;
    }
}
