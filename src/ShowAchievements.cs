/*
 * Each frame, shows the button only while the Social local user is authenticated.
 */
using UnityEngine;

public class ShowAchievements : MonoBehaviour
{
    [SerializeField]GameObject achiButton;

    void Update()
    {
        achiButton.SetActive(Social.localUser.authenticated);
    }
}
