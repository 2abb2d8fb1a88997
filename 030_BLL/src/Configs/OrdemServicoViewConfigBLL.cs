/*
 * Saves a MovimentoConfig's print-layout fields in one database transaction. The permission check
 * runs before the transaction opens, then each field is tied to getIdeDefault() and saved, a log
 * entry is written, and Commit runs; any exception triggers a rollback and is rethrown.
 */
#region

using System;
using DALCore.Databases;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using TIPO_PERMISSAO = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

#endregion

namespace BLL.Configs
{
    public class OrdemServicoViewConfigBLL
    {
        public static void saveTransaction(MovimentoConfig obj)
        {
            PermissionValidatorBLL.valPermissao(Tela.OrdemServicoConfig, TIPO_PERMISSAO.Permitir);
            try
            {
                DbHelper.instance.BeginTransaction();
                foreach (var f in obj.Fields)
                {
                    f.LayoutImpressao__Ide = obj.getIdeDefault();
                    LayoutImpressaoFieldBLL.save(f);
                }

                LogBLL.save(TIPO_PERMISSAO.Permitir, Tela.OrdemServicoConfig.logGravou("OrdemServicoConfig"),
                    Tela.OrdemServicoConfig);
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                // Rollback discards the work done since BeginTransaction, and the bare throw keeps
                // the original stack trace.
                DbHelper.instance.Rollback();
                throw;
            }
        }
    }
}
