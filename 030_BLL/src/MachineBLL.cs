/*
 * Keeps a Machine row for the running computer and reports changed machines to a back-office HTTP
 * endpoint. Registration loads the row for the logged-in MAC address and fills it with hardware,
 * OS, network and connection details. It saves the row, with insert or update decided by Ide.
 * Then, unless the stored LAST_SYNC_MACHINE date is today, it posts every machine changed since
 * that date. A successful post stores today's date under that key, which stops further posts the
 * same day. The count and paged list read their date window and skip/take values from BridgeBLL.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using System;
using System.Collections.Generic;
using Util.Exceptions;
using System.Data.SqlClient;
using System.Data;
using Util.Extensions;
using Entity.Models.Input.MachineInputModels;
using Util;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using ConstantManager.Messages;
using System.Threading;

namespace BLL
{
    public class MachineBLL
    {

        public static void isValid(Entity.Machine obj)
        {
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");
        }

        public static Boolean valNotExists(Entity.Machine obj)
        {
            //VALIDAÇÃO SE É INSERT OU UPDATE
            //Obs: deve ser feita usando campos que sejam chave primária ou index


            MachineDAL db = new MachineDAL();

            // Existence is decided by the Ide GUID, not by MacAddress, so save updates only a row
            // whose Ide matches.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";


            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            };

            return db.notExists();
        }

        public static void save(Entity.Machine obj)
        {
            // The GUID is assigned before validation, so a machine arriving without an Ide passes
            // isValid and is stored under the generated value.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);

            // While syncing through the bridge, the incoming DataAlteracao is kept rather than
            // replaced with now.
            if(!Entity.Login.get.IsSyncBridge) //IsSyncBridge indica se esta synronizando entre estabilizador e banco
                obj.DataAlteracao = DateTime.Now;

            MachineDAL db = new MachineDAL();

            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }


        public static Entity.Machine get(string macAddress)
        {
            MachineDAL db = new MachineDAL();

            // Rows whose Status equals the Nulo value are excluded, so a machine marked that way
            // is not found by its MAC address.
            db.where = "(" + SqlFilter.equal(() => db.tbl.MacAddress) + ") AND \r\n                          (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";


            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.MacAddress), SqlDbType.VarChar, macAddress),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Nulo.toInt())
            };

            return db.get();
        }

        public static int countMachine()
        {
            MachineDAL db = new MachineDAL();

            // The between filter pairs with two parameters, suffixed IN and FN, bound to the start
            // and end of BridgeBLL.DateRangeToSync. The ?? turns a null filter into an empty
            // string.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";

            db.param = new List<SqlParameter>()
            {
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao,   "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };

            return db.count();
        }

        public static List<Entity.Machine> listByBridge()
        {
            MachineDAL db = new MachineDAL();

            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";

            db.param = new List<SqlParameter>()
            {
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao,   "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };

            // Ordering by Id keeps rows in a fixed sequence, so the skip/take window taken from
            // BridgeBLL selects consistent pages across calls.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";

            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;

            return db.listOrderByPagination();
        }

        public static List<Entity.Machine> listForLastSync(DateTime lastSync)
        {
            MachineDAL db = new MachineDAL();

            // The parameter is lastSync.Date, midnight of that day. A lastSync at 15:40 therefore
            // still sends rows changed at 09:00 on the same day, along with all later ones.
            db.where = "(" + SqlFilter.greaterEqualOnlyDate(() => db.tbl.DataAlteracao) + ")";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.DataAlteracao), SqlDbType.DateTime, lastSync.Date),
            };

            return db.list();
        }

        public static void registerMachine(CancellationToken cancellationToken)
        {
            // Cancellation is checked only here, on entry; once past it, registration and upload
            // run to the end.
            if (cancellationToken.IsCancellationRequested)
                return;

            // Starts from the stored row for this MAC, so its existing Ide is reused and save
            // updates that row.
            Entity.Machine machine = get(Entity.Login.get.Machine_Mac);
            machine.Ide = machine.Ide.genGuidIfEmpty();
            // Each text value is cut by formatMaxLenght to a per-field limit of 50, or 30 for the
            // version and IP.
            machine.NomeComputador = Entity.Login.get.Machine_Name.formatMaxLenght(50);
            machine.Processador = HardwareInfoBLL.getCpu().formatMaxLenght(50);
            machine.Memoria = HardwareInfoBLL.getPhysicalMemory();
            machine.MacAddress = Entity.Login.get.Machine_Mac.formatMaxLenght(50);
            machine.BancoTamanho = HardwareInfoBLL.DbSize();
            machine.Ssd = HardwareInfoBLL.hasSSD().GetValueOrDefault();
            machine.VersaoMibevio = VersionMibeVio.versionComplete().formatMaxLenght(30);
            machine.ConexaoBanco = Entity.ArqID.getArqIdDataSource().formatMaxLenght(50);
            machine.ConexaoBancoServidorBridge = Entity.ArqID.getArqIdServidorDataSource().formatMaxLenght(50);

            machine.TokenBridge = Entity.Login.get.TokenBridge;
            machine.UltimoLogin = DateTime.Now;
            machine.Windows = HardwareInfoBLL.getVersionOs().formatMaxLenght(50);
            machine.DataInstalacaoWindows = HardwareInfoBLL.getWindowsInstallationDateTime();
            machine.Ip = HardwareInfoBLL.getLocalIPAddress().formatMaxLenght(30);
            machine.HdLivre = HardwareInfoBLL.getTotalFreeSpaceDisk();

            // Saving comes before the upload so that listForLastSync, which reads from the
            // database, includes this machine's updated row.
            save(machine);

            //100% integrado com o BackOffice
            var lastSync = getLastSyncMachine();

            // After a successful post earlier today, upLastSync stored today's date, so every
            // later call on the same day returns here.
            if (lastSync.Date.Equals(DateTime.Now.Date))
                return;

            sendToBackOfficeMachines(lastSync);
        }
        /// <summary>
        /// Posts the serial from KeysBLL and the machines changed since lastSync as JSON. Only a
        /// success status advances LAST_SYNC_MACHINE. Any exception, including hitting the
        /// 90-second timeout, is swallowed and leaves the stored date unchanged, so the next
        /// registration tries again.
        /// </summary>
        public static void sendToBackOfficeMachines(DateTime lastSync)
        {
            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    var machineNovoBackOffice = new MachineInputModel();

                    machineNovoBackOffice.Serial = KeysBLL.getSerial(default(Entity.Keys.TIPO), null).Serie;
                    machineNovoBackOffice.Machines = listForLastSync(lastSync);

                    var url = "https://backoffice.example/api/vendors/v1/parties/computadores";

                    // ServicePointManager is process-wide, so this TLS 1.2 setting applies to
                    // later connections made anywhere in the process.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                    client.BaseAddress = new Uri(url);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                    client.DefaultRequestHeaders.Add("Authorization", BackOfficeMessageConstant.TokenComunicacaoNovoBackOffice.ToString());

                    client.Timeout = TimeSpan.FromSeconds(90);
                    var customerJson = JsonConvert.SerializeObject(machineNovoBackOffice);

                    var content = new System.Net.Http.StringContent(customerJson, System.Text.Encoding.UTF8, "application/json");

                    // .Result blocks the calling thread until the response, or a failure, arrives.
                    var postResult = client.PostAsync(url, content).Result;
                    var result1 = postResult.Content.ReadAsStringAsync().Result;


                    if (postResult.IsSuccessStatusCode)
                        upLastSync();
                }
            }
            catch (Exception)
            {

            }
        }

        public static DateTime getLastSyncMachine()
        {
            // Reads the setting for filial 0 under LAST_SYNC_MACHINE, the string written by
            // upLastSync, and converts it with toDateTime.
            return ConfiguracaoBLL.getValor__String(0, "LAST_SYNC_MACHINE").toDateTime();
        }

        public static void upLastSync(DateTime? data = null)
        {
            // Defaults to today at midnight, which registerMachine compares day by day against the
            // current date.
            if (!data.HasValue)
                data = DateTime.Now.Date;

            // Filial 0 and Config LAST_SYNC_MACHINE are the same key that getLastSyncMachine reads
            // back.
            Entity.Configuracao configuracao = new Entity.Configuracao()
            {
                Filial = 0,
                Config = "LAST_SYNC_MACHINE",
                Valor = data.ToString(),
                Tela = "DEFAULT",
            };

            ConfiguracaoBLL.save(configuracao, true);
        }
    }
}
