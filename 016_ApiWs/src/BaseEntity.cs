/*
 * Abstract ModelBase subtype adding no members; only subclasses can be instantiated.
 */
using Entity;
using Util;

namespace ApiWs
{
    public abstract class BaseEntity : ModelBase
    {
        protected BaseEntity()
        {
        }
    }
}
