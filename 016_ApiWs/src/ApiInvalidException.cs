/*
 * Builds its message from the model's runtime type, so a LoginResponseWs yields "LoginResponseWs
 * inválido.".
 */
using System;

namespace ApiWs
{
    public class ApiInvalidException : ApiException
    {
        public ApiInvalidException(ModelBase entity)
            : base(entity.GetType().Name + " inválido.")
        { }

        public ApiInvalidException(ModelBase entity, Exception e)
            : base(entity.GetType().Name + " inválido.", e)
        { }
    }
}
