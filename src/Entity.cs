/*
 * Collects every log entry attributed to one combatant and keeps running damage and healing totals
 * plus the time span they cover. Combat creates an Entity from the first entry naming it and
 * passes each later entry to AddEntry. DPS and HPS divide those totals by that span. Actions
 * replays the stored entries to build per-ability statistics. It then splits each ability into
 * separate damage, healing or special rows and sorts them on request.
 */
using System;
using System.Collections.Generic;

namespace RiftCombatLogParser
{
	public class Entity
	{
		/// <summary>
		/// Information about an entity.
		/// Person is a player character (NPC: player pet(BK), ally pet(LDPS))
		/// and Target is an enemy (NPC: enemy pet, boss, bystander)
		/// </summary>
		public enum EntityType
		{
			Person,
			Target
		}

		private EntityType m_Type;
		private string m_Name = "";
		/// <summary>
		/// Zero means no damage or healing entry has been seen yet; the first such entry sets it.
		/// </summary>
		private int m_CombatBegin;
		private int m_CombatEnd;
		private int m_TotalDamage;
		private int m_TotalHealing;
		private DamageType m_DamageType = new DamageType();
		
		/// <summary>
		/// Holds every entry, including ones that are neither damage nor healing, because Actions
		/// needs them to count buffs and avoided attacks.
		/// </summary>
		private List<Entry> m_listEntries = new List<Entry>();

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="entry">
		/// Info about the entity.
		/// </param>
		/// <param name="type">
		/// The type of entity. Person or Target.
		/// </param>
		public Entity(Entry entry, EntityType type)
		{
			// The same entry names a different combatant depending on role: a Person takes the
			// entry's Name, a Target takes the entry's Target.
			if (type == EntityType.Person)
			{
				m_Name = entry.Name;
			}
			else
			{
				m_Name = entry.Target;
			}
			AddEntry(entry);
		}

		public void AddEntry(Entry entry)
		{
			// records info about an entity
			if (entry.IsDamage)
			{
				m_TotalDamage += entry.Amount;
				// The start is fixed once, while the end moves to the time of each later damage or
				// healing entry.
				if (m_CombatBegin == 0)
				{
					m_CombatBegin = entry.GetTime;
				}
				m_CombatEnd = entry.GetTime;
				int damage = 0;
				// Adds to the running total for this damage type, so 228 Crushing followed by 100
				// Crushing leaves Crushing at 328.
				if (m_DamageType.DamageTypes.TryGetValue(entry.DamageType, out damage))
				{
					m_DamageType.DamageTypes[entry.DamageType] = damage + entry.Amount;
				}
				else
				{
					m_DamageType.DamageTypes.Add(entry.DamageType, entry.Amount);
				}
			}
			if (entry.IsHealing)
			{
				m_TotalHealing += entry.Amount;
				if (m_CombatBegin == 0)
				{
					m_CombatBegin = entry.GetTime;
				}
				m_CombatEnd = entry.GetTime;
			}
			m_listEntries.Add(entry);
		}

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public EntityType Type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public List<Entry> Entries
		{
			get { return m_listEntries; }
			set { m_listEntries = value; }
		}

		/// <summary>
		/// Calculates the duration of the combat for the entity.
		/// </summary>
		/// <returns>
		/// Returns the duration in seconds.
		/// </returns>
		public int GetDuration()
		{
			// Only damage and healing entries move these bounds, so an entity with a single such
			// entry, or none, has a duration of 0.
			return m_CombatEnd - m_CombatBegin;
		}

		public int TotalDamage() 
		{ 
			return m_TotalDamage; 
		}

		public int TotalHealing() 
		{ 
			return m_TotalHealing; 
		}

		public DamageType DamageType
		{
			get { return m_DamageType; }
			set { m_DamageType = value; }
		}

		/// <summary>
		/// Calculates the DPS of the entity.
		/// </summary>
		public int DPS()
		{
			int dps = 0;
			// The zero check avoids dividing by zero, and integer division truncates, so 1000
			// damage over 30 seconds gives 33.
			if (GetDuration() != 0) 
			{
				dps = TotalDamage() / GetDuration(); 
			}
			return dps;
		}

		/// <summary>
		/// Calculates the HPS of the entity.
		/// </summary>
		public int HPS()
		{
			int hps = 0;
			if (GetDuration() != 0) 
			{ 
				hps = TotalHealing() / GetDuration(); 
			}
			return hps;
		}
		
		/// <summary>
		/// Calculates the actions of the entity. 
		/// Sum of all abilities, buffs, debuffs and the counters.
		/// </summary>
		/// <returns>
		/// It returns the list of actions.
		/// </returns>
		public List<Action> Actions(Action.Sort SortBy)
		{
			Dictionary<string, Action> dictAction = new Dictionary<string, Action>();
			Action action = null;
			// Entries are grouped by action name, and each group's counters are built up in log
			// order.
			foreach(Entry entry in m_listEntries)
			{
				action = null;
				if (dictAction.TryGetValue(entry.Action, out action) == true)
				{
					// An avoided attack counts as a hit but adds no damage; Average later
					// subtracts Avoided from Hits before dividing.
					if (entry.IsAvoided == true)
					{
						action.Hits += 1;
						action.Avoided += 1;
					}
					else if (entry.IsDamage == true)
					{
						action.Hits += 1;
						action.Damage += entry.Amount;
						if (entry.IsCritical == true)
						{
							action.CritDamage += 1;
						}
						int damage = 0;
						if (action.DamageType.DamageTypes.TryGetValue(entry.DamageType, out damage))
						{
							action.DamageType.DamageTypes[entry.DamageType] = damage + entry.Amount;
						}
						else
						{
							action.DamageType.DamageTypes.Add(entry.DamageType, entry.Amount);
						}
						// The Hits == 1 test covers an action first created from a healing or
						// special entry, whose MinDamage is still 0.
						if (action.MinDamage > entry.Amount || action.Hits == 1)
						{
							action.MinDamage = entry.Amount;
						}
						if (action.MaxDamage < entry.Amount)
						{
							action.MaxDamage = entry.Amount;
						}
					}
					else if (entry.IsHealing == true)
					{
						action.Heals += 1;
						action.Healing += entry.Amount;
						if (entry.IsCritical == true)
						{
							action.CritHealing += 1;
						}
						action.OverHealing += entry.OverHealing;
						// Minimum and maximum healing include overhealing, so a 300 heal with 50
						// overheal counts as 350.
						if (action.MinHealing > entry.Amount + entry.OverHealing || action.Heals == 1)
						{
							action.MinHealing = entry.Amount + entry.OverHealing;
						}
						if (action.MaxHealing < entry.Amount + entry.OverHealing)
						{
							action.MaxHealing = entry.Amount + entry.OverHealing;
						}
					}
					else if (entry.IsNoCount == false)
					{
						action.Count += 1;
						action.Amount += entry.Amount;
						if (entry.IsCritical == true)
						{
							action.Crit += 1;
						}
					}
					dictAction[entry.Action] = action;
				}
				else
				{
					// The first entry for an action name creates its Action; entries marked
					// IsNoCount add only an empty record here.
					action = new Action(entry.Action);
					if (entry.IsAvoided == true)
					{
						action.Hits = 1; // counter
						action.Avoided = 1; // from the counter
					}
					else if (entry.IsDamage == true)
					{
						action.Hits = 1; // counter
						action.Damage = entry.Amount;
						if (entry.IsCritical == true)
						{
							action.CritDamage = 1;
						}
						action.DamageType.DamageTypes.Add(entry.DamageType, entry.Amount);
						action.MinDamage = action.Damage;
						action.MaxDamage = action.Damage;
					}
					else if (entry.IsHealing == true)
					{
						action.Heals = 1; // counter
						action.Healing = entry.Amount;
						if (entry.IsCritical == true)
						{
							action.CritHealing = 1;
						}
						action.OverHealing = entry.OverHealing;
						action.MinHealing = action.Healing + entry.OverHealing;
						action.MaxHealing = action.Healing + entry.OverHealing;
					}
					else if (entry.IsNoCount == false)
					{
						action.Count = 1; // counter
						action.Amount = entry.Amount;
						if (entry.IsCritical == true)
						{
							action.Crit = 1; // counter
						}
					}
					dictAction.Add(entry.Action, action);
				}
			}

			List<Action> listAction = new List<Action>();
			foreach(KeyValuePair<string, Action> iter in dictAction)
			{
				// An action with both hits and heals yields two rows: each is a copy with the
				// other side's values zeroed.
				if (iter.Value.Hits != 0) // DamageAction
				{
					action = new Action(iter.Value);
					action.Healing = 0; //only damage
					action.Heals = 0;
					action.OverHealing = 0;
					action.Amount = 0;
					action.Count = 0;
					listAction.Add(action);
				}
				if (iter.Value.Heals != 0) // HealAction
				{
					action = new Action(iter.Value);
					action.Damage = 0; // only Healing
					action.Hits = 0;
					action.DamageType = new DamageType();
					action.Amount = 0;
					action.Count = 0;
					listAction.Add(action);
				}
				// A special row appears only when the action has no hits or heals and at least one
				// counted entry, so actions with only IsNoCount entries produce no row.
				if (iter.Value.Hits == 0 && iter.Value.Heals == 0 && iter.Value.Count != 0) // SpecialAction
				{
					action = new Action(iter.Value);
					action.Damage = 0; // only Special
					action.Hits = 0;
					action.DamageType = new DamageType();
					action.Healing = 0;
					action.Heals = 0;
					action.OverHealing = 0;
					listAction.Add(action);
				}
			}
			// With NoSort the rows keep the dictionary's enumeration order.
			if (SortBy == Action.Sort.ByName)
			{
				listAction.Sort(Action.CompareActionsByName);
			}
			else if (SortBy == Action.Sort.ByDamage)
			{
				listAction.Sort(Action.CompareActionsByDamage);
			}
			return listAction;
		}

		/// <summary>
		/// Orders entities by name; Combat uses this to sort its person and target lists.
		/// </summary>
		public static int CompareEntities(Entity x, Entity y)
		{
			return x.Name.CompareTo(y.Name);
		}
	}
}
