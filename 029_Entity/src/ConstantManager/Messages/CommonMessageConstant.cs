/*
 * Holds compile-time constants: mostly Portuguese user-facing messages, plus command-line switch
 * strings, file and profile names, a phone-number regex pair and a few numeric limits. The class
 * has no state or methods. Because every member is a const, its value is copied into each calling
 * assembly when that assembly is compiled, so changing a value here means rebuilding the callers.
 */
namespace ConstantManager.Messages
{
    public class CommonMessageConstant
    {
        public const string DesejaProsseguir = "Tem certeza que deseja prosseguir?";

        public const string PrintToPdf = "Microsoft Print to PDF";

        /// <summary>
        /// These are single-letter switch strings. All eight values are distinct, so a parser can
        /// map each one back to exactly one constant.
        /// </summary>
        public const string ArgAutoUninstall = "-u";
        public const string ArgAutoUpdate = "-a";
        public const string ArgStartCheckUpdate = "-w";
        public const string ArgLogin = "-l";
        public const string ArgDebugMode = "-d";
        public const string ArgModelPriceCheck = "-m";
        public const string ArgTimerInicializacao = "-t";
        public const string ArgVerbose = "-v";

        public const string ReinicieSistema = "Reinicie o sistema, no servidor e estações, para que as alterações tenham efeito.";

        public const string NameMainWindowTag = "MainWindow";

        public const string TrocaFilialFuncionarioAlerta = "O sistema irá fechar todas as janelas abertas, tem certeza que deseja prosseguir?";

        public const string GravadoComSucesso = "Gravado com sucesso!";

        public const string ConfiguracaoResetUi = "Para que as configurações sejam aplicadas feche e abra a tela novamente";

        public const string AguardeGerandoRelatorio = "Aguarde, gerando relatório...";
        public const string InterromperGeracaoDados = "Foi detectada uma geração de dados no momento. Deseja realmente interrompe-la?";

        public const string ConfiguracoesSalvas = "Configurações salvas!";
        public const string GeradoComSucesso = "Gerado com sucesso!";

        public const string NaoUtilizarDataVendaImpostos = "ATENÇÃO, NÃO utilize data da venda para apuração de impostos!";
        /// <summary>
        /// This value has fifteen integer digits and two decimal places, well below
        /// decimal.MaxValue.
        /// </summary>
        public const decimal DecimalMaxValueDefault = 999999999999999.99m;

        public const string TemCertezaRemoverItem = "Tem certeza que deseja remover o item?";

        /// <summary>
        /// This is the ASCII STX control character (code 2), kept as a one-character string.
        /// </summary>
        public const string StartOfText = "\u0002";
        /// <summary>
        /// This is the ASCII ETX control character (code 3), the closing counterpart of
        /// StartOfText.
        /// </summary>
        public const string EndOfText = "\u0003";

        public const string AguardeSalvando = "Aguarde, salvando...";

        /// <summary>
        /// The "\n\n" places a blank line between the question and the warning when shown in a
        /// message box.
        /// </summary>
        public const string LimparTodosOsRegistros = "Deseja limpar os todos os registros?\n\nEssa operação não poderá ser revertida.";

        public const string IniciarComponentes = "Inicializando componentes...";

        /// <summary>
        /// This is a banner form with "======" borders. ProcessoConcluido further down holds the
        /// plain sentence.
        /// </summary>
        public const string ProcessoConcluidoStatus = "====== Processo concluído ======";
        public const string ProcessoCanceladoPeloUsuario = "====== Processo cancelado pelo usuário ======";

        public const string UpdateAutomaticApp = "UpdateAutomatic.exe";

        /// <summary>
        /// The + concatenation happens at compile time, so the result is still a single const
        /// string. The "\n\n" separates the explanation from the final question.
        /// </summary>
        public const string AtualizacaoDetectada = "Foi detectada ao menos uma atualização pendente no Banco de Dados, " +
                                                   "para continuar precisaremos atualizar o banco. " +
                                                   "\n\nDeseja prosseguir?";

        public const string TituloAtualizacaoBancoDados = "Atualização banco de dados";

        public const string SistemaSeraEncerrado = "O sistema será encerrado!";

        public const string OperacaoFinalizadaComSucesso = "Operação finalizada com sucesso!";


        public const string SemUltimaDataSync = "(Sem última data)";

        /// <summary>
        /// The text ends with ": " including the space, so a value can be appended directly.
        /// </summary>
        public const string HistoricoErros = "Histórico de erros: ";

        public const string Registros = "registros";
        public const string RegistrosProcessados = "registros processados";

        public const string NoReplyEmail = "noreply@mail.example";

        public const string OwnerNecessario = "A propriedade owner é obrigatória!";

        public const string EntradaSaidaObrigatorio = "A propriedade tipoEntradaSaida é obrigatória!";

        public const string CarregandoVisualizacao = "Carregando visualização, aguarde...";

        public const string Aguarde = "Aguarde...";

        public const string InformeCampoQueDesejaAlterar = "Informe o campo que deseja alterar.";

        public const string Salvo = "Salvo com sucesso!";

        public const string ImportacaoConcluida = "Importação concluída.";

        public const string RecarregandoTela = "Recarregando informações da tela.";

        public const string Processando = "Processando...";
        /// <summary>
        /// There is no trailing space or separator here, and TotalLinhasArquivo ends with a colon
        /// but no space, so callers add their own spacing before numbers.
        /// </summary>
        public const string ImportandoLinhas = "Importando linha";
        public const string TotalLinhasArquivo = "Total de linhas no arquivo:";

        public const string ErroNaImportacao = "Erro na importação dos dados.";

        public const string ProcessoConcluido = "Processo concluído.";
        public const string CliqueAquiParaIncluir = "clique aqui para incluir";

        public const string GerandoArquivoTxt = "Gerando arquivo TXT...";

        public const string NenhumRegistroEncontrado = "Nenhum registro encontrado";

        public const string AguardeEnviando = "Aguarde enviando...";

        /// <summary>
        /// The four profile names share the "Startup&lt;Name&gt;.Profile" shape and differ only in
        /// the middle part.
        /// </summary>
        public const string StartupMibevioProfile = "StartupMibevio.Profile";
        public const string StartupPdvProfile = "StartupPdv.Profile";
        public const string StartupGourmetProfile = "StartupGourmet.Profile";
        public const string StartupBridgeProfile = "StartupBridge.Profile";

        public const string RemovidoComSucesso = "Removido com sucesso!";

        /// <summary>
        /// This is a composite format string with one {0} placeholder for use with string.Format.
        /// Calling string.Format on it with no argument throws FormatException.
        /// </summary>
        public const string ArquivoExportadoPara = "Arquivo exportado para: {0}";

        public const string Concluido = "Concluído.";

        public const int SelecionadoTodosItensComboBox = 0;


        public const int VersaoInicialUnstable = 33;

        public const string AguardeConfirmando = "Aguarde, confirmando...";

        public const string Finalizando = "Finalizando...";

        public const string Carregando = "Carregando...";

        public const string CarregandoItens = "Carregando itens...";

        public const string Copiado = "Copiado!";

        public const int MaximoPedidoPorPagina = 6;

        public const string InformacoesCarregadas = "Informações carregadas com sucesso!";

        public const string CarregandoDadosWeb = "Carregando informações da web...";

        /// <summary>
        /// The "\n" puts the total on a second line, and the string ends with ": " so the total
        /// amount can be appended directly.
        /// </summary>
        public const string LimiteDisponivel = "Limite disponível.\nLimite total: ";

        public const int WidthComboBoxTipoData = 90;
        public const int WidthComboBoxTipoDataAndHora = 140;
        /// <summary>
        /// This pattern has no anchors, so it finds a phone number inside longer text. For example,
        /// it matches the "11 2345-6789" part of "Tel: 11 2345-6789".
        /// </summary>
        public const string MascaraTelefoneRegexDisplay = @"[1-9]{2} ([2-8]|9[1-9])[0-9]{3}\-[0-9]{4}";
        /// <summary>
        /// This pattern is anchored with ^ and $, so the whole input must be one number. After the
        /// two-digit prefix, either one digit from 2 to 8 or "9" plus a digit from 1 to 9 comes
        /// before three more digits. "11 91234-5678" passes, but "11 9123-4567" fails because a
        /// number starting with 9 needs five digits before the hyphen.
        /// </summary>
        public const string MascaraTelefoneRegexValidation = @"^[1-9]{2} (?:[2-8]|9[1-9])[0-9]{3}\-[0-9]{4}$";

        public const string NaoInformadoRelatorio = "Não informado";
        /// <summary>
        /// Sim and Nao are uppercase, unlike most of the other messages.
        /// </summary>
        public const string Sim = "SIM";
        public const string Nao = "NÃO";

        public const string AsteriscoMultiplicadorQtde = "*";

        public const string TodosRelatorio = "Todos (as)";

        public const string FontDefaultMarcaDAgua = "Calibri";

        public const int TempoLimiteParaDesefetivacao = 30;

        public const string ExecutandoSegundoPlano = "Executando em segundo plano";

        public const string IniciandoConexao = "Iniciando conexão...";

        public const string Conectado = "Conectado";

        public const string CydaroDetectadaDesejaInterromper = "Foi detectada uma sincronização no momento. Deseja realmente interrompe-la?";

        public const string Offline = "Offline";

        public const string Online = "Online";

        /// <summary>
        /// This is the same text that ArqIDCore compares against the password line or property.
        /// When they match, the real password is read from the encrypted field and decrypted.
        /// </summary>
        public const string SenhaCriptografiaArqId = "Crypto";
        public const string ArqIdCriptografadoComSucesso = "ArqID criptografado com sucesso!";
        public const string ArqIdServidorCriptografadoComSucesso = "ArqID Servidor criptografado com sucesso!";

        /// <summary>
        /// These are bare file names without a directory, so callers must supply the path.
        /// </summary>
        public const string ArqIdTxt = "ArqID.txt";
        public const string ArqIdTxtServidor = "ArqIDServidor.txt";

        public const string LoginAutomatico = "Login automático";

        /// <summary>
        /// This is the same text as the exception message thrown by ArqIDCore.fill.
        /// </summary>
        public const string ArqIdInvalido = "ArqId inválido";

        public const string Cancelar = "Cancelar";
    }
}
