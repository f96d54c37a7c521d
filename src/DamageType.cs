/*
 * Keeps a running damage total per damage-type name, and the copy constructor fills a fresh
 * dictionary so later additions to a copy leave the source's totals unchanged.
 */
using System.Collections.Generic;

namespace RiftCombatLogParser
{
	/// <summary>
	/// Damage types like physical, chaos, fire, ...
	/// </summary>
	public class DamageType
	{
		private Dictionary<string, int> m_DamageType = new Dictionary<string, int>();

		public Dictionary<string, int> DamageTypes
		{
			get { return m_DamageType; }
			set { m_DamageType = value; }
		}

		public DamageType()
		{
		}

		public DamageType(DamageType damagetype)
		{
			foreach (KeyValuePair<string, int> iter in damagetype.DamageTypes)
			{
				m_DamageType.Add(iter.Key, iter.Value);
			}
		}
	}
}
