/*
 * Declares a WCF service contract with one operation, and a local implementation that Core either
 * returns directly or reaches over a channel.
 */
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;

namespace ServiceLibrary
{
    [ServiceContract]
    public interface IComplexService
    {
        [OperationContract]
       int Sum(int x, int y);
    }

    public class ComplexService : IComplexService
    {
        public int Sum(int x, int y)
        {
            return x + y;
        }
    }
}
