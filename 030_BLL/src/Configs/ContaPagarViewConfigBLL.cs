/*
 * Saves every field of a payables print layout under the layout's default identifier in one
 * transaction, then logs the save.
 */
using System;
using DALCore.Databases;
using Entity;
using Entity.Configs;
using System.Web;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Configs
{
	public class ContaPagarViewConfigBLL
	{
		public static void saveTransaction(MovimentoConfig obj)
		{
			try
			{
				DbHelper.instance.BeginTransaction();
				obj.Fields.ForEach(i =>
				{
					// Each field is re-pointed to obj.getIdeDefault() before it is saved, so all
					// fields belong to the same default layout whatever they held before.
					i.LayoutImpressao__Ide = obj.getIdeDefault();
					LayoutImpressaoFieldBLL.save(i);
				});
				DbHelper.instance.Commit();
				// The log entry is written after Commit, so a rolled-back save is never logged as
				// successful.
				LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.ContaPagarViewConfig.logGravou("Gravado com sucesso!"), Tela.ContaPagarViewConfig);
			}
			catch (Exception)
			{
				DbHelper.instance.Rollback();
				throw;
			}
		}
	}
}
