namespace EvdaVan.MobileSnapSHOT
{
	/// <summary>
	/// Flags of the whole flight plan, read from its XML file.
	/// </summary>
	[System.Serializable]
	public struct global_boolean_record
	{
		/// <summary>
		/// The flight plan is a PSU job (glob_bool.PSU_job).
		/// </summary>
		public bool is_PSU_job;
	}
}
