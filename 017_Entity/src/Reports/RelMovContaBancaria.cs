/*
 * Pairs a bank account with one of its entries as a report row; the constructor fills both with
 * new objects, so neither starts out null.
 */
using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A bank account entry with its account.
    /// </summary>
    [Serializable]
    public class RelMovContaBancaria
    {
        public ContaBancaria ContaBancaria { get; set; }
        public ContaBancariaMov ContaBancariaMov { get; set; }

        public RelMovContaBancaria()
        {
            ContaBancaria = new ContaBancaria();
            ContaBancariaMov = new ContaBancariaMov();
        }
    }
}
