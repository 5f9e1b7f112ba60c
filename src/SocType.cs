/*
 * Abstract description of a society type: its name, description, elections and house use.
 */
using UnityEngine;

namespace Assets.Code {
    public abstract class SocType
    {
        public abstract string getName();
        public abstract string getDesc();
        public abstract bool periodicElection();
        public abstract bool usesHouses();
        
    }
}
