/*
 * Builds the two scenes in code. Program registers Intro and Game at build indexes 0 and 1, and
 * SceneManager.LoadScene calls one of them after dropping every object of the previous scene. Game
 * lays out three rooms side by side with doors between neighbours, and puts a player and a camera
 * in the last room. It also adds three items, each with two spawn points and one place to put it
 * back. The helpers create, name and position objects and fill the fields the game scripts read.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

// What the scene files would hold: the objects, their fields and their wiring. Art and sounds are named placeholders.
public static class Scenes
{
    /// <summary>
    /// Points and places go on this layer, and the player's mask is 1 &lt;&lt; 8 = 256, so
    /// Physics2D.CircleCastAll finds only them.
    /// </summary>
    public const int InteractableLayer = 8;

    public static void Intro()
    {
        var fade = Make("Fade", 0, 0).AddComponent<Image>();
        fade.color = new Color(0, 0, 0, 0);
        var dialogue = Make("Dialogue", 0, 2);
        dialogue.AddComponent<Text>();
        dialogue.AddComponent<AudioSource>();
        var story = dialogue.AddComponent<StartDialogue>();
        story.information = "The move left the house a mess!\\nPut things back.";
        story.letterSound = Art<AudioClip>("letter");
        story.itemSound = Art<AudioClip>("item");
        story.fadeImage = fade;
        // The three pictures sit at x -3, 0 and 3, y -2. They start inactive, so they are neither
        // shown nor found until something activates them.
        story.items = new[] { Picture("Key", -3), Picture("Photo", 0), Picture("Letter", 3) };
    }

    public static void Game()
    {
        var manager = Make("GameManager", 0, 0);
        manager.AddComponent<AudioSource>().clip = Art<AudioClip>("music");
        var game = manager.AddComponent<GameManagerScript>();
        game.startTime = 60;
        game.reloadKey = KeyCode.R;
        game.winString = "Everything is back in its place!\\nWell done.";
        game.loseString = "Time is up.\\nThe house stays a mess.";
        game.elevatorClip = Art<AudioClip>("elevator");
        game.letterClip = Art<AudioClip>("beep");
        game.timerText = Make("Timer", 0, 5).AddComponent<Text>();
        game.startText = Make("Start", 0, 0).AddComponent<Text>();
        game.handText = Make("Hand", -6, -5).AddComponent<Text>();
        game.endText = Make("End", 0, 0).AddComponent<Text>();
        game.handImage = Make("HandImage", -8, -5).AddComponent<Image>();
        game.handImage.gameObject.SetActive(false);
        game.endingImage = Make("Ending", 0, 0);
        game.endingImage.AddComponent<Image>();
        game.gameOverVideo = Make("Video", 0, 0).AddComponent<VideoPlayer>();

        game.gameplayOBJ = Make("Gameplay", 0, 0);
        var gameplay = game.gameplayOBJ.transform;
        game.rooms = new GameObject[3];
        game.doorways = new Transform[6];
        // Room r is centred at x = 20r, with doorway 2r five units to its left and doorway 2r + 1
        // five units to its right. For r = 1 the room is at 20, Arrival2 at 15 and Arrival3 at 25.
        for (int r = 0; r < 3; r++)
        {
            game.rooms[r] = Make("Room" + r, 20 * r, 0, gameplay);
            game.rooms[r].AddComponent<SpriteRenderer>().sprite = Art<Sprite>("room");
            game.doorways[2 * r] = Make("Arrival" + 2 * r, 20 * r - 5, 0, gameplay).transform;
            game.doorways[2 * r + 1] = Make("Arrival" + (2 * r + 1), 20 * r + 5, 0, gameplay).transform;
        }
        // Each door sends the player to the facing doorway of the neighbouring room. For r = 0,
        // the door at x 8 leads to Arrival2 at 15 in room 1, and the door at 12 leads back to
        // Arrival1 at 5 in room 0. For r = 1, the doors at 28 and 32 lead to Arrival4 at 35 and
        // Arrival3 at 25.
        for (int r = 0; r < 2; r++)
        {
            Door(gameplay, game, 20 * r + 8, 2 * r + 2);
            Door(gameplay, game, 20 * r + 12, 2 * r + 1);
        }
        Make("Camera", 40, 0, gameplay).AddComponent<CameraScript>().speed = 3;

        var player = Make("Player", 40, 0, gameplay);
        player.tag = "Player";
        // Physics2D.Simulate only checks pairs where one side has a Rigidbody2D, so this body is
        // what lets the player set off the door triggers.
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>().sprite = Art<Sprite>("player");
        player.AddComponent<AudioSource>();
        var interaction = player.AddComponent<Interaction>();
        interaction.interactKey = KeyCode.E;
        interaction.interactionPrefab = Engine.Prefab("Marker");
        interaction.interactionPrefab.AddComponent<SpriteRenderer>().sprite = Art<Sprite>("marker");
        // Make sets the world position after parenting, so the hand sits one unit above the player
        // and moves with it.
        interaction.handTransform = Make("Hand", 40, 1, player.transform).transform;
        interaction.interactableLayerMask = 1 << InteractableLayer;
        interaction.interactRadius = 1.5f;
        var movement = player.AddComponent<IsometricMovement>();
        movement.walkPS = player.AddComponent<ParticleSystem>();
        movement.movementSpeed = 5;
        movement.inputMultiplier = new Vector2(1, 0.5f);
        movement.particlePerDistance = 1;

        // Only the key and the photo get a prefab; the letter's model argument is false, so its
        // Prefab stays unset.
        var key = Item("Key", 2, true);
        var photo = Item("Photo", 3, true);
        var letter = Item("Letter", 1, false);
        Make("Spawner", 0, 0, gameplay).AddComponent<RandomSpawn>().spawns = new[]
        {
            new SpawnArray { spawnItem = key, spawnTransforms = new[] { Point(gameplay, 40, 3), Point(gameplay, 24, -3) } },
            new SpawnArray { spawnItem = photo, spawnTransforms = new[] { Point(gameplay, 20, 3), Point(gameplay, 0, 3) } },
            new SpawnArray { spawnItem = letter, spawnTransforms = new[] { Point(gameplay, 44, -3), Point(gameplay, -4, -3) } },
        };
        // Each item's place sits at y -3: the key's at x 4 near room 0, the letter's at 16 near
        // room 1 and the photo's at 36 near room 2.
        Place(gameplay, key, 4, -3, player);
        Place(gameplay, photo, 36, -3, player);
        Place(gameplay, letter, 16, -3, player);
    }

    /// <summary>
    /// The parent is set before the position, and Transform stores the position minus the parent's
    /// position. So x and y are always world coordinates, whatever the parent.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static T Art<T>(string name) where T : Object, new()
    {
        return new T { name = name };
    }

    static GameObject Picture(string name, float x)
    {
        var go = Make(name + "Picture", x, -2);
        go.AddComponent<Image>().sprite = Art<Sprite>(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// arrival is a parameter, so each lambda keeps its own value and each door calls ChangeRoom
    /// with its own doorway index. A trigger radius of 1 plus the player collider's default 0.5
    /// makes a door fire when the player comes within 1.5 units.
    /// </summary>
    static void Door(Transform gameplay, GameManagerScript game, float x, int arrival)
    {
        var door = Make("Door" + arrival, x, 0, gameplay);
        var trigger = door.AddComponent<CircleCollider2D>();
        trigger.isTrigger = true;
        trigger.radius = 1;
        door.AddComponent<Doorway>().triggerEvent.AddListener(() => game.ChangeRoom(arrival));
    }

    static ItemSO Item(string name, int id, bool model)
    {
        var item = ScriptableObject.CreateInstance<ItemSO>();
        // itemName doubles as the object name; Place uses it for the place's name and for its
        // after sprite, e.g. "Key in place".
        item.name = item.itemName = name;
        item.ID = id;
        item.image = Art<Sprite>(name);
        item.sound = Art<AudioClip>(name);
        if (model)
        {
            item.Prefab = Engine.Prefab(name);
            item.Prefab.AddComponent<SpriteRenderer>().sprite = item.image;
        }
        return item;
    }

    static SpawnPoint Point(Transform gameplay, float x, float y)
    {
        var go = Make("Point(" + x + "," + y + ")", x, y, gameplay);
        go.layer = InteractableLayer;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<CircleCollider2D>();
        var point = go.AddComponent<SpawnPoint>();
        point.spawnTransform = Make("Slot", x, y, go.transform).transform;
        var spot = go.AddComponent<Interactable>();
        spot.before = Art<Sprite>("full");
        spot.after = Art<Sprite>("empty");
        return point;
    }

    static void Place(Transform gameplay, ItemSO item, float x, float y, GameObject player)
    {
        var go = Make(item.itemName + "Place", x, y, gameplay);
        go.layer = InteractableLayer;
        go.AddComponent<SpriteRenderer>().sprite = Art<Sprite>("place");
        go.AddComponent<CircleCollider2D>();
        var place = go.AddComponent<Interactable>();
        place.IDList = new[] { item };
        place.after = Art<Sprite>(item.itemName + " in place");
        var glow = go.AddComponent<highlighter>();
        glow.Highlighter = Make("Glow", x, y, go.transform).AddComponent<SpriteRenderer>();
        glow.PlayerObject = player;
    }
}
