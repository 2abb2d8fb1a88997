/*
 * Empty data-contract base that constrains the type parameter of BaseDataTableInputModel.
 */
using System;
using System.Runtime.Serialization;

namespace ApiWs.InputModel
{
    [Serializable]
    [DataContract]
    public class BaseInputModel
    {
    }
}
