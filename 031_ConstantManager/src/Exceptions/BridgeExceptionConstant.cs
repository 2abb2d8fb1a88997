/*
 * Collects the Portuguese messages for the Bridge module. They cover sync runs that conflict or
 * are already running, server, database and network failures, and activation, license and
 * authorization states. Branch, password and matrix checks, and the stated interval limits for
 * several scheduled features, are also here. Each member is a const string, so its text is
 * compiled into every assembly that reads it, and a wording change only shows after those
 * assemblies are rebuilt. The class holds no state or logic, and nothing here runs the checks the
 * texts describe.
 */
namespace ConstantManager.Exceptions
{
    public class BridgeExceptionConstant
    {
        /// <summary>
        /// Worded as a yes/no question, so it suits a confirmation prompt before stopping a running
        /// sync rather than a plain error.
        /// </summary>
        public const string CYDARO_EM_EXECUCAO_MENSAGEM = "Foi detectada uma sincronização no momento. Deseja realmente interrompe-la?";
        /// <summary>
        /// Ends with 'dia ' and a trailing space, so a day value concatenated directly after it
        /// completes the sentence.
        /// </summary>
        public const string INICIO_DE_CYDARO_COM_DATA_MENSAGEM = "> Iniciando cydaro de registros referentes ao dia ";
        public const string INICIO_DE_CYDARO_CADASTROS_MENSAGEM = "> Iniciando cydaro de todos os registros ";
        public const string FINALIZACAO_DE_CYDARO_COM_DATA_MENSAGEM = "$> Finalizada cydaro de registros referentes ao dia ";
        public const string FINALIZACAO_DE_CYDARO_CADASTROS_MENSAGEM = "> Finalizada cydaro de todos os registros ";
        /// <summary>
        /// Blocks the whole operation while in Bridge mode, whereas MOVIMENTO_GERADO_EM_MODO_BRIDGE
        /// covers only movements that were generated in that mode.
        /// </summary>
        public const string CANNOT_MODO_BRIDGE = "Operação bloqueada no modo Bridge.";
        public const string MOVIMENTO_GERADO_EM_MODO_BRIDGE = "Operação bloqueada para movimentos gerados em modo bridge";
        public const string NecessarioAtivarAoMenosUmaIntegracao = "É necessário ativar ao menos uma funcionalidade do bridge.";
        public const string SYNC_BRIDGE_DESATIVADO = "A cydaro do bridge está desativada.";
        public const string SERVIDOR_OFFLINE = "Não foi possível se conectar ao servidor.";
        public const string BRIDGE_NAO_CONFIGURADO = "Necessário efetuar a configuração inicial do Bridge. Reinicie o módulo ou acesse o menu configurar.";
        public const string FINALIZAR_CONFIG_BRIDGE = "Necessário finalizar a configuração para utilizar o módulo Bridge.";
        public const string FilialPadraoObrigatoria = "Filial padrão é obrigatória.";
        public const string SERVIDOR_NAO_ACESSIVEL = "Servidor não acessível.";
        public const string CYDARO_BRIDGE_EM_EXECUCAO = "Uma cydaro do Bridge já está em execução no momento.";
        public const string MODO_BRIDGE_ATIVADO_SERVIDOR = "Modo bridge ativo no servidor! Desative para que a sincronização possa ocorrer.";
        public const string MODO_BRIDGE_DESATIVADO_ESTACAO = "Modo Bridge não está ativo no banco desta estação.";
        public const string DATABASE_OFFLINE = "O computador remoto recusou a conexão de rede";
        /// <summary>
        /// Shares its wording with BridgeOutraFilial except for the conflicting attribute: here it
        /// is the sync mode, there it is the branch.
        /// </summary>
        public const string BRIDGE_OUTRA_ATIVACAO = "Já existe uma ativação do bridge para essa máquina com outro modo de cydaro. Desative o outro registro para prosseguir.";
        public const string NAO_HA_LICENCAS_SUFICIENTES = "Não há licenças suficientes para usar o Bridge nesta máquina. Desautorize alguma máquina ou entre em contato com o suporte.";
        public const string VERSOES_DATABASE_DIFERENTES = "A versão do banco local não é a mesma do banco servidor!";
        public const string SERVIDOR_ESTACAO_SEM_COMUNICACAO = "Não foi possível se comunicar com o servidor ou estação.";
        public const string AUTORIZACAO_PENDENTE = "Computador pendente de autorização para uso do Bridge.";
        public const string NAO_AUTORIZADO = "Computador não autorizado para uso do Bridge.";
        public const string BRIDGE_NAO_ATIVADO = "Modo Bridge não está ativo nesse banco.";
        public const string SENHA_NAO_CADASTRADA = "Senha bridge não cadastrada na filial";
        /// <summary>
        /// SENHA_INCORRETA and SenhaInvalidaBridge report a bad Bridge password with wording that
        /// differs only in 'incorreta' versus 'inválida'.
        /// </summary>
        public const string SENHA_INCORRETA = "Senha bridge incorreta";
        public const string MATRIZ_INVALIDA = "Matriz inválida";
        public const string FILIAL_BRIDGE_INVALIDA = "Filial de cydaro inválida";
        public const string MATRIZ_E_FILIAL_IGUAIS = "Matriz e filial não podem ser iguais";
        /// <summary>
        /// The stated ceiling of 2,880 minutes is 48 × 60, the 48 hours in the text. With the next
        /// member the stated range is 0 to 2,880 minutes, both ends allowed by the 'maior que' and
        /// 'menor que' wording.
        /// </summary>
        public const string INTERVALO_BRIDGE_SUPERIOR = "O intervalo de atualização do bridge não pode ser maior que 2.880 minutos (48 horas)";
        public const string INTERVALO_BRIDGE_INFERIOR = "O intervalo de atualização do bridge não pode ser menor que 0 minuto";
        /// <summary>
        /// The stated ceiling of 1,440 minutes is 24 × 60. With the next member the stated range is
        /// 0 to 1,440 minutes.
        /// </summary>
        public const string INTERVALO_MERCOS_SUPERIOR = "O intervalo de atualização do Mercos não pode ser maior que 1.440 minutos (24 horas).";
        public const string INTERVALO_MERCOS_INFERIOR = "O intervalo de atualização do Mercos não pode ser menor que 0 minuto.";
        public const string INTERVALO_MDE_SUPERIOR = "O intervalo de atualização do Manifesto do destinatário não pode ser maior que 1.440 minutos (24 horas).";
        /// <summary>
        /// This floor is 60 minutes, unlike the floor of 0 in the other interval texts above.
        /// Together with the previous member the stated range is 60 to 1,440 minutes.
        /// </summary>
        public const string INTERVALO_MDE_INFERIOR = "O intervalo de atualização do Manifesto do destinatário não pode ser menor que 60 minutos.";
        public const string CodigoNaoGeradoEmModoBridge = "Código não gerado enquanto em modo bridge";
        public const string SelecioneTabelaSincronizacao = "Selecione uma tabela para ser sincronizada!";
        public const string SelecioneUfImendes = "Selecione a UF para o IMendes.";
        public const string SelecioneDiaSemanaImendes = "Selecione no minimo um dia da semana para sincronizar o IMendes.";
        public const string SelecioneOperacaoVendaPadraoImendes = "Selecione a operacao venda padrao para o IMendes.";
        public const string SelecioneLimiteItensImendes = "Selecione o limite de itens para o IMendes";
        public const string PrivateTokenObrigatorioGalnoVia = "Private Token é obrigatório para configurar o MibeVio Web.";
        public const string IntervaloNuvemShopInvalido = "Intervalo de atualização do Nuvem Shop inválido.";
        public const string FormasDePagamentoIncompletas = "Preencha todas as formas de pagamento do NuvemShop";
        public const string SenhaInvalidaBridge = "Senha bridge inválida";
        public const string BridgeOutraFilial = "Já existe uma ativação do bridge para essa máquina com outra filial. Desative o outro registro para prosseguir.";
        /// <summary>
        /// With the next member the wording ('menor ou igual', 'maior ou igual') gives an inclusive
        /// range of 5 to 30 days, so 5 and 30 are both accepted.
        /// </summary>
        public const string DiaSyncGestorSuperior = "O intervalo de dias de cydaro para Resumo Vendas deve ser menor ou igual a 30.";
        public const string DiaSyncGestorInferior = "O intervalo de dias de cydaro para Resumo Vendas deve ser maior ou igual a 5.";
        public const string SelecioneCfopVendaImendes = "Selecione o CFOP de venda para o IMendes.";
        public const string SelecioneCfopCompraImendes = "Selecione o CFOP de compra para o IMendes.";
        public const string OperacaoCancelada = "Operação cancelada pelo usuário.";
        public const string BridgeAtivoNoBanco = "Não é possível resetar o banco pois o bridge já está ativo no banco.";
    }
}
