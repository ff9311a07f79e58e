using UnityEngine;

namespace UniPlug
{
    /// <summary>
    /// Base of the screens that CBaseSceneManager loads by name and shows one at a time. The scene
    /// manager calls Init(true) each time it hands the screen out, OnHide(next) on the screen it
    /// leaves, OnShow on the one it shows, and OnBackKeyReleased on the current one.
    /// </summary>
    public class CBaseScreen : MonoBehaviour
    {
        public virtual void Init(bool hasBackKey)
        {
        }

        public virtual void Show()
        {
        }

        public virtual void OnShow()
        {
        }

        public virtual void OnHide(CBaseScreen nextscreen)
        {
        }

        public virtual void OnBackKeyReleased()
        {
        }

        public virtual void Update()
        {
        }
    }
}
