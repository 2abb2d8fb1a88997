/*
 * Gathers Portuguese messages for employee login, permissions, sellers, commissions and password
 * confirmation as public const strings. SEJA_BEM_VINDO is a greeting prefix rather than an error,
 * and several texts repeat ones in CliForExceptionConstant and CommonExceptionConstant as separate
 * constants.
 */
namespace ConstantManager.Exceptions
{
    public class FuncionarioExceptionConstant
    {
        public const string FUNCIONARIO_NAO_LIBERADO = "Funcionário não liberado para uso do sistema";
        public const string FUNCIONARIO_SEM_ACESSO_GOURMET = "Este usuário não possui acesso ao módulo Gourmet";
        public const string VENDEDOR_NAO_ENCONTRADO = "Não foi possível identificar o vendedor selecionado.";
        public const string FUNCIONARIO_SEM_PERMISSAO_ENTRAR_FILIAL = "Funcionário não tem permissão para entrar nessa filial";
        public const string FUNCIONARIO_SEM_PERMISSAO_RELATORIO_FILIAL = "Funcionário não tem permissão para relatórios desta filial";
        /// <summary>
        /// Ends with a comma and a space, so SEJA_BEM_VINDO + name gives Seja bem-vindo, followed
        /// by the name.
        /// </summary>
        public const string SEJA_BEM_VINDO = "Seja bem-vindo, ";
        public const string FUNCIONARIO_NAO_ENCONTRADO = "Não foi possível identificar o funcionário selecionado.";
        public const string USUARIO_LOGADO_NAO_ENCONTRADO = "Não foi possível identificar usuário logado";
        /// <summary>
        /// Worded against the limit in the employee's registration; DESCONTO_MAXIM0_INCORRETO, by
        /// its wording, describes an invalid value of that limit itself.
        /// </summary>
        public const string DESCONTO_SUPERIOR_AO_PERMITIDO = "Desconto superior ao permitido pelo cadastro do funcionário.";
        public const string FUNCIONARIO_INATIVO = "Funcionário informado está inativo";
        public const string FUNCIONARIO_MOV_CAIXA_EXISTE = "Existem Movimentações de Caixa relacionadas ao funcionário";
        public const string USUARIO_LOGADO_NAO_PERMITE_OPERACAO = "O usuário logado não possui acesso à operação selecionada";
        public const string AGENDA_INICIAL_DESABILITADA = "A agenda inicial está desabilitada no cadastro do funcionário";
        public const string FUNCIONARIO_SEM_PERMISSAO = "Este usuário não pode executar essa função.";
        /// <summary>
        /// Close to CommonExceptionConstant.UsuarioSenhaIncorreto but with plural wording and no
        /// period, so the two strings are not equal.
        /// </summary>
        public const string INFORMACOES_USUARIO_INCORRETAS = "Usuário ou senha incorretos";
        /// <summary>
        /// Despite the similar names, FUNCIONARIO_INVALIDO says Usuário inválido while
        /// FuncionarioInvalido says Funcionário inválido, so choosing between them changes the word
        /// shown.
        /// </summary>
        public const string FUNCIONARIO_INVALIDO = "Usuário inválido";
        /// <summary>
        /// Same text as CliForExceptionConstant.SenhaClienteInvalida, so the message does not tell
        /// employee and customer password failures apart.
        /// </summary>
        public const string FUNCIONARIO_SENHA_INVALIDO = "Senha inválida";
        public const string USER_MERCOS_EXISTENTE = "Já existe um funcionário com esse user no Mercos";
        public const string COMISSAO_VENDA_INCORRETO = "Comissão de venda incorreto";
        public const string COMISSAO_SERVICO_INCORRETO = "Comissão de serviço incorreto";
        public const string DESCONTO_MAXIM0_INCORRETO = "Desconto máximo incorreto";
        public const string ENTREGADOR_RELACIONADO = "Existem mesas do tipo Entregador relacionadas ao funcionário.";
        public const string CnpjInvalido = "CNPJ não é valido.";
        public const string TemFuncaoAtribuida = "Não é possível excluir a função! Ela está sendo utilizada por um ou mais funcionários/sócios.";
        public const string UsuarioUmNomeObrigatorio = "Usuário 1 nome obrigatório.";
        public const string SenhaObrigatorio = "Senha é obrigatória.";
        public const string ConfirmacaoSenhaObrigatorio = "Confirmação de senha obrigatória.";
        /// <summary>
        /// With SenhaObrigatorio and ConfirmacaoSenhaObrigatorio, these cover three password states
        /// by wording: password empty, confirmation empty, and both filled but not equal.
        /// </summary>
        public const string ConfirmacaoSenhaDiferenteSenha = "As senhas não conferem, verifique.";
        public const string TemSetorAtribuido = "Não é possível excluir o setor! Ele está sendo utilizado por um ou mais funcionários.";
        public const string SemPermissao = "Usuário informado não possui a permissão solicitada.";
        public const string ModeloDigitalNaoConfiguradoNoPdv = "Modelo de digital não configurado no PDV.";
        public const string SemPermissaoTrocarVendedor = "Este usuário não possui permissão para trocar o vendedor.";
        public const string AtendenteNaoEncontrado = "Não foi possível identificar o atendente selecionado";
        public const string VendedorInativo = "Vendedor informado está inativo";
        public const string Vendedor2Inativo = "Vendedor2 informado está inativo";
        public const string LoginAutomaticoParaFuncionarioSemSenha = "Não é possível ativar login automatico com usuário sem senha informada";
        /// <summary>
        /// Identical text to CliForExceptionConstant.AlterarVendedorObrigatorio, so a wording
        /// change has to be made in both to keep them matching.
        /// </summary>
        public const string AlterarVendedorParaClientesComVendedorObrigatorio = "Não é possível alterar vendedor para clientes com vendedor obrigatório. Verifique sua permissão";
        public const string VendedorInvalido = "Vendedor inválido";
        /// <summary>
        /// Worded for the same seller assigned as both seller 1 and seller 2;
        /// AlterarComissaoComVendedor2 covers commission changes once a second seller is set.
        /// </summary>
        public const string VendedorIgualVendedor2 = "Não é possível atribuir o mesmo vendedor como 1 e 2";
        public const string AlterarComissaoComVendedor2 = "Não é possível alterar comissão de um movimento com vendedor 2 atribuído";
        public const string FuncionarioInvalido = "Funcionário inválido";
        public const string DigitalNaoCorrespondeUsuario = "A digital informada não corresponde ao usuário esperado.";
        public const string SelecioneFuncionario = "Selecione um funcionário para associar";
    }
}
