/*
 * Scales its object by screen size over 1280 by 800; a 1920 by 1200 screen gives 1.5 on each axis.
 */
using UnityEngine;

namespace App.View.Screens.SpaceMap
{
    public class Interface : MonoBehaviour
    {
        void Start()
        {
            transform.localScale = new Vector3(Screen.width / 1280.0f, Screen.height / 800.0f, 1);
        }
    }
}
