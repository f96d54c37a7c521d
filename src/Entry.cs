using System;

namespace RiftCombatLogParser
{
	/// <summary>
	/// One parsed log line, or a Begin/End marker that carries only a time. String fields default
	/// to empty rather than null, and the parser's drop test relies on that.
	/// </summary>
	public class Entry
	{
		public Entry()
		{
		}

		public int GetTime
		{
			// Seconds since midnight, e.g. 13:05:09 gives 46800 + 300 + 9 = 47109. After midnight
			// the value restarts near 0, so a later entry can have a smaller time.
			get { return (m_Hour * 3600 + m_Minute * 60 + m_Second); }
		}

		/// <summary>
		/// Set only on marker entries. Such entries have empty names and no parsed category.
		/// </summary>
		private bool m_BeginCombat;
		public bool BeginCombat
		{
			get { return m_BeginCombat; }
			set { m_BeginCombat = value; }
		}

		private bool m_EndCombat;
		public bool EndCombat
		{
			get { return m_EndCombat; }
			set { m_EndCombat = value; }
		}

		private string m_DamageType = "";
		/// <summary>
		/// Damage types: Chaos, Fire, Pierce, Physical, ...
		/// 1 damage of this type is contaiend in Amount.
		/// For example: 228 crushing damage, 2 pierce damage.
		/// This Category must have this type.
		/// </summary>
		public string DamageType
		{
			get { return m_DamageType; }
			set { m_DamageType = value; }
		}

		private bool m_IsDamage;
		/// <summary>
		/// Damage types: Chaos, Fire, Pierce, Physical, ...
		/// There are Damage types and other comments.
		/// 1 damage is contaiend in Amount.
		/// </summary>
		public bool IsDamage
		{
			get { return m_IsDamage; }
			set { m_IsDamage = value; }
		}

		private bool m_IsHealing;
		/// <summary>
		/// There are multiple different healable types.
		/// All types you can heal have: "(.+ overheal)".
		/// 1 heal is contaiend in Amount.
		/// </summary>
		public bool IsHealing
		{
			get { return m_IsHealing; }
			set { m_IsHealing = value; }
		}

		private int m_OverHealing;
		/// <summary>
		/// overhealing for heals.
		/// </summary>
		public int OverHealing
		{
			get { return m_OverHealing; }
			set { m_OverHealing = value; }
		}

		private bool m_IsCritical;
		/// <summary>
		/// If IsDamage or IsHealing is true, the values are critical or not.
		/// </summary>
		public bool IsCritical
		{
			get { return m_IsCritical; }
			set { m_IsCritical = value; }
		}

		private bool m_IsNoCount;
		/// <summary>
		/// If BuffFades or DebuffDissipates then IsNoCount = true. 
		/// Counter for Rotation will not be incremented.
		/// </summary>
		public bool IsNoCount
		{
			get { return m_IsNoCount; }
			set { m_IsNoCount = value; }
		}

		private bool m_IsAvoided;
		/// <summary>
		/// If Miss, Dodge, Parry or Resist then IsAvoided = true. 
		/// </summary>
		public bool IsAvoided
		{
			get { return m_IsAvoided; }
			set { m_IsAvoided = value; }
		}

		#region Properties

		private int m_Hour;
		private int m_Minute;
		private int m_Second;
		/// <summary>
		/// Cast straight from the log number, so it can hold a value that is not a named member.
		/// </summary>
		private Parser.Category m_Category;
		/// <summary>
		/// The parser accepts '-' here, so negative amounts are possible.
		/// </summary>
		private int m_Amount;
		private int m_ActionId;

		/// <summary>
		/// Kept as raw text and never parsed as numbers.
		/// </summary>
		private string m_NameId = "";
		private string m_TargetId = "";
		private string m_NameOwnerId = "";
		private string m_TargetOwnerId = "";

		private string m_Name = "";
		private string m_Target = "";

		private string m_Action = "";
		private string m_Comment = "";

		public int Hour
		{
			get { return m_Hour; }
			set { m_Hour = value; }
		}

		public int Minute
		{
			get { return m_Minute; }
			set { m_Minute = value; }
		}

		public int Second
		{
			get { return m_Second; }
			set { m_Second = value; }
		}

		public Parser.Category Category
		{
			get { return m_Category; }
			set { m_Category = value; }
		}

		public string NameId
		{
			get { return m_NameId; }
			set { m_NameId = value; }
		}

		public string TargetId
		{
			get { return m_TargetId; }
			set { m_TargetId = value; }
		}

		public string NameOwnerId
		{
			get { return m_NameOwnerId; }
			set { m_NameOwnerId = value; }
		}

		public string TargetOwnerId
		{
			get { return m_TargetOwnerId; }
			set { m_TargetOwnerId = value; }
		}

		/// <summary>
		/// Name of the person with whom the action is made.
		/// Example: (The person used this action on a target, ...)
		/// </summary>
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/// <summary>
		/// Name of the target or person to whom the action is made.
		/// Example: (... used this action on Name, ...)
		/// </summary>
		public string Target
		{
			get { return m_Target; }
			set { m_Target = value; }
		}

		public int Amount
		{
			get { return m_Amount; }
			set { m_Amount = value; }
		}

		public int ActionId
		{
			get { return m_ActionId; }
			set { m_ActionId = value; }
		}

		/// <summary>
		/// Name of the action.
		/// Example: ((... used the Action), ...)
		/// </summary>
		public string Action
		{
			get { return m_Action; }
			set { m_Action = value; }
		}

		/// <summary>
		/// Comment at the end of line.
		/// Example: (..., ...) #comment
		/// </summary>
		public string Comment
		{
			get { return m_Comment; }
			set { m_Comment = value; }
		}

		#endregion
	}
}
