using System;
using System.ServiceModel;
using ServiceLibrary;

namespace MainLibrary.Example
{
    /// <summary>
    /// Hosts ServiceLibrary's ComplexService as App.config describes it, then sums through
    /// Core.ComplexService, which reaches the hosted service unless userService is "1".
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            using (var host = new ServiceHost(typeof(ComplexService)))
            {
                host.Open();

                var service = Core.ComplexService;
                Console.WriteLine("2 + 3 = {0}", service.Sum(2, 3));
                Console.WriteLine("{0} + 1 = {1}", int.MaxValue, service.Sum(int.MaxValue, 1));
            }
        }
    }
}
