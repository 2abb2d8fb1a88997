/*
 * Raised when a model fails to serialize. The message is the model's runtime type name followed by
 * " inválido.".
 */
using ApiTelriBex.Models;
using System;

namespace ApiTelriBex.Exceptions
{
    public class ApiInvalidException : ApiException
    {
        public ApiInvalidException(ModelBaseTelriBex entity)
            : base(entity.GetType().Name + " inválido.")
        {
        }

        public ApiInvalidException(ModelBaseTelriBex entity, Exception e)
            : base(entity.GetType().Name + " inválido.", e)
        {
        }
    }
}
