using EvdaVan.MobileSnapSHOT;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Toolbar button base class; one instance named "Snap Shot Button Panel" also lays out the
    /// grid of buttons.
    /// </summary>
    public class SnapShotButtonScript : MonoBehaviour
    {
        public snapshot_button_settings ButtonPanelSetting;
        private snapshot_button_settings prevButtonPanelSetting;

        protected int buttonNumber;
        protected int buttonSize; //This variable determines the size of every button
        public float ButtonIconScale;
        private float prevIconScale;
        public GameObject AbortLineButton;
        public OverviewButtonScript OverviewButton;
        public TrackUpButtonScript TrackupButton;
        public CenterAirplaneButtonScript CenterAirplaneButton;
        public ThirdPersonButtonScript ThirdPersonButton;
        public GameObject StopRunButton;
        public GameObject PhotoFlagButton;
        public GameObject GPSButton;
        public GameObject TriggerCameraButton;
        public GameObject SimulationButton;
        public int Index;
        public GameObject ButtonObject; //This GameObject holds the Icon, Label and Background as Child objects
        public UISprite ButtonIcon; //This variables is used to access the icon of the child object
        public UISprite ButtonBackground; //This variable is used to access the background layer
        public UILabel ButtonLabel; //This variable is used to access the Snap SHOT Button Label
        public Color PrimaryButtonColor = Color.grey;
        public Color SecondaryButtonColor = Color.white;
        public Color OnButtonColor = Color.green;
        public Color LabelColor = Color.black;
        public Color IconColor = Color.black;
        /// <summary>
        /// Label depth of -1 or -2 keeps it behind the aircraft label.
        /// </summary>
        private int LabelDepth = -2; //Snap SHOT Buttons should have a depth of -1 or -2 so they are behind of airplane label or box 
        protected Button toolbarButton;
        protected BoxCollider boxCollider;

        private float longPressTime;
        private float prevPressTime;
        public bool isPressed;
        private bool isDisabled;

        private float totalbuttonWidth;
        private float prevscreenWidth;
        private float prevscreenHeight;
        private float prevButtonSize;
        private float prevIconSize;


        //Property
        public int ButtonSize
        {
            get { return buttonSize; }
        }

        public Button ToolbarButton
        {
            get
            {
                return toolbarButton;
            }
            set
            {
                toolbarButton = value;
            }
        }

        // Use this for initialization
        private void Start()
        {
            AbortLineButton = GameObject.Find("Snap Shot Abort Line Button");
            NGUITools.SetActiveChildren(AbortLineButton, false);
            OverviewButton = GameObject.Find("17 Overview Button").GetComponent<OverviewButtonScript>();
            TrackupButton = GameObject.Find("18 TrackUp Button").GetComponent<TrackUpButtonScript>();
            // Half a second press time; nothing in this file reads it.
            longPressTime = .5f;

        }

        //Update is called once per frame
        private void Update()
        {
            //Since we need the adjust line command to be continuously called while the button is toggled we use this method instead of the eventhandler
            //If the button is adjust line then check if the button is toggled
            if (gameObject.name.Equals("Adjust Line Button"))
            {
                //If the adjust line button is toggled set the boolean isAdjustLineExec to true
                //The boolean isAdjustLineExec will inform TCPInteraction to execute the command constantly while the button is toggled
                if (toolbarButton.toggled)
                {
                    // Polled every frame, not handled by an event, so the adjust-line command
                    // keeps running for as long as the toggle stays on.
                    AdjustLineButtonScript.isAdjustLineExec = true;
                }
                //Else, the button must have been released, the boolean is set to false
                else
                {
                    AdjustLineButtonScript.isAdjustLineExec = false;
                }
            }
            //The total button width is determined by the number of buttons currently in the list multiplied by their height.
            //The total width divided by two minus half the button's height determines which side of the screen the button panel will be anchored to at the start of the application.
            totalbuttonWidth = SnapShotStaticPanelScript.TopButtonRectSize * ConfigurationFilesLoader.SnapShotStaticPanel_Instance.TopButtonCount;
            // Centres the row. For example, 5 buttons of 100 give a width of 500, so x is
            // -(250-50) = -200, and y sits half a button below the top edge.
            gameObject.transform.localPosition = new Vector3(-(totalbuttonWidth * 0.5f - SnapShotStaticPanelScript.TopButtonRectSize * 0.5f), Screen.height * 0.5f - SnapShotStaticPanelScript.TopButtonRectSize * 0.5f, 0);
            SetGridCellSize(buttonSize);
        }

        private void LateUpdate()
        {
            if (toolbarButton != null)
            {
                //Every time buttons change in state we update them in the late update method

                //In case Abort,Simulation or ThirdPerson button
                //The ProcessButton will not affect their toggle State	
                if (!gameObject.name.Contains("Abort") && !gameObject.name.Contains("Simulation") && !gameObject.name.Contains("Third Person") && !gameObject.name.Contains("Ferry Mode"))
                {
                    if (toolbarButton.toggled)
                    {
                        TurnOnButton();
                    }
                    else
                    {
                        TurnOffOButton();
                    }

                    EnableButtonIcon(toolbarButton.shown);
                    // Hidden and disabled buttons drop their collider, so they cannot be tapped.
                    boxCollider.enabled = toolbarButton.shown && !isDisabled;
                }
            }

            //This will be used to check when the button panel setting has changed in the settings	
            if (gameObject.name.Equals("Snap Shot Button Panel"))
            {
                //Here we check for the button panel setting, whether it is set to Top or Left Side
                if (prevButtonPanelSetting != ButtonPanelSetting)
                {
                    SetButtonPanelPosition();
                    prevButtonPanelSetting = ButtonPanelSetting;
                }
                //Check for whether the buttons need an early reposition
                if (prevIconScale != ButtonIconScale
                    || prevscreenWidth != Screen.width
                    || prevscreenHeight != Screen.height)
                {
                    // The grid is re-laid out when the icon scale or screen size changes; the
                    // previous values are stored just below.
                    GetComponent<UIGrid>().repositionNow = true;
                }

                prevIconScale = ButtonIconScale;
                prevscreenWidth = Screen.width;
                prevscreenHeight = Screen.height;
            }
        }

        //This will modify Label, Icon and Background components of a Button
        protected void UpdateButton()
        {
            UpdateButtonLabel();
            UpdateButtonIcon();
            UpdateButtonBackground();
        }

        protected void UpdateButtonIcon()
        {
            // The icon is resized only when the size changes; the scale comes from the panel
            // instance, not this button's own field.
            if (prevIconSize != buttonSize)
            {
                prevIconSize = buttonSize;
                ButtonIcon.width = (int)(buttonSize * ConfigurationFilesLoader.SnapShotButtonPanel_Instance.ButtonIconScale);
                ButtonIcon.height = (int)(buttonSize * ConfigurationFilesLoader.SnapShotButtonPanel_Instance.ButtonIconScale);
            }
        }

        protected void UpdateButtonBackground()
        {
            // The background is resized only when the shared rect size changes; the colour is
            // still reapplied every call.
            if (ButtonBackground != null && buttonSize != SnapShotStaticPanelScript.TopButtonRectSize)
            {
                buttonSize = SnapShotStaticPanelScript.TopButtonRectSize;
                ButtonBackground.width = buttonSize;
                ButtonBackground.height = buttonSize;
                boxCollider.size = new Vector3(buttonSize, buttonSize, 1f);
                ButtonBackground.color = ConfigurationFilesLoader.SnapShotButtonPanel_Instance.PrimaryButtonColor;
            }
            ButtonBackground.color = ConfigurationFilesLoader.SnapShotButtonPanel_Instance.PrimaryButtonColor;

        }

        protected void UpdateButtonLabel()
        {
            ButtonLabel.depth = LabelDepth;
            if (ButtonLabel.color != ConfigurationFilesLoader.SnapShotButtonPanel_Instance.LabelColor)
            {
                ButtonLabel.color = ConfigurationFilesLoader.SnapShotButtonPanel_Instance.LabelColor;
            }
        }

        //This will setup a new button 
        protected void SetupSnapShotButton()
        {
            //Setup the button object component
            ButtonObject = transform.FindChild("SnapSHOT Button").gameObject;
            gameObject.tag = "SnapShotButton";
            SetupButtonIcon();
            SetupButtonLabel();
            SetupButtonBackgroundLayers();
            string[] word = gameObject.name.Split(' ');
            // The name must start with a number and a space, e.g. "17 Overview Button" gives 17;
            // any other name throws FormatException.
            buttonNumber = int.Parse(word[0]);
            // The label sits 4 units in from the top-left corner; for a size of 100 the offset is
            // 46, placing it at (-46, 46).
            float labelDepth = (buttonSize * 0.5f) - 4;
            ButtonLabel.gameObject.transform.localPosition = new Vector3(-labelDepth, labelDepth, 0);
            boxCollider = gameObject.GetComponent<BoxCollider>();
            boxCollider.size = new Vector3(SnapShotStaticPanelScript.TopButtonRectSize, SnapShotStaticPanelScript.TopButtonRectSize, 1);
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                GameObject childButton = gameObject.transform.GetChild(i).gameObject;
                if (childButton.name.Contains("LineBorder"))
                {
                    // Any border child objects are hidden on setup.
                    childButton.SetActive(false);
                }
            }

            SetGridCellSize(buttonSize);
        }

        //This Method arranges the button panel according to the ButtonPanelSetting
        private void SetButtonPanelPosition()
        {
            GetComponent<UIGrid>().enabled = true;
            switch (ButtonPanelSetting)
            {
                case snapshot_button_settings.TOP:
                    GetComponent<UIGrid>().arrangement = UIGrid.Arrangement.Horizontal;
                    break;
                case snapshot_button_settings.LEFT_SIDE:
                    GetComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
                    break;
            }

            GetComponent<UIGrid>().repositionNow = true;
        }

        private void SetGridCellSize(int size)
        {
            if (GetComponent<UIGrid>() != null)
            {
                GetComponent<UIGrid>().cellWidth = SnapShotStaticPanelScript.TopButtonRectSize;
                GetComponent<UIGrid>().cellHeight = SnapShotStaticPanelScript.TopButtonRectSize;
            }
        }

        protected void SetupButtonIcon()
        {
            ButtonIcon = ButtonObject.FindChildUISprite("Icon");
            ButtonIcon.depth = 3; //Default button icon settings
        }

        protected void SetupButtonLabel()
        {
            ButtonLabel = ButtonObject.FindChildUILabel("Label");
            ButtonLabel.depth = LabelDepth; //Default button label
            ButtonLabel.color = ConfigurationFilesLoader.SnapShotButtonPanel_Instance.LabelColor;
        }

        protected void SetupButtonBackgroundLayers()
        {
            //First we locate the background layer first
            Transform background = ButtonObject.FindChildTransform("Background");

            if (background != null)
            {
                //We apply the size of the button to it's background from the settings
                //We then set the background layer depth
                ButtonBackground = background.GetComponent<UISprite>();
                ButtonBackground.depth = 0;
                ButtonBackground.transform.localPosition = Vector3.zero;
                // The colour is set before buttonSize is assigned; the size is taken from the
                // shared rect size.
                SetBackgroundColor(ConfigurationFilesLoader.SnapShotButtonPanel_Instance.PrimaryButtonColor);
                buttonSize = SnapShotStaticPanelScript.TopButtonRectSize;
                ButtonBackground.width = buttonSize;
                ButtonBackground.height = buttonSize;
            }
        }

        public void DisableButton()
        {
            //To disable a button, we just disable the button box component and set the icon color to grey
            isDisabled = true;
            GetComponent<BoxCollider>().enabled = false;
            SetIconColor(Color.gray);
        }

        //Turn off a button, a secondary method to toggling buttons, this will allow us to determine when on or off even after toggling them 
        public void TurnOffOButton()
        {
            // GPS and Exit buttons keep their own off colours, blue and cyan, in place of the
            // primary colour.
            if (gameObject.name.ToUpper().Contains("GPS"))
            {
                SetBackgroundColor(Color.blue);
            }

            else if (gameObject.name.ToUpper().Contains("EXIT"))
            {
                SetBackgroundColor(Color.cyan);
            }

            else
            {
                SetBackgroundColor(ConfigurationFilesLoader.SnapShotButtonPanel_Instance.PrimaryButtonColor);
            }
        }

        //Turn on a button, another secondary method to toggling buttons like above
        public void TurnOnButton()
        {
            SetBackgroundColor(ConfigurationFilesLoader.SnapShotButtonPanel_Instance.OnButtonColor);
        }

        //This method will allow us to enable or diable the button icon for any button
        public void EnableButtonIcon(bool enable)
        {
            if (ButtonIcon != null)
            {
                ButtonIcon.enabled = enable;
            }
        }

        //These methods will allow us to set the button icon and background colors
        public void SetIconColor(Color color)
        {
            ButtonIcon.color = color;
        }

        public void SetBackgroundColor(Color color)
        {
            if (ButtonBackground != null)
                ButtonBackground.color = color;
        }
    }
}
