/*
 * Drives turnstiles through connection, configuration, card polling and turn release using
 * EasyInnerDLL, running one step per call. A caller first runs definiConexao to pick the
 * connection type, reopen the port and store the shared error log. It then calls
 * selecionaEstadoAtual repeatedly for each CatracaTopData, which dispatches on EstadoAtual to a
 * handler; the handler issues library calls and, on success, moves EstadoAtual to the next state.
 * Failed calls count attempts per turnstile and, past the limit, send it to Reconectar with a line
 * in the shared error log. Most handlers reset the state when an exception occurs and then rethrow
 * it.
 */
using System;
using System.Linq;
using System.Text;

using Entity;
using Entity.Configs;
using Entity.Catraca;
using Entity.Enumerators.CatracaEnumerators.TopData;

using Util.Extensions;

namespace BLL.Catraca.TopData
{
    /// <summary>
    /// Only the two static fields live here; every method is static and all per-turnstile progress
    /// is kept on the CatracaTopData passed in (EstadoAtual, Tentativas, timestamps,
    /// BilheteOnline), so one set of methods serves any number of turnstiles.
    /// </summary>
    public class CatracaTopDataBLL
    {
        public static CatracaConfig catracaConfig = null;
        /// <summary>
        /// Shared error log for every turnstile. It is the caller's StringBuilder, assigned in
        /// definiConexao, and verificaQtdeTentativasRealizadas appends to it, so definiConexao must
        /// have run before any handler can use up its attempts.
        /// </summary>
        public static StringBuilder erros = null;

        #region Estados da catraca

        /// <summary>
        /// Returns the EasyInnerDLL result code of opening the port, which callers can test with
        /// dllExecutadaComSucesso; library exceptions pass through unchanged.
        /// </summary>
        public static byte definiConexao(CatracaTopData catraca, CatracaConfig config, ref StringBuilder strBuilderErros)
        {
            try
            {
                // These are static, so a later call made for another turnstile replaces the config
                // and error builder for all of them.
                catracaConfig = config;
                erros = strBuilderErros;
                // The connection type is set, then the port is closed and opened again, so calling
                // this a second time applies the type to a freshly opened port.
                EasyInnerDLL.DefinirTipoConexao(catraca.TipoConexao.toByte());
                EasyInnerDLL.FecharPortaComunicacao();
                return EasyInnerDLL.AbrirPortaComunicacao(catraca.Porta);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Runs exactly one step for the turnstile's current state and returns; the caller has to
        /// call again to advance. Handlers change EstadoAtual instead of calling each other, so the
        /// next call picks up the new state. A state not listed in the switch does nothing.
        /// </summary>
        public static void selecionaEstadoAtual(CatracaTopData catracaAtual)
        {
            try
            {
                switch (catracaAtual.EstadoAtual)
                {
                    // Startup chain on success: Conectar, ReceberFirmware,
                    // EnviarConfiguracaoOffline, EnviarMsgOfflineCatraca, EnviarDataHora,
                    // EnviarConfigMudOnlineOffline, EnviarConfiguracaoOnline, EnviarMsgPadrao,
                    // ConfigurarEntradasOnline, then Polling.
                    case EstadoCatracaTopDataEnumerator.Conectar:
                        conectaCatraca(catracaAtual);
                        break;

                    case EstadoCatracaTopDataEnumerator.Reconectar:
                        reconectaCatraca(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.ReceberFirmware:
                        recebeFirmware(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.EnviarConfiguracaoOffline:
                        enviaConfiguracaoOffline(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.EnviarMsgOfflineCatraca:
                        enviaMensagemOffline(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.EnviarDataHora:
                        enviaDataHora(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.EnviarConfigMudOnlineOffline:
                        enviaConfiguracaoMudancaAutomatica(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.EnviarConfiguracaoOnline:
                        enviaConfiguracaoOnline(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.EnviarMsgPadrao:
                        enviaMensagemPadrao(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.ConfigurarEntradasOnline:
                        configuraEntradasOnline(catracaAtual);
                        break;
                    // No method here sets PingOnline; on success it restores whatever state is
                    // held in EstadoSolicitacaoPingOnLine.
                    case EstadoCatracaTopDataEnumerator.PingOnline:
                        enviaPingOnline(catracaAtual);
                        break;
                    // Access cycle: Polling reads a card, ValidarAcesso decides, then
                    // LiberarCatraca and MonitoraGiroCatraca, or EnviarMsgAcessoNegado and
                    // AguardaTempoMensagem, or the urn branch; each path ends back at
                    // EnviarMsgPadrao.
                    case EstadoCatracaTopDataEnumerator.Polling:
                        polling(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.ValidarAcesso:
                        validaAcesso(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.LiberarCatraca:
                        liberaGiroCatraca(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.MonitoraGiroCatraca:
                        monitoraGiroCatraca(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.EnviarMsgAcessoNegado:
                        enviaMensagemAcessoNegado(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.AguardaTempoMensagem:
                        aguardaTempoMensagem(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.EnviarMsgUrna:
                        enviaMensagemUrna(catracaAtual);
                        break;
                    case EstadoCatracaTopDataEnumerator.MonitoraUrna:
                        monitoraUrna(catracaAtual);
                        break;
                }
            }
            catch { throw; }
        }
        #region NaoConectado
        /// <summary>
        /// Retry state reached after too many failures. It probes the clock like conectaCatraca,
        /// but acts on the result at most once every 10 seconds, measured from
        /// TempoInicialPingOnLine.
        /// </summary>
        private static void reconectaCatraca(CatracaTopData catraca)
        {
            try
            {
                var codigoRetorno = hasConexaoCatraca(catraca.Numero);
                // Example: if the last attempt was stamped at t=0 s, a call at t=7 s returns here
                // without changing state, while a call at t=10 s restamps and evaluates the probe.
                if ((DateTime.Now - catraca.TempoInicialPingOnLine).TotalSeconds < 10)
                    return;
                    catraca.TempoInicialPingOnLine = DateTime.Now;
                // On success the next call reads the firmware; on failure the attempt counter
                // grows and may switch to Reconectar again.
                if (dllExecutadaComSucesso(codigoRetorno))
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.ReceberFirmware;
                else
                    verificaQtdeTentativasRealizadas(catraca, codigoRetorno);
            }
            catch
            {
                // Any exception drops back to the initial Conectar state before being rethrown to
                // the caller.
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Conectar;
                throw;
            }
        }
        /// <summary>
        /// First state. A clock read serves as a reachability probe: success moves to
        /// ReceberFirmware, failure counts an attempt.
        /// </summary>
        private static void conectaCatraca(CatracaTopData catraca)
        {
            try
            {
                var codigoRetorno = hasConexaoCatraca(catraca.Numero);
                // Stamped on every attempt, so a later Reconectar step waits 10 seconds from here.
                catraca.TempoInicialPingOnLine = DateTime.Now;
                if (dllExecutadaComSucesso(codigoRetorno))
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.ReceberFirmware;
                else
                    verificaQtdeTentativasRealizadas(catraca, codigoRetorno);
            }
            catch
            {
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Conectar;
                throw;
            }
        }
        /// <summary>
        /// Reads the turnstile's clock only for its return code; the date and time written into the
        /// locals are discarded.
        /// </summary>
        private static byte hasConexaoCatraca(int numeroCatraca)
        {
            byte dia = 0;
            byte mes = 0;
            byte ano = 0;
            byte hora = 0;
            byte minuto = 0;
            byte segundo = 0;
            return EasyInnerDLL.ReceberRelogio(numeroCatraca, ref dia, ref mes, ref ano, ref hora, ref minuto, ref segundo);       
        }

        #endregion

        #region RecebeVersaoFirmware
        /// <summary>
        /// Requests the firmware version and capabilities. The values are discarded, and only the
        /// return code decides whether to continue to the offline configuration.
        /// </summary>
        private static void recebeFirmware(CatracaTopData catraca)
        {
            try
            {
                short Versao = 0;
                byte Ciclos = 0;
                byte TipoInteracao = 0;
                byte TipoEntrada = 0;
                byte Joystick = 0;
                byte TecladoTipo = 0;
                byte AdmitLeitoresSerial = 0;
                byte retornoDLL = EasyInnerDLL.ReceberVersaoFirmware6xx(catraca.Numero, ref Ciclos, ref Versao, ref TipoInteracao, ref TipoEntrada, ref Joystick, ref TecladoTipo, ref AdmitLeitoresSerial);
                if (dllExecutadaComSucesso(retornoDLL))
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.EnviarConfiguracaoOffline;
                else
                verificaQtdeTentativasRealizadas(catraca, retornoDLL);
            }
            catch
            {
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Conectar;
                throw;
            }
        }

        #endregion

        #region EnviaConfiguracaoOffline
        /// <summary>
        /// Stages the offline configuration in the library, sends it, and then sets the access list
        /// type; success moves on to the offline messages.
        /// </summary>
        private static void enviaConfiguracaoOffline(CatracaTopData catraca)
        {
            try
            {
                montaConfiguracao(catraca, ModoComunicacaoCatracaTopDataEnumerator.Offline);
                // The && short-circuits, so DefinirTipoListaAcesso runs only after
                // EnviarConfiguracoes succeeded. The failure path here writes nothing to erros.
                // Its post-increment compares the old count: starting from 0, failures with counts
                // 0 to 3 stay in this state, and the fifth failure switches to Reconectar.
                if (dllExecutadaComSucesso(EasyInnerDLL.EnviarConfiguracoes(catraca.Numero)) && dllExecutadaComSucesso(EasyInnerDLL.DefinirTipoListaAcesso(0)))
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.EnviarMsgOfflineCatraca;
                else if (catraca.Tentativas++ > 3)
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Reconectar;
            }
            catch
            {
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Conectar;
                throw;
            }

        }

        /// <summary>
        /// Stages settings in the library for the next EnviarConfiguracoes call, so it must run
        /// before that send. The modo argument only chooses between ConfigurarInnerOffLine and
        /// ConfigurarInnerOnLine. PadraoCartao and TipoLeitor are stored as ints and are cast to
        /// their enums before conversion.
        /// </summary>
        private static void montaConfiguracao(CatracaTopData catraca, ModoComunicacaoCatracaTopDataEnumerator modo)
        {
            EasyInnerDLL.DefinirPadraoCartao(((PadraoCartaoTopDataEnumerator)catraca.PadraoCartao).toByte());
            EasyInnerDLL.DefinirQuantidadeDigitosCartao(catraca.QtdDigitos.toByte());
            EasyInnerDLL.RegistrarAcessoNegado(0);
            if (modo.Equals(ModoComunicacaoCatracaTopDataEnumerator.Offline))
                EasyInnerDLL.ConfigurarInnerOffLine();
            else
                EasyInnerDLL.ConfigurarInnerOnLine();
            // Relay and reader roles come first, then what a proximity card registers as; both
            // depend on Acionamento and IsInvertida.
            configuraTipoAcionamento(catraca);
            configuraTipoRegistroAoAproximarCartao(catraca);
            EasyInnerDLL.ConfigurarTipoLeitor(((TipoLeitorEnumerator)catraca.TipoLeitor).toByte()); 
            EasyInnerDLL.HabilitarTeclado(catraca.permiteTeclado(),0);
            EasyInnerDLL.ReceberDataHoraDadosOnLine(1);
            if (catraca.DoisLeitores)
                EasyInnerDLL.ConfigurarWiegandDoisLeitores(0, 1);
        }

        /// <summary>
        /// Maps Acionamento to relay and reader settings. CatracaEntrada and CatracaSaida share
        /// setOnlyEntradaOrSaida with the inversion flag flipped, so a non-inverted exit turnstile
        /// is configured like an inverted entry one. An Acionamento outside these seven cases
        /// configures no relay or reader here.
        /// </summary>
        private static void configuraTipoAcionamento(CatracaTopData catraca)
        {
            switch ((TipoAcionamentoEnumerator)catraca.Acionamento)
            {
                case TipoAcionamentoEnumerator.CatracaEntradaAndSaida: //CatracaEntSai
                    setCatracaEntradaAndSaida(catraca.DoisLeitores);
                    break;
                case TipoAcionamentoEnumerator.CatracaEntrada:   //CatracaEntOuSai
                    setOnlyEntradaOrSaida(catraca.IsInvertida);
                    break;
                case TipoAcionamentoEnumerator.CatracaSaida:   //CatracaSaiOuEnt
                    setOnlyEntradaOrSaida(!catraca.IsInvertida);
                    break;
                case TipoAcionamentoEnumerator.CatracaSaidaLiberada: //CatracaSaidaLiberada
                    setSaidaLiberada(catraca.IsInvertida);
                    break;
                case TipoAcionamentoEnumerator.CatracaEntradaLiberada:   //CatracaEntradaLiberada
                    setEntradaLiberada(catraca.IsInvertida);
                    break;
                case TipoAcionamentoEnumerator.CatracaLiberadaDoisSentidos:    //Catraca2Sentidos
                    setCatracaLiberadaDoisSentidos(catraca.DoisLeitores);
                    break;
                case TipoAcionamentoEnumerator.CatracaComUrna:    //Urna
                    setCatracaUrna();
                    break;
            }
        }

        /// <summary>
        /// Sets both relays to AcionaRegistroEntrada with time 5, disables reader 1, and makes
        /// reader 2 exit-only when there are two readers, disabled otherwise.
        /// </summary>
        private static void setColetor(bool hasDoisLeitores)
        {
            EasyInnerDLL.ConfigurarAcionamento1(FuncaoAcionamentoCatracaTopDataEnumerator.AcionaRegistroEntrada.toByte(), 5);
            EasyInnerDLL.ConfigurarAcionamento2(FuncaoAcionamentoCatracaTopDataEnumerator.AcionaRegistroEntrada.toByte(), 5);
            EasyInnerDLL.ConfigurarLeitor1(OperacaoRegistroCatracaTopDataEnumerator.Desativado.toByte());
            EasyInnerDLL.ConfigurarLeitor2(hasDoisLeitores ? OperacaoRegistroCatracaTopDataEnumerator.SomenteSaida.toByte() : OperacaoRegistroCatracaTopDataEnumerator.Desativado.toByte());
        }
        /// <summary>
        /// Two-way registration: relay 1 registers entries with time 5, relay 2 is unused, and
        /// reader 1 takes both directions; reader 2 does too only when there are two readers.
        /// </summary>
        private static void setCatracaEntradaAndSaida(bool hasDoisLeitores)
        {
            EasyInnerDLL.ConfigurarAcionamento1(FuncaoAcionamentoCatracaTopDataEnumerator.AcionaRegistroEntrada.toByte(), 5);
            EasyInnerDLL.ConfigurarAcionamento2(FuncaoAcionamentoCatracaTopDataEnumerator.NaoUtilizado.toByte(), 0);
            EasyInnerDLL.ConfigurarLeitor1(OperacaoRegistroCatracaTopDataEnumerator.EntradaAndSaida.toByte());
            EasyInnerDLL.ConfigurarLeitor2(hasDoisLeitores ? OperacaoRegistroCatracaTopDataEnumerator.EntradaAndSaida.toByte() : OperacaoRegistroCatracaTopDataEnumerator.Desativado.toByte());
        }

        /// <summary>
        /// Single-direction setup on relay 1 and reader 1. Inverted uses CatracaSaidaLiberada with
        /// an exit-only reader; otherwise AcionaRegistroSaida with an entry-only reader. Relay 2
        /// and reader 2 are switched off in both cases.
        /// </summary>
        private static void setOnlyEntradaOrSaida(bool isCatracaInvertida)
        {
            if (isCatracaInvertida)
            {
                EasyInnerDLL.ConfigurarAcionamento1(FuncaoAcionamentoCatracaTopDataEnumerator.CatracaSaidaLiberada.toByte(), 5);
                EasyInnerDLL.ConfigurarLeitor1(OperacaoRegistroCatracaTopDataEnumerator.SomenteSaida.toByte());
            }
            else
            {
                EasyInnerDLL.ConfigurarAcionamento1(FuncaoAcionamentoCatracaTopDataEnumerator.AcionaRegistroSaida.toByte(), 5);
                EasyInnerDLL.ConfigurarLeitor1(OperacaoRegistroCatracaTopDataEnumerator.SomenteEntrada.toByte());
            }
            EasyInnerDLL.ConfigurarAcionamento2(FuncaoAcionamentoCatracaTopDataEnumerator.NaoUtilizado.toByte(), 0);
            EasyInnerDLL.ConfigurarLeitor2(OperacaoRegistroCatracaTopDataEnumerator.Desativado.toByte());
        }

        /// <summary>
        /// Free-entry setup. The non-inverted branch issues the same two calls as setSaidaLiberada
        /// with inversion, and vice versa. Reader 2 is disabled, and relay 2 is not configured by
        /// this method.
        /// </summary>
        private static void setEntradaLiberada(bool isCatracaInvertida)
        {
            if (isCatracaInvertida)
            {
                EasyInnerDLL.ConfigurarAcionamento1(FuncaoAcionamentoCatracaTopDataEnumerator.CatracaEntradaLiberada.toByte(), 5);
                EasyInnerDLL.ConfigurarLeitor1(OperacaoRegistroCatracaTopDataEnumerator.SomenteEntrada.toByte());
            }
            else
            {
                EasyInnerDLL.ConfigurarAcionamento1(FuncaoAcionamentoCatracaTopDataEnumerator.CatracaSaidaLiberada.toByte(), 5);
                EasyInnerDLL.ConfigurarLeitor1(OperacaoRegistroCatracaTopDataEnumerator.SomenteSaida.toByte());
            }
            EasyInnerDLL.ConfigurarLeitor2(OperacaoRegistroCatracaTopDataEnumerator.Desativado.toByte());
        }

        /// <summary>
        /// Mirror of setEntradaLiberada: it likewise leaves relay 2 unconfigured and disables
        /// reader 2.
        /// </summary>
        private static void setSaidaLiberada(bool isCatracaInvertida)
        {
            if (isCatracaInvertida)
            {
                EasyInnerDLL.ConfigurarAcionamento1(FuncaoAcionamentoCatracaTopDataEnumerator.CatracaSaidaLiberada.toByte(), 5);
                EasyInnerDLL.ConfigurarLeitor1(OperacaoRegistroCatracaTopDataEnumerator.SomenteSaida.toByte());
            }
            else
            {
                EasyInnerDLL.ConfigurarAcionamento1(FuncaoAcionamentoCatracaTopDataEnumerator.CatracaEntradaLiberada.toByte(), 5);
                EasyInnerDLL.ConfigurarLeitor1(OperacaoRegistroCatracaTopDataEnumerator.SomenteEntrada.toByte());
            }
            EasyInnerDLL.ConfigurarLeitor2(OperacaoRegistroCatracaTopDataEnumerator.Desativado.toByte());
        }

        /// <summary>
        /// Used for CatracaLiberadaDoisSentidos. Relay 1 gets the
        /// CatracaLiberadaDoisSentidosMarcacaoRegistro function, and the readers are set as in
        /// setCatracaEntradaAndSaida.
        /// </summary>
        private static void setCatracaLiberadaDoisSentidos(bool hasDoisLeitores)
        {
            EasyInnerDLL.ConfigurarAcionamento1(FuncaoAcionamentoCatracaTopDataEnumerator.CatracaLiberadaDoisSentidosMarcacaoRegistro.toByte(), 5);
            EasyInnerDLL.ConfigurarAcionamento2(FuncaoAcionamentoCatracaTopDataEnumerator.NaoUtilizado.toByte(), 0);
            EasyInnerDLL.ConfigurarLeitor1(OperacaoRegistroCatracaTopDataEnumerator.EntradaAndSaida.toByte());
            EasyInnerDLL.ConfigurarLeitor2(hasDoisLeitores ? OperacaoRegistroCatracaTopDataEnumerator.EntradaAndSaida.toByte() : OperacaoRegistroCatracaTopDataEnumerator.Desativado.toByte());
        }

        /// <summary>
        /// Same relay 2 and reader settings as setCatracaLiberadaDoisSentidos, but relay 1 gets the
        /// plain CatracaLiberadaDoisSentidos function.
        /// </summary>
        private static void setLiberadaDoisSentidosAndMarcaRegistro(bool hasDoisLeitores)
        {
            EasyInnerDLL.ConfigurarAcionamento1(FuncaoAcionamentoCatracaTopDataEnumerator.CatracaLiberadaDoisSentidos.toByte(), 5);
            EasyInnerDLL.ConfigurarAcionamento2(FuncaoAcionamentoCatracaTopDataEnumerator.NaoUtilizado.toByte(), 0);
            EasyInnerDLL.ConfigurarLeitor1(OperacaoRegistroCatracaTopDataEnumerator.EntradaAndSaida.toByte());
            EasyInnerDLL.ConfigurarLeitor2(hasDoisLeitores ? OperacaoRegistroCatracaTopDataEnumerator.EntradaAndSaida.toByte() : OperacaoRegistroCatracaTopDataEnumerator.Desativado.toByte());
        }

        /// <summary>
        /// Urn setup: relay 1 registers entries with time 5, relay 2 gets CatracaSaidaLiberada with
        /// time 0, reader 1 is entry-only and reader 2 exit-only regardless of DoisLeitores.
        /// </summary>
        private static void setCatracaUrna()
        {
            EasyInnerDLL.ConfigurarAcionamento1(FuncaoAcionamentoCatracaTopDataEnumerator.AcionaRegistroEntrada.toByte(), 5);
            EasyInnerDLL.ConfigurarAcionamento2(FuncaoAcionamentoCatracaTopDataEnumerator.CatracaSaidaLiberada.toByte(), 0);
            EasyInnerDLL.ConfigurarLeitor1(OperacaoRegistroCatracaTopDataEnumerator.SomenteEntrada.toByte());
            EasyInnerDLL.ConfigurarLeitor2(OperacaoRegistroCatracaTopDataEnumerator.SomenteSaida.toByte());
        }

        /// <summary>
        /// Chooses how a card read is registered by default. Two-way types follow the turn
        /// direction. CatracaEntrada and CatracaSaidaLiberada register as exit when not inverted
        /// and as entry when inverted. Every other type, including CatracaSaida,
        /// CatracaEntradaLiberada and CatracaComUrna, registers the other way round. Example: a
        /// non-inverted CatracaEntrada gets SempreComoSaida.
        /// </summary>
        private static void configuraTipoRegistroAoAproximarCartao(CatracaTopData catraca)
        {
            if (catracaAcionaDoisSentidos(catraca.Acionamento))
                EasyInnerDLL.DefinirFuncaoDefaultLeitoresProximidade(TipoRegistroEnumerator.ConformeSentidoDoGiro.toByte());
            else
            {
                if (catraca.Acionamento.Equals(TipoAcionamentoEnumerator.CatracaEntrada.toInt()) ||
                    catraca.Acionamento.Equals(TipoAcionamentoEnumerator.CatracaSaidaLiberada.toInt()))
                    EasyInnerDLL.DefinirFuncaoDefaultLeitoresProximidade(catraca.IsInvertida ? TipoRegistroEnumerator.SempreComoEntrada.toByte() : TipoRegistroEnumerator.SempreComoSaida.toByte());
                else
                    EasyInnerDLL.DefinirFuncaoDefaultLeitoresProximidade(catraca.IsInvertida ? TipoRegistroEnumerator.SempreComoSaida.toByte() : TipoRegistroEnumerator.SempreComoEntrada.toByte());
            }
            EasyInnerDLL.DefinirFuncaoDefaultSensorBiometria(0);
        }

        /// <summary>
        /// Acionamento is an int, so it is compared with each enum's int value; true only for
        /// CatracaEntradaAndSaida and CatracaLiberadaDoisSentidos.
        /// </summary>
        private static bool catracaAcionaDoisSentidos(int tipoAcionamento) => tipoAcionamento.Equals(TipoAcionamentoEnumerator.CatracaEntradaAndSaida.toInt()) || tipoAcionamento.Equals(TipoAcionamentoEnumerator.CatracaLiberadaDoisSentidos.toInt());

        /// <summary>
        /// Stages the offline entry, exit and default messages, then sends them in one call;
        /// success moves on to setting the clock.
        /// </summary>
        private static void enviaMensagemOffline(CatracaTopData catraca)
        {
            try
            {
                // && binds tighter than ||. The texts stay as written when the turnstile is not
                // inverted, or when it is inverted and CatracaEntradaAndSaida. Any other inverted
                // turnstile gets them swapped, so the entry slot shows the exit text. Example: an
                // inverted CatracaLiberadaDoisSentidos takes the swapped branch.
                if (!catraca.IsInvertida || catraca.Acionamento.Equals(TipoAcionamentoEnumerator.CatracaEntradaAndSaida.toInt()) && catraca.IsInvertida)
                {
                    EasyInnerDLL.DefinirMensagemEntradaOffLine(1, "Modo Offline entrada bloqueada");
                    EasyInnerDLL.DefinirMensagemSaidaOffLine(1, "Modo Offline saida bloqueada");
                }
                else
                {
                    EasyInnerDLL.DefinirMensagemEntradaOffLine(1, "Modo Offline saida bloqueada");
                    EasyInnerDLL.DefinirMensagemSaidaOffLine(1, "Modo Offline entrada bloqueada");
                }

                EasyInnerDLL.DefinirMensagemPadraoOffLine(1, "  Modo Offline  ");
                var retornoDLL = EasyInnerDLL.EnviarMensagensOffLine(catraca.Numero);
                if (dllExecutadaComSucesso(retornoDLL))
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.EnviarDataHora;
                else
                    verificaQtdeTentativasRealizadas(catraca, retornoDLL);
            }
            catch
            {
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Conectar;
                throw;
            }
        }

        /// <summary>
        /// Pushes the host's local time to the turnstile; success moves to the automatic
        /// online/offline configuration.
        /// </summary>
        private static void enviaDataHora(CatracaTopData catraca)
        {
            try
            {
                var date = DateTime.Now;
                // A four-digit year does not fit in a byte (maximum 255), so the year string goes
                // through formatMaxLenght(2, 2) before conversion.
                var retornoDLL = EasyInnerDLL.EnviarRelogio(catraca.Numero, date.Day.toByte(), date.Month.toByte(), date.Year.ToString().formatMaxLenght(2, 2).toByte(),
                                                            date.Hour.toByte(), date.Minute.toByte(), date.Second.toByte());
                if (dllExecutadaComSucesso(retornoDLL))
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.EnviarConfigMudOnlineOffline;
                else
                    verificaQtdeTentativasRealizadas(catraca, retornoDLL);
            }
            catch
            {
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Conectar;
                throw;
            }
        }

        /// <summary>
        /// Configures automatic switching between online and offline. Online inputs use the reader
        /// byte from configuraComportamentoLeitores, offline inputs keep the keyboard flag with
        /// both readers disabled, and each mode gets its own default message.
        /// </summary>
        private static void enviaConfiguracaoMudancaAutomatica(CatracaTopData catraca)
        {
            try
            {
                EasyInnerDLL.HabilitarMudancaOnLineOffLine(2, 10);
                EasyInnerDLL.DefinirConfiguracaoTecladoOnLine(catraca.QtdDigitos.toByte(), 0, 5, 17);
                EasyInnerDLL.DefinirEntradasMudancaOnLine(configuraComportamentoLeitores(catraca));
                EasyInnerDLL.DefinirEntradasMudancaOffLine(catraca.permiteTeclado(), OperacaoRegistroCatracaTopDataEnumerator.Desativado.toByte(),        OperacaoRegistroCatracaTopDataEnumerator.Desativado.toByte(), 0);
                EasyInnerDLL.DefinirMensagemPadraoMudancaOffLine(1, "  Modo Offline  ");
                EasyInnerDLL.DefinirMensagemPadraoMudancaOnLine(1, "  Modo Online  ");
                var retornoDLL = EasyInnerDLL.EnviarConfiguracoesMudancaAutomaticaOnLineOffLine(catraca.Numero);
                if (dllExecutadaComSucesso(retornoDLL))
                {
                    // Success also resets TempoColeta and TentativasColeta before moving to the
                    // online configuration.
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.EnviarConfiguracaoOnline;
                    catraca.TempoColeta = DateTime.Now;
                    catraca.TentativasColeta = 0;
                }
                else
                    verificaQtdeTentativasRealizadas(catraca, retornoDLL);
            }
            catch
            {
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Conectar;
                throw;
            }
        }

        /// <summary>
        /// Packs reader behaviour into one byte by concatenating bit strings and parsing them as
        /// binary: a leading 1, three bits for leitorSaida, three for leitorEntrada, then the
        /// keyboard flag. The same byte feeds DefinirEntradasMudancaOnLine and
        /// EnviarFormasEntradasOnLine.
        /// </summary>
        private static byte configuraComportamentoLeitores(CatracaTopData catraca)
        {
            string leitorEntrada = string.Empty;
            string leitorSaida = string.Empty;
            string ledDireta = "000";
            string ledEntrada = "001";
            string ledSaida = "010";
            string ledDoisSentidos = "011";

            // With two readers the values are fixed (leitorEntrada 000, leitorSaida 010) whatever
            // the direction or inversion. Example, with the keyboard flag rendered as 0: 1 + 010 +
            // 000 + 0 = 10100000 = 160.
            if (catraca.DoisLeitores)
            {
                leitorEntrada = ledDireta;
                leitorSaida = ledSaida;
            }
            else
            {
                // With one reader, leitorSaida is 000 and leitorEntrada encodes the direction,
                // swapped when inverted. Turnstiles that are neither isEntrada nor isSaida get
                // 011. Example: entry, not inverted, keyboard flag 0: 1 + 000 + 001 + 0 = 10000010
                // = 130.
                leitorSaida = ledDireta;
                if (catraca.isEntrada())
                    leitorEntrada = catraca.IsInvertida ? ledSaida : ledEntrada;
                else if (catraca.isSaida())
                    leitorEntrada = catraca.IsInvertida ? ledEntrada : ledSaida;
                else
                    leitorEntrada = ledDoisSentidos;
            }
            string comportamentoLeitores = "1" + leitorSaida + leitorEntrada + catraca.permiteTeclado().toString();
            return comportamentoLeitores.BinarioParaDecimal().toByte();
        }

        /// <summary>
        /// Stages the same settings as the offline step, but in online mode, and sends them. Unlike
        /// the offline step, it does not set the access list type.
        /// </summary>
        private static void enviaConfiguracaoOnline(CatracaTopData catraca)
        {
            try
            {
                montaConfiguracao(catraca, ModoComunicacaoCatracaTopDataEnumerator.Online);                
                var retornoDLL = EasyInnerDLL.EnviarConfiguracoes(catraca.Numero);
                if(dllExecutadaComSucesso(retornoDLL))
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.EnviarMsgPadrao;
                else
                    verificaQtdeTentativasRealizadas(catraca, retornoDLL);
            }
            catch
            {
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Conectar;
                throw;
            }
        }

        /// <summary>
        /// Shows the online default message. Besides startup, every access cycle returns to this
        /// state, so after each turn or denial the entry forms are sent again before polling
        /// resumes.
        /// </summary>
        private static void enviaMensagemPadrao(CatracaTopData catraca)
        {
            try
            {
                var retornoDLL = EasyInnerDLL.EnviarMensagemPadraoOnLine(catraca.Numero, 1, "  Modo Online  ");
                if (dllExecutadaComSucesso(retornoDLL))
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.ConfigurarEntradasOnline;
                else
                    verificaQtdeTentativasRealizadas(catraca, retornoDLL);
            }
            catch
            {
                // Here an exception sends the turnstile to Reconectar instead of Conectar.
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Reconectar;
                throw;
            }
        }
        /// <summary>
        /// Sends how online input is accepted, including the digit count and the reader behaviour
        /// byte; success stamps TempoInicialPingOnLine and starts polling.
        /// </summary>
        private static void configuraEntradasOnline(CatracaTopData catraca)
        {
            try
            {
                var retornoDLL = EasyInnerDLL.EnviarFormasEntradasOnLine(catraca.Numero, catraca.QtdDigitos.toByte(), 1, configuraComportamentoLeitores(catraca), 15, 17);
                if(dllExecutadaComSucesso(retornoDLL))
                {
                    catraca.TempoInicialPingOnLine = DateTime.Now;
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Polling;
                }
                else
                    verificaQtdeTentativasRealizadas(catraca, retornoDLL);
            }
            catch
            {
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Conectar;
                throw;
            }
        }
        /// <summary>
        /// Idle state that asks the library for pending online data. A successful return is treated
        /// as a card read: every field is copied into BilheteOnline, the card number is normalized,
        /// and the next step validates access. Otherwise verificaTempoSemResposta(false) handles
        /// the silent period.
        /// </summary>
        private static void polling(CatracaTopData catraca)
        {
            try
            {
                byte TipoInteracao = 0;
                byte Complemento = 0;
                byte dia = 0;
                byte mes = 0;
                byte ano = 0;
                byte hora = 0;
                byte minuto = 0;
                byte segundo = 0;
                int intDll = -1;
                var cartao = new StringBuilder();

                // The return code comes back as an int here and is narrowed to a byte before the
                // success check.
                intDll = EasyInnerDLL.ReceberDadosOnLine(catraca.Numero, ref TipoInteracao, ref Complemento, cartao, ref dia, ref mes, ref ano, ref hora, ref minuto, ref segundo);
                if (dllExecutadaComSucesso(intDll.toByte()))
                {
                    catraca.BilheteOnline.Origem = TipoInteracao;
                    catraca.BilheteOnline.Complemento = Complemento;
                    catraca.BilheteOnline.Cartao = cartao;
                    catraca.BilheteOnline.Dia = dia;
                    catraca.BilheteOnline.Mes = mes;
                    catraca.BilheteOnline.Ano = ano;
                    catraca.BilheteOnline.Hora = hora;
                    catraca.BilheteOnline.Minuto = minuto;
                    catraca.BilheteOnline.Segundo = segundo;
                    // This runs inside the try, so a card string too short for the Substring calls
                    // raises an exception that resets the state to Conectar and is rethrown.
                    montarBilheteLido(catraca);
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.ValidarAcesso;
                }
                else
                    catraca.verificaTempoSemResposta(false);
            }
            catch
            {
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Conectar;
                throw;
            }
        }

        /// <summary>
        /// Replaces BilheteOnline.Cartao with a new builder holding the normalized card number.
        /// </summary>
        private static void montarBilheteLido(CatracaTopData catraca)
        {
            var BilheteBinario = catraca.BilheteOnline.Cartao.ToString();
            // Length argument: when the pattern is not TopData and QtdDigitos is at least the read
            // length, the read length is used; in every other case, including any TopData card,
            // QtdDigitos is used.
            var bilheteModificado = BilheteBinario.formatMaxLenght(!(!catraca.PadraoCartao.Equals(PadraoCartaoTopDataEnumerator.TopData.toInt()) && catraca.QtdDigitos >= BilheteBinario.Length) ? catraca.QtdDigitos : BilheteBinario.Length);
            if (catraca.PadraoCartao.Equals(PadraoCartaoTopDataEnumerator.TopData.toInt()))
            {  //RETIRANDO O BIT DE PARIDADE DO INICIO DO CÓDIGO E O CHECKSUM DO FIM
                // For TopData cards the result is five characters: the one at index 13 followed by
                // indices 4 to 7. Example: a formatted 01234567890123 becomes 34567. A string
                // shorter than 14 characters makes Substring throw.
                var bilheteEmNormal = bilheteModificado.Substring(13, 1);
                bilheteEmNormal += bilheteModificado.Substring(4, 4);
                catraca.BilheteOnline.Cartao = new StringBuilder().Append(bilheteEmNormal);
            }
            else
                catraca.BilheteOnline.Cartao = new StringBuilder().Append(bilheteModificado);
        }

        /// <summary>
        /// Pings the turnstile. On success it returns to the state held in
        /// EstadoSolicitacaoPingOnLine and restamps the ping time. It has no try/catch, so an
        /// exception leaves EstadoAtual unchanged.
        /// </summary>
        private static void enviaPingOnline(CatracaTopData catraca)
        {
            var retornoDLL = EasyInnerDLL.PingOnLine(catraca.Numero);
            if (dllExecutadaComSucesso(retornoDLL))
            {
                catraca.EstadoAtual = catraca.EstadoSolicitacaoPingOnLine;
                catraca.TempoInicialPingOnLine = DateTime.Now;
            }
            else
                verificaQtdeTentativasRealizadas(catraca, retornoDLL);
        }

        /// <summary>
        /// When the Movimento_MesaBLL check returns true for the card number, the turnstile goes to
        /// the denial message; otherwise setDirecaoLiberacao picks the direction.
        /// </summary>
        private static void validaAcesso(CatracaTopData catraca)
        {
            if (Movimento_MesaBLL.comandaIsNotCadastradaOrExistsAnyMovimentoAberto(catraca.BilheteOnline.Cartao.ToString()))
            { //SE COMANDA NÃO INCLUIDA
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.EnviarMsgAcessoNegado;
                return;
            }
            setDirecaoLiberacao(catraca);
        }

        /// <summary>
        /// Resets DirecaoLiberacao to None first, so a direction from the previous card cannot
        /// carry over. Entry and free-exit types release as entry, exit and free-entry types
        /// release as exit, each in its inverted variant when IsInvertida is set.
        /// </summary>
        private static void setDirecaoLiberacao(CatracaTopData catraca)
        {
            catraca.DirecaoLiberacao = LadoLiberacaoGiroCatracaTopDataEnumerator.None;
            if (catraca.isEntrada() || catraca.isSaidaLiberada())
            {
                catraca.DirecaoLiberacao = catraca.IsInvertida ? LadoLiberacaoGiroCatracaTopDataEnumerator.LiberaEntradaInvertida : LadoLiberacaoGiroCatracaTopDataEnumerator.LiberaEntrada;
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.LiberarCatraca;
            }
            else if (catraca.isSaida() || catraca.isEntradaLiberada())
            {
                catraca.DirecaoLiberacao = catraca.IsInvertida ? LadoLiberacaoGiroCatracaTopDataEnumerator.LiberaSaidaInvertida : LadoLiberacaoGiroCatracaTopDataEnumerator.LiberaSaida;
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.LiberarCatraca;
            }
            else if (catraca.Acionamento.Equals(TipoAcionamentoEnumerator.CatracaComUrna.toInt()) && catraca.DoisLeitores)
            {
                // Urn turnstile with two readers: relay 2 is fired and the card must be deposited
                // before release. A CatracaComUrna without DoisLeitores falls through to the last
                // branch.
                EasyInnerDLL.AcionarRele2(catraca.Numero);
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.EnviarMsgUrna;
            }
            else
            {//CatracaDoisSentidos
                // This branch leaves DirecaoLiberacao as None, which setGiroLiberacao treats as
                // release in both directions.
                EasyInnerDLL.EnviarMensagemPadraoOnLine(catraca.Numero, 0, "Acesso liberado!");
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.LiberarCatraca;

            }
        }

        /// <summary>
        /// Prompts for the card deposit and resets TentativasUrna before monitoring the urn.
        /// </summary>
        private static void enviaMensagemUrna(CatracaTopData catraca)
        {
            try
            {
                var retornoDLL = EasyInnerDLL.EnviarMensagemPadraoOnLine(catraca.Numero, 0, "   DEPOSITE O        CARTAO");
                if (dllExecutadaComSucesso(retornoDLL))
                {
                    catraca.TentativasUrna = 0;
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.MonitoraUrna;
                }
                else
                    verificaQtdeTentativasRealizadas(catraca, retornoDLL);
            }
            catch
            {
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Conectar;
                throw;
            }
        }
        /// <summary>
        /// Waits for the urn. A successful read of type Urna releases the exit (inverted if
        /// IsInvertida). FimTempoAcionamento beeps long and goes to denial. Any other interaction
        /// type leaves the state unchanged, so the next call reads again. There is no try/catch
        /// here.
        /// </summary>
        private static void monitoraUrna(CatracaTopData catraca)
        {
            byte TipoInteracao = 0;
            byte Complemento = 0;
            byte dia = 0;
            byte mes = 0;
            byte ano = 0;
            byte hora = 0;
            byte minuto = 0;
            byte segundo = 0;
            byte retornoDLL = EasyInnerDLL.ReceberDadosOnLine(catraca.Numero, ref TipoInteracao, ref Complemento, new StringBuilder(), ref dia, ref mes, ref ano, ref hora, ref minuto, ref segundo);
            if (dllExecutadaComSucesso(retornoDLL))
            {
                if (TipoInteracao.Equals(OrigemInteracaoCatracaTopDataEnumerator.Urna.toByte()))
                {
                    catraca.DirecaoLiberacao = catraca.IsInvertida ? LadoLiberacaoGiroCatracaTopDataEnumerator.LiberaSaidaInvertida : LadoLiberacaoGiroCatracaTopDataEnumerator.LiberaSaida;
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.LiberarCatraca;
                }
                else if (TipoInteracao.Equals(OrigemInteracaoCatracaTopDataEnumerator.FimTempoAcionamento.toByte()))
                {
                    EasyInnerDLL.AcionarBipLongo(catraca.Numero);
                    catraca.TempoInicialMensagem = DateTime.Now;
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.EnviarMsgAcessoNegado;
                }
            }
            else
            {
                // TentativasUrna is only read here and compared with exactly 3; it was reset to 0
                // in enviaMensagemUrna. The timestamp set before the denial state is set again by
                // enviaMensagemAcessoNegado when its message succeeds.
                catraca.verificaTempoSemResposta(true);
                if (catraca.TentativasUrna == 3)
                {
                    EasyInnerDLL.AcionarBipLongo(catraca.Numero);
                    catraca.TempoInicialMensagem = DateTime.Now;
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.EnviarMsgAcessoNegado;
                }
            }
        }

        /// <summary>
        /// Releases the turn in DirecaoLiberacao. On success it clears CountPingFail, restamps the
        /// ping time and watches for the turn.
        /// </summary>
        private static void liberaGiroCatraca(CatracaTopData catraca)
        {
            try
            {
                var retornoDLL = setGiroLiberacao(catraca);
                if (dllExecutadaComSucesso(retornoDLL))
                {
                    catraca.CountPingFail = 0;
                    catraca.TempoInicialPingOnLine = DateTime.Now;
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.MonitoraGiroCatraca;
                }
                else
                    verificaQtdeTentativasRealizadas(catraca, retornoDLL);
            }
            catch
            {
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Conectar;
                throw;
            }
        }
        /// <summary>
        /// Beeps, shows the direction message and returns only the release call's code; the message
        /// call's result is ignored. LiberaEntrada and its inverted variant show the same text and
        /// differ only in the release call, and likewise for exit. None, or any other value,
        /// releases both directions.
        /// </summary>
        private static byte setGiroLiberacao(CatracaTopData catraca)
        {
            EasyInnerDLL.AcionarBipCurto(catraca.Numero);
            if (catraca.DirecaoLiberacao.Equals(LadoLiberacaoGiroCatracaTopDataEnumerator.LiberaEntrada))
            {//LIBERA ENTRADA
                EasyInnerDLL.EnviarMensagemPadraoOnLine(catraca.Numero, 0, "      Entrada       liberada!");
                return EasyInnerDLL.LiberarCatracaEntrada(catraca.Numero);
            }
            else if (catraca.DirecaoLiberacao.Equals(LadoLiberacaoGiroCatracaTopDataEnumerator.LiberaEntradaInvertida))
            {//LIBERA ENTRADA
                EasyInnerDLL.EnviarMensagemPadraoOnLine(catraca.Numero, 0, "      Entrada       liberada!");
                return EasyInnerDLL.LiberarCatracaEntradaInvertida(catraca.Numero);
            }
            else if (catraca.DirecaoLiberacao.Equals(LadoLiberacaoGiroCatracaTopDataEnumerator.LiberaSaida))
            {//LIBERA SAIDA
                EasyInnerDLL.EnviarMensagemPadraoOnLine(catraca.Numero, 0, "      Saída         liberada!");
                return EasyInnerDLL.LiberarCatracaSaida(catraca.Numero);
            }
            else if (catraca.DirecaoLiberacao.Equals(LadoLiberacaoGiroCatracaTopDataEnumerator.LiberaSaidaInvertida))
            {//LIBERA SAIDA
                EasyInnerDLL.EnviarMensagemPadraoOnLine(catraca.Numero, 0, "      Saída         liberada!");
                return EasyInnerDLL.LiberarCatracaSaidaInvertida(catraca.Numero);
            }
            else
            {
                EasyInnerDLL.EnviarMensagemPadraoOnLine(catraca.Numero, 0, "    Liberado     Dois sentidos!");
                return EasyInnerDLL.LiberarCatracaDoisSentidos(catraca.Numero);
            }
        }

        /// <summary>
        /// Any successful data read, whatever its TipoInteracao, is taken as the end of the turn
        /// and returns to EnviarMsgPadrao; otherwise verificaTempoSemResposta(false) handles the
        /// silence. There is no try/catch here.
        /// </summary>
        private static void monitoraGiroCatraca(CatracaTopData catraca)
        {
            byte TipoInteracao = 0;
            byte Complemento = 0;
            byte dia = 0;
            byte mes = 0;
            byte ano = 0;
            byte hora = 0;
            byte minuto = 0;
            byte segundo = 0;
            byte retornoDLL = EasyInnerDLL.ReceberDadosOnLine(catraca.Numero, ref TipoInteracao, ref Complemento, new StringBuilder(), ref dia, ref mes, ref ano, ref hora, ref minuto, ref segundo);
            if (dllExecutadaComSucesso(retornoDLL))
            {
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.EnviarMsgPadrao;
            }
            else
                catraca.verificaTempoSemResposta(false);
        }

        /// <summary>
        /// Shows the denial text. On success it beeps long, lights the red LED only when
        /// InnerNetAcesso is set, and stamps TempoInicialMensagem for the two-second hold.
        /// </summary>
        private static void enviaMensagemAcessoNegado(CatracaTopData catraca)
        {
            var retornoDLL = EasyInnerDLL.EnviarMensagemPadraoOnLine(catraca.Numero, 0, "Acesso negado");
            if (dllExecutadaComSucesso(retornoDLL))
            {
                EasyInnerDLL.AcionarBipLongo(catraca.Numero);
                if (catraca.InnerNetAcesso)
                    EasyInnerDLL.LigarLedVermelho(catraca.Numero);
                catraca.TempoInicialMensagem = DateTime.Now;
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.AguardaTempoMensagem;
            }
            else
                verificaQtdeTentativasRealizadas(catraca, retornoDLL);
        }
        /// <summary>
        /// Holds the denial message until at least 2 seconds have passed since
        /// TempoInicialMensagem, then turns the red LED off (InnerNetAcesso only) and restores the
        /// default message. Example: stamped at t=0 s, a call at t=1.5 s does nothing, and a call
        /// at t=2.0 s proceeds.
        /// </summary>
        private static void aguardaTempoMensagem(CatracaTopData catraca) 
        {
            try
            {
                if (!((DateTime.Now - catraca.TempoInicialMensagem).TotalSeconds < 2))
                {
                    if (catraca.InnerNetAcesso)
                        EasyInnerDLL.DesligarLedVermelho(catraca.Numero);
                    catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.EnviarMsgPadrao;
                }
            }
            catch
            {
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Conectar;
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Shared failure handler that increments Tentativas. Once the previous count exceeds 3, it
        /// switches to Reconectar and appends a line describing the return code to the static
        /// erros. Example: counts 0 to 3 only increment, and the fifth failure (old count 4)
        /// triggers. erros must have been set by definiConexao.
        /// </summary>
        public static void verificaQtdeTentativasRealizadas(CatracaTopData catraca, byte codigoRetorno)
        {
            if (catraca.Tentativas++ > 3)
            {
                catraca.EstadoAtual = EstadoCatracaTopDataEnumerator.Reconectar;
                // The byte code is cast to RetornoGeralFuncoesCatracaEnumerator to obtain its
                // description text for the error line.
                erros.AppendLine(catraca.newLineError(((RetornoGeralFuncoesCatracaEnumerator)codigoRetorno).toStringDescription()));
            }
        }
        /// <summary>
        /// Every library call in this class is judged by this single comparison with
        /// ExecutadoComSucesso.
        /// </summary>
        public static bool dllExecutadaComSucesso(byte codigoRetorno) => codigoRetorno.Equals(RetornoGeralFuncoesCatracaEnumerator.ExecutadoComSucesso.toByte());
        #endregion
    }
}
