/*
 * Opens an external web page when a UI button calls OnClicked.
 */
using UnityEngine;

namespace TalroDor
{
    public class OpenMoreGames : MonoBehaviour
    {
        public void OnClicked()
        {
            Application.OpenURL("http://u3d.as/9cs");
        }
    }
}
