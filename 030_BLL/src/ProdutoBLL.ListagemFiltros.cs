/*
 * Builds the WHERE clause and SQL parameters for a filtered product listing by writing onto a
 * ProdutoDAL instance that the caller then queries. The single method resets db.where to a status
 * condition, optionally adds a parenthesised group of OR-joined text matches for the search term,
 * and then appends one AND condition for each structured filter that is set on
 * SuperBuscaProdutoParameter. Condition text and parameter values travel separately: the text goes
 * into db.where and the values into db.param. Both sides get their parameter names from SqlFilter
 * on the same column expression, which is how they line up. The method only appends to db.param
 * and never clears it.
 */
using ApiImendes.Enums;
using ApiNuvemShop;
using ApiStock;
using ApiTelriBex;
using AutoMapper;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models;
using Entity.Parameter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Xml.Serialization;
using Util.Collections;
using Util.Constants;
using Util.Enumerators;
using Util.Extensions;
using ApiCcmPedido;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// Replaces db.where and appends to db.param; it returns nothing, so the result is the
        /// state left on db. For each condition that has a value, the text and the parameter must
        /// come from the same column expression and alias, or the placeholder in db.where has no
        /// matching value. The filters are checked in a fixed order and each adds its own " AND
        /// ..." piece, so their order changes only the shape of the SQL, not which rows it returns.
        /// </summary>
        private static void fillWhereForListProdutos(ProdutoDAL db, string nome, List<FieldsForSearch> fieldsForSearches, SuperBuscaProdutoParameter superBuscaProdutoParameter)
        {
            // Plain assignment rather than +=, so any earlier where text on db is discarded. Every
            // later piece is appended with a leading " AND " and depends on this opening condition
            // already being there.
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + " ";
            // The free-text search runs only when nome has content. Otherwise only the structured
            // filters below narrow the result.
            if (nome.isNotEmpty())
            {
                #region Busca Generica
                // Collects the alternatives for the search term separately so they can be wrapped
                // in one pair of parentheses before being added to db.where.
                string where = "";

                // The separator is " OR " when at least one search field is chosen, else empty.
                // Each block adds it only when where already has text, so the group never starts
                // with an OR.
                string cond = (fieldsForSearches.Count().isGreaterThanZero() ? " OR " : string.Empty);

                // A leading asterisk switches to multi-term mode. Here the term is split into
                // pieces and matched with likeAll instead of a single parameterised LIKE.
                if (nome.StartsWith("*"))
                {
                    // The term is upper-cased, the leading asterisk is dropped, and the rest is
                    // split on the remaining asterisks. For example, "*abc*def" gives ["ABC",
                    // "DEF"], and a bare "*" gives a single empty string.
                    List<string> valores = nome.ToUpper().Substring(1).Split('*').ToList();

                    // campos gathers the qualified names of every selected field into one
                    // comma-separated list. camposContador counts them to decide whether CONCAT is
                    // needed.
                    string campos = string.Empty;
                    int camposContador = 0;

                    // Each selected field appends "name," in this fixed order, and that order
                    // becomes the argument order inside CONCAT.
                    if (fieldsForSearches.Contains(FieldsForSearch.Codigo))
                    {
                        campos += SqlField.tableAndField(() => db.tbl.Codigo) + ",";
                        camposContador++;
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Codigo_Fabricante1))
                    {
                        campos += SqlField.tableAndField(() => db.tbl.Codigo_Fabricante1) + ",";
                        camposContador++;
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Codigo_Fabricante2))
                    {
                        campos += SqlField.tableAndField(() => db.tbl.Codigo_Fabricante2) + ",";
                        camposContador++;
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Codigo_EAN))
                    {
                        campos += SqlField.tableAndField(() => db.tbl.Codigo_EAN) + ",";
                        camposContador++;
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Nome))
                    {
                        campos += SqlField.tableAndField(() => db.tbl.Nome) + ",";
                        camposContador++;
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.MedPrincipioAtivo))
                    {
                        campos += SqlField.tableAndField(() => db.tbl.MedPrincipioAtivo) + ",";
                        camposContador++;
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.NomeApelido))
                    {
                        campos += SqlField.tableAndField(() => db.tbl.NomeApelido) + ",";
                        camposContador++;
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.NomeNF))
                    {
                        campos += SqlField.tableAndField(() => db.tbl.NomeNF) + ",";
                        camposContador++;
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Classe))
                    {
                        // For Classe, Subclasse, Grupo, Familia and Marca, the name is read from
                        // the related record (ClasseDR.Nome and so on), not from a column of the
                        // product table itself.
                        campos += SqlField.tableAndField(() => db.tbl.ClasseDR.Nome) + ",";
                        camposContador++;
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Subclasse))
                    {
                        campos += SqlField.tableAndField(() => db.tbl.SubclasseDR.Nome) + ",";
                        camposContador++;
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Grupo))
                    {
                        campos += SqlField.tableAndField(() => db.tbl.GrupoDR.Nome) + ",";
                        camposContador++;
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Familia))
                    {
                        campos += SqlField.tableAndField(() => db.tbl.FamiliaDR.Nome) + ",";
                        camposContador++;
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Marca))
                    {
                        campos += SqlField.tableAndField(() => db.tbl.MarcaDR.Nome) + ",";
                        camposContador++;
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Observacao))
                    {
                        campos += SqlField.tableAndField(() => db.tbl.Obs) + ",";
                        camposContador++;
                    }

                    // campos stays empty when none of the fourteen checked fields is selected. In
                    // that case no combined match is added.
                    if (campos.isNotEmpty())
                    {
                        // The built list always ends in a comma, and formatMaxLenght is given one
                        // less than its length. With two fields, "A,B," becomes "CONCAT(A,B)".
                        // With one field, "A," becomes just "A", because CONCAT is skipped.
                        if (camposContador > 1)
                            campos = "CONCAT(" + campos.formatMaxLenght(campos.Length - 1) + ")";
                        else
                            campos = campos.formatMaxLenght(campos.Length - 1) ?? "";

                        where += SqlFilter.likeAll(() => db.tbl.Nome, valores, true, null, campos);
                    }

                    // Each selected field is also matched on its own with the same terms. Each
                    // match is joined to what came before with cond, and no separator is added
                    // before the first one.
                    if (fieldsForSearches.Contains(FieldsForSearch.Codigo))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where += SqlFilter.likeAll(() => db.tbl.Codigo, valores, true);
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Nome))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where += SqlFilter.likeAll(() => db.tbl.Nome, valores, true);
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Observacao))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where += SqlFilter.likeAll(() => db.tbl.Obs, valores, true);
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Classe))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where += SqlFilter.likeAll(() => db.tbl.ClasseDR.Nome, valores, true);
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Subclasse))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where += SqlFilter.likeAll(() => db.tbl.SubclasseDR.Nome, valores, true);
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Grupo))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where += SqlFilter.likeAll(() => db.tbl.GrupoDR.Nome, valores, true);
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Familia))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where += SqlFilter.likeAll(() => db.tbl.FamiliaDR.Nome, valores, true);
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Marca))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where += SqlFilter.likeAll(() => db.tbl.MarcaDR.Nome, valores, true);
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Codigo_Fabricante1))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where += SqlFilter.likeAll(() => db.tbl.Codigo_Fabricante1, valores, true);
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Codigo_Fabricante2))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where += SqlFilter.likeAll(() => db.tbl.Codigo_Fabricante2, valores, true);
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Codigo_EAN))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where += SqlFilter.likeAll(() => db.tbl.Codigo_EAN, valores, true);
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.MedPrincipioAtivo))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where += SqlFilter.likeAll(() => db.tbl.MedPrincipioAtivo, valores, true);
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.NomeApelido))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where += SqlFilter.likeAll(() => db.tbl.NomeApelido, valores, true);
                    }
                    if (fieldsForSearches.Contains(FieldsForSearch.NomeNF))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where += SqlFilter.likeAll(() => db.tbl.NomeNF, valores, true);
                    }

                    // Unlike the rest of this branch, the additional-code match depends on the
                    // table's NeedsCodigoAdicional flag, not on the chosen search fields. It is
                    // added even when fieldsForSearches is empty.
                    if (db.tbl.NeedsCodigoAdicional)
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where = where + " " +
                            SqlFilter.likeAll(() => db.tbl.CodigoAdicionalDR.CodigoAdicional, valores, true
                        );
                    }

                    // The parentheses keep the OR alternatives together. Without them, AND would
                    // bind tighter than OR, and a single matching alternative could bypass the
                    // Status condition and the other filters.
                    if (where.isNotEmpty())
                        db.where += " AND (" + where + ")";
                }
                else
                {
                    // The single-term branch uses the whole nome as typed: it is not upper-cased
                    // and not split. Each selected field adds one LIKE placeholder and one
                    // matching parameter.
                    if (fieldsForSearches.Contains(FieldsForSearch.Codigo))
                    {
                        where += where.isEmpty() ? string.Empty : cond;
                        where += SqlFilter.like(() => db.tbl.Codigo) + " ";
                        // Codes are compared with the term exactly as typed, with no wildcard
                        // appended. For example, "123" is sent as "123", while the name fields
                        // below receive "123%".
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, nome ?? ""));
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Nome))
                    {
                        where += where.isEmpty() ? string.Empty : cond;
                        where += SqlFilter.like(() => db.tbl.Nome) + " ";
                        // Name-like fields get a trailing "%", so the term matches as a prefix.
                        // "PAR" matches "PARAFUSO" but not "SUPARA".
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, nome + "%"));
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Codigo_Fabricante1))
                    {
                        where += where.isEmpty() ? string.Empty : cond;
                        where += SqlFilter.like(() => db.tbl.Codigo_Fabricante1) + " ";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_Fabricante1), SqlDbType.VarChar, nome ?? ""));
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Codigo_Fabricante2))
                    {
                        where += where.isEmpty() ? string.Empty : cond;
                        where += SqlFilter.like(() => db.tbl.Codigo_Fabricante2) + " ";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_Fabricante2), SqlDbType.VarChar, nome ?? ""));
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Classe))
                    {
                        where += where.isEmpty() ? string.Empty : cond;
                        where += SqlFilter.like(() => db.tbl.ClasseDR.Nome) + " ";
                        // The category and brand names from the related records use the same
                        // prefix match as Nome.
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseDR.Nome), SqlDbType.VarChar, nome + "%"));
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Subclasse))
                    {
                        where += where.isEmpty() ? string.Empty : cond;
                        where += SqlFilter.like(() => db.tbl.SubclasseDR.Nome) + " ";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SubclasseDR.Nome), SqlDbType.VarChar, nome + "%"));
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Grupo))
                    {
                        where += where.isEmpty() ? string.Empty : cond;
                        where += SqlFilter.like(() => db.tbl.GrupoDR.Nome) + " ";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.GrupoDR.Nome), SqlDbType.VarChar, nome + "%"));
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Familia))
                    {
                        where += where.isEmpty() ? string.Empty : cond;
                        where += SqlFilter.like(() => db.tbl.FamiliaDR.Nome) + " ";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FamiliaDR.Nome), SqlDbType.VarChar, nome + "%"));
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Marca))
                    {
                        where += where.isEmpty() ? string.Empty : cond;
                        where += SqlFilter.like(() => db.tbl.MarcaDR.Nome) + " ";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MarcaDR.Nome), SqlDbType.VarChar, nome + "%"));
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Codigo_EAN))
                    {
                        where += where.isEmpty() ? string.Empty : cond;
                        where += SqlFilter.like(() => db.tbl.Codigo_EAN) + " ";
                        // The EAN uses the same exact value as the other code fields, with no
                        // wildcard added.
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_EAN), SqlDbType.VarChar, nome ?? ""));
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.MedPrincipioAtivo))
                    {
                        where += where.isEmpty() ? string.Empty : cond;
                        where += SqlFilter.like(() => db.tbl.MedPrincipioAtivo) + " ";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MedPrincipioAtivo), SqlDbType.VarChar, nome + "%"));
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.NomeApelido))
                    {
                        where += where.isEmpty() ? string.Empty : cond;
                        where += SqlFilter.like(() => db.tbl.NomeApelido) + " ";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NomeApelido), SqlDbType.VarChar, nome + "%"));
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.NomeNF))
                    {
                        where += where.isEmpty() ? string.Empty : cond;
                        where += SqlFilter.like(() => db.tbl.NomeNF) + " ";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NomeNF), SqlDbType.VarChar, nome + "%"));
                    }

                    if (fieldsForSearches.Contains(FieldsForSearch.Observacao))
                    {
                        where += where.isEmpty() ? string.Empty : cond;
                        where += SqlFilter.like(() => db.tbl.Obs) + " ";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Obs), SqlDbType.VarChar, nome + "%"));
                    }

                    // Here the additional code is controlled by the CodigoAdicional search field,
                    // which is a different switch from the table flag used in the asterisk branch.
                    if (fieldsForSearches.Contains(FieldsForSearch.CodigoAdicional))
                    {
                        where += where.isEmpty() ? string.Empty : cond;

                        where = where + " " + SqlFilter.like(() => db.tbl.CodigoAdicionalDR.CodigoAdicional) + " ";
                        // The value is registered twice, once under the column's plain name and
                        // once under the "ca" alias. Both copies use nome without a wildcard.
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CodigoAdicionalDR.CodigoAdicional), SqlDbType.VarChar, nome));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CodigoAdicionalDR.CodigoAdicional, aliasParameter: "ca"), SqlDbType.VarChar, nome));
                    }

                    // Same grouping as the asterisk branch: the OR group is parenthesised before
                    // it is AND-ed onto the base condition.
                    if (where.isNotEmpty())
                        db.where += " AND (" + where + ")";
                }
                #endregion
            }

            // NONE means no product-type filter. Otherwise the enum is sent as the text returned
            // by toStringDescription, not as its number.
            if (superBuscaProdutoParameter.TipoProduto != Entity.Produto.TIPO.NONE)
            {
                db.where += @" AND " + SqlFilter.equal(() => db.tbl.Tipo) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, superBuscaProdutoParameter.TipoProduto.toStringDescription()));
            }

            // Nullable flags follow a three-way rule. Null means no filter, true keeps only
            // flagged products, and false keeps only unflagged ones. For example, Insumo = false
            // filters to rows where Insumo equals 0.
            if (superBuscaProdutoParameter.Insumo.HasValue)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Insumo) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Insumo), SqlDbType.Bit, superBuscaProdutoParameter.Insumo));
            }

            if (superBuscaProdutoParameter.ProdutoFabricado.HasValue)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Fabricado) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fabricado), SqlDbType.Bit, superBuscaProdutoParameter.ProdutoFabricado));
            }

            if (superBuscaProdutoParameter.Couvert.HasValue)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Produto_Couvert) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto_Couvert), SqlDbType.Bit, superBuscaProdutoParameter.Couvert));
            }

            if (superBuscaProdutoParameter.Kit.HasValue)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.UtilizaKit) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.UtilizaKit), SqlDbType.Bit, superBuscaProdutoParameter.Kit));
            }

            if (superBuscaProdutoParameter.Desagregado.HasValue)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Desagregado) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desagregado), SqlDbType.Bit, superBuscaProdutoParameter.Desagregado));
            }

            if (superBuscaProdutoParameter.Inativo.HasValue)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Inativo) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, superBuscaProdutoParameter.Inativo));
            }

            if (superBuscaProdutoParameter.Bloqueado.HasValue)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Bloqueado) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Bloqueado), SqlDbType.Bit, superBuscaProdutoParameter.Bloqueado));
            }

            if (superBuscaProdutoParameter.ProdutoFracionado.HasValue)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Fracionado) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fracionado), SqlDbType.Bit, superBuscaProdutoParameter.ProdutoFracionado));
            }
            if (superBuscaProdutoParameter.ExportarBalanca.HasValue)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Exportar_Balanca) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Exportar_Balanca), SqlDbType.Bit, superBuscaProdutoParameter.ExportarBalanca));
            }
            if (superBuscaProdutoParameter.Adicional.HasValue)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Adicional) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Adicional), SqlDbType.Bit, superBuscaProdutoParameter.Adicional));
            }
            if (superBuscaProdutoParameter.ImpressaoIndividual.HasValue)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ImpressaoIndividual) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ImpressaoIndividual), SqlDbType.Bit, superBuscaProdutoParameter.ImpressaoIndividual));
            }

            // Null here has the same meaning as HasValue being false for the flags above: no
            // filter is applied.
            if (superBuscaProdutoParameter.ControlaEstoque != null)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Controlar_Estoque) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Controlar_Estoque), SqlDbType.Bit, superBuscaProdutoParameter.ControlaEstoque));
            }

            if (superBuscaProdutoParameter.PreCadastro.HasValue)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.PreCadastro) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.PreCadastro), SqlDbType.Bit, superBuscaProdutoParameter.PreCadastro));
            }

            // Zero means no Mercos filter. Any other value must match IdMercos exactly.
            if (superBuscaProdutoParameter.IdMercos.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.IdMercos) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdMercos), SqlDbType.Int, superBuscaProdutoParameter.IdMercos));
            }

            // The null-conditional together with "== true" skips the filter both when
            // ClasseImposto is null and when its Ide is empty. The same pattern is used for
            // UnidadeVenda and ClassificacaoMercadologica.
            if (superBuscaProdutoParameter.ClasseImposto?.Ide.isNotEmpty() == true)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ClasseImposto__Ide) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseImposto__Ide), SqlDbType.UniqueIdentifier, superBuscaProdutoParameter.ClasseImposto.Ide));
            }

            if (superBuscaProdutoParameter.UnidadeVenda?.Ide.isNotEmpty() == true)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Unidade_Venda__Ide) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Unidade_Venda__Ide), SqlDbType.UniqueIdentifier, superBuscaProdutoParameter.UnidadeVenda.Ide));
            }

            if (superBuscaProdutoParameter.ClassificacaoMercadologica?.Ide.isNotEmpty() == true)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Classificacao_Mercadologica__Ide) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classificacao_Mercadologica__Ide), SqlDbType.UniqueIdentifier, superBuscaProdutoParameter.ClassificacaoMercadologica.Ide));
            }

            // The selected ids are passed straight to inForInt to build an IN condition. No entry
            // is added to db.param for it, unlike the filters above.
            if (superBuscaProdutoParameter.ClassesSelecionadasParaFiltro?.Any() == true)
            {
                db.where += " AND " + SqlFilter.inForInt(() => db.tbl.Classe, superBuscaProdutoParameter.ClassesSelecionadasParaFiltro) + " ";
            }

            if (superBuscaProdutoParameter.SubclassesSelecionadasParaFiltro?.Any() == true)
            {
                db.where += " AND " + SqlFilter.inForInt(() => db.tbl.Subclasse, superBuscaProdutoParameter.SubclassesSelecionadasParaFiltro) + " ";
            }

            if (superBuscaProdutoParameter.GruposSelecionadasParaFiltro?.Any() == true)
            {
                db.where += " AND " + SqlFilter.inForInt(() => db.tbl.Grupo, superBuscaProdutoParameter.GruposSelecionadasParaFiltro) + " ";
            }

            if (superBuscaProdutoParameter.FamiliasSelecionadasParaFiltro?.Any() == true)
            {
                db.where += " AND " + SqlFilter.inForInt(() => db.tbl.Familia, superBuscaProdutoParameter.FamiliasSelecionadasParaFiltro) + " ";
            }

            if (superBuscaProdutoParameter.MarcasSelecionadasParaFiltro?.Any() == true)
            {
                // Brands are identified by GUID, so the GUID form of the IN builder is used.
                db.where += " AND " + SqlFilter.inForGuid(() => db.tbl.Marca, superBuscaProdutoParameter.MarcasSelecionadasParaFiltro) + " ";
            }

            // NONE turns the promotion filter off. Otherwise the enum's integer value is compared
            // with Tipo_Promocao.
            if (!superBuscaProdutoParameter.TipoPromocao.Equals(ProdutoPromocao.TIPO.NONE))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tipo_Promocao) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Promocao), SqlDbType.Int, superBuscaProdutoParameter.TipoPromocao.toInt()));
            }

            // The Imendes id lives on the related ProdutoImendesDR record, and zero means no
            // filter.
            if (superBuscaProdutoParameter.IdImendes.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoImendesDR.IdImendes) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoImendesDR.IdImendes), SqlDbType.Int, superBuscaProdutoParameter.IdImendes));
            }

            // Both checks must pass. The value must be a defined MotivoDevolucaoType member, and
            // it must not be zero, so a defined zero is still skipped. An undefined number is
            // skipped without an error.
            if (Enum.IsDefined(typeof(MotivoDevolucaoType), superBuscaProdutoParameter.MotivoDevolucaoImendes) && superBuscaProdutoParameter.MotivoDevolucaoImendes.isNotZero())
            {
                // The cast makes ToString produce the member's name, so the column is compared
                // with that name as text, not with the number.
                var cod = (MotivoDevolucaoType)superBuscaProdutoParameter.MotivoDevolucaoImendes;
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoImendesDR.MotivoDevolucao) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoImendesDR.MotivoDevolucao), SqlDbType.VarChar, cod.ToString()));
            }

            if (!superBuscaProdutoParameter.StatusSinconizacaoImendes.Equals(ProdutoImendes.StatusSinconizacaoImendes.Todos))
            {
                // Enviado keeps products whose send date falls on the current day (the parameter
                // is typed Date and filled with DateTime.Now) and whose return date differs from
                // the default date.
                if (superBuscaProdutoParameter.StatusSinconizacaoImendes.Equals(ProdutoImendes.StatusSinconizacaoImendes.Enviado))
                {
                    db.where += " AND " + SqlFilter.equalOnlyDate(() => db.tbl.ProdutoImendesDR.DataEnvio) + @" AND
                                        " + SqlFilter.notEqual(() => db.tbl.ProdutoImendesDR.DataDevolucao) + " ";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoImendesDR.DataEnvio), SqlDbType.Date, DateTime.Now));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoImendesDR.DataDevolucao), SqlDbType.Date, Util.Tool.getDefaultDateTime()));
                }
                // Pendente keeps products whose return date still equals the default date from
                // Util.Tool.getDefaultDateTime.
                if (superBuscaProdutoParameter.StatusSinconizacaoImendes.Equals(ProdutoImendes.StatusSinconizacaoImendes.Pendente))
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoImendesDR.DataDevolucao) + " ";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoImendesDR.DataDevolucao), SqlDbType.Date, Util.Tool.getDefaultDateTime()));
                }
            }

            // The start bound is truncated to midnight and sent under the "IN" alias. This keeps
            // it apart from the end bound, which uses the same Data_Cadastro column.
            if (superBuscaProdutoParameter?.DataCadastro?.StartDate.isNotDefaultDate() == true)
            {
                db.where += " AND " + SqlFilter.greaterEqual(() => db.tbl.Data_Cadastro, null, "IN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Cadastro, "IN"), SqlDbType.DateTime, superBuscaProdutoParameter.DataCadastro.StartDate.Date));
            }

            if (superBuscaProdutoParameter?.DataCadastro?.EndDate.isNotDefaultDate() == true)
            {
                // The end bound uses the "FN" alias and endOfDay. For a range from day A to day B,
                // products created at any time on day B are included, not only those at midnight.
                db.where += " AND " + SqlFilter.lessEqual(() => db.tbl.Data_Cadastro, null, "FN");

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Cadastro, "FN"), SqlDbType.DateTime, superBuscaProdutoParameter.DataCadastro.EndDate.Date.endOfDay()));
            }

            // The NCM is matched as a prefix. For example, "2202" is sent as "2202%" and matches
            // every code that starts with those digits.
            if (superBuscaProdutoParameter.Ncm.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.like(() => db.tbl.NCM, null, null, "", false) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NCM), SqlDbType.VarChar, superBuscaProdutoParameter.Ncm + "%"));
            }
            // Cest, AreaImpressao and FiliaisCydaroFiltro are dereferenced without null checks,
            // so the parameter must always carry them.
            if (superBuscaProdutoParameter.Cest.Ide.isNotEmpty())
            {
                // Filters on the CEST record's GUID.
                db.where += " AND " + SqlFilter.equal(() => db.tbl.CESTDR.Ide) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CestDR.Ide), SqlDbType.UniqueIdentifier, superBuscaProdutoParameter.Cest.Ide));
            }

            // The branch filter applies only when the list is non-empty and does not already
            // contain 0.
            if (!superBuscaProdutoParameter.FiliaisCydaroFiltro.Contains(0) && superBuscaProdutoParameter.FiliaisCydaroFiltro.Count.isNotZero())
            {
                // Adds 0 to the caller's own list before building the terms. The parameter object
                // therefore changes, and a later call with the same object finds 0 and skips this
                // filter.
                superBuscaProdutoParameter.FiliaisCydaroFiltro.Add(0);
                // Each branch number, including the added 0, is turned into a term with
                // convertToStringVirgulas. The terms are matched against ProdutoFilialCodigo with
                // likeAll, and the result is wrapped in parentheses.
                db.where += @" AND (" + SqlFilter.likeAll(() => db.tbl.ProdutoFilialCodigo, superBuscaProdutoParameter.FiliaisCydaroFiltro.Select(i => i.convertToStringVirgulas()).ToList(), true, null, "", null, false, true) + ")";
            }

            // Only a parameter is added here. This method appends no condition text to db.where
            // for the supplier.
            if (superBuscaProdutoParameter.Fornecedor__Ide.isNotEmpty())
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto_FornecedorDR.Cli_For__Ide), SqlDbType.UniqueIdentifier, superBuscaProdutoParameter.Fornecedor__Ide));

            // The PIS/COFINS nature is compared for equality as text. An empty value means no
            // filter.
            if (superBuscaProdutoParameter.NaturezaPisCofins.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.NatRecPisCofins);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NatRecPisCofins), SqlDbType.VarChar, superBuscaProdutoParameter.NaturezaPisCofins));
            }

            // Filters on the print area's GUID when its Ide is set.
            if (superBuscaProdutoParameter.AreaImpressao.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Area_Impressao__Ide);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Area_Impressao__Ide), SqlDbType.UniqueIdentifier, superBuscaProdutoParameter.AreaImpressao.Ide));
            }
        }
    }
}
