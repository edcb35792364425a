/*
 * Exposes Rewired controller axis readings to PlayMaker state machines as small actions, each
 * wrapping one ControllerWithAxes query. Every action takes the same path. Reset restores its
 * index field to 0. ValidateVars runs the base checks and then rejects any controller that is not
 * a ControllerWithAxes. DoUpdate casts the controller, calls one query with the configured axis
 * index, 2D axis index or element identifier id, and hands the result to UpdateStoreValue. Value
 * reads override defaultValue_everyFrame to return true, and the timing reads return false. The
 * last action reads a joystick's unityId and adds no checks of its own.
 */
namespace Rewired.Integration.PlayMaker {
    using UnityEngine;
    using HutongGames.PlayMaker;

    #region By Value

    #region Float

    /// <summary>
    /// Selects the axis by element identifier id, not by its position in the controller's axis
    /// list. The two are different numbers, and RewiredControllerGetAxisIndexById further down
    /// converts an id into an index.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("Gets the axis value from the previous frame.")]
    public class RewiredControllerGetAxisPrevById : RewiredControllerGetFloatFsmStateAction {

        /// <summary>
        /// Read through .Value on every DoUpdate, so if the bound FSM variable changes between
        /// frames, the next call samples a different axis.
        /// </summary>
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Element identifier id.")]
        public FsmInt elementIdentifierId;

        /// <summary>
        /// Sets the base class's everyFrame default to true, as the other current and
        /// previous-frame value reads do; the timing actions further down return false.
        /// </summary>
        protected override bool defaultValue_everyFrame { get { return true; }}

        public override void Reset() {
            // The base reset runs first so its own fields are restored before this one. Assigning
            // the int 0 builds a new FsmInt through PlayMaker's implicit conversion, which
            // replaces the field object and so drops any variable binding it had.
            base.Reset();
            this.elementIdentifierId = 0;
        }

        protected override void DoUpdate() {
            // The as-cast yields null for a controller without axes, and the call would then
            // throw, so DoUpdate depends on ValidateVars having rejected such controllers. For
            // example, with elementIdentifierId bound to 3, GetAxisPrevById(3) is called and its
            // float goes straight to UpdateStoreValue.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisPrevById(this.elementIdentifierId.Value));
        }

        protected override bool ValidateVars() {
            // Base checks run first and short-circuit, so the type test is reached only after they
            // pass.
            if(!base.ValidateVars()) return false;
            // An is-test is also false for null, so a null Controller that got past the base
            // checks is rejected here with the same message. Either way the error is logged and
            // false is returned before any axis is read.
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }
        
    /// <summary>
    /// Same shape as the previous-frame read, but queries GetAxisRawById for the current frame. The
    /// tooltip marks the raw value as excluding calibration.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("Gets the current raw axis value. Excludes calibration.")]
    public class RewiredControllerGetAxisRawById : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Element identifier id.")]
        public FsmInt elementIdentifierId;

        /// <summary>
        /// True by default, because a current raw value is normally wanted on each frame rather
        /// than once on entering the state.
        /// </summary>
        protected override bool defaultValue_everyFrame { get { return true; }}

        public override void Reset() {
            base.Reset();
            // Element identifier id 0 is the reset value; Reset does not check whether the
            // controller has an element with that id.
            this.elementIdentifierId = 0;
        }

        protected override void DoUpdate() {
            // Relies on the ValidateVars override below to keep non-axis controllers out, since
            // the as-cast here is unchecked.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisRawById(this.elementIdentifierId.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            // Keeps the cast in DoUpdate from producing null; the message is the same in every
            // action in this namespace.
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Combines the two previous actions: the element is chosen by id, and the reading is raw and
    /// from the previous frame.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("Gets the raw axis value from the previous frame. Excludes calibration.")]
    public class RewiredControllerGetAxisRawPrevById : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Element identifier id.")]
        public FsmInt elementIdentifierId;

        /// <summary>
        /// Everyframe defaults to true, so this action keeps tracking last frame's raw value for as
        /// long as the state is active.
        /// </summary>
        protected override bool defaultValue_everyFrame { get { return true; }}

        public override void Reset() {
            base.Reset();
            this.elementIdentifierId = 0;
        }

        protected override void DoUpdate() {
            // The FsmInt is read each time this runs, not cached, so rebinding the variable takes
            // effect on the next update.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisRawPrevById(this.elementIdentifierId.Value));
        }

        protected override bool ValidateVars() {
            // Failing base validation returns false at once, so no incompatible-type message is
            // logged on top of the base error.
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }
    #endregion

    #region Vector2

    /// <summary>
    /// Switches from single float axes to Vector2 results. The base class is
    /// RewiredControllerGetVector2FsmStateAction, and the pair is chosen by a 2D axis index rather
    /// than an element identifier id.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("Gets the current 2D axis value.")]
    public class RewiredControllerGetAxis2D : RewiredControllerGetVector2FsmStateAction {

        /// <summary>
        /// axis2DIndex is a position among the controller's 2D axes and is passed as is; no range
        /// check is made before the call.
        /// </summary>
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Axis2D index.")]
        public FsmInt axis2DIndex;

        protected override bool defaultValue_everyFrame { get { return true; }}

        public override void Reset() {
            base.Reset();
            // Index 0 is the reset value, so a freshly added action reads the first 2D axis unless
            // the user changes it.
            this.axis2DIndex = 0;
        }

        protected override void DoUpdate() {
            // The Vector2 from GetAxis2D is handed unchanged to UpdateStoreValue; both components
            // come from the one call.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxis2D(this.axis2DIndex.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            // Needed because the Vector2 variants use the same unchecked as-cast as the float
            // ones.
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Previous-frame counterpart of the current 2D read, with the same index field and the same
    /// everyFrame default.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("Gets the 2D axis value from the previous frame.")]
    public class RewiredControllerGetAxis2DPrev : RewiredControllerGetVector2FsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Axis2D index.")]
        public FsmInt axis2DIndex;

        protected override bool defaultValue_everyFrame { get { return true; }}

        public override void Reset() {
            base.Reset();
            this.axis2DIndex = 0;
        }

        protected override void DoUpdate() {
            // Comparing this result with RewiredControllerGetAxis2D in the same state gives the
            // frame-to-frame change of the pair.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxis2DPrev(this.axis2DIndex.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            // Any controller type other than ControllerWithAxes stops here, so DoUpdate's call is
            // never reached for it.
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Raw current-frame 2D read; the tooltip says calibration is excluded, and everything else
    /// matches the calibrated version.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("Gets the current raw 2D axis value. Excludes calibration.")]
    public class RewiredControllerGetAxis2DRaw : RewiredControllerGetVector2FsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Axis2D index.")]
        public FsmInt axis2DIndex;

        protected override bool defaultValue_everyFrame { get { return true; }}

        public override void Reset() {
            base.Reset();
            this.axis2DIndex = 0;
        }

        protected override void DoUpdate() {
            // GetAxis2DRaw takes the same 2D axis index as GetAxis2D, so switching between the raw
            // and calibrated actions keeps the same index.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxis2DRaw(this.axis2DIndex.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            // Rejecting the controller here also keeps a null controller from reaching the cast in
            // DoUpdate.
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Raw previous-frame 2D read, completing the four Vector2 variants: current, previous, raw,
    /// and raw previous.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("Gets the raw 2D axis value from the previous frame. Excludes calibration.")]
    public class RewiredControllerGetAxis2DRawPrev : RewiredControllerGetVector2FsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Axis2D index.")]
        public FsmInt axis2DIndex;

        /// <summary>
        /// Like the other value reads, it runs each frame by default.
        /// </summary>
        protected override bool defaultValue_everyFrame { get {  return true; }}

        public override void Reset() {
            base.Reset();
            this.axis2DIndex = 0;
        }

        protected override void DoUpdate() {
            // The result's type follows the Vector2 base class; the float actions route through
            // RewiredControllerGetFloatFsmStateAction instead.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxis2DRawPrev(this.axis2DIndex.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }
    #endregion

    #region Float

    /// <summary>
    /// First of the timing queries. These take a plain axis index, and their float result comes
    /// from GetAxisLastTimeActive rather than from an axis value.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisLastTimeActive : RewiredControllerGetFloatFsmStateAction {

        /// <summary>
        /// axisIndex counts 1D axes and is passed straight through, so a wrong index reaches the
        /// Rewired call unchanged.
        /// </summary>
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Axis index.")]
        public FsmInt axisIndex;

        /// <summary>
        /// Unlike the value reads, the timing reads default everyFrame to false, so unless the user
        /// switches it on they store one result.
        /// </summary>
        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.axisIndex = 0;
        }

        protected override void DoUpdate() {
            // A single call per update; the float it returns is stored without scaling or
            // conversion.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisLastTimeActive(this.axisIndex.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            // The same guard as the value reads, which the unchecked cast in DoUpdate needs.
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Mirror of the previous action, querying GetAxisLastTimeInactive for the same axis index.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisLastTimeInactive : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Axis index.")]
        public FsmInt axisIndex;

        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.axisIndex = 0;
        }

        protected override void DoUpdate() {
            // Pairs with the LastTimeActive action; both can read the same axisIndex in one state
            // to compare the two results.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisLastTimeInactive(this.axisIndex.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Raw variant of the last-active time, using GetAxisRawLastTimeActive with the same 1D axis
    /// index.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisRawLastTimeActive : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Axis index.")]
        public FsmInt axisIndex;

        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.axisIndex = 0;
        }

        protected override void DoUpdate() {
            // Only the Rewired method differs from the calibrated version; validation and reset
            // are the same.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisRawLastTimeActive(this.axisIndex.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Raw variant of the last-inactive time for a 1D axis index.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisRawLastTimeInactive : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Axis index.")]
        public FsmInt axisIndex;

        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.axisIndex = 0;
        }

        protected override void DoUpdate() {
            // The float result is stored as GetAxisRawLastTimeInactive returns it.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisRawLastTimeInactive(this.axisIndex.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Reads GetAxisTimeActive rather than a timestamp. With everyFrame switched on it can be
    /// sampled while the state runs.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisTimeActive : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Axis index.")]
        public FsmInt axisIndex;

        /// <summary>
        /// False by default, so unless the user enables everyFrame this reports a single reading.
        /// </summary>
        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.axisIndex = 0;
        }

        protected override void DoUpdate() {
            // Same call path as the other timing actions; only the Rewired query changes.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisTimeActive(this.axisIndex.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Counterpart of the time-active read, calling GetAxisTimeInactive with the same axis index.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisTimeInactive : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Axis index.")]
        public FsmInt axisIndex;

        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.axisIndex = 0;
        }

        protected override void DoUpdate() {
            // Stored as returned; this action neither clamps nor rounds the value.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisTimeInactive(this.axisIndex.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Raw variant of the time-active read.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisRawTimeActive : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Axis index.")]
        public FsmInt axisIndex;

        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.axisIndex = 0;
        }

        protected override void DoUpdate() {
            // Calls GetAxisRawTimeActive with axisIndex; a non-axis controller is filtered out
            // earlier by ValidateVars.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisRawTimeActive(this.axisIndex.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Raw variant of the time-inactive read, the last of the index-based timing actions.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisRawTimeInactive : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Axis index.")]
        public FsmInt axisIndex;

        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.axisIndex = 0;
        }

        protected override void DoUpdate() {
            // Stores the float from GetAxisRawTimeInactive directly.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisRawTimeInactive(this.axisIndex.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }
    #endregion

    #endregion

    #region By Element Identifier Id

    #region Float

    /// <summary>
    /// Begins the element identifier id versions of the timing queries. Each matches an index-based
    /// action above but passes elementIdentifierId to the ...ById method.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisLastTimeActiveById : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Element identifier id.")]
        public FsmInt elementIdentifierId;

        /// <summary>
        /// Same false default as the index-based timing actions.
        /// </summary>
        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.elementIdentifierId = 0;
        }

        protected override void DoUpdate() {
            // GetAxisLastTimeActiveById takes the id, not the position, so a value that worked as
            // axisIndex above may select a different axis here or none at all.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisLastTimeActiveById(this.elementIdentifierId.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Id-based counterpart of the last-inactive read.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisLastTimeInactiveById : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Element identifier id.")]
        public FsmInt elementIdentifierId;

        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.elementIdentifierId = 0;
        }

        protected override void DoUpdate() {
            // Only the Rewired query and the field differ from the index version; validation is
            // the same.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisLastTimeInactiveById(this.elementIdentifierId.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Id-based raw last-active read.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisRawLastTimeActiveById : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Element identifier id.")]
        public FsmInt elementIdentifierId;

        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.elementIdentifierId = 0;
        }

        protected override void DoUpdate() {
            // The id is read from the FsmInt on each update, like the index fields above.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisRawLastTimeActiveById(this.elementIdentifierId.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Id-based raw last-inactive read.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisRawLastTimeInactiveById : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Element identifier id.")]
        public FsmInt elementIdentifierId;

        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.elementIdentifierId = 0;
        }

        protected override void DoUpdate() {
            // Calls GetAxisRawLastTimeInactiveById and stores the float unchanged.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisRawLastTimeInactiveById(this.elementIdentifierId.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Id-based time-active read.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisTimeActiveById : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Element identifier id.")]
        public FsmInt elementIdentifierId;

        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.elementIdentifierId = 0;
        }

        protected override void DoUpdate() {
            // The same DoUpdate-after-ValidateVars dependency as every other action in this
            // namespace.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisTimeActiveById(this.elementIdentifierId.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Id-based time-inactive read.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisTimeInactiveById : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Element identifier id.")]
        public FsmInt elementIdentifierId;

        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.elementIdentifierId = 0;
        }

        protected override void DoUpdate() {
            // Stores GetAxisTimeInactiveById for the selected id.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisTimeInactiveById(this.elementIdentifierId.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Id-based raw time-active read.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisRawTimeActiveById : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Element identifier id.")]
        public FsmInt elementIdentifierId;

        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.elementIdentifierId = 0;
        }

        protected override void DoUpdate() {
            // Raw id-based query; the cast depends on the type check in ValidateVars below.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisRawTimeActiveById(this.elementIdentifierId.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Id-based raw time-inactive read, the last of the float timing actions.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("")]
    public class RewiredControllerGetAxisRawTimeInactiveById : RewiredControllerGetFloatFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Element identifier id.")]
        public FsmInt elementIdentifierId;

        protected override bool defaultValue_everyFrame { get { return false; }}

        public override void Reset() {
            base.Reset();
            this.elementIdentifierId = 0;
        }

        protected override void DoUpdate() {
            // Stores GetAxisRawTimeInactiveById as returned.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisRawTimeInactiveById(this.elementIdentifierId.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }
    #endregion

    #region Int

    /// <summary>
    /// Maps an element identifier id to the axis index that the index-based actions above take,
    /// storing it through the int base class. For example, the stored int can feed axisIndex in
    /// RewiredControllerGetAxisTimeActive.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("Gets the index of the Axis with the specified element idenfitier id.")]
    public class RewiredControllerGetAxisIndexById : RewiredControllerGetIntFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Element identifier id.")]
        public FsmInt elementIdentifierId;

        /// <summary>
        /// Unlike the timing reads, this defaults everyFrame to true, so the index is looked up
        /// again on each frame.
        /// </summary>
        protected override bool defaultValue_everyFrame { get { return true; }}

        public override void Reset() {
            base.Reset();
            this.elementIdentifierId = 0;
        }

        protected override void DoUpdate() {
            // Whatever int GetAxisIndexById returns, including for an id the controller lacks, is
            // stored without checking.
            base.UpdateStoreValue((this.Controller as ControllerWithAxes).GetAxisIndexById(this.elementIdentifierId.Value));
        }

        protected override bool ValidateVars() {
            if(!base.ValidateVars()) return false;
            // This int action needs the ControllerWithAxes check as much as the float ones,
            // because it uses the same cast.
            if(!(this.Controller is ControllerWithAxes)) {
                base.LogError("Controller is an incompatible type.");
                return false;
            }
            return true;
        }
    }
    #endregion

    #endregion

    #region Misc

    /// <summary>
    /// Reads through Joystick from RewiredJoystickGetIntFsmStateAction rather than Controller. It
    /// declares no fields and overrides neither Reset nor ValidateVars, so only the base class's
    /// checks apply.
    /// </summary>
    [ActionCategory("Rewired")]
    [Tooltip("Gets the unity joystick id of this joystick. This value is only used on platforms that use Unity input as the underlying input source. This value is a 1-based index corresponding to the joystick number in the Unity input manager. Generally, you should never need to use this, but it is exposed for advanced uses. Returns 0 if the platform does not use Unity input or if the joystick is not associated with a Unity joystick.")]
    public class RewiredJoystickGetUnityId : RewiredJoystickGetIntFsmStateAction {

        /// <summary>
        /// Defaults everyFrame to false, so unless the user enables it the id is read once.
        /// </summary>
        protected override bool defaultValue_everyFrame { get { return false; }}

        protected override void DoUpdate() {
            // unityId is stored as is; the tooltip gives its meaning, and this action passes
            // through the 0 case without treating it differently.
            base.UpdateStoreValue(this.Joystick.unityId);
        }
    }

    #endregion
}
