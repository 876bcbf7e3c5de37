using System;
using FenvoRix;

namespace Vista.Controls
{
    [Serializable]
    public class TreatmentInfo : InfoBase
    {
        public TreatmentInfo(Treatment treatment) : base(treatment.Name, treatment.Index, treatment.ID)
        {
        }
    }
}
