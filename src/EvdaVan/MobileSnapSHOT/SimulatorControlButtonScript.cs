/*
 * Routes each simulator-panel button click either to a simulator command sent over TCP or, in demo
 * mode, to the local demo airplane. Each instance has its own Control value, which it copies into
 * the static currentControl on click and then switches on. The three toggle flags are static, so
 * every instance shares them. A toggle case flips its flag, redraws this button through
 * BackgroundPanelScript and passes the new state on.
 */
using EvdaVan.MobileSnapSHOT;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class SimulatorControlButtonScript : MonoBehaviour
    {
        /// <summary>
        /// These flags are shared by every button of this type, so two buttons with the same
        /// Control read and flip one value instead of keeping separate states.
        /// </summary>
        public static bool SimulatorStarted;
        public static bool AutoPilotStarted;
        public static bool TurnSimulated;
        /// <summary>
        /// Outside demo mode this is reset to NONE once the command is dispatched; the demo path
        /// leaves it holding the last control handled.
        /// </summary>
        public static simulator_controls currentControl = 0;
        /// <summary>
        /// Per-instance setting that picks which switch case this button triggers when clicked.
        /// </summary>
        public simulator_controls Control;

        private UIButton button;
        private Color originalbackground0;

        private void Start()
        {
            SetupButton();
        }

        private void Update()
        {
        }

        /// <summary>
        /// NGUI sends this message to the object when it is clicked; the work is done by
        /// HandleSimulatorControl.
        /// </summary>
        private void OnClick()
        {
            HandleSimulatorControl();
        }

        private void HandleSimulatorControl()
        {
            // Both switch statements read the static currentControl rather than Control, so it
            // must be copied before branching.
            currentControl = Control;
            if (ConfigurationFilesLoader.IsDemoMode)
            {
                HandleDemoSimulatorControls();
            }
            else
            {
                switch (currentControl)
                {
                    case simulator_controls.TOGGLE_SIMULATOR:
                        // The flag flips before the command is sent. For example, if
                        // SimulatorStarted is false, one click makes it true, draws the button as
                        // on and sends true; the next click sends false.
                        SimulatorStarted = !SimulatorStarted;
                        ToggleSimulatorControlButton(SimulatorStarted);
                        ConfigurationFilesLoader.TcpInteraction_Instance.SimCommandToggleSimulator(SimulatorStarted);
                        break;
                    case simulator_controls.TOGGLE_AUTO_PILOT:
                        AutoPilotStarted = !AutoPilotStarted;
                        ToggleSimulatorControlButton(AutoPilotStarted);
                        if (ConfigurationFilesLoader.IsDemoMode)
                        {
                            if (AutoPilotStarted)
                                ConfigurationFilesLoader.AirplaneController_Instance.SetDemoAutoPilot();
                            else
                                ConfigurationFilesLoader.AirplaneController_Instance.SetDemoManualPilot();
                        }
                        else
                        {
                            ConfigurationFilesLoader.TcpInteraction_Instance.SimCommandToggleAutoPilot(AutoPilotStarted);
                        }
                        break;
                    case simulator_controls.TOGGLE_TURN_SIMULATOR:
                        TurnSimulated = !TurnSimulated;
                        ToggleSimulatorControlButton(TurnSimulated);
                        ConfigurationFilesLoader.TcpInteraction_Instance.SimCommandToggleTurnSimulator(TurnSimulated);
                        break;
                    // The bank, rate and one-step cases hold no state: each click sends one
                    // command and changes no flag or button color.
                    case simulator_controls.LEFT_BANK:
                        ConfigurationFilesLoader.TcpInteraction_Instance.SimCommandLeftBank();
                        break;
                    case simulator_controls.LEVEL:
                        ConfigurationFilesLoader.TcpInteraction_Instance.SimCommandLevel();
                        break;
                    case simulator_controls.RIGHT_BANK:
                        ConfigurationFilesLoader.TcpInteraction_Instance.SimCommandRightBank();
                        break;
                    case simulator_controls.LEFT_RATE:
                        ConfigurationFilesLoader.TcpInteraction_Instance.SimCommandLeftRate();
                        break;
                    case simulator_controls.RIGHT_RATE:
                        ConfigurationFilesLoader.TcpInteraction_Instance.SimCommandRightRate();
                        break;
                    case simulator_controls.LEFT_ONE:
                        ConfigurationFilesLoader.TcpInteraction_Instance.SimCommandLeftOne();
                        break;
                    case simulator_controls.RIGHT_ONE:
                        ConfigurationFilesLoader.TcpInteraction_Instance.SimCommandRightOne();
                        break;
                    case simulator_controls.LEFT_BANK_ONE:
                        ConfigurationFilesLoader.TcpInteraction_Instance.SimCommandLeftBankOne();
                        break;
                    case simulator_controls.RIGHT_BANK_ONE:
                        ConfigurationFilesLoader.TcpInteraction_Instance.SimCommandRightBankOne();
                        break;
                    case simulator_controls.EXIT:
                        ConfigurationFilesLoader.SimulatorPanel_Instance.HideSimulatorPanel();
                        break;
                }
                // Runs only on the live path, after any case or none, so the static does not keep
                // pointing at a control that has already been sent.
                currentControl = simulator_controls.NONE;
            }
        }

        /// <summary>
        /// Demo counterpart: sends no TCP commands. The simulator toggle and the bank and rate
        /// cases do nothing. The turn-simulator toggle only flips its flag and redraws the button,
        /// and the one-step turns go to the demo airplane's AFScript.
        /// </summary>
        private void HandleDemoSimulatorControls()
        {
            switch (currentControl)
            {
                case simulator_controls.TOGGLE_SIMULATOR:
                    break;
                case simulator_controls.TOGGLE_AUTO_PILOT:
                    // Same flip-then-apply order as the live path: the new flag value chooses
                    // between the auto and manual demo pilot.
                    AutoPilotStarted = !AutoPilotStarted;
                    ToggleSimulatorControlButton(AutoPilotStarted);
                    if (AutoPilotStarted)
                        ConfigurationFilesLoader.AirplaneController_Instance.SetDemoAutoPilot();
                    else
                        ConfigurationFilesLoader.AirplaneController_Instance.SetDemoManualPilot();
                    break;
                case simulator_controls.TOGGLE_TURN_SIMULATOR:
                    TurnSimulated = !TurnSimulated;
                    ToggleSimulatorControlButton(TurnSimulated);
                    break;
                case simulator_controls.LEFT_BANK:
                    break;
                case simulator_controls.LEVEL:
                    break;
                case simulator_controls.RIGHT_BANK:
                    break;
                case simulator_controls.LEFT_RATE:
                    break;
                case simulator_controls.RIGHT_RATE:
                    break;
                case simulator_controls.LEFT_ONE:
                    ConfigurationFilesLoader.AirplaneController_Instance.AFScript.TurnLeftOne();
                    break;
                case simulator_controls.RIGHT_ONE:
                    ConfigurationFilesLoader.AirplaneController_Instance.AFScript.TurnRightOne();
                    break;
                case simulator_controls.LEFT_BANK_ONE:
                    break;
                case simulator_controls.RIGHT_BANK_ONE:
                    break;
                case simulator_controls.EXIT:
                    ConfigurationFilesLoader.SimulatorPanel_Instance.HideSimulatorPanel();
                    break;
            }
        }

        private void SetupButton()
        {
            // Runs once from Start and gives the UIButton a 0.2 second transition and a green
            // pressed color.
            button = gameObject.GetUIButtonComponent();
            button.duration = .2f;
            button.pressed = Color.green;
            originalbackground0 = button.defaultColor;
        }

        private void ToggleSimulatorControlButton(bool enable)
        {
            // The component is looked up on every toggle. This object must carry
            // BackgroundPanelScript, or the lookup returns null and the call throws.
            gameObject.GetComponent<BackgroundPanelScript>().ToggleButton(enable);
        }
    }
}
