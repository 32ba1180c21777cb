/*
 * Keeps program-wide shared state in static fields that any code can read or replace, so all
 * callers share one copy. Each list starts empty when the class is first used.
 */
using System;
using System.Collections.Generic;

namespace EvdaVan.MobileSnapSHOT
{
	public class GlobalVariables
	{
		public static Boolean usePrimitiveGameObject = true;
		
		public static List<FlightPlanPhotoPosition> photoPositions = new List<FlightPlanPhotoPosition> ();
		public static List<FlightPlanPhotoPosition> photoTakenPositions = new List<FlightPlanPhotoPosition> ();
		public static List<FlightPlanPhotoPosition> photoFlaggedPositions = new List<FlightPlanPhotoPosition> ();
		public static List<FlightPlanPhotoPosition> photoUpdatePositions = new List<FlightPlanPhotoPosition> ();
		public static List<Vor> vorPositions = new List<Vor>();
		public static List<Airspace> airspaces = new List<Airspace>();
		
		/// <summary>
		/// Both grids start null, since nothing in this class creates them.
		/// </summary>
		public static HeightMapData[,] heightMapData;
		public static HeightMapData[,] normalizedHeightMapData;

		public static List<DisplayStatusEntry> displayStatusEntries = new List<DisplayStatusEntry>();

		public static List<Button> toolBarButtons = new List<Button> ();

		public static List<Background> backgroundLines = new List<Background>();
		/// <summary>
		/// Defaults to false until set.
		/// </summary>
		public static Boolean runInProgress;
		public GlobalVariables ()
		{
		}

	}
}
