/*
 * Builds a one-character scene on the stub engine and drives it by hand. Build wires the
 * character, joystick, back pivot and camera into a PlayerController, and Step advances it. Main
 * reads lines such as "150 100 10" or "release 10": a point to press or none, then a step count.
 * After each line it prints the character's state.
 */
using System;
using UnityEngine;

// Plays the engine's part for one scene, as no Unity runs here.
public static class Scene
{
    static GameObject character, joystick;

    public static PlayerController Build()
    {
        // Static, so Step drives whichever scene Build made last.
        character = new();
        character.transform.position = new Vector3(0, 1, 0);    // One unit above the ground, so it falls first
        character.AddComponent<CharacterController>();
        character.AddComponent<Animation>();
        PlayerController player = character.AddComponent<PlayerController>();
        player.player = character;
        joystick = new();
        // Centre in screen pixels: with radius 100, a press at (150, 100) gives 90° and force 0.5.
        joystick.transform.position = new Vector3(100, 100, 0);
        player.joystickCircle = joystick.AddComponent<JoystickCircle>();
        // Hung on the character one unit behind it, so it turns with it.
        GameObject backPivot = new();
        backPivot.transform.parent = character.transform;
        backPivot.transform.localPosition = new Vector3(0, 0, -1);
        player.backPivot = backPivot;
        player.mainCamera = new GameObject().AddComponent<Camera>();
        character.SendMessage("Start");
        return player;
    }

    public static void Step(int steps)
    {
        for (int i = 0; i < steps; i++)
        {
            // Joystick first, so its output is current when the character's FixedUpdate runs.
            joystick.SendMessage("Update");
            character.SendMessage("FixedUpdate");
        }
    }

    public static void Main()
    {
        PlayerController player = Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ');
            // Any other first word is a press; "release" keeps the old point, but the joystick
            // then gives force 0.
            Input.pressed = words[0] != "release";
            if (Input.pressed)
            {
                Input.mousePosition = new Vector3(float.Parse(words[0]), float.Parse(words[1]), 0);
            }
            Step(int.Parse(words[^1]));
            Transform t = player.transform;
            JoystickCircle j = player.joystickCircle;
            Console.WriteLine($"position {t.position} facing {t.TransformDirection(new Vector3(0, 0, 1))} angle " +
                $"{j.outputAngleRad * Mathf.Rad2Deg:F1} force {j.outputForce:F2} walk speed {character.GetComponent<Animation>()["walk"].speed}");
        }
    }
}
