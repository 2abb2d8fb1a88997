/*
 * Stores license serial keys through KeysDAL and manages the license state tied to them. Each
 * query or delete builds its WHERE text and matching SqlParameter list on a new KeysDAL, so no DAL
 * state is shared between calls. Keys added by hand (insertSerial), by sync (saveToBridge) or by
 * back-office download (downloadSeriais) are checked against the existing keys of the same type
 * and written through replaceSerie or save. Registration and usage-release values are read from
 * encrypted configuration entries and parsed by fixed positions or '|' fields. Blocking HTTP calls
 * to the back office refresh those entries through ConfiguracaoBLL.
 */
using DAL;
using System;
using System.Collections.Generic;
using Entity.Models.View.LiberacaoViewModels;
using System.Linq;
using System.Net.Http;
using BLL.Configs;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Holds no fields, so the only state that calls share is the database, the configuration table
    /// and the Entity.Login.get session.
    /// </summary>
    public class KeysBLL
    {
        /// <summary>
        /// Returns true when no row has obj.Serie. Only the serial is matched, not the type or
        /// branch, so save treats the serial alone as the row's identity.
        /// </summary>
        public static bool valNotExists(Entity.Keys obj)
        {
            var db = new KeysDAL();
            // If the filter helper yields null, the empty string is used, so the query is not
            // built on a null WHERE.
            db.where = DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.Serie) ?? "";
            // The parameter name comes from the same field expression as the filter, which is how
            // the placeholder and its value line up.
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Serie), System.Data.SqlDbType.VarChar, obj.Serie)
            };
            return db.notExists();
        }

        /// <summary>
        /// Upserts a key: insert when valNotExists finds no row with that serial, otherwise update.
        /// </summary>
        public static void save(Entity.Keys obj)
        {
            var db = new DAL.KeysDAL();
            // During a bridge sync the timestamp is not overwritten, so the Data_Alteracao that
            // arrived with the key is kept. Any other save stamps the current local time, and
            // listAllBridge later selects rows by that value.
            if (!Entity.Login.get.IsSyncBridge)
                obj.Data_Alteracao = DateTime.Now;
            if (KeysBLL.valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Applies one key received during a sync, with lo as the running list of keys already
        /// known for the key's type. Unlike insertSerial it never throws on duplicates and never
        /// asks the user anything.
        /// </summary>
        public static void saveToBridge(Entity.Keys obj, List<Entity.Keys> lo)
        {
            if (lo.Any())
            {
                // validSerieExisteBridge returns true when another branch already holds this
                // serial, or when this branch already holds a key and no range mismatch stops the
                // loop early. In those cases the older key is displaced through replaceSerie
                // instead of being saved beside it.
                if (KeysBLL.validSerieExisteBridge(obj, lo))
                {
                    replaceSerie(obj);
                }
                else
                    KeysBLL.save(obj);
            }
            else
                KeysBLL.save(obj);

            // Adds the key to the caller's list, unless a key with that serial is already there,
            // so later calls in the same sync compare against it too.
            if (!lo.Any(i => i.Serie.Equals(obj.Serie)))
                lo.Add(obj);
        }

        /// <summary>
        /// Deletes every key of obj's branch whose serial differs from obj.Serie, whatever its
        /// type. replaceSerie calls this when a new principal serial takes over a branch.
        /// </summary>
        public static void delOutrosSeriaisFilhos(Entity.Keys obj)
        {
            var db = new KeysDAL();
            // The "OnlyField" filter variants are wrapped in parentheses here because two
            // conditions are joined with AND.
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.notEqualOnlyField<int>(() => db.tbl.Serie) + ") AND (" + DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => db.tbl.Filial) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Serie), System.Data.SqlDbType.VarChar, obj.Serie),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Filial), System.Data.SqlDbType.Int, obj.Filial)
            };
            db.del();
        }

        /// <summary>
        /// Deletes keys of obj.Tipo in any branch whose serial carries the same five-character
        /// segment as obj. The parameter value is obj.Serie from C# index 6, five characters long,
        /// so obj.Serie must be at least 11 characters or Substring throws.
        /// </summary>
        public static void delOutrosSeriaisMesmoTipo(Entity.Keys obj)
        {
            var db = new KeysDAL();
            // The filter takes the substring at position 7 with length 5, while the parameter uses
            // Substring(6,5). Both must keep pointing at the same characters if either is changed.
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.subStringEqualOnlyField<int>(() => db.tbl.Serie, 7, 5) + ") AND (" + DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => db.tbl.Tipo) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Serie), System.Data.SqlDbType.VarChar, obj.Serie.Substring(6,5)),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Tipo), System.Data.SqlDbType.SmallInt, obj.Tipo)
            };
            db.del();
        }

        /// <summary>
        /// Removes all keys of one type for one branch; no serial value is involved.
        /// </summary>
        public static void del(int tipo, int filial)
        {
            var db = new KeysDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => db.tbl.Tipo) + ") AND (" + DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => db.tbl.Filial) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Tipo), System.Data.SqlDbType.SmallInt, tipo),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Filial), System.Data.SqlDbType.Int, filial)
            };
            db.del();
        }

        /// <summary>
        /// Deletes every key whose Filial is not 0. Rows stored with Filial 0 survive, the same set
        /// that listAll leaves out.
        /// </summary>
        public static void delAll()
        {
            var db = new KeysDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.notEqualOnlyField<int>(() => db.tbl.Filial) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Filial), System.Data.SqlDbType.Int, 0)
            };
            db.del();
        }

        /// <summary>
        /// Loads the key of the given type for a branch. With no branch passed it uses the
        /// logged-in branch, so a session must exist. With no type passed it looks up the Comercial
        /// key, which the rest of this class treats as the principal serial.
        /// </summary>
        public static Entity.Keys getSerial(Entity.Keys.TIPO tipo_key = Entity.Keys.TIPO.Comercial, Entity.Filial filial = null)
        {
            var db = new DAL.KeysDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.Tipo) + ") AND (" + DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.Filial) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Tipo), System.Data.SqlDbType.SmallInt, (short)tipo_key),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Filial), System.Data.SqlDbType.Int, filial != null ? filial.Codigo : Entity.Login.get.Filial.Codigo)
            };
            return db.get();
        }

        /// <summary>
        /// Finds a Comercial key without knowing the branch by ordering on Filial ascending, so the
        /// row returned follows that ordering rather than the session branch.
        /// </summary>
        public static Entity.Keys getMibeVioSerialUnknownFilial()
        {
            var db = new DAL.KeysDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.Tipo) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Tipo), System.Data.SqlDbType.SmallInt, Entity.Keys.TIPO.Comercial.toInt())
            };
            db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending<int>(() => db.tbl.Filial);
            return db.getOrderBy();
        }

        /// <summary>
        /// Returns the five characters of the principal serial starting at index 6. Both branches
        /// of the conditional reach getSerial with the same result when filial is null, because
        /// getSerial falls back to the logged-in branch. A serial shorter than 11 characters makes
        /// Substring throw.
        /// </summary>
        public static string getComercial_CodEmpresa(Entity.Filial filial = null)
        {
            Entity.Keys key = filial != null ? getSerial(Entity.Keys.TIPO.Comercial, filial: filial) : getSerial(Entity.Keys.TIPO.Comercial);
            return key.Serie.Substring(6, 5);
        }

        /// <summary>
        /// Lists keys of one type across all branches. Callers such as insertSerial and
        /// insertSeriaisFiltradas rely on this, comparing the new key against every branch.
        /// </summary>
        public static List<Entity.Keys> listByTipo(short tipo)
        {
            var db = new DAL.KeysDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.Tipo) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Tipo), System.Data.SqlDbType.SmallInt, tipo)
            };
            return db.list();
        }

        /// <summary>
        /// Returns a count encoded inside the serial of the given type, or 0 when the branch has no
        /// serial of that type or the type is neither FrontLoja nor one of the listed types.
        /// codfilial 0 means the logged-in branch.
        /// </summary>
        public static int countRedes(Entity.Keys.TIPO tipo = Entity.Keys.TIPO.FrontLoja, int codfilial = 0)
        {
            Entity.Keys key = new Entity.Keys();
            if (codfilial.isZero())
                key = getSerial(tipo);
            else
            {
                // FilialBLL.get resolves the code to a branch object because getSerial takes an
                // Entity.Filial.
                key = getSerial(tipo, FilialBLL.get(codfilial));
            }
            if (key.Serie.isNotEmpty())
            {
                // Validation runs before any digits are read, so an invalid serial throws instead
                // of returning a count.
                validSerial(key.Serie);
                var tipos_validos = new List<Entity.Keys.TIPO>
                {
                    Entity.Keys.TIPO.PDV,
                    Entity.Keys.TIPO.Relatorio,
                    Entity.Keys.TIPO.Gourmet,
                    Entity.Keys.TIPO.PDVDelivery,
                    Entity.Keys.TIPO.GourmetDelivery
                };
                // FrontLoja reads four digits at index 1 and the listed types read two digits at
                // index 3. If index 1 to 4 of a FrontLoja serial reads 0012, the result is 12. The
                // same two layouts appear in qtdeNewSerialIsGreaterThanSerial.
                if (tipo.Equals(Entity.Keys.TIPO.FrontLoja))
                    return key.Serie.Substring(1, 4).toInt();
                else if (tipos_validos.Contains(tipo))
                    return key.Serie.Substring(3, 2).toInt();
            }
            return 0;
        }


        /// <summary>
        /// Lists every key of one branch, of any type; filial must not be null.
        /// </summary>
        public static List<Entity.Keys> listAllByFilial(Entity.Filial filial)
        {
            var db = new DAL.KeysDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.Filial) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Filial), System.Data.SqlDbType.Int, filial.Codigo)
            };
            return db.list();
        }

        /// <summary>
        /// Lists keys of all branches except rows stored with Filial 0, the complement of what
        /// delAll keeps.
        /// </summary>
        public static List<Entity.Keys> listAll()
        {
            var db = new DAL.KeysDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.notEqual<int>(() => db.tbl.Filial) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Filial), System.Data.SqlDbType.Int, 0)
            };
            return db.list();
        }
        /// <summary>
        /// Selects keys changed within the sync window held in BridgeBLL.DateRangeToSync; these are
        /// the rows whose Data_Alteracao save stamps outside a bridge sync.
        /// </summary>
        public static List<Entity.Keys> listAllBridge()
        {
            var db = new DAL.KeysDAL();
            // The IN and FN aliases give the start and end of the same column two distinct
            // parameter names; the two SqlParameters below must use the same aliases or the
            // placeholders will not match.
            db.where = DALCore.Databases.SqlRecords.SqlFilter.between<int>(() => db.tbl.Data_Alteracao, aliasForDataIN: "IN", aliasForDataFN: "FN") ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Data_Alteracao, aliasParameter: "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Data_Alteracao, aliasParameter: "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            return db.list();
        }
        #region Registro X Liberacao

        /// <summary>
        /// Builds the configuration key for the registration value from part 2 of a serial (the
        /// session's principal serial when none is given), the literal "reg" and the logged-in
        /// branch code, then converts it with toGuidSeed. Because the branch always comes from the
        /// session, a key built for another branch's serial still uses the current branch code.
        /// </summary>
        public static string getRegKey(Entity.Keys serial = null)
        {
            return $"{(serial == null ? Entity.Login.get.SerialPrincipal.getParte2 : serial.getParte2)}reg{Entity.Login.get.Filial.Codigo}".toGuidSeed().ToString();
        }

        /// <summary>
        /// Reads the registration value under the key from getRegKey. If that is empty, it falls
        /// back to the entry named by KEYS_CONFIGS.Registro and, when that holds a value, copies it
        /// to the new key and returns it. Returns the empty value when neither entry exists.
        /// </summary>
        public static string getRegistroValor()
        {
            string reg_valor = ConfiguracaoBLL.getValor__String(Entity.Login.get.Filial.Codigo, getRegKey());
            if (reg_valor.isEmpty())
            {
                string oldreg = ConfiguracaoBLL.getValor__String(Entity.Login.get.Filial.Codigo, Entity.Keys.KEYS_CONFIGS.Registro.ToString());
                if (oldreg.isNotEmpty())
                {
                    ConfiguracaoBLL.old_createNewRegistroConfigFromOldRegistro(oldreg, getRegKey());
                    return oldreg;
                }
                return reg_valor;
            }
            return reg_valor;
        }
        /// <summary>
        /// Returns days left on a registration, or a marker value. With no stored value it creates
        /// an unregistered entry and returns 7. It returns -1 once the stored date has passed and
        /// -2 when the registered flag is not set. It throws when the value belongs to a different
        /// principal serial.
        /// </summary>
        public static int countDiasParaRegistro()
        {
            var reg = getRegistroValor();
            if (string.IsNullOrEmpty(reg))
            {
                ConfiguracaoBLL.createRegistroConfig(Entity.Login.get.SerialPrincipal.getParte2, false, System.Guid.Empty);
                return 7;
            }
            else
            {
                // The decrypted text has a fixed layout: characters 0-4 are part 2 of the serial,
                // 5-8 the year, 9-10 the month, 11-12 the day, and 13 a flag that is "1" when
                // registered. A shorter or non-numeric value throws from Substring, Int32.Parse or
                // the DateTime constructor.
                var vf = Entity.Crypto.Descriptografar(reg);
                var parte2 = vf.Substring(0, 5);
                var data = new DateTime(Int32.Parse(vf.Substring(5, 4)), Int32.Parse(vf.Substring(9, 2)), Int32.Parse(vf.Substring(11, 2)));
                var isRegistered = vf.Substring(13, 1).Equals("1") ? true : false;
                if (parte2 != Entity.Login.get.SerialPrincipal.getParte2)
                    throw new Util.Exceptions.ExceptionFP("Registro inválido, entre em contato com o suporte");
                else if (isRegistered)
                {
                    // Both dates are compared at midnight, so a stored date ten days ahead gives
                    // 10, today gives 0, and yesterday gives -1 day, reported as -1.
                    var span = data - DateTime.Now.Date;
                    if (span.Days < 0)
                        return -1;
                    else return span.Days;
                }
                return -2;
            }
        }

        /// <summary>
        /// Looks up the serial of the given type and branch and validates it. A missing serial
        /// throws a message built from the type name.
        /// </summary>
        public static void validSerial(Entity.Keys.TIPO tipo = Entity.Keys.TIPO.Comercial, Entity.Filial filial = null)
        {
            var serial = KeysBLL.getSerial(tipo, filial).Serie;
            if (serial.isEmpty())
                throw new Exception($"Não foi encontrado serial do {Entity.Keys.getTipo__Nome((short)tipo)}.\nEntre em contato com o setor comercial para regularizar a situação.");
            else
                validSerial(serial);
        }

        /// <summary>
        /// Compares the MD5 of ovo.dll in the application base directory with
        /// Entity.Keys.Md5ChecksumOvo() when that file is present. Serial generation, validation
        /// and module insertion call this first.
        /// </summary>
        private static void validChecksumOvo()
        {
            string file = System.IO.Path.GetFullPath(System.AppDomain.CurrentDomain.BaseDirectory + "\\ovo.dll");
            if (System.IO.File.Exists(file) && !Util.Tool.getMd5ChecksumFile(file).Equals(Entity.Keys.Md5ChecksumOvo()))
            {
                throw new Util.Exceptions.ExceptionFP("Arquivo de validação não compatível.");
            }
        }

        /// <summary>
        /// Validation signals failure only by throwing; callers that need a bool, such as
        /// isEnabledSerial, wrap this call. The return value of getTipoSerial is not used.
        /// </summary>
        public static void validSerial(string serial)
        {
            validChecksumOvo();
            Generator.Key.getTipoSerial(serial);
            Generator.Key.validSerial(serial);
        }

        /// <summary>
        /// Turns the exceptions of validSerial into a bool: any failure, including a missing serial
        /// or a checksum mismatch, returns false. It always checks the logged-in branch.
        /// </summary>
        public static bool isEnabledSerial(Entity.Keys.TIPO tipo = Entity.Keys.TIPO.Comercial)
        {
            try
            {
                KeysBLL.validSerial(tipo, null);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the checksum check before delegating generation to Generator.Key.
        /// </summary>
        public static string gerarSerial(string parte1, int parte2)
        {
            validChecksumOvo();
            return Generator.Key.gerarSerial(parte1, parte2);
        }

        /// <summary>
        /// Same checksum check first, then the counter-password comes from Generator.Key.
        /// </summary>
        public static string gerarContraSenha(int senha)
        {
            validChecksumOvo();
            return Generator.Key.gerarContraSenha(senha);
        }

        /// <summary>
        /// Release-value counterpart of getRegKey, built from part 2 of a serial, the literal "lib"
        /// and a branch code. Unlike getRegKey, the branch can be passed instead of coming from the
        /// session.
        /// </summary>
        public static string getLibKey(Entity.Filial filial = null, Entity.Keys serial = null)
        {
            return $"{(serial == null ? Entity.Login.get.SerialPrincipal.getParte2 : serial.getParte2)}lib{(filial == null ? Entity.Login.get.Filial.Codigo : filial.Codigo)}".toGuidSeed().ToString();
        }

        /// <summary>
        /// Same lookup-then-migrate order as getRegistroValor: the hashed key first, then the entry
        /// named by KEYS_CONFIGS.Liberacao, which is copied to the new key when found. The empty
        /// value is returned when neither is set.
        /// </summary>
        public static string getLiberacaoValor(Entity.Filial filial, Entity.Keys serialPrincipal)
        {
            string lib_valor = ConfiguracaoBLL.getValor__String(filial.Codigo, getLibKey(filial, serialPrincipal));

            if (lib_valor.isEmpty())
            {
                string oldlib = ConfiguracaoBLL.getValor__String(filial.Codigo, Entity.Keys.KEYS_CONFIGS.Liberacao.ToString());
                if (oldlib.isNotEmpty())
                {
                    ConfiguracaoBLL.old_createNewRegistroConfigFromOldRegistro(oldlib, getLibKey(filial));
                    return oldlib;
                }
                return lib_valor;
            }
            return lib_valor;
        }

        /// <summary>
        /// Decodes the stored release into a view model without checking it. The decrypted text is
        /// '|'-separated: field 0 the serial, 1 the final date, 2 the initial date, both as
        /// yyyyMMdd, and 3 the release GUID. Fields that are absent leave the view model's
        /// defaults, and an empty stored value returns a model with only defaults.
        /// </summary>
        public static VerificarLiberacaoViewModel getLiberacao(Entity.Filial filial, Entity.Keys serialPrincipal)
        {
            var vm = new VerificarLiberacaoViewModel();

            var l = getLiberacaoValor(filial, serialPrincipal);
            if (!string.IsNullOrEmpty(l))
            {
                var vl = Entity.Crypto.Descriptografar(l);

                var splits = vl.Split('|');
                var serial = splits[0].ToString();

                if (splits.Length > 1)
                    vm.ValidadeFinal = new DateTime(Int32.Parse(splits[1].Substring(0, 4)), Int32.Parse(splits[1].Substring(4, 2)), Int32.Parse(splits[1].Substring(6, 2)));
                if (splits.Length > 2)
                    vm.ValidadeInicial = new DateTime(Int32.Parse(splits[2].Substring(0, 4)), Int32.Parse(splits[2].Substring(4, 2)), Int32.Parse(splits[2].Substring(6, 2)));
                if (splits.Length > 3)
                    vm.IdeLiberacao = Guid.Parse(splits[3].ToString());
            }
            return vm;
        }

        /// <summary>
        /// Returns days left on the usage release for the session branch. With no stored release it
        /// writes a five-day release through createLiberacaoUso and returns 5. Otherwise it returns
        /// the days to the stored final date, which is negative once that date has passed.
        /// </summary>
        public static int countDias_Liberacao()
        {
            string lib = getLiberacaoValor(Entity.Login.get.Filial, Entity.Login.get.SerialPrincipal);
            var serial = Entity.Login.get.SerialPrincipal.Serie;
            // getMAC_ADDRESS returns the server installation id, or "ND", not a network address;
            // it is passed along with the new release.
            var macadrees = getMAC_ADDRESS();
            VerificarLiberacaoViewModel vm = new VerificarLiberacaoViewModel();
            if (lib.isEmpty())
            {
                int days = 5;
                vm.ValidadeFinal = DateTime.Now.Date.AddDays(days);
                ConfiguracaoBLL.createLiberacaoUso(serial, macadrees, vm, Entity.Login.get.Filial, Entity.Login.get.SerialPrincipal);
                return days;
            }
            else
            {
                // Field 0 must equal the session's principal serial and field 1 is the final date
                // as yyyyMMdd. Field 6, when present, is a CNPJ compared with the branch's
                // unformatted CNPJ. Fewer than two fields makes splits[1] throw.
                var vf = Entity.Crypto.Descriptografar(lib);
                //20180530     
                var splits = vf.Split('|');
                var serial_lc = splits[0].ToString();
                var data = new DateTime(Int32.Parse(splits[1].Substring(0, 4)), Int32.Parse(splits[1].Substring(4, 2)), Int32.Parse(splits[1].Substring(6, 2)));
                var cnpj = splits.Length > 6 ? splits[6].ToString() : string.Empty;
                if (serial_lc != serial)
                    throw new Util.Exceptions.ExceptionFP("Registro inválido, entre em contato com o suporte!");
                else if (cnpj.isNotEmpty() && !Entity.Login.get.Filial.getFormatCNPJ(false).Equals(cnpj))
                    throw new Util.Exceptions.ExceptionFP("Registro inválido, entre em contato com o suporte!");

                // Values with six or more fields also carry the serial type in field 5, which is
                // stored on the session; shorter values leave TipoSerial as it was.
                if (splits.Length >= 6) //retrocompatibilidade antes da alteração para 6 campos
                    Entity.Login.get.TipoSerial = Entity.Keys.getTipoSerial(splits[5].ToString().toInt());

                // Midnight-to-midnight difference, so a final date three days ahead returns 3 and
                // one two days past returns -2.
                var span = data - DateTime.Now.Date;
                return span.Days;
            }
        }

        /// <summary>
        /// Returns the given model unchanged when its value is already filled, so a repeated call
        /// does not open a second payment. Otherwise it creates a payment, then fetches its details
        /// with the returned PaymentId and SessionId. It throws when either id is missing or the
        /// fetched value is empty.
        /// </summary>
        public static Entity.Models.View.LiberacaoViewModels.PaymentBrireTraViewModel createPaymentBrireTra(Entity.Models.View.LiberacaoViewModels.PaymentBrireTraViewModel paymentBrireTraViewModel, Entity.Filial filial, Entity.Keys serialPrincipal)
        {
            if (paymentBrireTraViewModel.value.isNotEmpty())
                return paymentBrireTraViewModel;

            Entity.CommonVr.setSplashScreenState("Criando conta no BrireTra");
            var pcvvm = createBoletaBrireTra(filial, serialPrincipal);

            if (pcvvm.PaymentId.isNotEmpty() && pcvvm.SessionId.isNotEmpty())
            {
                Entity.CommonVr.setSplashScreenState("Capturando dados da conta no BrireTra");
                paymentBrireTraViewModel = getPaymentBrireTra(pcvvm);
                if (paymentBrireTraViewModel.value.isNotEmpty())
                    return paymentBrireTraViewModel;
                else
                    throw new Util.Exceptions.ExceptionFP("Erro ao capturar conta no BrireTra");
            }
            else
                throw new Util.Exceptions.ExceptionFP("Erro ao criar licença no BrireTra");
        }

        /// <summary>
        /// Posts the serial, segment code, machine and user data to the back-office
        /// payment-creation URL and returns the deserialized ids. Any failure inside the try,
        /// including a bad status, a timeout or a JSON error, ends as the same ExceptionFP, so the
        /// original cause is not passed on.
        /// </summary>
        private static Entity.Models.View.LiberacaoViewModels.PaymentCreatedBrireTraViewModel createBoletaBrireTra(Entity.Filial filial, Entity.Keys serialPrincipal)
        {
            var paymentInputModel = new Entity.Models.Input.LiberacaoInputModels.BoletoForCheckoutUrlInputModel()
            {
                Serial = serialPrincipal.Serie,
                Empresa = KeysBLL.getComercial_CodEmpresa(filial).toInt(),
                MacAddress = Entity.Login.get.Machine_Mac,
                Ip = Util.Tool.getIP_Local(),
                User = Entity.Login.get.User.Codigo.ToString(),
                Micro = Entity.Login.get.Machine_Name,
                Versao = Util.VersionMibeVio.version(),
                SendMail = false,
            };

            var client = new System.Net.Http.HttpClient();

            try
            {
                var url = BackOfficeConfigBLL.get().getUrlLiberacaoCreatedPayment();
                // Sets the process-wide protocol setting, so it affects every later connection,
                // not just this client.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                client.BaseAddress = new Uri(url);
                client.DefaultRequestHeaders.Accept.Clear();

                client.DefaultRequestHeaders.Accept.Add(
                       new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                // Every back-office call in this class sends the same token from
                // BackOfficeMessageConstant in the Authorization header.
                client.DefaultRequestHeaders.Add(@"Authorization", ConstantManager.Messages.BackOfficeMessageConstant.TokenComunicacaoBackOffice.ToString());
                client.Timeout = TimeSpan.FromSeconds(90);

                var json = Newtonsoft.Json.JsonConvert.SerializeObject(paymentInputModel);

                var contentPost = new System.Net.Http.StringContent(json, System.Text.Encoding.UTF8, "application/json");

                // Blocks on .Result, so the calling thread waits up to the 90-second timeout; from
                // a UI thread the interface stalls for that long.
                HttpResponseMessage response = client.PostAsync(url, contentPost).Result;

                var content = response.Content;

                string jsonContent = content.ReadAsStringAsync().Result;

                if (response.IsSuccessStatusCode)
                {
                    var settings = new Newtonsoft.Json.JsonSerializerSettings();
                    settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None;
                    settings.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
                    settings.Formatting = Newtonsoft.Json.Formatting.None;
                    // Camel-case property names and the pt-BR culture apply to reading the
                    // response; the request body was serialized with default settings.
                    settings.Culture = new System.Globalization.CultureInfo("pt-BR");
                    var viewModel = Newtonsoft.Json.JsonConvert.DeserializeObject<Entity.Models.View.LiberacaoViewModels.PaymentCreatedBrireTraViewModel>(jsonContent, settings);
                    return viewModel;
                }
                else
                    throw new Util.Exceptions.ExceptionFP("Erro ao criar licença no BrireTra");
            }
            catch
            {
                throw new Util.Exceptions.ExceptionFP("Erro ao criar licença no BrireTra");
            }
            finally
            {
                // The client is created per call and disposed in finally on every path, including
                // the rethrow from catch.
                client.Dispose();
            }
        }

        /// <summary>
        /// Fetches the payment created by createBoletaBrireTra. The URL is the configured base with
        /// SessionId and PaymentId appended, separated by "/", so the base is expected to end where
        /// the session id belongs.
        /// </summary>
        private static Entity.Models.View.LiberacaoViewModels.PaymentBrireTraViewModel getPaymentBrireTra(Entity.Models.View.LiberacaoViewModels.PaymentCreatedBrireTraViewModel createdViewModel)
        {
            var client = new System.Net.Http.HttpClient();

            try
            {
                var url = BackOfficeConfigBLL.get().getUrlLiberacaoRetornaPayment() + createdViewModel.SessionId + "/" + createdViewModel.PaymentId;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                client.BaseAddress = new Uri(url);
                client.DefaultRequestHeaders.Accept.Clear();

                client.DefaultRequestHeaders.Accept.Add(
                    new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                client.DefaultRequestHeaders.Add(@"Authorization", ConstantManager.Messages.BackOfficeMessageConstant.TokenComunicacaoBackOffice.ToString());
                client.Timeout = TimeSpan.FromSeconds(90);

                HttpResponseMessage response = client.GetAsync(url).Result;

                var content = response.Content;

                string jsonContent = content.ReadAsStringAsync().Result;

                if (response.IsSuccessStatusCode)
                {
                    var settings = new Newtonsoft.Json.JsonSerializerSettings();
                    settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None;
                    settings.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
                    settings.Formatting = Newtonsoft.Json.Formatting.None;
                    settings.Culture = new System.Globalization.CultureInfo("pt-BR");
                    var viewModel = Newtonsoft.Json.JsonConvert.DeserializeObject<Entity.Models.View.LiberacaoViewModels.PaymentBrireTraViewModel>(jsonContent, settings);
                    return viewModel;
                }
                else
                    throw new Util.Exceptions.ExceptionFP("Erro ao capturar conta no BrireTra");
            }
            catch
            {
                // As in createBoletaBrireTra, every failure becomes one generic message.
                throw new Util.Exceptions.ExceptionFP("Erro ao capturar conta no BrireTra");
            }
            finally
            {
                client.Dispose();
            }
        }

        /// <summary>
        /// Asks the back office to e-mail the payment slip. Identifying fields are encrypted with
        /// Entity.Crypto, while the target address and branch name go in plain text. Returns false
        /// on any non-success status, and network or serialization errors are rethrown as they are.
        /// </summary>
        public static bool enviarEmailBoletaLiberacao(string paraEmail)
        {
            var emailInputModel = new Entity.Models.Input.LiberacaoInputModels.EnviarBoletoEmailInputModel()
            {
                Serial = Entity.Crypto.Criptografar(KeysBLL.getSerial(Entity.Keys.TIPO.Comercial).Serie),
                Empresa = Entity.Crypto.Criptografar(KeysBLL.getComercial_CodEmpresa()),
                MacAddress = Entity.Crypto.Criptografar(Entity.Login.get.Machine_Mac),
                Ip = Entity.Crypto.Criptografar(Util.Tool.getIP_Local()),
                User = Entity.Crypto.Criptografar(Entity.Login.get.User.Codigo.ToString()),
                NomeComputador = Entity.Crypto.Criptografar(Entity.Login.get.Machine_Name),
                ParaEmail = paraEmail,
                NomeFilial = Entity.Login.get.Filial.Nome,
            };

            var client = new System.Net.Http.HttpClient();

            try
            {
                var url = BackOfficeConfigBLL.get().getUrlEmailBoleto();
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                client.BaseAddress = new Uri(url);
                client.DefaultRequestHeaders.Accept.Clear();

                client.DefaultRequestHeaders.Accept.Add(
                    new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                client.DefaultRequestHeaders.Add(@"Authorization", ConstantManager.Messages.BackOfficeMessageConstant.TokenComunicacaoBackOffice.ToString());
                client.Timeout = TimeSpan.FromSeconds(90);

                var json = Newtonsoft.Json.JsonConvert.SerializeObject(emailInputModel);

                var contentPost = new System.Net.Http.StringContent(json, System.Text.Encoding.UTF8, "application/json");

                HttpResponseMessage response = client.PostAsync(url, contentPost).Result;

                if (response.IsSuccessStatusCode)
                    return true;
                else
                    return false;
            }
            catch
            {
                throw;
            }
            finally
            {
                client.Dispose();
            }
        }
        #region liberacao BackOffice

        /// <summary>
        /// Posts the verification request and, on success, stores the returned release locally
        /// through createLiberacaoUso before returning it. A 400 response throws the server's
        /// Message text, and any other failure status throws a generic communication error.
        /// </summary>
        public static Entity.Models.View.LiberacaoViewModels.VerificarLiberacaoViewModel liberacaoApiBackOffice(Entity.Models.Input.LiberacaoInputModels.VerificarLiberacaoInputModel inputModel, Entity.Filial filial, Entity.Keys serialPrincipal)
        {
            var client = new System.Net.Http.HttpClient();

            var vm = new VerificarLiberacaoViewModel();

            try
            {
                var url = BackOfficeConfigBLL.get().getUrlLiberacao();
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Ssl3 | System.Net.SecurityProtocolType.Tls12;  //TLS 1.2
                client.BaseAddress = new Uri(url);
                client.DefaultRequestHeaders.Accept.Clear();

                client.DefaultRequestHeaders.Accept.Add(
                    new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                client.DefaultRequestHeaders.Add(@"Authorization", ConstantManager.Messages.BackOfficeMessageConstant.TokenComunicacaoBackOffice.ToString());

                client.Timeout = TimeSpan.FromSeconds(90);

                var json = Newtonsoft.Json.JsonConvert.SerializeObject(inputModel);

                var contentPost = new System.Net.Http.StringContent(json, System.Text.Encoding.UTF8, "application/json");

                // As elsewhere in this class the call blocks on .Result; the local config is
                // written only after a successful status.
                HttpResponseMessage response = client.PostAsync(url, contentPost).Result;

                if (response.IsSuccessStatusCode)
                {
                    var content = response.Content;

                    string jsonContent = content.ReadAsStringAsync().Result;

                    var settings = new Newtonsoft.Json.JsonSerializerSettings();
                    settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None;
                    settings.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
                    settings.Formatting = Newtonsoft.Json.Formatting.None;
                    vm = Newtonsoft.Json.JsonConvert.DeserializeObject<Entity.Models.View.LiberacaoViewModels.VerificarLiberacaoViewModel>(jsonContent, settings);

                    //Salva configuração local
                    ConfiguracaoBLL.createLiberacaoUso(inputModel.Serial, Entity.Login.get.Machine_Mac, vm, filial, serialPrincipal);
                }
                else
                {
                    if (response.StatusCode.Equals(System.Net.HttpStatusCode.BadRequest))
                    {
                        var content = response.Content;

                        string jsonContent = content.ReadAsStringAsync().Result;

                        var settings = new Newtonsoft.Json.JsonSerializerSettings();
                        settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None;
                        settings.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
                        settings.Formatting = Newtonsoft.Json.Formatting.None;
                        var basebackoffice = Newtonsoft.Json.JsonConvert.DeserializeObject<Entity.Models.View.BackOfficeViewModels.BaseApiBackOfficeViewModel>(jsonContent, settings);

                        throw new Util.Exceptions.ExceptionFP(basebackoffice.Message);
                    }
                    else
                        throw new Util.Exceptions.ExceptionFP("Erro ao comunicar com servidor!");
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                client.Dispose();
            }
            // Reached only on success, because every failing branch throws; vm then holds the
            // deserialized response.
            return vm;
        }
        ///Confirmação liberacao
        public static Entity.Models.View.LiberacaoViewModels.VerificarLiberacaoViewModel confirmarPagamentoLiberacao(Entity.Filial filial, Entity.Keys serialPrincipal)
        {
            // Throws unless the returned final date is after today. A final date equal to today
            // gives TotalDays 0 and is rejected, so at least one day of validity is needed.
            var vm = createPagamentoLiberacao(filial, serialPrincipal);
            var span = vm.ValidadeFinal - DateTime.Now.Date;

            if (span.TotalDays <= 0)
                throw new Util.Exceptions.ExceptionFP("Não consta Liberação de Uso válida registrada.\nGere a boleta no botão ao lado, se já gerou a boleta e efetuou o pagamento aguarde até que a confirmação seja realizada. \nO prazo para confirmação é de 2 dias úteis.");

            return vm;
        }
        /// <summary>
        /// Sends the principal serial, the certificate validity date, the app version and the
        /// unformatted CNPJ. The back office decides the release, and liberacaoApiBackOffice
        /// persists it.
        /// </summary>
        public static Entity.Models.View.LiberacaoViewModels.VerificarLiberacaoViewModel createPagamentoLiberacao(Entity.Filial filial, Entity.Keys serialPrincipal)
        {
            var inputModel = new Entity.Models.Input.LiberacaoInputModels.VerificarLiberacaoInputModel();
            inputModel.Serial = serialPrincipal.Serie;
            inputModel.Certificado = filial.NFe_Cert_Validade.Date;
            inputModel.Versao = Entity.Login.get.AppVersion;
            inputModel.Cnpj = filial.getFormatCNPJ(false);

            var vm = liberacaoApiBackOffice(inputModel, filial, serialPrincipal);
            return vm;
        }

        /// <summary>
        /// Runs at startup under the splash screen and returns true only when more than seven days
        /// remain and the company check does not block. A release eight days ahead passes; one
        /// seven days ahead returns false, so the user is asked to pay.
        /// </summary>
        public static bool autoCheckPagamentoLiberacao()
        {
            //Devolver informando status da liberacao no load splashscreen
            DevExpress.Xpf.Core.DXSplashScreen.SetState("Aguarde estamos verificando se existe uma Liberação de Uso válida");

            var vm = createPagamentoLiberacao(Entity.Login.get.Filial, Entity.Login.get.SerialPrincipal);
            var span = vm.ValidadeFinal - DateTime.Now.Date;
            // Stays default-constructed unless the branch is set to verify its company status, in
            // which case the last stored check is loaded.
            var vf = new Entity.Configs.VerificarSituacaoEmpresaConfig();
            if (Entity.Login.get.Filial.isVerificarSituacaoEmpresa())
            {
                vf = BLL.Configs.VerificarSituacaoEmpresaConfigBLL.verificarUltimaSituacao(Entity.Login.get.Filial);
            }
            if (span.TotalDays > 7 && !vf.BloquearPartner)
            {
                DevExpress.Xpf.Core.DXSplashScreen.SetState($"Sistema liberado até {vm.ValidadeFinal.ToShortDateString()}");
                // Each outcome is held on the splash screen for two seconds so the message can be
                // read.
                System.Threading.Thread.Sleep(2000);
                return true;
            }
            else
            {
                DevExpress.Xpf.Core.DXSplashScreen.SetState("Efetue o pagamento e clique em confirmar a liberação.");
                System.Threading.Thread.Sleep(2000);
            }

            return false;
        }

        /// <summary>
        /// Registers the branch with the back office using the Comercial serial of the logged-in
        /// branch (not of filial), filial's CNPJ, the local IP and the machine MAC. On success it
        /// stores the returned registered flag and id under part 2 of that serial. Error handling
        /// matches liberacaoApiBackOffice.
        /// </summary>
        public static void insertRegistro(Entity.Filial filial)
        {
            var client = new System.Net.Http.HttpClient();

            try
            {
                var url = BackOfficeConfigBLL.get().getUrlRegistro();
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                client.BaseAddress = new Uri(url);
                client.DefaultRequestHeaders.Accept.Clear();

                client.DefaultRequestHeaders.Accept.Add(
                       new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                client.DefaultRequestHeaders.Add(@"Authorization", ConstantManager.Messages.BackOfficeMessageConstant.TokenComunicacaoBackOffice.ToString());

                client.Timeout = TimeSpan.FromSeconds(90);

                var key = KeysBLL.getSerial(Entity.Keys.TIPO.Comercial);

                var inputModel = new Entity.Models.Input.RegistroInputModels.RegistroInputModel()
                {
                    Serial = key.Serie,
                    Cnpj = filial.getFormatCNPJ(false),
                    Ip = Util.Tool.getIP_Local(),
                    MacAddress = Entity.Login.get.Machine_Mac,
                };

                var json = Newtonsoft.Json.JsonConvert.SerializeObject(inputModel);

                var contentPost = new System.Net.Http.StringContent(json, System.Text.Encoding.UTF8, "application/json");

                HttpResponseMessage response = client.PostAsync(url, contentPost).Result;

                if (response.IsSuccessStatusCode)
                {
                    var content = response.Content;

                    string jsonContent = content.ReadAsStringAsync().Result;

                    var settings = new Newtonsoft.Json.JsonSerializerSettings();
                    settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None;
                    settings.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
                    settings.Formatting = Newtonsoft.Json.Formatting.None;
                    var resutl = Newtonsoft.Json.JsonConvert.DeserializeObject<Entity.Models.View.RegistroViewModels.RegistroViewModel>(jsonContent, settings);

                    //Salva configuração local
                    ConfiguracaoBLL.createRegistroConfig(key.getParte2, resutl.Registrado, resutl.Ide);
                }
                else
                {
                    if (response.StatusCode.Equals(System.Net.HttpStatusCode.BadRequest))
                    {
                        var content = response.Content;

                        string jsonContent = content.ReadAsStringAsync().Result;

                        var settings = new Newtonsoft.Json.JsonSerializerSettings();
                        settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None;
                        settings.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
                        settings.Formatting = Newtonsoft.Json.Formatting.None;
                        var basebackoffice = Newtonsoft.Json.JsonConvert.DeserializeObject<Entity.Models.View.BackOfficeViewModels.BaseApiBackOfficeViewModel>(jsonContent, settings);

                        throw new Util.Exceptions.ExceptionFP(basebackoffice.Message);
                    }
                    else
                        throw new Util.Exceptions.ExceptionFP("Erro ao comunicar com servidor!");
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                client.Dispose();
            }
        }

        #endregion
        #endregion
        #region Seriais
        /// <summary>
        /// Despite its name, returns the server installation id read through KeysDAL, or "ND" when
        /// that id is empty.
        /// </summary>
        public static string getMAC_ADDRESS()
        {
            var guid = new KeysDAL().getServerInstallationIde();
            return guid.isEmpty() ? "ND" : guid.ToString();
        }

        /// <summary>
        /// Validates and inserts a key typed in by the user. When this branch already holds a key
        /// of that type, the user is asked whether to replace it. It returns true only when the
        /// replaced key is the principal serial of the logged-in branch, after telling the user the
        /// system will close. All other outcomes return false.
        /// </summary>
        public static bool insertSerial(Entity.Keys key)
        {
            validSerial(key.Serie);
            // The list spans every branch, so validSerieExiste can also reject a serial already
            // used elsewhere.
            var lise = listByTipo(key.Tipo);

            if (lise.Count > 0)
            {
                if (validSerieExiste(key, lise))
                {
                    var resul = System.Windows.MessageBox.Show("Já existe uma série desse tipo inserida deseja substituir?", "Confirmação substituição", System.Windows.MessageBoxButton.YesNo);
                    if (resul == System.Windows.MessageBoxResult.Yes)
                    {
                        replaceSerie(key);
                        if (key.isSerialPrincipal())
                        {
                            if (key.FilialObj.Codigo == Entity.Login.get.Filial.Codigo)
                            {
                                System.Windows.MessageBox.Show("Série principal alterada o sistema será encerrado, você poderá abrir novamente com o novo serial");
                                return true;
                            }
                        }
                    }
                }
                else
                    save(key);
            }
            else
                insertSerieModulo(key);
            return false;
        }

        /// <summary>
        /// Throws when the serial already exists in any branch, naming the other branch when it is
        /// not this one. It also throws when a non-principal key of the same branch has a different
        /// five-character segment at index 7. Otherwise it returns whether the key's branch already
        /// holds any key in listTemp.
        /// </summary>
        public static bool validSerieExiste(Entity.Keys key, List<Entity.Keys> listTemp)
        {
            foreach (var d in listTemp)
            {
                if (d.Serie.Equals(key.Serie))
                {
                    if (d.FilialObj.Codigo.Equals(key.FilialObj.Codigo))
                        throw new Util.Exceptions.ExceptionFP("Essa Série já foi informada");
                    else
                        throw new Util.Exceptions.ExceptionFP($"{"Essa Série já foi informada na filial"} {d.FilialObj.Codigo}");
                }
                else if (!d.Serie.Substring(7, 5).Equals(key.Serie.Substring(7, 5)) && key.isNotSerialPrincipal() && d.FilialObj.Codigo.Equals(key.FilialObj.Codigo))
                    throw new Util.Exceptions.ExceptionFP("Essa Série não confere com a faixa da série principal");
            }
            // Reached only when no item threw, and the returned bool decides between replacing and
            // plain saving in insertSerial.
            return listTemp.Exists(x => x.FilialObj.Codigo == key.FilialObj.Codigo);
        }

        /// <summary>
        /// Non-throwing twin of validSerieExiste used by saveToBridge. The first matching serial
        /// decides: same branch returns false, so save updates it in place; another branch returns
        /// true, so replaceSerie runs. A segment mismatch on a non-principal key of the same branch
        /// stops the loop with false.
        /// </summary>
        public static bool validSerieExisteBridge(Entity.Keys key, List<Entity.Keys> listTemp)
        {
            foreach (var d in listTemp)
            {
                if (d.Serie.Equals(key.Serie))
                {
                    if (d.FilialObj.Codigo == key.FilialObj.Codigo)
                        return false;
                    else
                        return true;
                }
                else if (!d.Serie.Substring(7, 5).Equals(key.Serie.Substring(7, 5)) && key.isNotSerialPrincipal() && d.FilialObj.Codigo == key.FilialObj.Codigo)
                {
                    return false;
                }
            }
            return listTemp.Exists(x => x.FilialObj.Codigo == key.FilialObj.Codigo);
        }

        /// <summary>
        /// Makes key the current key of its kind. A principal serial removes all other keys of its
        /// branch and blanks the registration and release entries under both the old fixed names
        /// and the hashed names built from the new serial. A non-principal key removes same-type
        /// keys with the same segment in any branch. The key is saved last in both cases.
        /// </summary>
        public static void replaceSerie(Entity.Keys key)
        {
            if (key.isSerialPrincipal())
            {
                delOutrosSeriaisFilhos(key);
                ConfiguracaoBLL.save(new Entity.Configuracao() { Filial = key.FilialObj.Codigo, Tela = "GERAL", Config = Entity.Keys.KEYS_CONFIGS.Liberacao.ToString(), Valor = string.Empty }, recarrega: true);
                ConfiguracaoBLL.save(new Entity.Configuracao() { Filial = key.FilialObj.Codigo, Tela = "GERAL", Config = Entity.Keys.KEYS_CONFIGS.Registro.ToString(), Valor = string.Empty }, recarrega: true);
                // getLibKey and getRegKey are given the new key, so the blanked entries are the
                // ones that getLiberacaoValor and getRegistroValor will look up under this serial.
                // getRegKey still takes the branch code from the session.
                ConfiguracaoBLL.save(new Entity.Configuracao() { Filial = key.FilialObj.Codigo, Tela = "SAIDA_CONFIG", Config = getLibKey(serial: key), Valor = string.Empty }, recarrega: true);
                ConfiguracaoBLL.save(new Entity.Configuracao() { Filial = key.FilialObj.Codigo, Tela = "SAIDA_CONFIG", Config = getRegKey(serial: key), Valor = string.Empty }, recarrega: true);
            }
            else
                delOutrosSeriaisMesmoTipo(key);
            save(key);
        }

        /// <summary>
        /// Saves a module key only when its branch has a principal serial and, for non-principal
        /// keys, the five characters at index 7 match that principal serial.
        /// </summary>
        public static void insertSerieModulo(Entity.Keys key)
        {
            validChecksumOvo();
            var s = KeysBLL.getSerial(Entity.Keys.TIPO.Comercial, key.FilialObj);
            if (s.Serie.isEmpty())
                throw new Util.Exceptions.ExceptionFP("Sem serial principal informado");
            else if (!s.Serie.Substring(7, 5).Equals(key.Serie.Substring(7, 5)) && key.isNotSerialPrincipal())
                throw new Util.Exceptions.ExceptionFP("Essa Série não confere com a faixa da série principal");
            save(key);
        }

        /// <summary>
        /// Builds the slip link with every value encrypted by Entity.Crypto. The r parameter
        /// carries the installation id from getMAC_ADDRESS and m carries the machine MAC from
        /// Util.Tool. The certificate date uses ToShortDateString, so its text follows the current
        /// culture.
        /// </summary>
        public static string getURL_Boleto(string version, Entity.Filial filial, Entity.Keys serialPrincipal)
        {
            string serial = Entity.Crypto.Criptografar(serialPrincipal.Serie);
            string codigo_empresa = Entity.Crypto.Criptografar(getComercial_CodEmpresa(filial));
            string mac = Entity.Crypto.Criptografar(getMAC_ADDRESS());
            string mac_micro = Entity.Crypto.Criptografar(Util.Tool.getMACAdderess());
            string ip = Entity.Crypto.Criptografar(Util.Tool.getIP_Local());
            string usuario = Entity.Crypto.Criptografar(Entity.Login.get.User.Codigo.ToString());
            string nome_comp = Entity.Crypto.Criptografar(Entity.Login.get.Machine_Name);
            string cer = Entity.Crypto.Criptografar(filial.NFe_Cert_Validade.ToShortDateString());
            string uversao = Entity.Crypto.Criptografar(version);
            string url_email = $"http://boleta.example/generate_boleta.aspx?s={serial}&e={codigo_empresa}&r={mac}&m={mac_micro}&i={ip}&u={usuario}&n={nome_comp}&c={cer}&uv={uversao}&v=1";
            return url_email;
        }

        /// <summary>
        /// Derives a time-based PIN with Google.Authenticator from parts 2 and 4 of the key joined
        /// by "#". The time is converted to the E. South America Standard Time zone and truncated
        /// to the hour, so every call within the same clock hour gets the same PIN, and it changes
        /// on the hour rather than every 30 seconds.
        /// </summary>
        public static string generateTwoFactor(Entity.Keys key)
        {
            var secret = key.getParte2 + "#" + key.getParte4;
            var zone = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.FindSystemTimeZoneById("E. South America Standard Time"));
            var authenticator = new Google.Authenticator.TwoFactorAuthenticator();
            var pin = authenticator.GetCurrentPIN(secret, new DateTime(zone.Year, zone.Month, zone.Day, zone.Hour, 0, 0));
            return pin;
        }
        #endregion

        /// <summary>
        /// Returns only the branch codes that have a SerialWeb key, since the select is limited to
        /// the Filial column.
        /// </summary>
        public static List<int> listFilialSerialWeb()
        {
            var db = new KeysDAL();
            db.select = DALCore.Databases.SqlRecords.SqlField.get<int>(() => db.tbl.Filial);
            db.where = DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.Tipo);
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Tipo), System.Data.SqlDbType.Int, Entity.Keys.TIPO.SerialWeb.toInt())
            };
            return db.listFilialWithSerialWeb();
        }

        /// <summary>
        /// Downloads the serials linked to the branch's principal serial and keeps only those whose
        /// five characters at index 6 equal the principal's. With save true it writes the branch
        /// data and serials in one transaction; with save false it only returns the filtered model.
        /// It throws when the branch has no principal serial or the call fails.
        /// </summary>
        public static Entity.Models.View.BackOfficeViewModels.DownloadSerialViewModel downloadSeriais(Entity.Filial filial, bool save = true)
        {
            var client = new System.Net.Http.HttpClient();

            var serial = getSerial(Entity.Keys.TIPO.Comercial, filial).Serie;

            if (serial.isEmpty())
                throw new Util.Exceptions.ExceptionFP("Sem serial principal informado");

            var url = $"https://api.keys.example/mibevio/keys/download/{serial}";
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            client.BaseAddress = new Uri(url);
            client.DefaultRequestHeaders.Accept.Clear();

            client.DefaultRequestHeaders.Accept.Add(
                new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add(@"Authorization", ConstantManager.Messages.BackOfficeMessageConstant.TokenComunicacaoBackOffice.ToString());
            client.Timeout = TimeSpan.FromSeconds(90);
            HttpResponseMessage response = client.GetAsync(url).Result;

            if (response.IsSuccessStatusCode)
            {
                var content = response.Content;

                string jsonContent = content.ReadAsStringAsync().Result;

                var settings = new Newtonsoft.Json.JsonSerializerSettings();
                settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None;
                settings.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
                settings.Formatting = Newtonsoft.Json.Formatting.None;
                var viewModel = Newtonsoft.Json.JsonConvert.DeserializeObject<Entity.Models.View.BackOfficeViewModels.DownloadSerialViewModel>(jsonContent, settings);

                // string.Compare with offset 6 and length 5 returns 0 only when that segment
                // matches, so serials from another segment are dropped before anything is stored.
                viewModel.Series = viewModel.Series.Where(i => string.Compare(i, 6, serial, 6, 5).isZero()).ToArray();

                if (save)
                    saveDadosBackOfficeTransaction(viewModel, filial);

                return viewModel;
            }
            else
                throw new Util.Exceptions.ExceptionFP("Erro ao comunicar com servidor!");
        }

        /// <summary>
        /// Branch data and serials are written inside one DbHelper transaction. Any exception rolls
        /// back both and is rethrown, so a partial download never stays in the database.
        /// </summary>
        public static void saveDadosBackOfficeTransaction(Entity.Models.View.BackOfficeViewModels.DownloadSerialViewModel viewModel, Entity.Filial filial)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                FilialBLL.saveFilialDadosBackOffice(viewModel.Filial, filial);
                filterAndInsertListSerial(filial, viewModel.Series);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Keeps one serial per kind from the downloaded list, the one carrying the larger
        /// quantity. The kind is the first letter for serials starting with R, the first three
        /// letters for PDV, GMT or GMD, and the first five letters otherwise. Serials starting with
        /// CRXPA are skipped entirely.
        /// </summary>
        private static void filterAndInsertListSerial(Entity.Filial filial, string[] seriaisBackOffice)
        {
            var listSerialFilter = new List<string>();

            foreach (var item in seriaisBackOffice.Where(i => !i.StartsWith("CRXPA")))
            {
                //Obtendo tipo e Posição da filial para ignorar os seriais e pegar somente os corretos
                var serialFiltrada = listSerialFilter.FirstOrDefault(i => i.StartsWith(isSerialRede(item) ? item[0].ToString() : isSerialPDVouGourmet(item) ? item.Substring(0, 3) : item.Substring(0, 5))) ?? string.Empty;

                // The first serial of a kind is kept. A later one of the same kind replaces it
                // only when its quantity is larger, so a PDV serial with 10 at index 3 to 4
                // replaces one with 05, while a tie keeps the earlier one.
                if (serialFiltrada.isEmpty())
                    listSerialFilter.Add(item);
                else if (qtdeNewSerialIsGreaterThanSerial(item, serialFiltrada))
                {
                    listSerialFilter.Remove(serialFiltrada);
                    listSerialFilter.Add(item);
                    continue;
                }
            }

            insertSeriaisFiltradas(filial, listSerialFilter.ToArray());
        }

        /// <summary>
        /// Every serial is validated first, and an invalid one throws, which rolls back the
        /// surrounding transaction. A type with no key in any branch is saved. A type whose keys do
        /// not include this serial is replaced through replaceSerie. A serial already stored
        /// anywhere is left untouched.
        /// </summary>
        private static void insertSeriaisFiltradas(Entity.Filial filial, string[] seriais)
        {
            foreach (var item in seriais)
            {
                var key = new Entity.Keys(item, filial);
                validSerial(key.Serie);
                var lise = listByTipo(key.Tipo);
                if (lise.Count.isGreaterThanZero() && !lise.Any(i => i.Serie.Equals(key.Serie)))
                    replaceSerie(key);
                else if (lise.Count.isLessThanEqualToZero())
                    save(key);
            }
        }

        /// <summary>
        /// Compares quantities the same way countRedes reads them: four digits at index 1 when both
        /// serials start with R, otherwise two digits at index 3. For example 0020 beats 0012 for R
        /// serials.
        /// </summary>
        private static bool qtdeNewSerialIsGreaterThanSerial(string newSerial, string serialFiltrada)
        {
            if (isSerialRede(serialFiltrada) && isSerialRede(newSerial))
                return newSerial.Substring(1, 4).toInt() > serialFiltrada.Substring(1, 4).toInt();
            else
                return newSerial.Substring(3, 2).toInt() > serialFiltrada.Substring(3, 2).toInt();
        }

        /// <summary>
        /// The check is case-insensitive through ToUpper; lower-case prefixes still count.
        /// </summary>
        private static bool isSerialRede(string serial) => serial.ToUpper().StartsWith("R");

        private static bool isSerialPDVouGourmet(string serial) => serial.ToUpper().StartsWith("PDV") || serial.ToUpper().StartsWith("GMT") || serial.ToUpper().StartsWith("GMD");

        /// <summary>
        /// True when either POS mode is enabled on the logged-in branch and its serial validates.
        /// </summary>
        public static bool isEnableSerialPos() => isEnabledSerialPosIntegrado() || isEnabledSerialPosSmartTef();

        /// <summary>
        /// Requires both the branch setting and a valid PosIntegrado serial; the serial is checked
        /// only when the setting is on.
        /// </summary>
        public static bool isEnabledSerialPosIntegrado() => Entity.Login.get.Filial.isTefPosIntegrado() && KeysBLL.isEnabledSerial(Entity.Keys.TIPO.PosIntegrado);

        public static bool isEnabledSerialPosSmartTef() => Entity.Login.get.Filial.isTefSmartTef() && KeysBLL.isEnabledSerial(Entity.Keys.TIPO.SmartTef);

        /// <summary>
        /// Fetches keys whose serial is in the given list. An empty list returns an empty result
        /// before any query, so no IN filter is built without values.
        /// </summary>
        public static List<Entity.Keys> listKeysBySerie(List<string> listKeys)
        {
            if (listKeys.isEmpty()) return new List<Entity.Keys>();

            var db = new KeysDAL();
            db.where = DALCore.Databases.SqlRecords.SqlFilter.inForString<int>(() => db.tbl.Serie, listKeys) ?? "";
            return db.list();
        }
    }
}
