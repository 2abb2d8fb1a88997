using Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Util;
using Util.Extensions;

namespace Entity.Configs
{
    /// <summary>
    /// Configurações do módulo BotXml para uma filial.
    /// </summary>
    public class BridgeConfigBotXmlFilial
    {
        /// <summary>
        /// Código da filial
        /// </summary>
        public int Filial__Codigo { get; set; }

        /// <summary>
        /// Tipo da periodicidade que o processo será realizado.
        /// (Setar TipoPeriodoBotXmlEnumerator enum)
        /// </summary>
        public int Periodo { get; set; }

        /// <summary>
        /// Se verifica ativamente por pendencias.
        /// </summary>
        public int VerificaPendencias { get; set; }

        /// <summary>
        /// Configurações de envio quando enviar para a MelleVia via arquivo
        /// </summary>
        public BridgeConfigBotXmlEnvioLegado ConfigEnvioLegado { get; set; }

        /// <summary>
        /// Configurações do envio automático para o serviço da MelleVia referente ao Sieg
        /// Esta integração pode ser usada tanto para o contador quanto para o cliente
        /// </summary>
        public BridgeConfigBotXmlIntegracao ConfigIntegracaoSieg { get; set; }

        /// <summary>
        /// Configurações do envio automático para o serviço da MelleVia referente ao Questor
        /// Esta configuração é utilizada apenas para definir qual consulta será realizada do Questor
        /// </summary>
        public BridgeConfigBotXmlIntegracao ConfigIntegracaoQuestor { get; set; }

        /// <summary>
        /// Configurações do envio automático  para o serviço da MelleVia referente ao Dominio (Unico)
        /// Esta integração pode ser usada tanto para o contador quanto para o cliente
        /// </summary>
        public BridgeConfigBotXmlIntegracao ConfigIntegracaoDominio { get; set; }

        public BridgeConfigBotXmlIntegracao ConfigIntegracaoMellevia { get; set; }

        /// <summary>
        /// Configurações do envio automático  para o serviço da MelleVia referente ao Portal do Contador
        /// Esta integração pode ser usada tanto para o contador quanto para o cliente
        /// </summary>
        public BridgeConfigBotXmlIntegracao ConfigIntegracaoPortalContador { get; set; }

        /// <summary>
        /// Código do comportamento do processo.
        /// </summary>
        public int Comportamento { get; set; }

        /// <summary>
        /// Código do tipo de data do Pdf do Relatório
        /// </summary>
        public int TipoDataRelatorio { get; set; }

        /// <summary>
        /// Código do tipo do Bot.
        /// </summary>
        public int TipoBotXml { get; set; }
        /// <summary>
        /// Última data que fez integração com algum dos serviços.
        /// </summary>
        public DateTime LastSync { get; set; }

        /// <summary>
        /// Tipo do período
        /// </summary>
        public int TipoPeriodo { get; set; }

        /// <summary>
        /// CNPJ's autorizados
        /// </summary>
        public List<string> CnpjAutorizado { get; set; }

        public DateTime LastPendencia { get; set; }

        public BridgeConfigBotXmlFilial()
        {
            // Numeric fields start at zero; VerificaPendencias zero turns the pending check off in
            // isVerificarPendencia.
            Filial__Codigo = VerificaPendencias = 0;
            Comportamento = (int)ComportamentoBotXmlEnumerator.NaoFazerNada;
            TipoDataRelatorio = (int)TipoDataRelatorioBotXmlEnumerator.Autorizacao;
            TipoBotXml = (int)TipoBotXmlEnumerator.None;
            // Sub-configurations are created up front so the is...Configured checks can read their
            // fields without null checks after a default construction.
            ConfigEnvioLegado = new BridgeConfigBotXmlEnvioLegado();
            // Both dates start at the default date, which getDataInicial and checkValidExportXML
            // read as "never synced".
            LastSync = LastPendencia = Tool.getDefaultDateTime();
            TipoPeriodo = (int)TipoPeriodoBotXmlEnumerator.InicioMes;
            ConfigIntegracaoSieg = new BridgeConfigBotXmlIntegracao();
            ConfigIntegracaoQuestor = new BridgeConfigBotXmlIntegracao();
            ConfigIntegracaoDominio = new BridgeConfigBotXmlIntegracao();
            ConfigIntegracaoMellevia = new BridgeConfigBotXmlIntegracao();
            ConfigIntegracaoPortalContador = new BridgeConfigBotXmlIntegracao();
            CnpjAutorizado = new List<string>();
        }

        /// <summary>
        /// Retorna <b>true</b> caso esteja configurado para envio via arquivo.
        /// <p><see cref="TipoBotXmlEnumerator"/>.</p>
        /// </summary>
        public bool isEnvioLegado() => TipoBotXml.containsBitwise((int)TipoBotXmlEnumerator.Arquivo);
        /// <summary>
        /// Retorna <b>true</b> caso não esteja configurado para envio via arquivo.
        /// <p><see cref="TipoBotXmlEnumerator"/>.</p>
        /// </summary>
        public bool isNotEnvioLegado() => !isEnvioLegado();
        /// <summary>
        /// Retorna <b>true</b> caso esteja configurado para enviar para o Sieg.
        /// <p><see cref="TipoBotXmlEnumerator"/>.</p>
        /// </summary>
        public bool isSieg() => TipoBotXml.containsBitwise((int)TipoBotXmlEnumerator.Sieg);

        /// <summary>
        /// Retorna <b>true</b> caso esteja configurado para autorizar.
        /// </summary>
        public bool isComportamentoAutorizar() => Comportamento.Equals((int)Filial.BOT_COMPORTAMENTO.AUTORIZAR);

        /// <summary>
        /// Retorna <b>true</b> caso esteja configurado para inutilizar.
        /// </summary>
        public bool isComportamentoInutilizar() => Comportamento.Equals((int)Filial.BOT_COMPORTAMENTO.INUTILIZAR);

        /// <summary>
        /// Retorna <b>true</b> caso esteja configurado para nao fazer nada.
        /// </summary>
        public bool isComportamentoNaoFazerNada() => Comportamento.Equals((int)Filial.BOT_COMPORTAMENTO.NAO_FAZER_NADA);

        [JsonIgnore]
        public Filial Filial { get; set; }

        /// <summary>
        /// Computes the end of the export window that starts at dataIn. The result is always an
        /// end-of-day value and never later than the end of yesterday when the window reaches
        /// today.
        /// </summary>
        public DateTime getDataFinal(DateTime dataIn)
        {
            // The legacy branch applies when dataIn lies in a month or a year other than today's,
            // so only a date in the current month falls through to the else branch.
            if (isPeriodoInicioMes() || (isEnvioLegado() && (DateTime.Today.Month != dataIn.Month || DateTime.Today.Year != dataIn.Year))) {

                // If dataIn is already the last moment of its month, the window moves to the
                // following month. Example: dataIn 31/01 23:59:59 gives the end of 29/02 or 28/02;
                // dataIn 15/01 gives the end of 31/01.
                var proxMes = (dataIn.Equals(dataIn.endOfMonth())) ? dataIn.AddDays(1).endOfMonth() : dataIn.endOfMonth();

                if (proxMes.Date < DateTime.Today.Date)
                {
                    return proxMes.endOfDay();
                } else
                {
                    // The month end has not passed yet, so the window is cut at the end of
                    // yesterday to skip the incomplete current day.
                    return DateTime.Today.AddDays(-1).endOfDay();
                }
                
            } else {
                DateTime dataEsperada = DateTime.Today.AddDays(-1).endOfDay();
                // If dataIn is already past yesterday, the end of dataIn's own day is used so the
                // window never ends before it starts.
                return (dataEsperada < dataIn) ? dataIn.endOfDay() : dataEsperada;
            }
        }

        /// <summary>
        /// Start of the export window. Without a previous sync it goes back to the first day of the
        /// month containing now minus 30 days, e.g. on 10/03 it starts at 01/02.
        /// </summary>
        public DateTime getDataInicial()
        {
            var dataInicial = (LastSync.isDefaultDate()) ? DateTime.Now.AddDays(-30).startOfMonth() : LastSync.startOfMonth();
            if (isPeriodoInicioMes())
            {
                return dataInicial;
            } else
            {
                // Periodic modes resume from the last sync day, except without a previous sync or
                // in legacy file mode after more than 30 days, which fall back to the month-start window.
                return (LastSync.isDefaultDate() || ((DateTime.Today.Date - LastSync).TotalDays > 30 && isEnvioLegado())) ? dataInicial : LastSync.Date;
            }
        }

        /// <summary>
        /// Verifica se deve fazer uma verificação de pendencia
        /// </summary>
        /// <returns></returns>
        public bool isVerificarPendencia()
        {
            // The pending check is off when no lead time is set or when the period is counted in
            // hours.
            if (VerificaPendencias.isZero() || isPeriodoPeriodicoHora()) return false;

            // dif is the number of days until the next export. difPrevia keeps the check from
            // repeating inside the same lead window. Example: VerificaPendencias 3 with the export
            // 2 days away passes only if the last check was more than 3 days before that export.
            var dif = (nextExport() - DateTime.Now.Date).TotalDays;
            var difPrevia = (nextExport() - LastPendencia).TotalDays;

            return (dif >= 0 && dif <= VerificaPendencias && difPrevia > VerificaPendencias);
        }

        /// <summary>
        /// Retorna <b>true</b> caso esteja configurado para mês atual.
        /// <p><see cref="TipoPeriodoBotXmlEnumerator"/>.</p>
        /// </summary>
        public bool isPeriodoInicioMes() => TipoPeriodo.Equals((int)TipoPeriodoBotXmlEnumerator.InicioMes);

        /// <summary>
        /// Retorna <b>true</b> caso esteja em periodo periodico de data.
        /// <p><see cref="TipoPeriodoBotXmlEnumerator"/>.</p>
        /// </summary>
        public bool isPeriodoPeriodicoData() => TipoPeriodo.Equals((int)TipoPeriodoBotXmlEnumerator.PeriodicoData);

        /// <summary>
        /// Retorna <b>true</b> caso esteja em periodo periodico de horas.
        /// <p><see cref="TipoPeriodoBotXmlEnumerator"/>.</p>
        /// </summary>
        public bool isPeriodoPeriodicoHora() => TipoPeriodo.Equals((int)TipoPeriodoBotXmlEnumerator.PeriodicoHora);

        /// <summary>
        /// Retorna <b>true</b> caso esteja configurado para enviar para o Questor.
        /// <p><see cref="TipoBotXmlEnumerator"/>.</p>
        /// </summary>
        public bool isQuestor() => TipoBotXml.containsBitwise((int)TipoBotXmlEnumerator.Questor);
        /// <summary>
        /// Retorna <b>true</b> caso esteja configurado para enviar para o Portal do Contador.
        /// <p><see cref="TipoBotXmlEnumerator"/>.</p>
        /// </summary>
        public bool isPortalContador() => TipoBotXml.containsBitwise((int)TipoBotXmlEnumerator.PortalContador);
        /// <summary>
        /// Retorna <b>true</b> caso esteja configurado para enviar para o Domínio.
        /// <p><see cref="TipoBotXmlEnumerator"/>.</p>
        /// </summary>
        public bool isDominio() => TipoBotXml.containsBitwise((int)TipoBotXmlEnumerator.Dominio);

        /// <summary>
        /// TipoBotXml is a bit set, so several destinations can be active at once.
        /// </summary>
        public bool isMellevia() => TipoBotXml.containsBitwise((int)TipoBotXmlEnumerator.Mellevia);

        /// <summary>
        /// Retorna string Formatada com as variáveis de Envio Legado.
        /// </summary>
        public string getTipo
        {
            // Lists every active destination in a fixed order, separated by ", ". The trailing
            // separator is removed, and an empty string is returned when no flag is set.
            get
            {
                var ret = string.Empty;
                if (TipoBotXml.containsBitwise((int)TipoBotXmlEnumerator.Mellevia))
                    ret += "Mellevia, ";
                if (TipoBotXml.containsBitwise((int)TipoBotXmlEnumerator.Arquivo))
                    ret += "Arquivo, ";
                if (TipoBotXml.containsBitwise((int)TipoBotXmlEnumerator.Dominio))
                    ret += "Domínio, ";
                if (TipoBotXml.containsBitwise((int)TipoBotXmlEnumerator.PortalContador))
                    ret += "Portal do contador, ";
                if (TipoBotXml.containsBitwise((int)TipoBotXmlEnumerator.Questor))
                    ret += "Questor, ";
                if (TipoBotXml.containsBitwise((int)TipoBotXmlEnumerator.Sieg))
                    ret += "SIEG, ";
                return (ret.isNotEmpty()) ? ret.Substring(0, ret.Length - 2) : string.Empty;
            }
        }

        /// <summary>
        /// Retorna <b>true</b> caso o tipo Bot Xml não seja nulo ou vazio.
        /// </summary>
        public bool isAtivo() => TipoBotXml.isGreaterThanZero();

        /// <summary>
        /// Retorna <b>true</b> caso o tipo Bot Xml seja nulo ou vazio.
        /// </summary>
        public bool isNotAtivo() => !isAtivo();

        /// <summary>
        /// Mellevia and Portal do Contador are not counted here.
        /// </summary>
        public bool hasIntegracao() => (isSieg() || isQuestor() || isDominio());

        /// <summary>
        /// Each is...Configured check passes when its destination is not selected and fails only
        /// when it is selected without its required field.
        /// </summary>
        public bool isSiegConfigured() => !isSieg() || (isSieg() && ConfigIntegracaoSieg.ApiKey.isNotEmpty());

        public bool isQuestorConfigured() => !isQuestor() || (isQuestor() && ConfigIntegracaoQuestor.Cnpj.isNotEmpty());

        public bool isArquivoConfigured() => !isEnvioLegado() || (isEnvioLegado() && ConfigEnvioLegado.Email.isNotEmpty() && ConfigEnvioLegado.ContadorEmail.isNotEmpty() && ConfigEnvioLegado.ContadorNome.isNotEmpty());

        public bool isDominioConfigured() => !isDominio() || (isDominio() && ConfigIntegracaoDominio.ApiKey.isNotEmpty());

        public bool isMelleviaConfigured() => !isMellevia() || (isMellevia() && ConfigIntegracaoMellevia.ApiKey.isNotEmpty());

        /// <summary>
        /// Decides whether an export is due now. Any selected destination missing its required data
        /// blocks the export before any date test is made.
        /// </summary>
        public bool checkValidExportXML()
        {
            if (isNotAtivo() || !isArquivoConfigured() || !isSiegConfigured() || !isQuestorConfigured() || !isDominioConfigured() || !isMelleviaConfigured()) return false;
            
            // A due pending check forces an export regardless of the period rules below.
            if (isVerificarPendencia()) return true;

            var lastExport = Tool.getDefaultDateTime();
            var lastSync = LastSync;

            if (lastSync.isNotDefaultDate())
            {
                lastExport = lastSync;
            }

            var dateNow = DateTime.Now;
            if (isEnvioLegado())
            {
                // Legacy mode exports on every change of year or of a later month. In periodic
                // mode it also exports once Periodo days have passed.
                return dateNow.Year > lastExport.Year || dateNow.Month > lastExport.Month || (!(isPeriodoInicioMes()) && (dateNow.Date - lastExport.Date).TotalDays >= Periodo);
            }
            else
            {
                // Month-start mode exports once LastSync is before the first instant of the
                // current month.
                if (isPeriodoInicioMes() && (dateNow.startOfMonth() - LastSync).TotalDays > 0)
                {
                    return true;
                }

                if (isPeriodoPeriodicoData())
                {
                    return (dateNow.Date - lastExport.Date).TotalDays >= Periodo;
                } else
                {
                    // Hour mode compares full timestamps, so Periodo is a count of hours here.
                    return ((dateNow - lastExport).TotalHours >= Periodo);
                }
            }
        }

        /// <summary>
        /// Retorna <b>true</b> caso tenha um serial BotXml configurado.
        /// </summary>
        [JsonIgnore]
        public bool? hasSerialBotXml { get; set; }

        /// <summary>
        /// Retorna <b>true</b> caso NÃO tenha um serial BotXml configurado.
        /// </summary>
        public bool hasNoSerialBotXml() => hasSerialBotXml != null && !hasSerialBotXml.Value;

        /// <summary>
        /// Retorna o date da próxima execução do bot.
        /// </summary>
        public DateTime nextExport()
        {
            if (isPeriodoInicioMes())
            {
                // Month-start mode runs on the first day of the month after LastSync, e.g.
                // LastSync 20/05 gives 01/06.
                return new DateTime(LastSync.AddMonths(1).Year, LastSync.AddMonths(1).Month, 1);
            } else
            {
                // In hour mode the result is truncated to the date, so the time of day is lost.
                return (isPeriodoPeriodicoData() ? LastSync.AddDays(Periodo).Date : LastSync.AddHours(Periodo).Date);
            }
        }

        /// <summary>
        /// Retorna o date da próxima verificação de pendencias.
        /// </summary>
        public DateTime nextVerificacaoPendencia()
        {

            var dataProxExportacao = nextExport();
            // Subtracts the lead days from the export date. If that
            // date is already past, the next cycle's date is computed below.
            var proxExport = dataProxExportacao.AddDays(VerificaPendencias.toNegativeValue());
            if (proxExport.Date < DateTime.Today)
            {
                if (isPeriodoInicioMes())
                {
                    return dataProxExportacao.AddMonths(1).AddDays(VerificaPendencias.toNegativeValue());
                } else if (isPeriodoPeriodicoData())
                {
                    return dataProxExportacao.AddDays(Periodo).AddDays(VerificaPendencias.toNegativeValue());
                }
                return dataProxExportacao.AddHours(Periodo).AddDays(VerificaPendencias.toNegativeValue());
            }

            return proxExport;
        }

        /// <summary>
        /// Retorna <b>true</b> caso tenha um KeyPortadoContador configurado.
        /// </summary>
        [JsonIgnore]
        public bool? hasKeyPortalContador { get; set; }
    }
}
