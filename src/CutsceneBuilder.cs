/*
 * Takes down every pipe connection in the world and then remakes them over time. The first
 * doUpdate call records each connected pair and disconnects it, then remakes the first
 * stepsToSkipAtStart pairs at once. Each later call adds one fixed step of time and remakes the
 * next recorded pair once stepSeconds has built up. Pairs come back in the order they were
 * recorded: node by node in world.nodes, then point by point within each node.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rebuilds the world's pipes during a cutscene: takes every connection down, then puts them back
/// one step at a time.
/// </summary>
public unsafe class CutsceneBuilder
{
    readonly float stepSeconds;
    readonly int stepsToSkipAtStart;
    List<(ConnectionPointHandle a, ConnectionPointHandle b)> steps;
    int stepsDone;
    float secondsSinceStep;

    public CutsceneBuilder(float stepSeconds, int stepsToSkipAtStart)
    {
        this.stepSeconds = stepSeconds;
        this.stepsToSkipAtStart = stepsToSkipAtStart;
    }

    /// <summary>Called on fixed updates while the cutscene plays.</summary>
    public void doUpdate(World world, InputActionManager inputActionManager)
    {
        if (steps == null)
        {
            steps = new();
            foreach (var node in world.nodes)
            {
                for (int i = 0; i < node.p->pointCount; i++)
                {
                    var cp = node.p->getConnectionPoint(i).p;
                    if (cp->connectedTo == null) { continue; }
                    // The pair has to be recorded before disconnect runs, because disconnect
                    // clears connectedTo.
                    steps.Add(((ConnectionPointHandle)cp, cp->connectedTo));
                    // disconnect clears both ends, so the partner's point is skipped when its own
                    // node is reached later. Each pipe is therefore recorded only once.
                    inputActionManager.disconnect(cp);
                }
            }
            // If the skip count is larger than the number of pairs, the loop stops at the last
            // pair and no step is taken later.
            while (stepsDone < stepsToSkipAtStart && stepsDone < steps.Count)
            {
                redoStep(inputActionManager);
            }
            return;
        }
        secondsSinceStep += Time.fixedDeltaTime;
        if (secondsSinceStep >= stepSeconds && stepsDone < steps.Count)
        {
            // Subtracting, rather than zeroing, carries the overshoot into the next step, and at
            // most one pair comes back per call. For example, with stepSeconds 0.05 and a 0.02
            // fixed step, the first pair comes back on the third call with 0.01 carried over.
            secondsSinceStep -= stepSeconds;
            redoStep(inputActionManager);
        }
    }

    void redoStep(InputActionManager inputActionManager)
    {
        var step = steps[stepsDone++];
        inputActionManager.connect(step.a.p, step.b.p);
    }
}
