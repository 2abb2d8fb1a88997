/*
 * Stores the subject, message text and default mail server code used for sending budget e-mails as
 * three configuration rows for the entity's TELA screen. get copies the subject and message
 * strings as stored and converts the server code with toInt. save writes the three rows under the
 * logged-in branch, keying the first two with GETNAME and the third with a literal it shares with
 * get.
 */
using Entity.Enumerators.PermissionValidatorEnumerators;
using static Entity.Login;
using System.Linq.Expressions;
using Util.Extensions;

namespace BLL.Configs
{
    public class Enviar_EmailOrcamento_ConfigBLL
    {
        #region get
        public static Entity.Configs.Enviar_EmailOrcamento_Config get()
        {
            Entity.Configs.Enviar_EmailOrcamento_Config retorno = new Entity.Configs.Enviar_EmailOrcamento_Config();

            // listByTela reads only the logged-in branch's rows, the branch save writes under.
            var list = BLL.ConfiguracaoBLL.listByTela(retorno.TELA);

            foreach (var item in list)
            {
                if (item.Config.Equals(Util.Tool.GETNAME<string>(x => retorno.Assunto))) retorno.Assunto = item.Valor;
                else if (item.Config.Equals(Util.Tool.GETNAME<string>(x => retorno.Mensagem))) retorno.Mensagem = item.Valor;
                else if (item.Config.Equals("ServidorEmailPadraoOrcamento__Codigo")) retorno.ServidorEmailPadraoOrcamento__Codigo = item.Valor.toInt();
            }

            return retorno;
        }
        #endregion

        #region save
        public static void save(Entity.Configs.Enviar_EmailOrcamento_Config obj)
        {
            Entity.Configuracao config = new Entity.Configuracao();

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Util.Tool.GETNAME<string>(x => obj.Assunto);
            // Assunto and Mensagem must be non-null, since ToString on null throws and stops save
            // before that row is written.
            config.Valor = obj.Assunto.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Util.Tool.GETNAME<string>(x => obj.Mensagem);
            config.Valor = obj.Mensagem.ToString();
            ConfiguracaoBLL.save(config);

            // The literal key here must stay identical to the one get compares against, because no
            // property expression ties the two together.
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = Entity.Login.get.Filial.Codigo, Tela = obj.TELA, Config = ("ServidorEmailPadraoOrcamento__Codigo"), Valor = obj.ServidorEmailPadraoOrcamento__Codigo.ToString()});
        }
        #endregion
    }
}
