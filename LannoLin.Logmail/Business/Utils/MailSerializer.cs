/*
 * Saves one Outlook mail item into an existing target directory, either as an .msg file or as an
 * .htm file, and for .msg also saves each non-OLE attachment next to it. Each saved file is
 * described by a MailItemToGalbemex entry, with the attachments nested in the message entry's
 * Childs, so a successful call returns a list holding exactly one entry. COM objects obtained
 * along the way are registered with a ComCleaner that is disposed when the method returns.
 * Failures are shown to the user in a message box and reported by returning null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using LannoLin.Logmail.Business.Entities;

namespace LannoLin.Logmail.Business.Utils
{
    internal static class MailSerializer
    {
        /// <summary>
        /// Only errors while handling attachments are caught here; an exception from building the
        /// path or from SaveAs propagates to the caller.
        /// </summary>
        public static List<MailItemToGalbemex> StoreMessageToDisk(Outlook.MailItem item, bool withAttachments, bool asHtml, string targetDirectory)
        {
            using (var comCleaner = new ComCleaner())
            {
                List<MailItemToGalbemex> itemsToGalbemex = new List<MailItemToGalbemex>();

                if (Directory.Exists(targetDirectory))
                {
                    //Getting the storage location to save the message(s)
                    var storageLocation = FileUtils.GetMailFilePath(targetDirectory, item.Subject);
                    Directory.CreateDirectory(Path.GetDirectoryName(storageLocation));

                    //if saving as HTML, then replace .msg => .htm
                    if (asHtml)
                    {
                        // Keeps the directory and base name and swaps only the extension, e.g.
                        // D:\Out\Report.msg becomes D:\Out\Report.htm.
                        storageLocation = Path.Combine(Path.GetDirectoryName(storageLocation), Path.GetFileNameWithoutExtension(storageLocation)) + ".htm";
                    }

                    storageLocation = FileUtils.PrepareFileName(storageLocation);
                    item.SaveAs(storageLocation, asHtml ? Outlook.OlSaveAsType.olHTML : Outlook.OlSaveAsType.olMSG);
                    MailItemToGalbemex storedMail = new MailItemToGalbemex(item.Subject, storageLocation);
                    itemsToGalbemex.Add(storedMail);

                    //Store attachments, if requested and possible
                    try
                    {
                        // HTML export skips attachments entirely, so an HTML save always yields an
                        // entry without children.
                        if (withAttachments && !asHtml)
                        {
                            var attachments = item.Attachments;
                            comCleaner.Add(attachments);

                            // The Outlook Attachments collection is indexed from 1, so the loop
                            // runs from 1 to Count inclusive.
                            for (int i = 1; i <= attachments.Count; i++)
                            {
                                var attachment = attachments.Item(i);
                                comCleaner.Add(attachment);

                                if (attachment != null && attachment.Type != Outlook.OlAttachmentType.olOLE)
                                {
                                    var attachmentStorageLocation = FileUtils.GetAttachmentMailFilePath(storageLocation, attachment.FileName);
                                    attachmentStorageLocation = FileUtils.PrepareFileName(attachmentStorageLocation);
                                    Directory.CreateDirectory(Path.GetDirectoryName(attachmentStorageLocation));
                                    attachment.SaveAsFile(attachmentStorageLocation);
                                    storedMail.Childs.Add(new MailItemToGalbemex(item.Subject, attachmentStorageLocation));
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failure discards the whole result, including the entry for the message
                        // file already written by SaveAs.
                        itemsToGalbemex = null;
                        MessageBox.Show("Couldn't store message to disk: " + ex.Message, "Mail storing failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    itemsToGalbemex = null;
                    MessageBox.Show("Target directory for mail storage is not accessible", "Can't store mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return itemsToGalbemex;
            }
        }
    }
}
