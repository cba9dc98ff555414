/*
 * Tests the packet log: saving the kept packets in three formats, and opening a log into the kept
 * packets and the packet list. It also covers auto log, the plog round trip with cut or foreign
 * input, and the CSV line. Save and Load run PLFmtOriginal over memory streams. Fields flattens
 * packets into tuples so that xUnit compares them by value. Open and Dialog run file actions that
 * show a progress dialog, with a 10 s timer that closes a dialog still open and fails the test.
 * Kept packets, options, auto log state and the selected view are shared, so each test restores
 * what it changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Application.Controllers;
using Application.PacketLogFormats;
using SDK.Packets;
using Xunit;

namespace Application.Tests
{
    [Collection("App")]
    public class PacketLogTests
    {
        [Fact]
        public void SaveAsWritesTheKeptPacketsInEachFormat()
        {
            var dir = TempDir();
            try
            {
                // Clears first so the saved files hold exactly the sample packets.
                ContPacket.Instance.PacketClear();
                var packets = Sample(Guid.NewGuid());
                ContPacket.Instance.Parse(packets);

                new FileFormats.FFmtPLogOriginal().Save(Path.Combine(dir, "a.plog"));
                new FileFormats.FFmtPLogBinary().Save(Path.Combine(dir, "a.bin"));
                new FileFormats.FFmtPLogCsv().Save(Path.Combine(dir, "a.csv"));

                Assert.Equal(Fields(packets), Fields(Load(File.ReadAllBytes(Path.Combine(dir, "a.plog")))));
                // The binary file holds only the binary packets' data, concatenated in order with
                // the message left out: two bytes from the first packet, then three from the
                // third.
                Assert.Equal(new byte[] { 0x41, 0x42, 0x00, 0xFF, 0x43 }, File.ReadAllBytes(Path.Combine(dir, "a.bin")));
                // The CSV file has one line per packet, each equal to what PLFmtCsv.ToLine gives
                // for it.
                Assert.Equal(packets.Select(PLFmtCsv.ToLine), File.ReadAllLines(Path.Combine(dir, "a.csv")));

                // A file that can't be written closes the dialog, and the error reaches the caller.
                Assert.Throws<UnauthorizedAccessException>(() => Dialog(() => new FileFormats.FFmtPLogCsv().Save(dir)));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void OpenReplacesTheKeptPacketsWithTheFileAndRedraws()
        {
            var dir = TempDir();
            // The selected view is saved because the test switches to the packet view to read its
            // list.
            var old = ContProfile.Instance.AppState.SelectView;
            try
            {
                var path = Path.Combine(dir, "a.plog");
                var saved = Sample(Guid.NewGuid());
                File.WriteAllBytes(path, Save(saved));
                // The kept packets get a different owner than the file's, so Fields can tell
                // whether Open replaced them.
                ContPacket.Instance.Parse(Sample(Guid.NewGuid()));
                // The packet view must be selected for its list control to show the opened
                // packets.
                ContView.Instance.SelectView(ContView.Instance.ViewManager.Drivers.OfType<Views.Packet.Driver>().Single().ID);

                // Loading only reads: another reader that lets no one write the file, as a
                // read-only file does, does not stop it.
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    Open(path);

                Assert.Equal(Fields(saved), Fields(App.Packets()));
                var list = PacketList();
                // Column 6 shows binary data as space-separated hex and a message as its text.
                Assert.Equal(new[] { "41 42", "Hello", "00 FF 43" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[6].Text));

                // A file that can't be opened closes the dialog, and the error reaches the caller.
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
                    Assert.Throws<IOException>(() => Open(path));
            }
            finally
            {
                ContView.Instance.SelectView(old);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AutoLogSavesThePacketsSinceTheLastSaveUntilItIsTurnedOff()
        {
            var dir = TempDir();
            var option = ContProfile.Instance.AppOption;
            // Folder, name, format and the on/off state are saved together and restored in
            // finally.
            var old = Tuple.Create(option.AutoLogSaveDir, option.AutoLogSaveName, option.AutoLogSaveFormat, ContProfile.Instance.AppState.AutoLogState);
            try
            {
                option.AutoLogSaveDir = dir;
                option.AutoLogSaveName = "auto_";
                option.AutoLogSaveFormat = PacketLogFormatType.Csv;
                var before = Message("before");
                // Parsed while auto log is off, so it must not appear in any log file.
                ContPacket.Instance.Parse(new[] { before });

                ContProfile.Instance.AppState.AutoLogState = true;
                // Program.Poll follows each AutoLogState change; the test relies on it for the
                // change to take effect.
                Program.Poll();
                var first = Message("first");
                ContPacket.Instance.Parse(new[] { first });
                ContAutoLog.Instance.Save();
                // The first file holds only the packet parsed after auto log was turned on; the
                // earlier one is left out.
                Assert.Equal(new[] { PLFmtCsv.ToLine(first) }, TakeLog(dir));

                // Turning it off saves what was gathered since, and nothing more is gathered.
                var second = Message("second");
                ContPacket.Instance.Parse(new[] { second });
                ContProfile.Instance.AppState.AutoLogState = false;
                Program.Poll();
                // The turn-off itself wrote the packet gathered since the last save, with no
                // explicit Save call.
                Assert.Equal(new[] { PLFmtCsv.ToLine(second) }, TakeLog(dir));

                ContPacket.Instance.Parse(new[] { Message("after") });
                ContAutoLog.Instance.Save();
                // Once auto log is off, Save writes no file at all.
                Assert.Empty(Directory.GetFiles(dir));
            }
            finally
            {
                option.AutoLogSaveDir = old.Item1;
                option.AutoLogSaveName = old.Item2;
                option.AutoLogSaveFormat = old.Item3;
                ContProfile.Instance.AppState.AutoLogState = old.Item4;
                // Polled again so the restored state takes effect before the next test.
                Program.Poll();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void PlogRoundTripKeepsEveryPacketField()
        {
            var packets = Sample(Guid.NewGuid());
            Assert.Equal(Fields(packets), Fields(Load(Save(packets))));
        }

        [Fact]
        public void OpeningACutOrForeignFileKeepsWhatCameBeforeAndClosesTheDialog()
        {
            var dir = TempDir();
            try
            {
                var packets = Sample(Guid.NewGuid());
                var whole = Save(packets);
                // The length of a one-packet file marks where the second record starts.
                var first = Save(packets.Take(1)).Length;
                var path = Path.Combine(dir, "a.plog");

                // Cut anywhere inside the second record: only the first packet loads.
                for (var cut = first + 1; cut < Save(packets.Take(2)).Length; cut++)
                    Assert.Equal(Fields(packets.Take(1)), Fields(Load(whole.Take(cut).ToArray())));

                // Through File > Open, cut inside the owner of the second record.
                File.WriteAllBytes(path, whole.Take(first + 10).ToArray());
                Open(path);
                Assert.Equal(Fields(packets.Take(1)), Fields(App.Packets()));

                // Neither input is a valid plog; after each Open the list must be empty, which
                // also shows that Open dropped the packets it held before.
                foreach (var foreign in new[] { new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, System.Text.Encoding.UTF8.GetBytes("time,alias\n1,2\n") })
                {
                    File.WriteAllBytes(path, foreign);
                    Open(path);
                    Assert.Empty(App.Packets());
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void CsvLineHoldsEachFieldAndQuotesQuotesAndCommas()
        {
            // A real gate lets the alias column resolve to CsvGate; the message packet's random
            // owner has no gate, so its alias is empty.
            var gate = App.CreateGate("CsvGate", App.TcpClientDriver, new Devices.TcpClient.Property { PortNo = App.FreePort() });
            try
            {
                var time = new DateTime(2020, 1, 2, 3, 4, 5, 678);
                // Every field is quoted except the data length. A comma stays inside its quotes
                // and a quote is doubled. The message's length 8 is the character count of say
                // "hi".
                Assert.Equal("\"2020/01/02 03:04:05.678\",\"CsvGate\",\"Binary\",\"Output\",\"a,b\",\"c\",2,\"41 42\"",
                    PLFmtCsv.ToLine(new BinaryPacket(gate.ID, Direction.Output, time, "a,b", "c", new byte[] { 0x41, 0x42 })));
                Assert.Equal("\"2020/01/02 03:04:05.678\",\"\",\"Message\",\"Input\",\"\",\"\",8,\"say \"\"hi\"\"\"",
                    PLFmtCsv.ToLine(new MessagePacket(Guid.NewGuid(), time, "say \"hi\"")));
            }
            finally
            {
                App.RemoveGate(gate);
            }
        }

        /// <summary>
        /// Binary input and output and a message, with every field set.
        /// </summary>
        static PacketObject[] Sample(Guid owner)
        {
            // Later packets are one tick and one second after the first, so the round trip must
            // keep time to the tick. The accented source and empty destination test text encoding
            // and empty fields.
            var time = DateTime.Now;
            return new PacketObject[]
            {
                new BinaryPacket(owner, Direction.Input, time, "COM1", "host:1", new byte[] { 0x41, 0x42 }),
                new MessagePacket(owner, time.AddTicks(1), "Hello"),
                new BinaryPacket(owner, Direction.Output, time.AddSeconds(1), "src \u00e9", "", new byte[] { 0x00, 0xFF, 0x43 }),
            };
        }

        static object[] Fields(System.Collections.Generic.IEnumerable<PacketObject> packets)
        {
            // Tuples compare by value, but arrays inside them would compare by reference, so the
            // binary data is turned into a Base64 string first.
            return packets.Select(p => (object)Tuple.Create(p.DataType, p.Direction, p.Owner, p.Time, p.SouceInfo, p.DestInfo, p.TextData, Convert.ToBase64String(p.BinData.ToArray()))).ToArray();
        }

        static byte[] Save(System.Collections.Generic.IEnumerable<PacketObject> packets)
        {
            var container = new PacketContainer();
            foreach (var p in packets)
                container.Add(p);
            var stream = new MemoryStream();
            new PLFmtOriginal().SavePackets(stream, container, null);
            return stream.ToArray();
        }

        static PacketObject[] Load(byte[] data)
        {
            var container = new PacketContainer();
            new PLFmtOriginal().LoadPackets(new MemoryStream(data), container, null);
            // ulong.MaxValue asks for every packet the container holds.
            return container.GetRecentPackets(ulong.MaxValue).ToArray();
        }

        /// <summary>
        /// Opens the file as File > Open does.
        /// </summary>
        static void Open(string path)
        {
            Dialog(() => new FileFormats.FFmtPLogOriginal().Open(path));
        }

        /// <summary>
        /// Runs a load or save; a progress dialog still open after 10 s is closed and fails the test.
        /// </summary>
        static void Dialog(Action action)
        {
            // Set only if the timer found a progress dialog still open.
            var hung = false;
            // A WinForms timer ticks only while a message loop runs, which here is while the
            // progress dialog is modal inside the action.
            using (var timer = new Timer { Interval = 10000 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Stopped on its first tick, so the check runs once.
                    timer.Stop();
                    foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<Forms.PacketProgressForm>().ToArray())
                    {
                        hung = true;
                        // Closing the dialog lets the blocked action return, so the test fails
                        // instead of hanging.
                        form.Close();
                    }
                };
                timer.Start();
                try
                {
                    action();
                }
                finally
                {
                    // Runs even when the action throws; if no dialog hung, the action's own
                    // exception goes on to the caller.
                    Assert.False(hung, "the progress dialog did not close");
                }
            }
        }

        static ListView PacketList()
        {
            // Reaches the main form through the private form_main_ field by reflection; if the
            // field is renamed, GetField returns null and this line throws.
            var form = (Form)typeof(ContChrome).GetField("form_main_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ContChrome.Instance);
            var view = form.Controls.Find("LView_Packet", true).Single();
            return (ListView)view;
        }

        static MessagePacket Message(string text)
        {
            // Guid.Empty gives a packet that belongs to no gate.
            return new MessagePacket(Guid.Empty, DateTime.Now, text);
        }

        /// <summary>
        /// The lines of the one log file in the folder, which is then removed.
        /// </summary>
        static string[] TakeLog(string dir)
        {
            // Single requires exactly one file, so each TakeLog expects one new log since the last
            // call.
            var path = Directory.GetFiles(dir).Single();
            // The name is the AutoLogSaveName prefix followed by two digit groups and the .csv
            // extension.
            Assert.Matches(@"auto_\d{8}_\d{6}\.csv$", path);
            var lines = File.ReadAllLines(path);
            // Deleted so the next TakeLog sees only the file written after it.
            File.Delete(path);
            return lines;
        }

        static string TempDir()
        {
            // A GUID folder name keeps tests from sharing a folder.
            var dir = Path.Combine(App.Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
