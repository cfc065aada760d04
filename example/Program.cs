/*
 * Builds a fixed scene in code and then drives it from standard input. Each input line is split
 * into tokens: a frame count, buttons and keys, and axis values. The frames are then run through
 * the engine, and a one-line status is printed. BuildScene is also what the tests call, so both
 * start from the same objects. Main relies on Engine.RunFrame clearing Input after every frame.
 * For that reason it sets key presses on the first frame only and writes the axes again on every
 * frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.VFX;

/// <summary>
/// Does the engine's part: builds the objects the scripts look up, then runs a line of typed input
/// a frame at a time and prints what changed.
/// </summary>
public static class Program
{
    /// <summary>
    /// The only axis names the parser accepts. Any other name=value token makes the whole line
    /// unknown.
    /// </summary>
    private static readonly string[] axisNames = { "Mouse X", "Mouse Y", "Horizontal", "Vertical" };

    // The scene, in code: an event manager, a closed room, a cube to shoot and the player with
    // its camera and three tools.
    public static void BuildScene()
    {
        // Clearing first lets BuildScene be called again, as each test does, without finding
        // objects from an earlier scene through GameObject.Find.
        Engine.ClearScene();
        new GameObject("Event Manager").AddComponent<EventManager>();
        foreach (Vector3 axis in new[] { Vector3.right, Vector3.up, Vector3.forward })
        {
            foreach (int side in new[] { -1, 1 })
            {
                GameObject wall = new GameObject("Wall");
                // Six slabs, two per axis. For axis right and side -1 the centre is (-5.5, 5, 0)
                // and the size is (12,12,12) minus (11,0,0), which is (1, 12, 12). This leaves an
                // inner space from -5 to 5 in x and z and from 0 to 10 in y, and the floor slab's
                // top sits at y = 0.
                wall.transform.position = new Vector3(0, 5, 0) + axis * (5.5f * side);
                wall.AddComponent<BoxCollider>().size = new Vector3(12, 12, 12) - axis * 11;
            }
        }
        GameObject cube = new GameObject("Cube");
        cube.transform.position = new Vector3(0, 1.6f, 4);
        cube.AddComponent<Rigidbody>();
        cube.AddComponent<BoxCollider>();

        // The player sits under a separate holder object. The camera sits under the player at eye
        // height, and the tools sit under the camera, so turning a parent carries everything below
        // it.
        GameObject player = Make("Player", new GameObject("Player Holder"));
        player.AddComponent<Rigidbody>();
        player.AddComponent<PlayerMovement>();
        player.AddComponent<CamControl>();
        GameObject cam = Make("Main Camera", player);
        cam.transform.localPosition = new Vector3(0, 1.6f, 0);
        GameObject tools = Make("Tools", cam);
        Inventory inventory = tools.AddComponent<Inventory>();
        inventory.RewindGun = Tool("RewindGun", tools);
        // The Animator was already added inside Tool, so GetComponent finds it here. Wiring the
        // scripts after Tool returns depends on that order.
        inventory.RewindGun.AddComponent<RewindScript>().anim = inventory.RewindGun.GetComponent<Animator>();
        inventory.RewindGun.AddComponent<VisualEffect>();
        inventory.Gun2 = Tool("Gun2", tools);
        inventory.Gun2.AddComponent<gravityGun>().anim = inventory.Gun2.GetComponent<Animator>();
        // Gun2 and Gun3 start inactive, so the engine runs none of their behaviours until
        // something activates them. RewindGun is the only live tool at start.
        inventory.Gun2.SetActive(false);
        inventory.Gun3 = Tool("Gun3", tools);
        inventory.Gun3.AddComponent<ShiftScript>().anim = inventory.Gun3.GetComponent<Animator>();
        inventory.Gun3.SetActive(false);
    }

    /// <summary>
    /// The stub SetParent keeps the world position, and a new object starts at the origin. Tools is
    /// made after the camera was raised to 1.6, so it gets local position (0, -1.6, 0).
    /// </summary>
    private static GameObject Make(string name, GameObject parent)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent.transform);
        return g;
    }

    // A tool with its feedback (camera shake and a spinning battery) and an animator.
    private static GameObject Tool(string name, GameObject tools)
    {
        GameObject tool = Make(name, tools);
        tool.AddComponent<Animator>();
        EventTrigger feedback = tool.AddComponent<EventTrigger>();
        // Tool is only called with the Tools object, whose parent is the camera, so the feedback
        // gets the camera's transform.
        feedback.camTransform = tools.transform.parent;
        feedback.battery = Make("Battery", tool).transform;
        return tool;
    }

    public static void Main()
    {
        // Invariant culture makes float.TryParse take "." as the decimal point and keeps the
        // printed numbers in one format.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        BuildScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            int frames = 1;
            string unknown = null;
            List<string> pressed = new List<string>();
            Dictionary<string, float> axes = new Dictionary<string, float>();
            foreach (string token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // Underscores stand for spaces, so "Mouse_X=90" becomes the pair ("Mouse X",
                // "90"). The key and button checks below use the raw token instead.
                string[] pair = token.Replace('_', ' ').Split('=');
                // "*5" runs five frames. "*0", "*-1" and "*x" fail here and, with no '=', end up
                // as unknown.
                if (token[0] == '*' && int.TryParse(token.Substring(1), out int n) && n > 0)
                {
                    frames = n;
                }
                else if (token == "Fire1" || token == "Fire2" || Enum.IsDefined(typeof(KeyCode), token))
                {
                    pressed.Add(token);
                }
                else if (pair.Length == 2 && axisNames.Contains(pair[0]) && float.TryParse(pair[1], out float value))
                {
                    axes[pair[0]] = value;
                }
                else
                {
                    // Only the last unknown token is kept for the message.
                    unknown = token;
                }
            }
            if (unknown != null)
            {
                Console.WriteLine("unknown: " + unknown + "; line skipped");
                continue;
            }
            for (int i = 0; i < frames; i++)
            {
                // A button or key goes down on the first frame only; axes hold on each.
                if (i == 0)
                {
                    // The line "Alpha2 Mouse_X=3 *4" gives Alpha2 as down on frame one only, and
                    // Mouse X = 3 on all four frames.
                    Input.down.UnionWith(pressed);
                }
                foreach (KeyValuePair<string, float> axis in axes)
                {
                    Input.axes[axis.Key] = axis.Value;
                }
                Engine.RunFrame();
            }
            // One status per input line, taken after all its frames.
            Console.WriteLine(Status());
        }
    }

    private static string Status()
    {
        // Find only returns active objects, so this relies on Tools and the other looked-up
        // objects staying active.
        Inventory inventory = GameObject.Find("Tools").GetComponent<Inventory>();
        string active = string.Join(",", new[] { inventory.RewindGun, inventory.Gun2, inventory.Gun3 }.Where(t => t.activeSelf).Select(t => t.name));
        Transform player = GameObject.Find("Player").transform, cam = GameObject.Find("Main Camera").transform;
        return $"tools {active} pitch {inventory.pitch:F2} | player {player.position} yaw {player.localEulerAngles.y:F2} look {cam.localEulerAngles.x:F2}"
            + $" | camera on {cam.parent.name} at {cam.localPosition} | gravity {Physics.gravity} up {GameObject.Find("Player Holder").transform.up}"
            + $" | cube {GameObject.Find("Cube").transform.position} | effect {inventory.RewindGun.GetComponent<VisualEffect>().lastEvent}";
    }
}
