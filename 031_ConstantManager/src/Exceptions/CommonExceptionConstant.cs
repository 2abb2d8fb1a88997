/*
 * Collects general-purpose Portuguese messages shared across modules: selection, required fields,
 * dates, codes, quantities, files, login and printing. Every member is a public const string, so
 * each value is fixed at compile time. Two of them carry a {0} placeholder for string.Format, and
 * several near-duplicate texts also exist in the domain-specific classes.
 */
namespace ConstantManager.Exceptions
{
    public class CommonExceptionConstant
    {
        public const string SemImpressoraTicketConfigurado = "Sem impressora de Ticket configurada!";
        public const string ModeloRelatorioNaoEncontrado = "Modelo do relatório não encontrado.";
        public const string ArgsLoginNaoIdentificado = "Não foram encontradas as informações de login.";
        public const string NenhumItemEncontrado = "Nenhum item encontrado.";
        public const string NenhumItemEncontradoParaRemover = "Nenhum item encontrado para remover.";
        public const string OrdemRelatorioNaoEncontrada = "Ordem do relatório não encontrada.";
        public const string ImpressoraNaoEncontrada = "Impressora não encontrada.";
        public const string ListaVazia = "Não foram encontrados registros para o relatório.";
        public const string IdeObrigatorio = "Ide é obrigatório.";
        public const string NomeObrigatorio = "Nome é obrigatório";
        public const string NomeEmUso = "Nome já existe, escolha um nome diferente";
        /// <summary>
        /// Worded for zero records selected; ApenasUmRegistro is worded for the opposite case, for
        /// example three rows selected where exactly one is allowed.
        /// </summary>
        public const string NenhumRegistroSelecionado = "Selecione um registro.";
        public const string SelecioneAoMenosUmRegistro = "Selecione ao menos um registro.";
        public const string VersaoDroidDesatualizada = "Verificado que sua versão de aplicativo está desatualizada. Efetue download da última versão.";
        public const string VersaoMibevioNaoEncontrada = "Não foi possível definir a versão do MibeVio.";
        public const string VersaoDroidNaoEncontrada = "Não foi possível definir a versão do Gourmet Droid.";
        /// <summary>
        /// Three value rules differ by wording: this one rejects 0 and negatives,
        /// ValorNaoPodeSerZero rejects only 0, and NaoPermiteValorNegativo rejects only negatives.
        /// For -5, this and NaoPermiteValorNegativo fit; for 0, this and ValorNaoPodeSerZero fit.
        /// </summary>
        public const string ValorMaiorQueZero = "Valor deve ser maior que 0 (zero)";
        public const string InsiraUmaDataValida = "Insira uma data válida.";
        public const string DataInicialObrigatoria = "Data inicial é obrigatória.";
        public const string DataFinalObrigatoria = "Data final é obrigatória.";
        /// <summary>
        /// By its wording, equal start and end dates are acceptable; only a start later than the
        /// end is described.
        /// </summary>
        public const string DataInicialMaiorQueFinal = "A data inicial não pode ser maior que a data final.";
        /// <summary>
        /// Worded so that today's date is acceptable and only earlier dates are described as
        /// invalid.
        /// </summary>
        public const string DataMenorQueAtual = "A data não pode ser menor que a data atual.";
        public const string CodigoObrigatorio = "Código é obrigatório.";
        public const string InformeOCampo = "Informe o campo";
        public const string ValorNaoPodeSerZero = "Valor não pode ser zero";
        public const string NaoPermiteValorNegativo = "Este valor não pode ser negativo";
        public const string SenhaIncorreta = "Senha incorreta.";
        public const string QtdeInvalido = "Qtde inválido";
        public const string LinhaObrigatoria = "Linha é obrigatório.";
        public const string AtualizadorAutomaticoNaoEncontrado = "Não foi possível localizar o Atualizador Automático. Entre em contato com o suporte";
        public const string ApenasUmRegistro = "Selecione apenas um registro.";
        public const string SistemaSeraEncerrado = "O sistema será encerrado!";
        /// <summary>
        /// Ends with a colon and no space, so appending a detail directly yields Erro ao
        /// imprimir:detail; the separator has to be added when the full text is built.
        /// </summary>
        public const string ErroAoImprimir = "Erro ao imprimir:";
        /// <summary>
        /// States the range 1 to 9999 inclusive as literal numbers;
        /// CorExceptionConstant.VALIDACAO_CODIGO has the same text, while FilialExceptionConstant
        /// states 1 to 99.
        /// </summary>
        public const string CodigoInvalido = "Código deve ser entre 1 e 9999.";
        public const string TipoObrigatorio = "Tipo é obrigatório.";
        public const string FilialObrigatoria = "Filial é obrigatório.";
        public const string SelecioneUmaImpressora = "Selecione uma impressora!";
        public const string CodigoDuplicado = "Código duplicado.";
        public const string ItensNaoLocalizado = "Não foi localizado itens para exportar";
        public const string TipoNaoInformado = "Tipo não informado";
        public const string DigiteUmNumeroLinhaValido = "Digite um número de linha válido.";
        /// <summary>
        /// By wording, this covers a line number above the line count and MinimoLinhas covers one
        /// below the minimum, so the two split an out-of-range number by side.
        /// </summary>
        public const string SuperiorQtdeLinhas = "Número superior a quantidade de linhas";
        public const string MinimoLinhas = "Número inferior ao mínimo";
        public const string SelecioneUmTipoDataValido = "Selecione um tipo de data válido";
        public const string ArquivoNaoEncontrado = "Não foi possível carregar o arquivo.";
        public const string EnumNaoEncontrado = "Valor de enumerador não encontrado";
        public const string DigiteASenha = "Digite a senha";
        /// <summary>
        /// The 1mb limit is written into the text, so the text stays at 1mb even if any size limit
        /// it describes changes.
        /// </summary>
        public const string TamanhoImgNaoPermitido = "Imagem muito grande. O tamanho máximo permitido é 1mb.";
        public const string ObjetoInvalido = "Objeto inválido.";
        public const string LocalizeArquivoImport = "Localize o arquivo a ser importado.";
        public const string ArquivoNaoExiste = "Arquivo não existe.";
        public const string SelecioneCamposParaImportar = "Selecione os campos que deseja importar.";
        public const string CnpjCpfEmBranco = "CNPJ/CPF não pode ser em branco.";
        public const string CnpjCpfExiste = "CNPJ/CPF já cadastrado.";
        public const string RegistroInvalido = "Registro inválido";
        public const string SemItemCopiado = "Sem item copiado.";
        public const string GraveUmRegistroAntes = "Grave um registro antes.";
        public const string DiaSemanaNaoInformado = "Dia da semana não informado";
        public const string InformeASequencia = "Informe a sequência.";
        public const string InformeUmProduto = "Informe um produto";
        public const string EssaOpcaoNaoEstaDisponivelParaPdv = "Essa opção não está disponível a partir deste módulo.";
        public const string DataInvalida = "Data inválida.";
        public const string HoraInvalida = "Hora inválida.";
        public const string DigiteFuncionario = "Digite o código do funcionário.";
        public const string UsuarioSenhaIncorreto = "Usuário ou senha incorreto.";
        /// <summary>
        /// Worded as greater than 1, which excludes 1 itself, whereas CodigoInvalido's range of 1
        /// to 9999 includes it.
        /// </summary>
        public const string CodigoInvalidoMaiorQue1 = "Código deve ser maior que 1";
        /// <summary>
        /// Format string: \n starts a second line and {0} takes the login time. For example,
        /// string.Format(AcessoInvalido, loginTime) gives the warning line and then Data de login:
        /// followed by that value. Shown without formatting, {0} appears literally.
        /// </summary>
        public const string AcessoInvalido = "Acesso inválido! Entre novamente!!!\nData de login: {0}";
        public const string NenhumUfSelecionado = "Selecione ao menos uma Uf para importação";
        public const string OperacaoObrigatoria = "Operação é obrigatório";
        public const string DescricaoObrigatorio = "Descrição é obrigatório";
        public const string ArquivoInvalido = "Arquivo inválido.";
        public const string InformeSequenciaOuIde = "Informe uma Sequência ou Ide";
        public const string ParametroInvalido = "Parâmetro inválido";
        public const string ErroAoIniciarLoginAutomatico = "Erro na validação dos dados para login automático";
        public const string DataSistemaMenorQueDataUltimoMovimento = "Data do sistema anterior à data do último movimento";
        public const string ConfiguracaoNaoEncontrada = "Configuração não encontrada.";
        public const string CaminhoArquivoCatracaInvalido = "Caminho de leitura de arquivos da catraca inválido!";
        /// <summary>
        /// Names two options by their screen labels in single quotes; both this and the next
        /// message describe pairs of settings that may not be enabled together.
        /// </summary>
        public const string ErroLeituraMesaAndSolicitarSenhaSelecionadoJuntos = "Não é possível selecionar 'Permitir leitura mesa e vendedor pela busca de produto' e 'Solicitar senha do vendedor' ao mesmo tempo.";
        public const string ErroLeituraSequenciaAndMesaSelecionadoJuntos = "Não é possível selecionar solicitar leitura de sequência e de mesa ao mesmo tempo.";
        public const string AnoObrigatorio = "Ano é obrigatório";
        public const string InformeUmValor = "Informe um valor";
        public const string ValorInvalido = "Valor inválido";
        public const string NaoFoiPossivelConectarInternet = "Não foi possível conectar na internet.";
        /// <summary>
        /// Upper bound only, with 9999 as a literal matching the top of CodigoInvalido's range.
        /// </summary>
        public const string CodigoInvalidoMaior9999 = "Código não pode ser maior que 9999.";
        public const string RecebimentoEmTerminalDeLancamento = "Não é possivel efetuar recebimento em terminais de lançamento";
        public const string PreenchaUsuario = "Preencha o usuário";
        public const string PreenchaSenha = "Preencha a senha";
        public const string SelecioneCaminhoArquivo = "Selecione o caminho do arquivo";
        public const string NaoEPossivelApagarRegistroRelacionado = "Não é possível apagar pois possuem registros relacionados à ele.";
        public const string DataObrigatoria = "Data é obrigatória";
        public const string QtdeObrigatoria = "A quantidade é obrigatória";
        /// <summary>
        /// Format string whose {0} is the filter name. For example,
        /// string.Format(GridFilterNaoSuportado, "Between") gives Filtro de grid não suportado:
        /// Between. with the period after the argument.
        /// </summary>
        public const string GridFilterNaoSuportado = "Filtro de grid não suportado: {0}.";
        public const string FornecedorObrigatorio = "É obrigatório informar o fornecedor";
        /// <summary>
        /// Despite the name, the text covers zero as well as negative totals, so a total of 0 fits
        /// it.
        /// </summary>
        public const string QtdeInferiorZero = "Quantidade total não pode ser zero ou negativa";
    }
}
