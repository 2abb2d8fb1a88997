/*
 * Builds one Field object whose collections hold the catalogue fields a screen may offer.
 * createListFields splits listFields by each field's Objeto into product, receivables, Sorteio,
 * register-user and header groups. It then fills only the collections the requested TipoFields
 * uses. Several ticket sections share one ObservableCollection instance.
 */
using Entity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static Entity.Field;

namespace BLL
{
    /// <summary>
    /// The fields a layout screen offers, section by section, taken from the catalogue
    /// (Field.listFields) by the kind of object each field reads.
    /// </summary>
    public class FieldBLL
    {
        /// <summary>
        /// Objeto kinds for the product group. A kind that is in neither array, and is not Sorteio,
        /// USUARIO_CAIXA or CUSTOM_FIELD_RECEBIVEIS_RODAPE, lands in the header group.
        /// </summary>
        static readonly TypeObjetos[] objetosProduto =
        {
            TypeObjetos.PRODUTO, TypeObjetos.ESTOQUE_ATUAL, TypeObjetos.ESTOQUE_ATUAL_COMPOSICAO, TypeObjetos.CLASSE, TypeObjetos.SUBCLASSE,
            TypeObjetos.GRUPO, TypeObjetos.FAMILIA, TypeObjetos.MARCA, TypeObjetos.TAMANHO, TypeObjetos.COR, TypeObjetos.CEST,
            TypeObjetos.UNIDADE_VENDA, TypeObjetos.MOVIMENTO_PRODUTO, TypeObjetos.PRODUTO_PRECO, TypeObjetos.MOVIMENTO_PRODUTO_VENDEDOR,
            TypeObjetos.HISTORICO_PRODUTO, TypeObjetos.INFORMACAO_NUTRICIONAL, TypeObjetos.CLASSE_IMPOSTO, TypeObjetos.ESTOQUETOTAL,
            TypeObjetos.ProdutoImendes, TypeObjetos.MovimentoProdutoEncomenda, TypeObjetos.MovimentoProdutoEntrega
        };

        /// <summary>
        /// Objeto kinds for the receivables group. CUSTOM_FIELD_RECEBIVEIS_RODAPE is not here and
        /// is also kept out of the header group, so its fields appear only in the ticket's
        /// receivables footer.
        /// </summary>
        static readonly TypeObjetos[] objetosRecebiveis =
        {
            TypeObjetos.CUSTOM_FIELD_RECEBIVEIS, TypeObjetos.CLIENTE_RECEBIVEIS, TypeObjetos.FILIAL_RECEBIVEIS, TypeObjetos.CAIXA_RECEBIVEIS,
            TypeObjetos.FINANCEIRO_CONTA, TypeObjetos.TOTAIS_RECEBIVEIS, TypeObjetos.FinanceiroContaCliFor, TypeObjetos.FinanceiroContaPlanoConta
        };

        public static Field createListFields(TipoFields tipo)
        {
            List<Field> todos = listFields;

            ObservableCollection<Field> de(IEnumerable<Field> fields) => new ObservableCollection<Field>(fields);
            var produto = todos.Where(i => objetosProduto.Contains(i.Objeto)).ToList();
            var recebiveis = todos.Where(i => objetosRecebiveis.Contains(i.Objeto)).ToList();
            var sorteio = todos.Where(i => i.Objeto.Equals(TypeObjetos.Sorteio)).ToList();
            var usuarioCaixa = todos.Where(i => i.Objeto.Equals(TypeObjetos.USUARIO_CAIXA)).ToList();
            // Except compares by Field's equality and also drops duplicates, so a field listed
            // twice in the catalogue shows once among the headers.
            var cabecalho = todos.Except(produto).Except(recebiveis).Except(sorteio).Except(usuarioCaixa)
                                 .Where(i => !i.Objeto.Equals(TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE)).ToList();

            // Font families and styles start empty for every type. Any collection the branch below
            // does not set stays as Field's own initialization leaves it.
            var retorno = new Field
            {
                fontFamilies = new ObservableCollection<FieldFontFamily>(),
                fontStyles = new ObservableCollection<FieldFontStyle>(),
            };

            if (tipo.Equals(TipoFields.LAYOUT_TICKET))
            {
                // Each section offers what its reader in TicketBLL takes: the sale (getTexto(Movimento)) for the header and
                // footer, and without their own custom fields for the items' headers; the item for the items (not the
                // stock history nor the photo); the cash receipt (Financeiro_CaixaWrapper) for the receivables' headers and
                // footer, whose custom fields only the first header prints; the account for each receivable.
                var cabecalhoItens = cabecalho.Where(i => !i.Objeto.Equals(TypeObjetos.CUSTOM_FIELD));
                // For example, a PRODUTO field whose Value is the main-photo field name stays in
                // the product group but is left out of ticket items.
                var itens = produto.Where(i => !i.Objeto.Equals(TypeObjetos.HISTORICO_PRODUTO) && !i.Value.Equals(LayoutImpressaoField.FotoPrincipalFieldName));
                // Takes FINANCEIRO_CONTA fields plus any field whose Value is the plan-account
                // code, even when that field's Objeto is another receivables kind.
                var conta = recebiveis.Where(i => i.Objeto.Equals(TypeObjetos.FINANCEIRO_CONTA) || i.Value.Equals(nameof(Financeiro_Conta.Plano_Conta__Codigo))).ToList();
                // conta is removed first, so a field never sits in both the account and cash
                // groups.
                var caixa = recebiveis.Except(conta).Where(i => !i.Objeto.Equals(TypeObjetos.FinanceiroContaPlanoConta)).Concat(usuarioCaixa).ToList();
                var caixaSemCustom = caixa.Where(i => !i.Objeto.Equals(TypeObjetos.CUSTOM_FIELD_RECEBIVEIS));

                retorno.cabFields = de(cabecalho);
                // Header and footer get separate collection instances holding the same fields.
                retorno.rodFields = de(cabecalho);
                // One shared instance: changing prodCabFields also changes trocaCabFields and
                // insumoCabFields. The next line builds a second shared instance from the same
                // query.
                retorno.prodCabFields = retorno.trocaCabFields = retorno.insumoCabFields = de(cabecalhoItens);
                retorno.adicionaisCabFields = retorno.adicionaisInsumoCabFields = retorno.canceladosCabFields = de(cabecalhoItens);
                retorno.prodFields = retorno.trocaFields = retorno.insumoFields = de(itens);
                retorno.adicionaisFields = retorno.adicionaisInsumoFields = retorno.canceladosFields = de(itens);
                retorno.recebiveisCabFields = de(caixa);
                retorno.itensRecebiveisCabFields = de(caixaSemCustom);
                retorno.recebiveisFields = de(conta);
                // The footer lists the rodape custom fields first, then the cash fields without
                // receivables custom fields.
                retorno.recebiveisRodape = de(todos.Where(i => i.Objeto.Equals(TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE)).Concat(caixaSemCustom));
                retorno.sorteioFields = de(sorteio);
            }
            else if (tipo.Equals(TipoFields.BUSCA_PRODUTO) || tipo.Equals(TipoFields.PEDIDO) || tipo.Equals(TipoFields.MOVIMENTO_PRODUTO_WRAPPER) || tipo.Equals(TipoFields.OrdemServicoView))
                retorno.prodFields = de(produto);
            else if (tipo.Equals(TipoFields.RecebiveisView) || tipo.Equals(TipoFields.ContaPagarView))
                retorno.recebiveisFields = de(recebiveis);
            else
                retorno.movFields = de(cabecalho);

            // For example, BUSCA_PRODUTO gets only prodFields with the whole product group. Any
            // type not named above gets only movFields with the header group.
            return retorno;
        }
    }
}
