using UnityEngine;

namespace App.View.Windows.Quests
{
    /// <summary>
    /// Skips the dialog on a click that both starts and ends inside ClickZone, when the behaviour
    /// is marked Skippable.
    /// </summary>
    public class PointerTrigUpdate : MonoBehaviour
    {
        public Rect ClickZone = new Rect ();
        public bool Skippable = false;
       
        bool _onClickRightPosition = false;
        float _mousePosMod = 1f;
        
        void Start ()
        {
            tk2dCamera tk2DCamera = Camera.main.GetComponent<tk2dCamera> ();
            
            if (tk2DCamera != null)
                _mousePosMod = 1 / tk2DCamera.ZoomFactor;
        }

        void Update ()
        {
            if (Input.GetMouseButtonDown (0))
                _onClickRightPosition = ClickZone.Contains (new Vector2 (Input.mousePosition.x * _mousePosMod, Input.mousePosition.y * _mousePosMod));

            // A release only counts if the press also started inside the zone.
            if (Input.GetMouseButtonUp (0) && _onClickRightPosition) {
                _onClickRightPosition = ClickZone.Contains (new Vector2 (Input.mousePosition.x * _mousePosMod, Input.mousePosition.y * _mousePosMod));

                if (_onClickRightPosition && Skippable && Gui.DialogScrn.IsInit ())
                    Gui.DialogScrn.SkipButtonVoid (null);

                // Cleared after each release so the next click has to start inside the zone again.
                _onClickRightPosition = false;
            }
            
        }
        
    }
}
