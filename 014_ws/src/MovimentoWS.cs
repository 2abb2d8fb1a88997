/*
 * Exposes operations on movements and their items to a mobile client as WCF service methods, and
 * every method returns a JSON string. Each method follows the same path: it sets
 * Login.get.isWebService, builds a ParameterWS and calls the matching static MovimentoWsBLL
 * method, then serializes the response with ToJson. The ParameterWS holds the token and
 * droidVersion, and some calls add the MAC address, host name, employee Guid and MibeVioVersion to
 * it. Any exception raised inside the try, including one thrown while the ParameterWS initializer
 * runs, becomes a MovimentoResponseWs built from the caller's token and the exception message.
 * Because of this, callers receive a JSON body rather than a service fault. The class declares no
 * fields.
 */
using ApiWs.InputModel;
using ApiWs.Responses;
using BLL.WS;
using Entity;
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;

namespace ws
{
    /// <summary>
    /// InstanceContextMode.Single makes WCF serve every call with one MovimentoWS instance. Any
    /// field added here would therefore be shared by all callers. With WCF's default
    /// ConcurrencyMode, calls on that instance are processed one at a time.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class MovimentoWS : IMovimentoWS
    {
        /// <summary>
        /// Finds the movement by the int numeroMesa rather than a Guid. The number is forwarded
        /// with no range check, so zero or negative values reach getMovimentoByMesaWS unchanged.
        /// </summary>
        public string getMovimentoByMesa(Guid token, string droidVersion, int numeroMesa)
        {
            try
            {
                // The flag is set before the BLL call, so that call runs with isWebService already
                // true. Nothing in this class sets it back to false afterwards.
                Login.get.isWebService = true;
                // The two-argument ParameterWS carries only token and droidVersion, so no
                // employee, MAC address or host name reaches the BLL for this lookup.
                var response = MovimentoWsBLL.getMovimentoByMesaWS(new ParameterWS(token, droidVersion), numeroMesa);
                // ToJson turns the BLL response into the string the contract returns.
                return response.ToJson();
            }
            catch (Exception exc)
            {
                // The error path builds a new MovimentoResponseWs from the incoming token and the
                // text of getExceptionMessage. A failed call therefore still returns JSON, and the
                // client has to read the body, not a transport fault, to tell that it failed.
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Same flow as getMovimentoByMesa, keyed on the movement Guid. Guid.Empty is passed
        /// through as is.
        /// </summary>
        public string getMovimentoByIde(Guid token, string droidVersion, Guid ideMovimento)
        {
            try
            {
                Login.get.isWebService = true;
                // Only the token and droidVersion go into ParameterWS, as in the other lookups.
                var response = MovimentoWsBLL.getMovimentoByIdeWS(new ParameterWS(token, droidVersion), ideMovimento);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Keyed on the int sequencia, which is forwarded without bounds checks.
        /// </summary>
        public string getMovimentoBySequencia(Guid token, string droidVersion, int sequencia)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.getMovimentoBySequenciaWS(new ParameterWS(token, droidVersion), sequencia);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Takes numeroMesa where addDemaisItens takes ideMovimento. qtdePessoasNaMesa and
        /// numeroMesaParaAssociar exist only on this method. ideFuncionario is not passed as its
        /// own argument and reaches the BLL only as User__Ide.
        /// </summary>
        public string addPrimeiroItem(Guid token, string droidVersion, int numeroMesa, string codProduto, Guid ideVendedor, decimal qtde, decimal valorEtiqueta, int qtdePessoasNaMesa, int numeroMesaParaAssociar, Guid ideFuncionario, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                // This ParameterWS carries device identity (MAC, host name), the employee and the
                // version from getMibeVioVersionToDroid. Calls that build ParameterWS(token,
                // droidVersion) pass only the token and app version.
                var response = MovimentoWsBLL.addPrimeiroItemWS(numeroMesa, codProduto, ideVendedor, qtde, valorEtiqueta, qtdePessoasNaMesa, numeroMesaParaAssociar,
                                                            new ParameterWS
                                                                    {
                                                                        MachineMac = macAddress,
                                                                        MachineName = hostName,
                                                                        MibeVioVersion = BLL.CommonBLL.getMibeVioVersionToDroid(),
                                                                        User__Ide = ideFuncionario,
                                                                        Token = token,
                                                                        DroidVersion = droidVersion
                                                                    });
                // The success path serializes whatever addPrimeiroItemWS returned, with no further
                // checks in this layer.
                return response.ToJson();
            }
            catch (Exception exc)
            {
                // An exception thrown by getMibeVioVersionToDroid while the parameter is built
                // also lands here, because the initializer runs inside the try.
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Identifies the movement by ideMovimento. As in addPrimeiroItem, the employee travels
        /// only inside ParameterWS as User__Ide. cancelarItem, by contrast, also passes it
        /// positionally.
        /// </summary>
        public string addDemaisItens(Guid token, string droidVersion, Guid ideMovimento, Guid ideVendedor, string codProduto, decimal qtde, decimal valorEtiqueta, Guid ideFuncionario, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                // Argument order differs from addPrimeiroItem: ideMovimento comes first and
                // ideVendedor precedes codProduto, with the ParameterWS last. Each argument must
                // stay in its slot because several share a type.
                var response = MovimentoWsBLL.addDemaisItensWS(ideMovimento, ideVendedor, codProduto, qtde, valorEtiqueta,
                                                            new ParameterWS
                                                                    {
                                                                        MachineMac = macAddress,
                                                                        MachineName = hostName,
                                                                        MibeVioVersion = BLL.CommonBLL.getMibeVioVersionToDroid(),
                                                                        User__Ide = ideFuncionario,
                                                                        Token = token,
                                                                        DroidVersion = droidVersion
                                                                    });
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Passes the item Guid first and the movement Guid second. Both are Guid, so swapping them
        /// would still compile; the order has to match getMovimentoProdutoWS.
        /// </summary>
        public string getMovimentoProduto(Guid token, string droidVersion, Guid ideMovimentoProduto, Guid ideMovimento)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.getMovimentoProdutoWS(new ParameterWS(token, droidVersion), ideMovimentoProduto, ideMovimento);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Takes the same item, movement and tipoAdicional values as incluirAdicional, but uses
        /// only the two-argument ParameterWS. It therefore forwards no MAC address, host name or
        /// MibeVioVersion. tipoAdicional is an int code forwarded as is.
        /// </summary>
        public string validIncluirAdicional(Guid token, string droidVersion, Guid ideMovimentoProduto, Guid ideMovimento, int tipoAdicional)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.validIncluirAdicionalWS(new ParameterWS(token, droidVersion), ideMovimentoProduto, ideMovimento, tipoAdicional);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// There is no ideFuncionario parameter, so ParameterWS leaves User__Ide unset; ideVendedor
        /// is still passed positionally. qtdeAdicional and obsAdicional reach the BLL unchecked,
        /// including zero, negative or null values.
        /// </summary>
        public string incluirAdicional(Guid token, string droidVersion, Guid ideMovimento, Guid ideMovimentoProduto, string codProduto, Guid ideVendedor, int tipoAdicional, int qtdeAdicional, string obsAdicional, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                // incluirAdicionalWS receives ideMovimento before ideMovimentoProduto, which is
                // the reverse of the item-then-movement order used by getMovimentoProduto and
                // validIncluirAdicional.
                var response = MovimentoWsBLL.incluirAdicionalWS(ideMovimento, ideMovimentoProduto, codProduto, ideVendedor, tipoAdicional, qtdeAdicional, obsAdicional, 
                                                              new ParameterWS
                                                                        {
                                                                          MachineMac = macAddress,
                                                                          MachineName = hostName,
                                                                          MibeVioVersion = BLL.CommonBLL.getMibeVioVersionToDroid(),
                                                                          Token = token,
                                                                          DroidVersion = droidVersion
                                                                        });
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Calls MovimentoWsBLL.incluirCombinadoOuKit, so the endpoint name and the BLL name
        /// differ. Like incluirAdicional, it carries device data and MibeVioVersion but no employee
        /// Guid.
        /// </summary>
        public string incluirCombinado(Guid token, string droidVersion, Guid ideMovimento, Guid ideMovimentoProduto, string codProduto, Guid ideVendedor, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.incluirCombinadoOuKit(ideMovimento, ideMovimentoProduto, codProduto, ideVendedor,
                                                             new ParameterWS
                                                             {
                                                                 MachineMac = macAddress,
                                                                 MachineName = hostName,
                                                                 MibeVioVersion = BLL.CommonBLL.getMibeVioVersionToDroid(),
                                                                 Token = token,
                                                                 DroidVersion = droidVersion
                                                             });
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// ideFuncionario is passed both as a positional argument and as User__Ide, so
        /// cancelarItemWS receives the same Guid twice.
        /// </summary>
        public string cancelarItem(Guid token, string droidVersion, Guid ideMovimento, Guid ideMovimentoProduto, Guid ideFuncionario, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.cancelarItemWS(ideMovimento, ideMovimentoProduto, ideFuncionario, 
                                                             new ParameterWS
                                                             {
                                                                 MachineMac = macAddress,
                                                                 MachineName = hostName,
                                                                 MibeVioVersion = BLL.CommonBLL.getMibeVioVersionToDroid(),
                                                                 Token = token,
                                                                 User__Ide = ideFuncionario,
                                                                 DroidVersion = droidVersion
                                                             });
                return response.ToJson();
            }
            catch (Exception exc)
            {
                // A failed cancellation returns the same error JSON shape as every other method in
                // this class.
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// A single BLL method, removerAdicionalOuCombinadoWS, performs the removal keyed by
        /// ideMovProdAdicional. No separate removal endpoint exists for combinado entries.
        /// </summary>
        public string removerAdicional(Guid token, string droidVersion, Guid ideMovimento, Guid ideMovimentoProduto, Guid ideMovProdAdicional, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.removerAdicionalOuCombinadoWS(ideMovimento, ideMovimentoProduto, ideMovProdAdicional,
                                                            new ParameterWS
                                                            {
                                                                MachineMac = macAddress,
                                                                MachineName = hostName,
                                                                MibeVioVersion = BLL.CommonBLL.getMibeVioVersionToDroid(),
                                                                Token = token,
                                                                DroidVersion = droidVersion
                                                            });
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// obsItem is forwarded unchanged, so null, empty or very long text is left for
        /// incluirObsItemWS to handle.
        /// </summary>
        public string incluirObsItem(Guid token, string droidVersion, Guid ideMovimento, Guid ideMovimentoProduto, string obsItem, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.incluirObsItemWS(ideMovimento, ideMovimentoProduto, obsItem,
                                                            new ParameterWS
                                                            {
                                                                MachineMac = macAddress,
                                                                MachineName = hostName,
                                                                MibeVioVersion = BLL.CommonBLL.getMibeVioVersionToDroid(),
                                                                Token = token,
                                                                DroidVersion = droidVersion
                                                            });
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// The contract order is ideMovimentoProduto, ideFuncionario, ideMovimento, but the BLL
        /// receives ideMovimentoProduto, ideMovimento and then the ParameterWS. ideFuncionario
        /// reaches it only through User__Ide.
        /// </summary>
        public string printItemAfterSelecao(Guid token, string droidVersion, Guid ideMovimentoProduto, Guid ideFuncionario, Guid ideMovimento)
        {
            try
            {
                Login.get.isWebService = true;
                // This ParameterWS sets no MachineMac, MachineName or MibeVioVersion, so those
                // members keep the defaults of ParameterWS.
                var response = MovimentoWsBLL.printItemAfterSelecao(ideMovimentoProduto, ideMovimento, new ParameterWS
                {
                    Token = token,
                    User__Ide = ideFuncionario,
                    DroidVersion = droidVersion
                });
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Needs only the movement Guid. Neither an employee nor any device identity is forwarded.
        /// </summary>
        public string printItensAfterLeavingMesa(Guid token, string droidVersion, Guid ideMovimento)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.printItensAfterLeavingMesa(ideMovimento, new ParameterWS
                {
                    Token = token,
                    DroidVersion = droidVersion
                });
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Forwards the MAC address and host name but, unlike the item methods, sets neither
        /// MibeVioVersion nor User__Ide. ideVendedor is the only person identifier and is passed
        /// positionally.
        /// </summary>
        public string setMesaConferencia(Guid token, string droidVersion, int numeroMesa, Guid ideVendedor, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                // Here the ParameterWS comes first, before numeroMesa and ideVendedor. In the item
                // methods it is the last argument.
                var response = MovimentoWsBLL.setMesaConferencia(
                new ParameterWS
                {
                    Token = token,
                    DroidVersion = droidVersion,
                    MachineMac = macAddress,
                    MachineName = hostName,
                }, numeroMesa, ideVendedor);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Keyed only on ideMovimento, with the light ParameterWS. Whatever totalizaMovimento
        /// computes comes back through the same ToJson path.
        /// </summary>
        public string totalizaMovimento(Guid token, string droidVersion, Guid ideMovimento)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.totalizaMovimento(
                new ParameterWS
                {
                    Token = token,
                    DroidVersion = droidVersion
                }, ideMovimento);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// The endpoint cancelaConferencia calls MovimentoWsBLL.cancelarConferencia. Like
        /// setMesaConferencia it targets by numeroMesa and ideVendedor, but it forwards no MAC
        /// address or host name.
        /// </summary>
        public string cancelaConferencia(Guid token, string droidVersion, int numeroMesa, Guid ideVendedor)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.cancelarConferencia(
                new ParameterWS
                {
                    Token = token,
                    DroidVersion = droidVersion
                }, numeroMesa, ideVendedor);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Two int arguments are forwarded in order: numeroComandaAssociar, then numeroMesa.
        /// Swapping them would still compile, so the order has to match connectComandaMesa in the
        /// BLL.
        /// </summary>
        public string connectComandaMesa(Guid token, string droidVersion, int numeroComandaAssociar, int numeroMesa)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.connectComandaMesa(
                new ParameterWS
                {
                    Token = token,
                    DroidVersion = droidVersion
                }, numeroComandaAssociar, numeroMesa);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Takes only the number to disassociate, with no numeroMesa, unlike connectComandaMesa.
        /// </summary>
        public string disconnectComandaMesa(Guid token, string droidVersion, int numeroComandaDesassociar)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.disconnectComandaMesa(
                new ParameterWS
                {
                    Token = token,
                    DroidVersion = droidVersion
                }, numeroComandaDesassociar);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Keyed on ideMovimento. qtdePessoas is forwarded unchecked, so zero or negative counts
        /// reach the BLL.
        /// </summary>
        public string informarQtdePessoasNaMesa(Guid token, string droidVersion, Guid ideMovimento, int qtdePessoas)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.informarQtdePessoasNaMesa(
                new ParameterWS
                {
                    Token = token,
                    DroidVersion = droidVersion
                }, ideMovimento, qtdePessoas);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Updates the count and the conferencia step in one BLL call keyed on numeroMesa rather
        /// than ideMovimento. ideVendedor comes last.
        /// </summary>
        public string informarQtdePessoasNaMesaAndSetConferenciaMesa(Guid token, string droidVersion, int numeroMesa, int qtdePessoas,
            Guid ideVendedor)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.informarQtdePessoasNaMesaAndSetConferenciaMesa(
                new ParameterWS
                {
                    Token = token,
                    DroidVersion = droidVersion
                }, numeroMesa, qtdePessoas, ideVendedor);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// The three bool flags are forwarded by position in the order impressaoAvulsa,
        /// verificaImpressaoAutomatica, verificaImpressaoAutomaticaAoEntrarEmConferencia. Because
        /// the neighbouring arguments share a type, a reorder would compile silently. modeloDroid
        /// is an int passed through as is.
        /// </summary>
        public string printConferencia(Guid token, string droidVersion, Guid ideMovimento, int modeloDroid, bool impressaoAvulsa, bool verificaImpressaoAutomatica, bool verificaImpressaoAutomaticaAoEntrarEmConferencia)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.printConferencia(
                new ParameterWS
                {
                    Token = token,
                    DroidVersion = droidVersion
                }, ideMovimento, modeloDroid, impressaoAvulsa, verificaImpressaoAutomatica, verificaImpressaoAutomaticaAoEntrarEmConferencia);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// numeroMesaOrigem precedes numeroMesa, and both are ints. Swapping them would compile and
        /// silently exchange their roles in juntarMesa.
        /// </summary>
        public string juntarMesa(Guid token, string droidVersion, int numeroMesaOrigem, int numeroMesa,
            Guid ideVendedor)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.juntarMesa(
                new ParameterWS
                {
                    Token = token,
                    DroidVersion = droidVersion
                }, numeroMesaOrigem, numeroMesa, ideVendedor);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Calls efetivaSaidaDroid with the full ParameterWS: device data, MibeVioVersion and
        /// employee as User__Ide. ideMovimento follows it.
        /// </summary>
        public string efetivaSaida(Guid token, string droidVersion, Guid ideMovimento, Guid ideFuncionario, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.efetivaSaidaDroid(
                new ParameterWS
                {
                    MachineMac = macAddress,
                    MachineName = hostName,
                    MibeVioVersion = BLL.CommonBLL.getMibeVioVersionToDroid(),
                    Token = token,
                    User__Ide = ideFuncionario,
                    DroidVersion = droidVersion
                }, ideMovimento);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Builds the same full ParameterWS as efetivaSaida. verificaPermissaoDesefetivacao takes
        /// the same employee and device data but no movement Guid.
        /// </summary>
        public string desefetivaMovimento(Guid token, string droidVersion, Guid ideMovimento, Guid ideFuncionario, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.desefetivaMovimento(
                new ParameterWS
                {
                    MachineMac = macAddress,
                    MachineName = hostName,
                    MibeVioVersion = BLL.CommonBLL.getMibeVioVersionToDroid(),
                    Token = token,
                    User__Ide = ideFuncionario,
                    DroidVersion = droidVersion
                }, ideMovimento);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// The filtering and paging arguments go to MovimentoWsBLL.list in contract order.
        /// dataInicial and dataFinal stay strings here, so any parsing or format rule lives in the
        /// BLL. skip and take have no bounds checks: skip 20 and take 10 arrive unchanged, and
        /// negative values would too.
        /// </summary>
        public string list(Guid token, string droidVersion, Guid ideFuncionario, Guid ideCliente, int sequenciaInicial, int sequenciaFinal, int situacaoNfe, int situacaoMovimento, string dataInicial, string dataFinal, bool apenasUsuarioLogado, int skip, int take, string orderBy, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                // ideFuncionario is used twice, once inside ParameterWS as User__Ide and once as a
                // positional argument beside apenasUsuarioLogado.
                var response = MovimentoWsBLL.list(new ParameterWS
                {
                    User__Ide = ideFuncionario,
                    MachineMac = macAddress,
                    MachineName = hostName,
                    MibeVioVersion = BLL.CommonBLL.getMibeVioVersionToDroid(),
                    Token = token,
                    DroidVersion = droidVersion
                }, ideFuncionario, ideCliente, sequenciaInicial, sequenciaFinal, situacaoNfe, situacaoMovimento, dataInicial, dataFinal, apenasUsuarioLogado, skip, take, orderBy);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// ideFuncionario is again passed both in User__Ide and positionally.
        /// </summary>
        public string verificaPermissaoDesefetivacao(Guid token, string droidVersion, Guid ideFuncionario, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.verificaPermissaoDesefetivacao(new ParameterWS
                {
                    MachineMac = macAddress,
                    MachineName = hostName,
                    MibeVioVersion = BLL.CommonBLL.getMibeVioVersionToDroid(),
                    Token = token,
                    User__Ide = ideFuncionario,
                    DroidVersion = droidVersion
                }, ideFuncionario);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// The endpoint emitiNfce calls MovimentoWsBLL.enviarNfce. isContingencia and envioAvulso
        /// are forwarded in that order, and as adjacent bools they must not be swapped.
        /// </summary>
        public string emitiNfce(Guid token, string droidVersion, Guid ideMovimento, Guid ideFuncionario, bool isContingencia, bool envioAvulso, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.enviarNfce(new ParameterWS
                {
                    MachineMac = macAddress,
                    MachineName = hostName,
                    MibeVioVersion = BLL.CommonBLL.getMibeVioVersionToDroid(),
                    Token = token,
                    User__Ide = ideFuncionario,
                    DroidVersion = droidVersion
                }, ideMovimento, isContingencia, envioAvulso);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// The endpoint imprimiNfce calls printNfce with modeloDroid, impressaoAvulsa and
        /// verificaImpressaoAutomatica. Unlike printConferencia, it has no third flag.
        /// </summary>
        public string imprimiNfce(Guid token, string droidVersion, Guid ideMovimento, Guid ideFuncionario, int modeloDroid, bool impressaoAvulsa, bool verificaImpressaoAutomatica, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.printNfce(new ParameterWS
                {
                    MachineMac = macAddress,
                    MachineName = hostName,
                    MibeVioVersion = BLL.CommonBLL.getMibeVioVersionToDroid(),
                    Token = token,
                    User__Ide = ideFuncionario,
                    DroidVersion = droidVersion
                }, ideMovimento, modeloDroid, impressaoAvulsa, verificaImpressaoAutomatica);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// justificativaCancelamento is passed through unchecked, so any rule on its length or
        /// emptiness belongs to cancelaNfce in the BLL.
        /// </summary>
        public string cancelaNfce(Guid token, string droidVersion, Guid ideMovimento, Guid ideFuncionario, string justificativaCancelamento, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.cancelaNfce(new ParameterWS
                {
                    MachineMac = macAddress,
                    MachineName = hostName,
                    MibeVioVersion = BLL.CommonBLL.getMibeVioVersionToDroid(),
                    Token = token,
                    User__Ide = ideFuncionario,
                    DroidVersion = droidVersion
                }, ideMovimento, justificativaCancelamento);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Uses the two-argument ParameterWS, so no employee or device identity is attached. qtde
        /// is a decimal forwarded as is.
        /// </summary>
        public string repetirItem(Guid token, string droidVersion, Guid ideMovimentoProduto, Guid ideMovimento, decimal qtde)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.repetirItem(new ParameterWS(token, droidVersion), ideMovimentoProduto, ideMovimento, qtde);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Takes the same arguments in the same order as repetirItem; the two differ only in the
        /// BLL method they call.
        /// </summary>
        public string alterarQtdeProduto(Guid token, string droidVersion, Guid ideMovimentoProduto, Guid ideMovimento, decimal qtde)
        {
            try
            {
                Login.get.isWebService = true;
                var response = MovimentoWsBLL.alterarQtdeProduto(new ParameterWS(token, droidVersion), ideMovimentoProduto, ideMovimento, qtde);
                return response.ToJson();
            }
            catch (Exception exc)
            {
                // Errors from alterarQtdeProduto return the same MovimentoResponseWs JSON as the
                // other methods.
                return new MovimentoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }
    }
}
