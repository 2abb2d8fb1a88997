/*
 * Gathers the Portuguese messages for customer and supplier validation, deletion, credit checks
 * and sale restrictions as public const strings read through the class name. Constants here are
 * independent of look-alike ones in other classes: equal or near-equal text elsewhere is a
 * separate value, so editing one leaves the others unchanged.
 */
namespace ConstantManager.Exceptions
{
    /// <summary>
    /// Mixes UPPER_SNAKE and PascalCase names; both are ordinary const members, implicitly static,
    /// so no instance of the class is needed to read them.
    /// </summary>
    public class CliForExceptionConstant
    {
        public const string CLIENTE_PADRAO_NAO_ENCONTRADO = "Não foi possível identificar o cliente padrão.";
        public const string CLIENTE_CODIGO_1 = "O cliente 1 não pode ser apagado.";
        public const string CLIENTE_COM_VENDA = "O cliente não pode ser apagado, pois existem vendas relacionadas.";
        public const string CLIENTE_COM_PRODUTO = "O cliente não pode ser apagado, pois existem produtos relacionadas.";
        /// <summary>
        /// Text matches AreaEntregaExceptionConstant.NENHUM_REGISTRO_SELECIONADO but lacks the
        /// trailing period of CommonExceptionConstant.NenhumRegistroSelecionado, so an ordinal
        /// comparison between this and the common one returns false.
        /// </summary>
        public const string SELECIONE_UM_REGISTRO = "Selecione um registro";
        public const string DATA_LEMBRETE_INICIAL_MAIOR_FINAL = "Data de inicio do lembrete é maior que e a data final";
        public const string DATA_MOVIMENTACAO_INICIAL_MAIOR_FINAL = "Data de inicio da movimentação é maior que a data final";
        public const string TELEFONE_INVALIDO = "O telefone do cliente é inválido!";
        /// <summary>
        /// The \n escape splits this message into two lines, and the \" escapes put literal double
        /// quotes around Liberar Venda, so the second line reads Utilize a opção "Liberar Venda"
        /// caso necessário.
        /// </summary>
        public const string NAO_POSSIVEL_VERIFICAR_LIMITE_DISPONIVEL = "Não foi possível verificar limite de crédito e contas em atraso no servidor.\nUtilize a opção \"Liberar Venda\" caso necessário";
        public const string CLIFOR_NAO_ENCONTRADO = "Não foi possível identificar o cliente selecionado";
        public const string FORNECEDOR_NAO_ENCONTRADO = "Não foi possível identificar o fornecedor selecionado";
        public const string SELECIONE_UM_CLIENTE = "Selecione um cliente";
        public const string CLIENTE_SEM_UF_PARA_IMPOSTOS = "Cliente não possui UF, portanto não é possível determinar os impostos";
        public const string CAMPOS_NAO_INFORMADOS = "Selecione um ou mais campos para realizar a busca.";
        public const string TIPO_NAO_INFORMADO = "Informe o tipo que deseja buscar.";
        public const string CLIENTE_SEM_NOME = "O campo nome é obrigatório.";
        public const string CLIENTE_BLOQUEADO = "Cliente bloqueado.";
        public const string CLIENTE_CONTA_ATRASO = "Cliente possui contas em atraso, não é permitido vender a prazo para clientes com conta em atraso";
        public const string ULTRAPASSOU_LIMITE = "O total deste parcelamento ultrapassa o limite de crédito disponível do cliente";
        public const string TROCA_CLIENTE_LISTA_DE_PEDIDOS = "Não é possível trocar de cliente na tela de visualização de pedidos.";
        public const string TROCA_CLIENTE_MESA_RESERVADA = "Não é possível trocar cliente de uma mesa reservada.";
        public const string CLIENTE_FOR_OBRIGATORIO = "Cliente ou Fornecedor é obrigatório";
        public const string CpfCnpjInvalido = "CPF/CNPJ inválido!";
        public const string CpfCnpjJaExiste = "Já existe um cliente/fornecedor com o CPF/CNPJ informado";
        /// <summary>
        /// Same text as CommonExceptionConstant.CodigoInvalidoMaiorQue1 but a separate constant; by
        /// its wording, a code of 1 itself is described as invalid.
        /// </summary>
        public const string CodigoInvalidoMaiorQue1 = "Código deve ser maior que 1";
        public const string DescontoJuntoComAcrescimo = "Cliente não pode ter desconto e acréscimo ao mesmo tempo";
        public const string PessoaAssociadoFilial = "Esta pessoa está associada à uma filial!";
        public const string ConfiguracaoTelaPesquisaClienteNaoDefinida = "Configuração da tela de pesquisa não definida.";
        public const string NaoVenderClienteSPCVencido = "Não é possível vender para cliente com consulta vencida do SPC.";
        public const string ObrigatorioPreenchimentoDeComissao = "Obrigatório o preenchimento do percentual de comissão.";
        public const string ClienteTabelaPrecoObrigatoria = "Cliente com tabela de preço obrigatória.";
        /// <summary>
        /// Identical text to
        /// FuncionarioExceptionConstant.AlterarVendedorParaClientesComVendedorObrigatorio; the two
        /// are separate constants, so a wording change must be made in both to keep them matching.
        /// </summary>
        public const string AlterarVendedorObrigatorio = "Não é possível alterar vendedor para clientes com vendedor obrigatório. Verifique sua permissão";
        public const string ObrigatorioReferencia = "Obrigatório o preenchimento do ponto de referência.";
        public const string ObrigatorioComplemento = "Obrigatório o preenchimento do complemento.";
        public const string ObrigatorioSexo = "Obrigatório o preenchimento do sexo.";
        public const string ObrigatorioContato = "Obrigatório o preenchimento do contato.";
        public const string ImpossivelSalvarClienteSemCpfOuTelefone = "Não é possível salvar cliente sem CPF/CNPJ e/ou telefone!";
        /// <summary>
        /// Same text as FuncionarioExceptionConstant.FUNCIONARIO_SENHA_INVALIDO, so the text alone
        /// does not tell whether a customer or an employee password failed.
        /// </summary>
        public const string SenhaClienteInvalida = "Senha inválida";
        public const string SenhaNaoInformada = "Senha do cliente não informada";
        public const string SaldoNaoDisponivel = "Não foi possível consultar o saldo do cliente no servidor.";
    }
}
