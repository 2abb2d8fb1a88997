/*
 * Reply to a daily closing; it adds no fields to the base reply.
 */
using ApiScanntech.Requests;

namespace ApiScanntech.Response
{
    public class CierreDiarioResponse : BaseResponseScanntech
    {
    }
}
