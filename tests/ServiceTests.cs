/*
 * Checks what Core.ComplexService gives in two settings. In the test domain's own settings it is
 * the local ComplexService. In a separate domain that reads the example's App.config, it calls
 * through the client endpoint and works only while a ServiceHost is open there.
 */
using System;
using System.IO;
using System.ServiceModel;
using MainLibrary;
using ServiceLibrary;
using Xunit;

namespace Tests
{
    public class ServiceTests
    {
        [Fact]
        public void UserServiceOneGivesTheLocalServiceThatWrapsPastIntRange()
        {
            var service = Core.ComplexService;

            Assert.IsType<ComplexService>(service);
            // int.MaxValue + 1 wraps to int.MinValue under unchecked arithmetic.
            Assert.Equal(int.MinValue, service.Sum(int.MaxValue, 1));
        }

        [Fact]
        public void OtherSettingsCallTheHostedServiceThroughTheClientEndpoint()
        {
            var remote = RemoteCaller.InExampleConfiguration();

            Assert.Equal(5, remote.Sum(2, 3, host: true));
            // No host is open, so the client call fails, and ThrowsAny accepts any exception type.
            Assert.ThrowsAny<Exception>(() => remote.Sum(2, 3, host: false));
        }
    }

    /// <summary>
    /// Calls Core in an application domain of its own that reads the MainLibrary example's
    /// App.config (userService "0", the service and its client endpoint), since on Mono the
    /// settings of a running domain can't be changed.
    /// </summary>
    public class RemoteCaller : MarshalByRefObject
    {
        public static RemoteCaller InExampleConfiguration()
        {
            var setup = new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = Path.Combine(Programs.Root, "002_MainLibrary", "example", "App.config")
            };
            var domain = AppDomain.CreateDomain("Example", null, setup);
            // The object is built inside the new domain, and because it is MarshalByRefObject the
            // caller gets a proxy, so Sum runs under the example's configuration.
            return (RemoteCaller)domain.CreateInstanceAndUnwrap(typeof(RemoteCaller).Assembly.FullName, typeof(RemoteCaller).FullName);
        }

        public int Sum(int x, int y, bool host)
        {
            if (!host)
                return Core.ComplexService.Sum(x, y);
            // The host is opened in the same domain as the client call; disposing it closes the
            // host after the call returns.
            using (var serviceHost = new ServiceHost(typeof(ComplexService)))
            {
                serviceHost.Open();
                return Core.ComplexService.Sum(x, y);
            }
        }
    }
}
