/*
 * Loads and saves one screen's settings as key/value text rows, mapping each row onto a typed
 * property of a Recebiveis_CarneRapido_Config and back. get creates a fresh config, reads the rows
 * stored for its TELA through ConfiguracaoBLL.listByTela, and matches each row's Config key to a
 * property, converting the text value. Some keys come from Tool.GETNAME over a property expression
 * and some are literal strings. save validates first, then writes one Configuracao row per setting
 * under the same keys, tagged with the logged-in branch code and the same TELA, so get can read
 * back what save wrote.
 */
using Entity;
using Entity.Configs;
using System;
using Util;
using Util.Extensions;
using Util.Exceptions;
using System.Linq.Expressions;

namespace BLL.Configs
{
    public class Recebiveis_CarneRapido_ConfigBLL
    {
        /// <summary>
        /// Runs before any row is written, so a config with PlanoPadrao of zero or less is rejected
        /// with ExceptionFP and nothing is saved.
        /// </summary>
        private static void isValid(Entity.Configs.Recebiveis_CarneRapido_Config obj)
        {
            if (obj.PlanoPadrao.isLessThanEqualToZero())
                throw new ExceptionFP("Plano de contas é obrigatório.");
        }

        /// <summary>
        /// Each stored row is checked against the keys in order, and only the first matching branch
        /// runs. A row whose key matches none is ignored. A setting with no stored row keeps the
        /// value the new object was created with.
        /// </summary>
        public static Recebiveis_CarneRapido_Config get()
        {
            var obj = new Entity.Configs.Recebiveis_CarneRapido_Config();
            // The TELA of the freshly built object selects which rows belong to this screen.
            var list = ConfiguracaoBLL.listByTela(obj.TELA);
            foreach (var item in list)
            {
                // The generic argument to GETNAME is the property's type, and save builds the same
                // key from the same expression, so reading and writing stay paired.
                if (item.Config.Equals(Tool.GETNAME<int>(x => obj.CaixaPadrao)))
                    obj.CaixaPadrao = item.Valor.toInt();
                else if (item.Config.Equals(Tool.GETNAME<int>(x => obj.CartaoPadrao)))
                    obj.CartaoPadrao = item.Valor.toInt();
                else if (item.Config.Equals(Tool.GETNAME<int>(x => obj.Reparcelar_Dias)))
                    obj.Reparcelar_Dias = item.Valor.toInt();
                else if (item.Config.Equals(Tool.GETNAME<bool>(x => obj.Nao_Permite_Reparcelar)))
                    obj.Nao_Permite_Reparcelar = item.Valor.toBool();
                else if (item.Config.Equals(Tool.GETNAME<int>(x => obj.PlanoPadrao)))
                    obj.PlanoConta1Padrao = PlanoConta1BLL.get(item.Valor.toInt());
                else if (item.Config.Equals(Tool.GETNAME<int>(x => obj.Numero_Vias_Impressao)))
                    obj.Numero_Vias_Impressao = item.Valor.toInt();
                else if (item.Config.Equals(Tool.GETNAME<bool>(x => obj.UtilizarTef)))
                    obj.UtilizarTef = item.Valor.toBool();
                else if (item.Config.Equals(Tool.GETNAME<Guid>(x => obj.LayoutCarne__Ide)))
                    obj.LayoutCarne__Ide = item.Valor.toGuid();
                else if (item.Config.Equals(Tool.GETNAME<int>(x => obj.FilialPadrao)))
                    obj.FilialPadrao = item.Valor.toInt();
                else if (item.Config.Equals(Tool.GETNAME<int>(x => obj.TipoVencimentoRenegociado)))
                    obj.TipoVencimentoRenegociado = item.Valor.toInt();
                else if (item.Config.Equals("OperacaoRecebimentoEletronico"))
                    obj.OperacaoRecebimentoEletronico = OperacaoBLL.get(item.Valor.toInt());
                else if (item.Config.Equals("ProdutoReferenteRecebimentoEletronico"))
                    obj.ProdutoReferenteRecebimentoEletronico = ProdutoBLL.get(item.Valor.toGuid());
                else if (item.Config.Equals("PixPadrao"))
                    obj.PixPadrao = item.Valor.toGuid();
                else if (item.Config.Equals("TipoContaReparcelamento"))
                    obj.TipoContaReparcelamento = item.Valor.toString();
                else if (item.Config.Equals("ContaBancariaCarteira__Ide"))
                    obj.ContaBancariaCarteira__Ide = item.Valor.toGuid();
                else if (item.Config.Equals("VerificaEmprestimoEmAberto"))
                    obj.VerificaEmprestimoEmAberto = item.Valor.toBool();
                else if (item.Config.Equals("NaoImprimirNfceRecebimentoAutomatico"))
                    obj.NaoImprimirNfceRecebimentoAutomatico = item.Valor.toBool();
            }

            return obj;
        }

        /// <summary>
        /// Each setting becomes its own Configuracao passed separately to ConfiguracaoBLL.save. If
        /// a later call throws, the rows handed over before it have already been passed on.
        /// </summary>
        public static void save(Recebiveis_CarneRapido_Config obj)
        {
            isValid(obj);

            Entity.Configuracao p = new Entity.Configuracao();
            // The branch code comes from the current login for every row, so Login.get must hold a
            // branch before saving.
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = Tool.GETNAME<int>(x => obj.CaixaPadrao);
            p.Valor = obj.CaixaPadrao.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = Tool.GETNAME<int>(x => obj.CartaoPadrao);
            p.Valor = obj.CartaoPadrao.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = Tool.GETNAME<int>(x => obj.Reparcelar_Dias);
            p.Valor = obj.Reparcelar_Dias.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = Tool.GETNAME<bool>(x => obj.Nao_Permite_Reparcelar);
            // bool.ToString writes "True" or "False", which get converts back with toBool.
            p.Valor = obj.Nao_Permite_Reparcelar.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = Tool.GETNAME<int>(x => obj.PlanoPadrao);
            // PlanoConta1Padrao must not be null here, since its Codigo is the value stored for
            // the PlanoPadrao key.
            p.Valor = obj.PlanoConta1Padrao.Codigo.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = Tool.GETNAME<int>(x => obj.Numero_Vias_Impressao);
            p.Valor = obj.Numero_Vias_Impressao.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = Tool.GETNAME<bool>(x => obj.UtilizarTef);
            p.Valor = obj.UtilizarTef.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = Tool.GETNAME<Guid>(x => obj.LayoutCarne__Ide);
            // The Guid is written in its default text form and parsed back by toGuid in get.
            p.Valor = obj.LayoutCarne__Ide.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = Tool.GETNAME<int>(x => obj.FilialPadrao);
            p.Valor = obj.FilialPadrao.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = Tool.GETNAME<int>(x => obj.TipoVencimentoRenegociado);
            p.Valor = obj.TipoVencimentoRenegociado.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = "OperacaoRecebimentoEletronico";
            // Stores the operation's code property rather than the entity that get loads. get
            // turns this code back into an entity.
            p.Valor = obj.OperacaoRecebimentoEletronico__Codigo.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = "ProdutoReferenteRecebimentoEletronico";
            // Stores the product's Ide, which get resolves through ProdutoBLL.get.
            p.Valor = obj.ProdutoReferenteRecebimentoEletronico__Ide.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = "PixPadrao";
            p.Valor = obj.PixPadrao.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = "TipoContaReparcelamento";
            // TipoContaReparcelamento must not be null, because ToString is called on it directly.
            p.Valor = obj.TipoContaReparcelamento.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = "ContaBancariaCarteira__Ide";
            p.Valor = obj.ContaBancariaCarteira__Ide.ToString();
            ConfiguracaoBLL.save(p, true);

            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = "VerificaEmprestimoEmAberto";
            p.Valor = obj.VerificaEmprestimoEmAberto.ToString();
            ConfiguracaoBLL.save(p, true);

            // To add a setting, write a block here and a matching branch in get using identical
            // key text. Without the branch in get, the value is written but never read back.
            p = new Entity.Configuracao();
            p.Filial = Login.get.Filial.Codigo;
            p.Tela = obj.TELA;
            p.Config = "NaoImprimirNfceRecebimentoAutomatico";
            p.Valor = obj.NaoImprimirNfceRecebimentoAutomatico.ToString();
            ConfiguracaoBLL.save(p, true);
        }
    }
}
