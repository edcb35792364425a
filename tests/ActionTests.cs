/*
 * Drives the Rewired PlayMaker actions against one joystick whose three axes are fed a fixed table
 * of raw input, and checks what each action stores. The constructor resets the scene and the
 * controller list before each test. Added resets an action and points it at the joystick, Stored
 * sets which axis to read, and Play feeds one row of input per half-second step while calling
 * OnEnter and then OnUpdate. Expected values are traced by hand from the table, the 0.1 dead zone
 * and the step times 0.5, 1.0, 1.5 and 2.0.
 */
using System;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using Rewired;
using Rewired.Integration.PlayMaker;
using UnityEngine;
using Xunit;

public class ActionTests
{
    // Raw input of the joystick's axes, whose element identifier ids are 10, 11 and 14; a row a frame
    // of 0.5 s, so the last is at 2.0 s. The dead zone is 0.1.
    static readonly float[][] Frames =
    {
        new[] { 0.3f, 0f, 0.6f },
        new[] { 0.05f, 0.05f, 0.6f },
        new[] { 0.07f, 0.6f, 0.05f },
        new[] { 0.4f, 0.6f, 0.02f },
    };

    /// <summary>
    /// Added points every action at controller id 1; JoystickUnityId expects unityId 3 back.
    /// </summary>
    readonly Joystick joystick = new Joystick { id = 1, unityId = 3 };
    /// <summary>
    /// Console output is captured here so tests can look for the actions' error messages.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public ActionTests()
    {
        // Clears what an earlier test left in the scene, the game time and the controller list, so
        // ids 1 and 2 are the only controllers.
        Engine.Clear();
        ReInput.controllers.Clear();
        new GameObject().AddComponent<Rewired.InputManager>();
        foreach (int id in new[] { 10, 11, 14 })
            joystick.axes.Add(new ControllerAxis { elementIdentifierId = id });
        // One 2D axis built from axis indices 2 and 0; the asserts in Axis2DValues show index 2
        // feeding X and index 0 feeding Y.
        joystick.axis2Ds.Add((2, 0));
        ReInput.controllers.Add(joystick);
        // Controller 2 has no axes and is not a Joystick, which the refusal test relies on.
        ReInput.controllers.Add(new Controller { id = 2 });
        Console.SetOut(log);
    }

    // As PlayMaker adds an action: Reset, then the settings, here the joystick.
    static T Added<T>(T action) where T : RewiredFsmStateAction
    {
        action.Reset();
        // controllerId is set after Reset, so Reset cannot put it back to its default.
        action.controllerId = 1;
        return action;
    }

    // Runs the actions side by side as PlayMaker would: OnEnter on the first frame, then OnUpdate on
    // each frame until each finishes.
    void Play(params RewiredFsmStateAction[] actions)
    {
        for (int frame = 0; frame < Frames.Length; frame++)
        {
            // Each row is written before its 0.5 s step, so the actions on that frame read it at
            // 0.5, 1.0, 1.5 and 2.0 s.
            for (int axis = 0; axis < 3; axis++)
                joystick.axes[axis].input = Frames[frame][axis];
            Engine.Step(0.5f);
            foreach (RewiredFsmStateAction action in actions)
            {
                // Finished actions are skipped, so an action without everyFrame keeps the value it
                // stored on entry.
                if (frame == 0)
                    action.OnEnter();
                else if (!action.Finished)
                    action.OnUpdate();
            }
        }
    }

    // Each action reads the axis chosen by field, every frame; what each stored last.
    float[] Stored(string field, int axis, params RewiredControllerGetFloatFsmStateAction[] actions)
    {
        foreach (RewiredControllerGetFloatFsmStateAction action in actions)
        {
            Added(action);
            // The axis field is set by name through reflection because by-index and by-id actions
            // name it differently; the int is converted to FsmInt first.
            action.GetType().GetField(field).SetValue(action, (FsmInt)axis);
            action.storeValue = new FsmFloat();
            action.everyFrame = true;
        }
        Play(actions);
        return actions.Select(action => action.storeValue.Value).ToArray();
    }

    [Fact]
    public void AxisValuesById()
    {
        float[] stored = Stored("elementIdentifierId", 10,
            new RewiredControllerGetAxisPrevById(), new RewiredControllerGetAxisRawById(), new RewiredControllerGetAxisRawPrevById());

        // Id 10 is axis index 0, whose last two rows are 0.07 and 0.4: the previous value 0.07 is
        // inside the dead zone and reads 0, while the raw reads give 0.4 and 0.07.
        Assert.Equal(new[] { 0f, 0.4f, 0.07f }, stored);
    }

    [Fact]
    public void Axis2DValues()
    {
        var current = Added(new RewiredControllerGetAxis2D { storeValue = new FsmVector2() });
        var prev = Added(new RewiredControllerGetAxis2DPrev { storeValue = new FsmVector2() });
        var raw = Added(new RewiredControllerGetAxis2DRaw { storeValue = new FsmVector2() });
        var rawPrev = Added(new RewiredControllerGetAxis2DRawPrev { storeValue = new FsmVector2() });

        Play(current, prev, raw, rawPrev);

        // The last row gives (0.02, 0.4), which reads (0, 0.4) after the dead zone; the row before
        // gives (0.05, 0.07), which reads (0, 0).
        Assert.Equal(new Vector2(0f, 0.4f), current.storeValue.Value);
        Assert.Equal(new Vector2(0f, 0f), prev.storeValue.Value);
        Assert.Equal(new Vector2(0.02f, 0.4f), raw.storeValue.Value);
        Assert.Equal(new Vector2(0.05f, 0.07f), rawPrev.storeValue.Value);
    }

    // Axis index 1 is active from 1.5 s on, its raw value from 1.0 s.
    [Fact]
    public void AxisTimingByIndex()
    {
        float[] stored = Stored("axisIndex", 1,
            new RewiredControllerGetAxisLastTimeActive(), new RewiredControllerGetAxisLastTimeInactive(),
            new RewiredControllerGetAxisRawLastTimeActive(), new RewiredControllerGetAxisRawLastTimeInactive(),
            new RewiredControllerGetAxisTimeActive(), new RewiredControllerGetAxisTimeInactive(),
            new RewiredControllerGetAxisRawTimeActive(), new RewiredControllerGetAxisRawTimeInactive());

        // Index 1 reads 0, 0.05, 0.6, 0.6. Each duration is now minus the last opposite time:
        // active 2.0 − 1.0 = 1 and raw active 2.0 − 0.5 = 1.5, while both inactive durations are 0
        // because the axis is active on the last frame.
        Assert.Equal(new[] { 2f, 1f, 2f, 0.5f, 1f, 0f, 1.5f, 0f }, stored);
    }

    // Id 14 (axis index 2) is active until 1.0 s; its raw value never goes to 0.
    [Fact]
    public void AxisTimingById()
    {
        float[] stored = Stored("elementIdentifierId", 14,
            new RewiredControllerGetAxisLastTimeActiveById(), new RewiredControllerGetAxisLastTimeInactiveById(),
            new RewiredControllerGetAxisRawLastTimeActiveById(), new RewiredControllerGetAxisRawLastTimeInactiveById(),
            new RewiredControllerGetAxisTimeActiveById(), new RewiredControllerGetAxisTimeInactiveById(),
            new RewiredControllerGetAxisRawTimeActiveById(), new RewiredControllerGetAxisRawTimeInactiveById());

        // Id 14 reads 0.6, 0.6, 0.05, 0.02: time inactive is 2.0 − 1.0 = 1, raw time active is 2.0
        // − 0 = 2 since no raw zero was seen, and time active is 0 on the inactive last frame.
        Assert.Equal(new[] { 1f, 2f, 2f, 0f, 0f, 1f, 2f, 0f }, stored);
    }

    [Fact]
    public void AxisIndexById()
    {
        var index = Added(new RewiredControllerGetAxisIndexById { storeValue = new FsmInt() });
        index.elementIdentifierId = 14;

        Play(index);

        // Id 14 is the third axis added to the joystick, so its index is 2.
        Assert.Equal(2, index.storeValue.Value);
    }

    [Fact]
    public void JoystickUnityId()
    {
        var unityId = Added(new RewiredJoystickGetUnityId { storeValue = new FsmInt() });

        Play(unityId);

        Assert.Equal(3, unityId.storeValue.Value);
    }

    [Fact]
    public void ResetRestoresTheDefaultsAndAReadWithoutEveryFrameStoresOnce()
    {
        var value = new RewiredControllerGetAxis2D { axis2DIndex = 4, everyFrame = false };
        var timing = new RewiredControllerGetAxisTimeActiveById { elementIdentifierId = 14, everyFrame = true, storeValue = new FsmFloat() };
        value.Reset();
        Added(timing);

        // Reset puts back the defaults: index 0, and everyFrame true for the value read but false
        // for the timing read.
        Assert.Equal(0, value.axis2DIndex.Value);
        Assert.True(value.everyFrame.Value);
        Assert.Equal(0, timing.elementIdentifierId.Value);
        Assert.False(timing.everyFrame.Value);

        timing.elementIdentifierId = 14;
        Play(timing);
        // With everyFrame off, the action finishes in OnEnter at 0.5 s and keeps 0.5 s of
        // activity; read every frame it would end at 0, since id 14 falls into the dead zone at
        // 1.5 s.
        Assert.True(timing.Finished);
        Assert.Equal(0.5f, timing.storeValue.Value);
    }

    [Fact]
    public void ControllersThatCannotAnswerAreRefused()
    {
        // Stored values start at 7, so an unchanged 7 shows the action wrote nothing.
        var noAxes = Added(new RewiredControllerGetAxisRawById { storeValue = new FsmFloat { Value = 7 } });
        noAxes.controllerId = 2;
        var missing = Added(new RewiredControllerGetAxisIndexById { storeValue = new FsmInt { Value = 7 } });
        missing.controllerId = 5;
        var notJoystick = Added(new RewiredJoystickGetUnityId { storeValue = new FsmInt { Value = 7 } });
        notJoystick.controllerId = 2;

        Play(noAxes, missing, notJoystick);

        Assert.Equal(7f, noAxes.storeValue.Value);
        Assert.Equal(7, missing.storeValue.Value);
        Assert.Equal(7, notJoystick.storeValue.Value);
        // Refused actions still finish, and each writes its class name and the reason to the
        // console.
        Assert.True(noAxes.Finished && missing.Finished && notJoystick.Finished);
        Assert.Contains("RewiredControllerGetAxisRawById: Controller is an incompatible type.", log.ToString());
        Assert.Contains("RewiredControllerGetAxisIndexById: Controller not found.", log.ToString());
        Assert.Contains("RewiredJoystickGetUnityId: Joystick not found.", log.ToString());
    }
}
