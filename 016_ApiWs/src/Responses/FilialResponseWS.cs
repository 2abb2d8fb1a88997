/*
 * Response with one filial view model; the error constructor chains to the token one, so both set
 * Token and Filial starts null.
 */
using Entity.Models.View.DroidViewModels;
using System;

namespace ApiWs.Responses
{
    public class FilialResponseWs : BaseResponseWS
    {
        public FilialDroidViewModel Filial { get; set; }

        public FilialResponseWs(Guid token)
        {
            Token = token;
        }

        public FilialResponseWs(Guid token, string error) : this(token)
        {
            Error = error;
        }
    }
}
