/*
 * Picks JSON (0) or XML (1) as the request format.
 */
namespace ApiTelriBex.Enums
{
  public enum RequestType
  {
    JSON = 0,
    XML = 1
  }
}
