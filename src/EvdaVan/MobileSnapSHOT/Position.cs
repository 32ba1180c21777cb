using UnityEngine;
using System;
using EvdaVan.MobileSnapSHOT;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// This class encapsulates the functionality related to the flight plan position,
    /// such as converting between the different position types and displaying the geo position.
    /// </summary>
    public struct Position
    {
        /// <summary>
        /// Invalid is the first member, so it is the default value of type until initializeType
        /// sets it.
        /// </summary>
        public enum Types{
            Invalid, 
            LatitudeLongitude, 
            MidMeridian};

        /// <summary>
        /// Shared by every conversion below. Until it is set, they return a zero vector, 0, or an
        /// empty string.
        /// </summary>
        public static Types type;

       
        /// <summary>
        /// Extracts the flight plan’s position type from the server.
        /// </summary>
        public static void initializeType()
        {
            // type is always overwritten here, even when the server reply yields Invalid.
            ConfigurationFilesLoader.TcpInteraction_Instance.extractPositionTypeCommand(out type);

            if (type == Types.Invalid)
            {
                Debug.Log("Could not initialize the position type according to the server");
            }
        }


        /// <summary>
        /// Normlizeds to vector3 from two strings.
        /// </summary>
        /// <returns>The to vector3.</returns>
        /// <param name="xOrLatString">X or lat string.</param>
        /// <param name="yOrLonString">Y or lon string.</param>
        public static Vector3 NormlizedToVector3(string xOrLatString, string yOrLonString)
        {
            Vector3 newV3;
            if (type == Types.LatitudeLongitude)
            {
                newV3 = LatitudeLongitudePosition.NormlizedToUnity(xOrLatString, yOrLonString);
            }
            else if (type == Types.MidMeridian)
            {
                newV3 = MidMeridianPosition.NormlizedToUnity(xOrLatString, yOrLonString);
            }
            else
            {
                newV3 = new Vector3();
            }

            return newV3;
        }

        /// <summary>
        /// Normlizeds to vector3 from a string and seperator into tw string.
        /// </summary>
        /// <returns>The to vector3.</returns>
        /// <param name="text">Text.</param>
        /// <param name="delimiter">Delimiter.</param>
        /// <param name="splitOption">Split option.</param>
        public static Vector3 NormlizedToVector3(string text, string delimiter, StringSplitOptions splitOption)
        {
            string[] seperator = { delimiter };
            string[] splitText = text.Split(seperator, splitOption);
            // The text must split into at least two tokens. Fewer throws IndexOutOfRangeException.
            return NormlizedToVector3(splitText[0], splitText[1]);
        }

        public static float NormlizedToVector3(float meterLength)
        {
            // Only mid-meridian positions convert a metre length. Latitude/longitude returns 0.
            if (type == Types.MidMeridian)
            {
                return MidMeridianPosition.NormlizedToUnity(meterLength);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets Position String corresponding to the position type (Latitude/Longitude OR MidMeridian)
        /// suitable for saving or sending to the server. 
        /// </summary>
        public static string getPositionStringToSendToServer(Vector3 v3Position, string seperator = ",")
        {
            LatitudeLongitudePosition llPos;
            MidMeridianPosition mmPos;
            string strPos;

            // With the default separator the result is "lat,lon" or "x,y". Invalid gives an empty
            // string.
            if (type == Types.LatitudeLongitude)
            {
                llPos = LatitudeLongitudePosition.convertVector3ToLatLon(v3Position);
                strPos = llPos.latitude + seperator + llPos.longitude;
                return strPos;
            }
            else if (type == Types.MidMeridian)
            {
                mmPos = MidMeridianPosition.ConvertVector3ToMmPos(v3Position);
                strPos = mmPos.x + seperator + mmPos.y;
                return strPos;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
