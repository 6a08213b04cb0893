/*
 * Drives the game through the test engine and checks the results. Each test boots from the base
 * class and advances simulated time with Engine.Run or Engine.Step. It then checks the active
 * scene, pooled objects, time scale, score, currency balance and the lines printed to the console.
 * Play chooses the mode and tutorial state through PlayerPrefs before running the first frames.
 * Tap is a simulated mouse press, and Under places a pooled object at the hammer's x so that a tap
 * lands on it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests : TestBase
{
    [Fact]
    public void SplashOpensGamePlay()
    {
        Engine.Run(0.1f);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.NotNull(Hammer.Instance);
    }

    [Fact]
    public void ClassicPinsSlideRightAndArePutAwayPastTen()
    {
        PinManager pm = Play();
        GameObject pin = pm.pinList.Single(p => p.activeSelf);
        float x = pin.transform.position.x;
        Engine.Run(0.2f);
        // A move of 1.3 in 0.2 s means the pin slides at 6.5 units per second; the check holds to
        // three decimal places.
        Assert.Equal(x + 1.3f, pin.transform.position.x, 3);
        float last = x;
        // last keeps the position from the step before the pin went inactive. The bound of 11 ends
        // the loop if the pin is never put away, and the InRange check then fails.
        while (pin.activeSelf && last < 11)
        {
            last = pin.transform.position.x;
            Engine.Step();
        }
        Assert.InRange(last, 9.8f, 10f);
    }

    [Fact]
    public void TapScoresOnAPinAndAMissEndsTheRunUnlessALifeIsHeld()
    {
        PinManager pm = Play();
        Under(pm.prefab, pm.pinList);
        Tap();
        Assert.Equal(1, ScoreManager.score);
        Assert.Contains("Sound: scoreCollect", Printed);
        // The life sits higher, at y 0.22, and the next tap collects it rather than scoring.
        Under(pm.lifePrefs, pm.lifeList, 0.22f);
        Tap();
        Assert.True(pm.lifeFound);
        // This tap hits nothing. The held life absorbs the miss, so 3 s later the run is still on
        // and lifeFound has been cleared.
        Tap();
        Assert.Contains("Sound: charFail", Printed);
        Engine.Run(3f);
        Assert.True(GlobalData.isInGamePlay);
        Assert.False(pm.lifeFound);
        // A second miss with no life ends the run between 0.9 s and 1.1 s after the tap, and the
        // high score keeps the single point.
        Tap();
        Engine.Run(0.9f);
        Assert.True(GlobalData.isInGamePlay);
        Engine.Run(0.2f);
        Assert.False(GlobalData.isInGamePlay);
        Assert.Equal(1, Stat.GetHighScore());
    }

    [Fact]
    public void StarCreditsOneAndTheLabelCountsUpToIt()
    {
        PinManager pm = Play();
        Under(pm.starPrefs, pm.starList, 0.22f);
        Tap();
        Assert.Equal(1, Balance);
        Assert.Contains("Sound: giveStar", Printed);
        // Right after the tap, only the shadow label shows the new count; the star label reappears
        // within 0.1 s with the same value.
        Assert.False(ScoreHandler.Instance.star.gameObject.activeSelf);
        Assert.Equal("1", ScoreHandler.Instance.starShadow.text);
        Engine.Run(0.1f);
        Assert.True(ScoreHandler.Instance.star.gameObject.activeSelf);
        Assert.Equal("1", ScoreHandler.Instance.star.text);
    }

    [Fact]
    public void SlowMotionSetsTimeToPointSevenAndEasesBack()
    {
        PinManager pm = Play();
        Under(pm.pwPrefs, pm.pwList, 0.22f);
        Tap();
        Assert.Equal(0.7f, Time.timeScale);
        Assert.Contains("Sound: slowdown", Printed);
        // The Time.time bound stops the loop if the scale never changes. The first change must be
        // a step to 0.75, not a jump straight to 1.
        while (Time.timeScale == 0.7f && Time.time < 10)
        {
            Engine.Step();
        }
        Assert.Equal(0.75f, Time.timeScale, 3);
        Engine.Run(1f);
        Assert.Equal(1f, Time.timeScale, 3);
    }

    [Fact]
    public void SpikesEndTheRun()
    {
        PinManager pm = Play();
        Under(pm.spikesPref, pm.spikesList, 0.094f);
        Tap();
        Assert.Contains("Sound: blast", Printed);
        Engine.Run(1.1f);
        Assert.False(GlobalData.isInGamePlay);
    }

    [Fact]
    public void WhackPairsEachSpawnWithAHoleAndTitlesTheMode()
    {
        PinManager pm = Play(1);
        Assert.Equal("WHACK", pm.modeName.text);
        // Over 150 frames, every active spawned object must map through listObs to an active hole
        // from holeList at the same local x.
        for (int i = 0; i < 150; i++)
        {
            Engine.Step();
            foreach (GameObject g in pm.pinList.Concat(pm.bottleList).Concat(pm.bulbList).Concat(pm.starList).Concat(pm.spikesList).Where(g => g.activeSelf))
            {
                GameObject hole = pm.listObs[g];
                Assert.True(hole.activeSelf && pm.holeList.Contains(hole));
                Assert.Equal(g.transform.localPosition.x, hole.transform.localPosition.x);
            }
        }
        // More than one entry shows that pairs were recorded for several spawns, not only one.
        Assert.True(pm.listObs.Count > 1);
    }

    [Fact]
    public void PurchaseGivesAndTakesAndATakeAboveTheBalanceSoundsAndLeavesIt()
    {
        Visit("Purchase");
        Cmd("FB GiveCurrency 10");
        Engine.Run(1f);
        // Give and take need about a second of frames before the shadow label shows the new
        // balance.
        Assert.Equal("10", PurchasePage.Instance.UIStarShadow.text);
        Cmd("FB TakeCurrency 4");
        Engine.Run(1f);
        Assert.Equal(6, Balance);
        Assert.Equal("6", PurchasePage.Instance.UIStarShadow.text);
        // A take of 500 against a balance of 6 is refused. The balance stays, the sound plays and
        // the Wallet animation runs.
        Cmd("FB TakeCurrency 500");
        Engine.Run(0.2f);
        Assert.Equal(6, Balance);
        Assert.Contains("Sound: notEnoughCurrency", Printed);
        Assert.True(GameObject.Find("Wallet").GetComponent<Animation>().isPlaying);
    }

    [Fact]
    public void WheelTurnsWithinFiveSeconds()
    {
        Visit("IncentiveWheel");
        Engine.Run(5f);
        Assert.True(GameObject.Find("Wheel").transform.eulerAngles.z < 0);
    }

    [Fact]
    public void PoolReusesPutAwayObjectsAndGrowsWhenAllAreOut()
    {
        PinManager pm = Play();
        Engine.Run(10f);
        // After 10 s of play, the pin pool holds 10 objects.
        Assert.Equal(10, pm.pinList.Count);
        // With every spike object active, Object cannot reuse one. The count of 4 shows it added
        // one, inactive and parented under the given transform.
        pm.spikesList.ForEach(g => g.SetActive(true));
        GameObject extra = ObjectPool.Get.Object(pm.spikesPref, pm.transform, pm.spikesList);
        Assert.Equal(4, pm.spikesList.Count);
        Assert.False(extra.activeSelf);
        Assert.Same(pm.transform, extra.transform.parent);
    }

    [Fact]
    public void StoreRefusesOnlyATakeAboveTheBalance()
    {
        Visit("Purchase");
        PlayerPrefs.SetInt("vc", 10);
        // Taking exactly the whole balance is allowed and leaves 0 with no refusal sound.
        Cmd("FB TakeCurrency 10");
        Engine.Run(1f);
        Assert.Equal(0, Balance);
        Assert.DoesNotContain("notEnoughCurrency", Printed);
        // The refusal shows up without running any frames, so it happens during the command
        // itself.
        Cmd("FB TakeCurrency 1");
        Assert.Equal(0, Balance);
        Assert.Contains("Sound: notEnoughCurrency", Printed);
    }

    [Fact]
    public void TutorialTapsCountOnlyWithSomethingOnTheLanding()
    {
        PinManager pm = Play(0, 0);
        // This first tap lands on nothing, yet the later check finds no charFail sound.
        Tap();
        Under(pm.prefab, pm.pinList);
        Engine.Step();
        Assert.True(pm.tapHand.activeSelf);
        Tap();
        Assert.Equal(1, ScoreManager.score);
        // A tap that misses during the tutorial neither plays the fail sound nor ends the run
        // within 1.2 s.
        Tap();
        Engine.Run(1.2f);
        Assert.DoesNotContain("charFail", Printed);
        Assert.True(GlobalData.isInGamePlay);
    }
}
