/*
 * Abstract unit task with short and long labels, per-turn work on its unit, and a busy flag that
 * is true unless overridden.
 */
using UnityEngine;
namespace Assets.Code
{
    public abstract class Task
    {
        public abstract string getShort();
        public abstract string getLong();
        public abstract void turnTick(Unit unit);
        /// <summary>
        /// Defaults to true, so any task that does not override this reports its unit as busy.
        /// </summary>
        public virtual bool isBusy(){return true;}
    }
}
