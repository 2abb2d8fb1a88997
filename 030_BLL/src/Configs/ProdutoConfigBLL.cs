/*
 * Reads and writes the product-screen settings, one Configuracao row per setting under the screen
 * obj.TELA, with the setting name as the key and its string form as the value. get scans every row
 * for the screen and matches each key against a property name from Tool.GETNAME or a literal. It
 * converts the matched value, then replaces the CEST, tax-class and unit stubs with full records
 * loaded by their ides. save writes each setting back with its own ConfiguracaoBLL.save call and
 * stamps each row with the logged-in branch code. A setting round-trips only if get and save use
 * the identical key.
 */
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    public class ProdutoConfigBLL
    {
        /// <summary>
        /// Rows with unknown keys are ignored, and a setting with no row keeps the ProdutoConfig
        /// default. While scanning, only the Ide of CEST, ClasseImposto and Unidade is set, so a
        /// new ProdutoConfig must already hold those three objects.
        /// </summary>
        public static Entity.Configs.ProdutoConfig get()
        {
            Entity.Configs.ProdutoConfig obj = new Entity.Configs.ProdutoConfig();
            System.Collections.Generic.List<Entity.Configuracao> configs = ConfiguracaoBLL.listByTela(obj.TELA);
            foreach (Entity.Configuracao item in configs)
            {
                // The three Guid keys come from the __Ide properties, but their values go into the
                // nested object's Ide; save writes under the same __Ide names.
                if (item.Config.Equals(Tool.GETNAME((bool x) => obj.BloquearCodProduto)))
                    obj.BloquearCodProduto = item.Valor.toBool();
                else if (item.Config.Equals(Tool.GETNAME((string x) => obj.Produto__IndicadorEscala)))
                    obj.Produto__IndicadorEscala = item.Valor;
                else if (item.Config.Equals(Tool.GETNAME((System.Guid x) => obj.CEST__Ide)))
                    obj.CEST.Ide = item.Valor.toGuid();
                else if (item.Config.Equals(Tool.GETNAME((System.Guid x) => obj.ClasseImposto__Ide)))
                    obj.ClasseImposto.Ide = item.Valor.toGuid();
                else if (item.Config.Equals(Tool.GETNAME((System.Guid x) => obj.Unidade__Ide)))
                    obj.Unidade.Ide = item.Valor.toGuid();                
                else if (item.Config.Equals(Tool.GETNAME((bool x) => obj.ValidarEan)))
                    obj.ValidarEan = item.Valor.toBool();                
                else if (item.Config.Equals(Tool.GETNAME((int x) => obj.TipoEan)))
                    obj.TipoEan = item.Valor.toInt();
                else if (item.Config.Equals(Tool.GETNAME((bool x) => obj.BloquearEan)))
                    obj.BloquearEan = item.Valor.toBool();
                else if (item.Config.Equals(Tool.GETNAME((bool x) => obj.BloquearDuplicadoCodigoAdicional)))
                    obj.BloquearDuplicadoCodigoAdicional = item.Valor.toBool();
                else if (item.Config.Equals(Tool.GETNAME((bool x) => obj.BloquearGeracaoCodigoAutomatico)))
                    obj.BloquearGeracaoCodigoAutomatico = item.Valor.toBool();
                else if (item.Config.Equals("BloquearPrecoMenorQueCusto"))
                    obj.BloquearPrecoMenorQueCusto = item.Valor.toBool();
                else if (item.Config.Equals("BloquearCadastroSemEanInformado"))
                    obj.BloquearCadastroSemEanInformado = item.Valor.toBool();
                else if (item.Config.Equals("GerarHistoricoDescricao"))
                    obj.GerarHistoricoDescricao = item.Valor.toBool();
            }

            // These lookups run after the loop, so each record is fetched at most once, and only
            // for a non-empty ide; an empty ide leaves the stub in place.
            if (obj.CEST.Ide.isNotEmpty())
                obj.CEST = BLL.CestBLL.get(obj.CEST.Ide, false);
            if (obj.ClasseImposto.Ide.isNotEmpty())
                obj.ClasseImposto = BLL.ClasseImpostoBLL.get(obj.ClasseImposto.Ide);
            if (obj.Unidade.Ide.isNotEmpty())
                obj.Unidade = BLL.UnidadeMedidaBLL.get(obj.Unidade.Ide);
            return obj;
        }

        /// <summary>
        /// Writes all thirteen settings in sequence, the same thirteen keys get recognizes, and no
        /// transaction is opened here.
        /// </summary>
        public static void save(Entity.Configs.ProdutoConfig obj)
        {
            Entity.Configuracao config = new Entity.Configuracao();
            // Each row carries the current login's branch code, whereas get reads the screen's
            // rows through listByTela.
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((bool x) => obj.BloquearCodProduto);
            config.Valor = obj.BloquearCodProduto.ToString();
            ConfiguracaoBLL.save(config, true);
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((string x) => obj.Produto__IndicadorEscala);
            // Produto__IndicadorEscala must not be null here, because ToString is called on it.
            config.Valor = obj.Produto__IndicadorEscala.ToString();
            ConfiguracaoBLL.save(config, true);
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((System.Guid x) => obj.Unidade__Ide);
            // Guids are stored through ToString and read back in get with toGuid.
            config.Valor = obj.Unidade.Ide.ToString();
            ConfiguracaoBLL.save(config, true);
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((System.Guid x) => obj.ClasseImposto__Ide);
            config.Valor = obj.ClasseImposto.Ide.ToString();
            ConfiguracaoBLL.save(config, true);
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((System.Guid x) => obj.CEST__Ide);
            config.Valor = obj.CEST.Ide.ToString();
            ConfiguracaoBLL.save(config, true);
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((bool x) => obj.ValidarEan);
            // bool values are stored as "True" or "False" and parsed back with toBool, and TipoEan
            // below is stored as an int string and read with toInt.
            config.Valor = obj.ValidarEan.ToString();
            ConfiguracaoBLL.save(config, true);
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((int x) => obj.TipoEan);
            config.Valor = obj.TipoEan.ToString();
            ConfiguracaoBLL.save(config, true);
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((bool x) => obj.BloquearEan);
            config.Valor = obj.BloquearEan.ToString();
            ConfiguracaoBLL.save(config, true);
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((bool x) => obj.BloquearDuplicadoCodigoAdicional);
            config.Valor = obj.BloquearDuplicadoCodigoAdicional.ToString();
            ConfiguracaoBLL.save(config, true);
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((bool x) => obj.BloquearGeracaoCodigoAutomatico);
            config.Valor = obj.BloquearGeracaoCodigoAutomatico.ToString();
            ConfiguracaoBLL.save(config, true);
            // The last three keys are literal strings rather than GETNAME names, and get matches
            // the same literals.
            ConfiguracaoBLL.save(
                new Entity.Configuracao() 
                { 
                    Filial = Entity.Login.get.Filial.Codigo,
                    Tela = obj.TELA, 
                    Config = "BloquearPrecoMenorQueCusto",
                    Valor = obj.BloquearPrecoMenorQueCusto.ToString()
                }, 
                true);
            ConfiguracaoBLL.save(
                new Entity.Configuracao() 
                { 
                    Filial = Entity.Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "BloquearCadastroSemEanInformado",
                    Valor = obj.BloquearCadastroSemEanInformado.ToString()
                }, 
                true);
            ConfiguracaoBLL.save(
                new Entity.Configuracao()
                {
                    Filial = Entity.Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = "GerarHistoricoDescricao",
                    Valor = obj.GerarHistoricoDescricao.ToString()
                },
                true);
        }
    }
}
