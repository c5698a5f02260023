using System.ServiceModel;
using CalbeNia.Process.Common.ProcessManagementReference;

namespace CalbeNia.Process.Common.Information
{
    /// <summary>
    /// A child's link to its parent: the client of the parent's process-management service at the
    /// address the child was started with, its client id, and the startup context fetched with it.
    /// </summary>
    public static class ProcessManagementInformation
    {
        private static ProcessManagementServiceClient client;
        private static string clientId;
        private static ProcessManagementStartupContext startupContext;

        public static ProcessManagementServiceClient Client
        {
            get { return client; }
        }

        public static string ClientId
        {
            get { return clientId; }
        }

        public static ProcessManagementStartupContext StartupContext
        {
            get { return startupContext; }
        }

        public static void Initialize(string serviceAddress, string processClientId)
        {
            clientId = processClientId;
            client = new ProcessManagementServiceClient(new BasicHttpBinding(), new EndpointAddress(serviceAddress));
            startupContext = client.GetStartupContext(clientId);
        }
    }
}
