// One short test a job of ../shared/JOBS.md, through the example's scenes and commands.
using UnityEngine;
using Xunit;

public class JobTests
{
    [Fact]
    public void StartMenuPlayQuit()
    {
        // With no commands the game is left at the main menu, and every log line it prints is
        // stamped with the game time.
        Play.Begin();
        Assert.Contains("0.00 scene Main Menu", Play.Output());
        Play.Do("play");
        // Both lines must be next to each other and in this order: the select sound, then the
        // level load stamped 0.02.
        Assert.Contains("sound select\n0.02 scene Level 1", Play.Output());
        Play.Do("quit");
        // Quitting prints nothing the test reads, so the engine's quit flag is checked instead.
        Assert.True(Engine.quit);
    }

    [Fact]
    public void RunAndTurn()
    {
        Play.Begin("play", "right 30");
        Assert.Contains("Alex plays Alex_Run", Play.Output());
        Assert.True(Play.Alex.transform.position.x > 1);
        // Facing is read from the scale's x sign: 1 while running right, and -1 after turning
        // left.
        Assert.Equal(1, Play.Alex.transform.localScale.x);
        Play.Do("left 60");
        Assert.True(Play.Alex.transform.position.x < 0);
        Assert.Equal(-1, Play.Alex.transform.localScale.x);
        Play.Do("wait 30");
        // The log is split before every line whose stamp begins with 0., and the piece before the
        // last one, once trimmed, must end with the idle animation line.
        Assert.EndsWith("Alex plays Alex_Idle", Play.Output().Split("\n0.")[^2].Trim());
    }

    [Fact]
    public void JumpAndLand()
    {
        // The 20 waited steps let Alex stand on the ground before the jump key is pressed, since a
        // jump from the air gives nothing.
        Play.Begin("play", "wait 20", "up 2");
        Assert.Contains("Alex plays Alex_Jump", Play.Output());
        Play.Do("wait 10");
        Assert.True(Play.Alex.transform.position.y > 2);
        Play.Do("wait 30");
        // A height of 0.5 is where Alex rests on the ground, the same height Put uses by default,
        // checked to two decimals.
        Assert.Equal(0.5f, Play.Alex.transform.position.y, 2);
        // Only lines stamped from 0.5 s on are counted, so a landing logged before the jump is
        // left out and exactly one landing after it is expected.
        Assert.Equal(1, Play.Count("sound landing", 0.5f));
    }

    [Fact]
    public void Attack()
    {
        Play.Begin("play");
        // Alex is put at the cow's x at the default height, so the single attack that follows
        // lands on it.
        Play.Put(Play.Find("Enemy").transform.position.x);
        Play.Do("space");
        string output = Play.Output();
        Assert.Contains("sound onHit", output);
        Assert.Contains("Cow plays Cow_Hurt", output);
        Assert.Contains("sound hit1", output);
        Assert.Contains("Alex plays Alex_Attack", output);
    }

    [Theory]
    [InlineData("Enemy", "Cow", "cowDie")]
    [InlineData("Enemy2", "Pig", "pigDie")]
    [InlineData("Enemy3", "Sheep", "sheepDie")]
    [InlineData("Enemy4", "Snake", "snakeDie")]
    [InlineData("Enemy5", "Bear", "bearDie")]
    [InlineData("Enemy6", "Frog", "frogDie")]
    public void AnimalsGetHurtAndDie(string tag, string name, string death)
    {
        Play.Begin("play");
        GameObject animal = Play.Find(tag);
        // Kill strikes twice from on top of the animal, which is enough to go from hurt to dead.
        Play.Kill(tag);
        string output = Play.Output();
        Assert.Contains($"{name} plays {name}_Hurt", output);
        Assert.Contains($"{name} Bar shown", output);
        Assert.Contains($"{name} plays {name}_Dead", output);
        Assert.Contains("sound " + death, output);
        // A dead animal's body stops taking part in physics at once, before it is hidden.
        Assert.False(animal.GetComponent<Rigidbody2D>().simulated);
        // After 250 more steps the animal object itself must be inactive.
        Play.Do("wait 250");
        Assert.False(animal.activeSelf);
    }

    [Theory]
    [InlineData("Enemy", "Cow")]
    [InlineData("Enemy2", "Pig")]
    [InlineData("Enemy3", "Sheep")]
    [InlineData("Enemy4", "Snake")]
    [InlineData("Enemy5", "Bear")]
    [InlineData("Enemy6", "Frog")]
    public void AnimalsPatrolAndBite(string tag, string name)
    {
        Play.Begin("play", "wait 50");
        GameObject animal = Play.Find(tag);
        // After 50 steps each animal is expected to be turned to face left, a y rotation of -180,
        // and its x then falls while it walks.
        Assert.Equal(-180, animal.transform.eulerAngles.y);
        float x = animal.transform.position.x;
        Play.Do("wait 5");
        Assert.True(animal.transform.position.x < x);
        // Alex is put 1.6 to the left of the animal, in its path, so it stops and bites within the
        // next 40 steps.
        Play.Put(animal.transform.position.x - 1.6f);
        Play.Do("wait 40");
        Assert.Contains($"{name} plays {name}_Attack", Play.Output());
        // A bite takes 10 of the 100 health points.
        Assert.Contains("Health Bar 90/100", Play.Output());
        Assert.Contains("sound alexHurt", Play.Output());
    }

    [Fact]
    public void PigLaser()
    {
        Play.Begin("play", "wait 60");
        GameObject pig = Play.Find("Enemy2");
        // A y rotation of 0 means the pig faces +x, so Alex is put 3.5 ahead of it whichever way
        // it faces.
        Play.Put(pig.transform.position.x + (pig.transform.eulerAngles.y == 0 ? 3.5f : -3.5f));
        Play.Do("wait 20");
        float x = pig.transform.position.x;
        Play.Do("wait 20");
        // While it shoots, the pig holds still, so its x must be unchanged after the next 20
        // steps.
        Assert.Equal(x, pig.transform.position.x);
        Play.Do("wait 40");
        Assert.Contains("XRay shown", Play.Output());
        Assert.Contains("sound laserShooting", Play.Output());
        // The laser hit takes 30 health points, and the beam is hidden again afterwards.
        Assert.Contains("Health Bar 70/100", Play.Output());
        Assert.Contains("XRay hidden", Play.Output());
    }

    [Fact]
    public void SnakeVenom()
    {
        Play.Begin("play", "wait 60");
        GameObject snake = Play.Find("Enemy4");
        Play.Put(snake.transform.position.x + (snake.transform.eulerAngles.y == 0 ? 3.5f : -3.5f));
        Play.Do("wait 150");
        // Exactly four venom copies are expected to appear in 150 steps with Alex held 3.5 ahead
        // of the snake.
        Assert.Equal(4, Play.Count("Venom(Clone) shown"));
        Assert.Contains("Health Bar 90/100", Play.Output());
    }

    [Fact]
    public void HealthAndGameOver()
    {
        Play.Begin("play");
        Play.Put(Play.Find("Enemy").transform.position.x);
        // Left standing on the cow for 600 steps, Alex is bitten until health reaches 0, which
        // brings the game over panel, sound and death animation.
        Play.Do("wait 600");
        string output = Play.Output();
        Assert.Contains("Health Bar 0/100", output);
        Assert.Contains("Game Over Panel shown", output);
        Assert.Contains("sound gameOver", output);
        Assert.Contains("Alex plays Alex_Dead", output);
        Assert.False(Play.Alex.GetComponent<PlayerController>().enabled);
        Assert.False(Play.Alex.GetComponent<Rigidbody2D>().simulated);
    }

    [Fact]
    public void ClimbALadder()
    {
        Play.Begin("play");
        // The ladder stands at x 74; holding up climbs it.
        Play.Put(74);
        Play.Do("up 40");
        Assert.True(Play.Alex.transform.position.y > 3);
        // Gravity is switched off while Alex is on the ladder.
        Assert.Equal(0, Play.Alex.GetComponent<Rigidbody2D>().gravityScale);
        Play.Do("up 60", "wait 60");
        // After Alex climbs off the top and waits, gravity is back at its normal scale of 10, and
        // Alex is down on the ground at 0.5 again.
        Assert.Equal(10, Play.Alex.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(0.5f, Play.Alex.transform.position.y, 2);
    }

    [Fact]
    public void SwingOnAVine()
    {
        Play.Begin("play");
        // The vine hangs near x 79; running into it hands Alex to the swing, which disables the
        // player controller and lifts Alex above 1.5.
        Play.Put(79);
        Play.Do("right 10", "wait 10");
        Assert.False(Play.Alex.GetComponent<PlayerController>().enabled);
        Assert.True(Play.Alex.transform.position.y > 1.5f);
        Play.Do("space");
        Assert.True(Play.Alex.GetComponent<PlayerController>().enabled);
        // Letting go with space turns the controls back on and throws Alex right at more than 10
        // units per second.
        Assert.True(Play.Alex.GetComponent<Rigidbody2D>().velocity.x > 10);
        Assert.Contains("Alex plays Alex_Jump", Play.Output());
    }

    [Fact]
    public void CollectCrystals()
    {
        Play.Begin("play");
        // The cow is moved onto the first crystal to show that only Alex collects it.
        Play.Find("Enemy").transform.position = new Vector3(14, 2.5f);
        Play.Do("wait 2");
        Assert.DoesNotContain("Crystal 1 hidden", Play.Output());
        Play.Put(14, 2.5f);
        Play.Do("wait 2");
        Assert.Contains("Crystal 1 hidden", Play.Output());
        Assert.Contains("Crystal Icon 1 shown", Play.Output());
        Assert.Contains("sound collectCrystal", Play.Output());
        // Crystals gathers the remaining crystals, including the one the bear carries.
        Play.Crystals();
        Assert.Contains("Crystal 3 hidden", Play.Output());
        Assert.Contains("Crystal Icon 3 shown", Play.Output());
    }

    [Fact]
    public void DoorsToTheNextLevel()
    {
        Play.Begin("play", "wait 10");
        Play.Put(14, 2.5f);
        Play.Do("wait 2");
        Play.Put(26, 2.5f);
        Play.Do("wait 2");
        // The door is at x 130; with the crystals at 14 and 26 taken, the level 1 door opens and
        // level 2 loads.
        Play.Put(130);
        Play.Do("wait 2");
        Assert.Contains("sound levelComplete", Play.Output());
        Assert.Contains("scene Level 2", Play.Output());
        // The level 2 door needs all four crystals, so Crystals is used to gather them before
        // going through it.
        Play.Crystals();
        Play.Put(130);
        Play.Do("wait 2");
        Assert.Contains("scene Level 3", Play.Output());
    }

    [Fact]
    public void Victory()
    {
        Play.Level(3);
        Play.Crystals();
        Play.Put(130);
        // The door on level 3 leads to victory, which is expected within 160 steps.
        Play.Do("wait 160");
        string output = Play.Output();
        Assert.Contains("Win Panel shown", output);
        Assert.Contains("sound winBGM", output);
        Assert.Contains("Alex hidden", output);
        Assert.Contains("sound win", output);
    }

    [Fact]
    public void PanelButtons()
    {
        Play.Begin("help");
        // The help panel opens at time 0, before the select sound at 0.02, on the line just after
        // it.
        Assert.Contains("Help Panel shown\n0.02 sound select", Play.Output());
        Play.Do("close");
        Assert.Contains("Help Panel hidden", Play.Output());
        Play.Do("play", "help", "close");
        Assert.Equal(2, Play.Count("Help Panel shown"));
        Assert.Equal(2, Play.Count("Help Panel hidden"));
        Play.Do("restart");
        // Output covers everything since Begin, so the counts add up across commands: restart is
        // the second load of level 1.
        Assert.Equal(2, Play.Count("scene Level 1"));
        Play.Do("menu");
        Assert.Equal(2, Play.Count("scene Main Menu"));
        Play.Do("play", "play", "back");
        Assert.Equal(4, Play.Count("scene Level 1"));
    }

    [Fact]
    public void PressurePlates()
    {
        Play.Begin("play");
        // At finds the moving block by its collider 5 units above the plate before Alex steps on
        // it.
        GameObject trick = Play.At(88, 5);
        Play.Put(88);
        Play.Do("wait 60");
        Assert.Contains("sound buttonPress", Play.Output());
        // Stepping on the plate at x 88 moves the block 3 units, to x 91.
        Assert.Equal(91, trick.transform.position.x, 3);
    }

    [Fact]
    public void FallingTiles()
    {
        Play.Begin("play");
        // The tile under x 103.5 drops with Alex on it, and Alex falls below ground height.
        GameObject tile = Play.At(103.5f, -0.25f);
        Play.Put(103.5f);
        Play.Do("wait 10");
        Assert.True(tile.transform.position.y < -0.25f);
        Assert.True(Play.Alex.transform.position.y < 0);
        Play.Do("wait 140");
        // The conversion of the object to bool tells whether it still exists: it must still be
        // there after 150 steps and gone 10 steps later.
        Assert.True(tile);
        Play.Do("wait 10");
        Assert.False(tile);
    }

    [Fact]
    public void FallingSteel()
    {
        Play.Begin("play");
        // Standing at x 112 drops a steel copy, whose hit takes 15 health points.
        Play.Put(112);
        Play.Do("wait 100");
        string output = Play.Output();
        Assert.Contains("Steel(Clone) shown", output);
        Assert.Contains("Health Bar 85/100", output);
        Assert.Contains("sound metalHit", output);
    }

    [Fact]
    public void FallingOffTheLevel()
    {
        // Running left for 150 steps goes off the edge of the level and costs all 100 health; x
        // 136 is a second drop.
        Play.Begin("play", "left 150");
        Assert.Contains("Health Bar 0/100", Play.Output());
        Assert.False(Play.Alex.GetComponent<Rigidbody2D>().simulated);
        Play.Begin("play");
        Play.Put(136);
        Play.Do("wait 100");
        Assert.Contains("Health Bar 0/100", Play.Output());
    }

    [Fact]
    public void CageTree()
    {
        Play.Begin("play");
        // At x 120 the tree cage catches Alex within 5 steps and releases the controls before 105
        // steps.
        Play.Put(120);
        Play.Do("wait 5");
        Assert.Contains("sound treeBranch", Play.Output());
        Assert.False(Play.Alex.GetComponent<PlayerController>().enabled);
        Play.Do("wait 100");
        Assert.True(Play.Alex.GetComponent<PlayerController>().enabled);
    }

    [Fact]
    public void OneSoundManagerAndCanvas()
    {
        Play.Begin();
        SoundEffectsManager sounds = SoundEffectsManager.instance;
        PersistCanvas canvas = PersistCanvas.instance;
        // Both objects must survive the load of the level as the same instances and stay active.
        Play.Do("play", "wait 2");
        Assert.Same(sounds, SoundEffectsManager.instance);
        Assert.Same(canvas, PersistCanvas.instance);
        Assert.True(sounds.gameObject.activeInHierarchy);
    }

    [Fact]
    public void EditorGizmos()
    {
        Play.Begin("play", "gizmos");
        // The gizmos command prints each gizmo drawn; this is the exact green ray expected between
        // those two points.
        Assert.Contains("gizmo RGBA(0, 1, 0, 1) ray from (8.60, 0.50) to (8.60, 10.50)", Play.Output());
        Assert.Contains("wire sphere", Play.Output());
    }
}
