using System;
using System.Text;
using System.Runtime.InteropServices;
using Entity;
using Util;

namespace BLL.Catraca.TopData
{
    public class EasyInnerDLL
    {
        // Objetivo: Definir o tipo de conexão do EasyInner Tiny para TCP-IP ou Serial
        // Parâmetros de entrada: (byte) Tipo - Se igual a 0 (TCP-IP) ou diferente de 0 (Serial)
        // Valores de retorno: 1 = Tipo definido com sucesso
        //                     2 = Tipo de conexão inválido. TYPE_TCP ou TYPE_SERIAL
        [DllImport("EasyInner.dll")]
        public static extern byte DefinirTipoConexao( byte Tipo );

        // Objetivo: Abrir a porta de comunicação serial
        // Parâmetros de entrada: (int) Porta - Número da porta serial (COM1, COM2, ..., COM16)
        // Valores de retorno: 1 = Porta aberta
        //                     2 = Erro ao abrir a porta de comunicação
        [DllImport("EasyInner.dll")]
        public static extern byte AbrirPortaComunicacao( int Porta );

        // Objetivo: Fechar a porta de comunicação serial
        // Parâmetros de entrada: Nenhum
        // Valores de retorno: Nenhum
        [DllImport("EasyInner.dll")]
        public static extern void FecharPortaComunicacao();

        // Objetivo: Definir o padrão do cartão antes de ler e acusar erro
        // Parâmetros de entrada: (byte) Padrao - Padrão do cartão para verificação na leitura
        //                                        EASY_WIEGAND_20B: cartão 20 bits Wiegand
        //                                        EASY_WIEGAND_26B: cartão 26 bits Wiegand
        //                                        EASY_WIEGAND_32B: cartão 32 bits Wiegand
        //                                        EASY_PROXIMIDADE_125K: proximidade 125 KHz
        //                                        EASY_PROXIMIDADE_125K_HID: proximidade 125 KHz HID
        //                                        EASY_LEITOR_MIFARE_MLC: leitor MIFARE Classic
        // Valores de retorno: 1 - Padrão definido com sucesso
        //                     2 - Tipo de padrão inválido. EASY_WIEGAND_20B ou EASY_WIEGAND_26B ou EASY_WIEGAND_32B ou EASY_PROXIMIDADE_125K ou EASY_PROXIMIDADE_125K_HID ou EASY_LEITOR_MIFARE_MLC
        [DllImport("EasyInner.dll")]
        public static extern byte DefinirPadraoCartao( byte Padrao );

        // Objetivo: Acionar o relé1 do EasyInner Tiny indicado
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny
        // Valores de retorno: 1 = Acionado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta
        [DllImport("EasyInner.dll")]
        public static extern byte AcionarRele1( int Inner );

        // Objetivo: Acionar o relé2 do EasyInner Tiny indicado 
        // Parâmetros de entrada: (int) Inner - Endereço do easyInner Tiny ( 0 - 98 )
        //                                      Se for EASY_TODOS (6000) o comando será enviado a todos os EasyInner Tiny.
        // Valores de retorno: 1 = Acionado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta        
        [DllImport("EasyInner.dll")]
        public static extern byte AcionarRele2( int Inner );

        // Objetivo: Acionar o bipe do EasyInner Tiny indicado com tempo curto
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta  
        [DllImport("EasyInner.dll")]
        public static extern byte AcionarBipCurto( int Inner );

        // Objetivo: Acionar o bipe do EasyInner Tiny indicado com tempo longo
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny. Se for EASY_TODOS o comando será enviado a todos os EasyInner Tiny.
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta  
        [DllImport("EasyInner.dll")]
        public static extern byte AcionarBipLongo( int Inner );       

        // Objetivo: Verificar se o endereço do EasyInner desejado existe na rede
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny. Se for EASY_TODOS retorna se algum EasyInner foi encontrado na rede.
        // Valores de retorno: 1 = Encontrado
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        [DllImport("EasyInner.dll")]
        public static extern byte PingOnLine( int Inner );

        // Objetivo: Ativar o led vermelho, indicando acesso negado
        // Parâmetros de entrada: (int) Inner - Endereço do easyInner Tiny ( 0 - 98 ). 
        //                                      Se for EASY_TODOS (6000) o comando será enviado a todos os easyInner Tiny.
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta  
        [DllImport("EasyInner.dll")]
        public static extern byte LigarLedVermelho( int Inner );

        // Objetivo: Desativar o led vermelho, indicando liberado
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny ( 0 - 98 )
        //                                      Se for EASY_TODOS (6000) o comando será enviado a todos os easyInner Tiny.
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta  
        [DllImport("EasyInner.dll")]
        public static extern byte DesligarLedVermelho( int Inner );

        //////////////////////////////////////////////////////////////////////////////
        ///                     FUNÇÕES DE CONTROLE DE CATRACAS                    ///
        //////////////////////////////////////////////////////////////////////////////

        //Objetivo: Liberar a catraca para o sentido de entrada
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny ( 0 - 98 )
        //                                      Se for EASY_TODOS o comando será enviado a todos os EasyInner Tiny.
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta

        [DllImport("EasyInner.dll")]
        public static extern byte LiberarCatracaEntrada( int Inner );

        //Objetivo: Liberar a catraca para o sentido de saída
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny ( 0 - 98 )
        //                                      Se for EASY_TODOS o comando será enviado a todos os EasyInner Tiny.
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta

        [DllImport("EasyInner.dll")]
        public static extern byte LiberarCatracaSaida( int Inner );

        //Objetivo: Liberar a catraca para o sentido de entrada invetido
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny ( 0 - 98 )
        //                                      Se for EASY_TODOS o comando será enviado a todos os EasyInner Tiny.
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta        

        [DllImport("EasyInner.dll")]
        public static extern byte LiberarCatracaEntradaInvertida( int Inner );

        //Objetivo: Liberar a catraca para o sentido de saída invertida
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny ( 0 - 98 )
        //                                      Se for EASY_TODOS o comando será enviado a todos os EasyInner Tiny.
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta  

        [DllImport("EasyInner.dll")]
        public static extern byte LiberarCatracaSaidaInvertida( int Inner );

        //Objetivo: Liberar a catraca para ambos os sentidos ( Saida ou Entrada )
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny ( 0 - 98 )
        //                                      Se for EASY_TODOS o comando será enviado a todos os EasyInner Tiny.
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta  

        [DllImport("EasyInner.dll")]
        public static extern byte LiberarCatracaDoisSentidos( int Inner );

        //////////////////////////////////////////////////////////////////////////////
        ///               FUNÇÕES DE CONFIGURAÇÃO DO EASYINNER                     ///
        //////////////////////////////////////////////////////////////////////////////

        //Objetivo: Configurar o(s) EasyInner Tiny conectados no modo OffLine, ou seja, ler dados apenas da memória e não do host.
        // Parâmetros de entrada:
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta       

        [DllImport("EasyInner.dll")]
        public static extern byte ConfigurarInnerOffLine();

        //Objetivo: Configurar o(s) EasyInner Tiny no modo OnLine, ou seja, ler dados apenas do host e não do host.
        // Parâmetros de entrada:
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta       

        [DllImport("EasyInner.dll")]
        public static extern byte ConfigurarInnerOnLine();

        //Objetivo: Habilita/desabilita o teclado associado ao EasyInner Tiny
        // Parâmetros de entrada: (byte) Habilita - EASY_FALSO -> Desabilita
        //                                          EASY_VERDADEIRO -> Habilita
        //                        (byte) Ecoar -  EASY_FALSO -> Não ecoa no display  
        //                                        EASY_VERDADEIRO -> Ecoar no display
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta 
        //                     6 = Habilita inválido. Escolha: EASY_VERDADEIRO ou EASY_FALSO
        //                     7 = Ecoar inválido. Escolha: EASY_VERDADEIRO ou EASY_FALSO
     
        [DllImport("EasyInner.dll")]
        public static extern byte HabilitarTeclado( byte Habilita, byte Ecoar );

        //Objetivo: Configurar o acionamento1 do EasyInner Tiny
        // Parâmetros de entrada: (byte) Funcao - EASY_E1_PERMANENTE - Relé 1 permanente em 12 volts
        //                                        EASY_E1_PULSADO - Relé 1 pulsado em 12 volts
        //                                        EASY_E1_DESATIVADO - Relé 1 desativado
        //                        (byte) Tempo - 1, se função for permanente ou pulsada
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta 
        //                     6 = Função inválida. Escolha uma constante da função da saída EASY_S1_PULSADO, EASY_S1_PERMANENTE ou EASY_S1_DESATIVADO
        //                     7 = Tempo não pode ser menor que 1

        [DllImport("EasyInner.dll")]
        public static extern byte ConfigurarAcionamento1( byte Funcao, byte Tempo );

        //Objetivo: Configurar o acionamento2 do EasyInner Tiny
        // Parâmetros de entrada: (byte) Funcao - EASY_E2_PERMANENTE - Relé 2 permanente em 12 volts
        //                                        EASY_E2_PULSADO - Relé 2 pulsado em 12 volts
        //                                        EASY_E2_DESATIVADO - Relé 2 desativado
        //                        (byte) Tempo - 1, se função for permanente ou pulsada
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta 
        //                     6 = Função inválida. Escolha uma constante da função da saída EASY_S2_PULSADO, EASY_S2_PULSADO_HIGH, EASY_S2_PERMANENTE ou EASY_S2_PERMANENTE_HIGH
        //                     7 = Tempo não pode ser menor que 1

        [DllImport("EasyInner.dll")]
        public static extern byte ConfigurarAcionamento2( byte Funcao, byte Tempo );

        //Objetivo: Configurar o tipo do leitor, proximidade ou Mifare
        // Parâmetros de entrada: (byte) Tipo - EASY_LEITOR_T5577 (leitor de proximidade)
        //                                      EASY_LEITOR_MIFARE (leitor Mifare)
        //                                      EASY_LEITOR_HID (leitor HID)
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta 
        //                     6 = Tipo inválido. Escolha: EASY_LEITOR_PROXIMIDADE ou EASY_LEITOR_MIFARE ou EASY_LEITOR_HID

        [DllImport("EasyInner.dll")]
        public static extern byte ConfigurarTipoLeitor( byte Tipo );

        //Objetivo: Configurar controladora de proximidade em leitor 1
        // Parâmetros de entrada: (byte) Operação - EASY_LEITOR_OFF - Desabilitado
        //                                          EASY_LEITOR_ON - Habilitado (stand alone)
        //                                          EASY_LEITOR_SAIDA - Utilizado como saida
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta 
        //                     6 = Tipo de operação do leitor inválido. Escolha: EASY_LEITOR_OFF ou _ON ou __SAIDA

        [DllImport("EasyInner.dll")]
        public static extern byte ConfigurarLeitor1( byte Operacao );

        //Objetivo: Configurar controladora de proximidade em leitor 2
        // Parâmetros de entrada: (byte) Operação - EASY_LEITOR_OFF - Desabilitado
        //                                          EASY_LEITOR_ON - Habilitado (stand alone)
        //                                          EASY_LEITOR_SAIDA - Utilizado como saida
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta 
        //                     6 = Tipo de operação do leitor inválido. Escolha: EASY_LEITOR_OFF ou _ON ou __SAIDA

        [DllImport("EasyInner.dll")]
        public static extern byte ConfigurarLeitor2( byte Operacao );

        //Objetivo: Definir o tipo de lista de acesso do EasyInner Tiny
        // Parâmetros de entrada: (byte) Tipo - EASY_LIVRE_ACESSO (não efetua consistencia)
        //                                          EASY_LISTA_BRANCA (consistencia por cartao)
        //                                          EASY_LISTA_PRETA (consistencia de cartões repetidos)
        //                                          EASY_LISTA_TODOS_NEGADOS (acesso negado para qualquer tipo de cartao)
        // Valores de retorno: 1 = Tipo definido com sucesso
        //                     2 = Tipo da lista inválida. EASY_LIVRE_ACESSO ou EASY_LISTA_BRANCA ou EASY_LISTA_PRETA ou EASY_LISTA_TODOS_NEGADOS
        [DllImport("EasyInner.dll")]
        public static extern byte DefinirTipoListaAcesso( byte Tipo );

        //Objetivo: Definir a quantidade de digitos dos cartões de proximidade
        // Parâmetros de entrada: (byte) Quantidade - Se igual a 10 ou 12 ou 14 ou 16
        // Valores de retorno: 1 = Quantidade definida com sucesso
        //                     2 = Quantidade inválida. EASY_10_DIGITOS ou EASY_12_DIGITOS ou 14 ou 16
        [DllImport("EasyInner.dll")]
        public static extern byte DefinirQuantidadeDigitosCartao( byte Quantidade );

        //Objetivo: Definir se o acesso negado será registrado ou não
        // Parâmetros de entrada: (byte) TipoRegistro - Se igual EASY_REG_LOG (registrar os acessos negados) ou EASY_NAO_REG_LOG (não registrar os acessos negados)
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = TipoRegistro inválido. Escolha: EASY_REG_LOG ou EASY_NAO_REG_LOG
        [DllImport("EasyInner.dll")]
        public static extern byte RegistrarAcessoNegado( byte TipoRegistro );

        //Objetivo: Definir o tipo da função default dos leitores de proximidade
        // Parâmetros de entrada: (byte) Funcao - EASY_ACIONA_RELE1 ou EASY_ACIONA_RELE2 ou EASY_ACIONA_RELE1E2
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Função inválida. Escolha: EASY_ACIONA_RELE1 ou EASY_ACIONA_RELE2 ou EASY_ACIONA_RELE1E2
        [DllImport("EasyInner.dll")]
        public static extern byte DefinirFuncaoDefaultLeitoresProximidade( byte Funcao );

        //Objetivo: Definir se o EasyInner Tiny solicitará data e hora dos dados OnLine após efetuar algum acesso
        // Parâmetros de entrada: (byte) Recebe - EASY_RECEBE_DATA_HORA ou EASY_NAO_RECEBE_DATA_HORA
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Opção para receber data e hora inválida. Escolha: EASY_RECEBE_DATA_HORA ou EASY_NAO_RECEBE_DATA_HORA
        [DllImport("EasyInner.dll")]
        public static extern byte ReceberDataHoraDadosOnLine( byte Recebe );      

        //Objetivo: Habilitar a leitura de cartões pelo segundo leitor Wiegand conectado aos pinos 8, 9, 10 e 11
        // Parâmetros de entrada: (byte) Habilita - Desabilita a leitura no segundo leitor Wiegand EASY_INCOMPLETO_WIEGAND_DESABILITADO
        //                                          Habilita a leitura do cartão nos dois leitores Wiegand EASY_INCOMPLETO_WIEGAND_COMPLETO
        //                                          Leitura de cartão pelo primeiro leitor Wiegand (padrão) EASY_INCOMPLETO_WIEGAND

        //                                          OBS: Se algum problema ocorrer devido ao leitor Wiegand, será possível 
        //                                               verificar através do parâmetro (byte) Origem da função (EasyInnerGetDataLast)
        //                                               a origem do mesmo.

        //                                          Se for utilizado o parâmetro EASY_INCOMPLETO_WIEGAND_COMPLETO o primeiro leitor Wiegand 
        //                                          deverá ser reiniciado caso ocorra algum erro de leitura ou caso o leitor seja removido 
        //                                          da rede. Se for utilizado o EASY_INCOMPLETO_WIEGAND ocorrerá o mesmo quando o primeiro 
        //                                          leitor for removido da rede.

        //                     (byte) ExibirMensagem - EASY_COM_MENSAGEM - EasyInner exibirá mensagem solicitando a aproximação do cartão no segundo leitor Wiegand
        //                                             EASY_SEM_MENSAGEM - EasyInner quando em leitura de cartão no segundo leitor Wiegand não
        //                                             exibirá mensagem, cabe ao desenvolvedor fazê-lo.

        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Parâmetro Habilita inválido. Escolha: EASY_INCOMPLETO_WIEGAND ou EASY_INCOMPLETO_WIEGAND_DESABILITADO ou EASY_INCOMPLETO_WIEGAND_COMPLETO
        //                     3 = Parâmetro ExibirMensagem inválido. Escolha: EASY_COM_MENSAGEM ou EASY_SEM_MENSAGEM 

        //     ATENÇÃO: Em versões anteriores desta DLL, a função ConfigurarWiegandDoisLeitores possuía dois parâmetros, Habilitar e ExibirMensagem, os quais eram BOOLEANOS.
        //     Na nova implementação, foram setados como unsigned char. 
        //     É necessário que os valores true voltem a ser EASY_INCOMPLETO_WIEGAND_COMPLETO e false EASY_INCOMPLETO_WIEGAND_DESABILITADO 
        // 
        [DllImport("EasyInner.dll")]
        public static extern byte ConfigurarWiegandDoisLeitores( byte Habilita, byte ExibirMensagem );

        //Objetivo: Definir o tipo de função default do sensor de biometria
        // Parâmetros de entrada: (byte) Funcao - EASY_ACIONA_RELE1 ou EASY_ACIONA_RELE2
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Função inválida. Escolha: EASY_ACIONA_RELE1 ou EASY_ACIONA_RELE2
        [DllImport("EasyInner.dll")]
        public static extern byte DefinirFuncaoDefaultSensorBiometria( byte Funcao );

        //Objetivo: Envia as configurações da classe para o EasyInner Tiny
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny. Se for EASY_TODOS o comando será enviado a todos os EasyInner Tiny.
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta 
        [DllImport("EasyInner.dll")]
        public static extern byte EnviarConfiguracoes( int Inner );      

        //Objetivo: Envia a data e hora para o EasyInner
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny. Se for EASY_TODOS o comando será enviado a todos os EasyInner Tiny.
        //                        (byte) Dia - Dia
        //                        (byte) Mês - Mês (base 0; janeiro = 0)
        //                        (byte) Ano - Ano com 1 dígito
        //                        (byte) Hora - Formato 24h
        //                        (byte) Minuto
        //                        (byte) Segundo
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta 
        [DllImport("EasyInner.dll")]
        public static extern byte EnviarRelogio( int Inner,
                                                 byte Dia, 
                                                 byte Mes, 
                                                 byte Ano, 
                                                 byte Hora, 
                                                 byte Minuto, 
                                                 byte Segundo );

        //Objetivo: Recupera data e hora do EasyInner
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny. Se for EASY_TODOS o comando será enviado a todos os EasyInner Tiny.
        // Parâmetros de saída: (byte*) Dia - Dia
        //                      (byte*) Mês - Mês (base 0; janeiro = 0)
        //                      (byte*) Ano - Ano com 2 dígito
        //                      (byte*) Hora - Formato 24h
        //                      (byte*) Minuto
        //                      (byte*) Segundo
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta 
        [DllImport("EasyInner.dll")]
        public static extern byte ReceberRelogio( int Inner,
                                                  ref byte Dia, 
                                                  ref byte Mes, 
                                                  ref byte Ano, 
                                                  ref byte Hora, 
                                                  ref byte Minuto, 
                                                  ref byte Segundo );                                                   

        //Objetivo: Envia uma mensagem para o display do EasyInner Tiny
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny. Se for EASY_TODOS o comando será enviado a todos os EasyInner Tiny.
        //                        (byte) ExibirData - EASY_FALSO - Não exibe data
        //                                            EASY_VERDADEIRO - Exibe data
        //                        (char*) Mensagem - Apontador para o buffer onde será armazenada a mensagem (64 caracteres)
        //                                           OBS: Pode utilizar anda o #'n' para pular uma nova linha          

        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta
        [DllImport("EasyInner.dll")]
        public static extern byte EnviarMensagemPadraoOnLine( int Inner,
                                                              byte ExibirData,
                                                              string Mensagem );

        //Objetivo: Define a mensagem que será exibida quando try de entrada no EasyInner Tiny
        // Parâmetros de entrada: (byte) ExibirData - EASY_FALSO - Não exibe data
        //                                            EASY_VERDADEIRO - Exibe data
        //                        (char*) Mensagem - Apontador para o buffer onde está armazenada a mensagem (64 caracteres)
        //                                           OBS: Pode utilizar anda o #'n' para pular uma nova linha          
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Mensagem muito longa. Devem ser usados até 64 caracteres
        [DllImport("EasyInner.dll")]
        public static extern byte DefinirMensagemEntradaOffLine( byte ExibirData,
                                                                 string Mensagem );

        //Objetivo: Define a mensagem que será exibida quando try de saída no EasyInner Tiny
        // Parâmetros de entrada: (byte) ExibirData - EASY_FALSO - Não exibe data
        //                                            EASY_VERDADEIRO - Exibe data
        //                        (char*) Mensagem - Apontador para o buffer onde está armazenada a mensagem (64 caracteres)
        //                                           OBS: Pode utilizar anda o #'n' para pular uma nova linha          
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Mensagem muito longa. Devem ser usados até 64 caracteres
        [DllImport("EasyInner.dll")]
        public static extern byte DefinirMensagemSaidaOffLine( byte ExibirData,
                                                               string Mensagem );

        //Objetivo: Define a mensagem que será exibida quando qualquer tipo de leitura ocorrer (Tecla digitada, cartão, etc)
        // Parâmetros de entrada: (byte) ExibirData - EASY_FALSO - Não exibe data
        //                                            EASY_VERDADEIRO - Exibe data
        //                        (char*) Mensagem - Apontador para o buffer onde está armazenada a mensagem (64 caracteres)
        //                                           OBS: Pode utilizar anda o #'n' para pular uma nova linha          
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Mensagem muito longa. Devem ser usados até 64 caracteres
        [DllImport("EasyInner.dll")]
        public static extern byte DefinirMensagemPadraoOffLine( byte ExibirData,
                                                                string Mensagem );
        
        //Objetivo: Envia as mensagens configuradas em modo OffLine para leitura automática
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny. Se for EASY_TODOS o comando será enviado a todos os EasyInner Tiny.
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta 
        [DllImport("EasyInner.dll")]
        public static extern byte EnviarMensagensOffLine( int Inner );

        //Objetivo: Envia as formas de funcionamento onde será possível realizar leitura dos dados na base do sistema 
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny. Se for EASY_TODOS o comando será enviado a todos os EasyInner Tiny.
        //                        (byte) QtdeDigitosTeclado - EASY_LIVRE - Sistema aguarda pressionar * ou # para enviar senha
        //                                                    EASY_COM_ASTERISCO - Quando senha tiver esta quantidade + 1 asterisco será enviada
        //                         (byte) EcoTeclado - EASY_FALSO - Não usa eco das teclas pressionadas
        //                                             EASY_VERDADEIRO - Usa eco das teclas pressionadas, ao pressionar alguma tecla dos dados será exibido
        //                        (byte) FormaEntrada - EASY_STAND_ALONE_SINCRONO - Dados serão lidos em sequencia na base
        //                                              EASY_TIPO_ASINCRONO - A primeira senha encontrada será usada                                       
        //                                              EASY_TIPO_CARTAO_SINCRONO - Dados serão lidos em sequencia na base
        //                                              EASY_TIPO_CARTAO_ASINCRONO - A primeira senha encontrada será usada
        //                         (byte) TempoTeclado - Se 60: 60 segundos (1 min), ..., se 255: 255 segundos (4 min e 15 seg)
        //                         (byte) PosicaoCursorTeclado - EASY_INICIO - Cursor inicia na posição inicial
        //                                                       EASY_FIM - Cursor inicia no fim da digitação da senha
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta 
        //                     6 = Opção inválida para QtdeDigitosTeclado. Escolha: EASY_LIVRE ou EASY_COM_ASTERISCO
        //                     7 = Opção inválida para EcoTeclado. Escolha: EASY_FALSO ou EASY_VERDADEIRO
        //                     8 = Opção inválida para FormaEntrada. 
        //                         Escolha: EASY_STAND_ALONE_SINCRONO ou EASY_TIPO_ASINCRONO ou EASY_TIPO_CARTAO_SINCRONO ou EASY_TIPO_CARTAO_ASINCRONO
        //                     9 = Opção inválida para PosicaoCursorTeclado. Escolha: EASY_INICIO ou EASY_FIM
        //                     10 = Opção inválida para TempoTeclado. Escolha valor entre 10 e 255
        [DllImport("EasyInner.dll")]
        public static extern byte EnviarFormasEntradasOnLine( int Inner,
                                                              byte QtdeDigitosTeclado,
                                                              byte EcoTeclado,
                                                              byte FormaEntrada,
                                                              byte TempoTeclado,
                                                              byte PosicaoCursorTeclado );

        //Objetivo: Recupera os dados online do EasyInner Tiny e libera a catraca para o sentido especificado automaticamente
        //OBS: Esta função deverá ser chamada a partir do evento EASY_EVENT_OnLineAltomatico no Form.
        // Essa função deverá ser chamada apenas uma vez, após o evento EASY_EVENT_OnLineAltomatico
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny. Se for EASY_TODOS deverá ser usado o Inner que chamou o EasyInnerLidoOnLine.
        // Parâmetros de saída: (byte*) Origem - EASY_TECLADO - Origem dos dados é o teclado
        //                                      EASY_CARTAO_POR_TECLADO - Origem dos dados é o cartão lido no teclado
        //                                      EASY_PORTA_ENT_LEITOR - Origem é o leitor
        //                                      EASY_MODO_INTERFACE_WIEGAND - Origem é o leitor Wiegand
        //                      (byte*) Complemento - Se Origem == EASY_CARTAO_POR_TECLADO Bit[0] = EASY_FALSO - Com data e hora
        //                                            EASY_VERDADEIRO - Sem data e hora
        //                                            Se Seta[0] ativa Bit[1] == EASY_VERDADEIRO - Enter pressionado, senão Bit[1] == EASY_FALSO - Enter não pressionado
        //                      (char*) Cartao - Apontador para o buffer onde serão armazenados os dados
        //                                       Se Origem == EASY_CARTAO_POR_TECLADO, os dados vão ter a seguinte configuração
        //                                       Byte[0] = 48 + código de controle + data + hora + End Inner
        //                                       Byte[1] = 48 + quantidade de caracteres digitados no teclado
        //                                       Byte[2] = 48 + dezenas da quantidade de caracteres digitados no teclado
        //                                       Byte[3:5] = 48 + valor em Hex das teclas digitadas
        //                                       Byte[6...] = 48 + teclas digitadas
        //                      (byte*)Dia - Dia
        //                      (byte*) Mês - Mês (base 0; janeiro = 0)
        //                      (byte*) Ano - Ano com 1 dígito
        //                      (byte*) Hora - Formato 24h
        //                      (byte*) Minuto
        //                      (byte*) Segundo
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta 
        [DllImport("EasyInner.dll")]
        public static extern byte ReceberDadosOnLine( int Inner,
                                                      ref byte Origem,
                                                      ref byte Complemento,
                                                      StringBuilder Cartao,
                                                      ref byte Dia,
                                                      ref byte Mes,
                                                      ref byte Ano,
                                                      ref byte Hora,
                                                      ref byte Minuto,
                                                      ref byte Segundo );

        //Objetivo: Habilita ou desabilita que o EasyInner Tiny se altere para OffLine automaticamente caso perca a conexão com o PC
        // Parâmetros de entrada: (byte) Habilita - EASY_VERDADEIRO - Inner se altera automaticamente
        //                                          EASY_FALSO - Inner não se altera automaticamente
        //                        (byte) Tempo - Caso esteja EASY_VERDADEIRO, após quantos segundos deve mudar para OffLine
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Opção inválida para habilitar ou desabilitar mudança automática. Escolha: EASY_VERDADEIRO ou EASY_FALSO
        //                     3 = Tempo de mudança deve ser maior que 1 segundo
        [DllImport("EasyInner.dll")]
        public static extern byte HabilitarMudancaOnLineOffLine( byte Habilita,
                                                                 byte Tempo );

        //Objetivo: Define quais entradas do EasyInner Tiny poderão ser usadas para entrar em modo OffLine automaticamente
        // Parâmetros de entrada: (byte) Teclado - EASY_VERDADEIRO - Teclado pode mudar automaticamente
        //                                         EASY_FALSO - Teclado não pode mudar automaticamente
        //                        (byte) Leitor1 - EASY_VERDADEIRO - Leitor1 pode mudar automaticamente
        //                                         EASY_FALSO - Leitor1 não pode mudar automaticamente
        //                        (byte) Leitor2 - EASY_VERDADEIRO - Leitor2 pode mudar automaticamente
        //                                         EASY_FALSO - Leitor2 não pode mudar automaticamente
        //                        (byte) Catraca - EASY_VERDADEIRO - Catraca pode mudar automaticamente
        //                                         EASY_FALSO - Catraca não pode mudar automaticamente
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Teclado inválido. Utilize EASY_VERDADEIRO ou EASY_FALSO
        //                     3 = Leitor1 inválido. Utilize EASY_VERDADEIRO ou EASY_FALSO
        //                     4 = Leitor2 inválido. Utilize EASY_VERDADEIRO ou EASY_FALSO
        //                     5 = Catraca inválida. Utilize EASY_VERDADEIRO ou EASY_FALSO
        [DllImport("EasyInner.dll")]
        public static extern byte DefinirEntradasMudancaOffLine( byte Teclado,
                                                                 byte Leitor1,
                                                                 byte Leitor2,
                                                                 byte Catraca );

        //Objetivo: Definir a mensagem que será exibida ao ocorrer mudança OffLine automática
        // Parâmetros de entrada: (byte) ExibirData - EASY_FALSO - Não exibe data
        //                                            EASY_VERDADEIRO - Exibe data
        //                        (char*) Mensagem - Apontador para o buffer onde está armazenada a mensagem (64 caracteres)
        //                                           OBS: Pode utilizar anda o #'n' para pular uma nova linha          
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Mensagem muito longa. Devem ser usados até 64 caracteres
        [DllImport("EasyInner.dll")]
        public static extern byte DefinirMensagemPadraoMudancaOffLine( byte ExibirData,
                                                                       string Mensagem );

        //Objetivo: Definir a mensagem que será exibida ao ocorrer mudança OnLine automática
        // Parâmetros de entrada: (byte) ExibirData - EASY_FALSO - Não exibe data
        //                                            EASY_VERDADEIRO - Exibe data
        //                        (char*) Mensagem - Apontador para o buffer onde está armazenada a mensagem (64 caracteres)
        //                                           OBS: Pode utilizar anda o #'n' para pular uma nova linha          
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Mensagem muito longa. Devem ser usados até 64 caracteres
        [DllImport("EasyInner.dll")]
        public static extern byte DefinirMensagemPadraoMudancaOnLine( byte ExibirData,
                                                                      string Mensagem );

        //Objetivo: Define quais entradas do EasyInner Tiny poderão efetuar leitura automática
        // Parâmetros de entrada: (byte) Entrada - EASY_TECLADO - Teclado pode efetuar mudança para Leitura Automática
        //                                         EASY_LEITOR_1 - Leitor1 pode efetuar mudança para Leitura Automática
        //                                         EASY_LEITOR_2 - Leitor2 pode efetuar mudança para Leitura Automática
        //                                         EASY_CATRACA - Catraca pode efetuar mudança para Leitura Automática
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Entrada inválida, escolha: EASY_TECLADO ou EASY_LEITOR_1 ou EASY_LEITOR_2 ou EASY_CATRACA 
        [DllImport("EasyInner.dll")]
        public static extern byte DefinirEntradasMudancaOnLine( byte Entrada );

        //Objetivo: Configurar a quantidade de digitos, eco do display, tempo para limpar, posição do cursor no teclado
        // Parâmetros de entrada: (byte) Digitos - quantidade de digitos da senha
        //                        (byte) EcoDisplay - se True Usa eco no display durante digitação
        //                        (byte) Tempo - 10 a 255 o tempo
        //                        (byte) PosicaoCursor - EASY_INICIO - Usa o cursor no inicio das teclas
        //                                               EASY_FIM - Usa o cursor no final das teclas digitadas
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Digitos deve ser entre 4 e 10
        //                     3 = Eco do display inválido. Utilize EASY_VERDADEIRO ou EASY_FALSO
        //                     4 = Tempo deve ser entre 10 e 255
        //                     5 = Posição do cursor deve ser EASY_INICIO ou EASY_FIM
        [DllImport("EasyInner.dll")]
        public static extern byte DefinirConfiguracaoTecladoOnLine( byte Digitos,
                                                                    byte EcoDisplay,
                                                                    byte Tempo,
                                                                    byte PosicaoCursor );

        //Objetivo: Envia configurações de mudança automática para OnLine/OffLine para o EasyInner Tiny
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny. Se for EASY_TODOS o comando será enviado a todos os EasyInner Tiny.
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta 
        [DllImport("EasyInner.dll")]
        public static extern byte EnviarConfiguracoesMudancaAutomaticaOnLineOffLine( int Inner );

        //Objetivo: Recupera a versão do firmware do easyInner e algumas configurações
        // Parâmetros de entrada: (int) Inner - Endereço do EasyInner Tiny. Se for EASY_TODOS o comando será enviado a todos os EasyInner Tiny.
        // Parâmetros de saída: (byte*) Linha - Linha do firmware (deve ser igual a 6)
        //                      (short*) Variacao - Variação do firmware (deve ser igual a 500)
        //                      (byte*) VersaoAlta - Versão alta do firmware
        //                      (byte*) VersaoBaixa - Versão baixa do firmware
        //                      (byte*) VersaoSufixo - Letra sufixo da versão do firmware
        //                      (byte*) InnerAcessoBiometria - EASY_SIM - É inner de controle de acesso biométrico
        //                                                     EASY_NAO - Não é inner de controle de acesso biométrico
        //                      (byte*) TipoModuloBiometria - EASY_LEITOR_ESP_TEMPLATE - Leitor ESP com templates do DigitalPersona
        //                                                    EASY_LEITOR_ESP_STRING - Leitor ESP com templates do Top Biometria
        // Valores de retorno: 1 = Enviado com sucesso
        //                     2 = Endereço inválido. Deve ser EASY_TODOS ou 0 a 98
        //                     3 = EasyInner Tiny não encontrado
        //                     4 = Erro ao enviar o comando
        //                     5 = Erro ao receber a resposta 
        [DllImport("EasyInner.dll")]
        public static extern byte ReceberVersaoFirmware6xx( int Inner,
                                                            ref byte Linha,
                                                            ref Int16 Variacao,
                                                            ref byte VersaoAlta,
                                                            ref byte VersaoBaixa,
                                                            ref byte VersaoSufixo,
                                                            ref byte InnerAcessoBio,
                                                            ref byte TipoModBio );
    }

}
