/*
 * Wraps a Financeiro_Conta in FC and exposes its customer, seller, card administrator, cost centre
 * and first plan-of-accounts level as top-level properties. Most getters create an empty related
 * object on FC when it is null. The setters create FC itself when missing, so reads and writes go
 * to the wrapped account. Movimento, Plano2 and Plano3 live only on the wrapper and are never
 * written into FC.
 */
using System;

namespace Entity
{
    [Serializable]
    public class Financeiro_ContaWrapper
    {
        public Guid Ide { get; set; }
        
        public Financeiro_Conta FC { get; set; }
        
        /// <summary>
        /// Reading Cliente has a side effect: a null FC.Cliente is replaced by a new Cli_For stored
        /// on FC. As long as FC exists, this getter does not return null.
        /// </summary>
        public Cli_For Cliente
        {
            get
            {
                if (FC.Cliente == null)
                    FC.Cliente = new Cli_For();

                return FC.Cliente;
            }
            set
            {
                if ( FC == null)
                    FC = new Financeiro_Conta();
                
                FC.Cliente = value;
            }
        }
        
        
        public Funcionario Vendedor
        {
            get
            {
                if (FC.Vendedor == null)
                    FC.Vendedor = new Funcionario();

                return FC.Vendedor;
            }
            set
            {
                if ( FC == null)
                    FC = new Financeiro_Conta();
                
                FC.Vendedor = value;
            }
        }
        
        public AdministradoraCartao AdminCartao { 
            get
            {
                if (FC.AdministradoraCartao == null)
                    FC.AdministradoraCartao = new AdministradoraCartao();

                return FC.AdministradoraCartao;
            }  
            set
            {
                if ( FC == null)
                    FC = new Financeiro_Conta();
                
                FC.AdministradoraCartao = value;
            }
        }
        public Movimento Movimento { get; set; }
        /// <summary>
        /// Plano1 passes straight through to FC.Plano_Conta with no lazy creation, so unlike the
        /// getters above it can return null.
        /// </summary>
        public PlanoConta1 Plano1 {
            get => FC.Plano_Conta;
            set => FC.Plano_Conta = value;
        }
        public PlanoConta2 Plano2 { get; set; }
        public PlanoConta3 Plano3 { get; set; } 

        public CentroCusto CentroCusto
        {
            get
            {
                if (FC.Centro_Custo == null)
                    FC.Centro_Custo = new CentroCusto();

                return FC.Centro_Custo;
            }
            set
            {
                if ( FC == null)
                    FC = new Financeiro_Conta();
                
                FC.Centro_Custo = value;
            }
        } 
        
        /// <summary>
        /// FC is created first, then assigning Cliente places an empty Cli_For on it. Plano2 and
        /// Plano3 are left null.
        /// </summary>
        public Financeiro_ContaWrapper ()
        {
            FC = new Financeiro_Conta();
            Cliente = new Cli_For();
            Movimento = new Movimento();
        }
        
        
    }
}
