using UnityEngine;
using UnityEngine.SceneManagement;

namespace RalvaNor
{
    public class DebugButton : MonoBehaviour
    {
        /// <summary>
        /// Awake runs only once, so re-enabling the button later keeps it visible.
        /// </summary>
        private void Awake()
        {
            gameObject.SetActive(false); // Hide the button when it loads.
        }
    }
}
