/*
 * Drives MainWindow end to end against a real CombatLog.txt. The constructor makes a fresh
 * temporary folder and writes it as InstallLocation under the game's machine registry key. Open
 * writes the log there and shows the window. Control reads private controls by field name through
 * reflection, so tests can inspect the overview text, tree and list. Dispose undoes the window,
 * the key and the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RiftCombatLogParser.Tests
{
    // Runs the window under Xvfb with InstallLocation pointing at the test's own folder.
    public class MainWindowTests : IDisposable
    {
        private const string GameKey = @"SOFTWARE\Trion\RIFT Game";
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "rift-" + Guid.NewGuid().ToString("N"));
        private MainWindow m_Window;

        public MainWindowTests()
        {
            Directory.CreateDirectory(m_Folder);
            // Registry.SetValue creates the key when it is missing, so this call is the only
            // registry setup.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + GameKey, "InstallLocation", m_Folder + Path.DirectorySeparatorChar);
        }

        public void Dispose()
        {
            if (m_Window != null) { m_Window.Dispose(); }
            // Passing false means a missing key raises no error.
            Registry.LocalMachine.DeleteSubKeyTree(GameKey, false);
            Directory.Delete(m_Folder, true);
        }

        private string LogPath { get { return Path.Combine(m_Folder, "CombatLog.txt"); } }

        private void Open(string log, Language language = Language.English)
        {
            // A null log leaves the folder empty for SaysWhenThereIsNoLog. The file must exist
            // before the window is built, because tests read the overview right after Show.
            if (log != null) { File.WriteAllText(LogPath, log); }
            m_Window = new MainWindow(language);
            m_Window.Show();
        }

        private T Control<T>(string name)
        {
            // If a control is renamed in MainWindow, GetField returns null and GetValue throws. If
            // its type changes, the cast throws.
            return (T)typeof(MainWindow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Window);
        }

        private string Overview { get { return Control<RichTextBox>("RichTextBox1").Text; } }

        private string[] Select(TreeNode node)
        {
            // The second tab is selected before the node. Each row comes back as its sub-item
            // texts joined by "|", for example "Alice|1300|162|0|0|8".
            Control<TabControl>("tabControl1").SelectedIndex = 1;
            Control<TreeView>("treeView1").SelectedNode = node;
            return Control<ListView>("listView1").Items.Cast<ListViewItem>()
                .Select(item => string.Join("|", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text))).ToArray();
        }

        [Fact]
        public void ShowsEachCombatPersonAndActionInTheOverview()
        {
            // The copy shifted to 11:00 adds a second combat of the same shape. Alice's 162 is
            // 1300 / 8 truncated, with 8 sec from 10:00:01 to 10:00:09. Bob's 175 is 700 / 4, from
            // 10:00:07 to 10:00:11.
            Open(Logs.English + Logs.English.Replace("10:00:", "11:00:"));

            Assert.Contains("Combat: 1 - Duration: 12 sec - Goblin", Overview);
            Assert.Contains("Combat: 2 - Duration: 12 sec - Goblin", Overview);
            Assert.Contains("Alice - 1300 Dmg - 162 DPS - 0 Healing - 0 HPS - 8 sec\n", Overview);
            // Slash counts 3 entries including the miss, yet its 350 average is (300 + 400) / 2
            // over the two hits.
            Assert.Contains("\tSlash:\t\t\t\t\t700\t53\t0\t0\t3\t0\t1\t300\t350\t400\n", Overview);
            Assert.Contains("Bob - 0 Dmg - 0 DPS - 700 Healing - 175 HPS - 4 sec\n", Overview);
        }

        [Fact]
        public void ReadsAGermanLog()
        {
            // Alice's 300 is 600 / 2 over 10:00:01 to 10:00:03. Heilung's 225 is (250 + 200) / 2,
            // where the first heal counts its 50 overheal as 250.
            Open("10:00:00 Combat Begin\n" +
                Logs.Line("10:00:01", 3, "Alice", "Goblin", 300, "Feuerball", "Alices Feuerball trifft Goblin für 300 Feuer-Schaden.") +
                Logs.Line("10:00:03", 3, "Alice", "Goblin", 300, "Feuerball", "Alices Feuerball trifft Goblin für 300 Feuer-Schaden.") +
                Logs.Line("10:00:04", 5, "Bob", "Alice", 200, "Heilung", "Bobs Heilung heilt Alice um 200. (50 überheilen)") +
                Logs.Line("10:00:06", 5, "Bob", "Alice", 200, "Heilung", "Bobs Heilung heilt Alice um 200.") +
                "10:00:07 Combat End\n", Language.German);

            Assert.Contains("Alice - 600 Dmg - 300 DPS", Overview);
            Assert.Contains("\tHeilung:\t\t\t\t0\t0\t400\t100\t2\t0\t0\t200\t225\t250\n", Overview);
        }

        [Fact]
        public void DetailsListTheSelectedNode()
        {
            Open(Logs.English);
            // The tree has one root per log and one node per combat. Under a combat, a Targets
            // node comes before the persons. Under a person, a DamageType node comes before the
            // actions.
            TreeNode log = Control<TreeView>("treeView1").Nodes.Cast<TreeNode>().Single();
            TreeNode combat = log.Nodes[0];
            TreeNode targets = combat.Nodes[0];
            TreeNode alice = combat.Nodes[1];

            Assert.Equal("CombatLog", log.Text);
            Assert.Equal(new[] { "Targets", "Alice", "Bob" }, combat.Nodes.Cast<TreeNode>().Select(node => node.Text));
            Assert.Equal(new[] { "DamageType", "Fireball", "Slash" }, alice.Nodes.Cast<TreeNode>().Select(node => node.Text));
            Assert.Equal("DamageType", alice.Nodes[2].Nodes[0].Text);

            Assert.Equal(new[] { "Combat 1|Goblin|12|10:00:00" }, Select(log));
            Assert.Equal(new[] { "Alice|1300|162|0|0|8", "Bob|0|0|700|175|4" }, Select(combat));
            // From the targets' side, Alice took 40 damage and 700 healing, and her 8 and 140
            // equal 40 and 700 divided by 5.
            Assert.Equal(new[] { "Alice|40|8|700|140|5", "Goblin|1300|162|0|0|8" }, Select(targets));
            Assert.Equal(new[] { "Slash|700|53|0|0|3|0|1|300|350|400", "Fireball|600|46|0|0|1|1|0|600|600|600" }, Select(alice));
            // The 250, 375 and 500 include the 50 on the first heal: 200 + 50, then (250 + 500) /
            // 2.
            Assert.Equal(new[] { "Healing Touch|0|700|50|6|2|1|0|250|375|500" }, Select(combat.Nodes[2].Nodes[1]));
            Assert.Equal(new[] { "Fire|600|46", "Physical|700|53" }, Select(alice.Nodes[0]));
            Assert.Equal(new[] { "Fire|600|46", "Physical|700|53" }, Select(targets.Nodes[1].Nodes[0]));
            Assert.Equal("Dmg (Taken)", Control<ListView>("listView1").Columns[1].Text);
        }

        [Fact]
        public void ParseReadsTheChangedLog()
        {
            Open(Logs.English);
            // The file changes after the window loaded it, so only the Parse click can bring in
            // Troll.
            File.WriteAllText(LogPath, Logs.English.Replace("Goblin", "Troll"));

            Control<Button>("buttonParse").PerformClick();

            Assert.Contains("Combat: 1 - Duration: 12 sec - Troll", Overview);
            Assert.DoesNotContain("Goblin", Overview);

            // 3000000000 exceeds int.MaxValue (2147483647), so this parse fails. The error label
            // shows and the overview keeps the Troll result.
            File.WriteAllText(LogPath, Logs.English.Replace("300", "3000000000"));
            Control<Button>("buttonParse").PerformClick();

            Assert.True(Control<Label>("ParseError").Visible);
            Assert.Contains("Troll", Overview);
        }

        [Fact]
        public void ClearDeletesTheLogAndEmptiesTheViews()
        {
            Open(Logs.English);
            Select(Control<TreeView>("treeView1").Nodes[0]);

            Control<Button>("buttonClear").PerformClick();

            Assert.False(File.Exists(LogPath));
            Assert.Equal("CombatLog.txt deleted.\n", Overview);
            Assert.Empty(Control<TreeView>("treeView1").Nodes);
            Assert.Empty(Control<ListView>("listView1").Items);
        }

        [Fact]
        public void CopyMovesTheLogToTheNextFreeNumber()
        {
            Open(Logs.English);

            // The first copy takes CombatLog1.txt. The second finds that name taken and uses
            // CombatLog2.txt, and the overview shows only that last message.
            Control<Button>("buttonCopy").PerformClick();
            File.WriteAllText(LogPath, "second");
            Control<Button>("buttonCopy").PerformClick();

            Assert.False(File.Exists(LogPath));
            Assert.Equal(Logs.English, File.ReadAllText(Path.Combine(m_Folder, "CombatLog1.txt")));
            Assert.Equal("second", File.ReadAllText(Path.Combine(m_Folder, "CombatLog2.txt")));
            Assert.Equal("CombatLog.txt moved to CombatLog2.txt.\n", Overview);
            Assert.Empty(Control<TreeView>("treeView1").Nodes);
        }

        [Fact]
        public void SaysWhenThereIsNoLog()
        {
            Open(null);

            // This is an exact match: unlike the delete and move messages, this one ends without a
            // newline.
            Assert.Equal("CombatLog.txt does not exist!", Overview);
        }
    }
}
