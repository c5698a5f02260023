using System;
using System.Collections.Generic;
using LannoLin.Logmail.MailService;

namespace LannoLin.Logmail.Business.Entities
{
    /// <summary>
    /// One address of a mail (its sender, a recipient, or the mailbox owner) and the Galbemex
    /// Business associate found for it.
    /// </summary>
    public class MailItemAddressEntry
    {
        public enum AddressType
        {
            From,
            To,
            Owner
        }

        public MailItemAddressEntry(string address, AddressType type)
        {
            Address = address;
            Type = type;
        }

        public string Address { get; private set; }

        public AddressType Type { get; private set; }

        public Associate ContactPerson { get; set; }

        /// <summary>
        /// Gives each entry the associate whose e-mail is its address, ignoring case; entries
        /// without one keep none.
        /// </summary>
        public static void LinkWithContactPersons(IList<MailItemAddressEntry> entries, IList<Associate> contacts)
        {
            if (entries == null)
                return;
            foreach (MailItemAddressEntry entry in entries)
            {
                entry.ContactPerson = null;
                foreach (Associate contact in contacts ?? new List<Associate>())
                {
                    if (string.Equals(contact.EMail, entry.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        entry.ContactPerson = contact;
                        break;
                    }
                }
            }
        }
    }
}
