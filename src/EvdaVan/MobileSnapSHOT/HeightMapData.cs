namespace EvdaVan.MobileSnapSHOT
{
	/// <summary>
	/// One cell of the mid-meridian terrain height grid (GlobalVariables.heightMapData). No member
	/// of a cell is read anywhere.
	/// </summary>
	public struct HeightMapData
	{
	}
}
