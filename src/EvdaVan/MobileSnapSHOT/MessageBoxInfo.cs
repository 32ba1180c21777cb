namespace EvdaVan.MobileSnapSHOT
{
	/// <summary>
	/// The title and message of a message box reset that waits for the next Update. A struct, so
	/// a field of this type is usable without being created first.
	/// </summary>
	public struct MessageBoxInfo
	{
		public string Title;
		public string Message;
	}
}
