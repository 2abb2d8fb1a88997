using BLL.Bridge;
using BLL.Configs;
using ConstantManager.Exceptions;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using Entity.Enumerators.BridgeEnumerators.MibeVioEnumerators;
using Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Runs the Bridge copy between this station's database (local) and the server's (bridge):
    /// each BridgeTemplate table sync is created and run in order, day by day from the last sync
    /// date, and the last sync date is saved after each day that ends without errors. All state is
    /// static and shared by the table syncs, so only one run may be in progress.
    /// </summary>
    public class BridgeBLL
    {
        public static string logHistory = string.Empty;
        public static string errorHistory = string.Empty;
        public static int step = 0;
        public static int SKIP = 0;
        public static int TAKE = 100;
        public static DateRangeVr DateRangeToSync = new DateRangeVr(Tool.getDefaultDateTime(), DateTime.Now);
        public static BackgroundWorker worker = new BackgroundWorker() { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        public static IProgress<string> cydaroItensProgress = new Progress<string>();

        private static int totalItensSincronizar = 0;
        private static int itensSincronizados = 0;

        public static void resetValues() => SKIP = 0;

        public static void resetItensSincronizados(int total)
        {
            totalItensSincronizar = total;
            itensSincronizados = 0;
        }

        /// <summary>
        /// Counts one more item saved and returns the "n de total" text of the current table.
        /// </summary>
        public static string getReportStringSync() => $"{++itensSincronizados} de {totalItensSincronizar}";

        #region Connection
        public static void changeToBridgeIfBridgeOn()
        {
            if (Login.get.ModoBridge)
                Connection.Instance.changeToBridge();
        }

        public static void changeToLocalIfBridgeOn()
        {
            if (Login.get.ModoBridge)
                Connection.Instance.changeToLocal();
        }
        #endregion

        #region Validations
        /// <summary>
        /// Both databases must be on the same schema version before any row is copied.
        /// </summary>
        public static void verifyDBversion()
        {
            try
            {
                Connection.Instance.changeToLocal();
                int versaoLocal = VersionBLL.getLastVersionDB;
                Connection.Instance.changeToBridge();
                int versaoServidor = VersionBLL.getLastVersionDB;

                if (versaoLocal != versaoServidor)
                    throw new ExceptionFP(BridgeExceptionConstant.VERSOES_DATABASE_DIFERENTES);
            }
            finally
            {
                Connection.Instance.changeToLocal();
            }
        }

        /// <summary>
        /// With servidor the server's database must not be in Bridge mode itself; without it this
        /// station's database must be.
        /// </summary>
        public static void verifyBridgeAtivo(bool servidor = true)
        {
            try
            {
                if (servidor)
                {
                    Connection.Instance.changeToBridge();
                    if (Bridge_ConfigBLL.getAtivacao(true))
                        throw new ExceptionFP(BridgeExceptionConstant.MODO_BRIDGE_ATIVADO_SERVIDOR);
                }
                else if (!Bridge_ConfigBLL.getAtivacao(false))
                    throw new ExceptionFP(BridgeExceptionConstant.MODO_BRIDGE_DESATIVADO_ESTACAO);
            }
            finally
            {
                Connection.Instance.changeToLocal();
            }
        }

        /// <summary>
        /// Registers this machine on the server as waiting for authorisation the first time it
        /// runs, and refuses to run when it is active for another mode, when its token is active
        /// on another station or when the branch has more active Bridges than licences.
        /// </summary>
        public static void validOpenBridge()
        {
            try
            {
                Connection.Instance.changeToBridge();

                if (Usuarios_Ativos_LogBLL.checkAnotherActivation(Keys.TIPO.BRIDGE))
                    throw new ExceptionFP(BridgeExceptionConstant.BRIDGE_OUTRA_ATIVACAO);

                Usuarios_Ativos_LogBLL.checkTokenAlreadyInUse(Keys.TIPO.BRIDGE, Login.get.Machine_Mac, Login.get.Filial, Login.get.TokenBridge);
                Usuarios_Ativos_LogBLL.insertCurrent(Keys.TIPO.BRIDGE, Usuarios_Ativos_Log.STATUS.PENDENTE.toStringDescription(), Guid.NewGuid(), Login.get.Bridge.isMultiLoja ? 1 : 0);

                if (Usuarios_Ativos_LogBLL.countBridgeAtivados() > KeysBLL.countRedes(Keys.TIPO.BRIDGE, Login.get.Filial.Codigo))
                    throw new ExceptionFP(BridgeExceptionConstant.NAO_HA_LICENCAS_SUFICIENTES);
            }
            finally
            {
                Connection.Instance.changeToLocal();
            }
        }

        /// <summary>
        /// True while this machine's Bridge registration on the server waits for authorisation.
        /// </summary>
        public static bool isPendente()
        {
            try
            {
                Connection.Instance.changeToBridge();
                var uaLog = Usuarios_Ativos_LogBLL.getByTipoAndMac(Keys.TIPO.BRIDGE, Login.get.Machine_Mac);
                return Usuarios_Ativos_Log.STATUS.PENDENTE.toStringDescription().Equals(uaLog.Status);
            }
            finally
            {
                Connection.Instance.changeToLocal();
            }
        }

        /// <summary>
        /// A client marked for every branch (0) or for the logged-in branch is copied.
        /// </summary>
        public static bool isSincronizaFiliais(List<int> filiaisCliente) => filiaisCliente.Contains(0) || filiaisCliente.Contains(Login.get.Filial.Codigo);

        public static bool isNotSincronizaFiliais(List<int> filiaisCliente) => !isSincronizaFiliais(filiaisCliente);
        #endregion

        /// <summary>
        /// First activation: the server's branches are copied to this station, keeping its own
        /// fiscal numbering, so the configuration can pick the default branch.
        /// </summary>
        public static void syncFirstLogin()
        {
            try
            {
                Connection.Instance.changeToBridge();
                var filiais = FilialBLL.listAllFiliais();

                Connection.Instance.changeToLocal();
                foreach (var filial in filiais)
                    FilialBLL.saveFilialBridge(filial, true);
            }
            finally
            {
                Connection.Instance.changeToLocal();
            }
        }

        /// <summary>
        /// The order sales from the integrations are booked to: the open cash movement of the
        /// logged-in user.
        /// </summary>
        public static void fillCaixaMovForIntegracoes()
        {
            Login.get.CaixaMov = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User, FiltrarCaixa.Ambos);
        }

        /// <summary>
        /// A default start date copies every record at once; otherwise each day from the start
        /// date up to today is copied in turn, and a day that ends with errors stops the run so the
        /// next one starts again from that day.
        /// </summary>
        public static void runSyncBridge(BackgroundWorker workerBridge, DateTime initialDateToSync)
        {
            worker = workerBridge;

            if (initialDateToSync.isDefaultDate())
            {
                DateRangeToSync = new DateRangeVr(Tool.getDefaultDateTime(), DateTime.Now);
                step++; logHistory += $"{step}{BridgeExceptionConstant.INICIO_DE_CYDARO_CADASTROS_MENSAGEM}{Environment.NewLine}"; worker.ReportProgress(10);

                syncTabelas();
                if (errorHistory.isEmpty() && !worker.CancellationPending)
                    Bridge_ConfigBLL.saveLastSync(DateTime.Now);

                step++; logHistory += $"{step}{BridgeExceptionConstant.FINALIZACAO_DE_CYDARO_CADASTROS_MENSAGEM}{Environment.NewLine}"; worker.ReportProgress(10);
                return;
            }

            for (DateTime dia = initialDateToSync.Date; dia <= DateTime.Now.Date; dia = dia.AddDays(1))
            {
                if (worker.CancellationPending)
                    return;

                DateTime inicio = dia.Equals(initialDateToSync.Date) ? initialDateToSync : dia;
                DateTime fim = dia.Equals(DateTime.Now.Date) ? DateTime.Now : dia.endOfDay();
                DateRangeToSync = new DateRangeVr(inicio, fim);

                step++; logHistory += $"{step}{BridgeExceptionConstant.INICIO_DE_CYDARO_COM_DATA_MENSAGEM}{dia.toStringFormat()}{Environment.NewLine}"; worker.ReportProgress(10);
                syncTabelas();

                if (errorHistory.isNotEmpty() || worker.CancellationPending)
                    return;

                Bridge_ConfigBLL.saveLastSync(DateTime.Now);
                step++; logHistory += $"{step}{BridgeExceptionConstant.FINALIZACAO_DE_CYDARO_COM_DATA_MENSAGEM}{dia.toStringFormat()}{Environment.NewLine}"; worker.ReportProgress(10);
            }
        }

        /// <summary>
        /// Registers first (countries, cities, units, tax tables, operations, staff, clients,
        /// prices), then stock and the movements that refer to them. The tables chosen on the
        /// Bridge screen (TabelaSyncBridge) limit the run: Todos copies all of them, Estoque only
        /// the stock and Produto only the product prices and descriptions.
        /// </summary>
        private static void syncTabelas()
        {
            int tabelas = Login.get.Bridge.TabelaSyncBridge;
            bool todos = tabelas.containsBitwise(TabelaBridge.Todos.toInt());
            bool estoque = todos || tabelas.containsBitwise(TabelaBridge.Estoque.toInt());
            bool produto = todos || tabelas.containsBitwise(TabelaBridge.Produto.toInt());

            sync(todos, () => new PaisSyncBridgeBLL().sync());
            sync(todos, () => new CidadeSyncBridgeBLL().sync());
            sync(todos, () => new UnidadeMedidaSyncBridgeBLL().sync());
            sync(todos, () => new CestSyncBridgeBLL().sync());
            sync(todos, () => new CfopSyncBridgeBLL().sync());
            sync(todos, () => new IcmsUfsSyncBridgeBLL().sync());
            sync(todos, () => new ClasseImpostoSyncBridgeBLL().sync());
            sync(todos, () => new ClasseImpostoOperacaoSyncBridgeBLL().sync());
            sync(todos, () => new ClasseImpostoOperacaoUfSyncBridgeBLL().sync());
            sync(todos, () => new OperacaoSyncBridgeBLL().sync());
            sync(todos, () => new ConfiguracaoSyncBridgeBLL().sync());
            sync(todos, () => new FeriadoSyncBridgeBLL().sync());
            sync(todos, () => new MarcaSyncBridgeBLL().sync());
            sync(todos, () => new FuncionarioSyncBridgeBLL().sync());
            sync(todos, () => new ClienteSyncBridgeBLL().sync());
            sync(todos, () => new ClienteContatoSyncBridgeBLL().sync());
            sync(todos, () => new AdministradoraCartaoParcelaSyncBridgeBLL().sync());
            sync(produto, () => new TabelaPrecoSyncBridgeBLL().sync());
            sync(produto, () => new ProdutoPrecoSyncBridgeBLL().sync());
            sync(produto, () => new HistoricoDescricaoProdutoSyncBridgeBLL().sync());
            sync(produto, () => new ProdutoUltimaCompraSyncBridgeBLL().sync());
            sync(todos, () => new CampanhaPromocionalSyncBridgeBLL().sync());
            sync(todos, () => new EncarteSyncBridgeBLL().sync());
            sync(estoque, () => new EstoqueAtualSyncBridgeBLL().sync());
            sync(todos, () => new MovimentoFinanceiroSyncBridgeBLL().sync());
            sync(todos, () => new ContaBancariaMovimentacaoSyncBridgeBLL().sync());
            sync(todos, () => new MovimentoProdutoEncomendaSyncBridgeBLL().sync());
            sync(todos, () => new MovimentoProdutoEntregaSyncBridgeBLL().sync());
            sync(todos, () => new SorteioSyncBridgeBLL().sync());
            sync(todos, () => new AnalyticsSyncBridgeBLL().sync());
        }

        private static void sync(bool tabelaSelecionada, Action syncTabela)
        {
            if (!tabelaSelecionada || worker.CancellationPending)
                return;

            step++;
            syncTabela();
        }

        /// <summary>
        /// Writes one log entry with all accumulated errors, and nothing when there are none.
        /// </summary>
        public static void saveLogAllErrorBridge()
        {
            if (errorHistory.isNotEmpty())
                LogBLL.save(TipoPermissionEnumerator.Acessar, errorHistory, Tela.TelaErroBridge, false);
        }
    }
}
