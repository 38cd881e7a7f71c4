/*
 * Runs the intro and game scenes end to end by setting input and stepping engine frames. Every
 * test begins with Load, which resets the build scene list, seeds the random generator with 1 and
 * zeroes the movement axes before loading, so item placement and input repeat across runs.
 * StartGame adds one step and returns the scene's GameManagerScript. Small helpers such as Move,
 * Press, StandBy and PickUpModel are chained into longer sequences, and Until steps frames until a
 * condition holds or fails the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads a scene of examples/Play and drives it with the stand-in's input and frames.
public class GameTests
{
    /// <summary>
    /// The marker's expected position when nothing qualifies, compared exactly.
    /// </summary>
    static readonly Vector3 parked = new Vector3(-100, -100, -100);

    /// <summary>
    /// List order fixes the build indices: 0 is the intro and 1 is the game, as Load calls and
    /// buildIndex checks assume. Seed 1 makes RandomSpawn pick the same points every run, and
    /// zeroed axes stop an earlier test's Move from carrying over.
    /// </summary>
    static void Load(int scene)
    {
        SceneManager.scenesInBuild.Clear();
        SceneManager.scenesInBuild.Add(Scenes.Intro);
        SceneManager.scenesInBuild.Add(Scenes.Game);
        UnityEngine.Random.InitState(1);
        Move(0, 0, 0);
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// The extra step lets the loaded scene's objects start before the lookup.
    /// </summary>
    static GameManagerScript StartGame()
    {
        Load(1);
        Engine.Step();
        return Object.FindObjectOfType<GameManagerScript>();
    }

    /// <summary>
    /// The frame budget is seconds divided by deltaTime, so with a 0.02 s delta the default 120 s
    /// allows 6000 frames. The condition is checked before each step, so a condition that is
    /// already true costs no frames.
    /// </summary>
    static void Until(Func<bool> done, float seconds = 120)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < seconds / Time.deltaTime, "timed out");
            Engine.Step();
        }
    }

    /// <summary>
    /// Each access looks the object up again, so these stay valid after a scene reload.
    /// </summary>
    static Transform Player { get { return GameObject.FindGameObjectWithTag("Player").transform; } }
    static Interaction Hand { get { return Player.GetComponent<Interaction>(); } }
    static Transform Marker { get { return Object.FindObjectsOfType<SpriteRenderer>().First(s => s.name == "Marker(Clone)").transform; } }
    /// <summary>
    /// Only interactables with a non-empty IDList count, so these are the delivery targets.
    /// </summary>
    static Interactable[] Places { get { return Object.FindObjectsOfType<Interactable>().Where(i => i.IDList.Length > 0).ToArray(); } }

    static void Press(KeyCode key, float seconds)
    {
        Input.PressKey(key);
        Engine.Run(seconds);
    }

    /// <summary>
    /// Axes stay set after this returns, so a later call must zero them to stop the player.
    /// </summary>
    static void Move(float x, float y, float seconds = 0.1f)
    {
        Input.SetAxis("Horizontal", x);
        Input.SetAxis("Vertical", y);
        Engine.Run(seconds);
    }

    /// <summary>
    /// The offset puts the player beside the target, and one step lets the marker and interaction
    /// code see the new position.
    /// </summary>
    static void StandBy(Transform target)
    {
        Player.position = target.position + new Vector3(0.5f, 0, 2);
        Engine.Step();
    }

    /// <summary>
    /// The item is read before the press because picking up clears the point's item.
    /// </summary>
    static ItemSO PickUpModel()
    {
        var point = Object.FindObjectsOfType<SpawnPoint>().First(p => !p.IsEmpty());
        var item = point.GetComponent<Interactable>().item;
        StandBy(point.transform);
        Press(KeyCode.E, 0.04f);
        return item;
    }

    [Fact]
    public void IntroTypesTheStoryShowsTheItemsAndFadesIntoTheGame()
    {
        Load(0);
        var story = Object.FindObjectOfType<StartDialogue>();
        var text = story.GetComponent<Text>();
        Engine.Run(1);
        // After one second exactly five characters show, which fixes the typing pace.
        Assert.Equal(story.information.Substring(0, 5), text.text);
        Until(() => text.text.EndsWith("!"));
        // A line break is added between 0.9 and 1.1 seconds after the "!", which checks the pause
        // at the end of a sentence.
        Engine.Run(0.9f);
        Assert.EndsWith("!", text.text);
        Engine.Run(0.2f);
        Assert.EndsWith("!\n", text.text);
        Until(() => story.items[0].activeSelf);
        // The stored story holds literal backslash-n pairs, and the finished text shows them as
        // real line breaks.
        Assert.Equal(story.information.Replace("\\n", "\n"), text.text);
        Assert.False(story.items[1].activeSelf);
        Engine.Run(1);
        Assert.True(story.items[1].activeSelf);
        Engine.Run(2.5f);
        // Space starts the fade, so after one second alpha is part way, and the scene must switch
        // within about one more second.
        Press(KeyCode.Space, 1);
        Assert.InRange(story.fadeImage.color.a, 0.3f, 0.9f);
        Until(() => SceneManager.GetActiveScene().buildIndex == 1, 1);
    }

    [Fact]
    public void GameStartsAtDoorwayFiveAndCountsDownBeforeTimerOrMovement()
    {
        var game = StartGame();
        Assert.Equal(game.doorways[5].position.x, Player.position.x);
        Assert.Equal(game.rooms[2].transform.position, Object.FindObjectOfType<CameraScript>().targetPos);
        Move(1, 0, 0);
        var shown = new List<string>();
        Until(() =>
        {
            shown.Add(game.startText.text);
            return game.playPerm;
        });
        // Distinct keeps first-seen order, so the countdown must run 3, 2, 1, GO!, with the timer
        // blank and the player still even though the right axis was held from the start.
        Assert.Equal(new[] { "3", "2", "1", "GO!" }, shown.Distinct());
        Assert.Equal("", game.timerText.text);
        Assert.Equal(game.doorways[5].position.x, Player.position.x);
        Engine.Run(0.5f);
        Assert.True(Player.position.x > game.doorways[5].position.x);
    }

    [Fact]
    public void TimerTruncatesAboveTenThenRoundsInRedAndEndsTheGameAtZero()
    {
        var game = StartGame();
        Until(() => game.playPerm);
        Engine.Run(0.3f);
        // With 59.7 s left the display reads 59, so above ten the time is truncated. After a
        // further 54.1 s, 5.6 s remain and "6" shows, so below ten it is rounded, in red at size
        // 200.
        Assert.Equal("59", game.timerText.text);
        Engine.Run(54.1f);
        Assert.Equal("6", game.timerText.text);
        Assert.Equal(Color.red, game.timerText.color);
        Assert.Equal(200, game.timerText.fontSize);
        Assert.False(game.IsGameOver);
        // Six more seconds pass the limit, and the display ends at "0".
        Engine.Run(6);
        Assert.True(game.IsGameOver);
        Assert.Equal("0", game.timerText.text);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EndingTypesWinOnlyWhenEverySpawnPointIsEmpty(bool cleared)
    {
        var game = StartGame();
        if (cleared)
            foreach (var point in Object.FindObjectsOfType<SpawnPoint>())
                point.ClearSlot();
        Until(() => game.IsGameOver);
        var message = (cleared ? game.winString : game.loseString).Replace("\\n", "\n");
        // Only the first character shows at game over, so the message types out rather than
        // appearing at once.
        Assert.Equal(message.Substring(0, 1), game.endText.text);
        Assert.False(game.gameplayOBJ.activeSelf);
        var music = game.GetComponent<AudioSource>();
        Assert.Same(game.elevatorClip, music.clip);
        Assert.True(music.loop && music.isPlaying);
        Engine.Run(15);
        Assert.StartsWith(message + "\n", game.endText.text);
        // After 15 s the message is followed by a line break and more than twenty further
        // characters.
        Assert.True(game.endText.text.Length > message.Length + 20);
    }

    [Fact]
    public void ReloadKeyLoadsTheGameAgainAfterGameOver()
    {
        var game = StartGame();
        Until(() => game.IsGameOver);
        // Three idle seconds show the game does not reload by itself.
        Engine.Run(3);
        Assert.Same(game, Object.FindObjectOfType<GameManagerScript>());
        Press(game.reloadKey, 0.1f);
        var again = Object.FindObjectOfType<GameManagerScript>();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Until(() => again.playPerm);
        Engine.Run(0.3f);
        Assert.Equal("59", again.timerText.text);
    }

    [Fact]
    public void DoorwayMovesThePlayerToItsArrivalPointAndTheCameraEasesToThatRoom()
    {
        var game = StartGame();
        var camera = Object.FindObjectOfType<CameraScript>();
        Until(() => game.playPerm);
        Move(-1, 0, 0);
        // Walking left from doorway five lands on doorway three's x, and the camera target moves
        // from room 2 to room 1.
        Until(() => Player.position.x < 30, 5);
        Assert.Equal(game.doorways[3].position.x, Player.position.x);
        Assert.Equal(game.rooms[1].transform.position, camera.targetPos);
        Move(0, 0, 1);
        // After one second the camera is still between 20 and 30, so it eases. Five more seconds
        // bring it to 20, to one decimal place.
        Assert.InRange(camera.transform.position.x, 20.1f, 30);
        Engine.Run(5);
        Assert.Equal(20, camera.transform.position.x, 1);
    }

    [Fact]
    public void AxesGiveAVelocityScaledPerAxisAndTurnTheSprite()
    {
        var game = StartGame();
        Until(() => game.playPerm);
        var movement = Player.GetComponent<IsometricMovement>();
        var body = Player.GetComponent<Rigidbody2D>();
        var sprite = Player.GetComponent<SpriteRenderer>();
        var animator = Player.GetComponent<Animator>();
        Move(1, 1);
        // Diagonal input is normalised, so each axis gets about 0.707 of movementSpeed before its
        // multiplier. For example, a speed of 5 gives about 3.54 per axis.
        float speed = (float)Math.Sqrt(0.5) * movement.movementSpeed;
        Assert.Equal(speed * movement.inputMultiplier.x, body.velocity.x, 3);
        Assert.Equal(speed * movement.inputMultiplier.y, body.velocity.y, 3);
        Assert.True(sprite.flipX && animator.GetBool("Up") && !animator.GetBool("IsHolding"));
        Assert.Equal(1, animator.GetFloat("Speed"), 3);
        PickUpModel();
        // Speed reads 0 after the pickup press even though both axes are still held.
        Assert.Equal(0, animator.GetFloat("Speed"));
        // Setting interactID directly makes the hand count as holding, so moving down-left should
        // clear the flip and Up and set IsHolding.
        Hand.interactID = 2;
        Move(-1, -1);
        Assert.False(sprite.flipX || animator.GetBool("Up") || !animator.GetBool("IsHolding"));
        Move(0, 0);
        Assert.Equal(0, body.velocity.magnitude + animator.GetFloat("Speed"));
        Assert.False(sprite.flipX);
    }

    [Fact]
    public void EachItemLiesAtExactlyOneOfItsOwnPoints()
    {
        StartGame();
        foreach (var spawn in Object.FindObjectOfType<RandomSpawn>().spawns)
        {
            var holding = spawn.spawnTransforms.Where(p => p.GetComponent<Interactable>().item == spawn.spawnItem).ToList();
            Assert.Single(holding);
            // Item ID 1 leaves no child object at its point, and every other item leaves exactly
            // one.
            Assert.Equal(spawn.spawnItem.ID == 1 ? 0 : 1, holding[0].spawnTransform.childCount);
            Assert.All(spawn.spawnTransforms.Except(holding), p => Assert.True(p.IsEmpty() && !p.GetComponent<Interactable>().item));
        }
    }

    [Fact]
    public void MarkerMovesToTheNearestQualifyingInteractableAndParksWithoutOne()
    {
        StartGame();
        Engine.Step();
        Assert.Equal(parked, Marker.position);
        var point = Object.FindObjectsOfType<SpawnPoint>().First(p => !p.IsEmpty()).transform;
        // The delivery place sits nearer to the player in x (0.3 against 0.5), yet the marker must
        // go to the point because an empty hand does not qualify for delivery.
        Places[0].transform.position = point.position + new Vector3(0.8f, 0, 0);
        StandBy(point);
        Assert.Equal(point.position, Marker.position);
        // At x 10 nothing is in range, so the marker parks.
        Player.position = new Vector3(10, 0, 2);
        Engine.Step();
        Assert.Equal(parked, Marker.position);
    }

    [Fact]
    public void EmptyHandPicksUpTheItemOfAPoint()
    {
        var game = StartGame();
        var point = Object.FindObjectsOfType<SpawnPoint>().First(p => !p.IsEmpty());
        var item = PickUpModel();
        Assert.Equal(item.ID, Hand.interactID);
        Assert.Equal(item.itemName.Substring(0, 1), game.handText.text);
        Engine.Run(1);
        Assert.Equal(item.itemName, game.handText.text);
        // The held object is the only child of handTransform and is a clone of the item's prefab.
        Assert.Equal(item.Prefab.name + "(Clone)", Hand.handTransform.Cast<Transform>().Single().name);
        Assert.True(game.handImage.gameObject.activeSelf);
        Assert.Same(item.image, game.handImage.sprite);
        Assert.True(point.IsEmpty());
        Assert.False(point.GetComponent<Interactable>().item);
    }

    [Fact]
    public void HeldItemIsDeliveredOnlyWhereItBelongs()
    {
        var game = StartGame();
        var item = PickUpModel();
        StandBy(Places.First(p => p.IDList[0] != item).transform);
        // At a place meant for another item the press changes nothing, and the item stays held.
        Press(KeyCode.E, 0.5f);
        Assert.Equal(item.ID, Hand.interactID);
        Assert.Equal(1, Hand.handTransform.childCount);
        var place = Places.First(p => p.IDList[0] == item);
        StandBy(place.transform);
        Press(KeyCode.E, 0.5f);
        Assert.Equal(0, Hand.interactID);
        Assert.Equal(0, Hand.handTransform.childCount);
        Assert.False(game.handImage.gameObject.activeSelf);
        // A correct delivery resets the hand ID to 0, removes the held object, hides the hand
        // image and swaps the place's sprite to after.
        Assert.Same(place.after, place.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void HighlightShowsOnlyWithinItsRadius()
    {
        StartGame();
        var glow = Object.FindObjectOfType<highlighter>();
        Assert.Equal(0, glow.Highlighter.color.a);
        // At radius minus 0.2 the highlight is fully opaque. Adding 0.4 puts the player 0.2
        // outside the radius, and it goes back to 0.
        Player.position = glow.transform.position + new Vector3(glow.radius - 0.2f, 0, 2);
        Engine.Step();
        Assert.Equal(1, glow.Highlighter.color.a);
        Player.position += new Vector3(0.4f, 0, 0);
        Engine.Step();
        Assert.Equal(0, glow.Highlighter.color.a);
    }

    [Fact]
    public void HandTakesOnlyWhenEmptyAndOnlyFromPointsStillHoldingAnItem()
    {
        StartGame();
        var taken = Object.FindObjectsOfType<SpawnPoint>().First(p => !p.IsEmpty()).transform;
        var item = PickUpModel();
        var other = Object.FindObjectsOfType<SpawnPoint>().First(p => !p.IsEmpty());
        StandBy(other.transform);
        // While holding an item, pressing E at another full point takes nothing.
        Press(KeyCode.E, 0.5f);
        Assert.Equal(item.ID, Hand.interactID);
        Assert.False(other.IsEmpty());
        StandBy(Places.First(p => p.IDList[0] == item).transform);
        Press(KeyCode.E, 0.5f);
        // After delivery, the first point is empty and no longer qualifies, so the marker parks
        // even with the player beside it.
        StandBy(taken);
        Assert.Equal(parked, Marker.position);
    }
}
