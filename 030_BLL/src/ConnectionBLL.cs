/*
 * Forwards connection testing and the verifyArqID check to the data layer without adding logic.
 */
using Util;
using Entity;
using Util.Exceptions;
using DAL;

namespace BLL
{
    public class ConnectionBLL
    {
        public static bool testConnection()
        {
            return ConnectionDAL.testConnection();
        }

        public static void verifyArqID()
        {
            Connection.verifyArqID();
        }
    }
}
