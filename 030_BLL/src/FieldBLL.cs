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
        static readonly TypeObjetos[] objetosProduto =
        {
            TypeObjetos.PRODUTO, TypeObjetos.ESTOQUE_ATUAL, TypeObjetos.ESTOQUE_ATUAL_COMPOSICAO, TypeObjetos.CLASSE, TypeObjetos.SUBCLASSE,
            TypeObjetos.GRUPO, TypeObjetos.FAMILIA, TypeObjetos.MARCA, TypeObjetos.TAMANHO, TypeObjetos.COR, TypeObjetos.CEST,
            TypeObjetos.UNIDADE_VENDA, TypeObjetos.MOVIMENTO_PRODUTO, TypeObjetos.PRODUTO_PRECO, TypeObjetos.MOVIMENTO_PRODUTO_VENDEDOR,
            TypeObjetos.HISTORICO_PRODUTO, TypeObjetos.INFORMACAO_NUTRICIONAL, TypeObjetos.CLASSE_IMPOSTO, TypeObjetos.ESTOQUETOTAL,
            TypeObjetos.ProdutoImendes, TypeObjetos.MovimentoProdutoEncomenda, TypeObjetos.MovimentoProdutoEntrega
        };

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
            var cabecalho = todos.Except(produto).Except(recebiveis).Except(sorteio)
                                 .Where(i => !i.Objeto.Equals(TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE)).ToList();

            var retorno = new Field
            {
                fontFamilies = new ObservableCollection<FieldFontFamily>(),
                fontStyles = new ObservableCollection<FieldFontStyle>(),
            };

            if (tipo.Equals(TipoFields.LAYOUT_TICKET))
            {
                retorno.cabFields = de(cabecalho);
                retorno.rodFields = de(cabecalho);
                retorno.prodCabFields = retorno.prodFields = de(produto);
                retorno.trocaCabFields = retorno.trocaFields = de(produto);
                retorno.insumoCabFields = retorno.insumoFields = de(produto);
                retorno.adicionaisCabFields = retorno.adicionaisFields = de(produto);
                retorno.adicionaisInsumoCabFields = retorno.adicionaisInsumoFields = de(produto);
                retorno.canceladosCabFields = retorno.canceladosFields = de(produto);
                retorno.recebiveisCabFields = de(recebiveis);
                retorno.itensRecebiveisCabFields = retorno.recebiveisFields = de(recebiveis);
                retorno.recebiveisRodape = de(todos.Where(i => i.Objeto.Equals(TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE) || objetosRecebiveis.Contains(i.Objeto)));
                retorno.sorteioFields = de(sorteio);
            }
            else if (tipo.Equals(TipoFields.BUSCA_PRODUTO) || tipo.Equals(TipoFields.PEDIDO) || tipo.Equals(TipoFields.MOVIMENTO_PRODUTO_WRAPPER) || tipo.Equals(TipoFields.OrdemServicoView))
                retorno.prodFields = de(produto);
            else if (tipo.Equals(TipoFields.RecebiveisView) || tipo.Equals(TipoFields.ContaPagarView))
                retorno.recebiveisFields = de(recebiveis);
            else
                retorno.movFields = de(cabecalho);

            return retorno;
        }
    }
}
