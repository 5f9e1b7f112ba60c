using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;


namespace Assets.Code {
    /// <summary>
    /// Holds no state, and its constructor does nothing.
    /// </summary>
    class AchievementManager {
        public AchievementManager() { }
    }
}
