/*
 * Main form that locates the game's CombatLog.txt, parses it, and shows the Analysis results in
 * the Overview text box and in the Details tree and table. The constructor resolves the file path
 * once and parses immediately, and the Parse button repeats the parse. Clear deletes the file and
 * Copy moves it to a numbered name, and both wipe the views. Selecting a tree node asks the
 * current Analysis to fill the table for that node.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace RiftCombatLogParser
{
    public partial class MainWindow : Form
    {
        //private members
        private Language m_Language;
        /// <summary>
        /// Both are replaced together on each successful Parse. A failed parse keeps the previous
        /// ones and their display.
        /// </summary>
        private Parser parser;
        private Analysis analysis;
        /// <summary>
        /// m_strPath is the install folder and m_strFilePath is the log file inside it. Both are
        /// set once, in the constructor.
        /// </summary>
        private string m_strPath = "";
        private string m_strFilePath = "";

        //contructor
        public MainWindow(Language language)
        {
            //Initialize Window
            InitializeComponent();
            ParseError.Visible = false;

            //Initialize Language
            m_Language = language;

            //get path for combatlog.txt
            m_strPath = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Trion\RIFT Game", "InstallLocation", null);
            // Falls back from the registry key to its Wow6432Node view, and then to a folder under
            // Program Files. The file name is appended without a separator, so the folder value is
            // used as if it ends with one, as the fallback path does.
            if (m_strPath == null)
            {
                m_strPath = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Trion\RIFT Game", "InstallLocation", null);
                if (m_strPath == null)
                {
                    m_strPath = ProgramFilesx86() + @"\RIFT Game\";
                }
            }
            m_strFilePath = m_strPath + "CombatLog.txt";

            //Initialize log parser
            this.Parse();
        }

        //get path for combatlog.txt
        private String ProgramFilesx86()
        {
            // A 64-bit process (pointer size 8) and a 32-bit process on 64-bit Windows, which sees
            // PROCESSOR_ARCHITEW6432, both use the x86 Program Files folder.
            if (8 == IntPtr.Size || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }

            return Environment.GetEnvironmentVariable("ProgramFiles");
        }

        /**********************************************************************
        /* Access Properties
        /**********************************************************************/

        //Language
        public Language Language { get { return m_Language; } set { m_Language = value; } }

        /**********************************************************************
        /* Private functions
        /**********************************************************************/

        //parse the combatlog.txt
        private void Parse()
        {
            if (File.Exists(m_strFilePath))
            {
                try
                {
                    // parser.Entries is read only after this block closes the stream, so the
                    // Parser must collect its entries while it is being constructed.
                    using (StreamReader stream = File.OpenText(m_strFilePath))
                    {
                        parser = new Parser(stream, m_Language);
                    }
                }
                catch (Exception exception)
                {
                    //e.q. file locked by the game or a value out of range
                    exception.ToString();
                    // Any exception shows the error label and returns before analysis, so the
                    // views keep the last successful result.
                    ParseError.Visible = true;
                    return;
                }

                //parse succeeded now
                ParseError.Visible = false;

                //analyse
                analysis = new Analysis(parser.Entries);

                //output as string
                RichTextBox1.Clear();
                // analysis.Output() builds the whole report as one string, which replaces the
                // previous text.
                RichTextBox1.AppendText(analysis.Output());

                //output listview
                listView1.Clear();
                // The table is cleared because its contents belonged to a node of the old tree.
                // Output(TreeView) clears and rebuilds the tree itself.
                analysis.Output(treeView1);
            }
            else
            {
                // A missing file changes only the text box. The tree, the table and the analysis
                // from an earlier parse stay as they were.
                RichTextBox1.Clear();
                RichTextBox1.AppendText("CombatLog.txt does not exist!");
            }
        }

        private void buttonParse_Click(object sender, EventArgs e)
        {
            this.Parse();
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            if (File.Exists(m_strFilePath))
            {
                try
                {
                    // After the delete the views are cleared, but the analysis field still holds
                    // the old results.
                    File.Delete(m_strFilePath);
                    RichTextBox1.Clear();
                    RichTextBox1.AppendText("CombatLog.txt deleted.\n");
                    treeView1.Nodes.Clear();
                    listView1.Clear();
                }
                catch (Exception exception)
                {
                    //e.q. disk write protected or admin required
                    exception.ToString();
                    // Every exception gets this same permission message, whatever its cause.
                    RichTextBox1.Clear();
                    RichTextBox1.AppendText("CombatLog.txt can not be deleted: Administrator permission required!\n");
                }
            }
        }

        private void buttonCopy_Click(object sender, EventArgs e)
        {
            if (File.Exists(m_strFilePath))
            {
                try
                {
                    string newFilePath = "";
                    int nr = 0;
                    // Finds the first unused number, starting from 1: with CombatLog1.txt and
                    // CombatLog2.txt present, the log goes to CombatLog3.txt.
                    do
                    {
                        nr++;
                        newFilePath = m_strPath + "CombatLog" + nr + ".txt";
                    } while (File.Exists(newFilePath));

                    // File.Move relocates the file, so CombatLog.txt no longer exists afterwards,
                    // and a parse reports it missing until the file exists again.
                    File.Move(m_strFilePath, newFilePath);
                    RichTextBox1.Clear();
                    RichTextBox1.AppendText("CombatLog.txt moved to CombatLog" + nr + ".txt.\n");
                    treeView1.Nodes.Clear();
                    listView1.Clear();
                }
                catch (Exception exception)
                {
                    //e.q. disk write protected or admin required
                    exception.ToString();
                    RichTextBox1.Clear();
                    RichTextBox1.AppendText("CombatLog.txt can not be copied: Administrator permission required!\n");
                }
            }
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Nodes whose Tag is null are skipped, because the dispatcher reads the type of the
            // Tag.
            if (e.Node.Tag != null) { analysis.Output(listView1, e.Node); }
        }
    }
}
