using System;
using System.Collections.Generic;

namespace RiftCombatLogParser
{
	public class Combat
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="entry">
		/// Infos of the entries.
		/// </param>
		public Combat(Entry entry)
		{
			// Each part is padded to two digits, e.g. 9, 5, 3 gives "09:05:03".
			String h = Convert.ToString(entry.Hour);
			if (h.Length < 2)
			{
				h = "0" + h;
			}

			String m = Convert.ToString(entry.Minute);
			if (m.Length < 2)
			{
				m = "0" + m;
			}

			String s = Convert.ToString(entry.Second);
			if (s.Length < 2)
			{
				s = "0" + s;
			}

			m_Time = h + ":" + m + ":" + s;

			// Begin and end start at the first entry's time, so the duration stays 0 until a later
			// entry arrives.
			m_CombatBegin = entry.GetTime;
			m_CombatEnd = entry.GetTime;
		}

		/// <summary>
		/// Calculates the duration of the combat.
		/// </summary>
		/// <returns>
		/// Returns the duration in seconds.
		/// </returns>
		public int GetDuration()
		{
			// In the units of Entry.GetTime. Begin is never moved, so entries earlier than the
			// first do not lengthen it.
			return m_CombatEnd - m_CombatBegin;
		}

		/// <summary>
		/// Adds an entry.
		/// </summary>
		/// <param name="entry">
		/// Infos of the entry.
		/// </param>
		public void AddEntry(Entry entry)
		{
			// update end of combat
			if (m_CombatEnd < entry.GetTime)
			{
				m_CombatEnd = entry.GetTime;
			}

			// End is already advanced above, so begin and end markers still extend the duration
			// while adding no entity data.
			if (entry.BeginCombat == true || entry.EndCombat == true)
			{
				// ignore beginning and ending of combat
				return;
			}

			Entity person = null;
			if (m_dictPerson.TryGetValue(entry.Name, out person))
			{
				person.AddEntry(entry);
			}
			else
			{
				// A new Entity records the entry in its constructor, so AddEntry is only called on
				// an existing one; doing both would count the entry twice.
				person = new Entity(entry, Entity.EntityType.Person);
				m_dictPerson.Add(entry.Name, person);
			}

			Entity target = null;
			if (m_dictTarget.TryGetValue(entry.Target, out target))
			{
				target.AddEntry(entry);
			}
			else
			{
				target = new Entity(entry, Entity.EntityType.Target);
				m_dictTarget.Add(entry.Target, target);
			}
		}

		#region Properties

		private int m_CombatBegin;
		private int m_CombatEnd;

		private String m_Time = "00:00:00";
		public String Time
		{
			get { return m_Time; }
			set { m_Time = value; }
		}

		private Dictionary<string, Entity> m_dictPerson = new Dictionary<string, Entity>();
		private Dictionary<string, Entity> m_dictTarget = new Dictionary<string, Entity>();

		/// <summary>
		/// Returns the person list.
		/// List is sorted by Name.
		/// </summary>
		public List<Entity> Persons()
		{
			List<Entity> listEntity = new List<Entity>();
			foreach (KeyValuePair<string, Entity> iter in m_dictPerson)
			{
				listEntity.Add(iter.Value);
			}
			listEntity.Sort(Entity.CompareEntities);
			return listEntity;
		}

		/// <summary>
		/// Returns the target list.
		/// List is sorted by Name.
		/// </summary>
		public List<Entity> Targets()
		{
			List<Entity> listEntity = new List<Entity>();
			foreach (KeyValuePair<string, Entity> iter in m_dictTarget)
			{
				listEntity.Add(iter.Value);
			}
			listEntity.Sort(Entity.CompareEntities);
			return listEntity;
		}

		/// <summary>
		/// Returns the main target.
		/// The most damaged target.
		/// </summary>
		public string MainTarget()
		{
			string name = "";
			int mainDamage = 0;
			foreach (KeyValuePair<string, Entity> iter in m_dictTarget)
			{
				// Strict comparison keeps the first of equal totals in dictionary order; the
				// result is "" when no target has positive damage.
				if (mainDamage < iter.Value.TotalDamage())
				{
					mainDamage = iter.Value.TotalDamage();
					name = iter.Key;
				}
			}
			return name;
		}

		/// <summary>
		/// Removes all entities with low ratings. DPS &lt; 50 and HPS &lt; 50
		/// </summary>
		public void RemoveLowRatings()
		{
			// Iterates the list copies from Persons() and Targets(), because removing from a
			// dictionary while enumerating it would throw. An entity stays if either rate reaches
			// 50; zero duration gives both rates 0.
			foreach (Entity person in this.Persons())
			{
				if (person.DPS() < 50 && person.HPS() < 50)
				{
					m_dictPerson.Remove(person.Name);
				}
			}
			foreach (Entity target in this.Targets())
			{
				if (target.DPS() < 50 && target.HPS() < 50)
				{
					m_dictTarget.Remove(target.Name);
				}
			}
		}

		#endregion
	}
}
