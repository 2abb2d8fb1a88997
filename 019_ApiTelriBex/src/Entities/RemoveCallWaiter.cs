/*
 * Entity holding only a table value, Mesa, with no defaults set.
 */
using ApiTelriBex.Models;

namespace ApiTelriBex.Entities
{
  public class RemoveCallWaiter : BaseEntity
  {
    public string Mesa { get; set; }

    public RemoveCallWaiter()
    {
    }
  }
}
