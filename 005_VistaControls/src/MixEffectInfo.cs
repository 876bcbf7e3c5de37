/*
 * Describes a mix effect by name, number and type, and passes the number to the base twice.
 */
using System;

using FenvoRix;

namespace Vista.Controls
{
    [Serializable]
    public class MixEffectInfo : InfoBase
    {
        public MixEffectType Type { get; set; }

        public MixEffectInfo(String name, int id, MixEffectType type) : base(name, id, id)
        {
            Type = type;
        }
    }
}
