/*
 * Checks, stores and reads the single partner record through PartnerDAL and copies its contact
 * data onto branches. save fills defaults, validates, and outside bridge sync also stamps the
 * change time, checks permission and logs. It then inserts or updates, with an insert first
 * deleting every existing partner row. Reads skip rows whose Status is NotValid, and the bridge
 * list selects rows by change date.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class PartnerBLL
    {
        /// <summary>
        /// Throws ExceptionFP at the first missing field, in the order shown, so callers see one
        /// message at a time. It never returns false. Bridge mode rejects the call unless a bridge
        /// sync is running.
        /// </summary>
        public static bool isValid(Partner o)
        {
            if (o.Ide.Equals(Guid.Empty)) throw new ExceptionFP("Ide não gerado.");
            if (string.IsNullOrEmpty(o.Nome)) throw new ExceptionFP("Nome é obrigatório.");
            if (string.IsNullOrEmpty(o.Endereco)) throw new ExceptionFP("Endereço é obrigatório.");
            if (string.IsNullOrEmpty(o.Numero)) throw new ExceptionFP("Numero é obrigatório.");
            if (string.IsNullOrEmpty(o.Bairro)) throw new ExceptionFP("Bairro é obrigatório.");
            if (string.IsNullOrEmpty(o.Cidade)) throw new ExceptionFP("Cidade é obrigatório.");
            if (string.IsNullOrEmpty(o.UF)) throw new ExceptionFP("UF é obrigatório.");
            if (string.IsNullOrEmpty(o.CEP)) throw new ExceptionFP("CEP é obrigatório.");
            if (string.IsNullOrEmpty(o.CNPJ)) throw new ExceptionFP("CNPJ é obrigatório.");
            if (string.IsNullOrEmpty(o.Fone1)) throw new ExceptionFP("Fone é obrigatório.");
            if (string.IsNullOrEmpty(o.Email)) throw new ExceptionFP("E-mail é obrigatório.");
            if (Login.get.ModoBridge && !Login.get.IsSyncBridge) throw new ExceptionFP("Operação bloqueada no modo Bridge.");
            return true;
        }

        #region helpers
        public static bool valNotExists(Partner obj)
        {
            PartnerDAL db = new PartnerDAL();
            db.@where = $@"({SqlFilter.equal(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }
        #endregion

        public static void save(Partner obj)
        {
            // Ide must be filled before isValid, which rejects an empty Ide.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            // A null Logo becomes an empty array, so stored partners have a non-null Logo.
            if (obj.Logo == null)
                obj.Logo = new byte[] { };

            isValid(obj);

            // During a bridge sync the incoming Data_Alteracao and SaveWeb are kept, and no
            // permission check or log entry is made.
            if (!Login.get.IsSyncBridge)
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;

                PermissionValidatorBLL.valPermissao(Tela.Partner, TipoPermissionEnumerator.Gravar, null);
                LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Partner.logGravou(obj.Nome.ToString()), Tela.Partner);
            }

            PartnerDAL db = new PartnerDAL();
            // Inserting a new Ide wipes all partner rows first, so at most one partner is left.
            // Updating an existing Ide keeps the others.
            if (valNotExists(obj))
            {
                PartnerBLL.delAll();
                db.insert(obj);
            }
            else db.update(obj);

            // Each branch from this list gets the partner's name and email cut to 60 characters,
            // and its CNPJ and phone with special characters removed and cut to 14.
            var lstFiliaiResponsavelPartner = FilialBLL.listAllFiliaisAtivasResponsavelPartner();
            foreach (var f in lstFiliaiResponsavelPartner)
            {
                f.ResponsavelNome = obj.Nome.formatMaxLenght(60);
                f.ResponsavelCnpj = obj.CNPJ.removeCaracteresEspeciais().formatMaxLenght(14);
                f.ResponsavelEmail = obj.Email.formatMaxLenght(60);
                f.ResponsavelFone = obj.Fone1.removeCaracteresEspeciais().formatMaxLenght(14);

                FilialBLL.upResponsavelTecnico(f);
            }
        }

        public static void delAll()
        {
            new PartnerDAL().delAll();
        }

        public static Partner get()
        {
            PartnerDAL db = new PartnerDAL();
            // Any row whose Status differs from NotValid matches; if several do, db.get decides
            // which one comes back.
            db.@where = $@"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.NotValid.toInt()),
            };
            return db.get();
        }

        /// <summary>
        /// Depends on get returning a partner with a non-null Logo.
        /// </summary>
        public static System.Drawing.Image getLogoForTicket() => get().Logo.toImage();

        public static Partner getOrDefaultVr()
        {
            var partner = get(); 
            //resgata ou utiliza valores padrão para emissão da danfe em XML
            if(partner.Ide.isEmpty())
            {
                partner.Nome = "EXEMPLO TECH";
                partner.Email = "xml@parceiro.example";
                partner.Fone1 = "00 0000-0000";
            }
            return partner;
        }

        public static List<Partner> listAllBridge()
        {
            PartnerDAL db = new PartnerDAL();
            // The IN and FN suffixes name the start and end parameters of the range from
            // BridgeBLL.DateRangeToSync. If between gives null, the filter is empty.
            db.@where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";
            db.param = new List<SqlParameter>()
            {
               SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
               SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };
            return db.list();
        }

        public static List<Partner> listPartnerByIdes(List<Guid> listIdesPartner)
        {
            // An empty list returns right away without querying, which avoids an empty IN list.
            if (listIdesPartner.isEmpty())
                return new List<Partner>();

            PartnerDAL db = new PartnerDAL();
            db.@where = $@"{SqlFilter.inForGuid(() => db.tbl.Ide, listIdesPartner.ToList())} AND 
                            {SqlFilter.notEqual(() => db.tbl.Status)}";
            // Only Status gets a parameter. No parameter is added here for the Ide list.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.NotValid.toInt()),
            };
            return db.list();

        }

    }
}
