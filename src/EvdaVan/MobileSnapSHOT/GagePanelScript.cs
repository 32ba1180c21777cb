/*
 * Drives a set of NGUI flight gauges every frame: a course-deviation bar and arrow over a numbered
 * scale, a cross-course bar and arrow with a rolling number wheel, heading and cross-track text
 * panels, and panel scales the user can change. Gauge inputs arrive through the static
 * CourseDeviationValue, CourseDeviationIncrement, CrossCourseValue and CrossCourseSelectedRunValue
 * fields, which Update may overwrite from the test fields or demo mode before drawing. Each frame
 * the OffLine methods rebuild the scale label and the wheel, then the OnLine methods size and show
 * the bars only while a run is started; otherwise bars and arrows are hidden. Start must create
 * the wheel's labels before the first Update, because the wheel reads child index 3.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EvdaVan.MobileSnapSHOT

{
    public class GagePanelScript : MonoBehaviour
    {
        public GameObject AltitudeDeviationPanel;
        /// <summary>
        /// Current uniform scale of the altitude panel, changed only through
        /// ChangeAltitudeDeviationPanelSize and held within AltMin to AltMax.
        /// </summary>
        public float AltitudeDeviationSize;

        public GameObject CourseDeviationPanel;
        public float CourseDeviationSize;
        /// <summary>
        /// Pixels the course-deviation arrow is pulled back from the bar tip toward the centre,
        /// e.g. an 84 px bar puts the arrow at 64.
        /// </summary>
        public float CourseDeviationArrowOffset = 20f;

        public GameObject CrossCoursePanel;
        public float CrossCourseSize;

        public GameObject HeadingPanel;
        public float HeadingPanelSize;

        public GameObject CrossTrackPanel;
        public float CrossTrackPanelSize;

        public UISprite CourseDeviationBar;
        public UISprite CourseDeviationBarHighlight;
        public UILabel CourseDeviationLabel;
        public UISprite CourseDeviationBackground;
        /// <summary>
        /// Added to the background width before halving to give the bar's range, and half of it is
        /// kept as an inner margin when the bar is clamped.
        /// </summary>
        public float CourseDeviationPadding;

        public GameObject CoursedeviationArrow;
        /// <summary>
        /// Signed deviation shared by every instance: positive draws the bar rightward with the
        /// arrow at rotation 0, negative leftward with the arrow turned 180, zero hides both.
        /// </summary>
        public static float CourseDeviationValue = 0f;
        /// <summary>
        /// Step between scale labels; five steps span from the centre to one edge of the
        /// background.
        /// </summary>
        public static float CourseDeviationIncrement = 0f;
        /// <summary>
        /// Increment the scale label was last built for; the label is rebuilt only when
        /// CourseDeviationIncrement differs from it.
        /// </summary>
        public float prevCDIncrement;

        public int CourseDeviationBarOffset = 0;

        public UISprite CrossCourseBar;
        public UISprite CrossCourseBarHighlight;
        /// <summary>
        /// Widest cross-course bar in pixels; larger deflections are clamped to it.
        /// </summary>
        public float CrossCourseBarMinMax = 90;

        public GameObject CrossCourseArrow;
        public float CrossCourseArrowOffset = 90f;

        public GameObject CCNumberLabelPrefab;
        public GameObject CCNumberWheelPanel;
        public GameObject CCNumberPanel2;    
        /// <summary>
        /// Spacing in pixels between wheel labels, and also the number of pixels of cross-course
        /// bar per degree.
        /// </summary>
        public float ccOffset = 60f;  
        private float ccFocusValue = 0f;
        /// <summary>
        /// Current cross course in degrees, shared; its whole part is the wheel's centre number and
        /// its fraction slides the wheel.
        /// </summary>
        public static float CrossCourseValue = 360f;
        /// <summary>
        /// Course of the selected run; the bar shows the shortest signed angle from
        /// CrossCourseValue to this value.
        /// </summary>
        public static float CrossCourseSelectedRunValue = 0f;
        /// <summary>
        /// Compared with CrossCourseValue to choose which way the wheel's fractional slide goes.
        /// </summary>
        private float prevCCValue = 0f;

        public UILabel HeadingPanelLabel1;
        public UILabel HeadingPanelLabel2;

        public UILabel CrossTrackLabel1;
        public UILabel CrossTrackLabel2;

        public GameObject RightCollider;
        public GameObject LeftCollider;

        //Test and Development
        public bool IsTesting = false;

        /// <summary>
        /// Copied into the static gauge inputs every frame while IsTesting is set.
        /// </summary>
        public float TestCDValue = 0f;
        public float TestCCVal = 360f;
        public float TestCCSelectedRunVal = 360f;
        public float TestCDIncrement = 27f;
        public int TestDirection = 1;

        public bool isPressed = false;

        //Min and max values for scaling the gages' panel size.
        public float CCMin = 2f;
        public float CCMax = 6f;

        public float CDMin = 2f;
        public float CDMax = 6f;

        public float AltMin = .5f; //This min and max is for panel scaling. 
        public float AltMax = 2.25f;

        public float HDMin = 2f;
        public float HDMax = 6f;

        public float CTMin = 2f;
        public float CTMax = 6f;

        //Screen dimension cached for new hardware capability   
        private int screenWidth = 0;
        private int screenHeight = 0;

        //Intiialization
        private void Start()
        {
            //Source for new hardware change.
            UnityHelper.SetScreenSize(Screen.width / 2, Screen.height / 2);

            //Reset Value.
            if (CourseDeviationBar != null)
            {
                // Zero width and disabled, so no bar or arrow shows until a run update sizes them.
                CourseDeviationBar.width = 0;
                CourseDeviationBar.enabled = false;
                CoursedeviationArrow.transform.localPosition = new Vector3(0, 0, 0);
                NGUITools.SetActive(CoursedeviationArrow, false);
            }

            //Reset Value.
            if (CrossCourseBar != null)
            {
                CrossCourseBar.width = 0;
                CrossCourseBar.enabled = false;
                CrossCourseArrow.transform.localPosition = new Vector3(0, 0, 0);
                NGUITools.SetActive(CrossCourseArrow, false);
            }

            //Setup cross course number wheel
            if (CCNumberWheelPanel != null)
            {
                // Labels start two slots left of centre and step ccOffset apart, so with 60 they
                // sit at -120 to 240; UpdateCrossCourseOffLine re-places them every frame anyway.
                float currentOffSet = -(ccOffset * 2f);

                for (int i = 0; i < 7; i++)
                {
                    // Children are appended in order, so the fourth one created (index 3) becomes
                    // the wheel's centre slot.
                    GameObject newccLabel = Instantiate(CCNumberLabelPrefab);
                    newccLabel.transform.parent = CCNumberWheelPanel.transform;
                    newccLabel.transform.localScale = Vector3.one * 0.55f;
                    newccLabel.GetComponent<UILabel>().text = string.Empty;
                    newccLabel.transform.localPosition = new Vector3(currentOffSet, 0, 0);
                    currentOffSet += ccOffset;
                }
            }
        }

        //Update on each frame
        private void Update()
        {
            // Test values are written before any drawing, so they override whatever other code set
            // for this frame.
            if (IsTesting) {

                CrossCourseValue = TestCCVal;
                CrossCourseSelectedRunValue = TestCCSelectedRunVal;
                CourseDeviationIncrement = TestCDIncrement;
                CourseDeviationValue = TestCDValue;                
            }

            // Demo mode is applied after the test override, so it wins for the deviation inputs.
            if (ConfigurationFilesLoader.IsDemoMode) {
                CourseDeviationIncrement = 50f;
                CourseDeviationValue = 0;
            }

            // OffLine updates run first because they switch the highlights off; the OnLine updates
            // switch them back on only when a bar is drawn, so a hidden bar never leaves a
            // highlight showing.
            UpdateCrossCourseOffLine();
            UpdateCourseDeviationOffLine();
            
            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted)
            {
                UpdateCrossCourseOnLine();
                UpdateCourseDevationOnLine();
            }
            else
            {
                // With no run started, the altitude gauge is reset and both bars and arrows are
                // hidden every frame; the highlights are already off from the OffLine updates.
                ConfigurationFilesLoader.StatusPanel_Instance.ResetAltitudeGage();
                CourseDeviationBar.enabled = false;
                CoursedeviationArrow.SetActive(false);
                CrossCourseBar.enabled = false;
                NGUITools.SetActive(CoursedeviationArrow, false);
                NGUITools.SetActive(CrossCourseArrow, false);
            }

            UpdateHeadingPanel();
            UpdateCrossTrackPanel();
            CheckGagesBounds();
        }       
       
        /// <summary>
        /// Passes each of the five gauge panels to NGUIPanelHelper.CheckPanelBounds, after all of
        /// the frame's content is set.
        /// </summary>
        private void CheckGagesBounds() {
            NGUIPanelHelper.CheckPanelBounds(AltitudeDeviationPanel.transform);
            NGUIPanelHelper.CheckPanelBounds(CourseDeviationPanel.transform);
            NGUIPanelHelper.CheckPanelBounds(CrossCoursePanel.transform);
            NGUIPanelHelper.CheckPanelBounds(HeadingPanel.transform);
            NGUIPanelHelper.CheckPanelBounds(CrossTrackPanel.transform);
        }

        /// <summary>
        /// Returns the shared inputs to an idle state (deviation 0 with a step of 50, both courses
        /// 0) and hides both bars, both arrows and the altitude gauge.
        /// </summary>
        public void ResetGages() {
            CourseDeviationValue = 0f;
            CourseDeviationIncrement = 50f;
            CrossCourseValue = 0f;
            CrossCourseSelectedRunValue = 0f;
            ConfigurationFilesLoader.StatusPanel_Instance.ResetAltitudeGage();
            CourseDeviationBar.enabled = false;
            CoursedeviationArrow.SetActive(false);
            NGUITools.SetActive(CoursedeviationArrow, false);
            NGUITools.SetActive(CrossCourseArrow, false);
            CrossCourseBar.enabled = false;
        }

        /// <summary>
        /// Use UIButton onClick event CALL to call this method
        /// </summary>
        /// <param name="amount"></param>
        public void ChangeAltitudeDeviationPanelSize(float amount)
        {
            // Adds the step, then clamps: a size of 2.0 plus 0.5 gives 2.5, clamped to AltMax
            // 2.25, and the panel is scaled equally on all three axes.
            AltitudeDeviationSize += amount;          
            AltitudeDeviationSize = Mathf.Clamp(AltitudeDeviationSize, AltMin, AltMax);
            AltitudeDeviationPanel.transform.localScale = new Vector3(AltitudeDeviationSize, AltitudeDeviationSize, AltitudeDeviationSize);
        }

        /// <summary>
        /// Use UIButton onClick event CALL to call this method
        /// </summary>
        /// <param name="amount"></param>
        public void ChangeCourseDeviationPanelSize(float amount)
        {
            // Same add-then-clamp rule, held within CDMin to CDMax.
            CourseDeviationSize += amount;            
            CourseDeviationSize = Mathf.Clamp(CourseDeviationSize, CDMin, CDMax);
            CourseDeviationPanel.transform.localScale = new Vector3(CourseDeviationSize, CourseDeviationSize, CourseDeviationSize);
        }

        /// <summary>
        /// Use UIButton onClick event CALL to call this method
        /// </summary>
        /// <param name="amount"></param>
        public void ChangeCrossCoursePanelSize(float amount)
        {
            // Same add-then-clamp rule, held within CCMin to CCMax.
            CrossCourseSize += amount;         
            CrossCourseSize = Mathf.Clamp(CrossCourseSize, CCMin, CCMax);
            CrossCoursePanel.transform.localScale = new Vector3(CrossCourseSize, CrossCourseSize, CrossCourseSize);
        }

        /// <summary>
        /// Use UIButton onClick event CALL to call this method
        /// </summary>
        /// <param name="amount"></param>
        public void ChangeHeadingPanelSize(float amount)
        {
            HeadingPanelSize += amount;            
            HeadingPanelSize = Mathf.Clamp(HeadingPanelSize, HDMin, HDMax);
            // Unlike the altitude, deviation and cross-course sizes, this scale is applied through
            // the current panel setting's PanelInfoContainer instead of being set on the transform
            // here.
            ConfigurationFilesLoader.Instance.CurrentPanelSetting.PanelInfoContainer.SetPanelScale(HeadingPanel, HeadingPanelSize);
        }

        /// <summary>
        /// Use UIButton onClick event CALL to call this method
        /// </summary>
        /// <param name="amount"></param>
        public void ChangeCrossTrackPanelSize(float amount)
        {
            CrossTrackPanelSize += amount;            
            CrossTrackPanelSize = Mathf.Clamp(CrossTrackPanelSize, CTMin, CTMax);
            ConfigurationFilesLoader.Instance.CurrentPanelSetting.PanelInfoContainer.SetPanelScale(CrossTrackPanel, CrossTrackPanelSize);
        }

        //Update our On Line Course Deviation-ness
        private void UpdateCourseDevationOnLine()
        {
            // The scale's edge is five increments out, matching the last label built by
            // UpdateCourseDeviationOffLine; an increment of 50 gives 250.
            int MaxTicsOffSet = (int)(CourseDeviationIncrement * 5); //Six tics of each side of the Course Deviation Increment.
            // Arrow faces right (0) for positive deviation and is turned 180 otherwise.
            float bar_rotation = CourseDeviationValue > 0 ? 0 : 180;
            // Bar and highlight are put back at the centre each frame, so the pivot alone decides
            // which way the width grows.
            CourseDeviationBar.transform.localPosition = Vector3.zero;
            CourseDeviationBarHighlight.transform.localPosition = CourseDeviationBar.transform.localPosition;

            CoursedeviationArrow.transform.localEulerAngles = new Vector3(0, 0, bar_rotation);

            if (CourseDeviationValue > 0)
            {
                CourseDeviationBar.enabled = CourseDeviationBarHighlight.enabled = true;
                // Left pivot makes the width extend rightward from the centre; the Right pivot
                // below extends it leftward.
                CourseDeviationBar.pivot = UIWidget.Pivot.Left;
                NGUITools.SetActive(CoursedeviationArrow, true);
            }
            else if (CourseDeviationValue < 0)
            {
                CourseDeviationBar.enabled = CourseDeviationBarHighlight.enabled = true;
                CourseDeviationBar.pivot = UIWidget.Pivot.Right;
                NGUITools.SetActive(CoursedeviationArrow, true);
            }
            else
            {
                CourseDeviationBar.enabled = CourseDeviationBarHighlight.enabled = false;
                NGUITools.SetActive(CoursedeviationArrow, false);
            }

            if (CourseDeviationValue != 0)
            {
                // Example: a 400 px background with padding 20 gives a half width of 210; with an
                // increment of 50 one unit is 210 / 250 = 0.84 px, and the bar may reach 210 - 10
                // = 200 px on either side.
                float backgroundHalfWidth = (CourseDeviationBackground.width + CourseDeviationPadding) / 2; //Half width of the backgrond plus padding to find the clamped value.
                float pixel_per_course_deviation_unit = backgroundHalfWidth / MaxTicsOffSet; //We want to know how many pixesl equal one 'ticking' as $MaxTicksOffSet.
                float backgroundThreshold = CourseDeviationPadding / 2; //We want to know how many tics equal our background plus padding so we make sure not to exceed it.                                                                                  

                float correct_course_deviation_value = CourseDeviationValue; //Store value and reuse it. O(1).
                // With those numbers a deviation of 100 becomes 84 px, while 300 would be 252 px
                // and is clamped to 200 below.
                correct_course_deviation_value *= pixel_per_course_deviation_unit; //Value in pixal is as follows.

                //Now, clamp it to the background
                if (correct_course_deviation_value < (-1 * backgroundHalfWidth) + backgroundThreshold) correct_course_deviation_value = (-1 * backgroundHalfWidth) + backgroundThreshold;
                else if (correct_course_deviation_value > backgroundHalfWidth - backgroundThreshold) correct_course_deviation_value = backgroundHalfWidth - backgroundThreshold;

                //Update up CourseDeviationBar
                CourseDeviationBar.width = (int)Mathf.Abs(correct_course_deviation_value);
                // Highlight copies the bar's width and pivot so it lies exactly over it.
                CourseDeviationBarHighlight.width = CourseDeviationBar.width;
                CourseDeviationBarHighlight.pivot = CourseDeviationBar.pivot;
                CourseDeviationBarHighlight.color = Color.yellow;

                //Update arrow's position
                float course_deviation_arrow_position = CourseDeviationValue > 0 ? correct_course_deviation_value - CourseDeviationArrowOffset : correct_course_deviation_value + CourseDeviationArrowOffset;
                // Arrow is moved back toward the centre by CourseDeviationArrowOffset: 84 px with
                // an offset of 20 gives 64, and -84 gives -64.
                CoursedeviationArrow.transform.localPosition = new Vector3(course_deviation_arrow_position, 0, 0);
            }
        }

        //Update our Off Line Course Deviation-ness
        private void UpdateCourseDeviationOffLine()
        {
            // Switched off every frame; UpdateCourseDevationOnLine turns it back on when a bar
            // shows, which relies on this method running first.
            CourseDeviationBarHighlight.enabled = false;

            int MaxTicsOffSet = (int)(CourseDeviationIncrement * 5); //Six tics of each side of the Course Deviation Increment.
            // Rebuilds only on change; because prevCDIncrement starts at 0, an increment of 0
            // never triggers a build.
            if (prevCDIncrement != CourseDeviationIncrement)
            {
                CourseDeviationLabel.text = string.Empty; //Reset
                List<float> increments = new List<float>(); //Rather counting by hands, this way we avoid lots of headaches if we want to change it

                increments.Add(0);
                // Holds 0 and one to five increments, e.g. 27 gives 0, 27, 54, 81, 108, 135.
                for (int i = 1; i < 6; i++) increments.Add(CourseDeviationIncrement * i);

                // First pass writes the left half from five increments down to one; index 0 adds
                // nothing, so the centre zero is written once, by the second pass.
                for (int i = 5; i >= 0; i--)
                {
                    // Adding 0.5 before truncating rounds the non-negative values here to the
                    // nearest whole number, e.g. 13.5 becomes 14.
                    int temp_value = (int)((increments[i]) + .5f); //Round the float

                    if (i == 0) CourseDeviationLabel.text += string.Empty; //Special case to center 000
                    else CourseDeviationLabel.text += StatusPanelScript.Get3DigitNumberString(temp_value) + " ";
                }

                // Second pass writes zero, then the right half, so an increment of 50 yields the
                // numbers 250 down to 50, then 0, then 50 up to 250, each followed by a space.
                for (int i = 0; i < 6; i++)
                {
                    int temp_value = (int)((increments[i]) + .5f); //Round the float
                    CourseDeviationLabel.text += StatusPanelScript.Get3DigitNumberString(temp_value) + " ";
                }
            }

            // Stored after the check, so later frames skip the rebuild until the increment
            // changes.
            prevCDIncrement = CourseDeviationIncrement;
        }

        //Update our On Line Cross Course-ness
        private void UpdateCrossCourseOnLine()
        {
            // Shortest signed difference across north, so 359 against 1 reads as 2 on the
            // rising side.
            float delta = Mathf.DeltaAngle(CrossCourseValue, CrossCourseSelectedRunValue);
            float difference = Mathf.Abs(delta);
            // Rotation is 0 for a positive delta and 180 otherwise, as for the deviation arrow.
            float bar_rotation = delta > 0 ? 0 : 180;
            CrossCourseBar.transform.localPosition = Vector3.zero;
            CrossCourseBarHighlight.transform.localPosition = CrossCourseBar.transform.localPosition;

            CrossCourseArrow.transform.localEulerAngles = new Vector3(0, 0, bar_rotation);

            // Differences under 0.1 degree count as on course and hide the bar, the highlight and
            // the arrow.
            if (difference < 0.1f)
            {
                CrossCourseBar.enabled = CrossCourseBarHighlight.enabled = false;
                NGUITools.SetActive(CrossCourseArrow, false);
            }
            else if (delta > 0)
            {
                CrossCourseBar.enabled = true;
                // A positive delta grows the bar rightward from the centre; a negative one uses
                // the Right pivot and grows it leftward.
                CrossCourseBar.pivot = UIWidget.Pivot.Left;
                CrossCourseBarHighlight.enabled = true;
                NGUITools.SetActive(CrossCourseArrow, true);
            }
            else if (delta < 0)
            {
                CrossCourseBar.enabled = true;
                CrossCourseBar.pivot = UIWidget.Pivot.Right;
                CrossCourseBarHighlight.enabled = true;
                NGUITools.SetActive(CrossCourseArrow, true);
            }

            if (difference > 0.1f)
            {
                // Each degree is ccOffset pixels: with 60, a 1.2 degree difference gives 72 px,
                // and a 2 degree one gives 120, clamped to CrossCourseBarMinMax 90.
                float value = difference * ccOffset;

                if (value < -CrossCourseBarMinMax) value = -CrossCourseBarMinMax;
                else if (value > CrossCourseBarMinMax) value = CrossCourseBarMinMax;

                //Update up CrossCourseBar
                CrossCourseBar.width = (int)Mathf.Abs(value);
                // Highlight mirrors the bar; below, the arrow goes to the width minus
                // CrossCourseArrowOffset for a positive delta, or the mirror of that for a
                // negative one, e.g. 72 px with an offset of 90 gives -18 or 18.
                CrossCourseBarHighlight.width = CrossCourseBar.width;
                CrossCourseBarHighlight.pivot = CrossCourseBar.pivot;
                CrossCourseBarHighlight.color = Color.yellow;

                //Update arrow's position
                if (delta > 0) CrossCourseArrow.transform.localPosition = new Vector3(Mathf.Abs(value) - CrossCourseArrowOffset, 0, 0);
                else CrossCourseArrow.transform.localPosition = new Vector3(-value + CrossCourseArrowOffset, 0, 0);
            }
        }

        //Update our Off Line Cross Course-ness
        private void UpdateCrossCourseOffLine()
        {
            // Switched off every frame, for UpdateCrossCourseOnLine to turn back on when the bar
            // shows.
            CrossCourseBarHighlight.enabled = false;

            // Child 3 is the centre label, the middle of the seven created in Start.
            int centerslot = 3;
            int shiftDirection = 1;

            // Sets the sign of the fractional slide: leftward unless prevCCValue is above the
            // current value.
            if (prevCCValue > CrossCourseValue) shiftDirection = -1;

            Transform center_trans = CCNumberWheelPanel.transform.GetChild(centerslot);

            // Fraction is read from the text after the decimal point: 123.25 gives .25 and, with
            // ccOffset 60 and shiftDirection 1, a slide of -15 px; a whole number gives no slide.
            string[] splitter = CrossCourseValue.ToString().Split('.');
            float fraction_slide = 0f;
            if (splitter.Length > 1)
            {
                float fraction = float.Parse("." + splitter[1]);
                if (shiftDirection > 0) fraction_slide = -(fraction * ccOffset);
                else fraction_slide = (fraction * ccOffset);
            }
            // Centre label shows the truncated whole value, 123 in that example, at the slide
            // offset and a height of -2.
            center_trans.localPosition = new Vector3(fraction_slide, -2f, 0);
            center_trans.gameObject.GetComponent<UILabel>().text = StatusPanelScript.Get3DigitNumberString((int)CrossCourseValue);

            // isLooped and looppedVal carry wrap state from one label to the next, so labels must
            // be visited in child order from left to right.
            bool isLooped = false;
            int looppedVal = 0;
            for (int i = 0; i < CCNumberWheelPanel.transform.childCount; i++)
            {
                if (i != centerslot)
                {
                    // After the sign flip below, dir_i is i - 3 in every case: -3 for child 0 up
                    // to +3 for child 6.
                    float dir_i = (centerslot - i);

                    if (dir_i < 0) dir_i = dir_i * (-1f);
                    else dir_i = dir_i * (-1f);

                    //Lets calculate the next position
                    float next_pos = ccOffset * dir_i + fraction_slide;
                    GameObject next_btn = CCNumberWheelPanel.transform.GetChild(i).gameObject;
                    // Every label sits dir_i slots from the centre plus the same slide, e.g. child
                    // 0 at -180 - 15 = -195.
                    next_btn.transform.localPosition = new Vector3(next_pos, -2f, 0);


                    //Set the number                    
                    int num_to_put = ((int)CrossCourseValue) + (int)dir_i;

                    // Near zero the left labels run up to 360 instead of going negative. Example
                    // at 1: 358, 359, 360 and then 001 in the centre. At 0 the left labels read
                    // 357, 358 and 359.
                    if (CrossCourseValue < 3 && i < centerslot && looppedVal != 360)
                    {
                        if ((int)CrossCourseValue == 1 && !isLooped)
                        {
                            looppedVal = 358;
                            isLooped = true;
                        }

                        else if ((int)CrossCourseValue == 2 && !isLooped)
                        {
                            looppedVal = 359;
                            isLooped = true;
                        }

                        else if ((int)CrossCourseValue == 0 && !isLooped)
                        {
                            looppedVal = 357;
                            isLooped = true;
                        }

                        else if (isLooped)
                        {
                            // At 2, the first left label gets 359; the second counts up to 360 and
                            // clears isLooped; the third then fails looppedVal != 360 and shows
                            // the plain 2 - 1 = 001.
                            looppedVal++;
                            if (looppedVal >= 360)
                            {
                                looppedVal = 360;
                                isLooped = false;
                            }
                        }

                        next_btn.GetComponent<UILabel>().text = StatusPanelScript.Get3DigitNumberString(looppedVal);
                    }

                    else if(CrossCourseValue > 358 && i > centerslot)
                    {
                        // Near 360 the right labels wrap: at 359 they read 360, 001, 002, with
                        // isLooped set once the sum passes 360 and later labels counting up; at
                        // 360 they read 001, 002, 003.
                        if (!isLooped)
                        {
                            looppedVal = ((int)CrossCourseValue) + (i - centerslot);
                            if (looppedVal > 360)
                            {
                                looppedVal -= 360;
                                isLooped = true;
                            }
                        }


                        else if (isLooped) looppedVal++;

                        next_btn.GetComponent<UILabel>().text = StatusPanelScript.Get3DigitNumberString(looppedVal);
                    }

                    else next_btn.GetComponent<UILabel>().text = StatusPanelScript.Get3DigitNumberString(num_to_put);
                }
            }
        }          

        void UpdateHeadingPanel()
        {
            // Both labels are copied together when either differs from its source and that source
            // is non-empty, so an empty source never clears a label alone but is copied alongside
            // a change to the other one.
            if ((HeadingPanelLabel1.text != ConfigurationFilesLoader.StatusPanel_Instance.HeadingPanelText1 && !string.IsNullOrEmpty(ConfigurationFilesLoader.StatusPanel_Instance.HeadingPanelText1))
                || (HeadingPanelLabel2.text != ConfigurationFilesLoader.StatusPanel_Instance.HeadingPanelText2 && !string.IsNullOrEmpty(ConfigurationFilesLoader.StatusPanel_Instance.HeadingPanelText2)))
            {
                HeadingPanelLabel1.text = ConfigurationFilesLoader.StatusPanel_Instance.HeadingPanelText1;
                HeadingPanelLabel2.text = ConfigurationFilesLoader.StatusPanel_Instance.HeadingPanelText2;
            }
        }

        void UpdateCrossTrackPanel()
        {
            // Same rule as UpdateHeadingPanel, applied to the two cross-track texts.
            if ((CrossTrackLabel1.text != ConfigurationFilesLoader.StatusPanel_Instance.CrossTrackText1 && !string.IsNullOrEmpty(ConfigurationFilesLoader.StatusPanel_Instance.CrossTrackText1))
                || (CrossTrackLabel2.text != ConfigurationFilesLoader.StatusPanel_Instance.CrossTrackText2 && !string.IsNullOrEmpty(ConfigurationFilesLoader.StatusPanel_Instance.CrossTrackText2)))
            {
                CrossTrackLabel1.text = ConfigurationFilesLoader.StatusPanel_Instance.CrossTrackText1;
                CrossTrackLabel2.text = ConfigurationFilesLoader.StatusPanel_Instance.CrossTrackText2;
            }
        }
    }
}
