/*
 * Holds an effect being edited, together with its position index, its layer and a mixer bus field,
 * and passes the effect's name, the index and the effect's ID to the base.
 */
using System;

using FenvoRix;
using FenvoRix;

namespace Vista.Controls
{
    [Serializable]
    public class EffectEditInfo : InfoBase
    {
        protected Effect effect = null;
        public MixerBus Bus = default(MixerBus);

        /// <summary>
        /// effect must not be null, because its Name and ID are read before the body runs.
        /// </summary>
        public EffectEditInfo(int index, Effect effect, int layerID) : base(effect.Name, index, effect.ID)
        {
            this.layerID = layerID;
            this.effect = effect;
        }

        public Effect Effect
        {
            get { return effect; }
            set { effect = value; }
        }

        public int LayerID
        {
            get { return layerID; }
            set { layerID = value; }
        }

        private int layerID = -1;
    }
}
