/*
 * Builds a ping payload with the current branch code, a first-check flag of 0 and the function
 * name taken from the enum's Description text; a new instance defaults to the active ping with an
 * empty message.
 */
using ApiTelriBex.Models;
using Entity;
using System.ComponentModel;
using Util.Extensions;

namespace ApiTelriBex.Entities
{
  public class Ping : BaseResponse
  {
    /// <summary>
    /// Set once, when the class is first used, so later changes to what Api.getUrl returns are not
    /// seen here.
    /// </summary>
    public static string pingUri = Api.getUrl();

    public enum FUNCAO
    {
      [Description("passivePing")]
      PASSIVE_PING = 1,
      [Description("activePing")]
      ACTIVE_PING = 2
    }

    public int codFilial { get; set; }
    public int primeiraVerificacao { get; set; }
    public string funcao { get; set; }
    public string mensagem { get; set; }

    public Ping()
    {
      codFilial = Login.get.Filial.Codigo;
      primeiraVerificacao = 0;
      funcao = FUNCAO.ACTIVE_PING.toStringDescription();
      mensagem = string.Empty;
    }
  }
}
