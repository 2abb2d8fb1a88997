
/*
 * Abstract base for the entity types that requestPost accepts as a request body.
 */
namespace ApiDroid {
    public abstract class BaseEntity : ModelBaseDroid {

        protected BaseEntity() { }
    }
}
