namespace Selvoza.Ralnevio
{
	/// <summary>
	/// Summary description for FileItem.
	/// </summary>
	public class FileItem
	{
		/// <summary>
		/// 文件名
		/// </summary>
		public string FILENAME;
		
		/// <summary>
		/// 文件类型
		/// </summary>
		public string FILETYPE;

		/// <summary>
		/// 版本号
		/// </summary>
		public string VER; 

		/// <summary>
		/// 大小 压缩后文件大小
		/// </summary>
		public long SIZE;

		/// <summary>
		/// 文件校验码CRC32
		/// </summary>
		public string CRC;
		
		/// <summary>
		/// 压缩文件存储路径
		/// </summary>
		public string SERVER_PATH;

        public string CLIENT_PATH;

		/// <summary>
		/// Plain field holder with no validation. SIZE is the compressed size, and CRC holds a
		/// CRC32 value as text.
		/// </summary>
		public FileItem()
		{
		}
	}
}
