/*
 * Converts between latitude/longitude pairs and Unity world positions on the ground plane.
 * Latitude maps to z and longitude to x, scaled by the shared unityNormalizeFactor, and y is
 * always 0. Strings go through ParseStrings before conversion.
 */
using System.Globalization;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
		public struct LatitudeLongitudePosition 
		{
				public float latitude;
				public float longitude;
				/// <summary>
				/// Static and writable, so changing it shifts the scale for every conversion in
				/// both directions.
				/// </summary>
				public static float unityNormalizeFactor = 100.0f;

				void Start ()
				{
				}

				public static LatitudeLongitudePosition ParseStrings(string latitudeString,string longitudeString)
				{
						// double.Parse uses the invariant culture's number format and throws on
						// bad or null input. The result is then narrowed to float, about 7
						// significant digits.
						return new LatitudeLongitudePosition()
						{
								latitude = (float)double.Parse(latitudeString, CultureInfo.InvariantCulture),
								longitude = (float)double.Parse(longitudeString, CultureInfo.InvariantCulture)
						};
				}
				/// <summary>
				/// Divides by the factor, so it reverses NormlizedToUnity; y is ignored.
				/// </summary>
				public static LatitudeLongitudePosition convertVector3ToLatLon(Vector3 unityPosition)
				{
						return new LatitudeLongitudePosition()
						{
								latitude = unityPosition.z/unityNormalizeFactor,
								longitude = unityPosition.x/unityNormalizeFactor
						};
				}
				public static Vector3 NormlizedToUnity(LatitudeLongitudePosition latLongPosition)
				{
						Vector3 unityPosition = new Vector3();
						unityPosition.z = latLongPosition.latitude;
						unityPosition.x = latLongPosition.longitude;
						// Example: latitude 0.5 and longitude 1.2 give (120, 0, 50).
						unityPosition*=unityNormalizeFactor;
						unityPosition.y = 0;
						return unityPosition;
				}

				public static Vector3  NormlizedToUnity(float latitude,float longitude)
				{
						return (NormlizedToUnity (new LatitudeLongitudePosition () { latitude = latitude, longitude = longitude }));
				}

				public static Vector3  NormlizedToUnity(string latitudeString,string longitudeString)
				{
						LatitudeLongitudePosition latLongPosition = ParseStrings(latitudeString,longitudeString);
						return NormlizedToUnity(latLongPosition);
				}

				/// <summary>
				/// The floats are formatted with the current culture, so the decimal separator can
				/// differ from what ParseStrings expects.
				/// </summary>
				public override string ToString ()
				{
						string retString = string.Empty;
						retString += "[" + this.latitude + "," + this.longitude + "]";
						return retString;
				}

				void Update ()
				{
				}

		}

}
