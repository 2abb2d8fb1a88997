/*
 * Request that identifies a user by Guid, next to what BaseEntity carries.
 */
using System;

namespace ApiDroid.Requests
{
    public class CaixaAbertoMenuAdminRequest : BaseEntity
    {
        public Guid User__Ide { get; set; }
    }
}
