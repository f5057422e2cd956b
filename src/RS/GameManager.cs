/*
 * Tracks how many walkable blocks are left to paint and ends the level when the count reaches
 * zero. It then advances the saved level and, after one second, pauses time, may show an ad and
 * loads the next level scene. Start swaps the scene's ball for alternativeBall, picks this level's
 * paint color and, on the first load, jumps to the saved level.
 */
using System.Linq;
using ZALVALIX;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RS
{
    public class GameManager : Singleton<GameManager>
    {
        public GameObject hitEffect;
        public GameObject victoryFx;
        [SerializeField]
        [ReadOnly]
        private int _splatAvaiable;
        public bool testMode = true;
        public GameObject alternativeBall;
        
        [ReadOnly]
        public bool isVictory;

        public int splatAvaiable
        {
            get => _splatAvaiable;
            set
            {
                _splatAvaiable = value;
                // The isVictory check lets the win run only once, even if the count is set to zero
                // again.
                if (_splatAvaiable == 0 && !isVictory)
                {
                    isVictory = true;
                    victoryFx.SetActive(true);
                    // The level wraps: with totalLevel 10, level 8 becomes 9 and level 9 goes back
                    // to 0.
                    if (UI.LEVEL + 1 < GameConfig.instance.baseData.totalLevel)
                    {
                        UI.LEVEL++;
                    }
                    else
                    {
                        UI.LEVEL = 0;
                    }
                    Delegate.Schedule(this, 1.0f, () =>
                    {
                        Time.timeScale = 0;
                         // deathCount is static and shared with UI's game over, so wins and losses
                         // both count toward ads. With adFrequency 1, an ad shows on every second
                         // finished level.
                         if (deathCount >= Singleton<UI>.instance.adFrequency)
                         {
                             FAdsK.ShowAds();
                             deathCount = 0;
                         }
                         else
                         {
                             deathCount++;
                         }
                         SceneManager.LoadScene("LEVEL_" + UI.LEVEL);
                            
                    });
                }
            }
        }

        public Color color { get; set; }

        void Start()
        {
            Ball ball = FindObjectOfType<Ball>();
            GameObject newBall = Instantiate(alternativeBall);
            newBall.transform.position = ball.transform.position;
            Destroy(ball.gameObject);
            victoryFx.SetActive(false);
            color = GameConfig.instance.baseData.colors[Random.Range(0, GameConfig.instance.baseData.colors.Count)];
            var main = hitEffect.GetComponent<ParticleSystem>().main;
            main.startColor = color;
            // In the editor with testMode on, the current scene is kept instead of loading the
            // saved level.
            if (testMode && Application.isEditor) return;
            // isFirstLoading is static and is cleared before the load, so only the first
            // GameManager started after launch redirects to the saved level; later loads keep
            // their scene.
            if (isFirstLoading)
            {
                isFirstLoading = false;
                SceneManager.LoadScene("LEVEL_" + UI.LEVEL);
            }
        }

        public static int deathCount;
        private static bool isFirstLoading = true;
    }
}
