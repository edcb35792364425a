// Stand-in for Rewired's core (namespace Rewired), which can't be had here: a plain device stand-in.
// A controller's axes take a raw reading that the host sets; a dead zone is the only calibration.
// Each frame, InputManager keeps the previous frame's values and, in game time, when each axis and
// its raw value last was active or inactive. It reads no device.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired {

    /// <summary>
    /// The controllers the game finds by id.
    /// </summary>
    public static class ReInput {
        public static readonly List<Controller> controllers = new List<Controller>();

        public static Controller GetController(int id) {
            return controllers.Find(controller => controller.id == id);
        }
    }

    /// <summary>
    /// Put on an object in the scene, as Rewired's input manager is: each frame it updates every
    /// controller.
    /// </summary>
    public class InputManager : MonoBehaviour {
        void Update() {
            foreach(Controller controller in ReInput.controllers) controller.Update();
        }
    }

    public class Controller {
        public int id;

        internal virtual void Update() { }
    }

    public class ControllerAxis {
        public int elementIdentifierId;
        public float deadZone = 0.1f;

        /// <summary>
        /// The device's raw reading now, set by the host.
        /// </summary>
        public float input;

        internal float raw, rawPrev, value, valuePrev;
        internal readonly Activity active = new Activity(), rawActive = new Activity();

        internal void Update() {
            this.rawPrev = this.raw;
            this.valuePrev = this.value;
            this.raw = this.input;
            this.value = Math.Abs(this.raw) < this.deadZone ? 0f : this.raw;
            this.active.Update(this.value != 0f);
            this.rawActive.Update(this.raw != 0f);
        }
    }

    // When a reading last was active (not zero) and inactive. A span of either runs from the last
    // frame of the other.
    internal class Activity {
        internal float lastActive, lastInactive;
        private bool active;

        internal void Update(bool active) {
            this.active = active;
            if(active) this.lastActive = Time.time;
            else this.lastInactive = Time.time;
        }

        internal float TimeActive { get { return this.active ? Time.time - this.lastInactive : 0f; } }
        internal float TimeInactive { get { return this.active ? 0f : Time.time - this.lastActive; } }
    }

    public class ControllerWithAxes : Controller {
        public readonly List<ControllerAxis> axes = new List<ControllerAxis>();

        /// <summary>
        /// Each 2D axis is a pair of axis indices.
        /// </summary>
        public readonly List<(int x, int y)> axis2Ds = new List<(int x, int y)>();

        internal override void Update() {
            foreach(ControllerAxis axis in this.axes) axis.Update();
        }

        /// <summary>
        /// -1 when no axis has that element identifier id.
        /// </summary>
        public int GetAxisIndexById(int elementIdentifierId) {
            return this.axes.FindIndex(axis => axis.elementIdentifierId == elementIdentifierId);
        }

        private ControllerAxis ById(int elementIdentifierId) { return this.axes[this.GetAxisIndexById(elementIdentifierId)]; }

        public float GetAxisPrevById(int elementIdentifierId) { return this.ById(elementIdentifierId).valuePrev; }
        public float GetAxisRawById(int elementIdentifierId) { return this.ById(elementIdentifierId).raw; }
        public float GetAxisRawPrevById(int elementIdentifierId) { return this.ById(elementIdentifierId).rawPrev; }

        private Vector2 Axis2D(int index, Func<ControllerAxis, float> reading) {
            return new Vector2(reading(this.axes[this.axis2Ds[index].x]), reading(this.axes[this.axis2Ds[index].y]));
        }

        public Vector2 GetAxis2D(int index) { return this.Axis2D(index, axis => axis.value); }
        public Vector2 GetAxis2DPrev(int index) { return this.Axis2D(index, axis => axis.valuePrev); }
        public Vector2 GetAxis2DRaw(int index) { return this.Axis2D(index, axis => axis.raw); }
        public Vector2 GetAxis2DRawPrev(int index) { return this.Axis2D(index, axis => axis.rawPrev); }

        public float GetAxisLastTimeActive(int index) { return this.axes[index].active.lastActive; }
        public float GetAxisLastTimeInactive(int index) { return this.axes[index].active.lastInactive; }
        public float GetAxisRawLastTimeActive(int index) { return this.axes[index].rawActive.lastActive; }
        public float GetAxisRawLastTimeInactive(int index) { return this.axes[index].rawActive.lastInactive; }
        public float GetAxisTimeActive(int index) { return this.axes[index].active.TimeActive; }
        public float GetAxisTimeInactive(int index) { return this.axes[index].active.TimeInactive; }
        public float GetAxisRawTimeActive(int index) { return this.axes[index].rawActive.TimeActive; }
        public float GetAxisRawTimeInactive(int index) { return this.axes[index].rawActive.TimeInactive; }

        public float GetAxisLastTimeActiveById(int elementIdentifierId) { return this.GetAxisLastTimeActive(this.GetAxisIndexById(elementIdentifierId)); }
        public float GetAxisLastTimeInactiveById(int elementIdentifierId) { return this.GetAxisLastTimeInactive(this.GetAxisIndexById(elementIdentifierId)); }
        public float GetAxisRawLastTimeActiveById(int elementIdentifierId) { return this.GetAxisRawLastTimeActive(this.GetAxisIndexById(elementIdentifierId)); }
        public float GetAxisRawLastTimeInactiveById(int elementIdentifierId) { return this.GetAxisRawLastTimeInactive(this.GetAxisIndexById(elementIdentifierId)); }
        public float GetAxisTimeActiveById(int elementIdentifierId) { return this.GetAxisTimeActive(this.GetAxisIndexById(elementIdentifierId)); }
        public float GetAxisTimeInactiveById(int elementIdentifierId) { return this.GetAxisTimeInactive(this.GetAxisIndexById(elementIdentifierId)); }
        public float GetAxisRawTimeActiveById(int elementIdentifierId) { return this.GetAxisRawTimeActive(this.GetAxisIndexById(elementIdentifierId)); }
        public float GetAxisRawTimeInactiveById(int elementIdentifierId) { return this.GetAxisRawTimeInactive(this.GetAxisIndexById(elementIdentifierId)); }
    }

    public class Joystick : ControllerWithAxes {

        /// <summary>
        /// The 1-based Unity joystick number, or 0 for none.
        /// </summary>
        public int unityId;
    }
}
