/*
 * Saves the print-layout fields of a MovimentoConfig inside one transaction, then logs the
 * successful write.
 */
using DALCore.Databases;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using Util.Extensions;

namespace BLL.Configs
{
    public class RecebiveisViewConfigBLL
    {
        public static void saveTransaction(MovimentoConfig obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                obj.Fields.ForEach(i =>
                {
                    // Before saving, each field is re-pointed at the layout identifier from
                    // getIdeDefault, so all fields land under that one layout.
                    i.LayoutImpressao__Ide = obj.getIdeDefault();
                    LayoutImpressaoFieldBLL.save(i);
                });
                DbHelper.instance.Commit();
                // Logging happens only after Commit succeeds.
                LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.RecebiveisViewConfig.logGravou("Gravado com sucesso!"), Tela.RecebiveisViewConfig);
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
    }
}
