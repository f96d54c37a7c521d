/*
 * Holds the ordered list of finished combats that Analysis builds and that every Analysis output
 * walks. The list can be replaced through Combats.
 */
using System.Collections.Generic;

namespace RiftCombatLogParser
{
    public class CombatLog
    {
        private List<Combat> m_listCombat = new List<Combat>();

        /**********************************************************************
        /* Access Properties
        /**********************************************************************/

        public List<Combat> Combats { get { return m_listCombat; } set { m_listCombat = value; } }
    }
}
