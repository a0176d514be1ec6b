namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// The kind of compression used for an entry in an archive
	/// </summary>
	public enum CompressionMethod
	{
		/// <summary>
		/// Nil compression or storage.
		/// </summary>		
		Stored	= 0,
		
		/// <summary>
		///  Deflated.
		/// </summary>		
		Deflated = 8,
	}
}
