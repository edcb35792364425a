/*
 * The base classes of the Rewired actions. RewiredFsmStateAction holds what they all share: the
 * controller id that chooses the controller, everyFrame with each action's default, and the path
 * that OnEnter and OnUpdate take: ValidateVars, then DoUpdate, finishing when the vars are invalid or
 * everyFrame is off. The four below it add the variable that UpdateStoreValue stores into.
 */
namespace Rewired.Integration.PlayMaker {
    using HutongGames.PlayMaker;

    /// <summary>
    /// Subclasses supply defaultValue_everyFrame and DoUpdate. They may narrow ValidateVars, which
    /// Run calls before each DoUpdate.
    /// </summary>
    public abstract class RewiredFsmStateAction : FsmStateAction {

        [RequiredField]
        [Tooltip("The Rewired controller id.")]
        public FsmInt controllerId;

        [Tooltip("Repeat every frame.")]
        public FsmBool everyFrame;

        protected abstract bool defaultValue_everyFrame { get; }

        /// <summary>
        /// The controller is looked up again on every read, by controllerId.Value. It is null when
        /// no controller has that id, and a changed id takes effect on the next frame.
        /// </summary>
        protected Controller Controller { get { return ReInput.GetController(this.controllerId.Value); } }

        /// <summary>
        /// The implicit conversions make new FsmInt and FsmBool objects, so anything set before
        /// Reset is lost. storeValue is not touched here; it must already be set before DoUpdate
        /// stores into it.
        /// </summary>
        public override void Reset() {
            this.controllerId = 0;
            this.everyFrame = this.defaultValue_everyFrame;
        }

        public override void OnEnter() {
            this.Run();
        }

        public override void OnUpdate() {
            this.Run();
        }

        /// <summary>
        /// When validation fails, DoUpdate is skipped and storeValue keeps its last value. When
        /// everyFrame is on, the action never finishes by itself, and the host keeps calling
        /// OnUpdate.
        /// </summary>
        private void Run() {
            if(!this.ValidateVars()) {
                base.Finish();
                return;
            }
            this.DoUpdate();
            if(!this.everyFrame.Value) base.Finish();
        }

        /// <summary>
        /// An override that does not call this base version replaces the check rather than adding
        /// to it.
        /// </summary>
        protected virtual bool ValidateVars() {
            if(this.Controller == null) {
                base.LogError("Controller not found.");
                return false;
            }
            return true;
        }

        protected abstract void DoUpdate();
    }

    public abstract class RewiredControllerGetFloatFsmStateAction : RewiredFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the value in a float variable.")]
        public FsmFloat storeValue;

        /// <summary>
        /// This writes into the variable object that storeValue refers to, so with everyFrame on
        /// the value is overwritten each frame.
        /// </summary>
        protected void UpdateStoreValue(float value) {
            this.storeValue.Value = value;
        }
    }

    public abstract class RewiredControllerGetVector2FsmStateAction : RewiredFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the value in a Vector2 variable.")]
        public FsmVector2 storeValue;

        protected void UpdateStoreValue(UnityEngine.Vector2 value) {
            this.storeValue.Value = value;
        }
    }

    public abstract class RewiredControllerGetIntFsmStateAction : RewiredFsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the value in an int variable.")]
        public FsmInt storeValue;

        protected void UpdateStoreValue(int value) {
            this.storeValue.Value = value;
        }
    }

    public abstract class RewiredJoystickGetIntFsmStateAction : RewiredControllerGetIntFsmStateAction {

        protected Joystick Joystick { get { return this.Controller as Joystick; } }

        /// <summary>
        /// Joystick is null both when no controller has the id and when the controller found is not
        /// a Joystick. For example, controller 2 in the example fails here with "Joystick not
        /// found", and "Controller not found" is never logged by this class.
        /// </summary>
        protected override bool ValidateVars() {
            if(this.Joystick == null) {
                base.LogError("Joystick not found.");
                return false;
            }
            return true;
        }
    }
}
