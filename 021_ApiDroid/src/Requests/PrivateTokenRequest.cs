/*
 * Wraps a single private token Guid on top of the fields inherited from BaseEntity.
 */
using EntityDroid;
using System;

namespace ApiDroid.Requests
{
public class PrivateTokenRequest : BaseEntity
{
    public Guid PrivateToken { get; set; }
}
}
