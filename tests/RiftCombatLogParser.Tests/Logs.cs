/*
 * Builds test input in the combat line format and turns it into a Parser. Line assembles one
 * entry, English joins a begin line, eight entries and an end line, and Parse feeds any such
 * string to the parser as English.
 */
using System.IO;
using System.Text;

namespace RiftCombatLogParser.Tests
{
    // Builds combat logs in the line format that the game RIFT writes.
    internal static class Logs
    {
        /// <summary>
        /// Only the listed arguments vary. The four fields between category and name are the same
        /// on every line built here, so no test can tell entities apart by them.
        /// </summary>
        public static string Line(string time, int category, string name, string target, int amount, string action, string comment)
        {
            return time + ": ( " + category + " , T=P#R=O#1 , T=N#R=O#2 , T=X#R=X#0 , T=X#R=X#0 , " + name + " , " + target + " , " + amount + " , 1 , " + action + " ) " + comment + "\n";
        }

        /// <summary>
        /// Totals the tests rely on: Alice deals 300 + 600 + 400 = 1300, Bob heals 200 + 500 = 700,
        /// and the combat runs from 10:00:00 to 10:00:12, which is 12 sec.
        /// </summary>
        public static readonly string English =
            "10:00:00 Combat Begin\n" +
            Line("10:00:01", 3, "Alice", "Goblin", 300, "Slash", "Alice's Slash hits Goblin for 300 Physical damage.") +
            Line("10:00:03", 23, "Alice", "Goblin", 600, "Fireball", "Alice's Fireball critically hits Goblin for 600 Fire damage.") +
            Line("10:00:05", 10, "Alice", "Goblin", 0, "Slash", "Alice's Slash misses Goblin.") +
            Line("10:00:06", 3, "Goblin", "Alice", 40, "Claw", "Goblin's Claw hits Alice for 40 Physical damage.") +
            Line("10:00:07", 5, "Bob", "Alice", 200, "Healing Touch", "Bob's Healing Touch heals Alice for 200. (50 overheal)") +
            Line("10:00:09", 3, "Alice", "Goblin", 400, "Slash", "Alice's Slash hits Goblin for 400 Physical damage.") +
            Line("10:00:11", 28, "Bob", "Alice", 500, "Healing Touch", "Bob's Healing Touch critically heals Alice for 500.") +
            Line("10:00:11", 7, "Bob", "Bob", 0, "Blessing", "Blessing fades from Bob.") +
            "10:00:12 Combat End\n";

        public static Parser Parse(string log)
        {
            // The language is always English here, so the German test goes through MainWindow
            // instead.
            return new Parser(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(log))), Language.English);
        }
    }
}
