/*
 * Validates, saves and reads the client/supplier settings as one JSON configuration stored under
 * filial -1. Saving checks the write permission, validates, stores the JSON and logs, in that
 * order.
 */
using DALCore.Databases;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System.Web;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Configs
{
    public class CliForConfigBLL
    {
		/// <summary>
		/// Accepts ValidadeConsultaSpc from 0 to 9999 inclusive, and any PercentualSalario of zero
		/// or more with no upper limit.
		/// </summary>
		public static void isValid(CliForConfig obj)
		{
			if (obj.ValidadeConsultaSpc < 0)
				throw new ExceptionFP("Validade deve ser maior ou igual a zero");
			if (obj.ValidadeConsultaSpc > 9999)
				throw new ExceptionFP("Validade deve ser menor ou igual a 9999");
			if (obj.PercentualSalario < 0)
				throw new ExceptionFP("Percentual do salário deve ser maior ou igual a zero");
		}

        public static CliForConfig get()
        {
            return ConfiguracaoBLL.getJson<CliForConfig>(-1, "");
        }

        public static void save(CliForConfig obj)
        {
			PermissionValidatorBLL.valPermissao(Tela.CliForConfig, TipoPermissionEnumerator.Gravar);
			isValid(obj);
            ConfiguracaoBLL.saveJson(obj, -1);
			// The log entry is written only after saveJson returns, because a failing permission
			// check, validation or save throws first.
			LogBLL.save(TipoPermissionEnumerator.Permitir, "Gravou configurações da tela de clientes e fornecedores", Tela.CliForConfig);
		}
    }
}
