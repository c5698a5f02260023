using System.Collections.Generic;
using System.ServiceModel;

namespace LannoLin.Logmail.MailService
{
    [ServiceContract(ConfigurationName = "MailService.IGalbemexBusinessExchangeSynchronizerMailLogService")]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public interface IGalbemexBusinessExchangeSynchronizerMailLogService
    {
        [OperationContract(Action = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/MailLogFilePath", ReplyAction = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/MailLogFilePathResponse")]
        string MailLogFilePath(int clientIndex);

        [OperationContract(Action = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/MailLogLogItems", ReplyAction = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/MailLogLogItemsResponse")]
        bool MailLogLogItems(List<MailLogTransferItem> items, MailLogDataItem data, int clientIndex);

        #region LogMailWareFunctions

        [OperationContract(Action = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/GetAssociateWith", ReplyAction = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/GetAssociateWithResponse")]
        List<AssociateWithLabelItem> GetAssociateWith(int clientIndex);

        [OperationContract(Action = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/FindDocLinkItems", ReplyAction = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/FindDocLinkItemsResponse")]
        List<DocLinkItem> FindDocLinkItems(string searchVal, int index, int clientIndex);

        [OperationContract(Action = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/GetDocLinkItems", ReplyAction = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/GetDocLinkItemsResponse")]
        List<List<DocLinkItem>> GetDocLinkItems(int clientIndex);

        [OperationContract(Action = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/FindAssociateByEmails", ReplyAction = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/FindAssociateByEmailsResponse")]
        List<Associate> FindAssociateByEmails(List<string> emails, int clientIndex);

        [OperationContract(Action = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/GetAllAssociates", ReplyAction = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/GetAllAssociatesResponse")]
        List<Associate> GetAllAssociates(int clientIndex);

        [OperationContract(Action = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/FindAssociates", ReplyAction = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/FindAssociatesResponse")]
        List<Associate> FindAssociates(string searchNameOrId, int clientIndex, Associate.AssociateType type, int companyId);

        [OperationContract(Action = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/GetFirms", ReplyAction = "http://tempuri.org/IGalbemexBusinessExchangeSynchronizerMailLogService/GetFirmsResponse")]
        List<DocLinkItem> GetFirms(string loggingAssociateAddress);

        #endregion
    }
}
