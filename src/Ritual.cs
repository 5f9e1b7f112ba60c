/*
 * Base for ritual challenges; npcOnly returns false unless a subclass overrides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code {
    public abstract class Ritual : Challenge {
        public Ritual(Location location) : base(location) {

        }

        public virtual bool npcOnly() {
            return false;
        }



    }
}
