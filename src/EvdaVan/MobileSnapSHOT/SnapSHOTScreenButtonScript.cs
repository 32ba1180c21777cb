using System.Collections;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Title-screen and navigation button; ScreenButtonType picks the action, and one instance also
    /// runs the online update check.
    /// </summary>
    public class SnapSHOTScreenButtonScript : MonoBehaviour
    {
        public enum screen_button_types
        {
            DEMO,
            MOBILE_SNAPSHOT,
            MOBILE_SNAPSHOT_LOCAL,
            TEST_CONNECTION,
            WEATHER,
            EXIT_TITLE_SCREEN,
            TO_TITLE_SCREEN,
            CHECK_FOR_UPDATES
        }

        public screen_button_types ScreenButtonType;

        private SnapSHOTScreenScript titlescreenScript;
        private GameObject UpdatesButton;
        private GameObject isConnectedMessage;
        private GameObject okButton;
        private GameObject cancelButton;
        private GameObject versionLabel;
        private GameObject discretionLabel;
        private UILabel isConnectedText;
        private string versionText;
        private string htmlCode;
        private bool isClickedMate;

        private WWW website;
        private string websiteString;

        //This Ienumerator is used because the pilot screen device is loading all the prefabs at the beginning
        //so the connection button and ok and cancel buttons are not visible to start with so they needs to be turned off and on relatively to their 
        //good use and they need to be in coroutine because the do not load when the prefab get loaded
        private IEnumerator laterUpdate()
        {
            // Polls each frame until the message object exists, then does the setup once and
            // leaves the loop.
            while (true)
            {
                if (isConnectedMessage != null)
                {
                    // Moved to Z -600 while it spends a frame active, then back to 0 once hidden,
                    // so the prefab can finish loading without the message showing on screen.
                    isConnectedMessage.transform.SetPositionZ(-600);

                    // The OK and Cancel buttons must be the first two children of the message in
                    // that order.
                    okButton = isConnectedMessage.GetChildGameObject(0);
                    cancelButton = isConnectedMessage.GetChildGameObject(1);

                    yield return null;

                    isConnectedMessage.SetActive(false);

                    yield return null;

                    isConnectedMessage.transform.SetPositionZ(0);

                    isConnectedText = isConnectedMessage.GetComponentInChildren<UILabel>();

                    break;
                }

                yield return null;
            }
        }

        //In Awake the connection message is found, it is used inside the connection check
        //and laterUpdate puts it offscreen before hiding it
        private void Awake()
        {
            // Must run in Awake so the message is found while it is still active; GameObject.Find
            // does not return inactive objects.
            isConnectedMessage = GameObject.Find("Is Connected Message");

            StartCoroutine(laterUpdate());
        }

        private void Start()
        {
            UpdatesButton = GameObject.Find("Updates Button");

            GameObject titleScreenObject = GameObject.Find("Title Screen Object");
            if (titleScreenObject != null)
                titlescreenScript = titleScreenObject.GetComponent<SnapSHOTScreenScript>();

            discretionLabel = GameObject.Find("Discretion Label");
            versionLabel = GameObject.Find("Version Label");


            // The local-server button hides itself when local-server settings do not allow it.
            if (ScreenButtonType == screen_button_types.MOBILE_SNAPSHOT_LOCAL)
            {
                NetworkConfigurations.initializeLocalServerSettings();

                if (NetworkConfigurations.canUseLocalServer)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }

        private void Update()
        {
            // The version label is read every frame, so the update check compares against whatever
            // the label shows at that moment.
            if (versionLabel != null)
                versionText = versionLabel.GetComponent<UILabel>().text;
            // Hover is used in place of a click handler on the dialog buttons; the OK action runs
            // only after an update prompt has set isClickedMate.
            if (UICamera.hoveredObject != null && UICamera.hoveredObject.name.Contains("Ok Button") && isClickedMate)
            {
                isClickedMate = false;
                isConnectedMessage.SetActiveChildren(false);
                isConnectedMessage.SetActive(false);
                Application.OpenURL("http://updates.example/index.php/mobile/android-snapshot-version/");
            }

            else if (UICamera.hoveredObject != null && UICamera.hoveredObject.name.Contains("Cancel Button"))
            {
                isConnectedMessage.SetActive(false);
            }
        }

        private void OnClick()
        {
            HandleSnapSHOTScreenButton();
        }

        private void HandleSnapSHOTScreenButton()
        {
            switch (ScreenButtonType)
            {
                case screen_button_types.DEMO:
                    // The demo flag must be set before the scene loads, because the simulator
                    // buttons read it on every click.
                    ConfigurationFilesLoader.IsDemoMode = true;
                    // Throws if no "Title Screen Object" was found in Start.
                    titlescreenScript.ResetDemoLoadScreen();
                    SceneManager.LoadScene("DemoSnapSHOTScene");
                    break;
                case screen_button_types.WEATHER:
                    SceneManager.LoadScene("Weather Conditions Scene");
                    break;
                case screen_button_types.TEST_CONNECTION:
                    SceneManager.LoadScene("Test Connection Scene");
                    break;
                case screen_button_types.MOBILE_SNAPSHOT:
                    ConfigurationFilesLoader.IsDemoMode = false;
                    // Both modes go to the same waiting scene; only this flag decides whether the
                    // local IP is used as the server address.
                    NetworkConfigurations.ToUseLocalIpAsServerAddress = false;
                    SceneManager.LoadScene("WaitingScene");
                    break;
                case screen_button_types.MOBILE_SNAPSHOT_LOCAL:
                    ConfigurationFilesLoader.IsDemoMode = false;
                    NetworkConfigurations.ToUseLocalIpAsServerAddress = true;
                    SceneManager.LoadScene("WaitingScene");
                    break;
                case screen_button_types.EXIT_TITLE_SCREEN:
                    UnityHelper.StopGame();
                    break;
                case screen_button_types.TO_TITLE_SCREEN:
                    SceneManager.LoadScene("TitleScene");
                    // These objects persist across scene loads, so they are destroyed here to
                    // avoid duplicates when the title scene loads again.
                    Destroy(GameObject.Find("UI Root (2D)"));
                    Destroy(GameObject.Find("Waiting Object"));

                    break;
                case screen_button_types.CHECK_FOR_UPDATES:
                    StartCoroutine(CheckConnection());
                    break;
            }
        }

        //The coroutine CheckConnection is used to chack it the device is connected to the internet
        //when the connection check happen the connection message is displayed
        //if the device is connected a verification is made between remote HTML code and local version code
        //if the remote HTML code and local label code are the same the no update message is displayed otherwise the
        //update message for url link is displayed
        private IEnumerator CheckConnection()
        {
            //in case the user click many time on the updates button the button will not accept the input anymore
            UpdatesButton.GetComponent<BoxCollider>().enabled = false;

            // Start time for the one-second timeout below.
            float startTime = Time.timeSinceLevelLoad;
            Ping ping = new Ping("http://updates.example/");
            isConnectedMessage.SetActive(true);
            discretionLabel.SetActive(false);
            okButton.SetActive(false);
            cancelButton.SetActive(false);
            isConnectedMessage.SetActive(true);
            isConnectedText.text = "Checking Connection...";
            while (true)
            {
                // Makes a new request on each pass; the yield waits until the download has
                // finished.
                website = new WWW("http://updates.example/index.php/mobile/android-snapshot-version/");

                yield return website;

                // Success needs the page downloaded and containing the version marker text;
                // otherwise the loop waits or times out.
                if (website.isDone && website.text.Contains("btn-success btn-shortcode\" target=\"_self\">Mobile SnapSHOT "))
                {
                    isConnectedText.text = "Checking for Updates...";
                    yield return new WaitForSeconds(1f);
                    websiteString = website.text;
                    yield return websiteString;
                    StartCoroutine(checkPing());
                    yield break;
                }
                // Fails only after one second has passed and a download has finished, so a slow
                // first request is never cut off early.
                if (Time.timeSinceLevelLoad - startTime > 1 && website.isDone)
                {
                    isConnectedText.text = "Could not make a connection, make sure you are connected to the internet";
                    yield return new WaitForSeconds(3f);
                    UpdatesButton.GetComponent<BoxCollider>().enabled = true;
                    isConnectedMessage.SetActive(false);
                    yield break;
                }
                yield return new WaitForEndOfFrame();
            }
        }

        private IEnumerator checkPing()
        {
            // The remote marker text with the local version appended is searched for; if it is
            // missing, this version counts as outdated.
            if (!websiteString.Contains("btn-success btn-shortcode\" target=\"_self\">Mobile SnapSHOT " + versionText))
            {
                // Allows the OK hover in Update to open the download page exactly once.
                isClickedMate = true;
                isConnectedMessage.SetActiveChildren(true);
                isConnectedText.text = "There are new updates available for your Pilot Screen, do you wish to continue to the download page?";
                UpdatesButton.GetComponent<BoxCollider>().enabled = true;
            }
            else if (websiteString.Contains("btn-success btn-shortcode\" target=\"_self\">Mobile SnapSHOT " + versionText))
            {
                okButton.SetActive(false);
                cancelButton.SetActive(false);
                discretionLabel.SetActive(false);
                isConnectedText.text = "There are no new Updates available";
                yield return new WaitForSeconds(3f);
                isConnectedMessage.SetActive(false);
                UpdatesButton.GetComponent<BoxCollider>().enabled = true;
            }

            else
            {
                okButton.SetActive(false);
                cancelButton.SetActive(false);
                discretionLabel.SetActive(false);
                isConnectedText.text = "Could not make a connection, make sure you are connected to the internet";
                yield return new WaitForSeconds(3f);
                isConnectedMessage.SetActive(false);
                UpdatesButton.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }
}
