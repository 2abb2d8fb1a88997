/*
 * Builds the FROM/JOIN text of a product listing query in db.join and adds the SQL parameters some
 * of those joins need to db.param. Which tables are joined depends on the Needs* flags of db.tbl,
 * on gridDefault, and on layout fields that name price tables. Filters made with
 * SqlFilter.equal/notEqual and values added with SqlFilter.get use the same field expression (and
 * suffix), so each placeholder written into the text lines up with the parameter added for it.
 * Per-table price joins also register one ProdutoPrecoDR each in db.tbl.Produto_PrecoDR.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Entity;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Enumerators;
using Util.Extensions;
using static Entity.Subclasse;
using static Entity.UnidadeMedida;

namespace BLL
{
    public partial class ProdutoBLL
    {
        private static void fillJoinForListProduto(ProdutoDAL db, List<LayoutImpressaoField> fields, bool gridDefault, Guid tabelaPrecoIde, String nome)
        {
            // Assigning rather than appending throws away any join text already on db; everything
            // after this is appended, starting from the main table alias.
            db.join = $" {db.tbl.TABLE_ALIAS} ";

            // Runs only when a name filter is given. OUTER APPLY keeps products with no matching
            // additional code, with nulls in the applied columns. The text written here ends in
            // "AND " so that the LIKE filter added below completes the WHERE clause.
            if (db.tbl.NeedsCodigoAdicional && nome.isNotEmpty())
            {
                db.join += $" OUTER APPLY (\r\n" +
                                       $"                                        SELECT TOP 1 {SqlField.tableAndField(() => db.tbl.CodigoAdicionalDR.CodigoAdicional, "ca")} \r\n" +
                                       $"                                        FROM {db.tbl.CodigoAdicionalDR.customTable_Alias("ca")} \r\n" +
                                       $"                                        WHERE {SqlField.tableAndField(() => db.tbl.CodigoAdicionalDR.Produto__Ide, "ca")} = {SqlField.tableAndField(() => db.tbl.Ide)} AND\r\n" +
                                       $"                                               {SqlField.tableAndField(() => db.tbl.CodigoAdicionalDR.Status, "ca")} <> {(int)Registro.Status.Excluido} AND ";

                List<String> list;
                // A leading "*" selects multi-part matching. For example, "*ab*cd" is upper-cased
                // and the star removed to give "AB*CD", which splits into ["AB","CD"], and all
                // parts go to likeAll. Doubled stars produce empty parts in the list.
                if (nome.StartsWith("*"))
                {
                    list = nome.ToUpper().Substring(1).Split('*').ToList();
                    db.join += SqlFilter.likeAll(() => db.tbl.CodigoAdicionalDR.CodigoAdicional, list, true, "ca");
                }
                else
                {
                    // Without the leading star, a single LIKE placeholder is written and no value
                    // is added to db.param in this method.
                    db.join += SqlFilter.like(() => db.tbl.CodigoAdicionalDR.CodigoAdicional, "ca");
                }

                // Closes the APPLY and names its result after the additional-code table name plus
                // "CoreDR".
                db.join += $") {db.tbl.CodigoAdicionalDR.TABLE_NAME}CoreDR";

            }

            // CROSS APPLY removes products that have no non-deleted supplier row matching the
            // Cli_For__Ide filter, and takes at most one such row per product. No parameter for
            // that filter is added in this method.
            if (db.tbl.NeedsProdutoFornecedor)
                db.join += $" CROSS APPLY (\r\n" +
                                       $"                                        SELECT TOP 1 {SqlField.tableAndField(() => db.tbl.Produto_FornecedorDR.Ide)} \r\n" +
                                       $"                                        FROM {db.tbl.Produto_FornecedorDR.TABLE_ALIAS} \r\n" +
                                       $"                                        WHERE {SqlField.tableAndField(() => db.tbl.Produto_FornecedorDR.Produto__Ide)} = {SqlField.tableAndField(() => db.tbl.Ide)} AND\r\n" +
                                       $"                                              {SqlField.tableAndField(() => db.tbl.Produto_FornecedorDR.Status)} <> {(int)Registro.Status.Excluido} AND\r\n" +
                                       $"                                              {SqlFilter.equal(() => db.tbl.Produto_FornecedorDR.Cli_For__Ide)}\r\n" +
                                       $"                                        ) {db.tbl.Produto_FornecedorDR.TABLE_NAME}CoreDR";

            if (db.tbl.NeedsClasse)
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.ClasseDR.TABLE_ALIAS, () => db.tbl.Classe__Ide, () => db.tbl.ClasseDR.Ide);

            if (db.tbl.NeedsSubClasse)
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.SubclasseDR.TABLE_ALIAS, () => db.tbl.Subclasse__Ide, () => db.tbl.SubclasseDR.Ide);

            if (db.tbl.NeedsGrupo)
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.GrupoDR.TABLE_ALIAS, () => db.tbl.Grupo__Ide, () => db.tbl.GrupoDR.Ide);

            if (db.tbl.NeedsFamilia)
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.FamiliaDR.TABLE_ALIAS, () => db.tbl.Familia__Ide, () => db.tbl.FamiliaDR.Ide);

            if (db.tbl.NeedsMarca)
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MarcaDR.TABLE_ALIAS, () => db.tbl.Marca, () => db.tbl.MarcaDR.Ide);

            if (db.tbl.NeedsCest)
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.CESTDR.TABLE_ALIAS, () => db.tbl.CEST, () => db.tbl.CESTDR.Ide);

            // With gridDefault, each product is joined to its price rows in the single table
            // tabelaPrecoIde, excluding deleted rows. Otherwise the sale unit is joined instead
            // and no price parameters are added.
            if (gridDefault)
            {
                db.join += $" {SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoPrecoDR.Produto__Ide)} AND " +
                           $"{SqlFilter.equal(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide)} AND " +
                           $"{SqlFilter.notEqual(() => db.tbl.ProdutoPrecoDR.Status)}";

                // The parameter names come from the same expressions used in the filters above, so
                // they match the placeholders in the join text.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, tabelaPrecoIde));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.Status), SqlDbType.Int, (int)Registro.Status.Excluido));
            }
            else
            {
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.UnidadeVendaDR.TABLE_ALIAS, () => db.tbl.Unidade_Venda__Ide, () => db.tbl.UnidadeVendaDR.Ide);
            }

            if (db.tbl.NeedsPrecos)
            {
                var indice = 0; //se adicionar algum filtro, coloca desde o começo dos parâmetros
                // Each layout field whose name starts with one of the three price prefixes gets
                // its own price join. The price table id is the text after the last '.', so a name
                // like "Precos.<guid>" yields that GUID. Guid.Parse throws FormatException when
                // that text is not a GUID.
                foreach (var item in fields.Where(i => i.Nome.StartsWith(LayoutImpressaoField.PrecosFieldName) || i.Nome.StartsWith(LayoutImpressaoField.PrecosCustoBaseFieldName) || i.Nome.StartsWith(LayoutImpressaoField.PrecosEncarteFieldName)))
                {
                    // The index is passed as a suffix to the alias and to the parameter names, so
                    // several joins to the price table don't collide. Fields are numbered 0, 1, 2
                    // in the order they appear.
                    var indiceStr = indice.ToString();
                    var precoDR = new ProdutoPrecoDR();
                    // The nth entry added to Produto_PrecoDR corresponds to the join with suffix
                    // n, because it is added in the same pass that uses that index.
                    db.tbl.Produto_PrecoDR.Add(precoDR);
                    db.join += $" {SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, precoDR.TABLE_ALIAS, () => db.tbl.Ide, () => precoDR.Produto__Ide, "", null, indiceStr)} AND " +
                               $"{SqlFilter.equal(() => precoDR.TabelaPreco__Ide, indiceStr)} AND " +
                               $"{SqlFilter.notEqual(() => precoDR.Status, indiceStr)}";

                    // Each price join binds its own table id, along with the Excluido status to
                    // exclude, under names suffixed with the index.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => precoDR.TabelaPreco__Ide, indiceStr), SqlDbType.UniqueIdentifier, Guid.Parse((item.Nome.Split('.')).Last())));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => precoDR.Status, indiceStr), SqlDbType.Int, (int)Registro.Status.Excluido));

                    indice++;
                }
            }

            // Both unit joins below pass an explicit alias from db.tbl (ALIAS_UNIDADETRIBUTACAO,
            // ALIAS_UNIDADEFATOR) as the last argument instead of relying on the table's default
            // alias.
            if (db.tbl.NeedsUnidadeTributacao)
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.UnidadeTributavelDR.TABLE_ALIAS, () => db.tbl.UnidadeTributavel__Ide, () => db.tbl.UnidadeTributavelDR.Ide, "", null, db.tbl.ALIAS_UNIDADETRIBUTACAO);

            if (db.tbl.NeedsUnidadeFator)
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.Unidade_FatorDR.TABLE_ALIAS, () => db.tbl.Fator_Unidade__Ide, () => db.tbl.Unidade_FatorDR.Ide, "", null, db.tbl.ALIAS_UNIDADEFATOR);

            if (db.tbl.NeedsClasseImposto)
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.ClasseImpostoDR.TABLE_ALIAS, () => db.tbl.ClasseImposto__Ide, () => db.tbl.ClasseImpostoDR.Ide);

            if (db.tbl.NeedsImendes)
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.ProdutoImendesDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoImendesDR.Produto__Ide);

            if (db.tbl.NeedsFoto)
            {
                // The photo join keeps only non-deleted rows whose Principal flag equals the bound
                // value, so it matches only the principal photo.
                db.join += $"{SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.FotoDR.TABLE_ALIAS, () => db.tbl.Foto__RelacionadoIde, () => db.tbl.FotoDR.RelacionadoIde)} AND \r\n" +
                                  $"                                  {SqlFilter.notEqual(() => db.tbl.FotoDR.Status)} AND\r\n" +
                                  $"                                  {SqlFilter.equal(() => db.tbl.FotoDR.Principal)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FotoDR.Status), SqlDbType.Int, (int)Registro.Status.Excluido));
                // Principal is bound as a bit set to true. Together with the Excluido status on
                // the line above, this supplies both placeholders of the photo join.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FotoDR.Principal), SqlDbType.Bit, true));
            }
        }
    }
}
