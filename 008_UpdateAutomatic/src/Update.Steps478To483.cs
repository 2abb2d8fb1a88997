/*
 * Steps 478 to 483 of the automatic database update are static methods here, each appending a
 * progress line to UpdateAutomaticUI.logHistory, refreshing the log view and handing a T-SQL batch
 * to AtualizaBancoBLL.runCommandDB. Each batch is guarded by an INFORMATION_SCHEMA.COLUMNS check
 * or a row-existence check, so running a step twice does not add a column again or insert a
 * duplicate row. Steps 478 and 483 touch the same three Movimento_Produto dimension columns: 478
 * creates them as DECIMAL(18,2) and 483 widens them to DECIMAL(18,5). Because 483 does nothing for
 * a column that is not there yet, its effect relies on 478 having run first. Step 480 holds most
 * of the code and writes contingency web-service addresses into NFe_WebServices for every UF in
 * two lists from Entity.Filial. The methods share no state besides the UI log and the database
 * they change.
 */
using System;
using BLL;
using Util;

namespace UpdateAutomatic
{
    public partial class Update
    {
        #region RunCommandDB

        #region  483

        /// <summary>
        /// Widens the three dimension columns that upVersion478 created, raising the scale from 2
        /// to 5 decimal places while keeping precision 18. With precision 18 the integer part
        /// shrinks from 16 digits to 13, so a stored 12.34 becomes 12.34000. Any existing value of
        /// 10,000,000,000,000 or more would no longer fit, and SQL Server would reject the ALTER.
        /// Each column has its own batch, so one missing column does not stop the other two from
        /// being widened.
        /// </summary>
        public static void upVersion483()
        {
            string script = string.Empty;

            // The log line is added and shown before the batch runs, so if execution stops inside
            // runCommandDB the last visible message names the column being changed.
            UpdateAutomaticUI.logHistory.Add("          > Aumentando o tamanho do campo DimensaoLargura na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // IF EXISTS makes this a no-op on a database where the column was never created. NOT
            // NULL is repeated because ALTER COLUMN without it could leave the column nullable.
            // The change succeeds only while no row holds NULL, which the NOT NULL DEFAULT(0) from
            // step 478 already ensures.
            script = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                  TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'DimensaoLargura')
                        BEGIN
                            ALTER TABLE Movimento_Produto ALTER COLUMN DimensaoLargura DECIMAL(18,5) NOT NULL
                        END";
            AtualizaBancoBLL.runCommandDB(script);

            UpdateAutomaticUI.logHistory.Add("          > Aumentando o tamanho do campo DimensaoAltura na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // Same guarded widening for DimensaoAltura; it runs whether or not the DimensaoLargura
            // batch found its column.
            script = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                  TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'DimensaoAltura')
                        BEGIN
                            ALTER TABLE Movimento_Produto ALTER COLUMN DimensaoAltura DECIMAL(18,5) NOT NULL
                        END";
            AtualizaBancoBLL.runCommandDB(script);

            UpdateAutomaticUI.logHistory.Add("          > Aumentando o tamanho do campo DimensaoProfundidade na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // Same guarded widening for DimensaoProfundidade, the last of the three columns that
            // step 478 adds.
            script = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                  TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'DimensaoProfundidade')
                        BEGIN
                            ALTER TABLE Movimento_Produto ALTER COLUMN DimensaoProfundidade DECIMAL(18,5) NOT NULL
                        END";
            AtualizaBancoBLL.runCommandDB(script);
        }

        #endregion

        #region 482

        /// <summary>
        /// Sets Financeiro_Conta.SerieDfe to VARCHAR(5) NOT NULL when the column exists. SQL Server
        /// rejects this ALTER if any existing row holds NULL or a value longer than five
        /// characters, so data of that shape has to be cleaned before this step can pass.
        /// </summary>
        public static void upVersion482()
        {
            string script = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Ajustando o tamanho da coluna SerieDfe na tabela Financeiro_Conta");
            UpdateAutomaticUI.updateLog();
            // Guarded by IF EXISTS, so a database without the column is left untouched. The
            // semicolon inside BEGIN...END is only a statement terminator.
            script = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Financeiro_Conta'
                            AND COLUMN_NAME = 'SerieDfe')
                        BEGIN
                            ALTER TABLE Financeiro_Conta ALTER COLUMN SerieDfe VARCHAR(5) NOT NULL;
                        END";
            AtualizaBancoBLL.runCommandDB(script);
        }

        #endregion

        #region 481

        /// <summary>
        /// Adds an INT Status column to Movimento_Produto, Movimento_NFe and Movimento_Mesa, one
        /// guarded batch per table. Each column is NOT NULL DEFAULT(0), so SQL Server fills every
        /// existing row with 0 when it is added, and later inserts that omit Status also get 0.
        /// </summary>
        public static void upVersion481()
        {
            string script = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criamos o campo de Status no MovimentoProduto");
            UpdateAutomaticUI.updateLog();
            // IF NOT EXISTS keeps a rerun from failing with a duplicate-column error. A table that
            // already has a Status column of any type is left as it is.
            script = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Movimento_Produto'
                        AND COLUMN_NAME = 'Status'
                        )
                        BEGIN
                           ALTER TABLE Movimento_Produto ADD Status INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(script);

            UpdateAutomaticUI.logHistory.Add("          > Criamos o campo de Status no MovimentoNfe");
            UpdateAutomaticUI.updateLog();
            // Same pattern for Movimento_NFe. The table name in the check and in the ALTER must
            // match exactly for the guard to protect the ALTER.
            script = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Movimento_NFe'
                        AND COLUMN_NAME = 'Status'
                        )
                        BEGIN
                           ALTER TABLE Movimento_NFe ADD Status INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(script);

            UpdateAutomaticUI.logHistory.Add("          > Criamos o campo de Status no MovimentoMesa");
            UpdateAutomaticUI.updateLog();
            // Same pattern for Movimento_Mesa, the last of the three tables.
            script = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Movimento_Mesa'
                        AND COLUMN_NAME = 'Status'
                        )
                        BEGIN
                           ALTER TABLE Movimento_Mesa ADD Status INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(script);
        }

        #endregion

        #region 480

        /// <summary>
        /// Upserts contingency web-service URLs into NFe_WebServices, keyed by UF, Ambiente, Versao
        /// 4.0 and Servico. Rows for Ambiente 1 take the addresses held in variables without a
        /// Homologa/Homolog suffix, and rows for Ambiente 2 take the suffixed ones. The first loop
        /// writes six services per UF and the second writes five with a different host. A UF
        /// present in both lists therefore ends with the second loop's URLs for consulta, status,
        /// evento, autorização and retorno, and the first loop's URL for inutilização.
        /// </summary>
        public static void upVersion480()
        {
            // These six service addresses belong to the first list under Ambiente 1. Each is
            // pasted into the SQL text between single quotes, so any value placed here must not
            // contain an unescaped quote.
            string inutilizacaoNFe = "https://www.svc.fazenda.gov.br/NFeInutilizacao4/NFeInutilizacao4.asmx";
            string consultaNFe = "https://www.svc.fazenda.gov.br/NFeConsultaProtocolo4/NFeConsultaProtocolo4.asmx";
            string statusNFeConsulta = "https://www.svc.fazenda.gov.br/NFeStatusServico4/NFeStatusServico4.asmx";
            string recepcaoEventoNFe = "https://www.svc.fazenda.gov.br/NFeRecepcaoEvento4/NFeRecepcaoEvento4.asmx";
            string autorizacaoNFe = "https://www.svc.fazenda.gov.br/NFeAutorizacao4/NFeAutorizacao4.asmx";
            string retAutorizacaoNFe = "https://www.svc.fazenda.gov.br/NFeRetAutorizacao4/NFeRetAutorizacao4.asmx";

            // The matching six addresses written under Ambiente 2, using the same endpoint paths
            // on a different host.
            string inutilizacaoNFeHomologa = "https://hom.svc.fazenda.gov.br/NFeInutilizacao4/NFeInutilizacao4.asmx";
            string consultaNFeHomologa = "https://hom.svc.fazenda.gov.br/NFeConsultaProtocolo4/NFeConsultaProtocolo4.asmx";
            string statusNFeConsultaHomologa = "https://hom.svc.fazenda.gov.br/NFeStatusServico4/NFeStatusServico4.asmx";
            string recepcaoEventoNFeHomologa = "https://hom.svc.fazenda.gov.br/NFeRecepcaoEvento4/NFeRecepcaoEvento4.asmx";
            string autorizacaoNFeHomologa = "https://hom.svc.fazenda.gov.br/NFeAutorizacao4/NFeAutorizacao4.asmx";
            string retAutorizacaoNFeHomologa = "https://hom.svc.fazenda.gov.br/NFeRetAutorizacao4/NFeRetAutorizacao4.asmx";

            // These five addresses are used only by the second loop under Ambiente 1. The set has
            // no inutilização entry, so that service is never written for the second list.
            string consultaNFeRS = "https://nfe.svrs.rs.gov.br/ws/NfeConsulta/NfeConsulta4.asmx";
            string statusServicoNFeRS = "https://nfe.svrs.rs.gov.br/ws/NfeStatusServico/NfeStatusServico4.asmx";
            string recepcaoEventoNFeRS = "https://nfe.svrs.rs.gov.br/ws/recepcaoevento/recepcaoevento4.asmx";
            string autorizacaoNFeRS = "https://nfe.svrs.rs.gov.br/ws/NfeAutorizacao/NFeAutorizacao4.asmx";
            string retAutorizacaoNFeRS = "https://nfe.svrs.rs.gov.br/ws/NfeRetAutorizacao/NFeRetAutorizacao4.asmx";

            // Ambiente 2 counterparts of the five addresses above, in the same order of services.
            string consultaNFeRSHomolog = "https://nfe-homologacao.svrs.rs.gov.br/ws/NfeConsulta/NfeConsulta4.asmx";
            string statusServicoNFeRSHomolog = "https://nfe-homologacao.svrs.rs.gov.br/ws/NfeStatusServico/NfeStatusServico4.asmx";
            string recepcaoEventoNFeRSHomolog = "https://nfe-homologacao.svrs.rs.gov.br/ws/recepcaoevento/recepcaoevento4.asmx";
            string autorizacaoNFeRSHomolog = "https://nfe-homologacao.svrs.rs.gov.br/ws/NfeAutorizacao/NFeAutorizacao4.asmx";
            string retAutorizacaoNFeRSHomolog = "https://nfe-homologacao.svrs.rs.gov.br/ws/NfeRetAutorizacao/NFeRetAutorizacao4.asmx";

            // The five messages are logged once, before both loops rather than per UF, so the log
            // does not show which UF is being processed or how many statements run.
            UpdateAutomaticUI.logHistory.Add(" >  Atualizando WebService de consulta da NF-e Contingência");
            UpdateAutomaticUI.logHistory.Add(" >  Atualizando WebService de inutilização da NF-e Contingência");
            UpdateAutomaticUI.logHistory.Add(" >  Atualizando WebService de autorização da NF-e Contingência");
            UpdateAutomaticUI.logHistory.Add(" >  Atualizando WebService de retorno da autorização da NF-e Contingência");
            UpdateAutomaticUI.logHistory.Add(" >  Atualizando WebService de recepção de evento da NF-e Contingência");
            UpdateAutomaticUI.updateLog();
            // For each UF in listaUfSVCAN this loop issues twelve batches, one for each pairing of
            // the six services with the two Ambiente values, in the order written. An empty list
            // issues none.
            foreach (string ufLista in Entity.Filial.listaUfSVCAN)
            {
                // Doubling single quotes keeps a quote inside a UF value from closing the T-SQL
                // string literal it is spliced into. For example, O'X becomes O''X, which SQL
                // Server reads back as O'X.
                string UF = ufLista.Replace("'", "''");
                string script = string.Empty;

                #region Inutilizacao

                // If no row matches the four-column key, the batch inserts one with a fresh
                // NEWID() in Ide and Data_Alteracao set to 1900-01-01. Otherwise it only rewrites
                // URL and leaves Data_Alteracao and Ide unchanged. If several rows share the key,
                // the UPDATE changes all of them. The key must be spelled identically in the
                // EXISTS check and in the UPDATE's WHERE, or a rerun could insert a second row.
                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'InutilizacaoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 1, '" + inutilizacaoNFe + "', 'InutilizacaoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + inutilizacaoNFe + "' WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'InutilizacaoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                // Same upsert for Ambiente 2 with the suffixed inutilização address. Ambiente
                // appears both in the key and in the inserted values, so the two must stay equal.
                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'InutilizacaoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 2, '" + inutilizacaoNFeHomologa + "', 'InutilizacaoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + inutilizacaoNFeHomologa + "' WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'InutilizacaoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                #endregion

                #region Consulta

                // Consulta service, Ambiente 1. From here on, each region repeats the upsert with
                // only the Servico name, the Ambiente and the URL changing.
                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'ConsultaNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 1, '" + consultaNFe + "', 'ConsultaNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + consultaNFe + "' WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'ConsultaNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'ConsultaNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 2, '" + consultaNFeHomologa + "', 'ConsultaNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + consultaNFeHomologa + "' WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'ConsultaNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);
                #endregion

                #region Status Servico

                // The string 'StatusServicoNFeContingencia' is the lookup key for this pair, so
                // changing its spelling here would create new rows rather than update the ones
                // from a prior run.
                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'StatusServicoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 1, '" + statusNFeConsulta + "', 'StatusServicoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + statusNFeConsulta + "' WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'StatusServicoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'StatusServicoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 2, '" + statusNFeConsultaHomologa + "', 'StatusServicoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + statusNFeConsultaHomologa + "' WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'StatusServicoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                #endregion

                #region Recepcao Evento

                // Recepção de evento pair, written for Ambiente 1 and then Ambiente 2.
                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'RecepcaoEventoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 1, '" + recepcaoEventoNFe + "', 'RecepcaoEventoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + recepcaoEventoNFe + "' WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'RecepcaoEventoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'RecepcaoEventoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 2, '" + recepcaoEventoNFeHomologa + "', 'RecepcaoEventoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + recepcaoEventoNFeHomologa + "' WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'RecepcaoEventoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                #endregion

                #region Autorizacao

                // Autorização pair, written for Ambiente 1 and then Ambiente 2.
                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'AutorizacaoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 1, '" + autorizacaoNFe + "', 'AutorizacaoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + autorizacaoNFe + "' WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'AutorizacaoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'AutorizacaoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 2, '" + autorizacaoNFeHomologa + "', 'AutorizacaoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + autorizacaoNFeHomologa + "' WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'AutorizacaoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                #endregion

                #region Ret Autorizacao

                // Retorno da autorização pair, the last of the six services written for each UF of
                // this list.
                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'RetAutorizacaoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 1, '" + retAutorizacaoNFe + "', 'RetAutorizacaoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + retAutorizacaoNFe + "' WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'RetAutorizacaoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'RetAutorizacaoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 2, '" + retAutorizacaoNFeHomologa + "', 'RetAutorizacaoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + retAutorizacaoNFeHomologa + "' WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'RetAutorizacaoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                #endregion
            }

            // Second pass over listaUfSVCRS with the five addresses on the other host, issuing ten
            // batches per UF. It runs after the first loop finishes, which is why its URLs are the
            // ones kept for a UF that appears in both lists.
            foreach (string ufLista in Entity.Filial.listaUfSVCRS)
            {
                // The same quote doubling as in the first loop is needed here because UF is scoped
                // to each loop body.
                string UF = ufLista.Replace("'", "''");
                string script = string.Empty;

                #region Consulta

                // Uses the same key as the first loop's consulta rows. For a shared UF this takes
                // the UPDATE branch and replaces the URL written moments earlier.
                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'ConsultaNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 1, '" + consultaNFeRS + "', 'ConsultaNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + consultaNFeRS + "' WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'ConsultaNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'ConsultaNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 2, '" + consultaNFeRSHomolog + "', 'ConsultaNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + consultaNFeRSHomolog + "' WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'ConsultaNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                #endregion

                #region Status Servico

                // Status service pair for this list, replacing the first loop's status URLs for
                // any shared UF.
                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'StatusServicoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 1, '" + statusServicoNFeRS + "', 'StatusServicoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + statusServicoNFeRS + "' WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'StatusServicoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'StatusServicoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 2, '" + statusServicoNFeRSHomolog + "', 'StatusServicoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + statusServicoNFeRSHomolog + "' WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'StatusServicoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                #endregion

                #region Recepcao Evento

                // Recepção de evento pair for this list, with the same key as the first loop's
                // rows.
                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'RecepcaoEventoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 1, '" + recepcaoEventoNFeRS + "', 'RecepcaoEventoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + recepcaoEventoNFeRS + "' WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'RecepcaoEventoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'RecepcaoEventoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 2, '" + recepcaoEventoNFeRSHomolog + "', 'RecepcaoEventoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + recepcaoEventoNFeRSHomolog + "' WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'RecepcaoEventoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                #endregion

                #region Autorizacao

                // Autorização pair for this list, with the same key as the first loop's rows.
                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'AutorizacaoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 1, '" + autorizacaoNFeRS + "', 'AutorizacaoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + autorizacaoNFeRS + "' WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'AutorizacaoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'AutorizacaoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 2, '" + autorizacaoNFeRSHomolog + "', 'AutorizacaoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + autorizacaoNFeRSHomolog + "' WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'AutorizacaoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                #endregion

                #region Ret Autorizacao

                // Last service of the second list. No Inutilizacao region follows, so a UF that
                // appears only in this list gets no InutilizacaoNFeContingencia row from this
                // step.
                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'RetAutorizacaoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 1, '" + retAutorizacaoNFeRS + "', 'RetAutorizacaoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + retAutorizacaoNFeRS + "' WHERE UF = '" + UF + "' AND Ambiente = 1 AND Versao = 4.0 AND Servico = 'RetAutorizacaoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                script = @"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'RetAutorizacaoNFeContingencia')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + UF + "', 2, '" + retAutorizacaoNFeRSHomolog + "', 'RetAutorizacaoNFeContingencia', 4.0, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                "                    UPDATE NFe_WebServices SET URL='" + retAutorizacaoNFeRSHomolog + "' WHERE UF = '" + UF + "' AND Ambiente = 2 AND Versao = 4.0 AND Servico = 'RetAutorizacaoNFeContingencia'\r\n" +
                "                END";
                AtualizaBancoBLL.runCommandDB(script);

                #endregion
            }
        }

        #endregion

        #region 479

        /// <summary>
        /// Changes ClasseImposto.Nome to VARCHAR(max) NOT NULL when the column exists. Existing
        /// text always fits in VARCHAR(max), but NOT NULL still requires that no row holds NULL in
        /// Nome.
        /// </summary>
        public static void upVersion479()
        {
            string script = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Aumentando o tamanho do campo de nome da classe imposto");
            UpdateAutomaticUI.updateLog();
            // IF EXISTS means a database without ClasseImposto.Nome is left unchanged and no error
            // is raised.
            script = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'ClasseImposto'
                        AND COLUMN_NAME = 'Nome'
                        )
                        BEGIN
                            ALTER TABLE ClasseImposto ALTER COLUMN Nome VARCHAR(max) NOT NULL
                        END";
            AtualizaBancoBLL.runCommandDB(script);
        }

        #endregion

        #region 478

        /// <summary>
        /// Adds DimensaoLargura, DimensaoAltura and DimensaoProfundidade to Movimento_Produto as
        /// DECIMAL(18,2) NOT NULL DEFAULT(0), each in its own guarded batch. Existing rows get 0,
        /// which lets upVersion483 later widen the columns while keeping NOT NULL. With scale 2, a
        /// value such as 1.2345 is stored rounded to 1.23 until step 483 raises the scale.
        /// </summary>
        public static void upVersion478()
        {
            string script = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo DimensaoLargura na tabela de Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // IF NOT EXISTS lets the step run again without a duplicate-column error. If the
            // column already exists with another type, it is left that way.
            script = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                TABLE_NAME = 'Movimento_Produto'
                                AND COLUMN_NAME = 'DimensaoLargura')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD DimensaoLargura DECIMAL(18,2) NOT NULL DEFAULT(0);
                            END";
            AtualizaBancoBLL.runCommandDB(script);

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo DimensaoAltura na tabela de Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // Same guarded add for DimensaoAltura, run whether or not the previous column already
            // existed.
            script = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'DimensaoAltura')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD DimensaoAltura DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(script);

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo DimensaoProfundidade na tabela de Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // Same guarded add for DimensaoProfundidade; step 483 later widens all three columns
            // in the same order.
            script = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'DimensaoProfundidade')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD DimensaoProfundidade DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(script);
        }

        #endregion

        #endregion
    }
}
