/*
 * Checks the analysis rules and the parser without the window. Analyse parses a log string as
 * English through Logs.Parse and builds an Analysis from its entries, and the tests then inspect
 * its combat log.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace RiftCombatLogParser.Tests
{
    public class RuleTests
    {
        private static Analysis Analyse(string log)
        {
            return new Analysis(Logs.Parse(log).Entries);
        }

        [Fact]
        public void LowRatedEntitiesAreRemoved()
        {
            Combat combat = Analyse(Logs.English).CombatLog.Combats.Single();

            // Goblin's one Claw has no duration; Bob is only the target of his fading buff
            Assert.Equal(new[] { "Alice", "Bob" }, combat.Persons().Select(entity => entity.Name));
            // Alice counts as a target because Goblin's Claw and Bob's heals land on her.
            Assert.Equal(new[] { "Alice", "Goblin" }, combat.Targets().Select(entity => entity.Name));
        }

        [Fact]
        public void CombatsNeedABeginAndAMainTarget()
        {
            string healsOnly = "10:01:00 Combat Begin\n" +
                Logs.Line("10:01:01", 5, "Bob", "Alice", 500, "Healing Touch", "Bob's Healing Touch heals Alice for 500.") +
                Logs.Line("10:01:03", 5, "Bob", "Alice", 500, "Healing Touch", "Bob's Healing Touch heals Alice for 500.") +
                "10:01:04 Combat End\n";

            // The leading End has no Begin, the End at 10:00:30 follows the English combat's own
            // End, and the heals-only combat has no damage target. One combat of 12 sec remains,
            // so neither extra End lengthens it.
            CombatLog log = Analyse("09:59:00 Combat End\n" + Logs.English + "10:00:30 Combat End\n" + healsOnly).CombatLog;

            Assert.Equal(12, log.Combats.Single().GetDuration());
        }

        [Fact]
        public void ActionsAreSplitIntoDamageHealAndCountedEntriesSortedByDamage()
        {
            // Leech logs a hit and a heal at the same second, and Rage logs both a gain and a
            // fade.
            string log = "10:00:00 Combat Begin\n" +
                Logs.Line("10:00:01", 3, "Alice", "Goblin", 300, "Slash", "Alice's Slash hits Goblin for 300 Physical damage.") +
                Logs.Line("10:00:02", 10, "Alice", "Goblin", 0, "Slash", "Alice's Slash misses Goblin.") +
                Logs.Line("10:00:03", 15, "Alice", "Goblin", 0, "Kick", "Goblin dodges Alice's Kick.") +
                Logs.Line("10:00:04", 3, "Alice", "Goblin", 100, "Leech", "Alice's Leech hits Goblin for 100 Death damage.") +
                Logs.Line("10:00:04", 5, "Alice", "Alice", 100, "Leech", "Alice's Leech heals Alice for 100. (20 overheal)") +
                Logs.Line("10:00:05", 6, "Alice", "Alice", 0, "Rage", "Alice gains Rage.") +
                Logs.Line("10:00:06", 7, "Alice", "Alice", 0, "Rage", "Rage fades from Alice.") +
                Logs.Line("10:00:09", 3, "Alice", "Goblin", 400, "Slash", "Alice's Slash hits Goblin for 400 Physical damage.") +
                "10:00:10 Combat End\n";

            Entity alice = Analyse(log).CombatLog.Combats.Single().Persons().Single();
            List<Action> actions = alice.Actions(Action.Sort.ByDamage);

            // Damages of 700 and 100 lead. The zero-damage actions follow in the fixed order Leech
            // heal, Kick, Rage, and Leech stays two actions, one per kind.
            Assert.Equal(new[] { "Slash", "Leech", "Leech", "Kick", "Rage" }, actions.Select(action => action.Name));
            Assert.Equal(new[] { 3, 1, 1, 1, 1 }, actions.Select(action => action.Counter()));
            // Slash averages (300 + 400) / 2 over its hits, though its counter of 3 includes the
            // miss. The Leech heal averages 100 + 20 overheal = 120.
            Assert.Equal(new[] { 350, 100, 120, 0, 0 }, actions.Select(action => action.Average()));
            Assert.Equal(new[] { 700, 100, 0, 0, 0 }, actions.Select(action => action.Damage));
            Assert.Equal(new[] { 0, 0, 100, 0, 0 }, actions.Select(action => action.Healing));
            // 800 is 700 + 100 and leaves out the Leech heal.
            Assert.Equal(800, alice.TotalDamage());
        }

        [Fact]
        public void ParserJoinsSecondNamesSkipsBattlegroundLinesAndListsErrors()
        {
            // Only the first line lands in Errors; the blank line does not. The empty-name line,
            // the Carol line after the battleground line and the closing battleground text appear
            // in neither list.
            Parser parser = Logs.Parse("not a combat line\n\n" +
                Logs.Line("10:00:01", 3, "Wolf, Alice", "Goblin", 100, "Bite", "100 Physical damage.") +
                Logs.Line("10:00:02", 3, "Alice", "Goblin, Boss", 100, "Slash", "100 Physical damage.") +
                Logs.Line("10:00:03", 3, "Wolf, Alice", "Goblin, Boss", 100, "Bite", "100 Physical damage.") +
                Logs.Line("10:00:04", 3, "", "Goblin", 100, "Slash", "100 Physical damage.") +
                "Ihr betretet das Schlachtfeld-\n" +
                Logs.Line("10:00:05", 3, "Carol", "Goblin", 100, "Slash", "100 Physical damage.") +
                "Schlachtfeld text\n");

            Assert.Equal(new[] { "Wolf, Alice|Goblin", "Alice|Goblin, Boss", "Wolf, Alice|Goblin, Boss" },
                parser.Entries.Select(entry => entry.Name + "|" + entry.Target));
            Assert.Equal(new[] { "not a combat line" }, parser.Errors);
        }
    }
}
