/*
 * Keeps a monthly view count per screen in the local database and pushes the summed counts to a
 * back-office endpoint. saveAnalytics finds the current month's row for the logged-in bridge
 * token, screen and branch, then either creates a new record or adds one view, and save validates
 * it and inserts or updates by Ide. sendToBackOfficeAnalytics reads the last-sync mark from
 * configuration and posts the sums of rows changed after it. The mark moves forward only after a
 * successful response. Login.get supplies the branch, token and serial for every query and
 * request.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.Input.AnalyticsInputModels;
using Entity.Models.View.AnalyticsViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class AnalyticsBLL
    {
        /// <summary>
        /// Throws ExceptionFP on the first rule that fails: an empty Ide, a view count or screen
        /// code of zero or less, or a Data that differs from its own startOfMonth() value.
        /// </summary>
        private static void isValid(Analytics analytics)
        {
            if (analytics.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");

            if (analytics.Views.isLessThanEqualToZero())
                throw new ExceptionFP("Quantidade de views inválida");

            if (analytics.Tela.isLessThanEqualToZero())
                throw new ExceptionFP("Código da tela inválido");

            if (analytics.Data != analytics.Data.startOfMonth())
                throw new ExceptionFP("Data fora do padrão");
        }

        /// <summary>
        /// Returns true when no row carries obj.Ide, and save uses this to choose between insert
        /// and update.
        /// </summary>
        public static bool valNotExists(Analytics obj)
        {
            var db = new AnalyticsDAL();

            db.where = SqlFilter.equal<int>(() => db.tbl.Ide) + "";

            db.param = new List<SqlParameter>
            {
               SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };

            return db.notExists();
        }

        public static void save(Analytics obj)
        {
            // The Ide is filled before validation, so a new record reaches isValid already
            // carrying an Ide.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            isValid(obj);

            // listForLastSync selects rows by DataAlteracao, so a row saved while this check fails
            // keeps its old stamp and is not picked up by the next send.
            if (Login.get.isNotSyncBridge())
                obj.DataAlteracao = DateTime.Now;

            var db = new AnalyticsDAL();

            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        public static Analytics get(Guid tokenBridge, Tela tela, DateTime data)
        {
            var db = new AnalyticsDAL();
            // Matches the token, the screen, the exact month-start date, the current branch and
            // any status other than Excluido, so a deleted row for the month counts as absent.
            db.where =
                    $"({SqlFilter.equal<int>(() => db.tbl.TokenBridge)}) " +
                    $"{Environment.NewLine}{" AND"} ({SqlFilter.equal<int>(() => db.tbl.Tela)}) " +
                    $"{Environment.NewLine}{" AND"} ({SqlFilter.equal<int>(() => db.tbl.Data)}) " +
                    $"{Environment.NewLine}{" AND"} ({SqlFilter.notEqual<int>(() => db.tbl.Status)})" +
                    $"{Environment.NewLine}{" AND"} ({SqlFilter.equal<int>(() => db.tbl.Filial__Codigo)})";

            db.param = new List<SqlParameter>
            {
               SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.TokenBridge),
               System.Data.SqlDbType.UniqueIdentifier,
               tokenBridge),

               SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Tela),
               System.Data.SqlDbType.Int,
               tela.Codigo),

               SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data),
               System.Data.SqlDbType.DateTime,
               data),

               SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status),
               System.Data.SqlDbType.Int,
               Registro.Status.Excluido.toInt()),

               SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial__Codigo),
               System.Data.SqlDbType.Int,
               Login.get.Filial.Codigo)

            };

            return db.get();
        }

        public static void saveAnalytics(Tela tela)
        {
            // Every call in one month uses the same month-start key, so all of that month's views
            // go into one row. saveAnalytics reads an empty Ide on the result as no match and then
            // creates the monthly record.
            var analytics = get(Login.get.TokenBridge, tela, DateTime.Now.startOfMonth());

            if (analytics.Ide.isEmpty())
            {
                analytics = Entity.Analytics.CreateRegistroMensal(Login.get.TokenBridge, tela.Codigo);
            }
            else
                analytics.Views++;

            save(analytics);
        }

        internal static void sendToBackOfficeAnalytics()
        {
            // Must read the mark before sending, because sendAnalytics only selects rows changed
            // after that mark.
            var lastSync = getLastSyncAnalytics();
            sendAnalytics(lastSync);
        }

        internal static void sendAnalytics(DateTime lastSync)
        {
            var syncStart = DateTime.Now;
            var list = listForLastSync(lastSync);

            // When no row changed since the mark, no request is made and the mark stays as it is.
            if (list.isEmpty())
                return;

            var obj = new HttpClient();

            try
            {
                var item = new AnalyticsImputModel();
                item.Serial = Login.get.SerialPrincipal.Serie;
                item.Stats = list;

                // Using backoffice url
                string backOfficeUrl = "https://service-a.example/api/vendors/v1/parties/analytics";
                // ServicePointManager is process-wide, so this TLS 1.2 setting also applies to
                // later connections made anywhere in the process.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                obj.BaseAddress = new Uri(backOfficeUrl);
                obj.DefaultRequestHeaders.Accept.Clear();
                obj.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(ContentType.JSON.toStringDescription()));
                obj.DefaultRequestHeaders.Add("Authorization", ConstantManager.Messages.BackOfficeMessageConstant.TokenComunicacaoNovoBackOffice.ToString());
                obj.Timeout = TimeSpan.FromSeconds(90);

                var requestBody = JsonConvert.SerializeObject(item);
                var content = new StringContent(requestBody, Encoding.UTF8, ContentType.JSON.toStringDescription());

                // Blocking on .Result holds the calling thread until the response arrives or the
                // 90-second timeout ends.
                HttpResponseMessage response = obj.PostAsync(backOfficeUrl, content).Result;
                string result = response.Content.ReadAsStringAsync().Result;

                // A non-2xx status leaves the mark unchanged, so the same rows are summed and
                // posted again on the next call.
                if (response.IsSuccessStatusCode)
                    upLastSync(syncStart);
            }
            catch (Exception)
            {
                // Network, timeout and serialization errors end the call quietly with the mark
                // unchanged, and the finally block still disposes the client.
                return;
            }
            finally
            {
                obj.Dispose();
            }
        }

        internal static List<AnalyticsToBackOfficeViewModel> listForLastSync(DateTime lastSync)
        {
            var db = new AnalyticsDAL();

            // Sums Views per screen and month over rows of the current branch whose DataAlteracao
            // is strictly after lastSync, with the largest sums first. For example, two bridge
            // tokens with 5 and 2 views on screen 3 in the same month give a single entry of 7.
            db.select = $"{SqlField.get<int>(() => db.tbl.Tela)},\r\n" +
                        $"           {SqlField.get<int>(() => db.tbl.Data)},\r\n" +
                        $"{SqlFunction.getSum<int>(() => db.tbl.Views, () => db.tbl.Views)}";

            db.where = $"{SqlFilter.greater<int>(() => db.tbl.DataAlteracao)} AND\r\n" +
                       $"{SqlFilter.equal<int>(() => db.tbl.Filial__Codigo)}";

            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao),
                         System.Data.SqlDbType.DateTime,
                         lastSync));

            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial__Codigo),
                         System.Data.SqlDbType.Int,
                         Login.get.Filial.Codigo));

            db.groupby = $"{SqlField.tableAndField<int>(() => db.tbl.Tela)},\r\n" +
                         $"{SqlField.tableAndField<int>(() => db.tbl.Data)}";

            db.orderby = SqlOrderBy.descendingOnlyField<int>(() => db.tbl.Views);

            return db.listGroupByOrderBy(db.tbl.buildIndexBackOffice,
                                         db.tbl.fillBackOffice);
        }

        /// <summary>
        /// Reads the mark under branch 0. upLastSync writes it with DateTime.ToString, so parsing
        /// it relies on the same culture format.
        /// </summary>
        public static DateTime getLastSyncAnalytics()
          => BLL.ConfiguracaoBLL.getValor__String(0, "AnalyticsLastSyncConfig").toDateTime();

        internal static void upLastSync(DateTime? data = null)
        {
            // Without data, the mark is set to the time of this call. Callers pass the time taken
            // before their query, so rows changed meanwhile are sent on the next call.
            if (data == null) data = DateTime.Now;

            // The mark is stored under branch 0 with screen DEFAULT, while listForLastSync filters
            // rows by the current branch.
            var item = new Configuracao { Filial = 0, Config = "AnalyticsLastSyncConfig", Valor = data.ToString() , Tela = "DEFAULT"};
            BLL.ConfiguracaoBLL.save(item, true);
        }
    }
}
