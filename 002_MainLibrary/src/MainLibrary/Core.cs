/*
 * Hands out an IComplexService chosen by the "userService" app setting: either an in-process
 * ComplexService or a WCF channel wrapped in a ProxyFactory proxy. Each property read builds a new
 * object.
 */
using ServiceLibrary;
using System.Configuration;
using System.Runtime.Remoting.Proxies;

namespace MainLibrary
{
    public static class Core
    {
        public static IComplexService ComplexService
        {
            get
            {
                // A missing key reads as null, so it also takes the remote branch.
                if( ConfigurationManager.AppSettings[ "userService" ] == "1" )
                    return new ComplexService();

                else
                {
                    var proxyCreater = new ProxyFactory<IComplexService>( new System.ServiceModel.ChannelFactory< ServiceLibrary.IComplexService >( "BasicHttpBinding_ComplexService" )
                        .CreateChannel() );

                    return proxyCreater.GetProxy( ( fnc ) =>
                    {


                        // Makes the channel the current operation context while the wrapped call
                        // runs.
                        using( new System.ServiceModel.OperationContextScope( proxyCreater.RealObject as System.ServiceModel.IContextChannel ) )
                        {
                            return fnc();
                        }

                    } );
                }
            }

        }
    }
}
