/*
 * Reads and writes rows of the Configuracao table, which are keyed by Filial, Tela and Config;
 * Valor holds either a plain value or a whole object serialized to JSON with Newtonsoft.Json. save
 * upserts one row, saveJson and saveJsonList serialize an object or a list into a single row
 * through save, and listConfiguracao returns rows by a substring match on Tela.
 * migrateBridgeToToken runs raw SQL through AtualizaBancoBLL.runCommandDB to create a bridge token
 * and stamp it on rows recorded from this machine, logging each step to UpdateAutomaticUI.
 */
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;
using DAL = UpdateAutomatic.DAL;

namespace UpdateAutomatic.BLL
{
    public class Configuracao_UABLL
    {
        /// <summary>
        /// Passes straight to the DAL; the bare throw hands callers the original exception with its
        /// stack trace.
        /// </summary>
        public static void setAutoUpdate(bool value)
        {
            try
            {
                DAL.Configuracao_UADAL.setAutoUpdate(value);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The SQL insert runs first, so a token created there is the one read back below. If the
        /// stored Token value does not parse as a GUID, TryParse leaves token at its default value.
        /// The nine tables are updated only when Ativado reads "True" in any letter case, and each
        /// update is preceded by a log line and a UI refresh.
        /// </summary>
        public static void migrateBridgeToToken()
        {
            string sCommand = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Criando token de cydaro do bridge");
            UpdateAutomaticUI.updateLog();
            // Adds a Token row holding a fresh NEWID() value under Filial 0 and BRIDGE_CONFIG. It
            // does so only when an Ativado row equal to 'true' exists and the inner check on Token
            // finds no row, so repeated runs do not keep inserting tokens.
            sCommand = @"IF EXISTS(SELECT * FROM Configuracao WHERE (Tela = 'BRIDGE_CONFIG' AND Config = 'Ativado' AND Valor = 'true'))
                        BEGIN
	                        IF NOT EXISTS(SELECT * FROM Configuracao WHERE (Tela = 'BRIDGE_CONFIG' AND Config = 'Token' AND Valor <> '00000000-0000-0000-0000-000000000000' ))
	                        BEGIN
		                        INSERT INTO Configuracao (Filial, Tela, Config, Valor) values (0, 'BRIDGE_CONFIG', 'Token', NEWID())
	                        END
                        END";

            AtualizaBancoBLL.runCommandDB(sCommand);

            Guid token;
            Guid.TryParse(DAL.Configuracao_UADAL.getValor(0, "Token", "BRIDGE_CONFIG"), out token);
            if (DAL.Configuracao_UADAL.getValor(0, "Ativado", "BRIDGE_CONFIG").Equals("True", StringComparison.InvariantCultureIgnoreCase))
            {
                UpdateAutomaticUI.logHistory.Add("          > Atualizando token do bridge para registros de Financeiro Caixa");
                UpdateAutomaticUI.updateLog();
                updateTokenByMacMachineName("Financeiro_Caixa", token);

                UpdateAutomaticUI.logHistory.Add("          > Atualizando token do bridge para registros de Movimento TEF");
                UpdateAutomaticUI.updateLog();
                updateTokenByMacMachineName("Movimento_TEF", token);

                UpdateAutomaticUI.logHistory.Add("          > Atualizando token do bridge para registros de Movimento Financeiro");
                UpdateAutomaticUI.updateLog();
                updateTokenByMacMachineName("Movimento_Financeiro", token);

                UpdateAutomaticUI.logHistory.Add("          > Atualizando token do bridge para registros de Movimento Produto");
                UpdateAutomaticUI.updateLog();
                updateTokenByMacMachineName("Movimento_Produto", token);

                UpdateAutomaticUI.logHistory.Add("          > Atualizando token do bridge para registros de Movimento NFe");
                UpdateAutomaticUI.updateLog();
                updateTokenByMacMachineName("Movimento_NFe", token);

                UpdateAutomaticUI.logHistory.Add("          > Atualizando token do bridge para registros de Movimento");
                UpdateAutomaticUI.updateLog();
                updateTokenByMacMachineName("Movimento", token);

                UpdateAutomaticUI.logHistory.Add("          > Atualizando token do bridge para registros de Financeiro Conta");
                UpdateAutomaticUI.updateLog();
                updateTokenByMacMachineName("Financeiro_Conta", token);

                UpdateAutomaticUI.logHistory.Add("          > Atualizando token do bridge para registros de Movimento OS");
                UpdateAutomaticUI.updateLog();
                updateTokenByMacMachineName("Movimento_OS", token);

                UpdateAutomaticUI.logHistory.Add("          > Atualizando token do bridge para registros de Movimento Mesa");
                UpdateAutomaticUI.updateLog();
                updateTokenByMacMachineName("Movimento_Mesa", token);
            }
        }

        /// <summary>
        /// Sets token on rows of the given table whose Save_Machine_Mac equals this machine's MAC
        /// address in upper case and whose TokenBridge still holds the all-zero GUID. Rows that
        /// already carry another token, and rows saved from other machines, are left as they are.
        /// </summary>
        private static void updateTokenByMacMachineName(string tableName, Guid token)
        {
            string sCommand = string.Empty;
            sCommand = @"UPDATE " + tableName + @" 
                         SET TokenBridge = '" + token.ToString() + @"'
                         WHERE Save_Machine_Mac = '" + Util.Tool.getMACAdderess().ToUpper() + @"'
                         AND TokenBridge = '00000000-0000-0000-0000-000000000000'";

            AtualizaBancoBLL.runCommandDB(sCommand);
        }

        /// <summary>
        /// Stores the whole object as JSON in Valor, under the Tela and Config the object itself
        /// reports; filial is -1 when not given. Data_Alteracao, Status and SaveWeb are not set
        /// here, so save writes whatever Configuracao initializes them to.
        /// </summary>
        internal static void saveJson<T>(T configTela, int filial = -1)
            where T : BaseConfig<T>
        {
            save(new Configuracao()
            {
                Filial = filial, Tela = configTela.Tela,
                Config = configTela.Config, Valor = Newtonsoft.Json.JsonConvert.SerializeObject(configTela)
            });
        }

        /// <summary>
        /// Upsert keyed on Filial, Tela and Config: it inserts when no row has that triple, and
        /// otherwise overwrites Valor, Data_Alteracao, Status and SaveWeb of the matching row. The
        /// key columns are rewritten with their own values. All seven values are sent as
        /// parameters, and ADO.NET treats a parameter whose value is a C# null as not supplied, so
        /// the command fails if any of these fields is null.
        /// </summary>
        internal static void save(Configuracao configuracao)
        {
            using (SqlConnection con = new SqlConnection(Entity.Connection.getCon()))
            {
                try
                {
                    con.Open();
                    string sCommand =
                    @"
                    IF NOT EXISTS (SELECT 1 FROM Configuracao WHERE Filial = @Filial AND TELA = @Tela AND Config = @Config)
                    BEGIN
                        INSERT INTO Configuracao
                               (Filial, Tela, Config, Valor, Data_Alteracao, Status, SaveWeb)
                        VALUES
                               (@Filial, @Tela, @Config, @Valor, @Data_Alteracao, @Status, @SaveWeb)
                    END
                    ELSE
                    BEGIN
                        UPDATE Configuracao SET Filial = @Filial, Tela = @Tela, Config = @Config, Valor = @Valor, Data_Alteracao = @Data_Alteracao, Status = @Status, SaveWeb = @SaveWeb
                        WHERE Filial = @Filial AND TELA = @Tela AND Config = @Config
                    END";

                    using (SqlCommand cmd = new SqlCommand(sCommand, con))
                    {
                        cmd.Parameters.AddWithValue("@Filial", configuracao.Filial);
                        cmd.Parameters.AddWithValue("@Tela", configuracao.Tela);
                        cmd.Parameters.AddWithValue("@Config", configuracao.Config);
                        cmd.Parameters.AddWithValue("@Valor", configuracao.Valor);
                        cmd.Parameters.AddWithValue("@Data_Alteracao", configuracao.Data_Alteracao);
                        cmd.Parameters.AddWithValue("@Status", configuracao.Status);
                        cmd.Parameters.AddWithValue("@SaveWeb", configuracao.SaveWeb);
                        cmd.ExecuteNonQuery();
                    }

                }
                catch
                {
                    // Rethrows unchanged, and the finally block still closes the connection.
                    throw;
                }
                finally
                {
                    con.Close();
                }
            }
        }
        /// <summary>
        /// Returns every row whose Tela contains the argument, or an empty list when nothing
        /// matches, never null. Because the match uses LIKE, '%' and '_' in tela act as wildcards,
        /// so 'BRIDGE_CONFIG' also matches text with any single character in place of the
        /// underscore.
        /// </summary>
        public static List<Configuracao> listConfiguracao(string tela)
        {
            List<Configuracao> listConfiguracao = new List<Configuracao>();
            using (SqlConnection con = new SqlConnection(Entity.Connection.getCon()))
            {
                try
                {
                    con.Open();
                    string sCommand = @"SELECT Filial, Tela, Config, Valor FROM Configuracao WHERE Tela LIKE @tela;";
                    using (SqlCommand cmd = new SqlCommand(sCommand, con))
                    {
                        // The command timeout reuses the ConnectTimeout value from the connection
                        // string.
                        cmd.CommandTimeout = Connection.getConnectionBuilder().ConnectTimeout;
                        cmd.Parameters.AddWithValue("@tela", "%" + tela + "%");
                        using (SqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                // GetInt32 and GetString require non-NULL columns of those types.
                                // A NULL in any of the four read columns raises an exception,
                                // which the catch rethrows.
                                Configuracao configuracao = new Configuracao()
                                {
                                    Filial = dataReader.GetInt32(0),
                                    Tela = dataReader.GetString(1),
                                    Config = dataReader.GetString(2),
                                    Valor = dataReader.GetString(3)
                                };

                                listConfiguracao.Add(configuracao);
                            }
                        }
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    con.Close();
                }
            }

            return listConfiguracao;
        }

        /// <summary>
        /// Serializes the whole list into one row. Tela and Config come from the first item, or
        /// from a new T when the list is empty, so an empty list is still saved as a JSON empty
        /// array under T's default key.
        /// </summary>
        public static void saveJsonList<T>(List<T> configsTela, int filial)
            where T : BaseConfig<T>, new()
        {
            Configuracao configuracao = new Configuracao() { Filial = filial };
            configuracao.Tela = (configsTela.FirstOrDefault() ?? new T()).Tela;
            configuracao.Config = (configsTela.FirstOrDefault() ?? new T()).Config;
            configuracao.Valor = Newtonsoft.Json.JsonConvert.SerializeObject(configsTela);

            save(configuracao);
        }
    }
}
