/*
 * Names HTTP status codes, each member's value equal to its code and its Description giving
 * display text; members are listed out of numeric order.
 */
using System.ComponentModel;

namespace ApiTelriBex.Enums
{
  public enum StatusCode
  {
    [Description("200 - OK")]
    Ok = 200,
    [Description("201 - CREATED")]
    Create = 201,
    [Description("400 - BAD REQUEST")]
    BadRequest = 400,
    [Description("412 - PRECONDITTION FAILED")]
    PreconditionFailed = 412,
    /// <summary>
    /// Unlike the others, this description holds only the number, with no reason text.
    /// </summary>
    [Description("429")]
    TooManyRequest = 429,
    [Description("404 - NOT FOUND")]
    NotFound = 404,
    [Description("401 - Unauthorized")]
    Unauthorized = 401,
    [Description("202 - ACCEPTED")]
    Accepted = 202
  }
}
