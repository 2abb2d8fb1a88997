/*
 * Raised when an entity fails to serialize to JSON; its message is the entity's runtime type name
 * followed by " inválido.".
 */
using System;

namespace ApiDroid {
    public class ApiInvalidException : ApiException {
        public ApiInvalidException(ModelBaseDroid entity) : base(entity.GetType().Name + " inválido.") { }
        public ApiInvalidException(ModelBaseDroid entity, Exception e) : base(entity.GetType().Name + " inválido.", e) { }
    }
}
