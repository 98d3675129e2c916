/*
 * Scales this object so that content laid out for GameSize keeps its proportions on the current
 * screen aspect.
 */
using UnityEngine;

namespace Gartaro.RiseUp2
{ 
    public class GamePlayScaler : MonoBehaviour
    {
        public Camera MainCamera;
        public bool IsUse = true;
        public Vector2 GameSize = new Vector2(640,960f);

        private Vector2 _currentScreen;
        void Awake()
        {
            CalScale();
        }

        public void CalScale()
        {
            if (!IsUse) return;
            _currentScreen = new Vector2(Screen.width, Screen.height);
            Debug.Log("_currentScreen:: " + _currentScreen);
            // Screen aspect over design aspect: 1080x2160 against 640x960 gives 0.5 / 0.667 =
            // 0.75.
            float scale = GameSize.y * _currentScreen.x / _currentScreen.y / GameSize.x;
            Vector3 s = new Vector3(scale, scale, 1);
            transform.localScale = s;
        }
    }
}
