/*
 * Loads and stores the service-order screen settings as string key/value rows through
 * ConfiguracaoBLL, one row per setting under the config's TELA. get builds a fresh
 * OrdemServicoConfig, converts each row's Valor into the typed property whose key matches, and
 * then loads the two Operacao objects whose codes it read. save writes every property back as a
 * string under the same 54 keys, each row stamped with the logged-in branch, so the two methods
 * must keep their key strings in step. getOperacaoPadrao, getVendedorPadrao and getClientePadrao
 * turn the stored codes and ids of a loaded config into entity objects, returning a new empty
 * entity when the code or id fails its check.
 */
#region

using System;
using System.Collections.Generic;
using DALCore.Databases;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Extensions;
using TIPO_PERMISSAO = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

#endregion

namespace BLL.Configs
{
    /// <summary>
    /// Has only static members and holds no state, so every call reads or writes the settings store
    /// afresh.
    /// </summary>
    public class OrdemServicoConfigBLL
    {
        /// <summary>
        /// Properties start at whatever the OrdemServicoConfig constructor gives them and are
        /// overwritten only for keys found in the stored rows. A setting with no row keeps that
        /// starting value, and with no rows at all nothing in the loop changes the config.
        /// </summary>
        public static OrdemServicoConfig get()
        {
            // TELA is read from the new instance, so the screen key used for loading comes from
            // OrdemServicoConfig itself. It is the same property that save stamps on every row it
            // writes.
            var config = new OrdemServicoConfig();
            // The rows come back with Valor as raw text. All conversion to Guid, int and bool
            // happens in the loop below, and any further filtering of rows is up to listByTela.
            List<Configuracao> configuracoes = ConfiguracaoBLL.listByTela(config.TELA);
            // Rows are applied in list order, so if the same key appears twice the later row's
            // value wins. A row whose key matches no branch is skipped without error.
            foreach (var c in configuracoes)
            {
                // string.Equals compares ordinally and is case-sensitive, so "focopadrao" would
                // not match "FocoPadrao". Each row walks the chain until a key matches, which is
                // up to 54 comparisons. A match converts Valor with the Util.Extensions helper for
                // the property's type (toGuid, toInt, toBool or toString). TipoParcelamentoPadrao
                // alone is assigned the raw string, in line with save, which also writes it
                // unconverted.
                if (c.Config.Equals("FuncionarioPadrao"))
                    config.FuncionarioPadrao = c.Valor.toGuid();
                else if (c.Config.Equals("ClientePadrao"))
                    config.ClientePadrao = c.Valor.toGuid();
                else if (c.Config.Equals("TabelaPadrao"))
                    config.TabelaPadrao = c.Valor.toGuid();
                else if (c.Config.Equals("SituacaoPadrao_Abertura_OS"))
                    config.SituacaoPadrao_Abertura_OS = c.Valor.toGuid();
                else if (c.Config.Equals("SituacaoPadrao_Fechamento_OS"))
                    config.SituacaoPadrao_Fechamento_OS = c.Valor.toGuid();
                else if (c.Config.Equals("SituacaoPadrao_Reabertura_OS"))
                    config.SituacaoPadrao_Reabertura_OS = c.Valor.toGuid();
                else if (c.Config.Equals("FocoPadrao"))
                    config.FocoPadrao = c.Valor.toInt();
                else if (c.Config.Equals("AbrirMaximizado"))
                    config.AbrirMaximizado = c.Valor.toBool();
                else if (c.Config.Equals("ExibirObsCliente"))
                    config.ExibirObsCliente = c.Valor.toBool();
                else if (c.Config.Equals("OperacaoPadrao__Codigo"))
                    config.OperacaoPadrao__Codigo = c.Valor.toInt();
                else if (c.Config.Equals("ComportNovoItem"))
                    config.ComportNovoItem = c.Valor.toString();
                else if (c.Config.Equals("ProdSemEstoque"))
                    config.ProdSemEstoque = c.Valor.toBool();
                else if (c.Config.Equals("ProdAlteraPreco"))
                    config.ProdAlteraPreco = c.Valor.toBool();
                else if (c.Config.Equals("VerificarEstoque"))
                    config.VerificarEstoque = c.Valor.toBool();
                else if (c.Config.Equals("VerificarEstoqueAntesRecebimento"))
                    config.VerificarEstoqueAntesRecebimento = c.Valor.toBool();
                else if (c.Config.Equals("MostrarTabelaCusto"))
                    config.MostrarTabelaCusto = c.Valor.toBool();
                else if (c.Config.Equals("QtdeManual"))
                    config.QtdeManual = c.Valor.toBool();
                else if (c.Config.Equals("AlteraTabelaRecalcula"))
                    config.AlteraTabelaRecalcula = c.Valor.toBool();
                else if (c.Config.Equals("ValidadeVenda"))
                    config.ValidadeVenda = c.Valor.toInt();
                else if (c.Config.Equals("CaixaPadrao"))
                    config.CaixaPadrao = c.Valor.toInt();
                else if (c.Config.Equals("ClienteAtraso"))
                    config.ClienteAtraso = c.Valor.toBool();
                else if (c.Config.Equals("VerificarContasVencidas"))
                    config.VerificarContasVencidas = c.Valor.toBool();
                else if (c.Config.Equals("VerificarLimiteCredito"))
                    config.VerificarLimiteCredito = c.Valor.toBool();
                else if (c.Config.Equals("NaoVenderSemLimite"))
                    config.NaoVenderSemLimite = c.Valor.toBool();
                else if (c.Config.Equals("PermiteCredito"))
                    config.PermiteCredito = c.Valor.toBool();
                else if (c.Config.Equals("TrocoEmCredito"))
                    config.TrocoEmCredito = c.Valor.toBool();
                else if (c.Config.Equals("BalancaUtiliza"))
                    config.BalancaUtiliza = c.Valor.toBool();
                else if (c.Config.Equals("BalancaDigitos"))
                    config.BalancaDigitos = c.Valor.toInt();
                else if (c.Config.Equals("BalancaEtiquetaTipoRetorno"))
                    config.BalancaEtiquetaTipoRetorno = c.Valor.toInt();
                else if (c.Config.Equals("PrintChaveAcesso"))
                    config.PrintChaveAcesso = c.Valor.toBool();
                else if (c.Config.Equals("EnvioEmailAutomaticamenteNFe"))
                    config.EnvioEmailAutomaticamenteNFe = c.Valor.toBool();
                else if (c.Config.Equals("HabilitaLabelVendedor"))
                    config.HabilitaLabelVendedor = c.Valor.toBool();
                else if (c.Config.Equals("TrocarVendedorAlteraMovProd"))
                    config.TrocarVendedorAlteraMovProd = c.Valor.toBool();
                else if (c.Config.Equals("HabilitarClienteComissionado1"))
                    config.HabilitarClienteComissionado1 = c.Valor.toBool();
                else if (c.Config.Equals("HabilitarClienteComissionado2"))
                    config.HabilitarClienteComissionado2 = c.Valor.toBool();
                else if (c.Config.Equals("AposEfetivar"))
                    config.AposEfetivar = c.Valor.toInt();
                else if (c.Config.Equals("ManterVendedorDoMovimento"))
                    config.ManterVendedorDoMovimento = c.Valor.toBool();
                else if (c.Config.Equals("OperacaoPadraoNF__Codigo"))
                    config.OperacaoPadraoNF__Codigo = c.Valor.toInt();
                else if (c.Config.Equals("Exibir_Estoque"))
                    config.Exibir_Estoque = c.Valor.toBool();
                else if (c.Config.Equals("ExibirNumeroMesa"))
                    config.ExibirNumeroMesa = c.Valor.toBool();
                else if (c.Config.Equals("TrocoMomento"))
                    config.TrocoMomento = c.Valor.toInt();
                else if (c.Config.Equals("ExibirQtdeItens"))
                    config.ExibirQtdeItens = c.Valor.toBool();
                else if (c.Config.Equals("RecalcularProdutosMovimento"))
                    config.RecalcularProdutosMovimento = c.Valor.toBool();
                else if (c.Config.Equals("UtilizarTef"))
                    config.UtilizarTef = c.Valor.toBool();
                else if (c.Config.Equals("NaoExibirLimiteCredito"))
                    config.NaoExibirLimiteCredito = c.Valor.toBool();
                else if (c.Config.Equals("HabilitarVendedor2"))
                    config.HabilitarVendedor2 = c.Valor.toBool();
                else if (c.Config.Equals("TipoTelaRecebimento"))
                    config.TipoTelaRecebimento = c.Valor.toInt();
                else if (c.Config.Equals("ExibirAlertaSpc"))
                    config.ExibirAlertaSpc = c.Valor.toBool();
                else if (c.Config.Equals("TipoOrdemServicoPadrao__Ide"))
                    config.TipoOrdemServicoPadrao__Ide = c.Valor.toGuid();
                else if (c.Config.Equals("ClienteBloqueado"))
                    config.ClienteBloqueado = c.Valor.toBool();
                else if (c.Config.Equals("TicketSorteio__Ide"))
                    config.TicketSorteio__Ide = c.Valor.toGuid();
                else if (c.Config.Equals("TipoParcelamentoPadrao"))
                    config.TipoParcelamentoPadrao = c.Valor;
                else if (c.Config.Equals("ImprimirBoletoComNfe"))
                    config.ImprimirBoletoComNfe = c.Valor.toBool();
                else if (c.Config.Equals("AlterarNfceParaNfeCasoCnpj"))
                    config.AlterarNfceParaNfeCasoCnpj = c.Valor.toBool();
            }

            // This runs after the loop, so the code is already in place whatever order the rows
            // arrived in. The lookup happens only for a nonzero code: a Valor that toInt turns
            // into 5 triggers OperacaoBLL.get, while one that gives 0 leaves OperacaoPadrao
            // untouched. The key passed to the lookup is read from OperacaoPadrao.Codigo.
            if (config.OperacaoPadrao__Codigo.isNotZero())
                config.OperacaoPadrao = OperacaoBLL.get(config.OperacaoPadrao.Codigo);

            // This is the same step for the NF operation. It is gated on OperacaoPadraoNF__Codigo
            // being nonzero and looks up OperacaoPadraoNF.Codigo.
            if (config.OperacaoPadraoNF__Codigo.isNotZero())
                config.OperacaoPadraoNF = OperacaoBLL.get(config.OperacaoPadraoNF.Codigo);

            // Each call returns a new object. Changes made to it are kept in memory only, until
            // the object is passed to save.
            return config;
        }

        /// <summary>
        /// Writes all 54 settings with one ConfiguracaoBLL.save call each, using the same key
        /// strings in the same order as get. A key added here without a branch in get would be
        /// stored but never loaded, and a branch in get with no call here would only ever see rows
        /// written elsewhere. Nothing in this method opens a transaction around the calls, unlike
        /// OrdemServicoViewConfigBLL.saveTransaction. Every call passes true as the second
        /// argument.
        /// </summary>
        public static void save(OrdemServicoConfig obj)
        {
            // Login.get.Filial.Codigo is read again for each row, so every row carries the current
            // login's branch. Values go through ToString, which stores bools as "True" or "False"
            // and Guids in the hyphenated 36-character form. get reads these back with toBool and
            // toGuid.
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "FuncionarioPadrao",
                    Valor = obj.FuncionarioPadrao.ToString()
                }
                , true
            );
            // Whatever id is stored here is what getClientePadrao resolves once a later get has
            // loaded it.
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "ClientePadrao",
                    Valor = obj.ClientePadrao.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "TabelaPadrao",
                    Valor = obj.TabelaPadrao.ToString()
                }
                , true
            );
            // The three SituacaoPadrao_*_OS ids are stored under separate keys and read back
            // separately with toGuid. Changing one does not touch the other two.
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "SituacaoPadrao_Abertura_OS",
                    Valor = obj.SituacaoPadrao_Abertura_OS.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "SituacaoPadrao_Fechamento_OS",
                    Valor = obj.SituacaoPadrao_Fechamento_OS.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "SituacaoPadrao_Reabertura_OS",
                    Valor = obj.SituacaoPadrao_Reabertura_OS.ToString()
                }
                , true
            );
            // FocoPadrao is an int written as decimal text, and get reads it back with toInt. The
            // int settings below (ValidadeVenda, CaixaPadrao, BalancaDigitos, AposEfetivar,
            // TrocoMomento, TipoTelaRecebimento) follow the same pattern.
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "FocoPadrao",
                    Valor = obj.FocoPadrao.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "AbrirMaximizado",
                    Valor = obj.AbrirMaximizado.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "ExibirObsCliente",
                    Valor = obj.ExibirObsCliente.ToString()
                }
                , true
            );
            // Only the operation's code is stored, not the OperacaoPadrao object. get uses this
            // code to decide whether to fetch the operation again.
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "OperacaoPadrao__Codigo",
                    Valor = obj.OperacaoPadrao__Codigo.ToString()
                }
                , true
            );
            // ComportNovoItem is written with ToString and read back with the lowercase toString
            // extension, so it round-trips as text.
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "ComportNovoItem",
                    Valor = obj.ComportNovoItem.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "ProdSemEstoque",
                    Valor = obj.ProdSemEstoque.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "ProdAlteraPreco",
                    Valor = obj.ProdAlteraPreco.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "VerificarEstoque",
                    Valor = obj.VerificarEstoque.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "VerificarEstoqueAntesRecebimento",
                    Valor = obj.VerificarEstoqueAntesRecebimento.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "MostrarTabelaCusto",
                    Valor = obj.MostrarTabelaCusto.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "QtdeManual",
                    Valor = obj.QtdeManual.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "AlteraTabelaRecalcula",
                    Valor = obj.AlteraTabelaRecalcula.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "ValidadeVenda",
                    Valor = obj.ValidadeVenda.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "CaixaPadrao",
                    Valor = obj.CaixaPadrao.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "ClienteAtraso",
                    Valor = obj.ClienteAtraso.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "VerificarContasVencidas",
                    Valor = obj.VerificarContasVencidas.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "VerificarLimiteCredito",
                    Valor = obj.VerificarLimiteCredito.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "NaoVenderSemLimite",
                    Valor = obj.NaoVenderSemLimite.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "PermiteCredito",
                    Valor = obj.PermiteCredito.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "TrocoEmCredito",
                    Valor = obj.TrocoEmCredito.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "BalancaUtiliza",
                    Valor = obj.BalancaUtiliza.ToString()
                }
                , true
            );
            // BalancaDigitos and BalancaEtiquetaTipoRetorno are two separate ints, each saved
            // under its own key.
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "BalancaDigitos",
                    Valor = obj.BalancaDigitos.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "BalancaEtiquetaTipoRetorno",
                    Valor = obj.BalancaEtiquetaTipoRetorno.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "PrintChaveAcesso",
                    Valor = obj.PrintChaveAcesso.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "EnvioEmailAutomaticamenteNFe",
                    Valor = obj.EnvioEmailAutomaticamenteNFe.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "HabilitaLabelVendedor",
                    Valor = obj.HabilitaLabelVendedor.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "TrocarVendedorAlteraMovProd",
                    Valor = obj.TrocarVendedorAlteraMovProd.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "HabilitarClienteComissionado1",
                    Valor = obj.HabilitarClienteComissionado1.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "HabilitarClienteComissionado2",
                    Valor = obj.HabilitarClienteComissionado2.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "AposEfetivar",
                    Valor = obj.AposEfetivar.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "ManterVendedorDoMovimento",
                    Valor = obj.ManterVendedorDoMovimento.ToString()
                }
                , true
            );
            // As with OperacaoPadrao__Codigo, only the code is stored here. get fetches
            // OperacaoPadraoNF again only when the code it reads is nonzero.
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "OperacaoPadraoNF__Codigo",
                    Valor = obj.OperacaoPadraoNF__Codigo.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "Exibir_Estoque",
                    Valor = obj.Exibir_Estoque.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "ExibirNumeroMesa",
                    Valor = obj.ExibirNumeroMesa.ToString()
                }
                , true
            );

            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "TrocoMomento",
                    Valor = obj.TrocoMomento.ToString()
                }
                , true
            );

            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "ExibirQtdeItens",
                    Valor = obj.ExibirQtdeItens.ToString()
                }
                , true
            );
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "RecalcularProdutosMovimento",
                    Valor = obj.RecalcularProdutosMovimento.ToString()
                }
                , true
            );

            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "UtilizarTef",
                    Valor = obj.UtilizarTef.ToString()
                }
                , true
            );

            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "NaoExibirLimiteCredito",
                    Valor = obj.NaoExibirLimiteCredito.ToString()
                }
                , true);

            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "HabilitarVendedor2",
                    Valor = obj.HabilitarVendedor2.ToString()
                }
                , true);

            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "TipoTelaRecebimento",
                    Valor = obj.TipoTelaRecebimento.ToString()
                }
                , true);

            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "ExibirAlertaSpc",
                    Valor = obj.ExibirAlertaSpc.ToString()
                }
                , true);

            // This Guid id is read back with toGuid under the same key. The same applies to
            // TicketSorteio__Ide below.
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "TipoOrdemServicoPadrao__Ide",
                    Valor = obj.TipoOrdemServicoPadrao__Ide.ToString()
                }
                , true);

            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "ClienteBloqueado",
                    Valor = obj.ClienteBloqueado.ToString()
                }
                , true);

            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "TicketSorteio__Ide",
                    Valor = obj.TicketSorteio__Ide.ToString()
                }
                , true);

            // TipoParcelamentoPadrao is already text, so it is stored as is with no ToString call,
            // and get assigns it back unchanged.
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "TipoParcelamentoPadrao",
                    Valor = obj.TipoParcelamentoPadrao
                }
                , true);
            
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "ImprimirBoletoComNfe",
                    Valor = obj.ImprimirBoletoComNfe.ToString()
                }
                , true);
            
            // This is the last of the 54 keys. A new setting needs a call here and a matching
            // branch in get's chain.
            ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "AlterarNfceParaNfeCasoCnpj",
                    Valor = obj.AlterarNfceParaNfeCasoCnpj.ToString()
                }
                , true);
        }

        /// <summary>
        /// get fetches the operation for any nonzero code, but this helper does so only for codes
        /// above zero. For example, a code of -1 leads to a lookup in get but returns an empty new
        /// Operacao here. The code is read from the OperacaoPadrao object on the config passed in.
        /// </summary>
        public static Operacao getOperacaoPadrao(OrdemServicoConfig configTela)
        {
            // When there is no code, the result is a new Operacao rather than null. Callers
            // therefore get an object on that path and must look at its fields instead of testing
            // for null.
            return configTela.OperacaoPadrao.Codigo.isGreaterThanZero()
                ? OperacaoBLL.get(configTela.OperacaoPadrao.Codigo)
                : new Operacao();
        }

        /// <summary>
        /// The default salesperson id is taken from FuncionarioPadrao. It is resolved through
        /// FuncionarioBLL.getOnlyFuncionario, but only when the id passes isNotEmpty.
        /// </summary>
        public static Funcionario getVendedorPadrao(OrdemServicoConfig configTela)
        {
            // An id that fails isNotEmpty gives a new Funcionario instead of null, the same
            // pattern as the other two helpers.
            return configTela.FuncionarioPadrao.isNotEmpty()
                ? FuncionarioBLL.getOnlyFuncionario(configTela.FuncionarioPadrao)
                : new Funcionario();
        }

        /// <summary>
        /// Resolves the ClientePadrao id with Cli_ForBLL.get, passing true as the second argument.
        /// </summary>
        public static Cli_For getClientePadrao(OrdemServicoConfig configTela)
        {
            // An id that fails isNotEmpty gives a new Cli_For, so this branch never returns null.
            return configTela.ClientePadrao.isNotEmpty()
                ? Cli_ForBLL.get(configTela.ClientePadrao, true)
                : new Cli_For();
        }
    }
}
