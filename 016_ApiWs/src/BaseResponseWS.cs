/*
 * Base of the response models; inherits Token and Error, and isValid is an empty virtual hook.
 */
using System;

namespace ApiWs
{
    [Serializable]
    public class BaseResponseWS : ModelBase
    {
        public BaseResponseWS()
        {
        }

        public BaseResponseWS(Guid token)
        {
            Token = token;
        }

        public virtual void isValid()
        { }
    }
}
