// The program's start: does the host's part on the Unity engine stand-in. It builds the scene
// Unity would load (a ground box and a navigating character) and runs frames at 60 per second.
using System;
using System.Globalization;
using Selvevo.CharacterSystem;
using Selvevo.Core;
using UnityEngine;
using UnityEngine.AI;

public static class Program
{
    public static int Main(string[] args)
    {
        // Default destination when no arguments are given; y stays 0 in every case, since only x
        // and z are ever parsed.
        Vector3 destination = new Vector3(6f, 0f, 4f);

        // No arguments keeps the default; otherwise exactly two invariant-culture numbers are
        // required, so "3 -2" walks to (3, 0, -2), while a lone "3" or "3,5 2" prints the usage
        // and exits with 1.
        if (args.Length > 0 && (args.Length != 2
            || !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out destination.x)
            || !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out destination.z)))
        {
            Console.WriteLine("usage: dotnet run --project example -- X Z (two numbers, the destination on the ground)");
            return 1;
        }

        // The 1-unit-tall box centred at y = -0.5 puts its top face at y = 0, the plane the
        // destination lies on, and spans 50 units each way from the origin.
        BuildGround();
        NavCharacterLogic navigation = BuildCharacter(Vector3.up * 0.5f);
        // Read only for the stop test in the loop.
        Rigidbody body = navigation.GetComponent<Rigidbody>();

        // One frame runs before the destination is set, so that every component has received
        // Start, which the frame loop sends ahead of the first FixedUpdate or Update.
        Application.RunFrame(1f / 60f);
        navigation.TargetDestination = destination;
        Console.WriteLine("walking to " + destination);

        // Elapsed seconds: one frame of 1/60 has already run.
        float time = 1f / 60f;

        // Counting resumes at 2 because frame 1 ran above; the time cap ends the loop once frame
        // 1800 has run, so at most 30 simulated seconds.
        for (int frame = 2; time < 30f; frame++)
        {
            Application.RunFrame(1f / 60f);
            time = frame / 60f;

            // Every 30 frames, twice per simulated second.
            if (frame % 30 == 0)
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "t={0,5:F2}  position {1}  grounded {2}  forward {3}", time, navigation.transform.position, navigation.characterBehaviour.IsGrounded, navigation.transform.forward));

            // Both must hold: the path can be gone while the body still slides, so the run ends
            // only once the body is nearly at rest, under 0.01 units per second.
            if (!navigation.HasPath && body.velocity.magnitude < 0.01f)
                break;
        }

        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "stopped at {0} after {1:F2} s", navigation.transform.position, time));
        return 0;
    }

    public static GameObject BuildGround()
    {
        GameObject ground = new GameObject("Ground");
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        ground.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
        return ground;
    }

    /// <summary>
    /// The character: a sphere body whose logic is all ticked in PhysicsUpdate by its UpdateablesController.
    /// </summary>
    public static NavCharacterLogic BuildCharacter(Vector3 position)
    {
        GameObject character = new GameObject("Character");
        character.transform.position = position;
        character.AddComponent<Rigidbody>();
        character.AddComponent<SphereCollider>();

        // Ground probe 0.75 long; ~0 sets every bit, so every layer matches the mask.
        RayCasterLogic groundQuery = character.AddComponent<RayCasterLogic>();
        groundQuery.CastDirection = Vector3.up; // cast down: castDirectionFactor is -1
        groundQuery.distance = 0.75f;
        groundQuery.collisionMask = ~0;
        groundQuery.OutHitResultsParamsReference.defaultHitInfoValues.applyDefaultsIfNoHitInfo = true;
        groundQuery.OutHitResultsParamsReference.defaultHitInfoValues.defaultNormalValue = Vector3.up;

        character.AddComponent<Vector3ProjectToPlaneLogic>();
        character.AddComponent<RigidbodyForceApplierLogic>();

        Vector3SlerpLogic lookAt = character.AddComponent<Vector3SlerpLogic>();
        // Input and output both wrap the character's forward axis, so each slerp starts from the
        // facing the previous one wrote.
        lookAt.InSlerpFromReference = new TransformVector3Reference(character.transform, TransformVectorType.Forward);
        lookAt.OutResultParams.Reference = new TransformVector3Reference(character.transform, TransformVectorType.Forward);

        character.AddComponent<RigidbodyLocomotionLogic>();
        character.AddComponent<CharacterBehaviour>();
        // The agent stops asking for speed once within 0.2 units of the destination on the ground
        // plane.
        character.AddComponent<NavMeshAgent>().stoppingDistance = 0.2f;
        NavCharacterLogic navigation = character.AddComponent<NavCharacterLogic>();

        // Switches every updateable added above to physics-rate updates; for an AUpdateableLogic
        // the setter also restarts its own update loop in the new mode.
        foreach (IUpdateable updateable in character.GetComponents<IUpdateable>())
            updateable.AutoUpdateMode = LogicUpdateMode.PhysicsUpdate;

        // Added last, after every other component exists and has its mode set.
        character.AddComponent<UpdateablesController>().InitWithGameObjectUpdateables();
        return navigation;
    }
}
