/*
 * Serializable response whose Funcionarios list the constructor starts empty, so an omitted field
 * yields an empty list.
 */
using EntityDroid;
using System;
using System.Collections.Generic;

namespace ApiDroid.Responses {
    [Serializable]
    public class FuncionarioResponseDroid : BaseResponseDroid {
        public List<FuncionarioDroid> Funcionarios { get; set; }
        public FuncionarioResponseDroid() => Funcionarios = new List<FuncionarioDroid>();
    }
}
