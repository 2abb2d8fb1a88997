/*
 * Records and checks per-machine activations of licensed client types in a log table keyed by MAC,
 * branch, type, status and token. Nearly every query follows the same pattern: it builds a fresh
 * Usuarios_Ativos_LogDAL, sets a where string from SqlFilter helpers and a parameter list from the
 * same column expressions, then runs get, list, exists or a scalar count. Activation changes go
 * through updateUALogBridge and updateUALogDroid. Both compare license counts from KeysBLL with
 * the active rows, and both keep history by inserting a new row on reactivation instead of
 * rewriting the old one. Many queries read the branch, token and machine from the shared Login.get
 * object, and the droid entry points fill it through setStaticValuesToLogin before their checks.
 */
using ConstantManager;
using DAL;
using DAL.DataRecords;
using DAL.Repositorys;
using DALCore.Databases.SqlRecords;
using Entity;
using static Entity.Keys;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using static Util.Extensions.IntExtension;

namespace BLL
{
  /// <summary>
  /// Every member is static, so all callers share the three fields below and the Login.get state
  /// that the queries read.
  /// </summary>
  public class Usuarios_Ativos_LogBLL
  {
    /// <summary>
    /// Only verifyAnyUALog uses this repository; every other method that names db declares a local
    /// one that hides this field.
    /// </summary>
    private static Usuarios_Ativos_LogRepository db = new Usuarios_Ativos_LogRepository();
    /// <summary>
    /// Read once, when the class is first used, and upper-cased; insertCurrent, validCurrentMAC and
    /// the bridge lookups compare against it, so a MAC change during the run is not seen.
    /// </summary>
    private static string macAtual = Tool.getMACAdderess().ToUpper();
    /// <summary>
    /// Written into Micro for rows created by insertCurrent; like macAtual, it is fixed at first
    /// use.
    /// </summary>
    private static string microAtual = Environment.MachineName.ToString().Trim();

    #region Métodos de Listagem e Busca

    /**************************************************************************************************
     *                               MÉTODOS DE LISTAGEM E BUSCA                                      *
     **************************************************************************************************/

    public static Usuarios_Ativos_Log get(Guid ide)
    {
      var db = new Usuarios_Ativos_LogDAL();
      db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
      // Each placeholder that SqlFilter.equal writes into the where string is paired with a
      // parameter named by SqlFilter.get over the same column, so a filter added to one side needs
      // its entry on the other.
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide)
      };
      // Lookup by primary Ide; elsewhere in this class a returned record with an empty Ide is
      // taken as no match (see validOpenDroid).
      return db.get();
    }

    public static Usuarios_Ativos_Log getByTipoAndMac(TIPO tipo, string mac)
    {
      var db = new Usuarios_Ativos_LogDAL();
      // Matches the record of this type on the given MAC in the logged-in branch whose status
      // differs from INATIVO; the branch comes from Login.get, not from an argument.
      db.where = SqlFilter.equal(() => db.tbl.Tipo) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Filial__Codigo) + @" AND
                          " + SqlFilter.equal(() => db.tbl.MAC);
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, tipo.toInt()),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.VarChar, Usuarios_Ativos_Log.STATUS.INATIVO.toStringDescription()),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, Login.get.Filial.Codigo),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MAC), System.Data.SqlDbType.VarChar, mac)
      };
      return db.get();
    }

    public static Usuarios_Ativos_Log getByMac(string mac, int filial)
    {
      var db = new Usuarios_Ativos_LogDAL();
      db.where = SqlFilter.equal(() => db.tbl.MAC) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Filial__Codigo);
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MAC), System.Data.SqlDbType.VarChar, mac),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filial)
      };
      // Sorting by Status and then Data_Login decides which of several matching rows getOrderBy
      // returns; unlike getByTipoAndMac, there is no status or type filter here.
      db.orderby = SqlOrderBy.ascending(() => db.tbl.Status) + ", " + SqlOrderBy.ascending(() => db.tbl.Data_Login);
      return db.getOrderBy();
    }

    public static bool checkAnotherActivation(TIPO tipo)
    {
      var db = new Usuarios_Ativos_LogDAL();
      // True when this machine holds an ATIVO record of any type other than tipo; the branch is
      // not part of the match.
      db.where = SqlFilter.equal(() => db.tbl.MAC) + @" AND " +
                 SqlFilter.equal(() => db.tbl.Status) + @" AND " +
                 SqlFilter.notEqual(() => db.tbl.Tipo);
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MAC), System.Data.SqlDbType.VarChar, macAtual),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.VarChar, STATUS.ATIVO.toStringDescription()),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, tipo.toInt())
      };
      return db.exists();
    }

    public static List<Usuarios_Ativos_Log> getAllBridge()
    {
      var db = new Usuarios_Ativos_LogDAL();
      // No Tipo filter, so this returns every record for this machine's MAC in the logged-in
      // branch, whatever its type or status.
      db.where = SqlFilter.equal(() => db.tbl.MAC) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Filial__Codigo);
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MAC), System.Data.SqlDbType.VarChar, macAtual),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, Login.get.Filial.Codigo)
      };
      return db.list();
    }

    public static List<Usuarios_Ativos_Log> listAllActive(int filial, string status)
    {
      // Only these three types are listed, and no parameter entry accompanies the type list.
      List<int> uaLogsPermitidos = new List<int>() { TIPO.TRADEWEB.toInt(), TIPO.BRIDGE.toInt(), TIPO.BRIDGEFORPHONE.toInt() };
      var db = new Usuarios_Ativos_LogDAL();
      db.where = SqlFilter.equal(() => db.tbl.Filial__Codigo) + @" AND 
                          " + SqlFilter.inForInt(() => db.tbl.Tipo, uaLogsPermitidos);
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filial)
      };

      // status must not be null, since Equals is called on it. Asking for ATIVO also returns
      // PENDENTE rows, asking for INATIVO returns only inactive ones, and any other string adds no
      // status filter.
      if (status.Equals(Usuarios_Ativos_Log.STATUS.ATIVO.toStringDescription()))
      {
        List<string> statuss = new List<string>() { Usuarios_Ativos_Log.STATUS.ATIVO.toStringDescription(), Usuarios_Ativos_Log.STATUS.PENDENTE.toStringDescription() };
        db.where += " AND " + SqlFilter.inForString(() => db.tbl.Status, statuss);
      }
      else if (status.Equals(Usuarios_Ativos_Log.STATUS.INATIVO.toStringDescription()))
      {
        db.where += " AND " + SqlFilter.equal(() => db.tbl.Status);
        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.VarChar, Usuarios_Ativos_Log.STATUS.INATIVO.toStringDescription()));
      }

      var list = db.list();
      foreach (Usuarios_Ativos_Log item in list)
      {
        // This runs one countAtivacoes query per listed row, so a list of 50 rows costs 51
        // queries.
        item.TotalAtivacoes = countAtivacoes(item.MAC, item.Tipo);
      }
      return list;
    }

    public static int countAtivacoes(string mac, int tipo)
    {
      // Counts activations of one MAC and type whose Inativado date, compared by date only, falls
      // between one month ago and today. If today is the 15th, the window starts on the 15th of
      // the previous month; on the 31st after a 30-day month, AddMonths(-1) clamps the start to
      // the 30th.
      DateTime dataAtual = DateTime.Now;
      Usuarios_Ativos_LogDAL db = new Usuarios_Ativos_LogDAL();
      // field replaces the selected columns with a COUNT over Ide, and execScalarInt reads it as
      // the single int result.
      db.field = SqlFunction.getCount(() => db.tbl.Ide, () => db.tbl.Ide);
      db.where = SqlFilter.equal(() => db.tbl.MAC) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Tipo) + @" AND
                          " + SqlFilter.betweenOnlyDate(() => db.tbl.Inativado, null, "IN", "FN");
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MAC), System.Data.SqlDbType.VarChar, mac),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.VarChar, tipo),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativado, null, "IN"), System.Data.SqlDbType.DateTime, dataAtual.Date.AddMonths(-1)),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativado, null, "FN"), System.Data.SqlDbType.DateTime, dataAtual.Date)
      };
      return db.execScalarInt();
    }

    public static List<Usuarios_Ativos_Log> listAllDroid(int filialCod, STATUS? status = null)
    {
      Usuarios_Ativos_LogDAL db = new Usuarios_Ativos_LogDAL();
      db.where = SqlFilter.equal(() => db.tbl.Tipo) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Filial__Codigo);
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, TIPO.GOURMET_DROID.toInt()),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filialCod)
      };

      // A null status lists the branch's droid devices of every status; otherwise only rows with
      // that status's description are listed.
      if (status != null)
      {
        db.where += " AND " + SqlFilter.equal(() => db.tbl.Status);
        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.VarChar, status.Value.toStringDescription()));
      }

      return db.list();
    }

    public static bool valNotExists(Usuarios_Ativos_Log obj)
    {
      var db = new Usuarios_Ativos_LogDAL();
      db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
      };
      // True when no row carries obj.Ide; save relies on this to choose between insert and update.
      return db.notExists();
    }

    public static void save(Usuarios_Ativos_Log obj)
    {
      var db = new Usuarios_Ativos_LogDAL();
      // An empty Ide gets a new Guid first, so a fresh object is inserted, while an object loaded
      // by get keeps its Ide and is updated. A branch code of zero is replaced with the logged-in
      // branch.
      obj.Ide = obj.Ide.genGuidIfEmpty();
      if (obj.Filial__Codigo.isZero()) obj.Filial__Codigo = Login.get.Filial.Codigo;
      if (valNotExists(obj)) db.insert(obj);
      else db.update(obj);
    }

    private static bool isNotExistAtivoOrPendenteByMacStatus()
    {
      // The type is fixed to BRIDGE whatever the caller needs: the result is true when this
      // machine has no ATIVO or PENDENTE bridge record in the logged-in branch.
      List<string> listStatus = new List<string>() { Usuarios_Ativos_Log.STATUS.ATIVO.toStringDescription(), Usuarios_Ativos_Log.STATUS.PENDENTE.toStringDescription() };

      var db = new Usuarios_Ativos_LogDAL();
      db.where = SqlFilter.equal(() => db.tbl.MAC) + @" AND
                          " + SqlFilter.inForString(() => db.tbl.Status, listStatus) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Tipo) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Filial__Codigo);
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MAC), System.Data.SqlDbType.VarChar, macAtual),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, TIPO.BRIDGE.toInt()),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, Login.get.Filial.Codigo)
      };
      return db.notExists();
    }

    public static void insertCurrent(TIPO tipoKEY, string Status, Guid ide, int modoCydaro = 0)
    {
      // Status is used only when a new row is created; the existence test always uses the BRIDGE
      // type, while the else branch looks up tipoKEY.
      Status = Status.ToUpper();
      //Caso o micro não tenha em seu historico nem uma Ativação com status ATIVO ou PENDENTE, irá ativar o micro
      if (isNotExistAtivoOrPendenteByMacStatus())
      {
        Usuarios_Ativos_Log obj = new Usuarios_Ativos_Log();
        obj.Ide = ide;
        obj.Micro = microAtual;
        obj.MAC = macAtual;
        obj.Data_Login = DateTime.Now;
        obj.Tipo = (int)tipoKEY;
        obj.Status = Status;
        obj.Filial__Codigo = Login.get.Filial.Codigo;
        obj.Modo_Cydaro = modoCydaro;
        obj.Token = Login.get.TokenBridge; //Lógica do Token sendo preenchido aqui da ativação
        // The new row is written only when the logged-in branch has a nonzero code; otherwise the
        // call does nothing.
        if (obj.Filial__Codigo != 0) save(obj);
      }
      else
      {
        // Reuses the existing non-INATIVO record of tipoKEY on this MAC, refreshes its login time,
        // type and mode, and saves it under its existing Ide, so its status is kept.
        Usuarios_Ativos_Log uaLog = getByTipoAndMac(tipoKEY, macAtual);
        uaLog.Data_Login = DateTime.Now;
        uaLog.Tipo = (int)tipoKEY;
        uaLog.Modo_Cydaro = modoCydaro;
        save(uaLog);
      }
    }

    public static int countBridgeAtivados()
    {
      var db = new Usuarios_Ativos_LogDAL();
      // Counts ATIVO bridge rows in the logged-in branch one row at a time, unlike
      // countDroidAtivados, which counts distinct tokens.
      db.field = SqlFunction.getCount(() => db.tbl.Ide, () => db.tbl.Ide);
      db.where = SqlFilter.equal(() => db.tbl.Status) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Tipo) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Filial__Codigo);
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.VarChar, Usuarios_Ativos_Log.STATUS.ATIVO.toStringDescription()),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, TIPO.BRIDGE.toInt()),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, Entity.Login.get.Filial.Codigo)
      };
      return db.execScalarInt();
    }

    public static bool verifyAnyUALog()
    {
      // True when any row has a branch code of zero or more; this query goes through the
      // repository instead of the DAL query builder.
      return db.Get(i => i.Filial__Codigo >= 0).Any();
    }

    public static bool validCurrentMAC(TIPO key)
    {
      // The connection is switched before the query and is not switched back here, so later calls
      // run on the same choice.
      Connection.Instance.changeToBridge();
      List<string> listStatus = new List<string>() { Usuarios_Ativos_Log.STATUS.ATIVO.toStringDescription(), Usuarios_Ativos_Log.STATUS.PENDENTE.toStringDescription() };

      var db = new Usuarios_Ativos_LogDAL();
      // True when this machine has an ATIVO or PENDENTE record of the key type in the logged-in
      // branch.
      db.where = "(" + SqlFilter.equal(() => db.tbl.MAC) + " AND " + SqlFilter.inForString(() => db.tbl.Status, listStatus) + @" 
                AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo) + " AND " + SqlFilter.equal(() => db.tbl.Tipo) + ")";
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MAC), System.Data.SqlDbType.VarChar, macAtual),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, Entity.Login.get.Filial.Codigo),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, key.toInt())
      };
      return db.exists();
    }
    #endregion

    #region BRIDGE

    /**************************************************************************************************
     *                                          BRIDGE                                                *
     **************************************************************************************************/

    public static void autorizarBridge(Guid cellIDE, int cellFilial)
    {
      Usuarios_Ativos_Log uaLog = get(cellIDE);
      //Primeiro verifica se não existe uma ativação de Token já sendo executada no micro. Ele joga uma exceção notificando caso exista!
      checkTokenAlreadyInUse(TIPO.BRIDGE, Entity.Login.get.Machine_Mac, Entity.Login.get.Filial, uaLog.Token);
      // updateUALogBridge checks licenses against cellFilial and the monthly limit, and may throw
      // before anything is written.
      updateUALogBridge(cellIDE, "A", cellFilial);
    }

    public static void updateUALogBridge(Guid ide, string Status, int filial = 0, bool desativar = false)
    {
      Status = Status.ToUpper();
      Usuarios_Ativos_Log uaLog = BLL.Usuarios_Ativos_LogBLL.get(ide);
      // TotalAtivacoes is refreshed from the last month's inactivations before AtivacoesRestante
      // is read below.
      uaLog.TotalAtivacoes = countAtivacoes(uaLog.MAC, uaLog.Tipo);
      string currentStatus = uaLog.Status;
      // A request for the status the record already has is rejected before any license check.
      if (currentStatus.Equals(Status)) throw new ExceptionFP("Opção inválida para este registro.");

      if (uaLog.isBridge())
      {
        // Licenses are counted from TRADEWEB keys of the filial argument, while
        // countBridgeAtivados counts the logged-in branch. With 2 licenses and 2 ATIVO bridges,
        // activating a third throws; desativar true skips both checks.
        int countRedes = BLL.KeysBLL.countRedes(TIPO.TRADEWEB, filial);
        if (countRedes.isZero() && !desativar) throw new ExceptionFP("Não existem licenças de PDV cadastradas na filial.");
        if (Status.Equals("A") && (countBridgeAtivados() >= countRedes) && !desativar)
          throw new ExceptionFP("O limite de licenças foi alcançado. Desative um micro para poder ativar outro.");
      }
      // Any requested status other than "I" needs activations left, while inactivation always
      // passes this check.
      if (Status != "I" && uaLog.AtivacoesRestante.isLessThanEqualToZero())
        throw new ExceptionFP("Limite de 3 ativações por máquina no mês alcançado!");
      uaLog.Status = Status;
      // The session's bridge token is written only when the record has none.
      if (uaLog.Token.isEmpty()) uaLog.Token = Login.get.TokenBridge;
      // Inactivation edits the row in place and stamps Inativado with the current time, which puts
      // the row inside countAtivacoes' window and counts it toward the monthly limit.
      if (Status.Equals("I"))
      {
        uaLog.Inativado = DateTime.Now;
        new Usuarios_Ativos_LogDAL().update(uaLog);
      }
      else
      {
        // A pending row is promoted in place. For any other current status, the old row stays as
        // history and a copy with a new Ide is inserted through save. The copy's Inativado is set
        // to a fixed early date, which keeps it outside countAtivacoes' one-month window.
        if (currentStatus.Equals("P")) new Usuarios_Ativos_LogDAL().update(uaLog);
        else
        {
          uaLog.Ide = Guid.NewGuid();
          uaLog.Inativado = new DateTime(1900, 01, 01);
          save(uaLog);
        }
      }
    }
    #endregion BRIDGE

    #region Gourmet Droid

    /**************************************************************************************************
     *                                          GOURMET DROID                                         *
     **************************************************************************************************/

    public static void insertCurrentDroid(TIPO tipoKEY, string Status, ParameterWS paramWS)
    {
      Status = Status.ToUpper();
      // A new row with a fresh Guid is built on every call, so each call inserts; machine, MAC and
      // token come from the web-service parameters and the branch from Login.get.
      Usuarios_Ativos_Log uaLog = new Usuarios_Ativos_Log();
      uaLog.Ide = Guid.NewGuid();
      uaLog.Micro = paramWS.MachineName;
      uaLog.MAC = paramWS.MachineMac;
      uaLog.Data_Login = DateTime.Now;
      uaLog.Tipo = tipoKEY.toInt();
      uaLog.Status = Status;
      uaLog.Filial__Codigo = Entity.Login.get.Filial.Codigo;
      uaLog.Token = paramWS.Token;
      save(uaLog);
    }

    public static void setStaticValuesToLogin(ParameterWS paramWS)
    {
      // Writes into the shared Login.get object. The branch is looked up only when none is set,
      // and user and waiter are replaced only when their ids are given, so anything not supplied
      // keeps the value from an earlier call.
      Login.get.Filial = Login.get.Filial ?? WS.FilialWsBLL.getAndValidFilialPadraoGourmet();
      if (paramWS.User__Ide.isNotEmpty())
      {
        Login.get.User = FuncionarioBLL.getAndValidFuncionario(paramWS.User__Ide);
      }
      if (paramWS.Vendedor__Ide.isNotEmpty())
      {
        Login.get.Garcom = FuncionarioBLL.getAndValidFuncionario(paramWS.Vendedor__Ide);
      }
      // With no waiter, ?? false skips the secondary seller lookup instead of throwing.
      if (Login.get.Garcom?.Vendedor2Preferencial__Ide.isNotEmpty() ?? false)
      {
        Login.get.Vendedor2 = FuncionarioBLL.getVendedorForComissao(Login.get.Garcom.Vendedor2Preferencial__Ide);
      }

      if (paramWS.MachineMac.isNotEmpty()) Login.get.Machine_Mac = paramWS.MachineMac;
      if (paramWS.MachineName.isNotEmpty()) Login.get.Machine_Name = paramWS.MachineName;
      if (paramWS.MibeVioVersion.isNotEmpty()) Login.get.AppVersion = paramWS.MibeVioVersion;
    }

    public static void setStaticValuesToLogin(Guid user__Ide)
    {
      // Fills only values that are still missing, with the local MAC and machine name as fallbacks
      // and AppVersion set to "1".
      Login.get.Filial = Login.get.Filial ?? WS.FilialWsBLL.getAndValidFilialPadraoGourmet();
      if (Login.get.User == null || Login.get.User.Ide.isEmpty()) Login.get.User = FuncionarioBLL.getAndValidFuncionario(user__Ide);
      if (Login.get.Machine_Mac.isEmpty()) Login.get.Machine_Mac = Tool.getMACAdderess().ToUpper();
      if (Login.get.Machine_Name.isEmpty()) Login.get.Machine_Name = Environment.MachineName.ToString().Trim();
      if (Login.get.AppVersion.isEmpty()) Login.get.AppVersion = "1";
    }

    public static bool validCurrentToken(TIPO key, Guid token, int filialCodigo, bool somenteAtivos = false)
    {
      List<string> listStatus = new List<string>() { Usuarios_Ativos_Log.STATUS.ATIVO.toStringDescription() };
      // somenteAtivos true restricts the match to ATIVO; the default also accepts PENDENTE.
      if (!somenteAtivos) listStatus.Add(Usuarios_Ativos_Log.STATUS.PENDENTE.toStringDescription());

      var db = new Usuarios_Ativos_LogDAL();
      db.where = "(" + SqlFilter.equal(() => db.tbl.Token) + @" 
                           AND " + SqlFilter.inForString(() => db.tbl.Status, listStatus) + @" 
                           AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo) + @" 
                           AND " + SqlFilter.equal(() => db.tbl.Tipo) + ")";
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Token), System.Data.SqlDbType.UniqueIdentifier, token),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filialCodigo),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, key.toInt())
      };
      return db.exists();
    }

    public static Usuarios_Ativos_Log getNaoInativoByToken(TIPO key, Guid token, Filial filial)
    {
      List<string> listStatus = new List<string>() { Usuarios_Ativos_Log.STATUS.ATIVO.toStringDescription(), Usuarios_Ativos_Log.STATUS.PENDENTE.toStringDescription() };

      var db = new Usuarios_Ativos_LogDAL();
      // Matches the ATIVO or PENDENTE record for the token, type and branch; validOpenDroid treats
      // an empty Ide on the result as not found.
      db.where = "(" + SqlFilter.equal(() => db.tbl.Token) + " AND " + SqlFilter.inForString(() => db.tbl.Status, listStatus) + @" 
                AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo) + " AND " + SqlFilter.equal(() => db.tbl.Tipo) + ")";
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Token), System.Data.SqlDbType.UniqueIdentifier, token),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filial.Codigo),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, key.toInt())
      };
      return db.get();
    }

    public static Usuarios_Ativos_Log getNaoInativoByMac(TIPO key, string macAddress, Filial filial)
    {
      List<string> listStatus = new List<string>() { Usuarios_Ativos_Log.STATUS.ATIVO.toStringDescription(), Usuarios_Ativos_Log.STATUS.PENDENTE.toStringDescription() };

      var db = new Usuarios_Ativos_LogDAL();
      // Same match as getNaoInativoByToken, keyed by MAC instead of token.
      db.where = "(" + SqlFilter.equal(() => db.tbl.MAC) + " AND " + SqlFilter.inForString(() => db.tbl.Status, listStatus) + @" 
                AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo) + " AND " + SqlFilter.equal(() => db.tbl.Tipo) + ")";
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MAC), System.Data.SqlDbType.VarChar, macAddress),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filial.Codigo),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, key.toInt())
      };
      return db.get();
    }

    public static void checkTokenAlreadyInUse(TIPO key, string macAddress, Entity.Filial filial, Guid token)
    {
      // Switches to the bridge connection when BridgeBLL finds it on, before looking for a clash.
      BridgeBLL.changeToBridgeIfBridgeOn();
      Usuarios_Ativos_LogDAL db = new Usuarios_Ativos_LogDAL();
      // A clash is an ATIVO record of the same type, branch and token on a different MAC; a null
      // macAddress falls back to this machine's adapter.
      db.where = SqlFilter.notEqual(() => db.tbl.MAC) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Filial__Codigo) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Token) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Tipo) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Status);
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MAC), System.Data.SqlDbType.VarChar, macAddress ?? Tool.getMACAdderess().ToUpper()),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filial.Codigo),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, key.toInt()),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Token), System.Data.SqlDbType.UniqueIdentifier, token),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.VarChar, Usuarios_Ativos_Log.STATUS.ATIVO.toStringDescription())
      };

      // This is a plain Exception, not ExceptionFP, so a handler that catches only ExceptionFP
      // does not catch it.
      if (db.exists()) throw new Exception("Este token já está ativo para outra estação");
    }

    public static void updateToken(TIPO key, string macAddress, Entity.Filial filial)
    {
      Usuarios_Ativos_LogDAL db = new Usuarios_Ativos_LogDAL();

      // field carries the Token assignment and where carries the matches. updateField applies
      // them, writing Login.get.TokenBridge, not an argument, onto ATIVO rows of this MAC, branch
      // and type.
      db.field = SqlFilter.equalOnlyField(() => db.tbl.Token) ?? "";
      db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.MAC) + " AND " + SqlFilter.equalOnlyField(() => db.tbl.Filial__Codigo) + " AND " + SqlFilter.equalOnlyField(() => db.tbl.Tipo) + " AND " + SqlFilter.equalOnlyField(() => db.tbl.Status) + ")";
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Token), System.Data.SqlDbType.UniqueIdentifier, Login.get.TokenBridge),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MAC), System.Data.SqlDbType.VarChar, macAddress),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filial.Codigo),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, key.toInt()),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.VarChar, Usuarios_Ativos_Log.STATUS.ATIVO.toStringDescription())
      };
      db.updateField();
    }

    public static void validTokenDroid(ParameterWS paramWS)
    {
      // The version check and the Login filling come first because the license counts below read
      // the branch from Login.get.
      BLL.WS.LoginWsBLL.checkDroidVersion(paramWS.DroidVersion);
      setStaticValuesToLogin(paramWS);

      TIPO keyDroid = TIPO.GOURMET_DROID;
      // Uses a strict > because this device's own token is among those counted. With 3 licenses
      // and 3 active tokens the check passes; with 4 it throws.
      if (countDroidAtivados(Entity.Login.get.Filial.Codigo) > KeysBLL.countRedes(keyDroid, Entity.Login.get.Filial.Codigo)) throw new ExceptionFP("Não há licenças suficientes para usar o Gourmet Droid neste dispositivo. Desautorize algum ou entre em contato com o suporte.");
      if (!hasUALogAutorizadoDroid(paramWS)) throw new ExceptionFP("Este dispositivo não está autorizado a utilizar o Gourmet Droid");
    }

    private static bool hasUALogAutorizadoDroid(ParameterWS paramWS)
    {
      // Matches an ATIVO row by token and branch only, with no type filter.
      var db = new Usuarios_Ativos_LogDAL();
      db.where = "(" + SqlFilter.equal(() => db.tbl.Token) + " AND " + SqlFilter.equal(() => db.tbl.Status) + " AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo) + ")";
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Token), System.Data.SqlDbType.UniqueIdentifier, paramWS.Token),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.VarChar, STATUS.ATIVO.toStringDescription()),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, Entity.Login.get.Filial.Codigo)
      };
      return db.exists();
    }

    public static void validOpenDroid(ParameterWS paramWS)
    {
      var gourmet = Configs.Gourmet_ConfigBLL.get(true, true);
      // The Gourmet configuration is stored on Login.get before the version and serial checks run.
      Login.get.Gourmet = gourmet;
      WS.LoginWsBLL.checkDroidVersion(paramWS.DroidVersion);
      setStaticValuesToLogin(paramWS);

      TIPO keyDroid = TIPO.GOURMET_DROID;
      // An MIBEVIO serial for the branch is required before any droid token is looked up.
      KeysBLL.validSerial(TIPO.MIBEVIO, Entity.Login.get.Filial);

      // Looks up the device's token among ATIVO and PENDENTE droid rows of the branch.
      Usuarios_Ativos_Log uaLog = getNaoInativoByToken(keyDroid, paramWS.Token, Entity.Login.get.Filial);

      if (uaLog.Ide.isEmpty())
      {
        // An unknown token is registered as PENDENTE before the device is rejected, so it can
        // later be activated through updateUALogDroid.
        insertCurrentDroid(keyDroid, Usuarios_Ativos_Log.STATUS.PENDENTE.toStringDescription(), paramWS);
        throw new ExceptionFP("Este dispositivo não está autorizado a utilizar o Gourmet Droid");
      }

      // The login time is saved before the license and pending checks, so it is recorded even when
      // one of them throws.
      uaLog.Data_Login = DateTime.Now;
      save(uaLog);

      if (countDroidAtivados(Entity.Login.get.Filial.Codigo) > KeysBLL.countRedes(keyDroid, Entity.Login.get.Filial.Codigo)) throw new ExceptionFP("Não há licenças suficientes para usar o Gourmet Droid neste dispositivo. Desautorize algum ou entre em contato com o suporte.");
      // A pending device passes the lookup above but is still refused here.
      if (uaLog.Status.Equals(Usuarios_Ativos_Log.STATUS.PENDENTE.toStringDescription())) throw new ExceptionFP("Este dispositivo não está ativado para usar o Gourmet Droid!");
    }

    public static void updateUALogDroid(Guid ide, Usuarios_Ativos_Log.STATUS status, int filial = 0)
    {
      var db = new Usuarios_Ativos_LogDAL();
      Usuarios_Ativos_Log uaLog = get(ide);
      string currentStatus = uaLog.Status;
      // A request for the status the record already has is rejected.
      if (uaLog.Status.Equals(status.toStringDescription())) throw new ExceptionFP("Opção inválida para este registro.");

      // With somenteAtivos true, activation is refused when any ATIVO droid row in the branch
      // already carries this token.
      if (status.Equals(Usuarios_Ativos_Log.STATUS.ATIVO) && validCurrentToken(TIPO.GOURMET_DROID, uaLog.Token, filial, true)) throw new ExceptionFP("Já existe uma ativação vigente para este dispositivo");
      int countRedes = KeysBLL.countRedes(TIPO.GOURMET_DROID, filial);
      if (countRedes.Equals(0) && status.Equals(Usuarios_Ativos_Log.STATUS.ATIVO)) throw new ExceptionFP("Não existem licenças de gourmet droid cadastradas na filial.");
      // Uses >= here instead of the > in validTokenDroid because activation adds one. With 2
      // licenses and 2 active tokens, a new activation is refused, while opening on either
      // existing device passes.
      if (status.Equals(Usuarios_Ativos_Log.STATUS.ATIVO) && countDroidAtivados(filial) >= countRedes)
        throw new ExceptionFP("O limite de licenças foi alcançado. Desative um micro para poder ativar outro.");

      uaLog.Status = status.toStringDescription();
      // Follows the same history rule as updateUALogBridge. Inactivation saves in place with a
      // timestamp, a pending row is promoted in place, and any other current status gets a new row
      // with a new Ide and the default date in Inativado.
      if (uaLog.Status.Equals(Usuarios_Ativos_Log.STATUS.INATIVO.toStringDescription()))
      {
        uaLog.Inativado = DateTime.Now;
        save(uaLog);
      }
      else
      {
        if (currentStatus.Equals(Usuarios_Ativos_Log.STATUS.PENDENTE.toStringDescription())) save(uaLog);
        else
        {
          uaLog.Ide = Guid.NewGuid();
          uaLog.Inativado = Tool.getDefaultDateTime();
          save(uaLog);
        }
      }
    }

    public static int countDroidAtivados(int filial)
    {
      var db = new Usuarios_Ativos_LogDAL();
      db.field = " COUNT(Total.qtde)";
      // The subquery counts ATIVO droid rows per Token, and the outer COUNT counts the groups,
      // giving the number of distinct active tokens. For example, rows with tokens X, X and Y form
      // two groups, so the result is 2.
      db.join = "(SELECT COUNT (" + SqlField.tableAndField(() => db.tbl.Ide) + ") AS qtde FROM " + db.tbl.TABLE_ALIAS + " WHERE " + SqlFilter.equal(() => db.tbl.Tipo) + " AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo) + @"
                AND " + SqlFilter.equal(() => db.tbl.Status) + " GROUP BY " + SqlField.tableAndField(() => db.tbl.Token) + ") AS Total";
      db.param = new List<SqlParameter>()
      {
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, TIPO.GOURMET_DROID.toInt()),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filial),
        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.VarChar, STATUS.ATIVO.toStringDescription())
      };
      return db.countDroidAtivados();
    }

    #endregion Gourmet Droid
  }
}
