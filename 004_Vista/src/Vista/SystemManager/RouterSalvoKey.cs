/*
 * A function key that holds a router salvo and, when executed, passes it to the system manager's
 * Switch. Copying and equality cover the salvo and then defer to the base key.
 */
using FenvoRix;
namespace Vista.SystemManager
{
    using System;

    [Serializable]
    public class RouterSalvoKey : FunctionKey {
        public FenvoRix.RouterSalvo Salvo = new FenvoRix.RouterSalvo();
        public RouterSalvoKey()
            : base("Salvo", false) {
            Salvo.Name = "Salvo";
        }
        public override void Execute(SystemMgr sys, FunctionKeyArgs args) {
            // With no system manager to switch on, executing does nothing.
            if (sys == null)
            {
                return;
            }
            if (Salvo != null) {
                sys.Switch(Salvo);
            }
        }
        public override void CopyFrom(FunctionKey copyFrom) {
            base.CopyFrom(copyFrom);
            RouterSalvoKey rk = copyFrom as RouterSalvoKey;
            if (rk == null)
                return;
            // The source's salvo object is assigned here, not copied. If the source is another key
            // type, only the base fields were copied above.
            Salvo = rk.Salvo;
        }
        public override bool Equals(object obj) {
            RouterSalvoKey rk = obj as RouterSalvoKey;
            if (rk == null)
                return false;
            if (rk.Salvo.Equals(Salvo) == false)
                return false;
            return base.Equals(obj);
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
