/*
 * Drives the Sequential and Packet views through the live main window. Each test selects a view
 * via ContView and finds the shown control with Shown. It reaches the control's private fields
 * through Private, feeds packets through ContPacket.Parse, and checks what the controls show.
 * Other tests cover draw filters and the filter expression grammar, screen and buffer clears, and
 * auto scroll. PacketContainer's byte budget and the Packet view's delimiter parser are tested on
 * their own. Tests save the selected view and any view property they edit, and restore them in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Application.Controllers;
using Application.Interface;
using SDK.Packets;
using Xunit;

namespace Application.Tests
{
    [Collection("App")]
    public class ViewTests
    {
        [Fact]
        public void SequentialViewShowsReceivedDataInHexOrTextBrokenAtTheLineFeedCode()
        {
            var driver = Driver<Views.Sequential.Driver>();
            var prop = (Views.Sequential.Property)driver.ViewProperty;
            var old = Tuple.Create(ContProfile.Instance.AppState.SelectView, prop.DataViewMode, prop.LineFeedPattern);
            try
            {
                ContView.Instance.SelectView(driver.ID);
                var view = Shown();
                var box = Private<RichTextBox>(view, "TBox_Packet");
                // The line feed code is hex text; "3B" is the byte 0x3B.
                Private<ToolStripTextBox>(view, "TBox_LFCode").Text = "3B";
                var mode = Private<ToolStripComboBox>(view, "CBox_ViewMode");

                // In mode 0 each input byte shows as two hex digits and a space, with a line break
                // after the code byte: 41 3B then a break, then 42. The output packet 0x43 does
                // not show.
                mode.SelectedIndex = 0;
                var before = box.Text;
                ContPacket.Instance.Parse(new PacketObject[]
                {
                    Input(Guid.Empty, 0x41, 0x3B, 0x42),
                    new BinaryPacket(Guid.Empty, Direction.Output, DateTime.Now, "", "", new byte[] { 0x43 }),
                });
                Assert.Equal(before + "41 3B \n42 ", box.Text);

                // In mode 1 the same kind of data shows as characters: 0x61 ';' then a break, then
                // 0x62 gives "a;" and "b".
                mode.SelectedIndex = 1;
                ContPacket.Instance.Parse(new PacketObject[] { Input(Guid.Empty, 0x61, 0x3B, 0x62) });
                Assert.Equal(before + "41 3B \n42 a;\nb", box.Text);

                // A code with no hex digit encodes to no bytes: the data then runs on unbroken.
                Private<ToolStripTextBox>(view, "TBox_LFCode").Text = "x";
                ContPacket.Instance.Parse(new PacketObject[] { Input(Guid.Empty, 0x63, 0x3B, 0x64) });
                Assert.Equal(before + "41 3B \n42 a;\nbc;d", box.Text);
                Private<ToolStripTextBox>(view, "TBox_LFCode").Text = "3B";
                // Changing the controls wrote into the view's property: the mode is now Ascii and
                // the pattern "3B".
                Assert.Equal(Views.Sequential.DataViewMode.Ascii, prop.DataViewMode);
                Assert.Equal("3B", prop.LineFeedPattern);
            }
            finally
            {
                prop.DataViewMode = old.Item2;
                prop.LineFeedPattern = old.Item3;
                ContView.Instance.SelectView(old.Item1);
            }
        }

        [Fact]
        public void PacketViewShowsOneRowPerPacketSplitAtTheDelimiter()
        {
            var driver = Driver<Views.Packet.Driver>();
            var prop = (Views.Packet.Property)driver.ViewProperty;
            var old = Tuple.Create(ContProfile.Instance.AppState.SelectView, prop.DelimitterPattern);
            var gate = App.CreateGate("PktViewGate", App.TcpClientDriver, new Devices.TcpClient.Property { PortNo = App.FreePort() });
            try
            {
                ContView.Instance.SelectView(driver.ID);
                var view = Shown();
                var list = Private<ListView>(view, "LView_Packet");
                // The delimiter is CR LF given as hex text.
                Private<ToolStripTextBox>(view, "TBox_DMCode").Text = "0D 0A";
                // Row numbers continue from the rows already in the list.
                var n = list.Items.Count;

                var time = new DateTime(2020, 1, 2, 3, 4, 5, 678);
                ContPacket.Instance.Parse(new PacketObject[]
                {
                    new BinaryPacket(gate.ID, Direction.Input, time, "src", "dst", new byte[] { 0x41, 0x42, 0x0D, 0x0A, 0x43, 0x0D, 0x0A }),
                });

                // One packet of 7 bytes splits into rows of 4 and 3 bytes, each keeping the
                // delimiter. The columns are running number, gate alias, time to the millisecond,
                // source, destination, length, hex, and text with 0D and 0A shown as dots.
                Assert.Equal(n + 2, list.Items.Count);
                Assert.Equal(new[] { (n + 1).ToString(), "PktViewGate", "2020/01/02 03:04:05.678", "src", "dst", "4", "41 42 0D 0A", "AB.." }, Row(list.Items[n]));
                Assert.Equal(new[] { (n + 2).ToString(), "PktViewGate", "2020/01/02 03:04:05.678", "src", "dst", "3", "43 0D 0A", "C.." }, Row(list.Items[n + 1]));
                Assert.Equal("0D 0A", prop.DelimitterPattern);

                // A code with no hex digit encodes to no bytes: each packet is then one row, whole.
                Private<ToolStripTextBox>(view, "TBox_DMCode").Text = " ";
                ContPacket.Instance.Parse(new PacketObject[] { new BinaryPacket(gate.ID, Direction.Input, time, "src", "dst", new byte[] { 0x44, 0x0D, 0x0A, 0x45 }) });
                Assert.Equal(n + 3, list.Items.Count);
                // The seventh column holds the hex of the whole, unsplit packet.
                Assert.Equal("44 0D 0A 45", Row(list.Items[n + 2])[6]);
            }
            finally
            {
                prop.DelimitterPattern = old.Item2;
                ContView.Instance.SelectView(old.Item1);
                App.RemoveGate(gate);
            }
        }

        [Fact]
        public void ViewTypeSwitchIsKeptAndEachViewSavesItsSettings()
        {
            var old = ContProfile.Instance.AppState.SelectView;
            var seq = Driver<Views.Sequential.Driver>();
            var prop = (Views.Sequential.Property)seq.ViewProperty;
            var lf = prop.LineFeedPattern;
            try
            {
                // Selecting a view shows its control and records its ID in AppState.SelectView.
                ContView.Instance.SelectView(Driver<Views.Packet.Driver>().ID);
                Assert.IsType<Views.Packet.Control>(Shown());
                Assert.Equal(Driver<Views.Packet.Driver>().ID, ContProfile.Instance.AppState.SelectView);

                ContView.Instance.SelectView(seq.ID);
                Assert.IsType<Views.Sequential.Control>(Shown());
                Assert.Equal(seq.ID, ContProfile.Instance.AppState.SelectView);

                // Settings are saved on stop, in a file the next start reads back by the view's property type.
                prop.LineFeedPattern = "0D 0A";
                // OnStopReady writes each view's property under view/<id>.xml. Loading it back
                // with the driver's PropertyType gives the edited pattern.
                ContView.Instance.OnStopReady();
                var path = ContBoot.Instance.ProfileDataPath("view/" + seq.ID + ".xml");
                var loaded = SDK.General.Serializer.Load(path, seq.PropertyType) as Views.Sequential.Property;
                Assert.NotNull(loaded);
                Assert.Equal("0D 0A", loaded.LineFeedPattern);
            }
            finally
            {
                prop.LineFeedPattern = lf;
                // Stopping again after the restore overwrites the file with the old pattern.
                ContView.Instance.OnStopReady();
                ContView.Instance.SelectView(old);
            }
        }

        [Fact]
        public void DrawFilterRedrawsTheViewFromKeptPackets()
        {
            var driver = Driver<Views.Packet.Driver>();
            var old = ContProfile.Instance.AppState.SelectView;
            var gate = App.CreateGate("FilterGate", App.TcpClientDriver, new Devices.TcpClient.Property { PortNo = App.FreePort() });
            var exp = "Length > 3 and Alias == FilterGate";
            try
            {
                Assert.NotNull(ContPacket.Instance.CreateFilter(exp));
                // An expression cut off after its operator gives no filter (null).
                Assert.Null(ContPacket.Instance.CreateFilter("Length > 3 and Alias =="));

                // pass meets both conditions. shortOne fails Length > 3. other has an owner no
                // gate has, so its alias does not match.
                var pass = Output(gate.ID, 1, 2, 3, 4);
                var shortOne = Output(gate.ID, 1, 2);
                var other = Output(Guid.NewGuid(), 1, 2, 3, 4, 5);
                ContPacket.Instance.Parse(new[] { pass, shortOne, other });
                // The packets are parsed before the view is selected, so the selection draws them
                // from the kept packets.
                ContView.Instance.SelectView(driver.ID);
                var list = Private<ListView>(Shown(), "LView_Packet");

                // Setting the filter redraws from the kept packets, and the expression becomes the
                // newest recent filter.
                ContView.Instance.SetDrawFilter(exp);
                Assert.Equal(new[] { pass }, Tags(list));
                Assert.Equal(exp, ContView.Instance.GetRecentFilters(1).Single());

                // Packets arriving later go through the filter too.
                var later = Output(gate.ID, 5, 6, 7, 8);
                // The 1-byte packet fails Length > 3, so only later is added.
                ContPacket.Instance.Parse(new[] { Output(gate.ID, 9), later });
                Assert.Equal(new[] { pass, later }, Tags(list));

                // An empty expression clears the filter, and the redraw shows the packets it had
                // hidden.
                ContView.Instance.SetDrawFilter("");
                Assert.Contains(shortOne, Tags(list));
                Assert.Contains(other, Tags(list));
            }
            finally
            {
                ContView.Instance.SetDrawFilter("");
                ContView.Instance.SelectView(old);
                App.RemoveGate(gate);
            }
        }

        [Fact]
        public void ScreenClearEmptiesTheViewAndBufferClearTheKeptPacketsToo()
        {
            var old = ContProfile.Instance.AppState.SelectView;
            var driver = Driver<Views.Packet.Driver>();
            try
            {
                var packet = Output(Guid.Empty, 1, 2, 3);
                ContPacket.Instance.Parse(new[] { packet });
                ContView.Instance.SelectView(driver.ID);
                var list = Private<ListView>(Shown(), "LView_Packet");
                Assert.Contains(packet, Tags(list));

                // ScreenClear empties only the list; the packet stays kept, so ScreenReload can
                // draw it again.
                ContAction.Instance.Exec(ActionType.ScreenClear);
                Assert.Empty(Tags(list));
                Assert.Contains(packet, App.Packets());

                ContView.Instance.ScreenReload();
                Assert.Contains(packet, Tags(list));
                // PacketClear empties the kept packets too, so a reload afterwards has nothing to
                // draw.
                ContAction.Instance.Exec(ActionType.PacketClear);
                Assert.Empty(Tags(list));
                Assert.Empty(App.Packets());
                ContView.Instance.ScreenReload();
                Assert.Empty(Tags(list));
            }
            finally
            {
                ContView.Instance.SelectView(old);
            }
        }

        [Fact]
        public void AutoScrollMenuTogglesWhetherTheViewFollowsNewData()
        {
            var old = Tuple.Create(ContProfile.Instance.AppState.AutoScrollState, ContProfile.Instance.AppState.SelectView);
            try
            {
                ContView.Instance.SelectView(Driver<Views.Sequential.Driver>().ID);
                var box = Private<RichTextBox>(Shown(), "TBox_Packet");
                // The menu action is toggled twice, so the loop ends at the state it started from.
                foreach (var on in new[] { !old.Item1, old.Item1 })
                {
                    ContAction.Instance.Exec(ActionType.Toggle_AutoScrollState);
                    Assert.Equal(on, ContProfile.Instance.AppState.AutoScrollState);

                    // Following new data keeps the caret at the end; otherwise it stays where the user left it.
                    box.Select(0, 0);
                    ContPacket.Instance.Parse(new[] { Input(Guid.Empty, 0x41) });
                    Assert.Equal(on ? box.TextLength : 0, box.SelectionStart);
                }
            }
            finally
            {
                ContProfile.Instance.AppState.AutoScrollState = old.Item1;
                ContView.Instance.SelectView(old.Item2);
            }
        }

        [Fact]
        public void FilterParserAcceptsEachModuleAndRejectsBadExpressions()
        {
            var gate = App.CreateGate("ParserGate", App.TcpClientDriver, new Devices.TcpClient.Property { PortNo = App.FreePort() });
            try
            {
                var time = new DateTime(2020, 1, 2, 3, 4, 5, 678);
                // a is 1234 ticks past the whole millisecond, so its text still reads .678. b is
                // one millisecond later and has an owner no gate has.
                var a = new BinaryPacket(gate.ID, Direction.Input, time.AddTicks(1234), "", "", new byte[] { 1, 2 });
                var b = new BinaryPacket(Guid.NewGuid(), Direction.Input, time.AddMilliseconds(1), "", "", new byte[] { 1, 2, 3 });

                Func<string, PacketObject[]> pass = exp => new[] { a, b }.Where(ContPacket.Instance.CreateFilter(exp).Filtering).ToArray();
                // Time compares at the millisecond shown in the text, so == matches only a and >
                // matches only b.
                Assert.Equal(new[] { a }, pass("Time == \"2020/01/02 03:04:05.678\""));
                Assert.Equal(new[] { b }, pass("Time > '2020/01/02 03:04:05.678'"));
                Assert.Equal(new[] { b }, pass("Length >= 3"));
                Assert.Equal(new[] { a }, pass("Alias == ParserGate"));
                Assert.Equal(new PacketObject[0], pass("Alias != ParserGate"));
                Assert.Equal(new[] { a, b }, pass("Length == 2 or Length == 3"));
                // Conditions combine left to right. For a, (true or false) and false is false. For
                // b, (false or true) and true is true.
                Assert.Equal(new[] { b }, pass("Length == 2 or Length == 3 and Length != 2"));

                // Rejected cases include a missing operand or operator, a non-number for Length,
                // ordering on Alias, a date with dashes, a time without milliseconds, an unknown
                // field, a dangling or leading "and", and two fields in a row.
                foreach (var bad in new[]
                {
                    "Length >", "Length 3", "Length > x", "Alias > ParserGate", "Alias ==",
                    "Time == '2020-01-02 03:04:05.678'", "Time == '2020/01/02 03:04:05'",
                    "Size > 3", "Length > 3 and", "and Length > 3", "Length Alias == x", "> 3",
                })
                    Assert.True(ContPacket.Instance.CreateFilter(bad) == null, bad);
            }
            finally
            {
                App.RemoveGate(gate);
            }
        }

        [Fact]
        public void RecentPacketsStopAtTheByteBudgetOldestFirstAcrossBothCaches()
        {
            var packets = new PacketContainer();
            // 10002 packets of 2 bytes each.
            var all = Enumerable.Range(0, 10002).Select(i => Output(Guid.Empty, 1, 2)).ToArray();
            foreach (var p in all)
                packets.Add(p);

            // 2-byte packets: the first cache holds the newest 10000, the two oldest went on to the second.
            Assert.Equal(all.Skip(10000), packets.GetRecentPackets(3));
            Assert.Equal(all.Skip(9998), packets.GetRecentPackets(8));
            Assert.Equal(all.Skip(1), packets.GetRecentPackets(20002));
            Assert.Equal(all, packets.GetRecentPackets(ulong.MaxValue));
            Assert.Empty(packets.GetRecentPackets(0));

            // Enumerating goes on over what was kept when it began, while packets are added.
            var count = 0;
            foreach (var p in packets)
            {
                // Adding during the loop neither throws nor lengthens it: the count stays at the
                // 10002 kept when the loop began.
                packets.Add(p);
                count++;
            }
            Assert.Equal(all.Length, count);

            // Equal attributes are one key.
            Assert.Single(new HashSet<PacketAttribute> { all[0].Attribute, all[1].Attribute });
        }

        [Fact]
        public void ViewManagerIsDisposedOnceItsDriversAreSwept()
        {
            var viewm = new VDK.ViewManager();
            new Views.Sequential.Driver(viewm);
            // The manager is only disposed after Dispose is called, not when a driver is created
            // with it.
            Assert.False(viewm.IsDispose);
            viewm.Dispose();
            Assert.True(viewm.IsDispose);
        }

        [Fact]
        public void PacketViewParserKeepsBytesUntilTheDelimiterEvenSplitAcrossPackets()
        {
            var parser = new Views.Packet.PacketParser(new byte[] { 0x0D, 0x0A });
            // 41 0D has no full delimiter yet, so nothing comes out and the bytes are held.
            Assert.Empty(parser.Parse(Input(Guid.Empty, 0x41, 0x0D)));

            var second = new BinaryPacket(Guid.NewGuid(), Direction.Input, DateTime.Now, "s", "d", new byte[] { 0x0A, 0x42, 0x0D, 0x0D, 0x0A, 0x43 });
            // The held 41 0D and the leading 0A complete the first packet; 42 0D 0D 0A is the
            // second; 43 is held.
            var got = parser.Parse(second).ToArray();
            Assert.Equal(new[] { new byte[] { 0x41, 0x0D, 0x0A }, new byte[] { 0x42, 0x0D, 0x0D, 0x0A } }, got.Select(p => p.BinData.ToArray()));
            // Each packet cut from the data carries the owner, time, source and destination of the
            // packet that completed it.
            Assert.All(got, p => Assert.Equal(Tuple.Create(second.Owner, second.Time, "s", "d"), Tuple.Create(p.Owner, p.Time, p.SouceInfo, p.DestInfo)));

            // The held 43 is completed by the next CR LF.
            Assert.Equal(new byte[] { 0x43, 0x0D, 0x0A }, parser.Parse(Input(Guid.Empty, 0x0D, 0x0A)).Single().BinData);

            var whole = Input(Guid.Empty, 1, 2);
            // With a null delimiter the same packet object passes through whole.
            Assert.Same(whole, new Views.Packet.PacketParser(null).Parse(whole).Single());
        }

        static BinaryPacket Input(Guid owner, params byte[] data)
        {
            return new BinaryPacket(owner, Direction.Input, DateTime.Now, "", "", data);
        }

        static BinaryPacket Output(Guid owner, params byte[] data)
        {
            return new BinaryPacket(owner, Direction.Output, DateTime.Now, "", "", data);
        }

        static T Driver<T>()
        {
            // Single throws unless the view manager has exactly one driver of the type.
            return ContView.Instance.ViewManager.Drivers.OfType<T>().Single();
        }

        /// <summary>
        /// The view the main window shows in its CommView.
        /// </summary>
        static VDK.ViewControl Shown()
        {
            // The main form is read from a private field of ContChrome, and its CommView's
            // Panel_View holds exactly one control.
            var form = Private<Form>(ContChrome.Instance, "form_main_");
            var panel = form.Controls.Find("CommView_Main", true).Single().Controls.Find("Panel_View", true).Single();
            return (VDK.ViewControl)panel.Controls.Cast<Control>().Single();
        }

        static T Private<T>(object obj, string name)
        {
            // Only non-public instance fields declared on the object's own runtime type are found.
            return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        static string[] Row(ListViewItem item)
        {
            return item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
        }

        static PacketObject[] Tags(ListView list)
        {
            // Each row's Tag holds the packet it was drawn from.
            return list.Items.Cast<ListViewItem>().Select(i => (PacketObject)i.Tag).ToArray();
        }
    }
}
