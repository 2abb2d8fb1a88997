/*
 * Empty data-contract base required as the item type of BaseDataTableViewModel.
 */
using System;
using System.Runtime.Serialization;

namespace ApiWs.ViewModel
{
    [Serializable]
    [DataContract]
    public class BaseViewModel
    {
    }
}
