/*
 * Messages for the product record and its use in sales, labels, scale weighing, imports, variants,
 * grades and fiscal fields. Each is a public const string that the compiler copies into callers,
 * so they must be rebuilt for an edit to reach them. Some pairs share identical or near-identical
 * text under different names, and ProdutoNaoControlaEstoque takes a {0} argument.
 */
namespace ConstantManager.Exceptions
{
    public class ProdutoExceptionConstant
    {
        public const string PRODUTO_SEM_CLASSE_IMPOSTO = "Produto sem classe de imposto.";
        public const string PERCENTUAL_COMISSAO_INVALIDO = "Percentual de comissão inválido.";
        public const string VALOR_COMISSAO_INVALIDO = "Valor de comissão inválido.";
        public const string MAXIMO_COMBINACOES_INVALIDO = "Maximo de combinações inválido.";
        /// <summary>
        /// Same text as PRODUTO_NAO_ENCONTRADO and, on the next line, CODIGO_NAO_ENCONTRADO in
        /// ProducaoExceptionConstant; each is its own constant.
        /// </summary>
        public const string PRODUTO_NAO_ENCONTRADO = "Não foi possível identificar o produto selecionado.";
        public const string CODIGO_NAO_ENCONTRADO = "Não foi possível encontrar um produto com esse código digitado";
        public const string PRODUTO_COM_GRADE = "Produto de grade. Pressione seta para cima para escolher a grade.";
        public const string PRODUTO_SEM_GRADE = "Este produto não possui grade.";
        public const string PRODUTOS_NAO_ENCONTRADOS = "produtos não encontrados.";
        /// <summary>
        /// This message, PRODUTO_ADICIONAL_E_FABRICADO and ProdutoGradeFabricado list flags that
        /// cannot be combined on one product: fabricated together with broken down, with
        /// additional, or with grade.
        /// </summary>
        public const string PRODUTO_DESAGREGADO_E_FABRICADO = "Não é permitido a um produto ser fabricado e desagregado.";
        public const string TIPO_BUSCA_NAO_IDENTIFICADO = "Não foi possível identificar o tipo de busca para o produto.";
        public const string SELECIONE_PRODUTO_FABRICACAO = "Selecione um produto para fabricação.";
        public const string TIPO_PRODUTO_INCORRETO = "O produto não pode ser adicionado pois seu tipo está incorreto.";
        /// <summary>
        /// The product record sets a maximum discount; DescontoMaximoNaoPodeSerNegativo below keeps
        /// that maximum at zero or more.
        /// </summary>
        public const string DESCONTO_SUPERIOR_AO_PERMITIDO = "Desconto superior ao permitido pelo cadastro do produto.";
        public const string VENDA_INSUMO = "Não é permitido a venda de insumos!";
        public const string VENDA_COUVERT = "Não é permitido a venda de produtos marcados como couvert!";
        public const string PRODUTO_BLOQUEADO_PARA_VENDA = "O produto está bloqueado para movimentos de venda.";
        public const string PRODUTO_NAO_INFORMADO = "Informe o produto.";
        public const string QUANTIDADE_NAO_INFORMADA = "Informe a quantidade.";
        /// <summary>
        /// Unlike ProdutoSemEstoque in ProducaoProdutoExceptionConstant, this text names no product
        /// and takes no argument.
        /// </summary>
        public const string ESTOQUE_INSUFICIENTE = "Produto não possui estoque suficiente";
        public const string PRODUTO_SEM_ADICIONAIS = "Produto não possui adicionais.";
        public const string SELECIONE_PRODUTO = "Selecione um produto.";
        public const string SELECIONE_APENAS_UM_PRODUTO = "Selecione apenas um produto.";
        /// <summary>
        /// EanInvalido further down has the same words without the final full stop, so the two do
        /// not match if message text is compared.
        /// </summary>
        public const string EAN_INVALIDO = "EAN inválido.";
        public const string EAN_BLOQUEADO = "Já existe um produto cadastrado com esse EAN.";
        public const string LINHA_INVALIDA = "Linha inválida";
        public const string NAO_CARREGA_GRAFICO_SEM_CODIGO = "Grave ou encontre um produto para gerar os gráficos.";
        public const string COMPOSICAO_KIT_NAO_CADASTRADA = "O produto do tipo kit não tem classificações cadastradas.";
        public const string IMPRIMIR_ETIQUETA_INATIVO = "Não é possível gerar etiqueta para um produto inativo.";
        /// <summary>
        /// Same text as IncluirProdutoInativo on the next line.
        /// </summary>
        public const string ADICIONAR_INATIVO_GRID_ETIQUETA = "Não é possível incluir um produto inativo.";
        public const string IncluirProdutoInativo = "Não é possível incluir um produto inativo.";
        public const string ETIQUETA_PRODUTO_GRADE = "Só é possível imprimir etiquetas de produtos de grade pela tela de grade de produtos.";
        public const string SINCRONIZAR_IFOOD_SEM_CLASSIFICACAO = "Necessário preencher a Classificação Mercadológica para produtos marcados para sincronizar com iFood.";
        /// <summary>
        /// The closing text emoticon is part of the message.
        /// </summary>
        public const string HISTORICO_INDISPONIVEL = "Desculpe, mas atualmente o histórico está indisponível para produtos do tipo serviço :(";
        public const string HISTORICO_PRODUTOS_COMPOSICAO_SEM_PRODUCAO = "Não é permitido consultar histórico de produtos com composição e sem ordem de produção.";
        /// <summary>
        /// The text requires two distinct characters in an import, one for the product and one for
        /// the code.
        /// </summary>
        public const string CARACTER_IMPORTACAO_PRODUTO_NAO_PODE_SER_IGUAIS = "Caracter de importação de produto e código não podem ser iguais";
        /// <summary>
        /// Weight confirmation applies only when a product is both fractional and exported to a
        /// scale; a product with just one of these flags gets this text.
        /// </summary>
        public const string CONFIRMAR_PESO_INVALIDO = "Confirmação de peso só é possível para produtos fracionados e exportáveis para balança.";
        public const string NAO_FOI_POSSIVEL_CONFIRMAR_PESO = "Não foi possível confirmar o peso do produto. Verifique a balança.";
        public const string PRODUTO_ADICIONAL_E_FABRICADO = "Não é permitido a um produto ser fabricado e adicional.";
        public const string NAO_EXPORTA_BALANCA = "Produto não está configurado como exportar para balança.";
        /// <summary>
        /// Zero is the one scale code singled out as invalid.
        /// </summary>
        public const string PRODUTO_BALANCA_SEM_CODIGO = "Código do produto da balança não pode ser 0.";
        public const string PRODUTO_FORA_MARGEM_ERRO = "Peso incompatível com a etiqueta.";
        public const string EFETUE_PESAGEM = "Efetue a pesagem do produto.";
        public const string UNIDADE_TRIBUTAVEL_OBRIGATORIA = "Unidade tributável é obrigatória";
        public const string FATOR_UNIDADE_TRIBUTAVEL_OBRIGATORIA = "Fator da unidade tributável é obrigatório";
        /// <summary>
        /// These three messages bound sale by dimension: not together with a conversion factor,
        /// only for fractional products, and not for products sold by price.
        /// </summary>
        public const string PRODUTO_COM_FATOR_E_DIMENSAO = "Um produto não pode ter fator de conversão e venda por dimensão ao mesmo tempo";
        public const string VENDA_DIMENSAO_SOMENTE_FRACIONADO = "Produtos com venda por dimensão precisam ser fracionados.";
        public const string VENDA_DIMENSAO_VENDA_POR_PRECO = "Não é permitida venda por dimensão para produtos vendidos por preço.";
        public const string NOME_PRODUTO_OBRIGATORIO = "Nome é obrigatório";
        public const string InformeCaracterUsadoSepararCampos = "Informe o caracter usado para separar os campos.";
        public const string InformeCaracterUsadoCamposAdicionais = "Informe o caracter usado para separar os códigos adicionais.";
        public const string OrigemNaoEncontrada = "Origem do produto não encontrada.";
        public const string ImportProdutoCodigoObrigatorio = "Código do produto é obrigatorio para realizar a importação dos dados.";
        public const string CodigoPrincipalInvalido = "Código principal inválido";
        public const string SelecioneCamposAntesImportar = "Selecione os campos antes de importar.";
        public const string CodigoPrincipalJaExistente = "Código principal já cadastrado para outro produto.";
        public const string ProdutoConfiguradoBridgeIFood = "Não é possível apagar um produto que está configurado no bridge com ifood";
        /// <summary>
        /// Variant products are picked with the up arrow, like grade products in PRODUTO_COM_GRADE;
        /// VarianteControlarEstoque below rules out stock control for them.
        /// </summary>
        public const string SelecioneProdutoVariante = "Produto variante. Pressione seta para cima para escolher as variações.";
        public const string VarianteControlarEstoque = "Não é possível controlar estoque de produto do tipo variante.";
        public const string VarianteJaCadastrada = "Este produto já possui variante cadastrada.";
        public const string ProdutoNaoMarcadoComplemento = "Esse produto não está marcado para permitir complemento.";
        public const string ProdutoEfetivado = "Esse produto já está efetivado.";
        public const string AtualizarQuantidadeProdutoFabricado = "Não é possível alterar atualizar a quantidade de produto fabricado marcado para venda.";
        public const string ComposicaoJaCadastrada = "Já existe uma composição cadastrada para este produto. Ele precisa ser fabricado ou desagregado.";
        public const string DescontoMaximoNaoPodeSerNegativo = "Desconto máximo não pode ser negativo.";
        public const string EstoqueMinimoInvalido = "Valor de estoque mínimo inválido";
        public const string EstoqueIdealInvalido = "Valor de estoque ideal inválido";
        public const string NenhumProdutoParaAlterar = "Não há nenhum produto para ser alterado";
        public const string ProdutoNaoEncontrado = "Produto não encontrado";
        public const string ProdutoSemPrecoUnitario = "Produto sem preço unitário";
        /// <summary>
        /// Fuel products need both an import indicator and a state of origin, and each has its own
        /// message here and on the next line.
        /// </summary>
        public const string InformeIndicadorImportacaoCombustivel = "Informe o indicador de importação do combustível";
        public const string InformeUfOriginariaCombustivel = "Informe a UF originaria do combustível";
        public const string SalveProdutoAntes = "Salve o produto antes";
        public const string OperacaoNaoPermitidaParaProdutosComGrade = "Operação não permitida para produtos de grade.";
        /// <summary>
        /// Carries a {0} placeholder after the fixed text, so it needs string.Format with one
        /// argument, which lands after the word Produto. Literal braces added to this text must be
        /// doubled.
        /// </summary>
        public const string ProdutoNaoControlaEstoque = "Produto não controla estoque. Produto {0}";
        public const string SelecioneVariacao = "Selecione uma variação para o produto lançado";
        public const string ProdutoGradeFabricado = "Não é permitido a um produto de grade ser fabricado.";
        public const string ProdutoSemVariacao = "O produto não possui variações cadastradas";
        public const string EanNaoInformado = "Código EAN não informado.";
        /// <summary>
        /// An EXTIPI code needs at least two digits, so a single digit gets this text; the next
        /// line bars service products from having one at all.
        /// </summary>
        public const string CodigoExTipiInvalido = "O código da EXTIPI deve conter pelo menos dois números";
        public const string ExTipiInvalidaParaServico = "Produtos do tipo serviço não podem ter EXTIPI";
        public const string SelecioneProdutoDestinoMesclagem = "Selecione o produto de destino";
        public const string SelecioneAoMenosUmProdutoParaMesclar = "Selecione ao menos um produto para mesclar";
        /// <summary>
        /// For a merge, the destination product must not also be in the list of products being
        /// merged into it.
        /// </summary>
        public const string ProdutoDestinoMesclar = "Produto destino se encontra na lista de produtos a mesclar. Por favor, remova-o";
        public const string ProdutoSemObservacaoImport = "Produto não tem observação a ser importada";
        public const string EanInvalido = "EAN inválido";
        public const string SelecioneUmaGradeDiferenteDaAtual = "Selecione uma grade difetente da atual";
        public const string CodigoServicoInvalido = "Código do serviço inválido";
        public const string ServicoSemCodigoServico = "Serviço sem código do serviço";
        public const string ProdutoBloqueado = "O produto está bloqueado";
        /// <summary>
        /// Asks the same thing as SalveProdutoAntes in different words.
        /// </summary>
        public const string GraveProduto = "Grave o produto antes";
    }
}
