/*
 * Converts integer mid-meridian coordinates to Unity world positions and back, relative to one
 * static center point shared by every caller. The center is set either directly through SetCenter
 * or by initializeCenter, which parses it from the loaded flight-plan center stream. It should be
 * set before any conversion runs. NormlizedToUnity subtracts the center and divides by 100,
 * placing the coordinate's x on Unity x and its y on Unity z. ConvertVector3ToMmPos reverses this.
 */
namespace EvdaVan.MobileSnapSHOT
{
    using System;
    using System.IO;
    using UnityEngine;

    public struct MidMeridianPosition
    {
        public int x;
        public int y;
        public MidMeridianPosition(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Starts at (0,0), so any conversion that runs before the center is set works on raw
        /// coordinates.
        /// </summary>
        private static MidMeridianPosition flightPlanMmCenter = new MidMeridianPosition(0, 0);
        private static float scaleDownRatio = 1f;
        private const float normalizingToUnityRatial = 100.0f;
        /// <summary>
        /// -1 marks it as unset. The first NormlizedToUnity call fills it from x / 1000000; for
        /// example, x 3512345 gives 3.
        /// </summary>
        private static int zoneNumber = -1;

        public static float NormalizingToUntiyRatio
        {
            get { return normalizingToUnityRatial ; }
        }
        public static void SetCenter(int x, int y)
        {
            flightPlanMmCenter.x = x;
            flightPlanMmCenter.y = y;
        }

        public static float ScaleDownRatio
        {
            get { return scaleDownRatio; }
            set { scaleDownRatio = value; }
        }
        /// <summary>
        /// int.Parse throws on non-numeric or out-of-range text. The string overload of
        /// NormlizedToUnity calls this outside its try block, so those exceptions reach the caller.
        /// </summary>
        public  static MidMeridianPosition ParseStrings(string xString, string yString)
        {
            return new MidMeridianPosition()
            {
                x = int.Parse(xString),
                y = int.Parse(yString)
            };
        }

        public static Vector3 NormlizedToUnity(MidMeridianPosition mmPos)
        {
            try
            {
                Vector3 ret = new Vector3();
                MidMeridianPosition tmp = new MidMeridianPosition();

                if (zoneNumber < 0)
                {
                    zoneNumber = mmPos.x / 1000000;
                }

                // Example: with center (3500000, 700000), the position (3500450, 699800) becomes x
                // 450 and z -200, then after dividing by 100 it becomes (4.5, 0, -2). Unity y is
                // always 0.
                tmp.x = mmPos.x - flightPlanMmCenter.x;
                ret.x = tmp.x;
                ret.z = mmPos.y - flightPlanMmCenter.y;
                ret /= normalizingToUnityRatial;

                testingConversion(ret);

                return ret;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError(ex.StackTrace);
            }
            // Reached only when the conversion threw. The error has already been logged.
            return new Vector3(-1, -1, -1);            
        }

        /// <summary>
        /// Scales a length without any center offset; for example, 250 becomes 2.5.
        /// </summary>
        public static float NormlizedToUnity(float mmLength)
        {
            return mmLength / normalizingToUnityRatial;
        }

        public static float NormlizedToMm(float unityLength)
        {
            return unityLength * normalizingToUnityRatial;
        }

        public static void testingConversion(Vector3 v3Pos)
        {
            MidMeridianPosition conversion = ConvertVector3ToMmPos(v3Pos);
        }
        public static Vector3 NormlizedToUnity(int x, int y)
        {
            return NormlizedToUnity(new MidMeridianPosition()
            {
                x = x,
                y = y
            });
        }

        public static Vector3 NormlizedToUnity(string xString, string yString)
        {
            MidMeridianPosition mmPos = MidMeridianPosition.ParseStrings(xString, yString);
            return NormlizedToUnity(mmPos);
        }

        /// <summary>
        /// Inverse of NormlizedToUnity: it multiplies by 100, adds the center back and truncates
        /// toward zero. For example, z -2.005 gives -200.5, which becomes -200 before the center is
        /// added. Unity y is ignored.
        /// </summary>
        public static MidMeridianPosition ConvertVector3ToMmPos(Vector3 unityPosition)
        {
             
            MidMeridianPosition mmPos = new MidMeridianPosition();

            unityPosition *= normalizingToUnityRatial;

            int tmp = (zoneNumber * 1000000);
            mmPos.x = (int)(unityPosition.x + flightPlanMmCenter.x);
            mmPos.y = (int)(unityPosition.z + flightPlanMmCenter.y);

            return mmPos;
        }

        public static void initializeCenter()
        {
            // Leaves the current center unchanged when no stream has been loaded or the text is
            // empty.
            if (ReferenceEquals(ConfigurationFilesLoader.TcpFileRequester_Instance.FlightPlanCenterMemoryStream, null))
            {
                return;
            }

            char[] delimeter = new char[] { ',' };
            // Rewinds first so the stream reads from its start even if it was read before.
            ConfigurationFilesLoader.TcpFileRequester_Instance.FlightPlanCenterMemoryStream.Seek(0, SeekOrigin.Begin);
            StreamReader streamReader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.
                FlightPlanCenterMemoryStream);
            string txt = streamReader.ReadToEnd();
            if(string.IsNullOrEmpty(txt))
            {
                return;
            }

            string[] lines = txt.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);

            // Only the first non-empty line is used. Fewer than two comma-separated fields, or
            // non-numeric fields, throw here.
            string[] tmp = lines[0].Split(delimeter, StringSplitOptions.RemoveEmptyEntries);
            flightPlanMmCenter.x = int.Parse(tmp[0]);
            flightPlanMmCenter.y = int.Parse(tmp[1]);
            
            // Publishes the parsed center as "x,y" text.
            DemoManagerScript.DemoMMCenter = flightPlanMmCenter.x + "," + flightPlanMmCenter.y;

            Debug.Log("MidMeridianPosition.initializeCenter(): mm center: (" + flightPlanMmCenter.x + "," + flightPlanMmCenter.y + ")");
        }

        public static void testing()
        {
            Vector3 tester = new Vector3()
            {
                x = -44.63f,
                z =-65.79f
            };
            MidMeridianPosition converter = ConvertVector3ToMmPos(tester);
        }

        /// <summary>
        /// Formats as "(x,y)", for example "(450,-200)".
        /// </summary>
        public override string ToString()
        {
            string retVal = string.Empty;

            retVal += ("(" + x + "," + y + ")");

            return retVal;
        }
    }
}
