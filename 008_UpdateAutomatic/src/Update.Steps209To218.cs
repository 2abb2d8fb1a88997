/*
 * Applies database schema upgrades for version steps 209 to 218, one public static method per
 * step, mostly by adding columns to existing tables. Steps 212 and 218 also fill new columns from
 * data already in the database. Each method adds a progress line to UpdateAutomaticUI.logHistory
 * and calls updateLog before its first command, then passes T-SQL scripts one at a time to
 * AtualizaBancoBLL.runCommandDB. Every ALTER TABLE is wrapped in an INFORMATION_SCHEMA.COLUMNS
 * existence check, so a repeated run skips columns that already exist. Statements that copy data
 * are sent in separate calls placed after the ALTERs that create the columns they use.
 */
using Microsoft.Win32;
using System.Windows;
using System.Security.Principal;
using System.Security.Permissions;
using Util;
using Util.Extensions;
using BLL;
using Entity;

namespace UpdateAutomatic {
    public partial class Update {
        /// <summary>
        /// Adds fourteen stock-posting columns to Movimento_Produto and one flag to Operacao. It
        /// then copies posting and reversal details from each Movimento row onto its product lines.
        /// The column additions must finish before the two UPDATEs run, because those UPDATEs name
        /// the new columns.
        /// </summary>
        public static void upVersion218() {
            var strSql = string.Empty;

            // One log line covers all fourteen Movimento_Produto additions below, because those
            // commands do not log individually. If one of them throws, this group line is the last
            // entry in the log.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando colunas de controle de baixa de estoque na tabela Movimento Produto");
            UpdateAutomaticUI.updateLog();

            // Because the column is NOT NULL with a DEFAULT, SQL Server fills every existing row
            // with 0 when the column is added. Rows the backfill below does not match keep that 0.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Efetivado_Estoque')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Efetivado_Estoque BIT NOT NULL DEFAULT(0)
                        END";
            // The existence check and the ALTER are sent together as one script. On a rerun where
            // the column already exists, the script does nothing instead of failing with a
            // duplicate column name.
            AtualizaBancoBLL.runCommandDB(strSql);

            // Existing rows get midnight on 1900-01-01 as the default. The first UPDATE below
            // overwrites it with Movimento.EfetivadoEstoqueData only for matched lines.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Efetivado_Estoque_Data')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Efetivado_Estoque_Data DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            // Filled by the first UPDATE from Movimento.Efetivado_Estoque_Por__Ide. Rows that
            // UPDATE does not match keep the literal default given here.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Efetivado_Estoque_Por')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Efetivado_Estoque_Por UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            // The machine MAC, machine name and version columns are each VARCHAR(20). Values
            // copied into them by the backfill from Movimento must fit that width.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Efetivado_Estoque_Machine_Mac')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Efetivado_Estoque_Machine_Mac VARCHAR(20) NOT NULL DEFAULT('')
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Efetivado_Estoque_Machine_Name')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Efetivado_Estoque_Machine_Name VARCHAR(20) NOT NULL DEFAULT('')
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Efetivado_Estoque_Versao')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Efetivado_Estoque_Versao VARCHAR(20) NOT NULL DEFAULT('')
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            // The Desefetivado_ columns mirror the Efetivado_ set one for one. They are filled
            // only by the second UPDATE, which selects movements with Movimento.Desefetivado = 1.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Desefetivado_Estoque')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Desefetivado_Estoque BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Desefetivado_Estoque_Data')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Desefetivado_Estoque_Data DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Desefetivado_Estoque_Por')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Desefetivado_Estoque_Por UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Desefetivado_Estoque_Machine_Mac')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Desefetivado_Estoque_Machine_Mac VARCHAR(20) NOT NULL DEFAULT('')
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Desefetivado_Estoque_Machine_Name')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Desefetivado_Estoque_Machine_Name VARCHAR(20) NOT NULL DEFAULT('')
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Desefetivado_Estoque_Versao')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Desefetivado_Estoque_Versao VARCHAR(20) NOT NULL DEFAULT('')
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            // Both Bridge flags are filled by the first UPDATE, including
            // Desefetivado_Estoque_Bridge, which comes from Movimento.Desefetivado_Estoque_Bridge.
            // The second UPDATE does not touch either flag.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Efetivado_Estoque_Bridge')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Efetivado_Estoque_Bridge BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Desefetivado_Estoque_Bridge')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Desefetivado_Estoque_Bridge BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            // Existing Operacao rows get 0 in the new column, and nothing in this method changes
            // that value afterwards.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando coluna de controle de baixa de estoque na tabela Operação");
            UpdateAutomaticUI.updateLog();
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Operacao'
                            AND COLUMN_NAME = 'Permite_Baixa_Parcial_Estoque')
                        BEGIN
                            ALTER TABLE Operacao ADD Permite_Baixa_Parcial_Estoque BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            // These data copies must stay below all the ALTERs. SQL Server fails to compile a
            // batch that references a column not yet in the table, so moving them earlier breaks
            // the first run on an old database.
            UpdateAutomaticUI.logHistory.Add("          > Atualizando informações de efetivação de estoque da tabela Movimento Produto");
            UpdateAutomaticUI.updateLog();
            // Joins each product line to its movement through Movimento__Ide = Ide and copies the
            // movement's posting details onto it. A line qualifies only when its movement has
            // EfetivadoEstoque = 1 and its tipo matches one of four values. Example: a posted
            // movement with two lines of those types gets its date, user, machine name, MAC and
            // Save_Versao written to both lines. A line of another type, or on a movement with the
            // flag at 0, keeps its defaults.
            strSql = @"UPDATE mp
                         SET mp.Efetivado_Estoque = m.EfetivadoEstoque,
                             mp.Efetivado_Estoque_Data = m.EfetivadoEstoqueData,
                             mp.Efetivado_Estoque_Por = m.Efetivado_Estoque_Por__Ide,
                             mp.Efetivado_Estoque_Bridge = m.Efetivado_Estoque_Bridge,
                             mp.Desefetivado_Estoque_Bridge = m.Desefetivado_Estoque_Bridge,
                             mp.Efetivado_Estoque_Machine_Name = m.Machine_Name_Alteracao,
                             mp.Efetivado_Estoque_Machine_Mac = m.Machine_Mac_Alteracao,
                             mp.Efetivado_Estoque_Versao = m.Save_Versao
                         FROM Movimento m
                         JOIN Movimento_Produto mp
                         ON m.Ide = mp.Movimento__Ide
                         WHERE m.EfetivadoEstoque = 1
                         AND (mp.tipo = '" + Entity.Movimento_Produto.TIPO.Saida.toStringDescription() + @"' 
                           OR mp.tipo = '" + Entity.Movimento_Produto.TIPO.Entrada.toStringDescription() + @"' 
                           OR mp.tipo = '" + Entity.Movimento_Produto.TIPO.Inventario.toStringDescription() + @"' 
                           OR mp.tipo = '" + Entity.Movimento_Produto.TIPO.Ajuste.toStringDescription() + @"')";
            AtualizaBancoBLL.runCommandDB(strSql);
            // Copies reversal details for movements with Desefetivado = 1, filtering tipo by the
            // literal codes written here. It runs after the first UPDATE, so a line whose movement
            // is both posted and reversed ends with both sets of columns filled. A rerun rewrites
            // the same values from Movimento, so the result does not change as long as Movimento
            // is unchanged.
            strSql = @"UPDATE mp
                         SET mp.Desefetivado_Estoque = m.Desefetivado,
                             mp.Desefetivado_Estoque_Data = m.Desefetivado_Data,
                             mp.Desefetivado_Estoque_Por = m.Desefetivado_Por__Ide,
                             mp.Desefetivado_Estoque_Machine_Name = m.Desefetivado_Machine_Name,
                             mp.Desefetivado_Estoque_Machine_Mac = m.Desefetivado_Machine_Mac,
                             mp.Desefetivado_Estoque_Versao = m.Desefetivado_Versao
                         FROM Movimento m
                         JOIN Movimento_Produto mp
                         ON m.Ide = mp.Movimento__Ide
                         WHERE m.Desefetivado = 1
                         AND (mp.tipo = 'S' 
                           OR mp.tipo = 'E' 
                           OR mp.tipo = 'I' 
                           OR mp.tipo = 'A')";
            AtualizaBancoBLL.runCommandDB(strSql);
        }
        /// <summary>
        /// Adds the Controle INT column to Financeiro_Conta. Existing rows receive 0 through the
        /// NOT NULL default.
        /// </summary>
        public static void upVersion217() {
            var strSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando coluna de Controle na tabela Financeiro Conta");
            UpdateAutomaticUI.updateLog();
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Financeiro_Conta'
                            AND COLUMN_NAME = 'Controle')
                        BEGIN
                            ALTER TABLE Financeiro_Conta ADD Controle INT NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);
        }
        /// <summary>
        /// Adds Desconto_Maximo_Perc, a DECIMAL(18,2) column, to the products table. Existing rows
        /// start at 0.
        /// </summary>
        public static void upVersion216() {
            var strSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna de Desconto Máximo na tabela Produtos");
            UpdateAutomaticUI.updateLog();
            // The guard is satisfied if either a table named Produtos or one named Produto already
            // has the column, and then no ALTER runs. Only when neither has it is the column
            // added, and always to Produtos.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto') AND COLUMN_NAME = 'Desconto_Maximo_Perc')
                        BEGIN
                            ALTER TABLE Produtos ADD Desconto_Maximo_Perc DECIMAL(18,2) NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);
        }
        /// <summary>
        /// Adds an INT Status column to the product price table. Existing rows start at 0.
        /// </summary>
        public static void upVersion215() {
            var strSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna Status na tabela Produto Preço");
            UpdateAutomaticUI.updateLog();
            // As in upVersion216, the guard checks two table names, Produtos_Preco and
            // ProdutoPreco, but the ALTER always targets Produtos_Preco. Finding the column under
            // either name skips the addition.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            (TABLE_NAME = 'Produtos_Preco' OR TABLE_NAME = 'ProdutoPreco') AND COLUMN_NAME = 'Status')
                        BEGIN
                            ALTER TABLE Produtos_Preco ADD Status INT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);
        }
        /// <summary>
        /// Adds four DECIMAL(18,2) amount columns, two on Financeiro_Caixa and two on
        /// Financeiro_Caixa_Mov. Each addition is logged separately, so the last log entry names
        /// the column being added when a command fails.
        /// </summary>
        public static void upVersion214() {
            var strSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Cartao_Credito na tabela de Financeiro_Caixa");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,2) stores up to 16 digits before the decimal point and 2 after. Existing
            // Financeiro_Caixa rows receive 0.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Financeiro_Caixa'
                            AND COLUMN_NAME = 'Cartao_Credito')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa ADD 
                                Cartao_Credito DECIMAL(18,2) NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Cartao_Debito na tabela de Financeiro_Caixa");
            UpdateAutomaticUI.updateLog();
            // Same shape as Cartao_Credito above, on the same table. The two checks are
            // independent, so a rerun adds only whichever column is still missing.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Financeiro_Caixa'
                            AND COLUMN_NAME = 'Cartao_Debito')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa ADD 
                                Cartao_Debito DECIMAL(18,2) NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Confere_Cartao_Credito na tabela de Financeiro_Caixa_Mov");
            UpdateAutomaticUI.updateLog();
            // The Confere_ pair goes on Financeiro_Caixa_Mov rather than Financeiro_Caixa.
            // Existing rows there also start at 0.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Financeiro_Caixa_Mov'
                            AND COLUMN_NAME = 'Confere_Cartao_Credito')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Mov ADD 
                                Confere_Cartao_Credito DECIMAL(18,2) NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Confere_Cartao_Debito na tabela de Financeiro_Caixa_Mov");
            UpdateAutomaticUI.updateLog();
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Financeiro_Caixa_Mov'
                            AND COLUMN_NAME = 'Confere_Cartao_Debito')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Mov ADD 
                                Confere_Cartao_Debito DECIMAL(18,2) NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);
        }
        /// <summary>
        /// Adds twelve BIT flags to Caixas, each checked, logged and sent separately. The first
        /// eight default to 0 and the last four default to 1.
        /// </summary>
        public static void upVersion213() {
            var strSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando as coluna de Resumo_Vendedor na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            // For the eight flags from here to Informacao_Sobre_Pessoas, existing Caixas rows
            // start with the flag at 0.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Caixas' AND 
                            COLUMN_NAME = 'Resumo_Vendedor')
                        BEGIN
                            ALTER TABLE Caixas ADD Resumo_Vendedor BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando as coluna de Resumo_Modo_Consumo na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Caixas' AND 
                            COLUMN_NAME = 'Resumo_Modo_Consumo')
                        BEGIN
                            ALTER TABLE Caixas ADD Resumo_Modo_Consumo BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando as coluna de Resumo_Movimento_Aberto na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Caixas' AND 
                            COLUMN_NAME = 'Resumo_Movimento_Aberto')
                        BEGIN
                            ALTER TABLE Caixas ADD Resumo_Movimento_Aberto BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando as coluna de Detalhamento_Cancelamento_Mov na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Caixas' AND 
                            COLUMN_NAME = 'Detalhamento_Cancelamento_Mov')
                        BEGIN
                            ALTER TABLE Caixas ADD Detalhamento_Cancelamento_Mov BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando as coluna de Detalhamento_Cancelamento_Item na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Caixas' AND 
                            COLUMN_NAME = 'Detalhamento_Cancelamento_Item')
                        BEGIN
                            ALTER TABLE Caixas ADD Detalhamento_Cancelamento_Item BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando as coluna de Isencao_Taxa_Servico na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Caixas' AND 
                            COLUMN_NAME = 'Isencao_Taxa_Servico')
                        BEGIN
                            ALTER TABLE Caixas ADD Isencao_Taxa_Servico BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando as coluna de Resumo_Produtos_Vendidos na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Caixas' AND 
                            COLUMN_NAME = 'Resumo_Produtos_Vendidos')
                        BEGIN
                            ALTER TABLE Caixas ADD Resumo_Produtos_Vendidos BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando as coluna de Informacao_Sobre_Pessoas na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Caixas' AND 
                            COLUMN_NAME = 'Informacao_Sobre_Pessoas')
                        BEGIN
                            ALTER TABLE Caixas ADD Informacao_Sobre_Pessoas BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando as coluna de Computado na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            // From Computado through Resumo_Caixa the default is 1, so every existing Caixas row
            // starts with these four flags set. If a column already exists, the guard skips it and
            // its current values are left alone.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Caixas' AND 
                            COLUMN_NAME = 'Computado')
                        BEGIN
                            ALTER TABLE Caixas ADD Computado BIT NOT NULL DEFAULT(1)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando as coluna de Fundo_Troco na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Caixas' AND 
                            COLUMN_NAME = 'Fundo_Troco')
                        BEGIN
                            ALTER TABLE Caixas ADD Fundo_Troco BIT NOT NULL DEFAULT(1)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando as coluna de Resumo_Vendas na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Caixas' AND 
                            COLUMN_NAME = 'Resumo_Vendas')
                        BEGIN
                            ALTER TABLE Caixas ADD Resumo_Vendas BIT NOT NULL DEFAULT(1)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando as coluna de Resumo_Caixa na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Caixas' AND 
                            COLUMN_NAME = 'Resumo_Caixa')
                        BEGIN
                            ALTER TABLE Caixas ADD Resumo_Caixa BIT NOT NULL DEFAULT(1)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);
        }
        /// <summary>
        /// Adds Quitacao_Filial__Codigo to Financeiro_Conta and seeds it from each row's
        /// Filial__Codigo. The seeding runs as a separate, later call so the column exists before
        /// the UPDATE referencing it is compiled.
        /// </summary>
        public static void upVersion212() {
            var strSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando coluna de Filial de quitação na tabela Financeiro Conta");
            UpdateAutomaticUI.updateLog();
            // New rows and existing rows get 0 here. The UPDATE below treats 0 as "not yet set".
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Financeiro_Conta'
                            AND COLUMN_NAME = 'Quitacao_Filial__Codigo')
                        BEGIN
                            ALTER TABLE Financeiro_Conta ADD Quitacao_Filial__Codigo INT NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);

            // Copies Filial__Codigo only into rows still at 0, so values already set are kept.
            // Example: a row with Filial__Codigo 3 goes from 0 to 3, and a rerun leaves it at 3. A
            // row whose Filial__Codigo is itself 0 stays 0 and is matched again on every rerun
            // with no change.
            strSql = @"BEGIN
                            UPDATE Financeiro_Conta
                            SET Quitacao_Filial__Codigo = Filial__Codigo
                            WHERE Quitacao_Filial__Codigo = 0;
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);
        }
        /// <summary>
        /// Adds a Data_Lancamento DATETIME column to Movimento_Produto. Nothing in this step fills
        /// it from other data.
        /// </summary>
        public static void upVersion211() {
            var strSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna de Data Lançamento na tabela Movimento Produto");
            UpdateAutomaticUI.updateLog();
            // Existing product lines receive midnight on 1900-01-01 through the NOT NULL default.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Data_Lancamento')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Data_Lancamento DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);
        }

        /// <summary>
        /// Adds the Bloquear_Boleto BIT flag to the Partner table. Existing rows start at 0.
        /// </summary>
        public static void upVersion210() {
            var strSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna Bloquear_Boleto na tabela Partners");
            UpdateAutomaticUI.updateLog();
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Partner'
                            AND COLUMN_NAME = 'Bloquear_Boleto')
                        BEGIN
                            ALTER TABLE Partner ADD Bloquear_Boleto BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);
        }
        /// <summary>
        /// Adds Sigla and Cor columns to OS_Situacao, logged as one step but sent as two separately
        /// guarded commands.
        /// </summary>
        public static void upVersion209() {
            var strSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando colunas de cor e sigla na tabela de Situação de OS");
            UpdateAutomaticUI.updateLog();
            // Sigla holds at most 3 characters and Cor at most 10. Existing rows receive each
            // column's default.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'OS_Situacao'
                            AND COLUMN_NAME = 'Sigla')
                        BEGIN
                            ALTER TABLE OS_Situacao ADD Sigla VARCHAR(3) NOT NULL DEFAULT('')
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);
            // Independent of the Sigla check, so if only one of the two columns exists, a rerun
            // adds the other.
            strSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'OS_Situacao'
                            AND COLUMN_NAME = 'Cor')
                        BEGIN
                            ALTER TABLE OS_Situacao ADD Cor VARCHAR(10) NOT NULL DEFAULT('')
                        END";
            AtualizaBancoBLL.runCommandDB(strSql);
        }
    }
}
