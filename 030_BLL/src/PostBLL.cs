/*
 * Business rules for Post records: validation, upsert by Ide, lookup by id, latest release, latest
 * news, and a daily sync from a remote JSON feed. Each query method builds a fresh PostDAL, sets
 * its where, orderby and param strings, then calls one fetch method. save picks insert or update
 * through valNotExists. The last sync date is a configuration value: getLastSyncPost reads it, and
 * upLastSyncPost writes it after a successful import.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Net.Http;
using System.Net.Http.Headers;
using DALCore.Databases.SqlRecords;

namespace BLL
{
    public class PostBLL
    {
        public static void isValid(Entity.Post obj)
        {
            // Guid.Empty is the only Ide rejected here.
            if (obj.Ide.Equals(Guid.Empty))
                throw new Exception("Id é obrigatório.");
        }

        public static bool valNotExists(Entity.Post obj)
        {
            PostDAL db = new PostDAL();
            // The filter text and the parameter name both come from the same Ide property
            // expression.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();

        }

        public static void save(Entity.Post obj)
        {
            isValid(obj);
            PostDAL db = new PostDAL();
            // Upsert: insert when no row has this Ide, otherwise update. Each save costs one extra
            // query.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        public static Entity.Post get(Guid pk)
        {
            PostDAL db = new PostDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk)
            };
            return db.get();
        }

        public static Entity.Post getLastRelease()
        {
            PostDAL db = new PostDAL();
            // Versao is compared against an empty-string parameter and results run newest Data
            // first. getOrderBy yields a single Post.
            db.where = SqlFilter.notEqual(() => db.tbl.Versao) ?? "";
            db.orderby = SqlOrderBy.descending(() => db.tbl.Data) ?? "";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Versao), SqlDbType.VarChar, string.Empty),
            };

            return db.getOrderBy();
        }

        public static List<Entity.Post> listLatestNews()
        {
            PostDAL db = new PostDAL();
            // TOP 6 caps the list at six rows. Here the filter is equal against the empty-string
            // Versao, the opposite of getLastRelease.
            db.select = $"TOP 6 {db.tbl.allFields()}";
            db.join = db.tbl.TABLE_ALIAS;
            db.where = SqlFilter.equal(() => db.tbl.Versao) ?? "";
            db.orderby = SqlOrderBy.descending(() => db.tbl.Data) ?? "";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Versao), SqlDbType.VarChar, string.Empty),
            };

            return db.listJoinOrderBy();
        }

        public static DateTime getLastSyncPost()
        {
            string value = ConfiguracaoBLL.getValor__String(0, Entity.Post.LAST_SYNC__STR);
            // With no stored value, 1900-01-01 is returned. It never equals today, so the next
            // syncPost runs.
            if (value == null)
                return new DateTime(1900, 01, 01);
            // The string is parsed with the current culture, the same culture that formats it in
            // upLastSyncPost.
            return DateTime.Parse(value);
        }

        public static void upLastSyncPost(DateTime? data = null)
        {
            // The default is midnight today. syncPost compares only the date part.
            if (data == null) data = DateTime.Now.Date;

            Entity.Configuracao config = new Entity.Configuracao
            {
                Filial = 0,
                Config = Entity.Post.LAST_SYNC__STR,
                Valor = data.ToString(),
                Tela = "DEFAULT"
            };

            // Filial 0 and LAST_SYNC__STR match the key read back in getLastSyncPost.
            ConfiguracaoBLL.save(config, true);
        }

        public static void syncPost(bool forceUpdate = false)
        {
            DateTime lastSync = getLastSyncPost();

            // The call is skipped when a sync already happened today, unless forced.
            if (forceUpdate == false && lastSync.Date == DateTime.Now.Date)
                return;

            HttpClient httpClient = new HttpClient();
            try
            {
                string url = $"https://api.postfeed.example/post/ultimos/";
                // This sets TLS 1.2 for the whole process, not only for this client.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                httpClient.BaseAddress = new Uri(url);
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                httpClient.Timeout = TimeSpan.FromSeconds(90);

                // .Result blocks the calling thread until a response arrives or the 90-second
                // timeout passes.
                HttpResponseMessage Res = httpClient.GetAsync(url).Result;

                // A non-success status leaves the sync date unchanged, so the next call tries
                // again.
                if (Res.IsSuccessStatusCode)
                {
                    var response = Res.Content;
                    string apiResponse = response.ReadAsStringAsync().Result;

                    Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings
                    {
                        TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None,
                        ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver(),
                        Formatting = Newtonsoft.Json.Formatting.None
                    };

                    // A JSON array is expected. Posts are saved in order, so a post with an empty
                    // Ide throws and stops the rest.
                    List<Entity.Post> posts = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Entity.Post>>(apiResponse, settings);

                    foreach(Entity.Post post in posts)
                    {
                        save(post);
                    }

                    // This runs only after every post has saved.
                    upLastSyncPost();
                }
            }
            catch (Exception)
            {
                // Every exception is swallowed: network, parse or validation. The caller cannot
                // tell the sync failed.
                return;
            }
            finally
            {
                // The client is disposed on every path, including the return inside catch.
                httpClient.Dispose();
            }

        }
    }
}
