/*
 * Deactivates its game object on wake in two cases. One is a mobile player (Android, iPhone,
 * Tizen) when the mobile flag is set. The other is a desktop player (Windows, macOS, Linux) when
 * the desktop flag is set. Every other platform, including the editor, is left active.
 */
using UnityEngine;

public class DisbleOn : MonoBehaviour 
{
    [SerializeField] private bool m_onMobile;
    [SerializeField] private bool m_onDesktop;

    private void Awake() {
        switch (Application.platform) {

            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.TizenPlayer:
                if (m_onMobile) {
                    gameObject.SetActive(false);
                }
                break;

            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.LinuxPlayer:
                if (m_onDesktop) {
                    gameObject.SetActive(false);
                }
                break;
        }
    }
}
