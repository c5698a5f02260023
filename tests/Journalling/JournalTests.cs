/*
 * Tests the CalbeNia journalling store against a fresh database file in the temp folder. Models
 * mark properties with JournalRecordBinded, and a JournalRecordBindedSource turns a model into a
 * record of column values and back. JournalManager adds records with a State and Message status,
 * and reads them back, per source or all together. It also updates and deletes them, and finds
 * them with JournalQuery expressions built from fields, constants and placeholders. Open sets the
 * status descriptor, calls Initialize and registers the source, in that order; the reopen test
 * repeats that order on the same file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalbeNia.Journalling;
using CalbeNia.Journalling.Binding;
using Xunit;

namespace Enterprise.Tests.Journalling
{
    /// <summary>
    /// Binds one property of each type the tests round-trip: string, int, bool, DateTime and
    /// byte[]. JournalRecordId is not bound; deserializing fills it with the record's id.
    /// </summary>
    public class CommandModel : IJournalRecordBindable
    {
        public long JournalRecordId { get; set; }
        [JournalRecordBinded] public string Name { get; set; }
        [JournalRecordBinded] public int Priority { get; set; }
        [JournalRecordBinded] public bool Done { get; set; }
        [JournalRecordBinded] public DateTime Created { get; set; }
        [JournalRecordBinded] public byte[] Payload { get; set; }
    }

    public class NoteModel : IJournalRecordBindable
    {
        public long JournalRecordId { get; set; }
        [JournalRecordBinded] public string Text { get; set; }
    }

    /// <summary>
    /// Inherits the bound Text from NoteModel, so a source for this type must also pick up bound
    /// properties declared on a base class.
    /// </summary>
    public class LeveledNoteModel : NoteModel
    {
        [JournalRecordBinded] public int Level { get; set; }
    }

    public class JournalTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test writes its own file.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "journal-" + Guid.NewGuid() + ".db");
        private readonly JournalManager journal;
        /// <summary>
        /// Registered in Open. A new source of the same name on a reopened file gets the same
        /// ProviderSourceId.
        /// </summary>
        private readonly JournalRecordBindedSource<CommandModel> commands = new JournalRecordBindedSource<CommandModel>("commands");

        public JournalTests()
        {
            journal = Open();
        }

        public void Dispose()
        {
            // Collects garbage and runs finalizers first, so unreferenced objects such as the
            // reopened manager get a chance to let go of the file. If the file is still in use,
            // the IOException is swallowed and the file stays.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            try { File.Delete(file); } catch (IOException) { }
        }

        private JournalManager Open()
        {
            var manager = new JournalManager(file);
            manager.StatusRecordDescriptor = JournalRecordDescriptor.Build(
                JournalRecordColumnDescriptor.Build("State", JournalRecordColumnType.Integer),
                JournalRecordColumnDescriptor.Build("Message", JournalRecordColumnType.String));
            manager.Initialize();
            manager.RegisterSource(commands);
            return manager;
        }

        /// <summary>
        /// Created is fixed, so added records differ only in name, priority and status. The record
        /// is returned after AddRecord, and callers read the RecordId it was given.
        /// </summary>
        private JournalRecord Add(string name, int priority, long state = 0, string message = "new")
        {
            var model = new CommandModel { Name = name, Priority = priority, Created = new DateTime(2020, 1, 2) };
            var record = commands.Serialize(model).ToRecord();
            record.Status = JournalRecordStatus.Build(state, message);
            journal.AddRecord(record);
            return record;
        }

        /// <summary>
        /// Deserializes each record with the commands source, keeping read order.
        /// </summary>
        private List<string> Names(IEnumerable<JournalRecord> records)
        {
            return records.Select(r => commands.DeserializeModel(r).Name).ToList();
        }

        [Fact]
        public void AddedRecordsReadBackWithStatusAndSourceFromAReopenedFile()
        {
            var first = Add("deploy", 2, 1, "queued");
            Add("backup", 1);

            // A second manager on the same file, with the same status descriptor. Records read
            // back must point at the newly registered source. Ids follow on, so the second record
            // is first.RecordId + 1. State comes back as 1L because Add takes it as long.
            var reopened = new JournalManager(file);
            reopened.StatusRecordDescriptor = journal.StatusRecordDescriptor;
            reopened.Initialize();
            var again = new JournalRecordBindedSource<CommandModel>("commands");
            reopened.RegisterSource(again);
            var records = reopened.ReadRecords();

            Assert.Equal(commands.ProviderSourceId, again.ProviderSourceId);
            Assert.Equal(new[] { first.RecordId, first.RecordId + 1 }, records.Select(r => r.RecordId));
            Assert.Same(again, records[0].Source);
            Assert.Equal(new object[] { 1L, "queued" }, records[0].Status.ColumnValues);
            Assert.Equal("deploy", again.DeserializeModel(records[0]).Name);
        }

        [Fact]
        public void UpdateRecordChangesValuesAndTwoColumnStatus()
        {
            var record = Add("deploy", 2);
            // Index 0 holds Name, the first bound property of CommandModel. UpdateRecord rewrites
            // values and status, while UpdateRecordStatus changes the status only, found by id.
            record.ColumnValues[0] = "redeploy";
            record.Status = JournalRecordStatus.Build(2L, "retried");
            journal.UpdateRecord(record);
            var other = Add("backup", 1);
            journal.UpdateRecordStatus(other.RecordId, JournalRecordStatus.Build(3L, "done"));

            var records = journal.ReadRecords();

            Assert.Equal("redeploy", commands.DeserializeModel(records[0]).Name);
            Assert.Equal(new object[] { 2L, "retried" }, records[0].Status.ColumnValues);
            Assert.Equal(new object[] { 3L, "done" }, records[1].Status.ColumnValues);
        }

        [Fact]
        public void DeleteRecordRemovesItFromReadsAndQueries()
        {
            var deleted = Add("deploy", 2);
            Add("backup", 1);

            journal.DeleteRecord(deleted);

            Assert.Equal(new[] { "backup" }, Names(journal.ReadRecords()));
            // Priority >= 0 matches every command, so only the delete can keep "deploy" out of the
            // result.
            Assert.Equal(new[] { "backup" }, Names(journal.FindRecords(new JournalQuery(commands, JournalQuery.Field("Priority") >= 0))));
        }

        [Fact]
        public void FindWithBoundFieldComparisonAndPlaceholder()
        {
            Add("deploy", 2);
            var wanted = Add("deploy", 5, 4, "found");
            Add("backup", 7);
            // A query without a source reads the status columns of every source's records.
            var byStatus = new JournalQuery(JournalQuery.Field("State") == 4);
            Assert.Equal(new[] { wanted.RecordId }, journal.FindRecords(byStatus).Select(r => r.RecordId));
            Assert.Equal("deploy", commands.DeserializeModel(journal.FindRecord(byStatus)).Name);
            // A field given as a lambda names the same column as Field("Priority"). The
            // placeholder is called "name" but its value is set under "Name", and a later write
            // under "name" replaces it. The test therefore expects parameter keys to match
            // regardless of case.
            var query = new JournalQuery(commands,
                JournalQuery.Field((CommandModel c) => c.Priority) > 3 & JournalQuery.Field("Name") == JournalQuery.PlaceHolder<string>("name"));
            query.Parameters["Name"] = "deploy";

            Assert.Equal(wanted.RecordId, journal.FindRecord(query).RecordId);
            Assert.Single(journal.FindRecords(query));
            query.Parameters["name"] = "nothing";
            Assert.Null(journal.FindRecord(query));
        }

        [Fact]
        public void BoundModelRoundTripsThroughTheFile()
        {
            var model = new CommandModel { Name = "deploy", Priority = 4, Done = true, Created = new DateTime(2021, 5, 6, 7, 8, 9), Payload = new byte[] { 1, 2, 3 } };
            var record = commands.Serialize(model).ToRecord();
            journal.AddRecord(record);

            // JournalRecordId comes back as the id the record got when it was added.
            var back = (CommandModel)commands.Deserialize(journal.ReadRecords().Single());

            Assert.Equal(record.RecordId, back.JournalRecordId);
            Assert.Equal(new object[] { "deploy", 4, true, model.Created, model.Payload },
                new object[] { back.Name, back.Priority, back.Done, back.Created, back.Payload });

            // A bound property declared on the model's base class.
            var leveled = new JournalRecordBindedSource<LeveledNoteModel>("leveled");
            // A source can be registered after Initialize on a manager already in use.
            journal.RegisterSource(leveled);
            journal.AddRecord(leveled.Serialize(new LeveledNoteModel { Text = "base", Level = 2 }).ToRecord());
            var note = leveled.DeserializeModel(journal.ReadRecords(leveled).Single());
            Assert.Equal(new object[] { "base", 2 }, new object[] { note.Text, note.Level });
        }

        [Fact]
        public void MultiModelSourceReadsEachModelFromItsOwnColumns()
        {
            // Each LookupBindableProperties call adds one model's columns, and BuildDescriptor
            // fixes the layout once both are in. Serialize takes the models in the same order.
            // Deserialize returns a reader from which each model is read out of its own columns.
            var source = new JournalRecordBindedSource("mixed");
            source.LookupBindableProperties<NoteModel>();
            source.LookupBindableProperties<CommandModel>();
            source.BuildDescriptor();
            journal.RegisterSource(source);
            journal.AddRecord(source.Serialize(new NoteModel { Text = "note" }, new CommandModel { Name = "cmd", Priority = 3 }).ToRecord());

            var reader = (JournalRecordReader)source.Deserialize(journal.ReadRecords(source).Single());

            Assert.Equal("note", source.DeserializeModel<NoteModel>(reader).Text);
            Assert.Equal(3, source.DeserializeModel<CommandModel>(reader).Priority);
        }

        [Fact]
        public void CodedStringHoldsIdsTypesLengthsAndNulls()
        {
            var source = new JournalRecordBindedSource<NoteModel>("notes");
            journal.RegisterSource(source);
            // The coded text splits on ':' into "JCS@" plus the record id, the source id, and
            // base64 column bytes. The bytes "ab" give a type byte, a four-byte little-endian
            // length of 4 (two UTF-16 characters), then 'a',0,'b',0. A null column is the single
            // byte 0xFF. Without a source the result is empty.
            var coded = JournalRecordBuilder.Build(source, 7, "ab").ToCodedString();
            var nulled = JournalRecordBuilder.Build(source, 8, new object[] { null }).ToCodedString();

            var parts = coded.Trim('@').Split(':');
            Assert.Equal("JCS@7", parts[0]);
            Assert.Equal(source.ProviderSourceId.ToString(), parts[1]);
            Assert.Equal(new byte[] { (byte)JournalRecordColumnType.String, 4, 0, 0, 0, (byte)'a', 0, (byte)'b', 0 }, Convert.FromBase64String(parts[2]));
            Assert.Equal(new byte[] { 0xFF }, Convert.FromBase64String(nulled.Trim('@').Split(':')[2]));
            Assert.Equal(string.Empty, JournalRecordBuilder.Build(null, 1, "x").ToCodedString());
        }

        [Fact]
        public void NullJournalDropsWritesAndReadsNull()
        {
            // A manager built without a file drops writes. ReadRecords and the find calls give
            // null, while ReadRecords for one source gives an empty list.
            var manager = new JournalManager();
            manager.Initialize();
            manager.RegisterSource(commands);
            manager.AddRecord(commands.Serialize(new CommandModel { Name = "x" }).ToRecord());

            Assert.Null(manager.ReadRecords());
            Assert.Null(manager.FindRecord(new JournalQuery(commands, JournalQuery.Field("Name") == "x")));
            Assert.Null(manager.FindRecords(new JournalQuery(commands, JournalQuery.Field("Name") == "x")));
            Assert.Empty(manager.ReadRecords(commands));
        }

        [Fact]
        public void ReadRecordsOfASourceGivesOnlyThatSourcesRecords()
        {
            var notes = new JournalRecordBindedSource<NoteModel>("notes");
            journal.RegisterSource(notes);
            Add("deploy", 1);
            journal.AddRecord(notes.Serialize(new NoteModel { Text = "hello" }).ToRecord());
            Add("backup", 1);

            // Records of the two sources are interleaved; a per-source read returns only that
            // source's records, in the order they were added.
            Assert.Equal(new[] { "deploy", "backup" }, Names(journal.ReadRecords(commands)));
            Assert.Equal("hello", notes.DeserializeModel(journal.ReadRecords(notes).Single()).Text);
        }

        [Fact]
        public void ExpressionStringsAndEachSqlOperator()
        {
            // Adds n1, n2 and n3 with priorities 1, 2 and 3, so each operator's expected names
            // follow from the priority alone.
            foreach (var p in new[] { 1, 2, 3 })
                Add("n" + p, p);
            var priority = JournalQuery.Field("Priority");
            Func<JournalQueryExpression, List<string>> find = e => Names(journal.FindRecords(new JournalQuery(commands, e)));

            // & is written as &&, | as ||, and a null constant as <NULL>, with no parentheses
            // added.
            Assert.Equal("Priority == 2 && Name != x || Priority < <NULL>",
                ((priority == 2 & JournalQuery.Field("Name") != "x") | priority < (object)null).ToExpressionString());
            Assert.Equal(new[] { "n2" }, find(priority == 2));
            Assert.Equal(new[] { "n1", "n3" }, find(priority != 2));
            Assert.Equal(new[] { "n3" }, find(priority > 2));
            Assert.Equal(new[] { "n2", "n3" }, find(priority >= 2));
            Assert.Equal(new[] { "n1" }, find(priority < 2));
            Assert.Equal(new[] { "n1", "n2" }, find(priority <= 2));
            Assert.Equal(new[] { "n1", "n3" }, find(priority == 1 | priority == 3));
            // No parentheses are written: AND binds tighter than OR.
            Assert.Equal(new[] { "n1", "n2" }, find(priority == 1 | priority == 2 & JournalQuery.Field("Name") == "n2"));
        }

        [Fact]
        public void PlaceholdersAreReadAgainEachTimeTheCachedQueryRuns()
        {
            Add("a", 1);
            Add("b", 2);
            // The lambda captures limit, and the "skip" parameter is looked up each run.
            // ProviderData stays the same object, yet the results change. With limit 1, only b
            // (priority 2) passes. With limit 0, a and b pass. Skipping "a" leaves b.
            long limit = 1;
            var query = new JournalQuery(commands, JournalQuery.Field("Priority") > JournalQuery.PlaceHolder(() => limit)
                & JournalQuery.Field("Name") != JournalQuery.PlaceHolder<string>("skip"));
            query.Parameters["skip"] = "none";

            Assert.Equal(new[] { "b" }, Names(journal.FindRecords(query)));
            var cached = query.ProviderData;
            limit = 0;
            Assert.Equal(new[] { "a", "b" }, Names(journal.FindRecords(query)));
            query.Parameters["skip"] = "a";
            Assert.Equal(new[] { "b" }, Names(journal.FindRecords(query)));
            Assert.Same(cached, query.ProviderData);
        }

        [Fact]
        public void TupleReaderOffsetsAndNulls()
        {
            // A null integer reads as 0, and Next past the end gives null. SeekAbsolute(1) then
            // Seek(2) moves the cursor to 3, leaving 4 - 3 = 1 available. An int value rather than
            // a long makes NextInteger throw InvalidCastException.
            var reader = new JournalRecordTupleReader(JournalRecordStatus.Build(5L, null, "s", new byte[] { 9 }));

            Assert.Equal(5L, reader.NextInteger());
            Assert.Equal(0L, reader.NextInteger());
            Assert.Equal("s", reader.NextString());
            Assert.Equal(new byte[] { 9 }, reader.NextBinary());
            Assert.Null(reader.Next());
            Assert.Equal(0, reader.Available);
            reader.SeekAbsolute(1);
            // The ...At readers take absolute indexes, wherever the cursor is.
            Assert.Equal(5L, reader.IntegerAt(0));
            Assert.Equal("s", reader.StringAt(2));
            Assert.Equal(new byte[] { 9 }, reader.BinaryAt(3));
            reader.Seek(2);
            Assert.Equal(4, reader.Length);
            Assert.Equal(1, reader.Available);
            Assert.Throws<InvalidCastException>(() => new JournalRecordTupleReader(JournalRecordStatus.Build(1)).NextInteger());
        }

        private class UnsupportedModel : IJournalRecordBindable
        {
            public long JournalRecordId { get; set; }
            /// <summary>
            /// double is not a supported bound type. The source's constructor refuses it with an
            /// ArgumentException naming the model and property.
            /// </summary>
            [JournalRecordBinded] public double Ratio { get; set; }
        }

        [Fact]
        public void UnsupportedBoundPropertyTypeIsRefused()
        {
            var error = Assert.Throws<ArgumentException>(() => new JournalRecordBindedSource<UnsupportedModel>("bad"));

            Assert.Contains("UnsupportedModel.Ratio", error.Message);
        }
    }
}
