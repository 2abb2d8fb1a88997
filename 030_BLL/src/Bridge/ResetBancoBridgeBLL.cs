/*
 * Clears the transactional, movement and log tables reached by these DAL classes, then removes
 * bridge and iFood settings from Configuracao and resets the fiscal numbering stored on Filial.
 * Before each table is cleared, a splash screen shows its entity name. Most tables are emptied
 * through their DAL's truncate, while Movimento and Movimento_NFe go through BLL delAll methods.
 * The steps run in sequence with no transaction or exception handling here, so a failure partway
 * leaves earlier tables already cleared and later ones untouched. The two private helpers only
 * supply the name lists for the Configuracao filter.
 */
using DAL.DataRecords;
using System.Collections.Generic;

namespace BLL.Bridge
{
    public class ResetBancoBridgeBLL
    {
        #region STATIC METHODS

        /// <summary>
        /// Takes no input and returns nothing, so a caller learns of a failure only through an
        /// exception coming out of whichever step failed.
        /// </summary>
        public static void ResetarBancoBridge()
        {
            // Each pair of lines first sets the splash text to the entity's name via nameof and
            // then clears the table, so the screen shows which table was being cleared if that
            // step stalls or throws.
            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Analytics)));
            new DAL.AnalyticsDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Budget)));
            new DAL.BudgetDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.ContaBancariaMov)));
            new DAL.ContaBancariaMovDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Delivery)));
            new DAL.DeliveryDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Expedicao)));
            new DAL.ExpedicaoDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.ExpedicaoProduto)));
            new DAL.ExpedicaoProdutoDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Financeiro_Caixa)));
            new DAL.Financeiro_CaixaDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Financeiro_Caixa_Link)));
            new DAL.Financeiro_Caixa_LinkDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Financeiro_Caixa_Mov)));
            new DAL.Financeiro_Caixa_MovDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Financeiro_Conta)));
            new DAL.Financeiro_ContaDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.ManifestoDestinatario)));
            new DAL.ManifestoDestinatarioDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.ManifestoDestinatarioEvento)));
            new DAL.ManifestoDestinatarioEventoDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.MesaReserva)));
            new DAL.MesaReservaDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Movimento)));
            // Unlike the surrounding steps, Movimento is cleared by MovimentoBLL.delAll instead of
            // a DAL truncate.
            MovimentoBLL.delAll();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Movimento_Delivery_Status)));
            new DAL.Movimento_Delivery_StatusDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Movimento_Financeiro)));
            new DAL.Movimento_FinanceiroDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Movimento_Mesa)));
            new DAL.Movimento_MesaDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Movimento_NFe)));
            // Movimento_NFe likewise goes through Movimento_NFeBLL.delAll instead of a DAL
            // truncate.
            Movimento_NFeBLL.delAll();

            // The splash shows the entity name Movimento_NFe_Evento, while the table is cleared
            // through MovimentoNfeEventoDAL, whose name is spelled differently.
            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Movimento_NFe_Evento)));
            new DAL.MovimentoNfeEventoDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Movimento_OS)));
            new DAL.Movimento_OSDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Movimento_Produto)));
            new DAL.Movimento_ProdutoDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Movimento_TEF)));
            new DAL.Movimento_TEFDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.MovimentoConferenciaPedido)));
            new DAL.MovimentoConferenciaPedidoDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.MovimentoDeliveryIfoodConhecimento)));
            new DAL.MovimentoDeliveryIfoodConhecimentoDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.MovimentoDocumentoReferenciado)));
            new DAL.MovimentoDocumentoReferenciadoDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.MovimentoEmprestimo)));
            new DAL.MovimentoEmprestimoDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.MovimentoEmprestimoAcerto)));
            new DAL.MovimentoEmprestimoAcertoDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.MovimentoMDFe)));
            new DAL.MovimentoMDFeDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.MovimentoNFeCartaCorrecao)));
            new DAL.MovimentoNFeCartaCorrecaoDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.MovimentoNuvemShopStatus)));
            new DAL.MovimentoNuvemShopStatusDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.MovimentoProdutoEncomenda)));
            new DAL.MovimentoProdutoEncomendaDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.MovimentoProdutoEntrega)));
            new DAL.MovimentoProdutoEntregaDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.MovimentoProdutoKds)));
            new DAL.MovimentoProdutoKdsDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Romaneio)));
            new DAL.RomaneioDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Transferencia)));
            new DAL.TransferenciaDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Transferencia_Produto)));
            new DAL.Transferencia_ProdutoDAL().truncate();

            // The Log, Usuarios_Ativos, Usuarios_Ativos_Log and Email_Log tables are emptied as
            // well, so their history goes along with the movement data.
            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Log)));
            new DAL.LogDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Usuarios_Ativos)));
            new DAL.Usuarios_AtivosDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Usuarios_Ativos_Log)));
            new DAL.Usuarios_Ativos_LogDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.Email_Log)));
            new DAL.Email_LogDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.GarcomNotificacao)));
            new DAL.GarcomNotificacaoDAL().truncate();

            Entity.CommonVr.setSplashScreenState(string.Format("Deletando tabela: {0}", nameof(Entity.MovimentoSorteio)));
            new DAL.MovimentoSorteioDAL().truncate();

            // Configuracao itself is not emptied: only the rows that match the two name lists are
            // deleted, although the splash text names only BRIDGE_CONFIG.
            Entity.CommonVr.setSplashScreenState(string.Format("Deletando {0} da tabela {1}", "BRIDGE_CONFIG", nameof(Entity.Configuracao)));
            DAL.ConfiguracaoDAL dbConfiguracao = new DAL.ConfiguracaoDAL();
            // The filter is Tela IN (screen names) OR Config IN (config names), so a row is
            // removed if its Tela is one of the five screen names or its Config is
            // AnalyticsLastSyncConfig; the embedded line break and spaces only format the SQL
            // text.
            dbConfiguracao.where = DALCore.Databases.SqlRecords.SqlFilter.inForStringOnlyField<int>(() => dbConfiguracao.tbl.Tela, getNomeTelasConfiguracoes()) + " OR\r\n                                      " + DALCore.Databases.SqlRecords.SqlFilter.inForStringOnlyField<int>(() => dbConfiguracao.tbl.Config, getNomeConfig());
            dbConfiguracao.del();

            // The Filial rows are kept; only their document number and series columns are reset.
            DAL.FilialDAL dbFilial = new DAL.FilialDAL();
            // The field list is a comma-separated set of eight assignments, one for each NFe,
            // NFCe, MDFe and Nfse number and series column, each tied to a parameter named after
            // that column.
            dbFilial.field = DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => dbFilial.tbl.NFe_Numero) + ",\r\n                                " +
                              DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => dbFilial.tbl.NFe_Serie) + ", \r\n                                " +
                              DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => dbFilial.tbl.NFCe_Numero) + ",\r\n                                " +
                              DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => dbFilial.tbl.NFCe_Serie) + ",\r\n                                " +
                              DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => dbFilial.tbl.MDFe_Numero) + ",\r\n                                " +
                              DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => dbFilial.tbl.MDFe_Serie) + ",\r\n                                " +
                              DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => dbFilial.tbl.NfseNumero) + ",\r\n                                " +
                              DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => dbFilial.tbl.NfseSerie);
            // The filter compares Codigo with its parameter, which is 0 below, so each Filial
            // whose Codigo is not 0 is updated; a null result from the helper becomes an empty
            // string.
            dbFilial.where = DALCore.Databases.SqlRecords.SqlFilter.notEqualOnlyField<int>(() => dbFilial.tbl.Codigo) ?? "";
            // There are nine Int parameters, all set to 0: eight feed the assignments above, so
            // each number and series becomes 0, and the last one feeds the Codigo filter. Each
            // name comes from SqlFilter.get on the same column where it is used, and that is what
            // links each parameter to its assignment or filter.
            dbFilial.param = new List<System.Data.SqlClient.SqlParameter>()
                                {
                                   DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => dbFilial.tbl.NFe_Numero, null, null), System.Data.SqlDbType.Int, 0),
                                   DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => dbFilial.tbl.NFe_Serie, null, null), System.Data.SqlDbType.Int, 0),
                                   DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => dbFilial.tbl.NFCe_Numero, null, null), System.Data.SqlDbType.Int, 0),
                                   DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => dbFilial.tbl.NFCe_Serie, null, null), System.Data.SqlDbType.Int, 0),
                                   DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => dbFilial.tbl.MDFe_Numero, null, null), System.Data.SqlDbType.Int, 0),
                                   DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => dbFilial.tbl.MDFe_Serie, null, null), System.Data.SqlDbType.Int, 0),
                                   DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => dbFilial.tbl.NfseNumero, null, null), System.Data.SqlDbType.Int, 0),
                                   DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => dbFilial.tbl.NfseSerie, null, null), System.Data.SqlDbType.Int, 0),
                                   DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => dbFilial.tbl.Codigo, null, null), System.Data.SqlDbType.Int, 0)
                                };
            // Runs the update built from the field, where and param values set above.
            dbFilial.updateField();
        }

        /// <summary>
        /// Screen names whose Configuracao rows are deleted: the literal BRIDGE_CONFIG plus four
        /// BridgeConfigIFood constants. Adding a name here makes its rows part of the reset.
        /// </summary>
        private static List<string> getNomeTelasConfiguracoes()
        {
            return new List<string>()
            {
                "BRIDGE_CONFIG",
                Entity.Configs.BridgeConfigIFood.TelaNomeLojaIFood,
                Entity.Configs.BridgeConfigIFood.TelaDateExpireInIFood,
                Entity.Configs.BridgeConfigIFood.TelaIdLojaIFood,
                Entity.Configs.BridgeConfigIFood.TELA
            };
        }

        /// <summary>
        /// Config keys whose rows are deleted whatever their screen; the list holds only
        /// AnalyticsLastSyncConfig.
        /// </summary>
        private static List<string> getNomeConfig()
        {
            return new List<string>()
            {
                "AnalyticsLastSyncConfig"
            };
        }
        #endregion
    }
}
