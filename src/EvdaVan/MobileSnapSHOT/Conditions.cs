/*
 * Holds one set of weather readings as plain strings. Every reading starts as "No Data", so any
 * field a parser does not fill still shows text. The class is marked serializable so instances can
 * be stored or passed as a whole.
 */
using System;

namespace EvdaVan.MobileSnapSHOT
{
    [Serializable]
    public class Conditions
    {
        public string City = "No Data";
        /// <summary>
        /// Date and time come from the local clock when the instance is created, not from the
        /// weather data.
        /// </summary>
        public string Date = DateTime.Now.Date.ToString();
        public string CurrentTime = DateTime.Now.TimeOfDay.ToString();
        public string TempC = "No Data";
        public string TempF = "No Data";
        public string FeelsLikeC = "No Data";
        public string FeelsLikeF = "No Data";
        public string Description = "No Data";
        public string WeatherIconURL = "No Data";
        public string Precipitation = "No Data";
        public string Humidity = "No Data";
        public string WindSpeedMPH = "No Data";
        public string WindSpeedKmPH = "No Data";
        public string WindDegree = "No Data";
        public string WindDirection = "No Data";
        public string Visiblity = "No Data";
        public string Pressure = "No Data";
        public string CloudCover = "No Data";
        public string WeatherCode = "No Data";
    }
}
