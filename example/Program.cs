// The start: it does the engine's part. It lays out the game's three scenes in build order, loads
// the first, and plays the commands typed on standard input, each running frames of 1/60 s.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Valve.VR.InteractionSystem;
using Valve.VR.InteractionSystem.Sample;
using Object = UnityEngine.Object;

public static class Program
{
    // Assets outlive the scenes, as in Unity.
    static readonly AudioClip jump1 = Clip("jump1"), jump2 = Clip("jump2"), pickup = Clip("pickup"), crush = Clip("crush"),
        zap = Clip("zap"), death = Clip("death"), mainMusic = Clip("main"), completeMusic = Clip("complete");
    /// <summary>
    /// Set by each layout that makes a hand. After a load into End, which makes none, it still
    /// points at the destroyed one, so its implicit bool is false and hover and grab fall to the
    /// usage line.
    /// </summary>
    static Hand hand;
    /// <summary>
    /// Set only by Level1. The show command checks player before reading both.
    /// </summary>
    static Transform player, cameraTransform;
    static UIController hud;
    static EndScreenController endScreen;

    public static void Main()
    {
        // Boot has already run one frame, so the Start scene is laid out before the first command
        // is read.
        Boot();
        for (string line; (line = Console.ReadLine()) != null;) Command(line);
    }

    public static void Boot()
    {
        // With the invariant culture, float.TryParse reads "0.5" and logged vectors print with a
        // dot on any machine locale, which the tests' exact strings need.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Every object is cleared, kept ones included, so Boot can run again in the same process;
        // the tests boot once per test.
        foreach (var old in GameObject.all.ToList()) Object.Destroy(old);
        // Otherwise a direction left from an earlier run would move the player from the first
        // frame.
        Input.axes["Horizontal"] = 0;
        SceneManager.scenes = new List<(string, Action)> { ("Start", StartScene), ("Level1", Level1), ("End", EndScene) };
        // This only marks index 0, Start, as pending. The layout runs at the end of the frame
        // below, and its scripts get Awake and Start in the frame after.
        SceneManager.LoadScene(0);
        Run(1);
    }

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // An unknown name gives null, so the cases that need a target fall to usage.
        var target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        var mapping = target ? target.GetComponent<LinearMapping>() : null;
        var interactable = target ? target.GetComponent<Interactable>() : null;
        // A word after the name that fails to parse becomes NaN, which the drag and turn case
        // rejects.
        var values = words.Skip(2).Select(w => float.TryParse(w, out var v) ? v : float.NaN).ToArray();
        int frames = 0;
        switch (words.FirstOrDefault())
        {
            // TryParse fills frames inside the guard, so a missing or non-numeric count falls to
            // usage. For example, "right 60" runs 60 frames, one second, with the axis at 1.
            case "right" or "left" or "wait" when words.Length == 2 && int.TryParse(words[1], out frames):
                // The axis keeps this value after the command, so later jump, hover or grab frames
                // still move the player that way.
                Input.axes["Horizontal"] = words[0] == "right" ? 1 : words[0] == "left" ? -1 : 0;
                Run(frames);
                break;
            case "jump" when words.Length == 1:
                // Engine.Frame clears pressed buttons at each frame's end, so the press lasts
                // exactly this frame.
                Input.buttonsDown.Add("Jump");
                Run(1);
                break;
            // A bare "hover" passes null, which ends the current hover. A named object must carry
            // an Interactable.
            case "hover" when hand && (words.Length == 1 || interactable):
                hand.hoveringInteractable = interactable;
                Run(1);
                break;
            case "grab" when hand && words.Length == 1:
                // Reset after the frame, so the grab is seen as starting only once.
                hand.grabStarting = GrabTypes.Grip;
                Run(1);
                hand.grabStarting = GrabTypes.None;
                break;
            // What a hand's lever drive does: the mapping and the position, or the rotation, together.
            case "drag" or "turn" when mapping && values.Length == 4 && !values.Any(float.IsNaN):
                // Both values are written before the frame runs. For example, "drag Lever 0.5 -4 9
                // 0" sets 0.5 and moves the lever to (-4, 9, 0).
                mapping.value = values[0];
                var to = new Vector3(values[1], values[2], values[3]);
                if (words[0] == "drag") target.transform.position = to;
                else target.transform.eulerAngles = to;
                Run(1);
                break;
            case "show" when words.Length == 1:
                Debug.Log("scene " + SceneManager.GetActiveScene().name);
                if (player) Debug.Log("player " + player.position + ", camera " + cameraTransform.position);
                if (hud) Debug.Log("pizza " + hud.pizzaText.text + ", time " + hud.timerText.text);
                if (endScreen) Debug.Log(endScreen.scoreText.text);
                break;
            case "show" when target && words.Length == 2:
                Debug.Log(target.name + " at " + target.transform.position + ", rotation " + target.transform.eulerAngles + ", mapping " + mapping?.value);
                break;
            default:
                Debug.Log("usage: right N | left N | wait N | jump | hover [NAME] | grab | drag NAME V X Y Z | turn NAME V X Y Z | show [NAME]");
                break;
        }
    }

    static void Run(int frames)
    {
        // Each frame advances 1/60 s, so N frames are N/60 seconds of game time.
        for (int i = 0; i < frames; i++) Engine.Frame(1 / 60f);
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    // A named object at (x, y), with a box collider when it has a width.
    static GameObject Make(string name, float x = 0, float y = 0, float width = 0, float height = 0, bool trigger = false)
    {
        var made = new GameObject(name);
        made.transform.position = new Vector3(x, y, 0);
        // With a width of 0 the object gets no collider and its height is ignored.
        if (width > 0)
        {
            var collider = made.AddComponent<Collider>();
            collider.size = new Vector3(width, height, 1);
            collider.isTrigger = trigger;
        }
        return made;
    }

    static void StartScene()
    {
        hand = Make("Hand").AddComponent<Hand>();
        Make("StartButton").AddComponent<StartButton>().FirstLevelName = "Level1";
    }

    static void Level1()
    {
        // The 1 by 2 controller centred at y 1 spans y 0 to 2, resting on Ground's top at y 0.
        var playerObject = Make("Player", 0, 1);
        playerObject.tag = "PlatformPlayer";
        playerObject.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
        playerObject.AddComponent<AudioSource>();
        var controller = playerObject.AddComponent<PlatformPlayerController>();
        controller.animator = playerObject.AddComponent<Animator>();
        controller.childModel = Make("Model", 0, 1).transform;
        controller.jumpSnds = new[] { jump1, jump2 };
        player = playerObject.transform;

        var game = Make("GameController").AddComponent<GameController>();
        game.PlatformPlayer = player;
        game.CurrentSpawnPoint = Make("Spawn", 0, 1).transform;
        game.musicplayerPrefab = Make("MusicPlayer").AddComponent<AudioSource>().transform;
        game.NextLevelName = "End";
        game.LevelMaxScore = 2;
        game.deathSnd = death;
        game.mainMusic = mainMusic;
        game.completeMusic = completeMusic;

        // Ground spans x -5 to 29 and Ground2 spans x 33 to 58. That leaves a gap from 29 to 33
        // over DeathZone, which spans y -7 to -3.
        Make("Ground", 12, -1, 34, 2);
        Make("Ground2", 45.5f, -1, 25, 2);
        Make("DeathZone", 31, -5, 4, 4, true).AddComponent<DeathZone>().gameController = game;
        // The wall spans x 14.5 to 15.5, so a player running right stops at x 14 until the crusher
        // hides it.
        var wall = Make("Wall", 15, 2, 1, 4);
        var crusher = Make("Crusher", 15, 6).AddComponent<DestroyableObstacle>();
        crusher.gameObject.AddComponent<AudioSource>();
        crusher.gameController = game;
        crusher.ObstacleToDestroy = wall;
        crusher.destroySound = crush;
        crusher.particleEffect = Make("Sparks").transform;
        Make("Pizza1", 8, 1, 1, 1, true).AddComponent<Pickup>().pickupSnd = pickup;
        Make("Pizza2", 40, 1, 1, 1, true).AddComponent<Pickup>().pickupSnd = pickup;
        var goal = Make("Goal", 52, 2, 1, 4, true).AddComponent<LevelComplete>();
        goal.gameController = game;
        goal.completeParticle = Make("Confetti").transform;
        goal.pizzaCompleteParticle = Make("PizzaParty").transform;
        // A trigger 70 wide, from x -9 to 61, starting 20 above the path.
        var badLine = Make("BadLine", 26, 20, 70, 0.2f, true).AddComponent<BadLine>();
        badLine.moveSpeed = 0.25f;
        badLine.gameController = game;
        badLine.deathSnd = zap;

        var cameraObject = Make("Camera");
        cameraTransform = cameraObject.transform;
        cameraTransform.position = new Vector3(0, 2, -10);
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraFollow>().target = player;
        hud = Make("UI").AddComponent<UIController>();
        hud.gameController = game;
        hud.pizzaText = Make("PizzaText").AddComponent<Text>();
        hud.timerText = Make("TimerText").AddComponent<Text>();
        // A fresh hand, since the load destroyed the Start scene's one.
        hand = Make("Hand").AddComponent<Hand>();

        // Props away from the path, each driven by a hand through its mapping.
        var lever = Make("Lever", -4, 6).AddComponent<LinearMapping>();
        lever.gameObject.AddComponent<ReturnAfter>().linearMap = lever;
        var dial = Make("Dial", -2, 6).AddComponent<LinearMapping>();
        var dialReturn = dial.gameObject.AddComponent<ReturnAfter>();
        dialReturn.linearMap = dial;
        dialReturn.rotation = true;
        var slider = Make("Slider", 2, 6).AddComponent<LinearMapping>();
        slider.gameObject.AddComponent<ReturnAfterTime>().linearMap = slider;
        var wheel = Make("Wheel", 4, 6).AddComponent<LinearMapping>();
        wheel.gameObject.AddComponent<ReturnAfterTime_Rotation>().linearMap = wheel;
    }

    static void EndScene()
    {
        // The End scene has no hand, so only show and the frame-running commands work there.
        endScreen = Make("EndScreen").AddComponent<EndScreenController>();
        endScreen.scoreText = Make("ScoreText").AddComponent<TextMeshPro>();
    }
}
