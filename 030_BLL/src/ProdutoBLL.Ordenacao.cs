/*
 * Turns a product field name, as a grid or screen refers to it, into the text used to sort a
 * product query: a table-qualified column, a bare alias or the field unchanged. The checks run in
 * a fixed order and the first match returns, so moving a branch can change which rule wins. Fields
 * prefixed with a related entity's type name are rebuilt from the matching data record's type name
 * plus the text after the last underscore. Code columns sort by their *_Ordenacao companions, and
 * which code is used for the generic "default code" fields depends on settings of the logged-in
 * user's Filial.
 */
using System;
using Entity;
using DAL.DataRecords;
using System.Linq;
using Util.Extensions;
using Util;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;

namespace BLL
{
    public partial class ProdutoBLL
    {

        /// <summary>
        /// A null field throws at the Substring call; an unknown field still gets a result, from
        /// the fallbacks at the end.
        /// </summary>
        public static string getCustomOrderByName(string field)
        {

            ProdutoCoreDR produtoDR = new ProdutoCoreDR();
            // Text after the last underscore, e.g. "Marca_Descricao" gives "Descricao"; with no
            // underscore LastIndexOf is -1, so focus is the whole field.
            string focus = field.Substring(field.LastIndexOf("_") + 1);

            // This exact-name test sits before the prefix tests so that none of them can take this
            // field first.
            if (field.Equals(Tool.GETNAME(() => new Produto().Classe_Imposto)))
            {
                return SqlField.tableAndField(() => new ProdutoDR().ClasseImpostoDR.Codigo);
            }

            else if (field.StartsWith(new Entity.ClasseImposto().getObjectTypeName()))
            {
                // For a field written as the ClasseImposto type name, an underscore and a column,
                // the result is the ClasseImposto record's type name, a dot and that column.
                return produtoDR.ClasseImpostoDR.getObjectTypeName() + "." + focus;
            }

            else if (field.StartsWith(new Entity.Cest().getObjectTypeName()))
            {
                return produtoDR.CestDR.getObjectTypeName() + "." + focus;
            }

            else if (field.StartsWith(new Entity.Classe().getObjectTypeName()))
            {
                return produtoDR.ClasseDR.getObjectTypeName() + "." + focus;

            }
            else if (field.Equals(Tool.GETNAME(() => new Produto().getStrEstoque)))
            {
                // Only the alias is returned, not a table and column, so the sort refers to the
                // select-list alias of the stock value.
                return SqlField.onlyAlias(() => new ProdutoDR().EstoqueAtual);

            }
            else if (field.StartsWith(new Entity.Familia().getObjectTypeName()))
            {
                return produtoDR.FamiliaDR.getObjectTypeName() + "." + focus;

            }
            else if (field.StartsWith(new Entity.Grupo().getObjectTypeName()))
            {
                return produtoDR.GrupoDR.getObjectTypeName() + "." + focus;


            }
            else if (field.StartsWith(new Entity.Marca().getObjectTypeName()))
            {
                return produtoDR.MarcaDR.getObjectTypeName() + "." + focus;


            }
            else if (field.StartsWith(new Entity.Subclasse().getObjectTypeName()))
            {
                return produtoDR.SubclasseDR.getObjectTypeName() + "." + focus;


            }
            else if (field.StartsWith(new Entity.UnidadeMedida().getObjectTypeName()))
            {
                // Entity name UnidadeMedida maps to the sales-unit record, not the factor unit,
                // which is handled separately below.
                return produtoDR.Unidade_VendaDR.getObjectTypeName()+ "." + focus;
            }
            else if (field.StartsWith(new Entity.ProdutoImendes().getObjectTypeName()))
            {
                return produtoDR.ProdutoImendesDR.getObjectTypeName() + "." + focus;
            }
            else if (field.Equals(Tool.GETNAME(() => new Produto().getFator_Unidade)))
            {
                // The factor unit uses the UnidadeMedida record type name with ALIAS_UNIDADEFATOR
                // appended as its table alias, then sorts on that unit's Codigo.
                return produtoDR.Unidade_FatorDR.getObjectTypeName()+new ProdutoDR().ALIAS_UNIDADEFATOR + "." + Tool.GETNAME(() => new UnidadeMedida().Codigo);
            }
            else if (field.Equals(Tool.GETNAME(() => new Produto().ProdutoImendes__DataDevolucao)))
            {
                // Returns the bare DataDevolucao column name with no table prefix.
                return Tool.GETNAME(() => new ProdutoImendes().DataDevolucao);
            }
            else if (field.StartsWith(new Entity.Cest().getObjectTypeName().ToUpper()))
            {
                // StartsWith is case-sensitive, so this catches fields whose prefix is the Cest
                // type name in upper case, which the earlier Cest test misses.
                return produtoDR.CestDR.getObjectTypeName() + "." + focus;
            }
            else if (field.Equals("CodigoPadrao"))
            {
                // The first enabled priority wins: fabricante 1, then fabricante 2, then EAN, else
                // the internal code; with no Filial every flag counts as false.
                if (Login.get.Filial?.isPriorizarCodigoFabricante1() ?? false)
                {
                    return produtoDR.getObjectTypeName() + "."
                        + Tool.GETNAME(() => new Produto().Codigo_Fabricante1_Ordenacao);
                }
                else if ((Login.get.Filial?.isPriorizarCodigoFabricante2() ?? false))
                {
                    return produtoDR.getObjectTypeName() + "."

                        + Tool.GETNAME(() => new Produto().Codigo_Fabricante2_Ordenacao);
                }
                else if ((Login.get.Filial?.isPriorizarCodigoEan() ?? false))
                {
                    return produtoDR.getObjectTypeName() + "."
                        + Tool.GETNAME(() => new Produto().Codigo_EAN_Ordenacao);
                }
                else
                {
                    return produtoDR.getObjectTypeName() + "."
                      + Tool.GETNAME(() => new Produto().Codigo_Ordenacao); ;
                }

            }
            else if (!field.Contains('.') & !field.Contains("__"))
            {

                // Only plain names, without a dot or double underscore, reach here; each code
                // column sorts by its *_Ordenacao companion instead of its raw value.
                if (field.Equals(Tool.GETNAME(() => new Produto().Codigo)))
                {
                    return produtoDR.getObjectTypeName() + "."
                        + Tool.GETNAME(() => new Produto().Codigo_Ordenacao);
                }
                else if (field.Equals(Tool.GETNAME(() => new Produto().Codigo_Fabricante1)))
                {
                    return produtoDR.getObjectTypeName() + "."
                        + Tool.GETNAME(() => new Produto().Codigo_Fabricante1_Ordenacao);
                }
                else if (field.Equals(Tool.GETNAME(() => new Produto().Codigo_Fabricante2)))
                {
                    return produtoDR.getObjectTypeName() + "."

                        + Tool.GETNAME(() => new Produto().Codigo_Fabricante2_Ordenacao);
                }
                else if (field.Equals(Tool.GETNAME(() => new Produto().Codigo_EAN)))
                {
                    return produtoDR.getObjectTypeName() + "."
                        + Tool.GETNAME(() => new Produto().Codigo_EAN_Ordenacao);
                }
                else if (field.Equals(Tool.GETNAME(() => new Produto().getCodigo_PadraoFilial)))
                {
                    // Here the priority comes from the PriorizarCodigo text compared with property
                    // names; a null Filial or PriorizarCodigo makes every test false, giving
                    // Codigo_Ordenacao.
                    if(Entity.Login.get.Filial?.PriorizarCodigo?.Equals(Tool.GETNAME(() => new Produto().Codigo_Fabricante1)) == true)
                    {
                        return produtoDR.getObjectTypeName() + "."
                     + Tool.GETNAME(() => new Produto().Codigo_Fabricante1_Ordenacao);
                    }
                    else if(Entity.Login.get.Filial?.PriorizarCodigo?.Equals(Tool.GETNAME(() => new Produto().Codigo_Fabricante2)) == true)
                    {
                        return produtoDR.getObjectTypeName() + "."
                     + Tool.GETNAME(() => new Produto().Codigo_Fabricante2_Ordenacao);
                    }
                    else if (Entity.Login.get.Filial?.PriorizarCodigo?.Equals(Tool.GETNAME(() => new Produto().Codigo_EAN)) == true)
                    {
                        return produtoDR.getObjectTypeName() + "."
                     + Tool.GETNAME(() => new Produto().Codigo_EAN_Ordenacao);
                    }
                    else
                    {
                        return produtoDR.getObjectTypeName() + "."
                     + Tool.GETNAME(() => new Produto().Codigo_Ordenacao);
                    }


                }
                else if (field.Equals(Tool.GETNAME(() => new Produto().getObs)))
                {
                    // The getObs getter sorts by the stored Obs column.
                    return produtoDR.getObjectTypeName() + "."
                        + Tool.GETNAME(() => new Produto().Obs);
                }
                else if (field.Equals(Tool.GETNAME(() => new Produto().getStrEstoqueComposicao)))
                {
                    // As with current stock above, computed stock values sort by their aliases
                    // only.
                    return SqlField.onlyAlias(() => new ProdutoDR().EstoqueAtualComposicao);
                }
                else if (field.Equals(Tool.GETNAME(() => new Produto().getStrEstoqueTotal)))
                {
                    return SqlField.onlyAlias(() => new ProdutoDR().EstoqueTotal);
                }
                else if (field.Equals("hasPromocao"))
                {
                    // Fixed column text: promotion sorting uses the promotion type column of
                    // ProdutoCoreDR.
                    return "ProdutoCoreDR.Tipo_Promocao";
                }
                else if(field.Equals("Preco"))
                {
                    // Price sorts on the ProdutoPrecoCoreDR table, not the product table.
                    return "ProdutoPrecoCoreDR.Preco";
                }
                else
                {
                    // Any other plain field is taken as a product column, e.g. "Descricao" becomes
                    // the product record type name plus ".Descricao".
                    return produtoDR.getObjectTypeName() + "." + field;

                }
            }
            else
            {
                // A name containing a dot or double underscore is returned unchanged as the sort
                // expression.
                return field;
            }
        }
    }
}
