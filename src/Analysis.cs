/*
 * Turns a flat list of parsed log entries into a CombatLog of finished combats and renders it
 * three ways: as one tab-aligned text report, as a TreeView hierarchy, and as ListView tables for
 * the selected tree node. The constructor does all the grouping, so every output method only reads
 * m_CombatLog. The tree and the tables are coupled. Output(TreeView) stores a model object in each
 * node's Tag. Output(ListView, TreeNode) later dispatches on that Tag's type and uses node texts
 * such as "Targets" to tell apart nodes that share a Tag.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace RiftCombatLogParser
{
    public class Analysis
    {
        /// <summary>
        /// Holds the combats collected by the constructor. The public CombatLog property can
        /// replace it, and all Output methods read whatever it holds at the time of the call.
        /// </summary>
        private CombatLog m_CombatLog = new CombatLog();

        /**********************************************************************
        /* Constructor
        /**********************************************************************/
        public Analysis(List<Entry> listEntries)
        {
            // The combat currently being filled stays null until the first BeginCombat entry.
            // Entries before that are ignored because InCombat is still false.
            Combat combat = null;
            //at the first moment we are not in combat
            bool InCombat = false;

            // Entries are walked in order as a small state machine: a begin entry opens a combat,
            // entries seen while in combat are appended, and an end entry closes it. A second
            // begin entry while a combat is open replaces that combat without storing it, and a
            // combat still open when the list ends is dropped. An entry flagged as both begin and
            // end takes only the begin branch.
            foreach (Entry entry in listEntries)
            {
                //first start a new combat
                if (entry.BeginCombat)
                {
                    //so we are in combat now
                    InCombat = true;
                    //create new combat and add current entry
                    combat = new Combat(entry);
                }
                else if ((entry.EndCombat == true) && (InCombat != false))
                {
                    //so we are out of combat again
                    InCombat = false;
                    //add last entry to current combat
                    combat.AddEntry(entry);
                    //remove actions with 0 damage and healing
                    combat.RemoveLowRatings();

                    // Only combats whose MainTarget is not empty are stored, so a combat left
                    // without a main target is discarded. The check runs after RemoveLowRatings,
                    // so the pruned data decides.
                    if (combat.MainTarget() != "")
                    {
                        //combat is finished now so add it to the combat log
                        m_CombatLog.Combats.Add(combat);
                    }
                }
                else if (InCombat)
                {
                    //we are in combat so collect entries and add it to the current combat
                    combat.AddEntry(entry);
                }
            }
        }

        /**********************************************************************
        /* Access Properties
        /**********************************************************************/
        public CombatLog CombatLog { get { return m_CombatLog; } set { m_CombatLog = value; } }

        /**********************************************************************
        /* Output in one string
        /**********************************************************************/

        public string Output()
        {
            // Combats are numbered from 1 in list order. The tree and the combat-log table count
            // the same way, so the numbers match across the views.
            int CombatNr = 0;
            string output = "";
            bool bFirstTimeHeading = false;

            foreach (Combat combat in m_CombatLog.Combats)
            {
                CombatNr++;
                output += "------------------------- Combat: " + CombatNr + " - Duration: " + combat.GetDuration() + " sec - " + combat.MainTarget() + " -------------------------\n\n";

                foreach (Entity entity in combat.Persons())
                {
                    output += entity.Name + " - " + entity.TotalDamage() + " Dmg - " + entity.DPS() + " DPS - " + entity.TotalHealing() + " Healing - " + entity.HPS() + " HPS - " + entity.GetDuration() + " sec\n";

                    // This flag is reset for each entity, so the column heading is printed once
                    // per entity, just before its first action. An entity with no actions gets no
                    // heading.
                    bFirstTimeHeading = true;
                    foreach (Action action in entity.Actions(Action.Sort.ByDamage))
                    {
                        //damage percent
                        int dmgPercent = 0;
                        // The percentage uses integer arithmetic and truncates: an action with 333
                        // of 1000 total damage gives 100*333/1000 = 33, so the rows need not add
                        // up to 100. A zero total leaves 0 and avoids dividing by zero.
                        if (entity.TotalDamage() != 0)
                        {
                            dmgPercent = 100 * action.Damage / entity.TotalDamage();
                        }

                        //healing percent
                        int healPercent = 0;
                        // Healing share uses the same truncation and the same zero guard.
                        if (entity.TotalHealing() != 0)
                        {
                            healPercent = 100 * action.Healing / entity.TotalHealing();
                        }

                        //add heading before the first action
                        if (bFirstTimeHeading == true)
                        {
                            bFirstTimeHeading = false;
                            output += "\t\t\t\t\t\tDmg\tDmg%\tHeal\tHeal%\t#\tCrit\tMiss\tMin\tAvg\tMax\n";
                        }

                        //add more tabulators if target has short name
                        string append = "";
                        // Pads action names with extra tabs so the number columns line up. After
                        // ":\t", names shorter than 6, 13, 20 or 27 characters get 4, 3, 2 or 1
                        // further tabs, and longer names get none. For example, "Fireball" (8
                        // characters) gets three extra tabs.
                        if (action.Name.Length < 6) { append = "\t\t\t\t"; }
                        else if (action.Name.Length < 13) { append = "\t\t\t"; }
                        else if (action.Name.Length < 20) { append = "\t\t"; }
                        else if (action.Name.Length < 27) { append = "\t"; }

                        output += "\t" + action.Name + ":\t" + append + action.Damage + "\t" + dmgPercent + "\t" + action.Healing + "\t" + healPercent + "\t" + action.Counter() + "\t" + action.Critical() + "\t" + action.Avoided + "\t" + action.Minimum() + "\t" + action.Average() + "\t" + action.Maximum() + "\n";
                    }
                    // A blank line separates each entity's block from the next one.
                    output += "\n";
                }
            }
            output += "\n";
            return output;
        }

        /**********************************************************************
        /* Output TreeView
        /**********************************************************************/
        public void Output(TreeView treeView)
        {
            // Rebuilds the whole tree on each call, so earlier nodes and their Tags are dropped.
            treeView.Nodes.Clear();
            TreeNode nodeLog = new TreeNode("CombatLog");
            // Every node gets a model object in its Tag, and the ListView dispatcher reads it when
            // the node is selected.
            nodeLog.Tag = m_CombatLog;
            treeView.Nodes.Add(nodeLog);
            nodeLog.Expand();


            int CombatNr = 0;
            foreach (Combat combat in m_CombatLog.Combats)
            {
                CombatNr++;
                string strCombat = "Combat " + CombatNr + " - " + combat.MainTarget();
                TreeNode nodeCombat = new TreeNode(strCombat);
                nodeCombat.Tag = combat;
                nodeLog.Nodes.Add(nodeCombat);

                // The Targets node carries the same Combat as its parent combat node. The ListView
                // code tells the two apart only by the text "Targets", which the "Combat N - ..."
                // titles can never equal.
                TreeNode nodeTargets = new TreeNode("Targets");
                nodeTargets.Tag = combat;
                nodeCombat.Nodes.Add(nodeTargets);

                foreach (Entity entity in combat.Persons())
                {
                    TreeNode nodeEntity = new TreeNode(entity.Name);
                    nodeEntity.Tag = entity;
                    // Persons are added directly under the combat node, as siblings of Targets,
                    // while targets go under the Targets node. The DamageType table relies on this
                    // depth to choose its headings.
                    nodeCombat.Nodes.Add(nodeEntity);

                    TreeNode nodeDmgType = new TreeNode("DamageType");
                    // Each entity always gets a DamageType child, even if that entity has no
                    // damage types recorded.
                    nodeDmgType.Tag = entity.DamageType;
                    nodeEntity.Nodes.Add(nodeDmgType);

                    foreach (Action action in entity.Actions(Action.Sort.ByName))
                    {
                        TreeNode nodeActions = new TreeNode(action.Name);
                        nodeActions.Tag = action;
                        nodeEntity.Nodes.Add(nodeActions);

                        // Action-level DamageType nodes are added only when the action has
                        // recorded damage types. Their grandparent is the entity node, not
                        // Targets.
                        if (action.DamageType.DamageTypes.Count != 0)
                        {
                            TreeNode nodeDmgTypeAction = new TreeNode("DamageType");
                            nodeDmgTypeAction.Tag = action.DamageType;
                            nodeActions.Nodes.Add(nodeDmgTypeAction);
                        }
                    }
                }
                // Uses the same node layout as for persons, but under the Targets node, so a
                // DamageType node here has Targets as its grandparent.
                foreach (Entity entity in combat.Targets())
                {
                    TreeNode nodeEntity = new TreeNode(entity.Name);
                    nodeEntity.Tag = entity;
                    nodeTargets.Nodes.Add(nodeEntity);

                    TreeNode nodeDmgType = new TreeNode("DamageType");
                    nodeDmgType.Tag = entity.DamageType;
                    nodeEntity.Nodes.Add(nodeDmgType);

                    foreach (Action action in entity.Actions(Action.Sort.ByName))
                    {
                        TreeNode nodeActions = new TreeNode(action.Name);
                        nodeActions.Tag = action;
                        nodeEntity.Nodes.Add(nodeActions);

                        if (action.DamageType.DamageTypes.Count != 0)
                        {
                            TreeNode nodeDmgTypeAction = new TreeNode("DamageType");
                            nodeDmgTypeAction.Tag = action.DamageType;
                            nodeActions.Nodes.Add(nodeDmgTypeAction);
                        }
                    }
                }
            }
        }

        /**********************************************************************
        /* Output ListView for TreeView
        /**********************************************************************/

        public void Output(ListView listView, TreeNode node)
        {
            // Dispatches on the exact runtime type of the Tag, so a subclass would not match, and
            // a Tag of any other type leaves the ListView unchanged. The caller must ensure that
            // Tag is not null.
            System.Type type = node.Tag.GetType();
            if (type == typeof(CombatLog))
            {
                CombatLog obj = (CombatLog)node.Tag;
                Output(listView, obj);
            }
            else if (type == typeof(Combat))
            {
                Combat obj = (Combat)node.Tag;
                Output(listView, obj, node);
            }
            else if (type == typeof(Entity))
            {
                Entity obj = (Entity)node.Tag;
                Output(listView, obj);
            }
            else if (type == typeof(Action))
            {
                Action obj = (Action)node.Tag;
                Output(listView, obj);
            }
            else if (type == typeof(DamageType))
            {
                DamageType obj = (DamageType)node.Tag;
                Output(listView, obj, node);
            }
        }

        //output combatlog
        public void Output(ListView listView, CombatLog combatlog)
        {
            // Clear removes both the items and the columns, so each table method adds its own
            // columns again before filling the rows.
            listView.Clear();
            listView.View = View.Details;
            listView.Columns.Add("Name", 80, HorizontalAlignment.Left);
            listView.Columns.Add("Main Target", 140, HorizontalAlignment.Left);
            listView.Columns.Add("Duration", 60, HorizontalAlignment.Left);
            listView.Columns.Add("Time", 60, HorizontalAlignment.Left);

            int CombatNr = 0;
            foreach (Combat combat in combatlog.Combats)
            {
                CombatNr++;
                ListViewItem item = new ListViewItem();
                item.Text = "Combat " + CombatNr;
                item.SubItems.Add(combat.MainTarget());
                item.SubItems.Add(System.Convert.ToString(combat.GetDuration()));
                item.SubItems.Add(combat.Time);
                listView.Items.Add(item);
            }
        }

        //output combat
        public void Output(ListView listView, Combat combat, TreeNode node)
        {
            // The combat node and its Targets child share the same Combat Tag, so the node text
            // picks the table. Targets shows the target entities with their figures labelled as
            // taken; otherwise the table lists the persons.
            if (node.Text == "Targets")
            {
                listView.Clear();
                listView.View = View.Details;
                listView.Columns.Add("Name", 140, HorizontalAlignment.Left);
                listView.Columns.Add("Dmg (Taken)", 80, HorizontalAlignment.Left);
                listView.Columns.Add("DPS (Taken)", 80, HorizontalAlignment.Left);
                listView.Columns.Add("Heal (Taken)", 80, HorizontalAlignment.Left);
                listView.Columns.Add("HPS (Taken)", 80, HorizontalAlignment.Left);
                listView.Columns.Add("Duration", 60, HorizontalAlignment.Left);

                foreach (Entity entity in combat.Targets())
                {
                    ListViewItem item = new ListViewItem();
                    item.Text = entity.Name;
                    item.SubItems.Add(System.Convert.ToString(entity.TotalDamage()));
                    item.SubItems.Add(System.Convert.ToString(entity.DPS()));
                    item.SubItems.Add(System.Convert.ToString(entity.TotalHealing()));
                    item.SubItems.Add(System.Convert.ToString(entity.HPS()));
                    item.SubItems.Add(System.Convert.ToString(entity.GetDuration()));
                    listView.Items.Add(item);
                }
            }
            else
            {
                listView.Clear();
                listView.View = View.Details;
                listView.Columns.Add("Name", 140, HorizontalAlignment.Left);
                listView.Columns.Add("Damage", 60, HorizontalAlignment.Left);
                listView.Columns.Add("DPS", 50, HorizontalAlignment.Left);
                listView.Columns.Add("Healing", 60, HorizontalAlignment.Left);
                listView.Columns.Add("HPS", 50, HorizontalAlignment.Left);
                listView.Columns.Add("Duration", 60, HorizontalAlignment.Left);

                foreach (Entity entity in combat.Persons())
                {
                    ListViewItem item = new ListViewItem();
                    item.Text = entity.Name;
                    item.SubItems.Add(System.Convert.ToString(entity.TotalDamage()));
                    item.SubItems.Add(System.Convert.ToString(entity.DPS()));
                    item.SubItems.Add(System.Convert.ToString(entity.TotalHealing()));
                    item.SubItems.Add(System.Convert.ToString(entity.HPS()));
                    item.SubItems.Add(System.Convert.ToString(entity.GetDuration()));
                    listView.Items.Add(item);
                }
            }
        }

        //output entity
        public void Output(ListView listView, Entity entity)
        {
            listView.Clear();
            listView.View = View.Details;
            listView.Columns.Add("Name", 140, HorizontalAlignment.Left);
            listView.Columns.Add("Dmg", 50, HorizontalAlignment.Left);
            listView.Columns.Add("Dmg%", 50, HorizontalAlignment.Left);
            listView.Columns.Add("Heal", 50, HorizontalAlignment.Left);
            listView.Columns.Add("Heal%", 50, HorizontalAlignment.Left);
            listView.Columns.Add("#", 40, HorizontalAlignment.Left);
            listView.Columns.Add("Crit", 40, HorizontalAlignment.Left);
            listView.Columns.Add("Miss", 40, HorizontalAlignment.Left);
            listView.Columns.Add("Min", 40, HorizontalAlignment.Left);
            listView.Columns.Add("Avg", 40, HorizontalAlignment.Left);
            listView.Columns.Add("Max", 40, HorizontalAlignment.Left);

            // Rows follow Action.Sort.ByDamage order, as in the text report, with the same
            // truncated percentages and zero guards.
            foreach (Action action in entity.Actions(Action.Sort.ByDamage))
            {
                //damage percent
                int dmgPercent = 0;
                if (entity.TotalDamage() != 0)
                {
                    dmgPercent = 100 * action.Damage / entity.TotalDamage();
                }

                //healing percent
                int healPercent = 0;
                if (entity.TotalHealing() != 0)
                {
                    healPercent = 100 * action.Healing / entity.TotalHealing();
                }

                ListViewItem item = new ListViewItem();
                item.Text = action.Name;
                item.SubItems.Add(System.Convert.ToString(action.Damage));
                item.SubItems.Add(System.Convert.ToString(dmgPercent));
                item.SubItems.Add(System.Convert.ToString(action.Healing));
                item.SubItems.Add(System.Convert.ToString(healPercent));
                item.SubItems.Add(System.Convert.ToString(action.Counter()));
                item.SubItems.Add(System.Convert.ToString(action.Critical()));
                item.SubItems.Add(System.Convert.ToString(action.Avoided));
                item.SubItems.Add(System.Convert.ToString(action.Minimum()));
                item.SubItems.Add(System.Convert.ToString(action.Average()));
                item.SubItems.Add(System.Convert.ToString(action.Maximum()));
                listView.Items.Add(item);
            }
        }

        //output action
        public void Output(ListView listView, Action action)
        {
            listView.Clear();
            listView.View = View.Details;
            listView.Columns.Add("Name", 125, HorizontalAlignment.Left);
            listView.Columns.Add("Damage", 55, HorizontalAlignment.Left);
            listView.Columns.Add("Healing", 55, HorizontalAlignment.Left);
            listView.Columns.Add("OverHeal", 60, HorizontalAlignment.Left);
            listView.Columns.Add("OverHeal%", 65, HorizontalAlignment.Left);
            listView.Columns.Add("#", 30, HorizontalAlignment.Left);
            listView.Columns.Add("Crit", 40, HorizontalAlignment.Left);
            listView.Columns.Add("Miss", 40, HorizontalAlignment.Left);
            listView.Columns.Add("Min", 40, HorizontalAlignment.Left);
            listView.Columns.Add("Avg", 40, HorizontalAlignment.Left);
            listView.Columns.Add("Max", 40, HorizontalAlignment.Left);

            int overHealingPercent = 0;
            if (action.Healing != 0)
            {
                // Overheal percent is the overheal's share of healing plus overheal: OverHealing
                // 250 with Healing 750 gives 100*250/1000 = 25. The guard tests only Healing, so
                // when Healing is 0 the value stays 0 whatever OverHealing is.
                overHealingPercent = 100 * action.OverHealing / (action.OverHealing + action.Healing);
            }
            ListViewItem item = new ListViewItem();
            item.Text = action.Name;
            item.SubItems.Add(System.Convert.ToString(action.Damage));
            item.SubItems.Add(System.Convert.ToString(action.Healing));
            item.SubItems.Add(System.Convert.ToString(action.OverHealing));
            item.SubItems.Add(System.Convert.ToString(overHealingPercent));
            item.SubItems.Add(System.Convert.ToString(action.Counter()));
            item.SubItems.Add(System.Convert.ToString(action.Critical()));
            item.SubItems.Add(System.Convert.ToString(action.Avoided));
            item.SubItems.Add(System.Convert.ToString(action.Minimum()));
            item.SubItems.Add(System.Convert.ToString(action.Average()));
            item.SubItems.Add(System.Convert.ToString(action.Maximum()));
            listView.Items.Add(item);
        }

        //output damagetype
        public void Output(ListView listView, DamageType damagetype, TreeNode node)
        {
            listView.Clear();
            listView.View = View.Details;
            // A grandparent named Targets means the node belongs to an entity under the Targets
            // node, so the same numbers are labelled as damage taken. DamageType nodes of persons
            // and of actions take the other branch. Every DamageType node built by
            // Output(TreeView) has a grandparent, so Parent.Parent exists.
            if (node.Parent.Parent.Text == "Targets")
            {
                listView.Columns.Add("Type", 100, HorizontalAlignment.Left);
                listView.Columns.Add("Dmg (Taken)", 90, HorizontalAlignment.Left);
                listView.Columns.Add("Dmg (Taken)%", 90, HorizontalAlignment.Left);
            }
            else
            {
                listView.Columns.Add("Type", 100, HorizontalAlignment.Left);
                listView.Columns.Add("Damage", 60, HorizontalAlignment.Left);
                listView.Columns.Add("Damage%", 60, HorizontalAlignment.Left);
            }

            //sum up damage
            int damageTotal = 0;
            List<string> names = new List<string>();
            foreach (KeyValuePair<string, int> value in damagetype.DamageTypes)
            {
                damageTotal += value.Value;
                names.Add(value.Key);
            }

            // Rows are listed by type name using the default string comparer, not by amount.
            names.Sort();
            foreach (string name in names)
            {
                ListViewItem item = new ListViewItem();
                item.Text = name;
                item.SubItems.Add(System.Convert.ToString(damagetype.DamageTypes[name]));
                if (damageTotal == 0)
                {
                    item.SubItems.Add(System.Convert.ToString(0));
                }
                else
                {
                    // The share is a truncated integer: with 50, 30 and 21 the total is 101, and
                    // the rows show 49, 29 and 20.
                    item.SubItems.Add(System.Convert.ToString(100 * damagetype.DamageTypes[name] / damageTotal));
                }
                listView.Items.Add(item);
            }
        }
    }
}
