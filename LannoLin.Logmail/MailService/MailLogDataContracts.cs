using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LannoLin.Logmail.MailService
{
    /// <summary>
    /// A Galbemex Business associate: a company, or a person who may be a contact of a company.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/LannoLin.Logmail.MailService")]
    public class Associate
    {
        public enum AssociateType
        {
            Company,
            Person
        }

        [DataMember] public int SoId { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string EMail { get; set; }
        [DataMember] public AssociateType Type { get; set; }
        [DataMember] public int EmployeeNo { get; set; }
        [DataMember] public int CustomerNo { get; set; }
        [DataMember] public int SupplierNo { get; set; }

        /// <summary>
        /// The company whose contact this person is, by SoId; 0 when none.
        /// </summary>
        [DataMember] public int ContactFor { get; set; }
        [DataMember] public Associate ContactForAssociate { get; set; }

        /// <summary>
        /// The text a combo box shows.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// An entry of a document-link list, or a firm.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/LannoLin.Logmail.MailService")]
    public class DocLinkItem
    {
        [DataMember] public string Id { get; set; }
        [DataMember] public string Text { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// The caption a firm gives one of the link lists.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/LannoLin.Logmail.MailService")]
    public class AssociateWithLabelItem
    {
        public enum AssociateWithType
        {
            R1,
            R2,
            R3,
            Product,
            Order,
            DocGroup
        }

        [DataMember] public AssociateWithType AssociateWith { get; set; }
        [DataMember] public string Header { get; set; }
    }

    /// <summary>
    /// What the user linked a mail to.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/LannoLin.Logmail.MailService")]
    public class MailLogDataItem
    {
        public MailLogDataItem(DocLinkItem r1, DocLinkItem r2, DocLinkItem r3, DocLinkItem product, DocLinkItem order, DocLinkItem docGroup,
            bool transferAttachments, int documentId, Associate contact, Associate associate, string subject,
            DateTime createDate, DateTime modifyDate, bool overwriteInfo, bool sending)
        {
            R1 = r1;
            R2 = r2;
            R3 = r3;
            Product = product;
            Order = order;
            DocGroup = docGroup;
            TransferAttachments = transferAttachments;
            DocumentId = documentId;
            Contact = contact;
            Associate = associate;
            Subject = subject;
            CreateDate = createDate;
            ModifyDate = modifyDate;
            OverwriteInfo = overwriteInfo;
            Sending = sending;
        }

        [DataMember] public DocLinkItem R1 { get; set; }
        [DataMember] public DocLinkItem R2 { get; set; }
        [DataMember] public DocLinkItem R3 { get; set; }
        [DataMember] public DocLinkItem Product { get; set; }
        [DataMember] public DocLinkItem Order { get; set; }
        [DataMember] public DocLinkItem DocGroup { get; set; }
        [DataMember] public bool TransferAttachments { get; set; }
        [DataMember] public int DocumentId { get; set; }
        [DataMember] public Associate Contact { get; set; }
        [DataMember] public Associate Associate { get; set; }
        [DataMember] public string Subject { get; set; }
        [DataMember] public DateTime CreateDate { get; set; }
        [DataMember] public DateTime ModifyDate { get; set; }
        [DataMember] public bool OverwriteInfo { get; set; }
        [DataMember] public bool Sending { get; set; }
    }

    /// <summary>
    /// A stored file to log, with the files stored with it (a message's attachments).
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/LannoLin.Logmail.MailService")]
    public class MailLogTransferItem
    {
        [DataMember] public string Subject { get; set; }
        [DataMember] public string FilePath { get; set; }
        [DataMember] public List<MailLogTransferItem> Childs { get; set; }
    }
}
