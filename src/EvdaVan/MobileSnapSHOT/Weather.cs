/*
 * Fetches weather from the World Weather Online HTTP API as XML and turns it into Conditions
 * objects. Both public methods build the same query from location, day count and key, open the
 * response with WebClient, and pass a StreamReader to a private parser. The parsers copy child
 * elements of each data/current_condition node into Conditions fields. Any exception while parsing
 * is caught, and whatever was filled so far is returned. Errors from OpenRead are not caught and
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;

namespace EvdaVan.MobileSnapSHOT
{
    public static class Weather
    {
        public static Conditions GetCurrentConditions(string location)
        {
            int numDays = 1;
            string key = "YOUR_API_KEY";

            string url = "http://api.worldweatheronline.com/free/v2/weather.ashx?";
            // The query is built by concatenation, in the order location, day count, key. For
            // example, location London and 1 day give "...q=London&num_of_days=1&key=" followed by
            // the key.
            string requestUri = string.Format(url + "q=" + location + "&num_of_days=" + numDays + "&key=" + key);
            WebClient client = new WebClient();
            // OpenRead blocks until the response starts arriving. A network or HTTP error throws
            // here.
            Stream stream = client.OpenRead(requestUri);
            StreamReader reader = new StreamReader(stream);
            return processWorldOnlineWeatherCurrentConditonsXmlData(reader);
        }

        public static List<Conditions> Get7DayForecast(string location)
        {
            // Asks the service for seven days. The result depends on what the parser reads from
            // the response.
            int numDays = 7;
            string key = "YOUR_API_KEY";

            string url = "http://api.worldweatheronline.com/free/v2/weather.ashx?";
            string requestUri = string.Format(url + "q=" + location + "&num_of_days=" + numDays + "&key=" + key);
            WebClient client = new WebClient();
            Stream stream = client.OpenRead(requestUri);
            StreamReader reader = new StreamReader(stream);
            return processWorldOnlineWeather7DayForecastXmlData(reader);
        }

        private static Conditions processWorldOnlineWeatherCurrentConditonsXmlData(StreamReader xmlData)
        {
            Conditions conditions = new Conditions();
            try
            {
                string str = xmlData.ReadToEnd();

                XmlDocument dom = new XmlDocument();
                // Setting XmlResolver to null stops LoadXml from fetching external DTDs or
                // entities.
                dom.XmlResolver = null;
                dom.LoadXml(str);
               
                XmlNodeList requests = dom.SelectNodes("data/request");
                XmlNodeList current_conditions = dom.SelectNodes("data/current_condition");

                foreach (XmlNode node in requests)
                {
                    var type      = node["type"].InnerText;
                    var query     = node["query"].InnerText;
                }

                // If there are several current_condition nodes, the last one wins, because each
                // pass overwrites the same object.
                foreach (XmlNode node in current_conditions)
                {
                    // A missing element makes the indexer return null, and InnerText then throws.
                    // Control jumps to the catch, and the fields set so far remain.
                    conditions.TempC = node["temp_C"].InnerText;
                    conditions.TempF = node["temp_F"].InnerText;
                    conditions.FeelsLikeC = node["FeelsLikeC"].InnerText;
                    conditions.FeelsLikeF = node["FeelsLikeF"].InnerText;
                    conditions.WeatherCode = node["weatherCode"].InnerText;
                    conditions.WeatherIconURL = node["weatherIconUrl"].InnerText;
                    // weatherDesc and weatherIconUrl take the InnerText of the whole element,
                    // which includes any nested text.
                    conditions.Description = node["weatherDesc"].InnerText;
                    conditions.WindSpeedMPH = node["windspeedMiles"].InnerText;
                    conditions.WindSpeedKmPH = node["windspeedKmph"].InnerText;
                    conditions.WindDegree = node["winddirDegree"].InnerText;
                    conditions.WindDirection = node["winddir16Point"].InnerText;
                    conditions.Precipitation = node["precipMM"].InnerText;
                    conditions.Humidity = node["humidity"].InnerText;
                    conditions.Visiblity = node["visibility"].InnerText;
                    conditions.Pressure = node["pressure"].InnerText;
                    conditions.CloudCover = node["cloudcover"].InnerText;
                }
            }
            catch (Exception ex)
            {
                // The exception text is built but not kept. The method still returns the partly or
                // fully filled object.
                ex.ToString();
            }
            return conditions;
        }

        private static List<Conditions> processWorldOnlineWeather7DayForecastXmlData(StreamReader xmlData)
        {
            List<Conditions> conditions = new List<Conditions>();
            try
            {
                string str = xmlData.ReadToEnd();

                XmlDocument dom = new XmlDocument();
                dom.XmlResolver = null;
                dom.LoadXml(str);

                XmlNodeList requests = dom.SelectNodes("data/request");
                XmlNodeList current_conditions = dom.SelectNodes("data/current_condition");

                foreach (XmlNode node in requests)
                {
                    var type = node["type"].InnerText;
                    var query = node["query"].InnerText;
                }

                // The list gets one entry per data/current_condition node in the response.
                foreach (XmlNode node in current_conditions)
                {
                    // A fresh Conditions per node, whose Date and CurrentTime come from the local
                    // clock when it is created.
                    Conditions new_Forecast = new Conditions();
                    new_Forecast.TempC = node["temp_C"].InnerText;
                    new_Forecast.TempF = node["temp_F"].InnerText;
                    new_Forecast.FeelsLikeC = node["FeelsLikeC"].InnerText;
                    new_Forecast.FeelsLikeF = node["FeelsLikeF"].InnerText;
                    new_Forecast.WeatherCode = node["weatherCode"].InnerText;
                    new_Forecast.WeatherIconURL = node["weatherIconUrl"].InnerText;
                    new_Forecast.Description = node["weatherDesc"].InnerText;
                    new_Forecast.WindSpeedMPH = node["windspeedMiles"].InnerText;
                    new_Forecast.WindSpeedKmPH = node["windspeedKmph"].InnerText;
                    new_Forecast.WindDegree = node["winddirDegree"].InnerText;
                    new_Forecast.WindDirection = node["winddir16Point"].InnerText;
                    new_Forecast.Precipitation = node["precipMM"].InnerText;
                    new_Forecast.Humidity = node["humidity"].InnerText;
                    new_Forecast.Visiblity = node["visibility"].InnerText;
                    new_Forecast.Pressure = node["pressure"].InnerText;
                    new_Forecast.CloudCover = node["cloudcover"].InnerText;
                    // An entry is added only after every field is read, so a node that throws
                    // partway through is left out.
                    conditions.Add(new_Forecast);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            // After a parse error the list holds only the nodes completed before it, and may be
            // empty.
            return conditions;
        }
    }
}
