/*
 * Syncs add-on option groups with iFood in one pass over a list of add-ons. For each add-on it
 * creates or updates the option group of the add-on's classification under the parent product. It
 * links that group to the parent when iFood doesn't list it there, and links the add-on product
 * into the group. It then re-reads the option groups of every parent that has an iFood id and
 * stores the iFood id on each classification still lacking one. A static set, shared by all
 * callers and cleared at each start, remembers the groups inserted in the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApiIfood.Responses;
using ApiIfood.Providers;
using Entity;
using Util.Extensions;
using ApiIfood.Requests;

namespace BLL.Ifood
{
    public class OptionGroupIfoodBLL
    {
        // External codes of option groups already posted during the current sync.
        private static readonly HashSet<String> listOptGroupInseridos = new HashSet<String>();

        public static void syncComplementos(List<Adicional> listAdicionais)
        {
            IfoodBLL.insertLog("> Iniciando cydaro Option-Groups...", true);
            // Cleared first so a group inserted in an earlier run can be inserted again in this
            // one.
            listOptGroupInseridos.Clear();

            if (!listAdicionais.Any())
            {
                IfoodBLL.insertLog(">------ Não foram encontrados registros para serem sincronizados.", false, false);
                return;
            }

            // Distinct parent iFood ids as text, skipping parents without one; used for the final
            // re-read.
            var listCodigosProdutoPai = listAdicionais.Where(i => i.Produto.IdIfood.isNotEmpty()).Select(i => i.Produto.IdIfood.ToString()).GroupBy(i => i).Select(i => i.FirstOrDefault()).ToList();

            foreach (var adicional in listAdicionais)
            {
                createLinkWithProdutoPai(adicional);
                createLinkWithComplemento(adicional);               
            }

            // Keeps one classification object per Ide, the first one seen; the IdIfood set below
            // lands on that object.
            var listOptGroup = listAdicionais.Select(i => i.ProdutoAdicional.Classificacao_Mercadologica).GroupBy(i => i.Ide).Select(i => i.FirstOrDefault()).ToList();
            // Read after the inserts above, so newly created groups can be found by external code.
            var listOptionGroupFromCodigos = listAllOptionGroupsFromCodList(listCodigosProdutoPai);

            foreach (var optGroup in listOptGroup.Where(i => i.IdIfood.isEmpty()))
            {
                var optionGroupIfood = listOptionGroupFromCodigos.FirstOrDefault(i => i.externalCode.Equals(optGroup.Ide.ToString())) ?? new OptionGroupResponse();
                optGroup.IdIfood = optionGroupIfood.id.toGuid();

                CategoriaIfoodBLL.updateIdIfood(optGroup);
            }

            IfoodBLL.insertLog(">------ Option-Groups sincronizados com sucesso!", false);
        }

        /// <summary>
        /// Fetches the parent's groups once and uses the result for both decisions, so a group
        /// inserted here still counts as missing for the link check below.
        /// </summary>
        private static void createLinkWithProdutoPai(Adicional adicional)
        {
            var listOptGroupFromAPI = listOptionGroups(adicional.Produto.IdIfood.ToString());

            // An update needs both a stored IdIfood and the group present under this parent.
            // Otherwise the group is inserted at most once per Ide per run: two add-ons of
            // classification 7 post one insert, because the second Add returns false.
            if (!adicional.ProdutoAdicional.Classificacao_Mercadologica.IdIfood.isEmpty() && listOptGroupFromAPI.Any(i => i.externalCode.Equals(adicional.ProdutoAdicional.Classificacao_Mercadologica.Ide.ToString())))
                updateOptionGroup(adicional.ProdutoAdicional.Classificacao_Mercadologica, adicional.Produto.Adicional_Max);
            else if (listOptGroupInseridos.Add(adicional.ProdutoAdicional.Classificacao_Mercadologica.Ide.ToString()))
                insertOptionGroup(adicional.ProdutoAdicional.Classificacao_Mercadologica, adicional.Produto.Adicional_Max);

            if (!listOptGroupFromAPI.Any(i => i.externalCode.Equals(adicional.ProdutoAdicional.Classificacao_Mercadologica.Ide.ToString())))
                OptionGroupLinkIfoodBLL.insertLinkWithProdutoPai(adicional);
        }

        private static void createLinkWithComplemento(Adicional adicional)
        {
            OptionGroupLinkIfoodBLL.insertLinkWithComplemento(adicional);
        }

        private static void insertOptionGroup(Classificacao_Mercadologica optionGroup, int totalAdicionalProdutoPai)
        {
            new OptionGroupProvider().postOptionGroup(new OptionGroupRequest().createRequestForInsert(optionGroup, totalAdicionalProdutoPai));
        }

        private static void updateOptionGroup(Classificacao_Mercadologica optionGroup, int totalAdicionalProdutoPai)
        {
            new OptionGroupProvider().putOptionGroup(new OptionGroupRequest().createRequestForUpdate(optionGroup, totalAdicionalProdutoPai), optionGroup.Ide.ToString());
        }

        public static List<OptionGroupResponse> listOptionGroups(String codigoProdutoPai)
        {
            return new OptionGroupProvider().listOptionGroups(codigoProdutoPai);
        }

        public static List<OptionGroupResponse> listAllOptionGroupsFromCodList(List<String> listCodigos)
        {
            var listResult = new List<OptionGroupResponse>();

            foreach (var codigo in listCodigos)
                listResult.AddRange(listOptionGroups(codigo));

            return listResult;
        }
    }
}
