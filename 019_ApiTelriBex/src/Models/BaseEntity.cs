/*
 * Abstract marker for request bodies; requestPost requires its body type to derive from it.
 */
using System.Xml.Serialization;

namespace ApiTelriBex.Models
{
    public abstract class BaseEntity : ModelBaseTelriBex
    {
    }
}
