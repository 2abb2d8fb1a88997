/*
 * Loads and stores one screen's group of settings as text rows keyed by a setting name, converting
 * them to and from the typed fields of a Saida_Config. Reading runs from get through
 * ConfiguracaoBLL.listByTela and a chain of name comparisons that parses each row's text into its
 * field, then through fillConfig, which swaps bare operation codes for full records from
 * OperacaoBLL. Writing runs the other way: save turns each field into text and hands it to
 * ConfiguracaoBLL.save with the screen's TELA, the logged-in branch and the setting name. Setting
 * names are string literals in both get and save, so a name must be spelled the same in both for a
 * value to survive a save and reload. getValidadeVenda fetches one value on its own without
 * building the whole object.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Entity;
using Entity.Configs;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    /// <summary>
    /// Has no fields, so it keeps no state between calls. Each method works through
    /// ConfiguracaoBLL, OperacaoBLL or Login.get, so a result depends on the stored rows and the
    /// current login at the moment of the call.
    /// </summary>
    public class Saida_ConfigBLL
    {
        /// <summary>
        /// Builds the full settings object for the screen from whatever rows exist. A field with no
        /// row keeps the value the Saida_Config constructor gave it, so an empty list returns the
        /// defaults rather than failing. Rows whose name matches no branch of the chain are
        /// ignored. If one name appears twice, the later row wins, because each match overwrites
        /// the field.
        /// </summary>
        public static Saida_Config get()
        {
            // This instance supplies TELA, the key for the lookup, and all default values. It must
            // already hold non-null OperacaoPadrao, OperacaoGerarMovTotal and
            // OperacaoGerarMovParcial objects, because the chain assigns only their Codigo and
            // never creates them.
            Saida_Config obj = new Saida_Config();
            // One call fetches every row stored under this screen. The loop below then does the
            // per-setting matching in memory, so adding a setting means adding a branch here and a
            // save call below, not another fetch.
            List<Entity.Configuracao> lst = ConfiguracaoBLL.listByTela(obj.TELA);
            // For each row the first matching name picks both the field and the parser. Flags use
            // toBool; codes and counts use toInt; identifiers use Guid.Parse or toGuid.
            // ComportNovoItem, FocoPadrao and TipoParcelamentoPadrao keep the raw text.
            foreach(Entity.Configuracao c in lst)
            {
                // string.Equals compares ordinally and is case sensitive, so a stored name of
                // "prodsemestoque" matches nothing and ProdSemEstoque keeps its default.
                // ClientePadrao and the two SituacaoPadrao OS fields go through Guid.Parse, which
                // throws on null, empty or malformed text and so stops the whole load.
                // TabelaPadrao and TicketSorteio__Ide use the toGuid extension instead.
                // OperacaoPadrao, OperacaoGerarMovTotal__Codigo and
                // OperacaoGerarMovParcial__Codigo write into a nested object's Codigo. The other
                // operation codes land in flat int fields.
                if(c.Config.Equals("ProdSemEstoque"))
                    obj.ProdSemEstoque = c.Valor.toBool();
                else if(c.Config.Equals("ProdAlteraPreco"))
                    obj.ProdAlteraPreco = c.Valor.toBool();
                else if(c.Config.Equals("CaixaPadrao"))
                    obj.CaixaPadrao = c.Valor.toInt();
                else if(c.Config.Equals("BalancaUtiliza"))
                    obj.BalancaUtiliza = c.Valor.toBool();
                else if(c.Config.Equals("BalancaDigitos"))
                    obj.BalancaDigitos = c.Valor.toInt();
                else if(c.Config.Equals("BalancaEtiquetaTipoRetorno"))
                    obj.BalancaEtiquetaTipoRetorno = c.Valor.toInt();
                else if(c.Config.Equals("ClienteAtraso"))
                    obj.ClienteAtraso = c.Valor.toBool();
                else if(c.Config.Equals("VerificarContasVencidas"))
                    obj.VerificarContasVencidas = c.Valor.toBool();
                else if(c.Config.Equals("MostrarTabelaCusto"))
                    obj.MostrarTabelaCusto = c.Valor.toBool();
                else if(c.Config.Equals("PermiteCredito"))
                    obj.PermiteCredito = c.Valor.toBool();
                else if(c.Config.Equals("TrocoEmCredito"))
                    obj.TrocoEmCredito = c.Valor.toBool();
                else if(c.Config.Equals("PrintChaveAcesso"))
                    obj.PrintChaveAcesso = c.Valor.toBool();
                else if(c.Config.Equals("ComportNovoItem"))
                    obj.ComportNovoItem = c.Valor;
                else if(c.Config.Equals("HabilitaLabelVendedor"))
                    obj.HabilitaLabelVendedor = c.Valor.toBool();
                else if(c.Config.Equals("VerificarEstoque"))
                    obj.VerificarEstoque = c.Valor.toBool();
                else if(c.Config.Equals("VerificarEstoqueAntesRecebimento"))
                    obj.VerificarEstoqueAntesRecebimento = c.Valor.toBool();
                else if(c.Config.Equals("AlteraTabelaRecalcula"))
                    obj.AlteraTabelaRecalcula = c.Valor.toBool();
                else if(c.Config.Equals("OperacaoPadrao"))
                    obj.OperacaoPadrao.Codigo = c.Valor.toInt();
                else if(c.Config.Equals("ClientePadrao"))
                    obj.ClientePadrao = Guid.Parse(c.Valor);
                else if(c.Config.Equals("FuncionarioPadrao"))
                    obj.FuncionarioPadrao = c.Valor.toInt();
                else if(c.Config.Equals("AbrirMaximizado"))
                    obj.AbrirMaximizado = c.Valor.toBool();
                else if(c.Config.Equals("ManterVendedorDoMovimento"))
                    obj.ManterVendedorDoMovimento = c.Valor.toBool();
                else if(c.Config.Equals("TrocarVendedorAlteraMovProd"))
                    obj.TrocarVendedorAlteraMovProd = c.Valor.toBool();
                else if(c.Config.Equals("FocoPadrao"))
                    obj.FocoPadrao = c.Valor;
                else if(c.Config.Equals("SituacaoPadrao_Fechamento_OS"))
                    obj.SituacaoPadrao_Fechamento_OS = Guid.Parse(c.Valor);
                else if(c.Config.Equals("SituacaoPadrao_Reabertura_OS"))
                    obj.SituacaoPadrao_Reabertura_OS = Guid.Parse(c.Valor);
                else if(c.Config.Equals("OperacaoPadraoNF"))
                    obj.OperacaoPadraoNF = c.Valor.toInt();
                else if(c.Config.Equals("VerificarLimiteCredito"))
                    obj.VerificarLimiteCredito = c.Valor.toBool();
                else if(c.Config.Equals("VerificarPrestacoesEmAberto"))
                    obj.VerificarPrestacoesEmAberto = c.Valor.toBool();
                else if(c.Config.Equals("NaoVenderSemLimite"))
                    obj.NaoVenderSemLimite = c.Valor.toBool();
                else if(c.Config.Equals("TabelaPadrao"))
                    obj.TabelaPadrao = c.Valor.toGuid();
                else if(c.Config.Equals("OperacaoTroca__Codigo"))
                    obj.OperacaoTroca__Codigo = c.Valor.toInt();
                else if(c.Config.Equals("ExibirObsCliente"))
                    obj.ExibirObsCliente = c.Valor.toBool();
                else if(c.Config.Equals("OperacaoRetornoReserva__Codigo"))
                    obj.OperacaoRetornoReserva__Codigo = c.Valor.toInt();
                else if(c.Config.Equals("OperacaoBaixaReserva__Codigo"))
                    obj.OperacaoBaixaReserva__Codigo = c.Valor.toInt();
                else if(c.Config.Equals("QtdeManual"))
                    obj.QtdeManual = c.Valor.toBool();
                else if(c.Config.Equals("HabilitarClienteComissionado1"))
                    obj.HabilitarClienteComissionado1 = c.Valor.toBool();
                else if(c.Config.Equals("HabilitarClienteComissionado2"))
                    obj.HabilitarClienteComissionado2 = c.Valor.toBool();
                else if(c.Config.Equals("OperacaoGerarMovTotal__Codigo"))
                    obj.OperacaoGerarMovTotal.Codigo = c.Valor.toInt();
                else if(c.Config.Equals("OperacaoGerarMovParcial__Codigo"))
                    obj.OperacaoGerarMovParcial.Codigo = c.Valor.toInt();
                else if(c.Config.Equals("Recalcular_Produtos_Movimento"))
                    obj.Recalcular_Produtos_Movimento = c.Valor.toBool();
                else if(c.Config.Equals("ValidadeVenda"))
                    obj.ValidadeVenda = c.Valor.toInt();
                else if(c.Config.Equals("EnvioEmailAutomaticamenteNFe"))
                    obj.EnvioEmailAutomaticamenteNFe = c.Valor.toBool();
                else if(c.Config.Equals("GuiaPadrao"))
                    obj.GuiaPadrao = c.Valor.toInt();
                else if(c.Config.Equals("UtilizarTef"))
                    obj.UtilizarTef = c.Valor.toBool();
                else if(c.Config.Equals("InformacoesPedido"))
                    obj.InformacoesPedido = c.Valor.toBool();
                else if(c.Config.Equals("NaoExibirLimiteCredito"))
                    obj.NaoExibirLimiteCredito = c.Valor.toBool();
                else if(c.Config.Equals("BuscarOrcamentoAbertoAoTrocarCliente"))
                    obj.BuscarOrcamentoAbertoAoTrocarCliente = c.Valor.toInt();
                else if(c.Config.Equals("HabilitarVendedor2"))
                    obj.HabilitarVendedor2 = c.Valor.toBool();
                else if(c.Config.Equals("CalcularFreteAutomatico"))
                    obj.CalcularFreteAutomatico = c.Valor.toBool();
                else if(c.Config.Equals("TipoFretePadrao"))
                    obj.TipoFretePadrao = c.Valor.toInt();
                else if(c.Config.Equals("TipoTelaRecebimento"))
                    obj.TipoTelaRecebimento = c.Valor.toInt();
                else if(c.Config.Equals("ExibirAlertaSpc"))
                    obj.ExibirAlertaSpc = c.Valor.toBool();
                else if(c.Config.Equals("MostrarEntregaProgramada"))
                    obj.MostrarEntregaProgramada = c.Valor.toBool();
                else if(c.Config.Equals("IndicadorConsumidorFinal"))
                    obj.IndicadorConsumidorFinal = c.Valor.toInt();
                else if(c.Config.Equals("ImpressaoComprovanteTef"))
                    obj.ImpressaoComprovanteTef = c.Valor.toInt();
                else if(c.Config.Equals("ClienteBloqueado"))
                    obj.ClienteBloqueado = c.Valor.toBool();
                else if(c.Config.Equals("SomaCreditoClienteDeTodasFiliais"))
                    obj.SomaCreditoClienteDeTodasFiliais = c.Valor.toBool();
                else if(c.Config.Equals("TicketSorteio__Ide"))
                    obj.TicketSorteio__Ide = c.Valor.toGuid();
                else if(c.Config.Equals("ObrigatorioInformarClienteDevolucao"))
                    obj.ObrigatorioInformarClienteDevolucao = c.Valor.toBool();
                else if(c.Config.Equals("TipoParcelamentoPadrao"))
                    obj.TipoParcelamentoPadrao = c.Valor;

                else if (c.Config.Equals("ImprimirBoletoComNfe"))
                    obj.ImprimirBoletoComNfe = c.Valor.toBool();
                else if (c.Config.Equals("AlterarNfceParaNfeCasoCnpj"))
                    obj.AlterarNfceParaNfeCasoCnpj = c.Valor.toBool();
            }
            // Codes are turned into full operation records only after every row has been read.
            // That way the lookups see the final value of each code, whatever order the rows came
            // back in.
            return fillConfig(obj);
        }

        /// <summary>
        /// Replaces code-only operation references with the records returned by OperacaoBLL.get,
        /// making one call per operation whose code passes its check. A code that fails the check
        /// makes no OperacaoBLL call and leaves that field exactly as get left it. OperacaoPadrao
        /// is not touched here, so it carries only its Codigo.
        /// </summary>
        private static Saida_Config fillConfig(Saida_Config obj)
        {
            // Each successful lookup replaces the whole object reference. Anything held on the
            // previous instance besides its code is not carried over to the new record.
            if(obj.OperacaoTroca.Codigo.isNotZero())
                obj.OperacaoTroca = OperacaoBLL.get(obj.OperacaoTroca.Codigo);
            // The reserve operations keep their code in a flat int field and get the record in a
            // separate property. After a lookup, both OperacaoBaixaReserva__Codigo and
            // OperacaoBaixaReserva are populated.
            if (obj.OperacaoBaixaReserva__Codigo.isNotZero())
                obj.OperacaoBaixaReserva = OperacaoBLL.get(obj.OperacaoBaixaReserva__Codigo);
            // Uses the same pattern for the reserve-return operation. When the code check fails,
            // OperacaoRetornoReserva stays whatever the constructor set.
            if (obj.OperacaoRetornoReserva__Codigo.isNotZero())
                obj.OperacaoRetornoReserva = OperacaoBLL.get(obj.OperacaoRetornoReserva__Codigo);
            // Of the five checks, this is the only one that calls isGreaterThanZero rather than
            // isNotZero. The value tested is the nested Codigo that get filled from the
            // OperacaoGerarMovTotal__Codigo row.
            if (obj.OperacaoGerarMovTotal.Codigo.isGreaterThanZero())
                obj.OperacaoGerarMovTotal = OperacaoBLL.get(obj.OperacaoGerarMovTotal.Codigo);
            // The code tested here was placed on the nested placeholder by get. The record
            // returned by OperacaoBLL.get replaces that placeholder.
            if(obj.OperacaoGerarMovParcial.Codigo.isNotZero())
                obj.OperacaoGerarMovParcial = OperacaoBLL.get(obj.OperacaoGerarMovParcial.Codigo);
            // Returns the same instance it received, now mutated, which get passes straight back
            // to its caller.
            return obj;
        }

        /// <summary>
        /// Persists each setting as its own row made of the current login's branch, the object's
        /// TELA, the setting name and the value as text. Every call passes true as the second
        /// argument to ConfiguracaoBLL.save. The calls run one after another, so if one throws, the
        /// settings after it are never handed to ConfiguracaoBLL.save. Row order does not matter
        /// when reading back, because get matches by name.
        /// </summary>
        public static void save(Saida_Config obj)
        {
            // Login.get.Filial.Codigo is read again for every row. All rows therefore go to the
            // branch of whoever is logged in when save runs.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "ProdSemEstoque",
                Valor = obj.ProdSemEstoque.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "ProdAlteraPreco",
                Valor = obj.ProdAlteraPreco.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "CaixaPadrao",
                Valor = obj.CaixaPadrao.ToString()
            }, true);
            // bool.ToString writes "True" or "False"; the matching branch in get reads the text
            // back with toBool.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "BalancaUtiliza",
                Valor = obj.BalancaUtiliza.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "BalancaDigitos",
                Valor = obj.BalancaDigitos.ToString()
            }, true);
            // Stored with int.ToString; get reads BalancaEtiquetaTipoRetorno back with toInt, so
            // the value travels as decimal digits.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "BalancaEtiquetaTipoRetorno",
                Valor = obj.BalancaEtiquetaTipoRetorno.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "ClienteAtraso",
                Valor = obj.ClienteAtraso.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "VerificarContasVencidas",
                Valor = obj.VerificarContasVencidas.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "MostrarTabelaCusto",
                Valor = obj.MostrarTabelaCusto.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "PermiteCredito",
                Valor = obj.PermiteCredito.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "TrocoEmCredito",
                Valor = obj.TrocoEmCredito.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "PrintChaveAcesso",
                Valor = obj.PrintChaveAcesso.ToString()
            }, true);
            // ComportNovoItem is kept as raw text by get, so here ToString only passes the same
            // string through.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "ComportNovoItem",
                Valor = obj.ComportNovoItem.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "HabilitaLabelVendedor",
                Valor = obj.HabilitaLabelVendedor.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "VerificarEstoque",
                Valor = obj.VerificarEstoque.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "VerificarEstoqueAntesRecebimento",
                Valor = obj.VerificarEstoqueAntesRecebimento.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "AlteraTabelaRecalcula",
                Valor = obj.AlteraTabelaRecalcula.ToString()
            }, true);
            // Only the code of OperacaoPadrao is stored, never the record. This matches get, which
            // assigns just OperacaoPadrao.Codigo.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "OperacaoPadrao",
                Valor = obj.OperacaoPadrao.Codigo.ToString()
            }, true);
            // Guid.ToString writes the hyphenated default form, which Guid.Parse in get accepts
            // when reading ClientePadrao back.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "ClientePadrao",
                Valor = obj.ClientePadrao.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "FuncionarioPadrao",
                Valor = obj.FuncionarioPadrao.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "ManterVendedorDoMovimento",
                Valor = obj.ManterVendedorDoMovimento.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "TrocarVendedorAlteraMovProd",
                Valor = obj.TrocarVendedorAlteraMovProd.ToString()
            }, true);
            // Written after the vendor settings although get tests AbrirMaximizado earlier. Since
            // rows are matched by name, this ordering has no effect on loading.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "AbrirMaximizado",
                Valor = obj.AbrirMaximizado.ToString()
            }, true);
            // FocoPadrao is another raw-text setting; get assigns c.Valor to it without
            // conversion.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "FocoPadrao",
                Valor = obj.FocoPadrao.ToString()
            }, true);
            // Read back in get with Guid.Parse, so a row holding text that is not a valid GUID
            // makes the next get throw instead of falling back to a default.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "SituacaoPadrao_Fechamento_OS",
                Valor = obj.SituacaoPadrao_Fechamento_OS.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "SituacaoPadrao_Reabertura_OS",
                Valor = obj.SituacaoPadrao_Reabertura_OS.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "OperacaoPadraoNF",
                Valor = obj.OperacaoPadraoNF.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "VerificarLimiteCredito",
                Valor = obj.VerificarLimiteCredito.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "VerificarPrestacoesEmAberto",
                Valor = obj.VerificarPrestacoesEmAberto.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "NaoVenderSemLimite",
                Valor = obj.NaoVenderSemLimite.ToString()
            }, true);
            // Written with Guid.ToString but read back through toGuid rather than Guid.Parse,
            // unlike ClientePadrao.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "TabelaPadrao",
                Valor = obj.TabelaPadrao.ToString()
            }, true);
            // A flat int field, separate from the OperacaoTroca object that fillConfig inspects.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "OperacaoTroca__Codigo",
                Valor = obj.OperacaoTroca__Codigo.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "OperacaoRetornoReserva__Codigo",
                Valor = obj.OperacaoRetornoReserva__Codigo.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "OperacaoBaixaReserva__Codigo",
                Valor = obj.OperacaoBaixaReserva__Codigo.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "ExibirObsCliente",
                Valor = obj.ExibirObsCliente.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "QtdeManual",
                Valor = obj.QtdeManual.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "HabilitarClienteComissionado1",
                Valor = obj.HabilitarClienteComissionado1.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "HabilitarClienteComissionado2",
                Valor = obj.HabilitarClienteComissionado2.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "OperacaoGerarMovTotal__Codigo",
                Valor = obj.OperacaoGerarMovTotal__Codigo.ToString()
            }, true);
            // Writes the nested OperacaoGerarMovParcial.Codigo under the __Codigo name. get reads
            // that same name back into the nested object, so this pair round-trips.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "OperacaoGerarMovParcial__Codigo",
                Valor = obj.OperacaoGerarMovParcial.Codigo.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "Recalcular_Produtos_Movimento",
                Valor = obj.Recalcular_Produtos_Movimento.ToString()
            }, true);
            // This is the row getValidadeVenda reads on its own, under the key that method derives
            // from its expression.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "ValidadeVenda",
                Valor = obj.ValidadeVenda.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "EnvioEmailAutomaticamenteNFe",
                Valor = obj.EnvioEmailAutomaticamenteNFe.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "GuiaPadrao",
                Valor = obj.GuiaPadrao.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "UtilizarTef",
                Valor = obj.UtilizarTef.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "InformacoesPedido",
                Valor = obj.InformacoesPedido.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "NaoExibirLimiteCredito",
                Valor = obj.NaoExibirLimiteCredito.ToString()
            }, true);
            // Although the name reads like a flag, get parses BuscarOrcamentoAbertoAoTrocarCliente
            // with toInt, so it is stored as a number.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "BuscarOrcamentoAbertoAoTrocarCliente",
                Valor = obj.BuscarOrcamentoAbertoAoTrocarCliente.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "HabilitarVendedor2",
                Valor = obj.HabilitarVendedor2.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "CalcularFreteAutomatico",
                Valor = obj.CalcularFreteAutomatico.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "TipoFretePadrao",
                Valor = obj.TipoFretePadrao.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "TipoTelaRecebimento",
                Valor = obj.TipoTelaRecebimento.ToString()
            }, true);
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "ExibirAlertaSpc",
                Valor = obj.ExibirAlertaSpc.ToString()
            }, true);

            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "MostrarEntregaProgramada",
                Valor = obj.MostrarEntregaProgramada.ToString()
            }, true);

            // Uses the toString extension from Util.Extensions rather than ToString. get reads
            // IndicadorConsumidorFinal back with toInt.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "IndicadorConsumidorFinal",
                Valor = obj.IndicadorConsumidorFinal.toString()
            }, true);

            // Also uses the toString extension. get reads ImpressaoComprovanteTef back with toInt.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "ImpressaoComprovanteTef",
                Valor = obj.ImpressaoComprovanteTef.toString()
            }, true);

            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "ClienteBloqueado",
                Valor = obj.ClienteBloqueado.ToString()
            }, true);

            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "SomaCreditoClienteDeTodasFiliais",
                Valor = obj.SomaCreditoClienteDeTodasFiliais.ToString()
            }, true);

            // TicketSorteio__Ide is a GUID field that get reads back through toGuid.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "TicketSorteio__Ide",
                Valor = obj.TicketSorteio__Ide.ToString()
            }, true);

            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "ObrigatorioInformarClienteDevolucao",
                Valor = obj.ObrigatorioInformarClienteDevolucao.ToString()
            }, true);

            // Passed without conversion because get keeps TipoParcelamentoPadrao as raw text;
            // whatever string the field holds reaches ConfiguracaoBLL.save unchanged.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "TipoParcelamentoPadrao",
                Valor = obj.TipoParcelamentoPadrao
            }, true);

            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "ImprimirBoletoComNfe",
                Valor = obj.ImprimirBoletoComNfe.ToString()
            }, true);

            // Last row written. A setting added to the loading chain needs its own save call like
            // this one, or it will only ever show its default after a reload.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = "AlterarNfceParaNfeCasoCnpj",
                Valor = obj.AlterarNfceParaNfeCasoCnpj.ToString()
            }, true);
        }

        /// <summary>
        /// Returns only the ValidadeVenda value for the logged-in branch, without loading the other
        /// settings or resolving any operations. Unlike get, it passes the branch code to
        /// ConfiguracaoBLL directly.
        /// </summary>
        public static int getValidadeVenda()
        {
            // The setting name comes from Tool.GETNAME applied to an expression that selects
            // ValidadeVenda, not from the literal "ValidadeVenda" used by get and save. The two
            // must yield the same name for this to find the row save writes. The new Saida_Config
            // instances supply TELA and the expression's target. toInt converts the text that
            // getValor returns.
            return ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME<int, int>(x => new Saida_Config().ValidadeVenda), new Saida_Config().TELA).toInt();
        }
    }
}
