/*
 * Drives the rs game through Play's Start and Run helpers with swipes, clicks and waits, then
 * checks the ball, the painted floor, the UI texts, the saved level and counters of ads, deaths,
 * vibrations and sounds. Start resets prefs, the level and deathCount but not InterstitialAd.shown
 * or Handheld.vibrations, so tests read those first and assert on the change.
 */
using System.Linq;
using DG.Tweening;
using GoogleMobileAds.Api;
using RS;
using UnityEngine;
using Xunit;
using static Play;

public class RSTests
{
    // LEVEL_2: the ball at (1, 3) on a ring of ten floor blocks.
    [Fact]
    public void SwipeSlidesToTheNextWallPaintingTheFloor()
    {
        Start("rs", 2);
        int vibrations = Handheld.vibrations;
        // Sliding right from x 1 stops at the wall at x 4 and paints blocks 1 to 4, so 10 - 4 = 6
        // of the ten floor blocks stay unpainted.
        Run("swipe 100 0");
        Assert.Equal(new Vector3(4, 3), Find<Ball>().transform.position);
        Assert.Equal(4, Floor.Count(b => b.isSplat));
        Assert.Equal(6, Find<GameManager>().splatAvaiable);
        Assert.Equal(vibrations + 1, Handheld.vibrations);
        Assert.Equal(1, Find<Ball>().GetComponent<DOTweenAnimation>().restarts);
        Assert.Single(Object.FindObjectsOfType<ParticleSystem>(), p => p.gameObject.name == "HitEffect");
    }

    [Fact]
    public void SlowDragsDiagonalsAndSwipesDuringASlideGiveNoMove()
    {
        Start("rs", 2);
        // Each of these is expected to leave the ball in place: a 19-pixel drag and two drags with
        // equal x and y parts.
        Run("swipe 19 0", "swipe 50 50", "swipe 50 -50");
        Assert.Equal(new Vector3(1, 3), Find<Ball>().transform.position);
        // One held drag, moved by hand frame by frame: the rightward step starts a slide and the
        // downward step lands a frame later, during it, so after a second only the slide to (4, 3)
        // shows.
        Input.mousePosition = new Vector3(400, 400);
        Input.mouse = Input.mouseDown = true;
        Program.Wait(Program.FrameTime);
        Input.mousePosition += new Vector3(100, 0);
        Program.Wait(Program.FrameTime);
        Input.mousePosition += new Vector3(0, -100);
        Program.Wait(Program.FrameTime);
        Input.mouse = false;
        Program.Wait(1);
        Assert.Equal(new Vector3(4, 3), Find<Ball>().transform.position);
    }

    [Fact]
    public void LevelStartsAtTheSavedLevelWithTheAlternativeBall()
    {
        Start("rs", 2);
        var manager = Find<GameManager>();
        // Saved level 2 is shown as LEVEL 3, one above the stored value.
        Assert.Equal("LEVEL 3", Find<RS.UI>().levelText.text);
        Assert.Equal(10, manager.splatAvaiable);
        Assert.NotNull(Find<Ball>().GetComponent<DOTweenAnimation>());
        // The level colour comes from the config palette and is copied to the hit effect's
        // particles.
        Assert.Contains(manager.color, GameConfig.instance.baseData.colors);
        Assert.Equal(manager.color, manager.hitEffect.GetComponent<ParticleSystem>().startColor);
    }

    [Fact]
    public void WinSavesAndLoadsTheNextLevelAndAdsWaitForTheFrequency()
    {
        Start("rs", 0);
        int ads = InterstitialAd.shown;
        // Level 0 is won by one swipe right; the win saves LEVEL 1 at once, and the next level
        // loads within half a second.
        Run("swipe 100 0");
        Assert.True(Find<GameManager>().victoryFx.activeSelf);
        Assert.Equal(1, RS.UI.LEVEL);
        Run("wait 0.5");
        Assert.Equal("LEVEL 2", Find<RS.UI>().levelText.text);
        // After the first win no ad is shown yet; winning again with a right and a down swipe
        // brings the ad.
        Assert.Equal((ads, 1), (InterstitialAd.shown, GameManager.deathCount));
        Run("swipe 100 0", "swipe 0 -100", "wait 1");
        Assert.Equal((ads + 1, 2), (InterstitialAd.shown, RS.UI.LEVEL));
    }

    [Fact]
    public void SkipShowsAnAdThenPaintsOverFramesAndWrapsAfterTheLastLevel()
    {
        Start("rs", 4);
        int ads = InterstitialAd.shown;
        // Skip shows an ad at once, but painting runs over frames, so right after the click
        // between 1 and 14 blocks are still unpainted; since saved level 4 is the last, the win
        // wraps LEVEL to 0.
        Run("click UI Skip");
        Assert.Equal(ads + 1, InterstitialAd.shown);
        Assert.InRange(Find<GameManager>().splatAvaiable, 1, 14);
        Run("wait 0.5");
        Assert.All(Floor, b => Assert.True(b.isSplat));
        Assert.True(Find<GameManager>().isVictory);
        Assert.Equal(0, RS.UI.LEVEL);
    }

    [Fact]
    public void CountdownTicksInTheLastSecondsThenEndsTheGame()
    {
        Start("rs", 2);
        var ui = Find<RS.UI>();
        Run("wait 5");
        Assert.Equal("30", ui.timeCounter.text);
        Run("swipe 100 0", "wait 23.5");
        Assert.Equal("5", ui.timeCounter.text);
        var played = Find<AudioSource>().played;
        // No Timer sound has played by the time the counter shows 5; the next two seconds give
        // exactly two.
        Assert.DoesNotContain(played, c => c.name == "Timer");
        Run("wait 2");
        Assert.Equal(2, played.Count(c => c.name == "Timer"));
        Run("wait 4");
        Assert.True(ui.gameoverPanel.activeSelf);
        // Game over freezes time with timeScale 0, counts one death and leaves the filler about
        // empty.
        Assert.Equal((0f, 1), (Time.timeScale, GameManager.deathCount));
        Assert.InRange(ui.filler.fillAmount, -0.01f, 0.01f);
    }

    [Fact]
    public void RestartReloadsTheLevelAfterAnAdAndRestartWithoutAdsWithout()
    {
        Start("rs", 2);
        int ads = InterstitialAd.shown;
        // RestartWithoutAds reloads the level, back to ten unpainted blocks, with no ad; Restart
        // does the same after one ad.
        Run("swipe 100 0", "click UI RestartWithoutAds", "wait 0.1");
        Assert.Equal((10, ads), (Find<GameManager>().splatAvaiable, InterstitialAd.shown));
        Run("swipe 100 0", "click UI Restart", "wait 0.1");
        Assert.Equal((10, ads + 1), (Find<GameManager>().splatAvaiable, InterstitialAd.shown));
    }

    [Fact]
    public void InspectorButtonsEditTheBlocks()
    {
        Start("rs", 2);
        // Switch on the block at 0,0, which sits at local (0, 0, 1), makes it walkable on layer 1.
        Run("click 0,0 Switch");
        var corner = Object.FindObjectsOfType<Block>().Single(b => b.transform.localPosition == new Vector3(0, 0, 1));
        Assert.Equal((true, 1), (corner.walkable, corner.gameObject.layer));
        Run("click UI WhiteAll");
        Assert.Empty(Floor);
        Run("click UI BlackAll");
        Assert.Equal(30, Floor.Length);
        corner.walkable = false;
        corner.GetComponent<MeshRenderer>().sharedMaterial = GameConfig.instance.baseData.black;
        // ReValidate is expected to set walkable back from the black shared material, undoing the
        // hand edit.
        Run("click UI ReValidate");
        Assert.True(corner.walkable);
    }

    [Fact]
    public void GenerateMapLaysEitherAlphaAndRemoveDoublesDropsFloorOverWalls()
    {
        Start("rs", 2);
        var floor = GameObject.Find("Floor").GetComponent<MapGeneration>();
        floor.inverse = false;
        Run("click Floor GenerateMap");
        Assert.Equal((20, 20), (Floor.Length, floor.transform.childCount));
        floor.inverse = true;
        Run("click Floor GenerateMap", "click Walls GenerateMap");
        Assert.Equal(30, Object.FindObjectsOfType<Block>().Length);
        floor.inverse = false;
        // With the walls generated, RemoveDoubles drops all walkable floor, as each floor block
        // lies over a wall.
        Run("click Floor GenerateMap", "click UI RemoveDoubles");
        Assert.Empty(Floor);
    }
}
