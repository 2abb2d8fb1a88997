/*
 * Maps a BuscaPreco_Config to eleven Configuracao rows and back, all under the object's TELA and
 * branch code. save writes each property as its own row, keyed by the property's Tool.GETNAME
 * name, with its ToString text as the value. get reads the rows for the requested branch and
 * parses each value back into its property type. It then loads the price table named by
 * Tabela_Preco__Ide through TabelaPrecoBLL. Values written by save must therefore parse with
 * int.Parse or Guid.Parse when read back.
 */
using Entity;
using Entity.Configs;
using System;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Configs
{
    public class BuscaPreco_ConfigBLL
    {
        /// <summary>
        /// Writes the eleven rows in a fixed sequence, one ConfiguracaoBLL.save call each. Nothing
        /// is checked first, so the branch code, IP and messages are stored as given.
        /// </summary>
        public static void save(BuscaPreco_Config obj)
        {
            // The branch code is written both as every row's Filial and as a row of its own, and
            // get uses that row to restore Filial__Codigo.
            Configuracao configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaPreco_Config>(x => obj.Filial__Codigo),
                Valor = obj.Filial__Codigo.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);

            configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaPreco_Config>(x => obj.IP_Servidor),
                Valor = obj.IP_Servidor.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);

            configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaPreco_Config>(x => obj.Mascara_Rede),
                Valor = obj.Mascara_Rede.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);

            configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaPreco_Config>(x => obj.Mensagem1),
                Valor = obj.Mensagem1.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);

            configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaPreco_Config>(x => obj.Mensagem2),
                Valor = obj.Mensagem2.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);

            configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaPreco_Config>(x => obj.Mensagem3),
                Valor = obj.Mensagem3.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);

            configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaPreco_Config>(x => obj.Mensagem4),
                Valor = obj.Mensagem4.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);

            configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaPreco_Config>(x => obj.Mensagem5),
                Valor = obj.Mensagem5.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);

            configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaPreco_Config>(x => obj.Tempo_Espera),
                Valor = obj.Tempo_Espera.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);

            configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaPreco_Config>(x => obj.Modo_Abertura),
                Valor = obj.Modo_Abertura.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);

            // Stored in the Guid's default string form, which Guid.Parse in get accepts.
            configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaPreco_Config>(x => obj.Tabela_Preco__Ide),
                Valor = obj.Tabela_Preco__Ide.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);
        }

        /// <summary>
        /// Unlike BuscaClienteConfigBLL.get, this method does not copy the filial argument into the
        /// object. Filial__Codigo is set only from its stored row, so with no such row it keeps the
        /// constructor's value.
        /// </summary>
        public static BuscaPreco_Config get(int filial = 1)
        {
            BuscaPreco_Config obj = new BuscaPreco_Config();

            System.Collections.Generic.List<Configuracao> list = ConfiguracaoBLL.listByTelaFilialPadrao(filial, obj.TELA);
            // Plain if statements rather than else-if: every row is compared with all eleven keys,
            // and for a repeated key the last row wins.
            foreach (var item in list)
            {
                if (item.Config.Equals(Tool.GETNAME<BuscaPreco_Config>(x => obj.Filial__Codigo)))
                {
                    // int.Parse throws FormatException on non-numeric text and
                    // ArgumentNullException on null, so one malformed numeric row makes the whole
                    // get fail. The same holds for Tempo_Espera, Modo_Abertura and the Guid.Parse
                    // of the price table id.
                    obj.Filial__Codigo = int.Parse(item.Valor);
                }
                if (item.Config.Equals(Tool.GETNAME<BuscaPreco_Config>(x => obj.IP_Servidor)))
                {
                    obj.IP_Servidor = item.Valor;
                }
                if (item.Config.Equals(Tool.GETNAME<BuscaPreco_Config>(x => obj.Mascara_Rede)))
                {
                    obj.Mascara_Rede = item.Valor;
                }
                if (item.Config.Equals(Tool.GETNAME<BuscaPreco_Config>(x => obj.Mensagem1)))
                {
                    obj.Mensagem1 = item.Valor;
                }
                if (item.Config.Equals(Tool.GETNAME<BuscaPreco_Config>(x => obj.Mensagem2)))
                {
                    obj.Mensagem2 = item.Valor;
                }
                if (item.Config.Equals(Tool.GETNAME<BuscaPreco_Config>(x => obj.Mensagem3)))
                {
                    obj.Mensagem3 = item.Valor;
                }
                if (item.Config.Equals(Tool.GETNAME<BuscaPreco_Config>(x => obj.Mensagem4)))
                {
                    obj.Mensagem4 = item.Valor;
                }
                if (item.Config.Equals(Tool.GETNAME<BuscaPreco_Config>(x => obj.Mensagem5)))
                {
                    obj.Mensagem5 = item.Valor;
                }
                if (item.Config.Equals(Tool.GETNAME<BuscaPreco_Config>(x => obj.Tempo_Espera)))
                {
                    obj.Tempo_Espera = int.Parse(item.Valor);
                }
                if (item.Config.Equals(Tool.GETNAME<BuscaPreco_Config>(x => obj.Modo_Abertura)))
                {
                    obj.Modo_Abertura = int.Parse(item.Valor);
                }
                if (item.Config.Equals(Tool.GETNAME<BuscaPreco_Config>(x => obj.Tabela_Preco__Ide)))
                {
                    obj.Tabela_Preco__Ide = Guid.Parse(item.Valor);
                }
            }

            // Runs after the loop so it uses the id read from the rows. When no such row exists,
            // it is called with whatever Tabela_Preco__Ide the new object started with.
            obj.Tabela_Preco = TabelaPrecoBLL.get(obj.Tabela_Preco__Ide);

            return obj;
        }
    }
}
