// The rules that the jobs rest on, grouped by the part of the game they belong to.
using System.Linq;
using UnityEngine;
using Xunit;

public class AnimalRules
{
    [Fact]
    public void DeathRunsOnceAndTheAnimalIsHiddenFiveSecondsLater()
    {
        Play.Begin("play");
        var cow = Play.Find("Enemy").GetComponent<Enemy>();
        // Each of the three hits alone is more than the cow's health, yet the death sound and the
        // death animation must each be logged once.
        cow.TakeDamage(60);
        cow.TakeDamage(60);
        cow.TakeDamage(60);
        Assert.Equal(1, Play.Count("sound cowDie"));
        Assert.Equal(1, Play.Count("Cow plays Cow_Dead"));
        Play.Do("wait 250");
        // The cow is still active after 250 steps; the stamp 5.04 puts its hiding on the very next
        // step.
        Assert.True(cow.gameObject.activeSelf);
        Play.Do("wait 1");
        Assert.Contains("5.04 Cow hidden", Play.Output());
    }

    [Fact]
    public void TheFloatingBarHidesThreeSecondsAfterTheLastHit()
    {
        Play.Begin("play");
        var cow = Play.Find("Enemy").GetComponent<Enemy>();
        cow.TakeDamage(10);
        Play.Do("wait 50");
        cow.TakeDamage(10);
        Play.Do("wait 200");
        // The second hit, 50 steps later while the bar is still up, must not log a second shown
        // line.
        Assert.Equal(1, Play.Count("Cow Bar shown"));
        // Single demands exactly one hidden line; its stamp 4.04 is three seconds after the second
        // hit, not the first.
        Assert.Equal("4.04 Cow Bar hidden", Play.Output().Split('\n').Single(l => l.EndsWith("Cow Bar hidden")));
    }

    [Fact]
    public void TheWalkResumesHalfASecondAfterAHitOnlyIfTheAnimalMoved()
    {
        Play.Begin("play", "wait 5");
        var cow = Play.Find("Enemy").GetComponent<Enemy>();
        cow.TakeDamage(10);
        Play.Do("wait 26");
        // Counting from 0.5 s, about half a second after the hit, exactly one walk line must
        // appear by step 26.
        Assert.Equal(1, Play.Count("Cow plays Cow_Walk", 0.5f));
        Play.Put(cow.transform.position.x);
        Play.Do("wait 30");
        cow.TakeDamage(10);
        Play.Do("wait 26");
        // With Alex put on the cow before the second hit, no walk line may appear from 1.2 s on.
        Assert.Equal(0, Play.Count("Cow plays Cow_Walk", 1.2f));
    }

    [Fact]
    public void AnAnimalPatrolsBetweenItsMarkers()
    {
        Play.Begin("play");
        Transform cow = Play.Find("Enemy").transform;
        float least = 99, most = 0;
        for (int i = 0; i < 50; i++)
        {
            Play.Do("wait 10");
            // Each of the 50 samples, 10 steps apart, keeps the smallest and largest x seen so
            // far; least starts at 99, so the first sample replaces it.
            least = Mathf.Abs(least) < cow.position.x ? least : cow.position.x;
            most = most > cow.position.x ? most : cow.position.x;
        }
        // These ranges are the two turning points of the patrol.
        Assert.InRange(least, 5.4f, 6);
        Assert.InRange(most, 10, 10.6f);
    }

    [Fact]
    public void TheCowWaitsBeforeItBitesAndWalksAgainAfterAlexLeaves()
    {
        Play.Begin("play", "wait 50");
        Transform cow = Play.Find("Enemy").transform;
        Play.Put(cow.position.x - 1.6f);
        Play.Do("wait 20");
        // No bite has landed 20 steps after Alex arrives, but one has by step 30, and a second by
        // 50 steps after that.
        Assert.DoesNotContain("Health Bar 90/100", Play.Output());
        Play.Do("wait 10");
        Assert.Contains("Health Bar 90/100", Play.Output());
        Play.Do("wait 50");
        Assert.Contains("Health Bar 80/100", Play.Output());
        float x = cow.position.x;
        Play.Put(0);
        Play.Do("wait 20");
        // After Alex moves away, the cow holds its place for 20 steps and walks again by step 30.
        Assert.Equal(x, cow.position.x);
        Play.Do("wait 10");
        Assert.NotEqual(x, cow.position.x);
    }

    [Fact]
    public void TheSnakesDeathStopsItsVenom()
    {
        Play.Begin("play", "wait 60");
        GameObject snake = Play.Find("Enemy4");
        Play.Put(snake.transform.position.x + (snake.transform.eulerAngles.y == 0 ? 3.5f : -3.5f));
        Play.Do("wait 40");
        // One venom has been fired by step 40; once the snake takes 100 damage, the count must
        // stay at one over 100 more steps.
        Assert.Equal(1, Play.Count("Venom(Clone) shown"));
        snake.GetComponent<Enemy4>().TakeDamage(100);
        Play.Do("wait 100");
        Assert.Equal(1, Play.Count("Venom(Clone) shown"));
    }

    [Fact]
    public void AVenomThatMissesIsGoneOnArrival()
    {
        Play.Begin("play", "wait 60");
        GameObject snake = Play.Find("Enemy4");
        // ahead is 1 when the snake faces +x and -1 otherwise, as in the other snake tests.
        float ahead = snake.transform.eulerAngles.y == 0 ? 1 : -1;
        Play.Put(snake.transform.position.x + ahead * 3.5f);
        Play.Do("wait 15");
        Play.Put(snake.transform.position.x + ahead * 3.5f, 6);
        // Alex is lifted to y 6 and taken out of physics, so the venom flies below without
        // hitting.
        Play.Alex.GetComponent<Rigidbody2D>().simulated = false;
        Play.Do("wait 30");
        // Nothing may be left 2 units ahead of the snake at venom height, and no bite damage may
        // be logged.
        Assert.Null(Play.At(snake.transform.position.x + ahead * 2, 0.7f));
        Assert.DoesNotContain("Health Bar 90/100", Play.Output());
    }
}

public class PlayerRules
{
    [Fact]
    public void AttacksWaitForTheCooldownAndTakeTurnsWithTheirSounds()
    {
        // The second space comes inside the cooldown and is dropped, so three attacks land, and
        // their sounds alternate starting with hit1.
        Play.Begin("play", "wait 20", "space", "space", "wait 20", "space", "wait 20", "space");
        Assert.Equal(2, Play.Count("sound hit1"));
        Assert.Equal(1, Play.Count("sound hit2"));
        // Each line reads "time sound name", so the third word is the sound's name.
        Assert.Equal(new[] { "hit1", "hit2", "hit1" }, Play.Output().Split('\n').Where(l => l.Contains(" sound hit")).Select(l => l.Split(' ')[2]));
    }

    [Fact]
    public void NoAttackOrJumpWhileOnALadder()
    {
        Play.Begin("play", "wait 20");
        Play.Put(74);
        // On the ladder, space neither attacks nor jumps, and the climb flag stays set.
        Play.Do("up 5", "space", "wait 20");
        Assert.DoesNotContain("sound hit1", Play.Output());
        Assert.DoesNotContain("Alex plays Alex_Jump", Play.Output());
        Assert.True(Play.Alex.GetComponent<LadderMovement>().isClimbing);
    }

    [Fact]
    public void NoJumpInTheAirNorWithinAThirdOfASecond()
    {
        // A jump key pressed straight after the level loads gives no jump.
        Play.Begin("play", "up 2", "wait 5");
        Assert.DoesNotContain("Alex plays Alex_Jump", Play.Output());
        // Only the first of these two presses jumps; the second comes 5 steps later, in the air.
        Play.Do("wait 20", "up 2", "wait 5", "up 2", "wait 40");
        Assert.Equal(1, Play.Count("Alex plays Alex_Jump"));
        Play.Do("up 2");
        // After 40 steps Alex is back on the ground and the key jumps again.
        Assert.Equal(2, Play.Count("Alex plays Alex_Jump"));
    }

    [Fact]
    public void DeathShowsTheGameOverPanelOnceAndStopsTheControls()
    {
        Play.Begin("play", "wait 5");
        var health = Play.Alex.GetComponent<CharacterHealth>();
        health.TakeDamage(100);
        // Further damage after death still plays the hurt sound, but the game over panel and its
        // sound appear once.
        health.TakeDamage(10);
        Assert.Equal(1, Play.Count("Game Over Panel shown"));
        Assert.Equal(1, Play.Count("sound gameOver"));
        Assert.Equal(2, Play.Count("sound alexHurt"));
        Play.Do("wait 24");
        // The body stays simulated for 24 steps after death; by the end of the 30 steps of right
        // input it is switched off and Alex has not moved from x 0.
        Assert.True(Play.Alex.GetComponent<Rigidbody2D>().simulated);
        Play.Do("right 30");
        Assert.False(Play.Alex.GetComponent<Rigidbody2D>().simulated);
        Assert.Equal(0, Play.Alex.transform.position.x);
    }

    [Fact]
    public void TheCageTreeHoldsAlexTwoSecondsOnlyWhileItsTrapIsOn()
    {
        Play.Begin("play");
        Play.Put(120);
        Play.Do("wait 95");
        // The cage holds Alex for more than 95 steps and less than 105.
        Assert.False(Play.Alex.GetComponent<PlayerController>().enabled);
        Play.Do("wait 10");
        Assert.True(Play.Alex.GetComponent<PlayerController>().enabled);
        Play.Put(110);
        // Back at the tree after 200 steps elsewhere, Alex must not set the trap again: the branch
        // sound stays at one, and the tree light was hidden at 5.04.
        Play.Do("wait 200");
        Play.Put(120);
        Play.Do("wait 5");
        Assert.Equal(1, Play.Count("sound treeBranch"));
        Assert.Contains("5.04 Tree Light hidden", Play.Output());
    }

    [Fact]
    public void ACrystalCarriedByAnAnimalIsTakenOnlyOnceTheAnimalIsGone()
    {
        Play.Begin("play", "wait 10");
        GameObject bear = Play.Find("Enemy5");
        // The bear's crystal is the collider at the bear's position that carries CoinFollow, shown
        // at half scale.
        GameObject carried = Physics2D.OverlapCircleAll(bear.transform.position, 0.05f).First(c => c.GetComponent<CoinFollow>()).gameObject;
        Assert.Equal(0.5f, carried.transform.localScale.x);
        Play.Put(bear.transform.position.x - 3);
        Play.Do("wait 2");
        Play.Put(bear.transform.position.x);
        Play.Do("wait 2");
        // Walking over the bear while it lives does not collect its crystal.
        Assert.DoesNotContain("Crystal 3 hidden", Play.Output());
        Play.Kill("Enemy5");
        Play.Do("wait 260");
        // Once the bear is dead and hidden, the cow is moved onto the crystal to show it cannot
        // take it.
        Play.Find("Enemy").transform.position = carried.transform.position;
        Play.Do("wait 2");
        Assert.DoesNotContain("Crystal 3 hidden", Play.Output());
        Play.Put(carried.transform.position.x - 3);
        Play.Do("wait 2");
        Play.Put(carried.transform.position.x);
        Play.Do("wait 2");
        // Alex, walked onto it from 3 units to the left, does collect it.
        Assert.Contains("Crystal 3 Glow shown", Play.Output());
        Assert.Contains("Crystal Icon 3 shown", Play.Output());
    }
}

public class LevelRules
{
    [Fact]
    public void ADoorStaysShutWithACrystalMissing()
    {
        Play.Begin("play", "wait 10");
        Play.Put(14, 2.5f);
        Play.Do("wait 2");
        // One crystal is not enough to open the door at x 130.
        Play.Put(130);
        Play.Do("wait 10");
        Assert.DoesNotContain("scene Level 2", Play.Output());
        // Level 2 has a fourth crystal on the bear, so three are still not enough.
        Play.Level(2, "wait 10");
        Play.Put(14, 2.5f);
        Play.Do("wait 2");
        Play.Put(26, 2.5f);
        Play.Do("wait 2");
        Play.Put(99, 2.5f);
        Play.Do("wait 2");
        Play.Put(130);
        Play.Do("wait 10");
        Assert.DoesNotContain("scene Level 3", Play.Output());
    }

    [Fact]
    public void VictoryWinsOnce()
    {
        Play.Level(3);
        GameObject alex = Play.Alex;
        Play.Crystals();
        Play.Put(130);
        Play.Do("wait 2");
        // Alex is hidden by the win, so it is turned back on and walked onto the door again; the
        // win must still be logged once.
        alex.SetActive(true);
        Play.Put(125);
        Play.Do("wait 2");
        Play.Put(130);
        Play.Do("wait 160");
        Assert.Equal(1, Play.Count("Win Panel shown"));
        Assert.Equal(1, Play.Count("sound winBGM"));
        Assert.Equal(1, Play.Count("sound win"));
    }

    [Fact]
    public void ASteelCopyHurtsOnceAndIsGoneAfterTwoAndAHalfSeconds()
    {
        Play.Begin("play");
        Play.Put(112);
        // Alex sets off the steel at x 112, then moves aside while it falls.
        Play.Do("wait 20");
        Play.Put(115);
        Play.Do("wait 70");
        // Back beside the fallen copy, Alex hears it hit but loses no health, and it still lies at
        // the spot.
        Play.Put(112.6f);
        Play.Do("wait 15");
        Assert.Contains("sound metalHit", Play.Output());
        Assert.NotNull(Play.At(112, 0.25f));
        Assert.DoesNotContain("Health Bar 85/100", Play.Output());
        Play.Do("wait 40");
        // Forty steps later the copy is gone.
        Assert.Null(Play.At(112, 0.25f));
    }

    [Fact]
    public void Trigger4BringsItsTrickBackAndReArms()
    {
        Play.Begin("play");
        // The block above the plate at x 94 moves past 95 once the plate is pressed, even after
        // Alex steps off.
        GameObject trick = Play.At(94, 5);
        Play.Put(94);
        Play.Do("wait 2");
        Play.Put(0);
        Play.Do("wait 40");
        Assert.True(trick.transform.position.x > 95);
        Play.Do("wait 60");
        // After 60 more steps it is back exactly at 94, and a second press sounds the button
        // again.
        Assert.Equal(94, trick.transform.position.x);
        Play.Put(94);
        Play.Do("wait 2");
        Assert.Equal(2, Play.Count("sound buttonPress"));
    }

    [Fact]
    public void Trigger5GoesAndComesBackEachTimeSheStepsOn()
    {
        Play.Begin("play");
        GameObject trick = Play.At(96, 5);
        Play.Put(96);
        Play.Do("wait 50");
        // Each press sends the block at x 96 out past 98.9 and back to 96 within 110 steps.
        Assert.True(trick.transform.position.x > 98.9f);
        Play.Do("wait 60");
        Assert.Equal(96, trick.transform.position.x);
        Play.Put(0);
        Play.Do("wait 2");
        Play.Put(96);
        Play.Do("wait 40");
        // Stepping off and on again starts the trip a second time, with a second button sound.
        Assert.True(trick.transform.position.x > 97);
        Assert.Equal(2, Play.Count("sound buttonPress"));
    }

    [Fact]
    public void TheFirstPlatesMoveTheirTrickOnce()
    {
        Play.Begin("play");
        GameObject trick = Play.At(90, 5);
        Play.Put(90);
        Play.Do("wait 60");
        Play.Put(0);
        Play.Do("wait 2");
        Play.Put(90);
        Play.Do("wait 60");
        // A second press of the first plates leaves the block at 93, with no second button sound.
        Assert.Equal(93, trick.transform.position.x);
        Assert.Equal(1, Play.Count("sound buttonPress"));
    }
}
