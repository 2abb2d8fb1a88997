/*
 * Holds one shared Guid token, created once as a static readonly field.
 */
using System;

namespace ConstantManager.Messages
{
    public class MicroServiceMessageConstant
    {
        public static readonly Guid Token = new Guid("00000000-0000-0000-0000-000000000000");
    }
}
