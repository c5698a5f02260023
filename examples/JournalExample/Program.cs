/*
 * Runs a CalbeNia.Journalling journal against a file, which is the first argument or journal.db.
 * It defines two status columns before Initialize and registers a source that binds CommandModel's
 * marked properties before any record is added. It then adds two records, updates one record's
 * status and deletes the other. Finally it queries and lists the records and prints one model's
 * coded string.
 */
using System;
using System.Linq;
using CalbeNia.Journalling;
using CalbeNia.Journalling.Binding;

namespace JournalExample
{
    public class CommandModel : IJournalRecordBindable
    {
        public long JournalRecordId { get; set; }

        [JournalRecordBinded]
        public string Name { get; set; }

        [JournalRecordBinded]
        public int Priority { get; set; }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : "journal.db";
            var journal = new JournalManager(file);
            journal.StatusRecordDescriptor = JournalRecordDescriptor.Build(
                JournalRecordColumnDescriptor.Build("State", JournalRecordColumnType.Integer),
                JournalRecordColumnDescriptor.Build("Message", JournalRecordColumnType.String));
            journal.Initialize();

            var commands = new JournalRecordBindedSource<CommandModel>("example.commands");
            journal.RegisterSource(commands);
            Console.WriteLine("Source {0} has id {1} in {2}", commands.SourceId, commands.ProviderSourceId, file);

            var deploy = new CommandModel { Name = "deploy", Priority = 2 };
            var backup = new CommandModel { Name = "backup", Priority = 1 };
            // Select is lazy, so ToList is what runs the lambda, once per model, and actually adds
            // the records.
            var added = new[] { deploy, backup }.Select(model =>
            {
                var record = commands.Serialize(model).ToRecord();
                record.Status = JournalRecordStatus.Build(0L, "queued");
                journal.AddRecord(record);
                // The id is read off the record after AddRecord and copied into the model, so the
                // status update below can address deploy by id.
                model.JournalRecordId = record.RecordId;
                return record;
            }).ToList();

            journal.UpdateRecordStatus(deploy.JournalRecordId, JournalRecordStatus.Build(1L, "done"));
            journal.DeleteRecord(added[1]);
            Console.WriteLine("Added records {0} and {1}, updated {0}'s status, deleted {1}", added[0].RecordId, added[1].RecordId);

            // The query is Priority > 1 and Name equal to the "name" placeholder, which is bound
            // to "deploy" below. Deploy (priority 2) meets both conditions; backup (priority 1)
            // fails the first.
            var query = new JournalQuery(commands,
                JournalQuery.Field((CommandModel c) => c.Priority) > 1 & JournalQuery.Field("Name") == JournalQuery.PlaceHolder<string>("name"));
            query.Parameters["name"] = "deploy";
            Console.WriteLine("Query {0} finds:", query.Expression.ToExpressionString());
            foreach (var record in journal.FindRecords(query))
                Console.WriteLine("  record {0}: {1}", record.RecordId, commands.DeserializeModel(record).Name);

            Console.WriteLine("All records:");
            foreach (var record in journal.ReadRecords())
            {
                var model = commands.DeserializeModel(record);
                // ColumnValues follow the status descriptor's column order: index 0 is State and
                // index 1 is Message.
                Console.WriteLine("  record {0}: {1} priority {2}, status {3} {4}", record.RecordId, model.Name, model.Priority,
                    record.Status.ColumnValues[0], record.Status.ColumnValues[1]);
            }

            Console.WriteLine("Coded string of record {0}: {1}", deploy.JournalRecordId, commands.Serialize(deploy).ToCodedString());
        }
    }
}
