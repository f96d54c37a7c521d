using System;

namespace RiftCombatLogParser
{
	/// <summary>
	/// Ability, Buff, Debuff. Has all categories of entries. 
	/// The names are counter from Hits, Heals and by the name of the category (Category).
	/// </summary>
	public class Action
	{ 
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="Name">
		/// Name of the action.
		/// </param>
		public Action(string Name)
		{
			m_Name = Name;
		}

		/// <summary>
		/// Copy-Constructor
		/// </summary>
		/// <param name="action">
		/// Action to copy.
		/// </param>
		public Action(Action action)
		{
			// Copies every counter so Entity.Actions can zero the unused categories on the copy
			// without touching the grouped source.
			m_Name = action.Name;
			m_Damage = action.Damage;
			m_Hits = action.Hits;
			m_CritDamage = action.CritDamage;
			m_MinDamage = action.MinDamage;
			m_MaxDamage = action.MaxDamage;
			// DamageType is copied into a new dictionary so changes on the copy never reach the
			// source action.
			m_DamageType = new DamageType(action.DamageType);
			m_Avoided = action.Avoided;
			m_Healing = action.Healing;
			m_Heals = action.Heals;
			m_CritHealing = action.CritHealing;
			m_MinHealing = action.MinHealing;
			m_MaxHealing = action.MaxHealing;
			m_OverHealing = action.OverHealing;
			m_Amount = action.Amount;
			m_Count = action.Count;
			m_Crit = action.Crit;
		}

		public enum Sort
		{
			NoSort,
			ByName,
			ByDamage
		}

		#region Properties

		private string m_Name = "";
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		private int m_Damage; // only for Damage-Entries
		private int m_Hits; // counter
		private int m_CritDamage; // crits counter
		private int m_MinDamage;
		private int m_MaxDamage;
		private DamageType m_DamageType = new DamageType();

		public int Damage
		{
			get { return m_Damage; }
			set { m_Damage = value; }
		}

		public int Hits
		{
			get { return m_Hits; }
			set { m_Hits = value; }
		}

		public int CritDamage
		{
			get { return m_CritDamage; }
			set { m_CritDamage = value; }
		}

		public int MinDamage
		{
			get { return m_MinDamage; }
			set { m_MinDamage = value; }
		}

		public int MaxDamage
		{
			get { return m_MaxDamage; }
			set { m_MaxDamage = value; }
		}

		public DamageType DamageType
		{
			get { return m_DamageType; }
			set { m_DamageType = value; }
		}

		private int m_Avoided; // counter

		public int Avoided
		{
			get { return m_Avoided; }
			set { m_Avoided = value; }
		}

		private int m_Healing; // only for heal-entries
		private int m_Heals; // counter
		private int m_CritHealing; // crit counter 
		private int m_MinHealing;
		private int m_MaxHealing;		
		private int m_OverHealing;

		public int Healing
		{
			get { return m_Healing; }
			set { m_Healing = value; }
		}

		public int Heals
		{
			get { return m_Heals; }
			set { m_Heals = value; }
		}

		public int CritHealing
		{
			get { return m_CritHealing; }
			set { m_CritHealing = value; }
		}

		public int MinHealing
		{
			get { return m_MinHealing; }
			set { m_MinHealing = value; }
		}

		public int MaxHealing
		{
			get { return m_MaxHealing; }
			set { m_MaxHealing = value; }
		}

		public int OverHealing
		{
			get { return m_OverHealing; }
			set { m_OverHealing = value; }
		}

		private int m_Amount;
		private int m_Count; // counter

		public int Amount
		{
			get { return m_Amount; }
			set { m_Amount = value; }
		}

		public int Count
		{
			get { return m_Count; }
			set { m_Count = value; }
		}

		private int m_Crit; // crit counter

		public int Crit
		{
			get { return m_Crit; }
			set { m_Crit = value; }
		}

		/// <summary>
		/// Returns the counter.
		/// </summary>
		public int Counter()
		{
			// Hits take precedence over Heals, and Heals over Count; Entity.Actions leaves only
			// one of them nonzero per returned action.
			if (this.Hits != 0)
			{
				return this.Hits;
			}
			if (this.Heals != 0)
			{
				return this.Heals;
			}
			return this.Count;
		}

		/// <summary>
		/// Returns the crit counter.
		/// </summary>
		public int Critical()
		{
			// Same precedence as Counter, so the crit count always belongs to the counter
			// reported.
			if (this.Hits != 0)
			{
				return this.CritDamage;
			}
			if (this.Heals != 0)
			{
				return this.CritHealing;
			}
			return this.Crit;
		}

		/// <summary>
		/// Returns the minimum damage or healing value.
		/// </summary>
		public int Minimum()
		{
			if (this.Hits != 0)
			{
				return this.MinDamage;
			}
			if (this.Heals != 0)
			{
				return this.MinHealing;
			}
			// Count-only actions have no single values, so they report 0 here and in Maximum.
			return 0;
		}

		/// <summary>
		/// Returns the average damage or healing value.
		/// </summary>
		public int Average()
		{
			if (this.Hits != 0)
			{
				// Avoided entries are counted in Hits but add no damage, so the average is over
				// landed hits only. If all hits were avoided it gives 0 instead of dividing by
				// zero. Example: Damage 900, Hits 4, Avoided 1 gives 300.
				if (this.Hits == this.Avoided)
				{
					return 0;
				}
				return this.Damage / (this.Hits - this.Avoided);
			}
			if (this.Heals != 0)
			{
				// Overhealing is added back, matching MinHealing and MaxHealing which also include
				// it. Example: Healing 500, OverHealing 100, Heals 3 gives 200, as integer
				// division truncates.
				return (this.Healing + this.OverHealing) / this.Heals;
			}
			return 0;
		}

		/// <summary>
		/// Returns the maximum damage or healing value.
		/// </summary>
		public int Maximum()
		{
			if (this.Hits != 0)
			{
				return this.MaxDamage;
			}
			if (this.Heals != 0)
			{
				return this.MaxHealing;
			}
			return 0;
		}

		#endregion
		
		public static int CompareActionsByName(Action x, Action y)
		{
			return x.Name.CompareTo(y.Name);
		}

		public static int CompareActionsByDamage(Action x, Action y)
		{
			int ret = 0;
			// Descending by damage, then healing, then overhealing; ascending name breaks the
			// remaining ties. A pair with both values zero falls through to the next key.
			if (x.Damage != 0 || y.Damage != 0)
			{
				ret = y.Damage.CompareTo(x.Damage);
				if (ret != 0)
				{
					return ret;
				}
			}
			if (x.Healing != 0 || y.Healing != 0)
			{
				ret = y.Healing.CompareTo(x.Healing);
				if (ret != 0)
				{
					return ret;
				}
			}
			if (x.OverHealing != 0 || y.OverHealing != 0)
			{
				ret = y.OverHealing.CompareTo(x.OverHealing);
				if (ret != 0)
				{
					return ret;
				}
			}
			return x.Name.CompareTo(y.Name);
		}
	}
}
