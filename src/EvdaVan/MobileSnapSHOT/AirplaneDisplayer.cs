/*
 * Draws the airplane marker through two Airplane instances parented to this object, one for
 * orthographic cameras and one for perspective cameras. Each frame, Update picks the position
 * source from the camera controller's track-up mode and copies heading and position into both
 * instances. It then applies any size choice change and runs the trigger flash timer. Finally it
 * updates and shows only the instance matching the current camera, hiding the other and the
 * controller's own airplane objects.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// This 
    /// 1) defines the airplane size value list
    /// 2) setup Airplane GameObject
    /// 3) Update airplane vertices based on the orthographic camera size.
    /// 
    /// Airplane size is preset to the fitting aircarft type.
    /// </summary>
    public class AirplaneDisplayer:MonoBehaviour
    {
        #region Airplane Size Setting
        /// <summary>
        /// Values equal their numeric suffix; S_0 (0) means no choice, and Awake replaces it with
        /// S_04.
        /// </summary>
        public enum AirplaneSizeChoice
        {
            S_0,
            S_04 = 4,
            S_05 = 5,
            S_06 = 6,
            S_07 = 7,
            S_08 = 8,
            S_09 = 9,
            S_10 = 10,
            S_11 = 11,
            S_12 = 12,
        };

        /// <summary>
        /// Maps sizeChoice to millimetres for both airplanes. Most steps add 3.175 mm (S_04 is 4 ×
        /// 3.175 = 12.7), but S_10 adds 1.5875 and later steps add 3.175 from there. Unlisted
        /// values fall back to 12.7.
        /// </summary>
        private void setAirplaneSizeBySizeChoice()
        {
            float size = 12.7f;;
            switch (sizeChoice)
            {
                case AirplaneSizeChoice.S_04:
                    size = 12.7f;;
                    break;
                case AirplaneSizeChoice.S_05:
                    size = 15.875f;
                    break;
                case AirplaneSizeChoice.S_06:
                    size = 19.05f;
                    break;
                case AirplaneSizeChoice.S_07:
                    size =22.225f;
                    break;
                case AirplaneSizeChoice.S_08:
                    size = 25.4f; 
                    break;
                case AirplaneSizeChoice.S_09:
                    size = 28.575f;
                    break;
                case AirplaneSizeChoice.S_10:
                    size = 30.1625f;
                    break;
                case AirplaneSizeChoice.S_11:
                    size = 33.3375f;
                    break;
                case AirplaneSizeChoice.S_12:
                    size = 36.5125f;
                    break;
                default:
                    size = 12.7f;;
                    break;
            }
            orthoAirplane.airplaneSizeInMm = size;
            perspectiveAirplane.airplaneSizeInMm = size;
        }

        #endregion

        /// <summary>
        /// One Airplane per camera type; each frame only the one matching the current camera is
        /// updated and shown.
        /// </summary>
        private Airplane orthoAirplane;
        private Airplane perspectiveAirplane;
        private float regularHeight;
        private float triggerHeight;

        public bool showAirplane;
        private bool showTriggerColor;
        /// <summary>
        /// Seconds since setTriggerAirplane; the trigger colour stays on until this exceeds
        /// flashingInterval.
        /// </summary>
        private float elapseTime;
        public float flashingInterval; // 0.1 second is 10 Hz for human eye to see.

        public enum UpdateChoice { receivedLocation, airplaneGoPosition };
        public UpdateChoice updateChoice;

        public AirplaneSizeChoice sizeChoice;
        /// <summary>
        /// Last applied sizeChoice, compared each frame so a change made in the inspector takes
        /// effect.
        /// </summary>
        private AirplaneSizeChoice _sizeChoice;

        /// <summary>
        /// Builds both airplanes hidden with a 0.3 mm border, then applies the size; the size must
        /// come after initAirplaneGo creates the instances. flashingInterval is set here, so an
        /// inspector value is replaced by 0.1 s.
        /// </summary>
        void Awake()
        {
            updateChoice = UpdateChoice.airplaneGoPosition;

            orthoAirplane = new Airplane();
            orthoAirplane.initAirplaneGo("Top Down",Airplane.AirplaneTypes.twin_engine , transform);
            orthoAirplane.borderWidthInMm = 0.3f;
            orthoAirplane.show(false);

            perspectiveAirplane = new Airplane();
            perspectiveAirplane.initAirplaneGo("Perspective", Airplane.AirplaneTypes.twin_engine, transform);
            perspectiveAirplane.borderWidthInMm = 0.3f;
            perspectiveAirplane.show(false);

            if (sizeChoice == AirplaneSizeChoice.S_0)
            {
                sizeChoice = AirplaneSizeChoice.S_04;
            }
            setAirplaneSizeBySizeChoice();
            _sizeChoice = sizeChoice;

            flashingInterval = 0.1f;
            elapseTime = 0;

            showAirplane = true;
        }
        
        /// <summary>
        /// Update Airplane position and direction based on the update choice.
        /// </summary>
        public void UpdateAirplanePositionAndDirection()
        {
            // Both airplanes get the received heading plus Convergence. In receivedLocation mode
            // they take the received position, with its height replaced by the top-down object's
            // y. Otherwise each follows its own controller object: top-down for ortho, 3rd-person
            // for perspective.
            float y = ConfigurationFilesLoader.AirplaneController_Instance.AirplaneTopDownObject.transform.position.y;
            orthoAirplane.heading = AirplaneControllerScript.receivedHeading + AirplaneControllerScript.Convergence;
            if (updateChoice == UpdateChoice.receivedLocation)
            {
                orthoAirplane.position = ConfigurationFilesLoader.AirplaneController_Instance.receivedPosition;
                orthoAirplane.position.y = y;
            }
            else if (updateChoice == UpdateChoice.airplaneGoPosition)
            {                
                orthoAirplane.position = ConfigurationFilesLoader.AirplaneController_Instance.AirplaneTopDownObject.transform.position;
            }

            perspectiveAirplane.heading = AirplaneControllerScript.receivedHeading + AirplaneControllerScript.Convergence;
            if (updateChoice == UpdateChoice.receivedLocation)
            {
                perspectiveAirplane.position = ConfigurationFilesLoader.AirplaneController_Instance.receivedPosition;
                perspectiveAirplane.position.y = y;
            }
            else if (updateChoice == UpdateChoice.airplaneGoPosition)
            {                
                perspectiveAirplane.position = ConfigurationFilesLoader.AirplaneController_Instance.Airplane3rdPersonObject.transform.position;
            }            
       }

        /// <summary>
        /// Starts a flash: the following frames draw both airplanes with the trigger texture until
        /// flashingInterval elapses; calling it again restarts the timer.
        /// </summary>
        public void setTriggerAirplane()
        {
            showTriggerColor = true;
            elapseTime = 0;
        }

        /// <summary>
        /// Deactivates the controller's own airplane objects so only these meshes show; checking
        /// first avoids calling SetActive every frame.
        /// </summary>
        private void hideOldAirplaneGo()
        {
            if (ConfigurationFilesLoader.AirplaneController_Instance.Airplane3rdPersonObject.activeInHierarchy)
            {
                ConfigurationFilesLoader.AirplaneController_Instance.Airplane3rdPersonObject.SetActive(false);
            }
            if (ConfigurationFilesLoader.AirplaneController_Instance.AirplaneTopDownObject.activeInHierarchy)
            {
                ConfigurationFilesLoader.AirplaneController_Instance.AirplaneTopDownObject.SetActive(false);
            }
        }
        void Update()
        {
            // Track-up mode follows the controller's objects; other modes use the received
            // position.
            if (ConfigurationFilesLoader.CameraController_Instance.IsTrackupMode == true)
            {
                updateChoice = UpdateChoice.airplaneGoPosition;
            }
            else
            {
                updateChoice = UpdateChoice.receivedLocation;
            }
            UpdateAirplanePositionAndDirection();

            if (_sizeChoice != sizeChoice)
            {
                setAirplaneSizeBySizeChoice();
                _sizeChoice = sizeChoice;                
            }
            
            Camera camera = ConfigurationFilesLoader.CameraController_Instance.GetCurrentViewingCamera();

            
            // The timer advances only while the airplane is shown, so a trigger set while hidden
            // flashes once the airplane is shown again. At 60 fps a 0.1 s interval lasts about six
            // or seven frames.
            if (showTriggerColor == true && showAirplane == true)
            {

                orthoAirplane.useTriggerTexture = true;
                perspectiveAirplane.useTriggerTexture = true;

                elapseTime += Time.deltaTime;
                if (elapseTime > flashingInterval)
                {
                    showTriggerColor = false;
                }
            }
            else
            {
                orthoAirplane.useTriggerTexture = false;
                perspectiveAirplane.useTriggerTexture = false;
            }

            if (showAirplane)
            {
                hideOldAirplaneGo();

                // Only the airplane for the current camera type is updated; the other is hidden
                // and keeps its last meshes.
                if (camera.orthographic)
                {
 
                    orthoAirplane.updateDisplay(camera);
                    orthoAirplane.show(true);
                    perspectiveAirplane.show(false);
                }
                else // perspective Camera
                {
                    perspectiveAirplane.updateDisplay(camera);
                    perspectiveAirplane.show(true);
                    orthoAirplane.show(false);
                }
            }
            else
            {
                orthoAirplane.show(false);
                perspectiveAirplane.show(false);
            }
            
        }
    }
}
