using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace CalbeNia.Process.Common.ProcessManagementReference
{
    /// <summary>
    /// What a child process runs: an assembly's entry point, or a named public static method of a
    /// type in it.
    /// </summary>
    [DataContract(Namespace = "http://calbenia/process/management")]
    public class ProcessManagementStartupContext
    {
        [DataMember]
        public string AssemblyName { get; set; }

        [DataMember]
        public string EntryPointType { get; set; }

        [DataMember]
        public string EntryPointMethod { get; set; }
    }

    /// <summary>
    /// The parent's process-management service, as its child processes call it.
    /// </summary>
    [ServiceContract(Namespace = "http://calbenia/process/management")]
    public interface IProcessManagementService
    {
        [OperationContract]
        ProcessManagementStartupContext GetStartupContext(string clientId);

        [OperationContract]
        void PostMessage(string clientId, string message);
    }

    public class ProcessManagementServiceClient : ClientBase<IProcessManagementService>, IProcessManagementService
    {
        public ProcessManagementServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public ProcessManagementStartupContext GetStartupContext(string clientId)
        {
            return Channel.GetStartupContext(clientId);
        }

        public void PostMessage(string clientId, string message)
        {
            Channel.PostMessage(clientId, message);
        }
    }
}
