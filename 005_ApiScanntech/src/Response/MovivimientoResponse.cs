/*
 * Reply to a sent movement; it adds no fields to the base reply.
 */
using ApiScanntech.Requests;

namespace ApiScanntech.Response
{
    public class MovivimientoResponse : BaseResponseScanntech
    {
    }
}
