/*
 * Turns a mail subject into a .msg path fit for saving. GetMailFilePath swaps invalid file-name
 * characters for underscores, and PrepareFileName cuts the name to at most 64 UTF-16 units, strips
 * diacritics and adds a numeric suffix until no file exists there. GetAttachmentMailFilePath puts
 * an attachment in a folder named after its message file. Only MakeUniqueFile touches the disk,
 * and only to test existence.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;
namespace LannoLin.Logmail.Business.Utils
{
    public static class FileUtils
    {
        public static string PrepareFileName(string mailFilePath)
        {
            // Diacritic removal follows truncation and can only shorten the name further; the
            // uniqueness check runs last, on the final name.
            string fName = CleanFileName(TruncateFile(mailFilePath, 64));
            return MakeUniqueFile(fName);
        }

        public static string TruncateFile(string mailFilePath, int length) 
        {
            string fName = Path.GetFileNameWithoutExtension(mailFilePath);
            if (fName.Length > length)
            {
                // A character of two UTF-16 units is kept whole or dropped whole.
                fName = fName.Substring(0, char.IsHighSurrogate(fName[length - 1]) ? length - 1 : length);
            }

            return Path.Combine(Path.GetDirectoryName(mailFilePath), fName + Path.GetExtension(mailFilePath));
        }

        public static string MakeUniqueFile(string path)
        {
            string result = path;
            // Each candidate is built from the original path, so suffixes never stack: with
            // report.msg taken and report_1.msg free, report_1.msg is returned.
            for (int i = 1; i < 32767; i++)
            {
                if (!File.Exists(result)) break;

                result = Path.Combine(Path.GetDirectoryName(path),
                    Path.GetFileNameWithoutExtension(path) + "_" + i + Path.GetExtension(path));
            }

            return result;
        }

        public static string CleanFileName(string mailFilePath)
        {
            string fName = Path.GetFileNameWithoutExtension(mailFilePath);

            // remove Diacritics

            fName = RemoveDiacritics(fName);

            return Path.Combine(Path.GetDirectoryName(mailFilePath), fName + Path.GetExtension(mailFilePath));
        }

        public static string GetMailFilePath(string targetDirectory, string subject)
        {
            // A null or all-whitespace subject ends up empty, which MakeValidFile turns into
            // "empty subject".
            string fileName = String.Concat(MakeValidFile(subject == null ? "" : subject.Trim()));

            return Path.Combine(targetDirectory, fileName + ".msg");
        }

        public static string MakeValidFile(string filename)
        {
            string result = filename != null ? filename : string.Empty;
            foreach (char chr in System.IO.Path.GetInvalidFileNameChars())
            {
                result = result.Replace(chr.ToString(), "_");
            }
            // Replacement keeps the length, so only empty input gets here.
            if (string.IsNullOrEmpty(result))
            {
                return "empty subject";
            }
            return result;
        }

        public static string GetAttachmentMailFilePath(string messagePath, string filename)
        {
            // Example: C:\out\Hi.msg with " a.pdf " yields C:\out\Hi\a.pdf.
            string fileName = Path.Combine(Path.Combine(Path.GetDirectoryName(messagePath), Path.GetFileNameWithoutExtension(messagePath)), MakeValidFile(filename.Trim()));

            return fileName;
        }

        private static String RemoveDiacritics(String text)
        {
            // FormD splits a letter like é into e plus a combining accent; the accents, being
            // non-spacing marks, are dropped and FormC recomposes the rest, so Café becomes Cafe.
            String formD = text.Normalize(NormalizationForm.FormD);
            StringBuilder builder = new StringBuilder();

            foreach (char ch in formD)
            {
                UnicodeCategory uc = CharUnicodeInfo.GetUnicodeCategory(ch);
                if (uc != UnicodeCategory.NonSpacingMark)
                    builder.Append(ch);
            }

            return builder.ToString().Normalize(NormalizationForm.FormC);
        }

    }
}
