/*
 * Static helpers read and write configuration rows stored through ConfiguracaoDAL, where a row is
 * identified by Filial, Tela and Config and carries its content in Valor. Each query builds a
 * fresh DAL, sets a SQL `where` fragment from SqlFilter and a parameter list whose names come from
 * the same column selectors, then runs exists, get, list or a scalar read. The save methods look
 * the row up first and insert when the loaded Config is empty, otherwise update. The JSON helpers
 * serialize whole config objects into Valor, and the registration helpers store an encrypted
 * concatenated string there instead. Deletion is soft, setting Status to Excluida, and most list
 * queries filter those rows out; Login.get supplies the current filial and the sync-bridge flag
 * that decides whether timestamps are stamped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using Entity;
using Entity.Configs;
using Util.Enumerators;
using Util.Extensions;
using BLL.Configs;
using DALCore.Databases.SqlRecords;
using Util.Collections;
using Newtonsoft.Json;

namespace BLL
{
    public class ConfiguracaoBLL
    {
        /// <summary>
        /// Matches Valor alone, across every filial, tela, config and status, so a deleted row with
        /// the same value still counts as existing.
        /// </summary>
        public static bool valExistsByValor(String valor)
        {
            var db = new ConfiguracaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Valor) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Valor), System.Data.SqlDbType.VarChar, valor),
            };

            return db.exists();
        }

        /// <summary>
        /// With recarrega true the stored row is loaded and only Valor and Status are copied onto
        /// it, so its other columns keep their stored values; with recarrega false obj itself is
        /// written, as del does with a row it has just loaded.
        /// </summary>
        public static void save(Configuracao obj, bool recarrega = true)
        {
            var configSave = recarrega ? get(obj) : obj;

            configSave.Valor = obj.Valor;
            configSave.Status = obj.Status;

            // Under the sync bridge the incoming Data_Alteracao and SaveWeb are kept as received;
            // otherwise the change is stamped now and SaveWeb is set false, which listAllBridge
            // can filter on.
            if (!Login.get.IsSyncBridge)
            {
                configSave.Data_Alteracao = DateTime.Now;
                configSave.SaveWeb = false;
            }

            var db = new ConfiguracaoDAL();

            // An empty Config on the loaded row means no stored row matched, so the key fields the
            // lookup did not fill are copied from obj before inserting. With recarrega false
            // configSave is obj, so the copies change nothing and the choice rests on obj.Config.
            if (configSave.Config.isEmpty())
            {
                configSave.Filial = obj.Filial;
                configSave.Tela = obj.Tela;
                configSave.Config = obj.Config;
                configSave.Status = obj.Status;

                db.insert(configSave);
            }
            else db.update(configSave);
        }

        /// <summary>
        /// Unlike save, this marks a local change with SaveWeb = true. Existence is checked by
        /// Filial, Tela and Config, as in save.
        /// </summary>
        public static void saveWithoutValidation(Configuracao config)
        {
            if (!Login.get.IsSyncBridge)
            {
                config.Data_Alteracao = DateTime.Now;
                config.SaveWeb = true;
            }

            var db = new ConfiguracaoDAL();

            // Only the lookup result decides insert or update; the passed object is written whole,
            // not merged with the stored row.
            if (get(config).Config.isEmpty()) db.insert(config);
            else db.update(config);
        }

        /// <summary>
        /// Unlike get, Filial is not part of the filter, so a matching Tela and Config in any
        /// filial, deleted or not, makes this return false.
        /// </summary>
        public static bool valNotExists(Configuracao configuracao)
        {
            var db = new ConfiguracaoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Tela) + @" AND
                            " + SqlFilter.equal(() => db.tbl.Config);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tela), System.Data.SqlDbType.VarChar, configuracao.Tela),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Config), System.Data.SqlDbType.VarChar, configuracao.Config),
            };

            return db.notExists();
        }

        /// <summary>
        /// Status is not filtered, so a soft-deleted row is still returned here and save will
        /// update it rather than insert a new one.
        /// </summary>
        public static Configuracao get(Configuracao obj)
        {
            var db = new ConfiguracaoDAL();

            db.where = SqlFilter.equal(() => db.tbl.Filial) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Tela) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Config);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial),System.Data.SqlDbType.Int, obj.Filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tela), System.Data.SqlDbType.VarChar, obj.Tela),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Config), System.Data.SqlDbType.VarChar, obj.Config),
            };

            return db.get();
        }

        public static Configuracao get(int filial, string tela, string config) 
        {
            var db = new ConfiguracaoDAL();

            db.where = SqlFilter.equal(() => db.tbl.Filial) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Tela) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Config);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial),System.Data.SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tela), System.Data.SqlDbType.VarChar, tela),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Config), System.Data.SqlDbType.VarChar, config),
            };

            return db.get();
        }

        /// <summary>
        /// A filial of 0 means the logged-in filial, so filial 0 itself cannot be read through this
        /// method; the JSON helpers below use a negative sentinel instead. A null deserialization
        /// result is replaced by a new T.
        /// </summary>
        public static T getObjectByJson<T>(String tela,String config,int filial = 0) where T:new()
        {
            var configValue = get((filial.isZero() ? Entity.Login.get.Filial.Codigo : filial), tela, config).Valor;

            T objConfig = JsonConvert.DeserializeObject<T>(configValue);

            return objConfig == null ? new T() : objConfig;
        }

        /// <summary>
        /// Compares the given id with Tabela_Padrao_Custo of the loaded Tabela_Preco_Config; no
        /// other field of that config is consulted.
        /// </summary>
        public static bool IsTabelaPadrao(Guid ideTabela)
        {
            Tabela_Preco_Config tabela_ConfigPadrao = Tabela_Preco_ConfigBLL.get();
            return tabela_ConfigPadrao.Tabela_Padrao_Custo.Equals(ideTabela);
        }


        /// <summary>
        /// Always scoped to the logged-in filial; use listByTelaFilialPadrao for another filial.
        /// </summary>
        public static List<Configuracao> listByTela(String tela)
        {
            var db = new ConfiguracaoDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Filial) + @") AND (" + SqlFilter.equal(() => db.tbl.Tela) + @") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial),System.Data.SqlDbType.Int,Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tela), System.Data.SqlDbType.VarChar, tela),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluida.toInt()),
            };

            return db.list();
        }

        /// <summary>
        /// Filters by Valor and Tela but not Filial, so rows from every filial are returned.
        /// </summary>
        public static List<Configuracao> listByTelaAndValor(String tela,String valor)
        {
            var db = new ConfiguracaoDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Valor) + @") AND (" + SqlFilter.equal(() => db.tbl.Tela) + @") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Valor), System.Data.SqlDbType.VarChar, valor),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tela), System.Data.SqlDbType.VarChar, tela),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluida.toInt()),
            };

            return db.list();
        }

        public static List<Configuracao> listByTelaFilialPadrao(int codFilial, String tela)
        {
            var db = new ConfiguracaoDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Filial) + @") AND (" + SqlFilter.equal(() => db.tbl.Tela) + @") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial),System.Data.SqlDbType.Int,codFilial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tela), System.Data.SqlDbType.VarChar, tela),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluida.toInt()),
            };

            return db.list();
        }

        public static List<Configuracao> listConfiguracaoByTelas(List<String> listTelaConfiguracao)
        {

            // Returns early so that no query is built with an empty IN list.
            if (!listTelaConfiguracao.Any()) return new List<Configuracao>();

            var db = new ConfiguracaoDAL();

            // The tela names go into the SQL text through inForString; only Status is passed as a
            // parameter.
            db.where = SqlFilter.inForString(() => db.tbl.Tela, listTelaConfiguracao) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluida.toInt()),
            };

            return db.list();
        }

        /// <summary>
        /// Reads the single Valor column of the row Filial 0, Tela GERAL, Config Version as a
        /// scalar string.
        /// </summary>
        public static string getDatabaseVersion()
        {
            var db = new ConfiguracaoDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Valor);

            db.where = "(" + SqlFilter.equal(() => db.tbl.Filial) + @") AND (" + SqlFilter.equal(() => db.tbl.Config) + @") AND (" + SqlFilter.equal(() => db.tbl.Tela) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial),System.Data.SqlDbType.Int,0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Config), System.Data.SqlDbType.VarChar, "Version"),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tela), System.Data.SqlDbType.VarChar, "GERAL"),
            };

            return db.execScalar();
        }

        /// <summary>
        /// Same row shape as getDatabaseVersion, keyed by Config AutoUpdate, with Valor read as a
        /// boolean.
        /// </summary>
        public static bool getAutoUpdate()
        {

            var db = new ConfiguracaoDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Valor);

            db.where = "(" + SqlFilter.equal(() => db.tbl.Filial) + @") AND (" + SqlFilter.equal(() => db.tbl.Config) + @") AND (" + SqlFilter.equal(() => db.tbl.Tela) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial),System.Data.SqlDbType.Int,0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Config), System.Data.SqlDbType.VarChar, "AutoUpdate"),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tela), System.Data.SqlDbType.VarChar, "GERAL"),
            };

            return db.execScalarBool();
        }

        /// <summary>
        /// Tela is not filtered, so the same Config may match rows under several telas; ordering by
        /// Data_Alteracao descending puts the most recently changed row first. An empty Valor is
        /// returned as null.
        /// </summary>
        public static string getValor__String(int filial, string config)
        {
            var db = new ConfiguracaoDAL();

            db.where = SqlFilter.equal(() => db.tbl.Filial) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Config) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), System.Data.SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Config), System.Data.SqlDbType.VarChar, config),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluida.toInt()),
            };

            db.orderby = SqlOrderBy.descending(() => db.tbl.Data_Alteracao) ?? "";
            var valor = db.getOrderBy().Valor;
            return valor.Length > 0 ? valor : null;
        }


        /// <summary>
        /// Exact Filial, Tela and Config lookup that skips deleted rows; an empty Valor is turned
        /// into null so callers test a single case.
        /// </summary>
        public static string getValor(int filial, string config,string tela)
        {
            var db = new ConfiguracaoDAL();

            db.where = SqlFilter.equal(() => db.tbl.Filial) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Tela) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Config) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), System.Data.SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tela), System.Data.SqlDbType.VarChar, tela),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Config), System.Data.SqlDbType.VarChar, config),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluida.toInt()),
            };

            var valor = db.get().Valor;
            return valor.Length>0 ? valor : null;
        }

        public static void createRegistroConfig(String serial, Boolean ativo_definitivo,Guid guid)
        {
            // The flag is inverted: a definitive activation stores "0", any other "1".
            var ativo = ativo_definitivo ? "0" : "1";

            var config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = "SAIDA_CONFIG";
            config.Config = KeysBLL.getRegKey(null);
            config.Valor = getCryptoReg(serial, ativo, guid);

            // recarrega true makes save load any existing row under the same key and overwrite its
            // Valor.
            save(config, true);
        }

        /// <summary>
        /// Stores the given value unchanged, without encryption, under the supplied config name in
        /// the logged-in filial.
        /// </summary>
        public static void old_createNewRegistroConfigFromOldRegistro(string oldRegistro,string configName)
        {
            var config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = "SAIDA_CONFIG";
            config.Config = configName;
            config.Valor = oldRegistro;
            save(config, true);
        }

        /// <summary>
        /// The row goes to the given filial, not the logged-in one, and its key comes from
        /// KeysBLL.getLibKey for that filial and serial.
        /// </summary>
        public static void createLiberacaoUso(String serial,String macAddress,Entity.Models.View.LiberacaoViewModels.VerificarLiberacaoViewModel liberacaoViewModel,Filial filial,Keys serialPrincipal)
        {
            var config = new Configuracao();
            config.Filial = filial.Codigo;
            config.Tela = "SAIDA_CONFIG";
            config.Config = KeysBLL.getLibKey(filial,serialPrincipal);
            config.Valor = getCryptoLib(serial, macAddress, liberacaoViewModel);

            save(config, true);
        }

        /// <summary>
        /// The plain text is the serial part followed, with no separators, by an 8-digit date
        /// fifteen days ahead, the one-character ativo flag and the 36-character default Guid text.
        /// The tail is therefore a fixed 45 characters; a serial part of length 10 gives 55
        /// characters before encryption.
        /// </summary>
        public static String getCryptoReg(String serialParte2,String ativo, Guid guid)
        {
            var noCrypto = serialParte2;
            String serial;
            // The date comes from the local clock at the time of the call, so saving the same
            // serial on different days produces different values.
            noCrypto += (DateTime.Now.AddDays(15)).ToString("yyyyMMdd"); //ANOMESDIA
            noCrypto += ativo;
            noCrypto += guid.ToString(); //AGUID
            serial = noCrypto;
            
            return Entity.Crypto.Criptografar(serial);
        }
        
        public static String getCryptoLib(String serialCompleto, String hd, Entity.Models.View.LiberacaoViewModels.VerificarLiberacaoViewModel liberacaoViewModel)
        {
            // Fields are joined with '|' in this fixed order: serial, final validity, initial
            // validity, liberation id, hd, serial type and Cnpj. Both dates use yyyyMMdd, so any
            // reader must split in the same order.
            String noCrypto = $"{serialCompleto}|"
                            + $"{liberacaoViewModel.ValidadeFinal.ToString("yyyyMMdd")}|"
                            + $"{liberacaoViewModel.ValidadeInicial.ToString("yyyyMMdd")}|"
                            + $"{liberacaoViewModel.IdeLiberacao}|"
                            + $"{hd}|"
                            + $"{liberacaoViewModel.TipoSerial}|"
                            + $"{liberacaoViewModel.Cnpj}"; // Não remover
            String serial = noCrypto;

            return Entity.Crypto.Criptografar(serial);
        }

        /// <summary>
        /// Selects rows whose Data_Alteracao lies in the range, with the IN and FN suffixes giving
        /// the two bounds distinct parameter names. Deleted rows are not excluded, so soft
        /// deletions are included.
        /// </summary>
        public static List<Configuracao> listAllBridge(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new ConfiguracaoDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao,"IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao,"FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            // Restricts to SaveWeb = false, the marker save writes for changes made outside the
            // sync bridge.
            if (apenasAlteracaoLocal)
            {
                db.where = db.where + " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            return db.list();
        }

        /// <summary>
        /// Soft delete: the row stays in the table with Status Excluida, and save runs without
        /// reloading because the object already holds the stored row.
        /// </summary>
        public static void del(int filial, string tela, string config)
        {
            var configuracao = get(filial, tela, config);
            configuracao.Status = Registro.Status.Excluida.toInt();
            save(configuracao, false);
        }

        /// <summary>
        /// A negative filial means the logged-in filial. The object is serialized whole into Valor
        /// and stored under its own Tela and Config, reloading any existing row so that row is
        /// updated.
        /// </summary>
        public static void saveJson<T>(T configTela, int filial = -1) where T : BaseConfig<T>
        {
            var configPadrao = new Configuracao()
            {
                Filial = filial.isLessThanZero() ? Login.get.Filial.Codigo : filial,
                Tela = configTela.Tela,
                Config = configTela.Config,
                Valor = JsonConvert.SerializeObject(configTela)
            };

            save(configPadrao, true);
        }

        /// <summary>
        /// The key comes from the first item; for an empty list a fresh T supplies Tela and Config,
        /// so the row is still written, with Valor holding the JSON empty array.
        /// </summary>
        public static void saveJsonList<T>(List<T> configsTela, int filial = -1) where T : BaseConfig<T>,new()
        {
            var configPadrao = new Configuracao()
            {
                Filial = filial.isLessThanZero() ? Login.get.Filial.Codigo : filial,
                Tela = configsTela.FirstOrDefault()?.Tela ?? new T().Tela,
                Config = configsTela.FirstOrDefault()?.Config ?? new T().Config,
                Valor = JsonConvert.SerializeObject(configsTela)
            };

            save(configPadrao, true);
        }

        /// <summary>
        /// Tela always comes from a fresh T, while filterConfig, when not empty, replaces T's
        /// default Config, letting several rows of the same type live under one tela.
        /// </summary>
        public static T getJson<T>(int filial = -1, String filterConfig = "") where T : BaseConfig<T>,new()
        {

            var configValue = get((filial.isLessThanZero() ? Login.get.Filial.Codigo : filial), new T().Tela, filterConfig.isEmpty() ? new T().Config : filterConfig).Valor;

            T objConfig = JsonConvert.DeserializeObject<T>(configValue);

            return objConfig == null ? new T() : objConfig;

        }

        /// <summary>
        /// Deserializes Valor as a list, so it pairs with rows written by saveJsonList rather than
        /// saveJson.
        /// </summary>
        public static List<T> getJsonList<T>(int filial = -1, String filterConfig = "") where T : BaseConfig<T>,new()
        {

            var configValue = get((filial.isLessThanZero() ? Login.get.Filial.Codigo : filial), new T().Tela,filterConfig.isEmpty() ? new T().Config : filterConfig).Valor;

            List<T> objConfig = JsonConvert.DeserializeObject<List<T>>(configValue);

            return objConfig == null ? new List<T>() : objConfig;

        }

        /// <summary>
        /// Reads every non-deleted row for T's tela across all filiais and configs, deserializing
        /// each as a single T, one item per row in query order.
        /// </summary>
        public static List<T> listAllJson<T>() where T : BaseConfig<T>,new()
        {
            var obj = new T();

            var list = new List<T>();
            var configs = listAllFiliaisByTela(obj.Tela);
            foreach (var config in configs) list.Add(JsonConvert.DeserializeObject<T>(config.Valor));

            return list;
        }

        /// <summary>
        /// Like listByTela but without the Filial filter, so rows from all filiais are returned.
        /// </summary>
        public static List<Configuracao> listAllFiliaisByTela(String tela)
        {
            var db = new ConfiguracaoDAL();

            db.where = SqlFilter.equal(() => db.tbl.Tela) + @"
                      AND " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tela), System.Data.SqlDbType.VarChar, tela));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.VarChar, Registro.Status.Excluida.toInt()));

            return db.list();
        }
    }


}
