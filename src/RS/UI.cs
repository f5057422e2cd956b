/*
 * Runs the level HUD and countdown. Once the ball first moves, the timer counts from 0 up to time,
 * drives the fill bar and the number, ticks during the last countingAt seconds, and shows game
 * over using the same ad rule as GameManager. It also stores the current level in prefs and
 * provides restart, an ad-gated skip, and editor buttons that fix block grids.
 */
using ZALVALIX;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace RS
{
    public class UI : Singleton<UI>
    {
        [ZALVALIX.ReadOnly]
        public bool isGameStarted;

        public GameObject startPanel;
        public GameObject gameoverPanel;
        public UnityEngine.UI.Text levelText;
        public UnityEngine.UI.Text timeCounter;
        public UnityEngine.UI.Image filler;
        public float time;
        float currentTime;

        public const string LEVEL_KEY = nameof(LEVEL);

        /// <summary>
        /// Reads and writes the saved level under the key "LEVEL", with 0 as the default; the level
        /// text shows it one-based.
        /// </summary>
        public static int LEVEL { get => ZALVALIX.PlayerPrefs.GetInt(LEVEL_KEY, 0); set => ZALVALIX.PlayerPrefs.SetInt(LEVEL_KEY, value); }

        public int countingAt = 5;
        public int adFrequency = 1;
        void Start()
        {
            // The time scale is restored here because a win and a game over both set it to 0
            // before the next scene starts.
            Time.timeScale = 1;
            currentTime = 0;

            levelText.text = "LEVEL " + (LEVEL + 1);
            timeCounter.text = (time - currentTime).round().ToString();
            startPanel.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
            UpdateFill();
        }

        bool isGo;
        float lastCountingTime;

        void UpdateFill()
        {
            // Nothing counts until the ball's first slide sets isGameStarted. The timer also stops
            // on victory or once it has run out.
            if (Singleton<GameManager>.instance.isVictory || currentTime >= time || !isGameStarted) return;

            currentTime += Time.deltaTime;

            // With time 30, after 6 seconds the bar is at 24 / 30 = 0.8.
            filler.fillAmount = (time - currentTime) / time;

            timeCounter.text = (time - currentTime).round().ToString();

            // lastCountingTime is pushed one second ahead, so the tick sound and animation fire at
            // most once per second. With time 30 and countingAt 5, they start after 25 seconds.
            if (currentTime > time - countingAt && lastCountingTime < currentTime)
            {
                lastCountingTime = currentTime + 1;
                timeCounter.GetComponent<DOTweenAnimation>().DORestart(true);
                Audio.Play(AudioList.Timer, 1);
            }

            // The timeScale check keeps game over from firing twice, and the ad counter follows
            // the same rule as the win path in GameManager.
            if (currentTime >= time && Time.timeScale > 0)
            {
                gameoverPanel.SetActive(true);
                Time.timeScale = 0;
                if (GameManager.deathCount >= Singleton<UI>.instance.adFrequency)
                {
                    FAdsK.ShowAds();
                    GameManager.deathCount = 0;
                }
                else
                {
                    GameManager.deathCount++;
                }
            }
        }

        IEnumerator SkipLevel()
        {
            // Walkable blocks that are already painted stay in the list, but their isSplat setter
            // ignores a repeat, so the count drops only for unpainted ones.
            List<Block> blocks = FindObjectsOfType<Block>().Where(b => b.walkable).ToList();
            // Blocks are painted in batches, one batch per frame: 45 walkable blocks give 45 / 15
            // = 3 per frame, so 15 frames in all.
            int combo = Int.clamp(blocks.Count / 15, 1, int.MaxValue);
            int i = blocks.Count - 1;
            while (i >= 0)
            {
                for (int k = 0; k < combo && i >= 0; k++)
                {
                    // Sets through isSplat, so the remaining count drops and victory fires
                    // normally.
                    blocks[i].isSplat = true;
                    i--;
                }
                if (i < 0) break;
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForEndOfFrame();
        }

        public void Skip()
        {
            // The skip runs only when ShowAds returns true.
            if (FAdsK.ShowAds())
            {
                Corountine.Invoke(SkipLevel(), this);
            }
        }

        public void RestartWithoutAds()
        {
            SceneManager.LoadScene("LEVEL_" + LEVEL);
        }

        /// <summary>
        /// Both restarts reload the scene of the current saved level; this one shows an ad first.
        /// </summary>
        public void Restart()
        {
            FAdsK.ShowAds();
            SceneManager.LoadScene("LEVEL_" + LEVEL);
        }

        [Button]
        void RemoveDoubles()
        {
            // For each wall, removes any walkable block found within 0.1 of the point one unit
            // along z from the wall, where a floor tile overlaps it.
            ZALVALIX.Array.forEach(FindObjectsOfType<Block>().Where(bl => !bl.walkable), b =>
            {
                var colliders = Physics.OverlapSphere(b.transform.position + Vector3.forward, 0.1f);
                if (colliders.Length > 0)
                {
                    for (int i = 0; i < colliders.Length; i++)
                    {
                        var item = colliders[i];
                        Block block = item.gameObject.GetComponent<Block>();
                        if (block.walkable)
                        {
                            DestroyImmediate(block.gameObject);
                            Debug.Log("Removed doubles!");
                        }
                    }
                }
            });
        }

        [Button]
        void WhiteAll()
        {
            // Sets every block to wall through the setter, so the materials follow; BlackAll below
            // does the same for walkable.
            ZALVALIX.Array.forEach(FindObjectsOfType<Block>(), b =>
            {
                b.walkable = false;
            });
        }
        [Button]
        void BlackAll()
        {
            ZALVALIX.Array.forEach(FindObjectsOfType<Block>(), b =>
            {
                b.walkable = true;
            });
        }

        [Button]
        void ReValidate()
        {
            int resolvedCount = 0;
            ZALVALIX.Array.forEach(FindObjectsOfType<Block>(), b =>
            {
                // Fixes blocks that show the walkable black material while their flag says wall,
                // and logs how many were fixed.
                if (b.GetComponent<MeshRenderer>().sharedMaterial == GameConfig.instance.baseData.black && !b.walkable)
                {
                    b.walkable = true;
                    resolvedCount++;
                }
            });
            Debug.Log("Total resolve: " + resolvedCount);
        }
    }
}
