using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

namespace RiftCombatLogParser
{
	/// <summary>
	/// Turns a combat log stream into Entry objects in file order. Lines it cannot match are
	/// collected in Errors.
	/// </summary>
	public class Parser
	{
		/// <summary>
		/// Categories of combat log entries.
		/// </summary>
		public enum Category
		{
			/// <summary>
			/// The values are the numeric codes from the category field of a log line.
			/// </summary>
			Damage = 3,
			CritDamage = 23,
			DamageOverTime = 4,
			FallingDamage = 14,
			Heal = 5,
			CritHeal = 28,
			Miss = 10,
			Dodge = 15,
			Parry = 16,
			Resist = 19,
			BuffFades = 7,
			DebuffDissipates = 9
		}

		/// <summary>
		/// Parser of combat log.
		/// </summary>
		/// <param name="input">
		/// InputStream
		/// </param>
		/// <param name="language">
		/// Language from the combat log file.
		/// </param>
		public Parser(StreamReader input, Language language)
		{
			// Field initializers have already set the English patterns. German replaces only the
			// damage-type and overheal patterns, because the line layouts are shared.
			if (language == Language.German)
			{
				regexCombatDamage = new Regex(@"(?<DamageType>\w+)-Schaden", RegexOptions.Compiled | RegexOptions.IgnoreCase);
				regexCombatOverHeal = new Regex(@"\((?<OverHeal>\d+) überheilen\)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
			}

			string line = "";

			while ((line = input.ReadLine()) != null)
			{
				Match match = regexCombatBegin.Match(line);
				if (match.Success)
				{
					Entry entryBeginCombat = new Entry();
					entryBeginCombat.BeginCombat = true;

					entryBeginCombat.Hour = Convert.ToInt32(match.Groups["Hour"].Value);
					entryBeginCombat.Minute = Convert.ToInt32(match.Groups["Minute"].Value);
					entryBeginCombat.Second = Convert.ToInt32(match.Groups["Second"].Value);

					m_listEntries.Add(entryBeginCombat);
					continue;
				}

				// The first success wins, so the variants with a comma inside a name are tried
				// only after the plain layout fails. The name and target classes exclude commas,
				// which is why a name containing ", " needs the extra SecondName and SecondTarget
				// groups.
				match = regexCombatLog.Match(line);
				if (match.Success)
				{
					Parse(match);
					continue;
				}

				match = regexCombatLogSecondName.Match(line);
				if (match.Success)
				{
					Parse(match);
					continue;
				}

				match = regexCombatLogSecondTarget.Match(line);
				if (match.Success)
				{
					Parse(match);
					continue;
				}

				match = regexCombatLogSecondNameAndTarget.Match(line);
				if (match.Success)
				{
					Parse(match);
					continue;
				}

				match = regexCombatEnd.Match(line);
				if (match.Success)
				{
					Entry entryEndCombat = new Entry();
					entryEndCombat.EndCombat = true;

					entryEndCombat.Hour = Convert.ToInt32(match.Groups["Hour"].Value);
					entryEndCombat.Minute = Convert.ToInt32(match.Groups["Minute"].Value);
					entryEndCombat.Second = Convert.ToInt32(match.Groups["Second"].Value);

					m_listEntries.Add(entryEndCombat);
					continue;
				}

				// Such a line and the next two are dropped without being recorded as errors. At
				// end of file the extra reads return null, and the loop then stops.
				if (line.EndsWith("Schlachtfeld-") == true)
				{
					line = input.ReadLine();
					line = input.ReadLine();
					continue;
				}

				// Empty lines are neither entries nor errors.
				if (line != "")
				{
					m_listErrors.Add(line);
				}
			}
		}

		private void Parse(Match match)
		{
			Entry entry = new Entry();

			// Convert.ToInt32 throws on values outside int range. The exception leaves the
			// constructor and aborts the whole parse.
			entry.Hour = Convert.ToInt32(match.Groups["Hour"].Value);
			entry.Minute = Convert.ToInt32(match.Groups["Minute"].Value);
			entry.Second = Convert.ToInt32(match.Groups["Second"].Value);

			// Unknown codes are kept as unnamed enum values and set none of the flags below.
			entry.Category = (Category)Convert.ToInt32(match.Groups["Category"].Value);

			if (entry.Category == Category.Miss
				|| entry.Category == Category.Dodge
				|| entry.Category == Category.Parry
				|| entry.Category == Category.Resist)
			{
				entry.IsAvoided = true;
			}

			entry.NameId = match.Groups["NameId"].Value;
			entry.TargetId = match.Groups["TargetId"].Value;
			entry.NameOwnerId = match.Groups["NameOwnerId"].Value;
			entry.TargetOwnerId = match.Groups["TargetOwnerId"].Value;

			entry.Name = match.Groups["Name"].Value;
			// The plain layout has no SecondName group, and looking it up yields an unsuccessful
			// group with an empty Value, so nothing is appended. Otherwise this rejoins a split
			// name: "A" and "B" become "A, B".
			if (match.Groups["SecondName"].Value != "")
			{
				entry.Name = entry.Name + ", " + match.Groups["SecondName"].Value;
			}

			entry.Target = match.Groups["Target"].Value;
			if (match.Groups["SecondTarget"].Value != "")
			{
				entry.Target = entry.Target + ", " + match.Groups["SecondTarget"].Value;
			}

			// The pattern allows any mix of digits and '-', so text like "1-2" throws
			// FormatException here.
			entry.Amount = Convert.ToInt32(match.Groups["Amount"].Value);
			entry.ActionId = Convert.ToInt32(match.Groups["ActionId"].Value);
			entry.Action = match.Groups["Action"].Value;
			entry.Comment = match.Groups["Comment"].Value;

			if (entry.Category == Category.Damage
				|| entry.Category == Category.CritDamage
				|| entry.Category == Category.DamageOverTime
				|| entry.Category == Category.FallingDamage)
			{
				// Only the first "<word> damage" in the comment is taken: "228 crushing damage, 2
				// pierce damage" yields "crushing". A damage category whose comment lacks this
				// text stays IsDamage false.
				match = regexCombatDamage.Match(entry.Comment);
				if (match.Success)
				{
					entry.IsDamage = true;
					entry.DamageType = match.Groups["DamageType"].Value;
				}
			}

			if (entry.Category == Category.Heal
				|| entry.Category == Category.CritHeal)
			{
				// Set for every heal category. OverHealing stays 0 when the comment has no
				// overheal text; "(35 overheal)" gives 35.
				entry.IsHealing = true;
				match = regexCombatOverHeal.Match(entry.Comment);
				if (match.Success)
				{
					entry.OverHealing = Convert.ToInt32(match.Groups["OverHeal"].Value);
				}
			}

			if (entry.Category == Category.CritDamage
				|| entry.Category == Category.CritHeal)
			{
				entry.IsCritical = true;
			}

			if (entry.Category == Category.BuffFades
				|| entry.Category == Category.DebuffDissipates)
			{
				entry.IsNoCount = true;
			}

			// Name, Target and Action are optional groups. Lines where any of them is empty are
			// dropped and not listed as errors.
			if (entry.Name != "" && entry.Target != "" && entry.Action != "")
			{
				m_listEntries.Add(entry);
			}
		}

		#region Properties

		private List<Entry> m_listEntries = new List<Entry>();
		public List<Entry> Entries
		{
			get { return m_listEntries; }
			set { m_listEntries = value; }
		}

		private List<string> m_listErrors = new List<string>();
		public List<string> Errors
		{
			get { return m_listErrors; }
			set { m_listErrors = value; }
		}

		#endregion

		#region Regular-Expression

		/// <summary>
		/// Begin and End markers have no colon after the seconds, unlike data lines.
		/// </summary>
		Regex regexCombatBegin = new Regex(@"^(?<Hour>\d+):(?<Minute>\d+):(?<Second>\d+)\s+Combat\s+Begin", RegexOptions.Compiled | RegexOptions.IgnoreCase);

		/// <summary>
		/// IgnoreCase lets a-z and the umlaut letters also match upper case. Action allows '.',
		/// names do not.
		/// </summary>
		Regex regexCombatLog = new Regex(@"^(?<Hour>\d+):(?<Minute>\d+):(?<Second>\d+):\s+\(\s+(?<Category>\d+)\s+,\s+(?<NameId>\S+)\s+,\s+(?<TargetId>\S+)\s+,\s+(?<NameOwnerId>\S+)\s+,\s+(?<TargetOwnerId>\S+)\s+,\s+(?<Name>[a-z0-9äöüß :'()\-]+)?\s+,\s+(?<Target>[a-z0-9äöüß :'()\-]+)?\s+,\s+(?<Amount>[0-9\-]+)\s+,\s+(?<ActionId>\d+)\s+,\s+(?<Action>[a-z0-9äöüß .:'()\-]+)?\s+\)\s+(?<Comment>.*)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		Regex regexCombatLogSecondName = new Regex(@"^(?<Hour>\d+):(?<Minute>\d+):(?<Second>\d+):\s+\(\s+(?<Category>\d+)\s+,\s+(?<NameId>\S+)\s+,\s+(?<TargetId>\S+)\s+,\s+(?<NameOwnerId>\S+)\s+,\s+(?<TargetOwnerId>\S+)\s+,\s+(?<Name>[a-z0-9äöüß :'()\-]+)?\s?,\s+(?<SecondName>[a-z0-9äöüß :'()\-]+)?\s+,\s+(?<Target>[a-z0-9äöüß :'()\-]+)?\s+,\s+(?<Amount>[0-9\-]+)\s+,\s+(?<ActionId>\d+)\s+,\s+(?<Action>[a-z0-9äöüß .:'()\-]+)?\s+\)\s+(?<Comment>.*)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		Regex regexCombatLogSecondTarget = new Regex(@"^(?<Hour>\d+):(?<Minute>\d+):(?<Second>\d+):\s+\(\s+(?<Category>\d+)\s+,\s+(?<NameId>\S+)\s+,\s+(?<TargetId>\S+)\s+,\s+(?<NameOwnerId>\S+)\s+,\s+(?<TargetOwnerId>\S+)\s+,\s+(?<Name>[a-z0-9äöüß :'()\-]+)?\s+,\s+(?<Target>[a-z0-9äöüß :'()\-]+)?\s?,\s+(?<SecondTarget>[a-z0-9äöüß :'()\-]+)?\s+,\s+(?<Amount>[0-9\-]+)\s+,\s+(?<ActionId>\d+)\s+,\s+(?<Action>[a-z0-9äöüß .:'()\-]+)?\s+\)\s+(?<Comment>.*)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		Regex regexCombatLogSecondNameAndTarget = new Regex(@"^(?<Hour>\d+):(?<Minute>\d+):(?<Second>\d+):\s+\(\s+(?<Category>\d+)\s+,\s+(?<NameId>\S+)\s+,\s+(?<TargetId>\S+)\s+,\s+(?<NameOwnerId>\S+)\s+,\s+(?<TargetOwnerId>\S+)\s+,\s+(?<Name>[a-z0-9äöüß :'()\-]+)?\s?,\s+(?<SecondName>[a-z0-9äöüß :'()\-]+)?\s+,\s+(?<Target>[a-z0-9äöüß :'()\-]+)?\s?,\s+(?<SecondTarget>[a-z0-9äöüß :'()\-]+)?\s+,\s+(?<Amount>[0-9\-]+)\s+,\s+(?<ActionId>\d+)\s+,\s+(?<Action>[a-z0-9äöüß .:'()\-]+)?\s+\)\s+(?<Comment>.*)", RegexOptions.Compiled | RegexOptions.IgnoreCase);

		Regex regexCombatEnd = new Regex(@"^(?<Hour>\d+):(?<Minute>\d+):(?<Second>\d+)\s+Combat\s+End", RegexOptions.Compiled | RegexOptions.IgnoreCase);

		Regex regexCombatDamage = new Regex(@"(?<DamageType>\w+) damage", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		Regex regexCombatOverHeal = new Regex(@"\((?<OverHeal>\d+) overheal\)", RegexOptions.Compiled | RegexOptions.IgnoreCase);

		#endregion
	}
}
