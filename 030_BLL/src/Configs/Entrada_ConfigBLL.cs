/*
 * Reads and writes the Entrada_Config settings as key/value rows through ConfiguracaoBLL, grouped
 * by the entity's TELA value. get starts from a new Entrada_Config, reads every row for that TELA
 * and copies each known value into its property, converting the stored text to bool, int or Guid.
 * For two code settings it also loads the linked PlanoConta1 and CentroCusto objects. save goes
 * the other way and writes one row per setting under the Filial code from Login.get. A setting
 * only survives a round trip when both methods use the same key and a matching text format, so any
 * new setting needs a change in both.
 */
using System;
using DAL;
using Entity;
using Entity.Configs;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    /// <summary>
    /// Has no fields: both methods are static, and all state lives in the Entrada_Config instance
    /// and the stored Configuracao rows.
    /// </summary>
    public class Entrada_ConfigBLL
    {
        /// <summary>
        /// Returns a filled Entrada_Config. A property with no matching row keeps the constructor's
        /// default, and PlanoConta1 and CentroCusto are loaded only when their code rows exist. If
        /// bool.Parse or Guid.Parse cannot read a row's text, it throws and the whole read is
        /// aborted.
        /// </summary>
        public static Entrada_Config get()
        {
            // The new instance supplies the TELA used for the query and the defaults for settings
            // that have no row.
            Entrada_Config obj = new Entrada_Config();

            // Rows are fetched by screen only. Each row holds its key in Config and its value as
            // text in Valor.
            var configs = ConfiguracaoBLL.listByTela(obj.TELA);

            // Rows are handled one at a time. If two rows share a key, the later one overwrites
            // the earlier, and a row with an unknown key falls through every branch and is
            // ignored.
            foreach (Configuracao config in configs)
            {
                // Each key here comes from the same Tool.GETNAME expression that save uses, and
                // the later settings use string literals that save repeats, so changing a key on
                // one side only drops that setting on the next read. The bool.Parse branches
                // accept only "True" or "False" in any case, which is what bool.ToString writes;
                // the other branches use the toBool, toInt and toGuid extensions instead.
                if (config.Config.Equals(Tool.GETNAME<string>(x => obj.Codigo_Padrao)))
                    obj.Codigo_Padrao = config.Valor;
                else if (config.Config.Equals(Tool.GETNAME<Guid>(x => obj.Tabela_Padrao_Custo)))
                    obj.Tabela_Padrao_Custo = Guid.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME<string>(x => obj.ComportNovoItem)))
                    obj.ComportNovoItem = config.Valor;
                else if (config.Config.Equals(Tool.GETNAME<bool>(x => obj.IgnorarDescontoCusto)))
                    obj.IgnorarDescontoCusto = bool.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME<int>(x => obj.PlanoContaFrete__Codigo)))
                    obj.PlanoContaFrete__Codigo = config.Valor.toInt();
                else if (config.Config.Equals(Tool.GETNAME<int>(x => obj.OperacaoPadrao)))
                    obj.OperacaoPadrao = config.Valor.toInt();
                else if (config.Config.Equals(Tool.GETNAME<bool>(x => obj.AtualizarNcm)))
                    obj.AtualizarNcm = bool.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME<bool>(x => obj.AtualizarComposicaoCusto)))
                    obj.AtualizarComposicaoCusto = bool.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME<bool>(x => obj.QtdeManual)))
                    obj.QtdeManual = config.Valor.toBool();
                else if (config.Config.Equals(Tool.GETNAME<bool>(x => obj.HabilitarClienteComissionado1)))
                    obj.HabilitarClienteComissionado1 = config.Valor.toBool();
                else if (config.Config.Equals(Tool.GETNAME<bool>(x => obj.HabilitarClienteComissionado2)))
                    obj.HabilitarClienteComissionado2 = config.Valor.toBool();
                else if (config.Config.Equals(Tool.GETNAME<bool>(x => obj.AdicionarDifalAntecipacaoIcmsCusto)))
                    obj.AdicionarDifalAntecipacaoIcmsCusto = config.Valor.toBool();
                else if (config.Config.Equals(Tool.GETNAME<bool>(x => obj.DesabilitarGeracaoEtiquetaRelacionado)))
                    obj.DesabilitarGeracaoEtiquetaRelacionado = config.Valor.toBool();
                else if (config.Config.Equals(Tool.GETNAME<int>(x => obj.PlanoConta1__Codigo)))
                {
                    // A stored code of 0 becomes 1: Valor "0" gives PlanoConta1__Codigo 1, and "7"
                    // stays 7. The substitute is stored only if save is called later.
                    obj.PlanoConta1__Codigo = config.Valor.toInt().isZero() ? 1 : config.Valor.toInt();
                    // Only the code is persisted. The PlanoConta1 object is rebuilt from the code
                    // on every read, using the code after the zero substitution.
                    obj.PlanoConta1 = PlanoConta1BLL.get(obj.PlanoConta1__Codigo);
                }
                else if (config.Config.Equals(Tool.GETNAME<int>(x => obj.CentroCusto__Codigo)))
                {
                    obj.CentroCusto__Codigo = config.Valor.toInt();
                    // Unlike PlanoConta1, the CentroCusto code is used as stored, zero included,
                    // and the object is loaded with false as the second argument.
                    obj.CentroCusto = CentroCustoBLL.get(obj.CentroCusto__Codigo, false);
                }
                else if (config.Config.Equals(Tool.GETNAME<bool>(x => obj.AbrirMaximizado)))
                    obj.AbrirMaximizado = config.Valor.toBool();
                else if (config.Config.Equals(Tool.GETNAME<bool>(x => obj.VerificarProdutosEncomendados)))
                    obj.VerificarProdutosEncomendados = config.Valor.toBool();
                else if (config.Config.Equals("BloquearEfetivacaoSemDataRecebimento"))
                    obj.BloquearEfetivacaoSemDataRecebimento = config.Valor.toBool();
                else if (config.Config.Equals("ImplementaImpostoRetidoProduto"))
                    obj.ImplementaImpostoRetidoProduto = config.Valor.toInt();
                else if (config.Config.Equals("HabilitarVendedor2"))
                    obj.HabilitarVendedor2 = config.Valor.toBool();
                else if (config.Config.Equals("FornecedorPadrao"))
                    obj.FornecedorPadrao = config.Valor.toGuid();
                else if (config.Config.Equals("FuncionarioPadrao"))
                    obj.FuncionarioPadrao = config.Valor.toGuid();
                else if (config.Config.Equals("VerificarProdutosPendentesEntrega"))
                    obj.VerificarProdutosPendentesEntrega = config.Valor.toBool();
                else if (config.Config.Equals("NaoIntegraIpiBcDifal"))
                    obj.NaoIntegraIpiBcDifal = config.Valor.toBool();
                else if (config.Config.Equals("HigienizadorFiscalAtivo"))
                    obj.HigienizadorFiscalAtivo = config.Valor.toBool();
                else if (config.Config.Equals("BloquearImportacaoCfopMovInvalido"))
                    obj.BloquearImportacaoCfopMovInvalido = config.Valor.toBool();
            }

            return obj;            
        }

        /// <summary>
        /// Writes each setting as its own Configuracao row, with one ConfiguracaoBLL.save call per
        /// setting in a fixed order; if a call throws, the settings after it are not written. The
        /// PlanoConta1 and CentroCusto objects are not stored, only their codes, which get uses to
        /// reload them.
        /// </summary>
        public static void save(Entrada_Config obj)
        {
            // Each row gets the Filial from Login.get, the entity's TELA, the setting key and the
            // value as text. Each setting gets a new Configuracao instance.
            Configuracao config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<string>(x => obj.Codigo_Padrao);
            // Codigo_Padrao is a string, so ToString returns the same text. A null value throws
            // here before the row is saved.
            config.Valor = obj.Codigo_Padrao.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<Guid>(x => obj.Tabela_Padrao_Custo);
            // Guid.ToString writes the standard hyphenated form, which Guid.Parse in get reads
            // back.
            config.Valor = obj.Tabela_Padrao_Custo.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<string>(x => obj.ComportNovoItem);
            config.Valor = obj.ComportNovoItem.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<bool>(x => obj.IgnorarDescontoCusto);
            config.Valor = obj.IgnorarDescontoCusto.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<int>(x => obj.PlanoContaFrete__Codigo);
            config.Valor = obj.PlanoContaFrete__Codigo.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<int>(x => obj.OperacaoPadrao);
            config.Valor = obj.OperacaoPadrao.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<bool>(x => obj.AtualizarNcm);
            config.Valor = obj.AtualizarNcm.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<bool>(x => obj.AtualizarComposicaoCusto);
            config.Valor = obj.AtualizarComposicaoCusto.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<bool>(x => obj.QtdeManual);
            config.Valor = obj.QtdeManual.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<bool>(x => obj.HabilitarClienteComissionado1);
            config.Valor = obj.HabilitarClienteComissionado1.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<bool>(x => obj.HabilitarClienteComissionado2);
            config.Valor = obj.HabilitarClienteComissionado2.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<bool>(x => obj.AdicionarDifalAntecipacaoIcmsCusto);
            config.Valor = obj.AdicionarDifalAntecipacaoIcmsCusto.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<bool>(x => obj.DesabilitarGeracaoEtiquetaRelacionado);
            config.Valor = obj.DesabilitarGeracaoEtiquetaRelacionado.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<int>(x => obj.PlanoConta1__Codigo);
            // The code is saved as the object holds it, so a 0 saved here is read back as 1 by
            // get.
            config.Valor = obj.PlanoConta1__Codigo.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<int>(x => obj.CentroCusto__Codigo);
            config.Valor = obj.CentroCusto__Codigo.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<bool>(x => obj.AbrirMaximizado);
            config.Valor = obj.AbrirMaximizado.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<bool>(x => obj.VerificarProdutosEncomendados);
            config.Valor = obj.VerificarProdutosEncomendados.ToString();
            ConfiguracaoBLL.save(config, true);

            // These keys are string literals and must match the literals in get exactly.
            // ImplementaImpostoRetidoProduto is read back with toInt, and FornecedorPadrao and
            // FuncionarioPadrao with toGuid.
            ConfiguracaoBLL.save(new Configuracao { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "BloquearEfetivacaoSemDataRecebimento", Valor = obj.BloquearEfetivacaoSemDataRecebimento.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "ImplementaImpostoRetidoProduto", Valor = obj.ImplementaImpostoRetidoProduto.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "HabilitarVendedor2", Valor = obj.HabilitarVendedor2.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "FornecedorPadrao", Valor = obj.FornecedorPadrao.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "FuncionarioPadrao", Valor = obj.FuncionarioPadrao.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "VerificarProdutosPendentesEntrega", Valor = obj.VerificarProdutosPendentesEntrega.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "NaoIntegraIpiBcDifal", Valor = obj.NaoIntegraIpiBcDifal.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "HigienizadorFiscalAtivo", Valor = obj.HigienizadorFiscalAtivo.ToString() }, true);
            // This is the last row written. A new setting needs a line here and a matching branch
            // in get.
            ConfiguracaoBLL.save(new Configuracao { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "BloquearImportacaoCfopMovInvalido", Valor = obj.BloquearImportacaoCfopMovInvalido.ToString() }, true);
        }
    }
}
